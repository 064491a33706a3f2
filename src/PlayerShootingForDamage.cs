using UnityEngine;

/// <summary>
/// Fires damage bullets once the tiger unlock is collected.
/// </summary>
public class PlayerShootingForDamage : MonoBehaviour
{
    public GameObject bulletPrefab; // Assign a bullet prefab
    public Transform firePoint;      // Where the bullet spawns
    public float bulletSpeed = 20f;
    /// <summary>
    /// Static, so the unlock persists across scene reloads.
    /// </summary>
    static bool gotTigerTag;
    AudioManager audioManager;

    void Awake()
    {
        audioManager = GameObject.FindGameObjectWithTag("Audio").GetComponent<AudioManager>();
    }

    public void Shoot()
    {
        // No bullets spawn while the game is paused by the menu.
        if (gotTigerTag == true && Time.timeScale != 0)
        {
            // Instantiate the bullet at the firePoint with a clear distance from the player
            GameObject bullet = Instantiate(bulletPrefab, firePoint.position + firePoint.forward * 0.5f, firePoint.rotation);

            // Get the Rigidbody and Collider components
            Rigidbody rb = bullet.GetComponent<Rigidbody>();
            Collider bulletCollider = bullet.GetComponent<Collider>();
            Collider playerCollider = GetComponent<Collider>(); // Assuming the player has a collider attached

            // Ensure the bullet does not collide with the player
            if (playerCollider != null && bulletCollider != null)
            {
                // Done right after spawning so the bullet cannot hit the shooter in its first
                // physics step.
                Physics.IgnoreCollision(bulletCollider, playerCollider);
            }

            // Apply velocity to the bullet
            if (rb != null)
            {
                rb.velocity = firePoint.forward * bulletSpeed;
                // The shot sound plays only if the bullet has a Rigidbody to launch.
                audioManager.PlaySFX(audioManager.mainShooting);
            }
        }
    }
    public void GotTigerTag()
    {
        gotTigerTag = true;
    }
}
