using UnityEngine;

/// <summary>
/// One-shot trigger. It activates the boss and then destroys itself, so this can happen only once.
/// </summary>
public class BossTrigger : MonoBehaviour
{
    public Boss1AI boss; // Reference to the Boss AI script

    private void OnTriggerEnter(Collider other)
    {
        // Check if the player crosses the wall
        if (other.CompareTag("Player"))
        {
            boss.makeActive(); // Call a method in your boss script
            Debug.Log("Player crossed the wall. Boss activated!");
            // Destroying the trigger stops makeActive from running again and resetting phase 1.
            Destroy(gameObject); // Destroy the wall after activation
        }
    }
}
