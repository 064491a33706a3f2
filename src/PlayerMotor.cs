using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Movement, gravity, jump, wall jump and the boost stack that raises both speed and bullet damage.
/// </summary>
public class PlayerMotor : MonoBehaviour
{
    private CharacterController controller;
    private Vector3 playerVelocity;
    private bool isGrounded;
    private bool wasGrounded;

    public float speed = 5f;
    public float gravity = -9.8f;
    public float jumpHeight = 1f;
    public LayerMask wallLayer;
    public float wallJumpForce = 5f; // Customize force
    public float wallDetectionDistance = 1f; // Detect nearby walls

    private bool isTouchingWall = false;
    private Vector3 wallNormal;
    public Color highlightColor = Color.red;
    private GameObject lastWall = null;

    private Material originalMaterial;
    private GameObject lastHighlightedWall = null;
    private Color originalColor;
    private MaterialPropertyBlock propertyBlock;

    private float lastGroundedTime = 0f;
    public int boostStack = 0;
    /// <summary>
    /// Static and raised by bunny ears, so the cap carries over reloads: 10 plus 5 per ear.
    /// </summary>
    public static int maxBoostStack = 10;
    private float boostAmount = 3f;
    public float boostWindow = 0.5f;
    private bool hasBoosted = false;

    /// <summary>
    /// Unlock flags are static, so they persist across scene reloads once collected.
    /// </summary>
    private static bool gotBunnyTag = false;
    private static bool gotMonkeyTag = false;
    public static PlayerMotor Instance;
    AudioManager audioManager;

    // Damage
    public int startDamage = 10;
    public int BunnyEarAmount = 5;
    public int totalDamage;
   public static float BunnyEarStacks = 0;

