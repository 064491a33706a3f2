/*
 * Runs a two-phase boss fight. The boss stays invincible until makeActive, which BossTrigger
 * calls, and after that it turns toward the player each frame and fires on a cooldown. TakeDamage
 * drains health in phase 1 and health2 in phase 2, and each threshold it crosses starts a teleport
 * coroutine that blocks further teleports until it ends. Emptying health calls TriggerPhase2,
 * which swaps the bar and music, raises a floor and spawns walls. Emptying health2 calls hasDied,
 * which hands the boss to physics and moves a wall.
 */
using UnityEngine;
using UnityEngine.AI;
using TMPro;
using UnityEngine.UI;
using System.Collections;

public class Boss1AI : MonoBehaviour
{
    public NavMeshAgent agent;
    public Transform player;
    public LayerMask whatIsGround;
    public LayerMask whatIsPlayer;

    public float health;
    public float health2;
    public bool phase1;
    public bool phase2;
    public bool Invincible;

    public LayerMask whatIsObstacle;

    /// <summary>
    /// Static, so every boss instance shares it. hasDied clears it, and BossMinion.Awake only looks
    /// up its references while it is true.
    /// </summary>
    public static bool isAlive = true;

    public Vector3[] teleportPositions;
    /// <summary>
    /// Set while a teleport coroutine runs and cleared when it finishes, so the threshold checks in
    /// TakeDamage start at most one teleport at a time.
    /// </summary>
    private bool hasTeleported = false;

    public Image healthBar;
    public Image healthBar2;
    public Image healthBorder;
    public bool isTriggered = false;

    /// <summary>
    /// Each flag lets its threshold fire once. TriggerPhase2 clears the first three so they can
    /// fire again against health2, and fourthBreach is only checked in phase 2.
    /// </summary>
    public bool firstBreach = false;
    public bool secondBreach = false;
    public bool thirdBreach = false;
    public bool fourthBreach = false;

    public GameObject projectilePrefab;
    public GameObject secondProjectile;
    public Transform shootPoint;
    public float shootCooldown = 2f;
    /// <summary>
    /// Both attack kinds share this timer, and it only counts down on frames that fire no shot.
    /// </summary>
    private float shootTimer = 0f;

    public AudioManager audioManager;

    public Rigidbody rb;

     public Transform newFloor;
    public Vector3 floorTargetPosition;
    public GameObject[] wallPrefabs;
    public Transform wallSpawnPoint;
    private int currentWallIndex = 0;
    
    public Transform lowerWall1;
    public Transform lowerWall2;
    public Vector3 lowerWall1ToThisPosition;
    public Vector3 lowerWall2ToThisPosition;

    public Transform BossDeathWall;
    public Vector3 moveBossDeathWall;

    public float floorMoveSpeed = 2f; 

    public bool test = true;

    /// <summary>
    /// In phase 1, a player 60 to 200 units away gets NormalAttack, and a player closer or farther
    /// gets CloseOrFarAttack.
    /// </summary>
    private float minRange = 60f;
    private float maxRange = 200f;

    private void Start()
    {
        Invincible = true;
        audioManager = GameObject.FindGameObjectWithTag("Audio").GetComponent<AudioManager>();
        healthBar.gameObject.SetActive(false);
        healthBorder.gameObject.SetActive(false);
        healthBar2.gameObject.SetActive(false);
        player = GameObject.Find("Player").transform;
        agent = GetComponent<NavMeshAgent>();
        // These four positions replace any set in the Inspector, and TeleportWithAnimation picks
        // among them.
        teleportPositions = new Vector3[]
        {
            new Vector3(977f, 259f, 219f),
            new Vector3(835f, 258f, 219f),
            new Vector3(750f, 279f, 219f),
            new Vector3(644f, 258f, 219f)
        };

        // Get the Rigidbody component
        rb = GetComponent<Rigidbody>();

        // Ensure gravity is off for flying
        if (rb != null)
        {
            rb.isKinematic = true;  // Prevent gravity from affecting it
            rb.useGravity = false;  // Disable gravity
        }
    }
    
    public void Update()
    {
        if (phase1 && !Invincible)
        {
            HandleShooting();
        }
        if (phase2 && !Invincible)
        {
            HandleShooting();
        }
        {
            // This block works as a one-shot switch. Setting test to false triggers phase 2 once,
            // and the flag is put back to true at once so the next frame does not trigger it
            // again.
            if (test == false)
            {
                test = true;
                TriggerPhase2();
            }
        }
        
        
    }

