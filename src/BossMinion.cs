/*
 * Drives a minion that patrols, chases or shoots depending on whether the player layer lies within
 * sightRange and attackRange of it. It finds the player, agent and audio manager in Awake, but
 * only while Boss1AI.isAlive is true. At zero health it deactivates itself and reports to
 * RespawnManager.Instance, and Respawn later moves it, restores it and reactivates it.
 */
using UnityEngine;
using UnityEngine.AI;
using TMPro;

public class BossMinion : MonoBehaviour
{
    public NavMeshAgent agent;
    public Transform player;
    public LayerMask whatIsGround;
    public LayerMask whatIsPlayer;
    public float health;
    public Vector3 walkPoint;
    private bool walkPointSet;
    public float walkPointRange;
    public float timeBetweenAttacks;
    private bool alreadyAttacked;
    public float sightRange;
    public float attackRange;
    public float bulletSpeed = 20f;
    public bool playerInSightRange;
    public bool playerInAttaclRange;
    public GameObject bulletPrefab;
    public Transform firePoint;
    public float rotationSpeed = 90f;
    private bool isSpinning = false;
    public LayerMask whatIsObstacle;

    public Boss1AI boss;
    private AudioManager audioManager;

    private void Awake()
    {
        if(Boss1AI.isAlive == true)
        {
            
            player = GameObject.Find("Player").transform;
            agent = GetComponent<NavMeshAgent>();
            audioManager = GameObject.FindGameObjectWithTag("Audio").GetComponent<AudioManager>();
        }
    }

    private void Update()
    {
        if (!gameObject.activeSelf)
            return; // Skip AI processing if the enemy is not active

        playerInSightRange = Physics.CheckSphere(transform.position, sightRange, whatIsPlayer);
        playerInAttaclRange = Physics.CheckSphere(transform.position, attackRange, whatIsPlayer);

        // Being in attack range but not sight range matches none of these three cases, so the
        // minion does nothing that frame.
        if (!playerInSightRange && !playerInAttaclRange) Patroling();
        if (playerInSightRange && !playerInAttaclRange) ChasePlayer();
        if (playerInSightRange && playerInAttaclRange) AttackPlayer();
    }

    private void Patroling()
    {
        if (!walkPointSet) SearchWalkPoint();
        if (walkPointSet) { agent.SetDestination(walkPoint); }

        Vector3 distanceToWalkPoint = transform.position - walkPoint;

        // The distance includes height, so a walk point is only cleared once the minion is within
        // 1 unit of it in 3D.
        if (distanceToWalkPoint.magnitude < 1f)
            walkPointSet = false;
    }

    private void SearchWalkPoint()
    {
        float randomZ = Random.Range(-walkPointRange, walkPointRange);
        float randomX = Random.Range(-walkPointRange, walkPointRange);

        walkPoint = new Vector3(transform.position.x + randomX, transform.position.y, transform.position.z + randomZ);

        // A candidate point is only kept if a 2-unit ray straight down from it hits ground.
        // Otherwise the next patrol call tries a new random point.
        if (Physics.Raycast(walkPoint, -transform.up,2f, whatIsGround))
        {
            walkPointSet = true;
        }
    }

    private void ChasePlayer()
    {
        agent.SetDestination(player.position);

        // Spinning, and the 5-point contact damage in OnCollisionEnter, happen only when
        // attackRange is exactly 1 while chasing.
        if(attackRange == 1)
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
        agent.SetDestination(transform.position);
        transform.LookAt(player);

        RaycastHit hit;
        Vector3 directionToPlayer = (player.position - firePoint.position).normalized;

        // The ray stops at the first obstacle or player collider within attackRange, so a shot
        // fires only when the player is the first thing hit. Invoke then clears alreadyAttacked
        // after timeBetweenAttacks.
        if (Physics.Raycast(firePoint.position, directionToPlayer, out hit, attackRange, whatIsObstacle | whatIsPlayer))
        {
            if (hit.collider.CompareTag("Player"))
            {
                if (!alreadyAttacked)
                {
                    Shoot();
                    alreadyAttacked = true;
                    Invoke(nameof(ResetAttack), timeBetweenAttacks);
                }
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
        // Deactivating stops Update and collisions until Respawn turns the object back on.
        gameObject.SetActive(false);  // Disable instead of just hiding
        RespawnManager.Instance.EnemyDefeated(this);  // Notify RespawnManager
    }

    public void Shoot()
    {
        // The bullet spawns 5 units ahead of firePoint and flies along firePoint's forward at
        // bulletSpeed.
        GameObject bullet = Instantiate(bulletPrefab, firePoint.position + firePoint.forward * 5f, firePoint.rotation);
        Rigidbody rb = bullet.GetComponent<Rigidbody>();
        if (rb != null)
        {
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
                healthManager.TakeDamage(5f);
            }
            else
            {
                Debug.LogWarning("HealthManager component not found on Player.");
            }
        }
    }


    public void Respawn(Vector3 position)
    {
        transform.position = position;  // Move the enemy to the assigned position
        // Health is reset to a fixed 20, whatever value the Inspector set at first.
        health = 20f;
        alreadyAttacked = false;
        walkPointSet = false;
        gameObject.SetActive(true);
        audioManager.PlaySFX(audioManager.enemyRespawn);
        
       
    }
}
