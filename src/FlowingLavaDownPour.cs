using UnityEngine;

/// <summary>
/// Falling-lava variant that scrolls its texture downward by default at 0.5 units per second. Its
/// solid collider only logs contact with the player, while its trigger volume drains the player's
/// health at damage per second.
/// </summary>
public class FlowingLavaDownPour : MonoBehaviour
{
    public float speedX;
    public float speedY = -0.5f;
    public float damage = 10f;

    private Renderer rend;
    private Vector2 offset;

    void Start()
    {
        rend = GetComponent<Renderer>();
        offset = new Vector2(0, 0);
    }

    void Update()
    {
        offset.x += speedX * Time.deltaTime;
        offset.y += speedY * Time.deltaTime;
        rend.material.SetTextureOffset("_MainTex", offset);
    }

    private void OnCollisionStay(Collision collision)
    {
        // Collision contact only logs a message; all damage comes from the trigger.
        if (collision.gameObject.CompareTag("Player"))
        {
            Debug.Log("Player is being pushed.");
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Player")) 
        {
            Debug.Log("Player is in the damage zone.");
            HealthManager healthManager = other.GetComponent<HealthManager>();
            // Unlike FlowingLava, a player with no HealthManager is skipped without a warning.
            if (healthManager != null)
            {
                // Example: a damage of 10 with a 0.02 s step removes 0.2 health per step, about 10
                // per second.
                healthManager.TakeDamage(damage * Time.deltaTime);
                Debug.Log("Player took " + (damage * Time.deltaTime) + " damage.");
            }
        }
    }

}
