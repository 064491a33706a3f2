using UnityEngine;

/// <summary>
/// Standalone mover that replaces normal input with a forced slide whenever the ground under it is
/// steeper than maxSlopeAngle.
/// </summary>
public class CharacterControllerWithSliding : MonoBehaviour
{
    public CharacterController characterController;
    public float moveSpeed = 5f;
    public float slideSpeed = 8f;
    public float maxSlopeAngle = 30f;

    private Vector3 movement;
    private bool isSliding = false;

    void Update()
    {
        // Runs before the slope check, so it sees last frame's isSliding and skips input for one
        // extra frame after a slide ends.
        HandleMovement();

        // Check if the player is on a steep slope
        Vector3 slideDirection;
        if (IsOnSteepSlope(out slideDirection))
        {
            if (!isSliding)
            {
                Debug.Log("Started sliding down a steep slope.");
            }
            isSliding = true;
            Debug.DrawRay(transform.position, slideDirection * 2f, Color.red);
            characterController.Move(slideDirection * slideSpeed * Time.deltaTime);
        }
        else
        {
            if (isSliding)
            {
                Debug.Log("Stopped sliding; slope angle is manageable.");
            }
            isSliding = false;
            // On leaving a slide, movement still holds the value from before the slide began, so
            // that old velocity is applied for one frame.
            characterController.Move(movement * Time.deltaTime);
        }
    }

    private void HandleMovement()
    {
        if (isSliding)
        {
            Debug.Log("Sliding; normal movement is disabled.");
            return;
        }

        // Get input from player
        float horizontal = Input.GetAxis("Horizontal");
        float vertical = Input.GetAxis("Vertical");

        // The fall speed carries over from the last frame and starts again from zero on the ground.
        float fallSpeed = characterController.isGrounded ? 0f : movement.y;

        // Calculate movement direction
        movement = transform.TransformDirection(new Vector3(horizontal, 0, vertical) * moveSpeed);

        // Simulate gravity
        movement.y += fallSpeed + Physics.gravity.y * Time.deltaTime;

        // Debug movement direction
        Debug.DrawRay(transform.position, movement.normalized * 2f, Color.green);
    }

    private bool IsOnSteepSlope(out Vector3 slideDirection)
    {
        // Cast a ray downward to detect slopes
        if (Physics.Raycast(transform.position, Vector3.down, out RaycastHit hit, 1.5f))
        {
            // Angle between up and the ground normal: 0 on flat ground, 90 on a vertical wall.
            float slopeAngle = Vector3.Angle(Vector3.up, hit.normal);
            Debug.DrawRay(transform.position, Vector3.down * 1.5f, Color.blue);
            Debug.Log($"Slope detected: {slopeAngle}°");

            // If the slope is steep, slide down
            if (slopeAngle > maxSlopeAngle)
            {
                // Flipping the normal's y keeps its horizontal push but points it downward, e.g.
                // normal (0.5, 0.87, 0) gives roughly (0.5, -0.87, 0).
                slideDirection = new Vector3(hit.normal.x, -hit.normal.y, hit.normal.z).normalized;
                Debug.Log($"Sliding down slope. Direction: {slideDirection}");
                return true;
            }
        }

        // Also reached when nothing is within 1.5 units below, so the player is not sliding while
        // airborne.
        slideDirection = Vector3.zero;
        return false;
    }
}
