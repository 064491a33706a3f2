/*
 * Moves the player to the projectile last passed to SetProjectile and destroys it. It then
 * decrements PlayerShoot's ratAmount and starts its cooldown when the count hits zero and no
 * refresh is running. Awake caches the AudioManager from the object tagged Audio and a PlayerShoot
 * on the same object, so both must exist before Teleport runs.
 */
using UnityEngine;

public class Teleporting : MonoBehaviour
{
    private GameObject currentProjectile;

    private AudioManager audioManager;
    private PlayerShoot playerShoot;

    private void Awake()
    {
        audioManager = GameObject.FindGameObjectWithTag("Audio").GetComponent<AudioManager>();
        playerShoot = GetComponent<PlayerShoot>();
    }

    public void SetProjectile(GameObject projectile)
    {
        currentProjectile = projectile;
    }

    public void Teleport()
    {
        if (currentProjectile != null)
        {
            CharacterController characterController = GetComponent<CharacterController>();
            
            if (characterController != null)
            {
                // An enabled CharacterController can override a direct position change, so it is
                // switched off while the transform is moved.
                characterController.enabled = false;
            }

            transform.position = currentProjectile.transform.position;

            if (characterController != null)
            {
                characterController.enabled = true;
                // The sound plays only when a controller was found.
                audioManager.PlaySFX(audioManager.teleporting);
            }

            // Clearing the field makes a second call log a message instead of teleporting again.
            Destroy(currentProjectile);
            currentProjectile = null;

            // Decrement teleport count in PlayerShoot
            playerShoot.ratAmount--;

            // Only start the cooldown if it hasn't started already
            if (playerShoot.ratAmount == 0 && !playerShoot.isRefreshing)
            {
                // With isRefreshing checked, a cooldown that is already running is not started a
                // second time.
                playerShoot.StartCooldown();
            }

            Debug.Log("Teleported to projectile.");
        }
        else
        {
            Debug.Log("No projectile available to teleport to.");
        }
    }
}