    public void makeActive()
    {
        phase1 = true;
        healthBar.gameObject.SetActive(true);
        healthBorder.gameObject.SetActive(true);
        Invincible = false;
    }

    private void HandleShooting()
    {
        float distanceToPlayer = Vector3.Distance(transform.position, player.position);
        Vector3 directionToPlayer = (player.position - transform.position).normalized;
// Only y is dropped, after normalizing, so the boss turns about the vertical axis alone. The
// distance above is still measured in 3D.
directionToPlayer.y = 0; // Keep the rotation horizontal

transform.rotation = Quaternion.LookRotation(directionToPlayer);



        if (phase2)
        {
            NormalAttack();
        }
        if (phase1)
        {
            if (distanceToPlayer >= minRange && distanceToPlayer <= maxRange)
            {
                NormalAttack();
            }
            else
            {
                CloseOrFarAttack();
            }
        }
    }

    private void NormalAttack()
    {
        // With shootCooldown at 2, a shot sets the timer to 2. The timer then loses each frame's
        // deltaTime, and the next shot fires on the first frame it is at or below 0, about two
        // seconds later.
        if (shootTimer <= 0f)
        {
            GameObject projectile = Instantiate(projectilePrefab, shootPoint.position, Quaternion.identity);

            // Get the projectile script and ignore shooter's collider
            BossBulletProjectile bulletScript = projectile.GetComponent<BossBulletProjectile>();
            if (bulletScript != null)
            {
                Collider shooterCollider = GetComponent<Collider>();
                bulletScript.IgnoreShooterCollision(shooterCollider);
            }

            // Set velocity AFTER ignoring collision
            Rigidbody rb = projectile.GetComponent<Rigidbody>();
            // Aims at the player's full 3D position at the moment of firing, at 100 units per
            // second. CloseOrFarAttack uses 150 and does not exclude the boss's collider.
            rb.velocity = (player.position - shootPoint.position).normalized * 100;
            Debug.Log("Normal attack!");
            shootTimer = shootCooldown;
        }
        else
        {
            shootTimer -= Time.deltaTime;
        }
    }

