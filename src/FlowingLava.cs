using UnityEngine;

/// <summary>
/// Scrolls the main texture to look like flowing lava, and damages the player at a steady rate per
/// second while they stay inside the trigger.
/// </summary>
public class FlowingLava : MonoBehaviour
{
    public float speedX = 0.05f;
    public float speedY;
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
        // Reading .material gives this renderer its own material copy, so other lava objects do
        // not scroll with it.
        rend.material.SetTextureOffset("_MainTex", offset);
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            HealthManager healthManager = other.GetComponent<HealthManager>();
            if (healthManager != null)
            {
                // Scaling by the step time turns damage into a rate. At 10 per second with a 0.02
                // s physics step, the player takes 0.2 damage per step.
                healthManager.TakeDamage(damage * Time.deltaTime);
            }
            else
            {
                Debug.LogWarning("HealthManager component not found on Player.");
            }
        }
    }

}
