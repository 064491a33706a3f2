using UnityEngine;

/// <summary>
/// Pickup that gives the tiger tag through the player's PlayerShootingForDamage, plays the item
/// sound and sets a static flag. It checks that flag in Start, so any copy that appears after
/// pickup, including one in a reloaded scene, removes itself.
/// </summary>
public class TigerTagInteract : Interactable
{
    private AudioManager audioManager;
    public static bool isTigerPickedUp = false; 
    private void Start()
    {
        if (isTigerPickedUp)
        {
            Destroy(gameObject);
            return;
        }

        // Set in Start, so Interact relies on Start having run before it.
        audioManager = GameObject.FindGameObjectWithTag("Audio").GetComponent<AudioManager>();
    }

    protected override void Interact()
    {
        GameObject player = GameObject.FindWithTag("Player");
        if (player != null)
        {
            PlayerShootingForDamage playerShooting = player.GetComponent<PlayerShootingForDamage>();
            if (playerShooting != null)
            {
                playerShooting.GotTigerTag();
                audioManager.PlaySFX(audioManager.getItem);
                // The flag is set only when the component received the tag.
                isTigerPickedUp = true; 
                Debug.Log("Player has received the Tiger Tag!");
            }
            else
            {
                Debug.LogWarning("PlayerShootingForDamage component not found on the player GameObject.");
            }
        }
        else
        {
            Debug.LogError("Player GameObject not found in the scene. Ensure the player is tagged 'Player'.");
        }

        // Removed even if the lookups failed, in which case the flag stays false.
        Destroy(gameObject); 
    }
}
