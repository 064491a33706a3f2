/*
 * Creates the generated PlayerInput actions and sends the OnFoot actions to the player components
 * on the same object. Awake wires the button actions once as performed callbacks. Update reads
 * movement and look every frame and passes them to PlayerLook, then to PlayerMotor. ToggleMenu
 * switches between normal play, with a locked hidden cursor and normal time, and a paused state
 * that shows the settings menu.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
    private PlayerInput playerInput;
    public PlayerInput.OnFootActions onFoot;
    private PlayerMotor motor;
    private PlayerLook look;
    private PlayerShoot playerShoot;
    private Teleporting teleporting;
    private PlayerShootingForDamage playerShootingForDamage;
    private PlayerHeal playerHeal;

    [SerializeField] private GameObject settingsMenu;
    private bool isMenuOpen = false; // Track menu state

    private void Awake()
    {
        // This is built in Awake because Unity calls Awake before OnEnable, and OnEnable enables
        // onFoot. PlayerInteract also reads onFoot.Interact through this public field.
        playerInput = new PlayerInput();
        onFoot = playerInput.OnFoot;

        motor = GetComponent<PlayerMotor>();
        look = GetComponent<PlayerLook>();
        playerHeal = GetComponent<PlayerHeal>();

        playerShoot = GetComponent<PlayerShoot>();
        teleporting = GetComponent<Teleporting>();
        playerShootingForDamage = GetComponent<PlayerShootingForDamage>();
        onFoot.PlayerShoot.performed += ctx => playerShoot.Shoot();
        onFoot.Teleporting.performed += ctx => teleporting.Teleport();
        onFoot.PlayerShootingForDamage.performed += ctx => playerShootingForDamage.Shoot();
        onFoot.Heal.performed += ctx => playerHeal.Heal();

        
        // Bind ESC for settings menu
        onFoot.OpenMenu.performed += ctx => ToggleMenu();
    }

    private void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    private void Update()
    {
        // This check only stops movement and look; the callbacks bound in Awake still fire while
        // the menu is open.
        if (!isMenuOpen)
        {
            Vector2 movement = onFoot.Movement.ReadValue<Vector2>();
            Vector2 lookInput = onFoot.Look.ReadValue<Vector2>();

            // Pass input to PlayerLook for smooth tilting
            look.ProcessLook(lookInput, movement.x);

            // Move the player
            motor.ProcessMove(movement);
        }
    }


    private void OnEnable()
    {
        onFoot.Enable();
    }
    
    private void OnDisable()
    {
        onFoot.Disable();
    }

    private void ToggleMenu()
    {
        isMenuOpen = !isMenuOpen;
        settingsMenu.SetActive(isMenuOpen);

        if (isMenuOpen)
        {
            // Pause the game and unlock the cursor
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            // A time scale of 0 makes Time.deltaTime 0, which stops any movement and look that is
            // scaled by deltaTime.
            Time.timeScale = 0f;  // Pause the game
        }
        else
        {
            // Unpause the game and lock the cursor
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
            Time.timeScale = 1f;  // Resume the game
        }
    }

}
