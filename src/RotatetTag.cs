using UnityEngine;

/// <summary>
/// Spins the object by rotationSpeed degrees per second about each axis, 50 degrees a second about
/// y by default.
/// </summary>
public class RotatetTag : MonoBehaviour
{   
    public Vector3 rotationSpeed = new Vector3(0, 50, 0);

    void Update()
    {
        transform.Rotate(rotationSpeed * Time.deltaTime);
    }
}
