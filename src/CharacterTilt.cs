using UnityEngine;

/// <summary>
/// Rolls the model and camera toward the sideways input direction.
/// </summary>
public class CharacterTilt : MonoBehaviour
{
    public Transform cameraTransform;  // Reference to the player's camera
    public float tiltAngle = 10f;      // Maximum tilt angle
    public float tiltSpeed = 5f;       // Speed of tilt transition

    private Quaternion originalRotation;  // Store the model's original rotation
    private Quaternion cameraOriginalRotation;  // Store the camera's original rotation

    void Start()
    {
        if (cameraTransform == null)
        {
            Debug.LogError("CameraTransform not assigned!");
            return;
        }

        // Saved rotations are the bases the tilt is added to; changing them at runtime shifts the
        // neutral pose.
        originalRotation = transform.localRotation;  // Save initial rotation of the model
        cameraOriginalRotation = cameraTransform.localRotation;  // Save initial camera rotation
    }

    void Update()
    {
        if (cameraTransform == null)
            return;  

        // Get horizontal input (A and D keys)
        float targetTilt = Input.GetAxis("Horizontal") * tiltAngle;

        // Smoothly tilt the model
        Quaternion targetRotation = originalRotation * Quaternion.Euler(0, 0, targetTilt);
        transform.localRotation = Quaternion.Lerp(transform.localRotation, targetRotation, Time.deltaTime * tiltSpeed);

        // Apply the same tilt to the camera without affecting its yaw or pitch
        Quaternion cameraTargetRotation = Quaternion.Euler(cameraTransform.localRotation.eulerAngles.x, cameraTransform.localRotation.eulerAngles.y, 0);
        // The camera roll is set directly without smoothing, so it snaps while the model eases
        // toward the same angle.
        cameraTransform.localRotation = cameraTargetRotation * Quaternion.Euler(0, 0, targetTilt);
    }
}
