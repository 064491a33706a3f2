using UnityEngine;

/// <summary>
/// Pickup that gives the rat tag through the player's PlayerShoot, plays the item sound and sets a
/// static flag. Every later copy, including ones in reloaded scenes, then destroys itself in Awake.
/// </summary>
public class RatTagInteract : Interactable
{
    private AudioManager audioManager;
    public static bool isRatPickedUp = false;
    void Awake()
    {
        if (isRatPickedUp)
        {
            Destroy(gameObject);
            return;
        }
        // Needs an object tagged Audio with an AudioManager when this wakes.
        audioManager = GameObject.FindGameObjectWithTag("Audio").GetComponent<AudioManager>();
    }

    protected override void Interact()
    {
        GameObject player = GameObject.FindWithTag("Player");
        if (player != null)
        {
            PlayerShoot playerShooting = player.GetComponent<PlayerShoot>();
            if (playerShooting != null)
            {
                playerShooting.GotRatTag();
                audioManager.PlaySFX(audioManager.getItem);
                // The flag is set only after PlayerShoot got the tag.
                isRatPickedUp = true;
                Debug.Log("Player has received the RatTag!");
            }
            else
            {
                Debug.LogWarning("PlayerShoot component not found on the player GameObject.");
            }
        }
        else
        {
            Debug.LogError("Player GameObject not found in the scene. Ensure the player is tagged 'Player'.");
        }
        // Removed whether or not the handoff succeeded.
        Destroy(gameObject);
    }
}
