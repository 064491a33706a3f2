/*
 * Enemy bullet that damages the player's HealthManager on trigger contact and is destroyed on
 * hitting the player or an obstacle layer. It is also removed once it travels more than 400 units
 * from where it started.
 */
using UnityEngine;

public class EnemyBulletProjectile : MonoBehaviour
{
    public int damage = 10;
    private Rigidbody rb;
    private Vector3 spawnPosition;
    private float maxDistance = 400f;

    public LayerMask obstacleLayer;
    private HealthManager healthManager;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        // Records the spawn position once, as the origin for the distance limit.
        spawnPosition = transform.position;
    }

    void Update()
    {
        if (Vector3.Distance(spawnPosition, transform.position) > maxDistance)
        {
            Destroy(gameObject);
        }
        // Each frame this schedules removal 30 seconds ahead, so a bullet that never goes far or
        // hits anything still disappears.
        Destroy(gameObject, 30f);
    }

    private void OnTriggerEnter(Collider other)
    {
        
        if (other.gameObject.tag == "Player")
        {
        Debug.Log("Player detected.");
        // Looks the player up again by tag rather than using the collider that entered.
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
        else if (((1 << other.gameObject.layer) & obstacleLayer) != 0)
        {
            Debug.Log("Bullet hit an obstacle.");
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// Freezes the bullet by zeroing its velocity and making it kinematic, then plays an attached
    /// particle system if there is one.
    /// </summary>
    private void StopProjectile()
    {
        if (rb != null)
        {
            rb.velocity = Vector3.zero;
            rb.isKinematic = true;
        }
        ParticleSystem ps = GetComponent<ParticleSystem>();
        if (ps != null)
        {
            ps.Play();
        }
    }

}
