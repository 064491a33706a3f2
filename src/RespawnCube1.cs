using UnityEngine;

/// <summary>
/// Respawn cube: interacting makes its RespawnPoint the active one and refills the player's potions
/// to the maximum. Its prompt text is rebuilt every frame from whether that point is active and
/// from the static gotPigTag flag on HealthManager.
/// </summary>
public class RespawnCube1 : Interactable
{
    [SerializeField] private RespawnPoint respawnPoint;
    public HealthManager healthManager;

    void Start()
    {
        if (respawnPoint == null)
        {
            Debug.LogError("No RespawnPoint found! Please assign the cube to a RespawnPoint parent.");
            // This fallback looks on the cube itself, and is replaced below whenever a tagged
            // player is found.
            healthManager = GetComponent<HealthManager>();
        }
      
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player != null)
        {
            // A player found by tag always replaces any HealthManager set in the inspector.
            healthManager = player.GetComponent<HealthManager>();
        }

        if (healthManager == null)
        {
            Debug.LogError("HealthManager not found on Player GameObject.");
        }
    }

    protected override void Interact()
    {
        if (respawnPoint != null)
        {
            // Set the active respawn point to this cube's RespawnPoint
            respawnPoint.SetActiveRespawnPoint(respawnPoint);

            if (respawnPoint.isActive && HealthManager.gotPigTag == false)
            {
                promptMessage = "Respawn Set";
            }
            else if (respawnPoint.isActive && HealthManager.gotPigTag)
            {
                promptMessage = "Respawn Set, F to refill pig 1";
                healthManager.currentPotionAmount = healthManager.maxPotionAmount;
            }
          
            // Runs with or without the pig tag, so every use of the cube refills the potions.
            healthManager.currentPotionAmount = healthManager.maxPotionAmount;
        }
        else
        {
            Debug.LogWarning("Interact called but no RespawnPoint assigned!");
        }
    }
    void Update()
    {
        // Covers all four combinations of active state and pig tag. Both inactive cases show the
        // same text, and whatever Interact wrote is replaced on the next frame.
        if (respawnPoint.isActive == false && HealthManager.gotPigTag == false)
        {
            promptMessage = "Set Respawn (F)";
        }
        else if (respawnPoint.isActive == false && HealthManager.gotPigTag == true)
        {
            promptMessage = "Set Respawn (F)";
        }
        else if (respawnPoint.isActive == true && HealthManager.gotPigTag == true)
        {
            promptMessage = "Respawn Set, F to refill pig 3";
        }
        else
        {
            promptMessage = "Respawn Set";
        }
    }
    
}
