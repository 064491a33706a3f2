/*
 * Shows a frame rate in a label, averaged over windows of pollingTime seconds; a static Instance
 * field keeps the first copy and destroys later ones.
 */
using UnityEngine;
using TMPro;

public class FPSdisplay : MonoBehaviour
{
    public TextMeshProUGUI FPStext;
    private float pollingTime = 1f;
    private float time;
    private int frameCount;

    public static FPSdisplay Instance;

    private void Awake()
    {
        if (Instance != null)
        {
            Debug.LogWarning(gameObject.name + " duplicate detected. Destroying extra instance.");
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
        }
    }

    void Update()
    {
        time += Time.deltaTime;

        frameCount++;

        if (time >= pollingTime)
        {
            // For example, 61 frames over 1.02 s gives 59.8, which rounds to 60.
            int frameRate = Mathf.RoundToInt(frameCount / time);
            FPStext.text = frameRate.ToString() + " FPS";

            // Subtracting rather than zeroing carries any overshoot into the next window.
            time -= pollingTime;
            frameCount = 0;

        }
    }
}
