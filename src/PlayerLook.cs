using UnityEngine;

/// <summary>
/// Mouse look: camera pitch, body yaw and a roll that follows sideways movement.
/// </summary>
public class PlayerLook : MonoBehaviour
{
    public Camera cam;
    public float xSensitivity = 100f;
    public float ySensitivity = 100f;
    private float xRotation = 0f;
    private float currentTilt = 0f;
    public float tiltAngle = 10f;
    public float tiltSpeed = 5f;
    [SerializeField]
    public SettingsMenu settings;
    public void ProcessLook(Vector2 input, float horizontalInput)
    {
        float mouseX = input.x;
        float mouseY = input.y;

        // Pitch rotation (X-axis, local rotation of the camera)
        xRotation -= (mouseY * Time.deltaTime) * ySensitivity * settings.sensitivity;
        // Pitch stays within plus or minus 80 degrees so the view cannot flip over the top.
        xRotation = Mathf.Clamp(xRotation, -80f, 80f);  // Prevent over-rotation
        cam.transform.localRotation = Quaternion.Euler(xRotation, 0f, 0f);

        // Yaw rotation (Y-axis, applied to the player body)
        transform.Rotate(Vector3.up * (mouseX * Time.deltaTime) * xSensitivity * settings.sensitivity);

        // Roll rotation (Z-axis)
        float targetTilt = horizontalInput * tiltAngle; // Tilt towards movement direction
        currentTilt = Mathf.Lerp(currentTilt, targetTilt, Time.deltaTime * tiltSpeed); // Smooth tilt transition

        // Apply tilt to the camera's local rotation
        cam.transform.localRotation *= Quaternion.Euler(0f, 0f, currentTilt);
    }
}
