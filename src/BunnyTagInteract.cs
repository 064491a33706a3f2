/*
 * Pickup that gives the player's PlayerMotor the bunny tag, plays the item sound and sets a static
 * flag. The flag lasts for the whole run, so every later copy, including ones in reloaded scenes,
 * destroys itself in Awake.
 */
using UnityEngine;

public class BunnyTagInteract : Interactable
{
    public static bool IsBunnyTagPickedUp = false;

    private AudioManager audioManager;

    void Awake()
    {
        if (IsBunnyTagPickedUp)
        {
            Destroy(gameObject);
            return;
        }
    // Looks up the audio source by the Audio tag, so that object must already exist.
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
                playerMotor.SetBunnyTag();
                Debug.Log("Player has received the BunnyTag!");
                audioManager.PlaySFX(audioManager.getItem);
                IsBunnyTagPickedUp = true;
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

        // Removed even when the player or motor lookup failed, and in that case the flag stays
        // false.
        Destroy(gameObject);
    }
}
