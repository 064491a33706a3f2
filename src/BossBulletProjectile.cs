/*
 * Damages the player on trigger contact and removes itself when it touches the player or an
 * obstacle layer, passing through anything tagged InvisibleWall. It also removes itself once it is
 * more than 1000 units from its spawn point. Boss1AI.NormalAttack calls IgnoreShooterCollision
 * before setting its velocity.
 */
using UnityEngine;

public class BossBulletProjectile : MonoBehaviour
{
    private Rigidbody rb;
    private Vector3 spawnPosition;
    private float maxDistance = 1000f;
    public LayerMask obstacleLayer;
    public int damage = 10;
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
        // Runs every frame, and each call schedules destruction 20 seconds after that call.
        Destroy(gameObject, 20f);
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

        if (other.gameObject.tag  == "Player")
        {
            // Boss hits player
            GameObject player = GameObject.FindGameObjectWithTag("Player");
           


            // Damage goes to the HealthManager on whatever object FindGameObjectWithTag returns
            // for Player. That need not be the collider that was touched.
            if (player != null)
            {
                healthManager = player.GetComponent<HealthManager>();
                if (healthManager != null)
                {
                    healthManager.TakeDamage(damage);
                }
            }

           
            Destroy(gameObject);
        }

        else if ((1 << other.gameObject.layer & obstacleLayer) != 0)
        {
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
