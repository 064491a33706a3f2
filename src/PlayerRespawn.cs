using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Places the player at the active checkpoint on load and reloads the scene on respawn.
/// </summary>
public class PlayerRespawn : MonoBehaviour
{
    private void Start()
    {
        // Set the player's spawn position to the restored respawn point if available
        if (RespawnPoint.currentPoint != null)
        {
            transform.position = RespawnPoint.currentPoint.transform.position; // Spawn at the checkpoint
            Debug.Log("Player spawned at active respawn point: " + RespawnPoint.currentPoint.transform.position);
        }
       
    }
    // Call this method to respawn the player
    public void Respawn()
    {
        // The reload is delayed 1 second; the teleport below is what the player sees in that time.
        Invoke("ResetScene", 1f);
        if (RespawnPoint.currentPoint != null)
        {
            // Repositions the player to the current respawn point
            transform.position = RespawnPoint.currentPoint.transform.position;
            Debug.Log("Player respawned!");
        }
        else
        {
            // Find the Starting Point by tag and respawn the player there
            GameObject startingPoint = GameObject.FindWithTag("StartingPoint"); // Find startingPoint by tag 
            if (startingPoint != null)
            {
                // Respawn the player at the starting point
                Vector3 respawnPosition = startingPoint.transform.position + new Vector3(0, 3, 0);
                transform.position = respawnPosition;
                Debug.Log("Player respawned at the starting point!");
            }
            else
            {
                Debug.LogWarning("No respawn point or starting respawn point found!");
            }
        }
    }
    private void ResetScene()
    {
        
        // Get the current active scene and reload it
        Scene currentScene = SceneManager.GetActiveScene();
        SceneManager.LoadScene(currentScene.name);
    }
}
