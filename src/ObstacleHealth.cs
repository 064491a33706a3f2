using UnityEngine;

/// <summary>
/// Starts health at maxHealth and subtracts each hit, destroying the object at zero or below. For
/// example, 100 health is gone after two hits of 50.
/// </summary>
public class ObstacleHealth : MonoBehaviour
{
    public int maxHealth = 100;
    private int currentHealth;

    void Start()
    {
        currentHealth = maxHealth;
    }

    public void TakeDamage(int amount)
    {
        currentHealth -= amount;
        if (currentHealth <= 0)
        {
            Die();
        }
    }

    private void Die()
    {
        Destroy(gameObject);
    }
}
