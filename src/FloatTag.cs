using UnityEngine;

/// <summary>
/// Bobs the object around where it started, with y set to start plus sin(time × floatSpeed) ×
/// floatHeight. At the defaults it swings ±0.5 units once every 6.28 seconds, with x and z held
/// fixed.
/// </summary>
public class FloatTag : MonoBehaviour
{
    public float floatSpeed = 1f;
    public float floatHeight = 0.5f;

    private Vector3 startPosition;

    void Start()
    {
        startPosition = transform.position;
    }

    void Update()
    {
        float newY = startPosition.y + Mathf.Sin(Time.time * floatSpeed) * floatHeight;
        transform.position = new Vector3(startPosition.x, newY, startPosition.z);
    }
}
