/*
 * Behaves like BossBulletProjectile but deals 20 damage and logs each outcome. It stops on the
 * player or an obstacle layer, ignores InvisibleWall triggers, and is removed beyond 1000 units
 * from its spawn point or after the 20-second timed Destroy. Boss1AI.CloseOrFarAttack spawns this
 * kind of prefab, and IgnoreShooterCollision is only called if the shooter does so.
 */
using UnityEngine;

public class BossBulletProjectile2 : MonoBehaviour
{
    private Rigidbody rb;
    private Vector3 spawnPosition;
    private float maxDistance = 1000f;
    public LayerMask obstacleLayer;
    public int damage = 20;
    private HealthManager healthManager;

    private void Start()
    {
        rb = GetComponent<Rigidbody>();
        spawnPosition = transform.position;
    }

    private void Update()
    {
        if (Vector3.Distance(spawnPosition, transform.position) > maxDistance)
        {
            Destroy(gameObject);

        }
        // Runs every frame alongside the distance check.
        Destroy(gameObject, 20f);
        Debug.Log("Deleted boss bullet by time");
    }

    public void IgnoreShooterCollision(Collider shooterCollider)
    {
        Collider projectileCollider = GetComponent<Collider>();
        if (projectileCollider != null && shooterCollider != null)
        {
            Physics.IgnoreCollision(projectileCollider, shooterCollider);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("InvisibleWall"))
            return;

        if (other.gameObject.tag == "Player")
        {
            Debug.Log("Player detected.");
            GameObject player = GameObject.FindGameObjectWithTag("Player");

            if (player != null)
            {
                healthManager = player.GetComponent<HealthManager>();
                if (healthManager == null)
                {
                    Debug.LogError("HealthManager component not found on the object with the 'HealthManager' tag.");
                }
                else
                {
                    healthManager.TakeDamage(damage);
                }
            }
            else
            {
                Debug.LogWarning("HealthManager component not found on Player.");
            }

            Destroy(gameObject);
        }

        else if ((1 << other.gameObject.layer & obstacleLayer) != 0)
        {
            // This branch is reached when the hit object's layer bit is in obstacleLayer. For
            // example, layer 8 gives 1 shifted left by 8, which is 256, and that counts only if
            // obstacleLayer includes layer 8.
            Debug.Log("Bullet hit an obstacle.");

            // hit an obstacle
            Destroy(gameObject);
            
        }
    }
    private void StopProjectile()
    {
        if (rb != null)
        {
            rb.velocity = Vector3.zero;      // Stop movement
            rb.isKinematic = true;           // Freeze physics interactions
        }


        // Play the particle effect if present
        var flareEffect = GetComponent<ParticleSystem>();
        if (flareEffect != null)
        {
            flareEffect.Play();
        }
    }
}
