using UnityEngine;

/// <summary>
/// The first instance becomes the static Instance and caps the game at 144 frames per second, and
/// later instances destroy their own object.
/// </summary>
public class FrameRateLimiter : MonoBehaviour
{
    public static FrameRateLimiter Instance;

    void Awake()
    {
        if (Instance != null)
        {
            Debug.LogWarning(gameObject.name + " duplicate detected. Destroying extra instance.");
            Destroy(gameObject);
            return;
        }

        Instance = this;

        // Cap the frame rate to 144 FPS and disable vSync
        Application.targetFrameRate = 144;
        // vSync is turned off because targetFrameRate is ignored while vSync is on.
        QualitySettings.vSyncCount = 0;
    }
}
