/*
 * Shows the potion count from HealthManager while its static gotPigTag flag is true. RefreshUI
 * sets the visibility of the text and icon from that flag, but Update only rewrites the text, so
 * RefreshUI must be called again whenever the flag changes.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class HealingStackUI : MonoBehaviour
{
    public TextMeshProUGUI pigPotions;
    public HealthManager healthManager;
    public Image healingIcon;

    void Start()
    {
        RefreshUI();
    }

    void Update()
    {
        // Visibility is never changed here, so the text can update while it is still hidden.
        if (healthManager != null && HealthManager.gotPigTag == true)
        {
            pigPotions.text = string.Format("Healing: {0}", healthManager.currentPotionAmount);
        }
    }

    public void RefreshUI()
    {
        if (healthManager != null)
        {
            // The flag is static and read from the class, so the healthManager instance only
            // supplies the potion amount.
            bool state = HealthManager.gotPigTag;

            // Set visibility of the healing text and icon
            pigPotions.gameObject.SetActive(state);
            healingIcon.gameObject.SetActive(state);

            // Optionally update the healing text if the tag is active
            if (state == true)
            {
                pigPotions.text = string.Format("Healing: {0}", healthManager.currentPotionAmount);
            }
        }
    }
}
