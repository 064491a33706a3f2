using UnityEngine;

/// <summary>
/// Follows a target at a fixed world-space offset and never rotates with it.
/// </summary>
public class FollowCamera : MonoBehaviour
{
    public Transform target;
    public Vector3 offset;
    public float followSpeed = 5f;

    void LateUpdate()
    {
        if (target == null)
            return;

        // Calculate the target position
        Vector3 targetPosition = target.position + offset;

        // Smoothly interpolate the camera's position
        transform.position = Vector3.Lerp(transform.position, targetPosition, followSpeed * Time.deltaTime);

        // Prevent the camera from rotating based on the target
        transform.rotation = Quaternion.identity;

     
    }
}