    private void CloseOrFarAttack()
    {
        if (shootTimer <= 0f)
        {
            GameObject projectile = Instantiate(secondProjectile, shootPoint.position, Quaternion.identity);
            Rigidbody rb = projectile.GetComponent<Rigidbody>();
            rb.velocity = (player.position - shootPoint.position).normalized * 150;
            Debug.Log("Close or far-range attack!");
            shootTimer = shootCooldown;
        }
        else
        {
            shootTimer -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Damage only lands while the boss is not invincible, but the threshold checks run on every
    /// call, and the else-if chain fires at most one breach per call. For example, from 3000 a hit
    /// of 1100 leaves 1900 and starts the first teleport. A later hit down to 250 then fires the
    /// second breach (at or below 1000), and the third waits for another hit after that teleport
    /// ends.
    /// </summary>
    public void TakeDamage(int damage)
    {
        if (phase1)
        {
            if (Invincible != true)
            {
                health -= damage;
                Debug.Log($"BossHP: {health}");
                // The clamp keeps fillAmount between 0 and 1, so a health of 1500 gives 0.5.
                health = Mathf.Clamp(health, 0f, 3000f);
                healthBar.fillAmount = health / 3000f;
            }
            if (health <= 0)
            {
                // TriggerPhase2 sets phase2, so the phase-2 block below runs in this same call.
                // The teleport it starts has already set Invincible, so this hit does not reduce
                // health2.
                TriggerPhase2();
            }
            else if (!hasTeleported && health <= 2000f && firstBreach == false)
            {
                firstBreach = true;
                StartCoroutine(TeleportWithAnimation());
                // This line runs after StartCoroutine returns, which happens at the coroutine's
                // first yield. The coroutine clears the flag again at its end.
                hasTeleported = true;
                
            }
            else if (!hasTeleported && health <= 1000f && secondBreach == false)
            {
                secondBreach = true;
                StartCoroutine(TeleportWithAnimation());
                hasTeleported = true;
                
            }
            else if (!hasTeleported && health <= 300f && thirdBreach == false)
            {
                thirdBreach = true;
                StartCoroutine(TeleportWithAnimation());
                hasTeleported = true;
                
            }
        }
        // The phase-2 thresholds are 2000, 1500, 1000 and 500. The 1500 and 1000 breaches also
        // slide lowerWall1 and lowerWall2 to their targets over 10 seconds.
        if (phase2)
        {
            if(Invincible != true)
            {
                health2 -= damage;
                Debug.Log($"BossHP: {health2}");
                health2 = Mathf.Clamp(health2, 0f, 3000f);
                healthBar2.fillAmount = health2 / 3000f;
            }
            if (health2 <= 0)
            {
                hasDied();
            }
            else if (!hasTeleported && health2 <= 2000f && firstBreach == false)
            {
                firstBreach = true;
                StartCoroutine(TeleportWithAnimation());
                hasTeleported = true;
                
            }
            else if (!hasTeleported && health2 <= 1500f && secondBreach == false)
            {
                secondBreach = true;
                StartCoroutine(TeleportWithAnimation());
                hasTeleported = true;
                StartCoroutine(MoveWall1());
                
            }
            else if (!hasTeleported && health2 <= 1000f && thirdBreach == false)
            {
                thirdBreach = true;
                StartCoroutine(TeleportWithAnimation());
                hasTeleported = true;
                
                StartCoroutine(MoveWall2());
            }

            else if (!hasTeleported && health2 <= 500f && fourthBreach == false)
            {
                fourthBreach = true;
                StartCoroutine(TeleportWithAnimation());
                hasTeleported = true;
                
            }
        }
    }

    /// <summary>
    /// fourthBreach is not cleared because phase 1 never sets it. The floor only moves if newFloor
    /// is assigned.
    /// </summary>
    private void TriggerPhase2()
    {
        phase1 = false;
        phase2 = true;
        healthBar.gameObject.SetActive(false);
        healthBar2.gameObject.SetActive(true);
        firstBreach = false;
        secondBreach = false;
        thirdBreach = false;

        
        StartCoroutine(TeleportWithAnimation());

        audioManager.PlayMusic("boss1Music");

     
        if (newFloor != null)
        {
            StartCoroutine(MoveFloorToArena());
        }

        
        StartCoroutine(SpawnMovingWalls());
        
    }

    /// <summary>
    /// Turns off the agent, releases gravity and all constraints, and applies an upward impulse of
    /// 50. This only happens if Start found a Rigidbody. Clearing phase2 stops further TakeDamage
    /// effects and the wall loop.
    /// </summary>
    public void hasDied()
    {
        phase2 = false;
        isAlive = false;
        healthBar2.gameObject.SetActive(false);
        healthBorder.gameObject.SetActive(false);

        audioManager.PlayMusic("background");

        // Enable gravity after spawning
        if (rb != null)
        {
            agent.enabled = false;
            rb.isKinematic = false; // Allow movement again
            rb.useGravity = true; // Enable gravity
            rb.constraints = RigidbodyConstraints.None; // Remove constraints
            rb.AddForce(Vector3.up * 50f, ForceMode.Impulse); // Apply upward force
        }

        StartCoroutine(MoveBossProtectingWall());
    }

    private IEnumerator SpawnMovingWalls()
    {
        Debug.Log("Starting wall spawning coroutine...");
        

        // The first wall spawns at once, then one every 20 seconds. phase2 is tested after each
        // wait, so no wall spawns after hasDied.
        while (phase2)
        {
            
            SpawnWall();
            yield return new WaitForSeconds(20f);
        }
    }

    private void SpawnWall()
    {
        
        // An empty prefab array or a missing spawn point skips the spawn, and this check also
        // keeps the modulo below from dividing by zero.
        if (wallPrefabs.Length == 0 || wallSpawnPoint == null)
        {
            Debug.LogWarning("No wall prefabs or spawn point assigned!");
            return;
        }

        // With three prefabs, successive calls use indices 0, 1, 2, 0 and so on.
        GameObject wallPrefab = wallPrefabs[currentWallIndex];
        Quaternion rotation = Quaternion.Euler(90, 0, 90);
        Instantiate(wallPrefab, wallSpawnPoint.position, rotation);
        Debug.Log("Wall spawned: " + wallPrefab.name);

        // Move to the next wall
        currentWallIndex = (currentWallIndex + 1) % wallPrefabs.Length;
    }

/// <summary>
/// The boss spins at 720 degrees per second for one second (two turns), then sinks 60 units over
/// 1.5 seconds while spinning. It then reappears 60 units below a random pillar and rises to it
/// over 1.5 seconds, about four seconds in all. The collider stays off and Invincible stays set the
/// whole time.
/// </summary>
private IEnumerator TeleportWithAnimation()
{
    Invincible = true;

    // Disable boss collider and rigidbody
    Collider bossCollider = GetComponent<Collider>();
    Rigidbody bossRigidbody = GetComponent<Rigidbody>();
    if (bossCollider != null) bossCollider.enabled = false;
    if (bossRigidbody != null) bossRigidbody.useGravity = false;
    agent.enabled = false; // Disable NavMeshAgent movement

    float spinSpeed = 720f;
    float spinDuration = 1f;
    float descendDuration = 1.5f;
    float descendDistance = 60f;

    // **Step 1: Spin & Descend**
    Vector3 originalPosition = transform.position;
    Vector3 descendTarget = originalPosition + Vector3.down * descendDistance;
    float elapsed = 0f;

    while (elapsed < spinDuration)
    {
        elapsed += Time.deltaTime;
        transform.Rotate(Vector3.up * spinSpeed * Time.deltaTime);
        yield return null;
    }

    elapsed = 0f;
    while (elapsed < descendDuration)
    {
        // elapsed is advanced before the Lerp, so the last pass has elapsed at or above the
        // duration. Lerp clamps t to 1 there, and the boss lands exactly on the target.
        elapsed += Time.deltaTime;
        transform.Rotate(Vector3.up * spinSpeed * Time.deltaTime);
        transform.position = Vector3.Lerp(originalPosition, descendTarget, elapsed / descendDuration);
        yield return null;
    }

    // **Step 2: Pick a random pillar and appear below it**
    Vector3 newPosition = teleportPositions[UnityEngine.Random.Range(0, teleportPositions.Length)];
    // Random.Range with int arguments excludes the upper bound, so indices 0 to 3 are possible,
    // and the current pillar can be picked again.
    Vector3 belowPillarPosition = newPosition + Vector3.down * descendDistance;

    transform.position = belowPillarPosition;
    // **Step 3: Ascend at the new position**
    elapsed = 0f;
    Vector3 ascendTarget = newPosition;

    while (elapsed < descendDuration)
    {
        elapsed += Time.deltaTime;
        transform.Rotate(Vector3.up * spinSpeed * Time.deltaTime);
        transform.position = Vector3.Lerp(belowPillarPosition, ascendTarget, elapsed / descendDuration);
        yield return null;
    }

    // Re-enable boss collider and movement
    agent.enabled = true; // NavMeshAgent
    if (bossCollider != null) bossCollider.enabled = true;
    if (bossRigidbody != null) bossRigidbody.useGravity = true;

    Invincible = false;
    hasTeleported = false;
    Debug.Log("Teleportation complete");
}
    /// <summary>
    /// The four move coroutines all work the same way: the start is captured once, t is elapsed
    /// over duration, and a final assignment snaps to the exact target. At 7 of the floor's 14
    /// seconds, the floor is halfway.
    /// </summary>
    private IEnumerator MoveFloorToArena()
    {
        Vector3 startPosition = newFloor.position;
        float duration = 14f; // Time in seconds to reach the arena
        float elapsedTime = 0f;

        while (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;
            float t = elapsedTime / duration; 
            newFloor.position = Vector3.Lerp(startPosition, floorTargetPosition, t); 
            yield return null;
        }

        newFloor.position = floorTargetPosition; // Ensure exact position
        Debug.Log("New floor has reached the arena!");
    }

    
    

    private IEnumerator MoveWall1()
    {
        Vector3 startPosition = lowerWall1.position;
        float duration = 10f; // Time in seconds to reach the target
        float elapsedTime = 0f;

        while (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;
            float t = elapsedTime / duration; 
            lowerWall1.position = Vector3.Lerp(startPosition, lowerWall1ToThisPosition, t); 
            yield return null;
        }

        lowerWall1.position = lowerWall1ToThisPosition;
    }

    private IEnumerator MoveWall2()
    {
        Vector3 startPosition = lowerWall2.position;
        float duration = 10f; // Time in seconds to reach the target
        float elapsedTime = 0f;

        while (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;
            float t = elapsedTime / duration; 
            lowerWall2.position = Vector3.Lerp(startPosition, lowerWall2ToThisPosition, t); 
            yield return null;
        }

        lowerWall2.position = lowerWall2ToThisPosition;
    }

    private IEnumerator MoveBossProtectingWall()
    {
        Vector3 startPosition = BossDeathWall.position;
        float duration = 10f; // Time in seconds to reach the target
        float elapsedTime = 0f;

        while (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;
            float t = elapsedTime / duration; 
            BossDeathWall.position = Vector3.Lerp(startPosition, moveBossDeathWall, t); 
            yield return null;
        }

        BossDeathWall.position = moveBossDeathWall;
    }

}
