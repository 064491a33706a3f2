using UnityEngine;

/// <summary>
/// Pickup that gives the pig tag through the player's HealthManager, plays the item sound and sets
/// a static flag. It checks the flag in Start rather than Awake, so a copy that appears after
/// pickup is destroyed there.
/// </summary>
public class PigTagInteract : Interactable
{
    private AudioManager audioManager;
    public static bool isPigPickedUp = false; 
    private void Start()
    {
        if (isPigPickedUp)
        {
            Destroy(gameObject);
            return;
        }

        // Looked up in Start, so Interact needs Start to have run first.
        audioManager = GameObject.FindGameObjectWithTag("Audio").GetComponent<AudioManager>();
    }

    protected override void Interact()
    {
        GameObject player = GameObject.FindWithTag("Player");
        if (player != null)
        {
            HealthManager healthManager = player.GetComponent<HealthManager>();
            if (healthManager != null)
            {
                healthManager.GotPigTag();
                audioManager.PlaySFX(audioManager.getItem);
                // The static flag lasts across scene reloads for the whole run.
                isPigPickedUp = true; 
                Debug.Log("Player has received the Pig Tag!");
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

        // Removed even if no HealthManager was found, and the flag stays false then.
        Destroy(gameObject); 
    }
}
