using UnityEngine;

/// <summary>
/// Bullet that deals the player's current damage to whatever enemy type it hits, then destroys
/// itself on any collision or after travelling maxDistance.
/// </summary>
public class BulletProjectile : MonoBehaviour
{
    private Rigidbody rb;
    private Vector3 spawnPosition;
    private float maxDistance = 200f;
    public int bulletDamage = 10;
    private AudioManager audioManager;
    private PlayerMotor playerMotor;

    private void Awake()
    {
        audioManager = GameObject.FindGameObjectWithTag("Audio").GetComponent<AudioManager>();
        playerMotor = FindObjectOfType<PlayerMotor>();
    }
    private void Start()
    {
        playerMotor = FindObjectOfType<PlayerMotor>();
        // Cache the Rigidbody and record the spawn position
        rb = GetComponent<Rigidbody>();
        // Distance is measured in a straight line from here, so maxDistance of 200 limits range,
        // not lifetime.
        spawnPosition = transform.position;

        // Ignore collision with the player
        Collider playerCollider = GameObject.FindWithTag("Player").GetComponent<Collider>();
        Collider bulletCollider = GetComponent<Collider>();
        if (playerCollider != null && bulletCollider != null)
        {
            // Without this the bullet would hit the shooter as it spawns near the player collider.
            Physics.IgnoreCollision(playerCollider, bulletCollider);
        }
    }

    private void Update()
    {
        // Check if the bullet has traveled the maximum allowed distance
        if (Vector3.Distance(spawnPosition, transform.position) > maxDistance)
        {
            Destroy(gameObject); // Destroy the bullet
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Check if the bullet hits an enemy and deal damage
        EnemeyAITutorial enemy = collision.gameObject.GetComponent<EnemeyAITutorial>();
        Boss1AI boss = collision.gameObject.GetComponent<Boss1AI>();
        BossMinion minion = collision.gameObject.GetComponent<BossMinion>();

        if (enemy != null)
        {
            // Damage is read at impact, so a boost gained while the bullet is in flight still
            // counts.
            bulletDamage = playerMotor.totalDamage;
            audioManager.PlaySFX(audioManager.hitMarker);
            enemy.TakeDamage(bulletDamage); // Call a method to deal damage
            Debug.Log($"Damage is {bulletDamage}");
        }
        // These checks are separate ifs, so an object carrying several enemy components takes
        // damage from each.
        if (boss != null)
        {
            bulletDamage = playerMotor.totalDamage;
            audioManager.PlaySFX(audioManager.hitMarker);
            boss.TakeDamage(bulletDamage); // Call a method to deal damage
        }
        if (minion != null)
        {
            bulletDamage = playerMotor.totalDamage;
            audioManager.PlaySFX(audioManager.hitMarker);
            minion.TakeDamage(bulletDamage); // Call a method to deal damage
        }
        // Destroy the bullet after the collision
        Destroy(gameObject);
    }
    
    public void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("DestroyableBullet"))
        {
            // Only trigger colliders tagged DestroyableBullet remove the bullet here; other
            // triggers let it pass.
            Destroy(gameObject);
        }
    }
    private void StopProjectile()
    {
        // Stop the projectile and optionally play effects
        if (rb != null)
        {
            rb.velocity = Vector3.zero; // Zero out velocity
            rb.isKinematic = true;     // Prevent further physics interactions
        }

        // Optionally Play an explosion effect if there's a particle system
        ParticleSystem explosion = GetComponent<ParticleSystem>();
        explosion?.Play();
    }
}
