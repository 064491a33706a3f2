using UnityEngine;
using TMPro;

public class PlayerSpeedUI : MonoBehaviour
{
    public TextMeshProUGUI speedText;
    public CharacterController playerController;
    public float smoothingFactor = 0.1f; // Speed smoothing factor

    private Vector3 lastPosition;
    private float displayedSpeed;
    private bool isPaused;

    void Start()
    {
        if (playerController != null)
        {
            lastPosition = playerController.transform.position;
        }
    }

    void Update()
    {
        // Handle pause and unpause situations
        if (Time.timeScale == 0)
        {
            // Game is paused
            isPaused = true;
            speedText.text = "Speed: Paused";
            return; // Skip speed calculation while paused
        }
        else if (isPaused)
        {
            // Game has just unpaused
            ResetAfterPause();
            isPaused = false;
        }

        if (playerController != null)
        {
            Vector3 currentPosition = playerController.transform.position;
            float currentSpeed = CalculateSpeed(currentPosition, lastPosition);
            // A factor of 0.1 moves the shown value a tenth of the way each frame, e.g. 0 toward
            // 10 gives 1, then 1.9.
            displayedSpeed = Mathf.Lerp(displayedSpeed, currentSpeed, smoothingFactor);

            int roundedSpeed = Mathf.RoundToInt(displayedSpeed);
            speedText.text = string.Format("Speed: {0}", roundedSpeed);

            lastPosition = currentPosition;
        }
    }

    private float CalculateSpeed(Vector3 currentPosition, Vector3 lastPosition)
    {
        float distanceMoved = Vector3.Distance(currentPosition, lastPosition);

        // Clamp unrealistic changes in position
        if (distanceMoved > 50f)
        {
            Debug.LogWarning("Unrealistic position delta detected; clamping speed.");
            return 0f;
        }

        // Use unscaledDeltaTime for consistent speed during time changes
        return distanceMoved / Time.unscaledDeltaTime;
    }

    private void ResetAfterPause()
    {
        // Reset last position and displayed speed to prevent unrealistic calculations
        lastPosition = playerController.transform.position;
        displayedSpeed = 0;
        Debug.Log("Speed calculation reset after unpause.");
    }
}
