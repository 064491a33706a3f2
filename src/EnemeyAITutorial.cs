using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Runs an enemy that each frame sphere-checks the player layer to choose between patrol, chase and
/// attack. Patrol wanders to random ground points within walkPointRange. Chase follows the player
/// and spins when attackRange is exactly 1. Attack stops the enemy, faces the player and fires a
/// bullet when a ray confirms line of sight, with a cooldown. While spinning, touching the player
/// deals 5 damage.
/// </summary>
public class EnemeyAITutorial : MonoBehaviour
{
    public NavMeshAgent agent;
    public Transform player;
    public float bulletSpeed = 20f;
    public LayerMask whatIsGround, whatIsPlayer, whatIsObstacle;
    public float rotationSpeed = 90f;
    
    public float health;

    //Patroling
    public Vector3 walkPoint;
    /// <summary>
    /// Tells the enemy whether walkPoint holds a ground-checked target; it is cleared on arrival.
    /// </summary>
    bool walkPointSet;
    public float walkPointRange;

    //Attacking
    public float timeBetweenAttacks;
    /// <summary>
    /// Stays true during the cooldown after a shot, which allows at most one shot per
    /// timeBetweenAttacks seconds.
    /// </summary>
    bool alreadyAttacked;
    public float sightRange, attackRange;
    public bool playerInSightRange, playerInAttaclRange;
    public GameObject bulletPrefab;
    public Transform firePoint;

    /// <summary>
    /// Records whether the last chase frame was spinning; it is only updated in ChasePlayer.
    /// </summary>
    private bool isSpinning;

    void Awake()
    {
        // Finds the player by the object name "Player", not by its tag.
        player = GameObject.Find("Player").transform;
        agent = GetComponent<NavMeshAgent>();
    }

    void Update()
    {
        playerInSightRange = Physics.CheckSphere(transform.position, sightRange, whatIsPlayer);
        playerInAttaclRange = Physics.CheckSphere(transform.position, attackRange, whatIsPlayer);

        // If attackRange is larger than sightRange, the player can be in attack range but out of
        // sight range, and then none of the three branches runs.
        if (!playerInSightRange && !playerInAttaclRange) 
            Patroling();
        
        if (playerInSightRange && !playerInAttaclRange) 
            ChasePlayer();

        if (playerInSightRange && playerInAttaclRange) 
            AttackPlayer();
    }

    private void Patroling()
    {
        if (!walkPointSet) SearchWalkPoint();
        if (walkPointSet)
            agent.SetDestination(walkPoint);

        // The distance includes the height difference, so a point whose height differs by a unit
        // or more is never counted as reached.
        if ((transform.position - walkPoint).magnitude < 1f)
            walkPointSet = false;
    }

    private void SearchWalkPoint()
    {
        // Example: range 10 at (0,0,0) with randomX 3 and randomZ -7 gives the point (3,0,-7) at
        // the enemy's own height.
        float randomZ = Random.Range(-walkPointRange, walkPointRange);
        float randomX = Random.Range(-walkPointRange, walkPointRange);

        walkPoint = new Vector3(transform.position.x + randomX, transform.position.y, transform.position.z + randomZ);

        // Casts 2 units down from the candidate point; with no ground hit the flag stays false and
        // a new point is tried next frame.
        if (Physics.Raycast(walkPoint, -transform.up, 2f, whatIsGround))
            walkPointSet = true;
    }

     private void ChasePlayer()
    {
        agent.SetDestination(player.position);
    
    
        // Compares floats for exact equality, so only an attackRange of exactly 1 makes the enemy
        // spin.
        if (attackRange == 1f)
        {
            isSpinning = true;
            float rotationAmount = rotationSpeed * Time.deltaTime;
            transform.Rotate(0, rotationAmount, 0);
        }
        else 
        {
            isSpinning = false;
        }   
    }

    private void AttackPlayer()
    {
        // Setting the destination to the enemy's own position stops the agent in place while it
        // attacks.
        agent.SetDestination(transform.position);

        transform.LookAt(player);

        
        Vector3 directionToPlayer = (player.position - firePoint.position).normalized;

        RaycastHit hit;
        // The mask covers obstacles and the player, so the closest hit decides. A wall in front
        // blocks the shot, and a miss within attackRange does nothing.
        if (Physics.Raycast(firePoint.position, directionToPlayer, out hit, attackRange, whatIsObstacle | whatIsPlayer))
        {
            if (hit.collider.CompareTag("Player"))
            {
                if (!alreadyAttacked)
                {
                    Shoot();
                    Debug.Log("Shooting bullet...");

                    alreadyAttacked = true;
                    Invoke(nameof(ResetAttack), timeBetweenAttacks);
                }
            }
            else
            {
                Debug.Log("Player is not in line of sight. Can't shoot.");
            }
        }
    }

    private void ResetAttack()
    {
        alreadyAttacked = false;
    }

    public void TakeDamage(int damage)
    {
        health -= damage;

        if (health <= 0)
        {
            DestroyEnemy();
        }
    }

    private void DestroyEnemy()
    {
        Destroy(gameObject);
    }

    public void Shoot()
    {
        // Spawns the bullet 5 units ahead of the fire point along its forward axis, not along
        // directionToPlayer.
        GameObject bulletObj = Instantiate(bulletPrefab, firePoint.position + firePoint.forward * 5, firePoint.rotation);
        Rigidbody rb = bulletObj.GetComponent<Rigidbody>();
        
        if (rb != null)
        {
            // Example: a bulletSpeed of 20 sends the bullet 20 units per second along the fire
            // point's forward axis.
            rb.velocity = firePoint.forward * bulletSpeed;
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (isSpinning && collision.gameObject.CompareTag("Player"))
        {
            HealthManager healthManager = collision.gameObject.GetComponent<HealthManager>();
            if (healthManager != null)
            {
                // Damage is applied once per collision contact, not for each frame the contact
                // lasts.
                healthManager.TakeDamage(5);
            }
            else
            {
                Debug.LogWarning("HealthManager component not found on Player.");
            }
        }
    }
}
