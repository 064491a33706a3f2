/*
 * Finds the HealthManager on the object tagged Player once in Awake, and provides Heal for the
 * input binding to call.
 */
using UnityEngine;

public class PlayerHeal : MonoBehaviour
{   
    private HealthManager healthManager;

    private void Awake()
    {
        // Find the object with the specific tag
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player != null)
        {
            healthManager = player.GetComponent<HealthManager>();
            if (healthManager == null)
            {
                Debug.LogError("HealthManager component not found on the object with the 'HealthManager' tag.");
            }
        }
        else
        {
            Debug.LogWarning("GameObject with tag 'HealthManager' not found. Falling back to GetComponent.");
        }
    }

    public void Heal()
    {
        // Heals a fixed 20 points; HealthManager checks whether a potion is available and uses it.
        healthManager.Heal(20);
       
    }

}
