/*
 * Slides its object along its own up axis at moveSpeed units per second and destroys it lifetime
 * seconds after Start.
 */
using UnityEngine;

public class MovingWall : MonoBehaviour
{
    public float moveSpeed = 10f;
    public float lifetime = 60f; // Self-destruct time if player avoids it
    public float pushStrength = 5f;
    private void Start()
    {
        Destroy(gameObject, lifetime);
    }

    private void Update()
    {
        transform.Translate(Vector3.up * moveSpeed * Time.deltaTime);
    }
}
