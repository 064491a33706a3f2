using UnityEngine;

/// <summary>
/// Pickup that gives the player's PlayerMotor the monkey tag, plays the item sound and sets a
/// static flag. The flag lasts for the whole run, so any later copy, including ones in reloaded
/// scenes, destroys itself in Awake.
/// </summary>
public class MonkeyTagInteract : Interactable
{
    public static bool IsMonkeyTagPickedUp = false;
    private PlayerMotor playerMotor;

    private AudioManager audioManager;

    void Awake()
    {
        if (IsMonkeyTagPickedUp)
        {
            Destroy(gameObject);
            return;
        }
        // Requires an object tagged Audio with an AudioManager when Awake runs.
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
                playerMotor.SetMonkeyTag();
                Debug.Log("Player has received the MonkeyTag!");
                audioManager.PlaySFX(audioManager.getItem);
                // The flag is set only when the motor received the tag.
                IsMonkeyTagPickedUp = true;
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

        // Removed even if the lookups failed, which leaves the flag unset.
        Destroy(gameObject);
    }
}
