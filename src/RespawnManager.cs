using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Keeps a single instance that records each BossMinion's starting position. When told an enemy was
/// defeated, it waits respawnDelay seconds and calls that enemy's Respawn with the recorded
/// position.
/// </summary>
public class RespawnManager : MonoBehaviour
{
    public static RespawnManager Instance;

    private Dictionary<BossMinion, Vector3> enemyPositions = new Dictionary<BossMinion, Vector3>();

    public float respawnDelay = 5f;

    void Awake()
    {
        if (Instance == null) 
        { 
            Instance = this; 
        }
        else 
        { 
            Destroy(gameObject); 
        }

        RegisterAllEnemies();
    }

    void RegisterAllEnemies()
    {
        // Only enemies already in the scene at Awake are found here; later ones must call
        // RegisterEnemy.
        BossMinion[] allEnemies = FindObjectsOfType<BossMinion>();
        foreach (BossMinion enemy in allEnemies)
        {
            RegisterEnemy(enemy);
        }
        Debug.Log($"Registered {allEnemies.Length} enemies.");
    }

    public void RegisterEnemy(BossMinion enemy)
    {
        // The first recorded position is kept, and registering the same enemy again does not
        // replace it.
        if (!enemyPositions.ContainsKey(enemy))
        {
            enemyPositions[enemy] = enemy.transform.position;
        }
    }

    public void EnemyDefeated(BossMinion enemy)
    {
        // The wait runs as a coroutine on this manager, so destroying or disabling the manager
        // stops any respawns still waiting.
        StartCoroutine(RespawnEnemy(enemy));
    }

    IEnumerator RespawnEnemy(BossMinion enemy)
    {
        yield return new WaitForSeconds(respawnDelay);

        // An enemy destroyed during the wait compares equal to null and is not respawned.
        if (enemy != null && enemyPositions.ContainsKey(enemy))
        {
            enemy.Respawn(enemyPositions[enemy]);
        }
    }
}
