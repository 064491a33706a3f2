using UnityEngine;

public class RespawnPoint : MonoBehaviour
{
    public bool isActive;
    new private Renderer renderer;

     // Static reference to track the current active respawn point
    public static RespawnPoint currentPoint;

    // Static variable to persist the name of the current point
    private static string currentPointName;

    /// <summary>
    /// Runs for every point on scene load. The static name survives the reload, so the point whose
    /// name matches becomes current again.
    /// </summary>
    void Awake()
    {
        renderer = GetComponent<Renderer>();
        UpdateAppearance();

        // Reinitialize currentPoint if it becomes null (e.g., after a scene reload)
        if (currentPoint == null && !string.IsNullOrEmpty(currentPointName) && gameObject.name == currentPointName)
        {
            currentPoint = this;
            // This calls FindObjectsOfType during Awake, so it only deactivates points that are
            // already loaded at that moment.
            SetActiveRespawnPoint(this);
            Debug.Log("Reinitialized currentPoint to: " + gameObject.name);
        }
    }

   /// <summary>
   /// Instance method that acts on newPoint, not on this. Names must be unique, because matching
   /// after a reload is by name alone.
   /// </summary>
   public void SetActiveRespawnPoint(RespawnPoint newPoint)
    {
        if (newPoint == null)
        {
            Debug.LogWarning("SetActiveRespawnPoint called with a null reference!");
            return;
        }

        // Deactivate all other respawn points
        RespawnPoint[] allPoints = FindObjectsOfType<RespawnPoint>();
        foreach (RespawnPoint point in allPoints)
        {
            point.Deactivate();
        }

        
        if (newPoint != null)
        {
            currentPointName = newPoint.gameObject.name; // Persist the name of the current point
            newPoint.isActive = true;
            currentPoint = newPoint; // Set the current respawn point to this one
            newPoint.UpdateAppearance();

            Debug.Log("Active respawn point set to: " + newPoint.gameObject.name + " at position " + newPoint.transform.position);
        }
    }

    public void Deactivate()
    {
        isActive = false;
        UpdateAppearance();
    }

    private void UpdateAppearance()
    {
        if (renderer != null)
        {
            // Green marks the active point and red all others. Renderer is null before Awake, in
            // which case nothing is recoloured.
            renderer.material.color = isActive ? Color.green : Color.red;
        }
    }
}
