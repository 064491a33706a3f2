/*
 * Pickup that calls gotABunnyEar on the player's PlayerMotor, plays the item sound and sets a
 * static flag. Any copy that wakes after that, including one in a reloaded scene, destroys itself
 * in Awake, because the static flag lasts as long as the game runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BunnyEarsCollect : Interactable
{
    private static bool isThisBunnyEarPicked = false;
    private PlayerMotor playerMotor;
    private AudioManager audioManager;

    void Awake()
    {
        if (isThisBunnyEarPicked)
        {
            Destroy(gameObject);
            return;
        }
        // Requires an object tagged Audio that carries an AudioManager to exist when Awake runs.
        audioManager = GameObject.FindGameObjectWithTag("Audio").GetComponent<AudioManager>();
    }

    protected override void Interact()
    {
        GameObject player = GameObject.FindWithTag("Player");
        if (player != null)
        {
            PlayerMotor playerMotor = player.GetComponent<PlayerMotor>();
            if (playerMotor != null)
            {
                playerMotor.gotABunnyEar();
                Debug.Log("Player has received the BunnyEar!");
                audioManager.PlaySFX(audioManager.getItem);
                // The flag is set only after a successful handoff to the motor, so a failed pickup
                // lets the item appear again later.
                isThisBunnyEarPicked = true;
            }
            else
            {
                Debug.LogWarning("PlayerMotor component not found on the player GameObject.");
            }
        }
        else
        {
            Debug.LogError("Player GameObject not found in the scene. Ensure the player is tagged 'Player'.");
        }

        // The pickup is removed whether or not the player or motor was found.
        Destroy(gameObject);
    }
}
