using UnityEngine;

/// <summary>
/// Teleport target that stops where it lands or after 15 units of travel, and stays there.
/// </summary>
public class ProjectileTele : MonoBehaviour
{
    private Rigidbody rb;
    private Vector3 spawnPosition;
    /// <summary>
    /// Straight-line distance from the spawn point, so the range is 15 units.
    /// </summary>
    private float maxDistance = 15f; // Maximum allowed travel distance

    private void Start()
    {
        // Cache the Rigidbody and record spawn position
        rb = GetComponent<Rigidbody>();
        spawnPosition = transform.position;

        // Ignore collision with the player
        Collider playerCollider = GameObject.FindWithTag("Player").GetComponent<Collider>();
        Collider projectileCollider = GetComponent<Collider>();
        if (playerCollider != null && projectileCollider != null)
        {
            Physics.IgnoreCollision(playerCollider, projectileCollider);
        }
    }

    private void Update()
    {
        // Check distance traveled
        if (Vector3.Distance(spawnPosition, transform.position) > maxDistance)
        {
            // Runs every frame past the limit; the particle effect, if any, is restarted each
            // frame.
            StopProjectile();
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Stop the projectile upon collision
        if (rb != null)
        {
            rb.velocity = Vector3.zero; // Zero out velocity
            // A kinematic body stays fixed, so the teleport target cannot roll away after
            // stopping.
            rb.isKinematic = true;     // Prevent further physics interactions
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
