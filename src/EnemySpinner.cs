using UnityEngine;

/// <summary>
/// Turns the object about its y axis by rotationSpeed degrees per second each time Spin runs.
/// </summary>
public class EnemySpinner : MonoBehaviour
{
    public float rotationSpeed = 90f;

    void Spin()
    {
        float rotationAmount = rotationSpeed * Time.deltaTime;

        transform.Rotate(0, rotationAmount, 0);
    }

}
