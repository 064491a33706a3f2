using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class RatCounter : MonoBehaviour
{
    public TextMeshProUGUI ratCounter;
    public Image RatIcon;
    public PlayerShoot playerShoot;
    private bool isCountingDown = false; // Prevent overlapping countdowns

    void Start()
    {
        RefreshUI();
    }

    void Update()
    {
        // If rats are available, display the count and skip cooldown
        if (playerShoot != null && PlayerShoot.gotRatTag == true && playerShoot.ratAmount > 0)
        {
            ratCounter.text = string.Format("Rats: {0}", playerShoot.ratAmount);
            return;
        }

        // If no rats and not already counting down, start the cooldown timer
        if (playerShoot.ratAmount == 0 && !isCountingDown && PlayerShoot.gotRatTag == true)
        {
            // The flag stops Update from starting another countdown on every frame while the stock
            // stays at zero.
            StartCoroutine(StartCountdown(5));
        }
    }

    public void RefreshUI()
    {
        if (playerShoot != null)
        {
            bool state = PlayerShoot.gotRatTag;

            // Set visibility of the rat text and icon
            ratCounter.gameObject.SetActive(state);
            RatIcon.gameObject.SetActive(state);

            // Optionally update the rat text if the tag is active
            if (state == true)
            {
                ratCounter.text = string.Format("Rats: {0}", playerShoot.ratAmount);
            }
        }
    }

    /// <summary>
    /// Shows the remaining seconds once per second. For example, 5 shows 5, 4, 3, 2, 1 over about
    /// five seconds.
    /// </summary>
    private IEnumerator StartCountdown(int countdownTime)
    {
        isCountingDown = true; // Set flag to true while counting
        while (countdownTime > 0)
        {

            if (ratCounter != null)
            {
                ratCounter.text = string.Format("Catching Rats: {0}s", countdownTime);
                ratCounter.gameObject.SetActive(true);
            }
            yield return new WaitForSeconds(1);
            countdownTime--;
        }

        yield return new WaitForEndOfFrame();
        // The stock refills to 3 only after the countdown. RefreshUI then replaces the countdown
        // text with the Rats count.
        playerShoot.ratAmount = 3;
        RefreshUI();
        isCountingDown = false;  // Reset flag after countdown completes

    }
}
