using System.Collections;
using UnityEngine;

/// <summary>
/// Throws the teleport projectile; a second press cancels it and uses up one of three charges.
/// </summary>
public class PlayerShoot : MonoBehaviour
{
    public GameObject projectilePrefab; // Projectile prefab to instantiate
    public Transform shootPoint;       // Shooting point on the player
    public int ratAmount = 3; 
    private GameObject currentProjectile; // The actively spawned projectile

    private Teleporting teleporting;

    public static bool gotRatTag;
    AudioManager audioManager;

    public bool isRefreshing = false;
    public float cooldownTime = 10f;

    public RatCounter ratCounter;
    void Awake()
    {
        audioManager = GameObject.FindGameObjectWithTag("Audio").GetComponent<AudioManager>();
    }
    void Start()
    {
        teleporting = GetComponent<Teleporting>();
    }

    public void Shoot()
    {
        // Spawn a projectile
        if (currentProjectile == null && gotRatTag == true && ratAmount > 0)
        {
            audioManager.PlaySFX(audioManager.teleProj);
            // Spawns 1.1 units ahead so the projectile starts clear of the player.
            currentProjectile = Instantiate(projectilePrefab, shootPoint.position + shootPoint.forward * 1.1f, shootPoint.rotation);
            teleporting.SetProjectile(currentProjectile);
            
            // Apply velocity
            Rigidbody rb = currentProjectile.GetComponent<Rigidbody>();
            if (rb != null)
            {
                rb.velocity = shootPoint.forward * 20; // Adjust speed as needed
            }

            Debug.Log("Projectile spawned: " + currentProjectile.name); // Check name or other properties
        }

        // Destroy the current projectile
        else if (gotRatTag == true && currentProjectile != null)
        {
            audioManager.PlaySFX(audioManager.cancelProj);
            Destroy(currentProjectile);
            currentProjectile = null;
            ratAmount -= 1;

            // Start the cooldown coroutine when the last projectile is fired
            if (ratAmount == 0 && !isRefreshing)
            {
                StartCooldown();
            }
        }
    }

    public void GotRatTag()
    {
        gotRatTag = true;
        ratCounter.RefreshUI();
    }
    public void StartCooldown()
    {
        if (!isRefreshing) // Ensure cooldown isn't stacked
        {
            isRefreshing = true;
            StartCoroutine(RefreshRatAmount());
        }
    }
    private IEnumerator RefreshRatAmount()
    {
        Debug.Log("Cooldown started...");
        // WaitForSeconds uses scaled time, so the refill pauses while the menu has time stopped.
        yield return new WaitForSeconds(cooldownTime); // Wait for cooldown time
        ratAmount = 3; // Reset the projectile count
        isRefreshing = false; // Allow future cooldowns
        Debug.Log("Cooldown ended. Rat amount refreshed.");
    }
}