    private void Awake()
    {
        // Only the first instance is kept; any later PlayerMotor destroys its whole GameObject.
        if (Instance != null)
        {
            Debug.LogWarning(gameObject.name + " duplicate detected. Destroying extra instance.");
            Destroy(gameObject);
            return;
        }

        Instance = this;
        audioManager = GameObject.FindGameObjectWithTag("Audio").GetComponent<AudioManager>();
    }
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        controller = GetComponent<CharacterController>();
        UpdateDamage();
    }

    // Update is called once per frame
    void Update()
    {
        isGrounded = controller.isGrounded;

        DetectWall();

        if (isGrounded)
        {
            // A small constant downward speed keeps controller.isGrounded true on the next frame.
            playerVelocity.y = -2f; // Small downward velocity to stick to ground

            // Track the time since last grounded
            lastGroundedTime += Time.deltaTime;

            // Deduct boost stack if enough time has passed
            if (lastGroundedTime > 2f && boostStack > 0)
            {
                boostStack--;
                // Setting the timer to 1 rather than 0 means after the first loss at 2 seconds,
                // one stack is lost each further second on the ground.
                lastGroundedTime = 1f; // Reset to avoid continuous deduction
                UpdateDamage();
            }

            hasBoosted = false; // Reset boost on ground
        }
        else
        {
            lastGroundedTime = 0f; // Reset grounded timer when in the air
        }

        // Jump uses the old Input Manager button, separate from the Input System actions.
        if (Input.GetButtonDown("Jump"))
        {
            Jump();
        }

        wasGrounded = isGrounded;
    }

    // Receive the inputs for our InputManager.cs and apply them to our character controller.
    public void ProcessMove(Vector2 input)
    {
        Vector3 moveDirection = new Vector3(input.x, 0, input.y);

        // Calculate total speed including boost
        float totalSpeed = speed + boostAmount * boostStack;

        // Move the player using the calculated speed
        controller.Move(transform.TransformDirection(moveDirection) * totalSpeed * Time.deltaTime);

        // Apply gravity to the player with the defined velocity
        playerVelocity.y += gravity * Time.deltaTime;

        // When grounded, this replaces the falling speed so it never builds up on the ground.
        if (isGrounded && playerVelocity.y < 0)
        {
            playerVelocity.y = -2f;  // Reset the vertical velocity if on the ground
        }

        // Move the player with the calculated gravity
        controller.Move(playerVelocity * Time.deltaTime);
    }

    public void Jump()
    {
        if (isGrounded)
        {
            audioManager.PlaySFX(audioManager.jumping);
            // Launch speed from v = sqrt(2gh); with gravity -9.8 and height 1 this is about 4.43.
            playerVelocity.y = Mathf.Sqrt(jumpHeight * -2f * gravity);

            // The boost only counts for jumps made within 1 second of landing, and only once per
            // landing.
            if (lastGroundedTime <= 1f && !hasBoosted && gotBunnyTag && boostStack < maxBoostStack)
            {
                boostStack++;
                UpdateDamage();
            }
        }
        else if (isTouchingWall && gotMonkeyTag)
        {
            // Get the wall GameObject
            GameObject wall = DetectWallGameObject();

            // The same wall cannot be used twice in a row; another wall is needed before this one
            // works again.
            if (wall != null && wall != lastWall)
            {
                // Highlight or change the color of the wall
                HighlightWall(wall);

                // Give a powerful push in the wall's normal direction
                playerVelocity = wallNormal * wallJumpForce;
                playerVelocity.y = Mathf.Sqrt(jumpHeight * -2f * gravity); // Add upward boost
                audioManager.PlaySFX(audioManager.jumping);

                // Increment boost stack
                if (boostStack < maxBoostStack)
                {
                    boostStack++;
                    UpdateDamage();
                }

                // Remember the wall we jumped off
                lastWall = wall;

                // Reset forward momentum after a brief delay
                StartCoroutine(ResetWallJumpForce());
            }
        }
        // Set even when neither jump branch ran, so pressing jump in the air also uses up the next
        // landing's boost chance.
        hasBoosted = true;
    }

    // Gradually reduce wall jump force to prevent lingering excessive speed
    private IEnumerator ResetWallJumpForce()
    {
        yield return new WaitForSeconds(0.1f); // Adjust delay as needed
        // Clears the horizontal push after 0.1 s; vertical speed is left to gravity.
        playerVelocity.x = 0;
        playerVelocity.z = 0;
    }
    public int GetBoostStack()
    {
        return boostStack;
    }
    public void SetBunnyTag()
    {
        gotBunnyTag = true;
    }
    public void SetMonkeyTag()
    {
        gotMonkeyTag = true;
    }

    private void DetectWall()
    {
        RaycastHit hit;
        // Same ray as DetectWallGameObject: half a unit up, straight ahead, on wallLayer only.
        if (Physics.Raycast(transform.position + Vector3.up * 0.5f, transform.forward, out hit, wallDetectionDistance, wallLayer))
        {
            isTouchingWall = true;
            wallNormal = hit.normal;
        }
        else
        {
            isTouchingWall = false;
            wallNormal = Vector3.zero;
           
        }
    }
    public void UpdateDamage()
    {
        // Damage is the base plus one per boost stack, e.g. 10 base with 3 stacks deals 13.
        totalDamage = startDamage + boostStack ;
    }
    private GameObject DetectWallGameObject()
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position + Vector3.up * 0.5f, transform.forward, out hit, wallDetectionDistance, wallLayer))
        {
            return hit.collider.gameObject; // Return the detected wall GameObject
        }
        return null; // No wall detected
    }
    private void HighlightWall(GameObject wall)
    {
        // Reset the last highlighted wall
        if (lastHighlightedWall != null)
        {
            Renderer lastRenderer = lastHighlightedWall.GetComponent<Renderer>();
            if (lastRenderer != null)
            {
                ResetWallHighlight(lastRenderer);
            }
        }

        // Highlight the new wall
        Renderer wallRenderer = wall.GetComponent<Renderer>();
        if (wallRenderer != null)
        {
            // Get or create the property block
            if (propertyBlock == null)
            {
                propertyBlock = new MaterialPropertyBlock();
            }

            // Store the original color
            wallRenderer.GetPropertyBlock(propertyBlock);
            // The saved colour is read from the renderer's property block, so it only holds an
            // earlier override, else white.
            if (propertyBlock.HasColor("_Color"))
            {
                originalColor = propertyBlock.GetColor("_Color");
            }
            else
            {
                originalColor = Color.white; // Default fallback color
            }

            // Set the highlight color
            propertyBlock.SetColor("_Color", highlightColor * 0.5f);
            propertyBlock.SetFloat("_Emission", 0.2f);

            // Apply the property block
            wallRenderer.SetPropertyBlock(propertyBlock);
        }

        // Update the last highlighted wall
        lastHighlightedWall = wall;
    }
    private void ResetWallHighlight(Renderer renderer)
    {
        if (renderer != null && propertyBlock != null)
        {
            // Reset the color and emission
            propertyBlock.SetColor("_Color", originalColor);
            propertyBlock.SetFloat("_Emission", 0f); // Turn off emission
            renderer.SetPropertyBlock(propertyBlock);
        }
    }

    //Stuff Collection collectables:
    public void gotABunnyEar()
    {
        // Each ear raises the shared cap by BunnyEarAmount, with no upper limit.
        maxBoostStack += BunnyEarAmount;
        BunnyEarStacks += 1f;
    }
}
