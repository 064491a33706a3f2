/*
 * Keeps the player's health between 0 and 100, shows it on a fill-type health bar, and handles
 * potion healing and respawning. Update checks health every frame. Once health reaches zero,
 * RespawnAtCheckpoint resets the boost stack, damage, potions and rat shots, asks PlayerRespawn to
 * move the player, and restores full health. Healing needs the static pig tag, which GotPigTag
 * sets, and at least one potion left.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthManager : MonoBehaviour
{
    public float healthAmount = 100f;
    public Image healthBar;
    private PlayerRespawn playerRespawn;

    public int maxPotionAmount = 3;
    public int currentPotionAmount = 3;
    /// <summary>
    /// Static, so every instance shares it and it stays set after a scene reload.
    /// </summary>
    public static bool gotPigTag = false;
    public PlayerInput.OnFootActions onFoot;
    public HealingStackUI healingStackUI;
    AudioManager audioManager;

    public PlayerMotor playerMotor;
    public PlayerShoot playerShoot;

    void Start()
    {
        // Automatically find the PlayerRespawn script within the scene
        playerRespawn = FindObjectOfType<PlayerRespawn>();

        audioManager = GameObject.FindGameObjectWithTag("Audio").GetComponent<AudioManager>();
        if (playerRespawn == null)
        {
            Debug.LogError("PlayerRespawn script not found in the scene!");
        }
    }

    void Update()
    {
        // Check if health is zero and respawn
        if (healthAmount <= 0f)
        {
            RespawnAtCheckpoint();
        }

        if (Input.GetKeyDown(KeyCode.Return))
        {
            TakeDamage(20);
        }
    }

    public void TakeDamage(float damage)
    {
        healthAmount -= damage;
        // The clamp keeps the bar fill (health divided by 100) between 0 and 1. For example, 10
        // health taking 20 damage gives 0, which Update then treats as death.
        healthAmount = Mathf.Clamp(healthAmount, 0f, 100f);
        healthBar.fillAmount = healthAmount / 100f;
        // Hits of 5 or less lower health without a sound; only larger hits play the hit sound.
        if(damage > 5f)
        {
            audioManager.PlaySFX(audioManager.gotHit);
        }
    }

    public void Heal(float healingAmount)
    {
        // A potion is used even when health is already full: 90 plus 20 clamps to 100, and the
        // potion count still drops by one.
        if (gotPigTag && currentPotionAmount > 0) // Check potion availability
        {
            healthAmount += healingAmount;
            healthAmount = Mathf.Clamp(healthAmount, 0f, 100f);
            healthBar.fillAmount = healthAmount / 100f;
           
            currentPotionAmount--; // Decrement potion count
            Debug.Log($"Healed! Potions left: {currentPotionAmount}");

            Debug.Log($"Healed! Current health: {healthAmount}. Potions left: {currentPotionAmount}");
        }
    }


    private void RespawnAtCheckpoint()
    {
        if (playerRespawn != null)
        {
            playerMotor.boostStack = 0;
            playerMotor.UpdateDamage();
            currentPotionAmount = 3;
            playerShoot.ratAmount = 3;
            playerRespawn.Respawn(); // Call the Respawn method
            healthAmount = 100f; // Restore health
            healthBar.fillAmount = 1f;
        }
        else
        {
            Debug.LogError("Respawn failed: PlayerRespawn script not assigned or found.");
        }
    }

    public void GotPigTag()
    {
        gotPigTag = true;
        if (healingStackUI != null)
        {
            healingStackUI.RefreshUI();
        }
    }
    public void resetPotion()
    {
        currentPotionAmount = 3;
    }
  
}
