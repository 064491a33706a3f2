/*
 * Creates one InputAction per control, each bound to a key, a mouse button or the mouse delta. The
 * actions are exposed through OnFootActions, whose Enable and Disable switch all eight together.
 */
using UnityEngine.InputSystem;

/// <summary>
/// The game's input actions: the OnFoot map and its bindings.
/// </summary>
public class PlayerInput
{
    /// <summary>
    /// Has no path here: the constructor gives Movement a 2DVector composite of W, S, A and D.
    /// </summary>
    private readonly InputAction movement = new InputAction("Movement", InputActionType.Value);
    private readonly InputAction look = new InputAction("Look", InputActionType.Value, "<Mouse>/delta");
    private readonly InputAction interact = new InputAction("Interact", InputActionType.Button, "<Keyboard>/f");
    private readonly InputAction playerShoot = new InputAction("PlayerShoot", InputActionType.Button, "<Mouse>/rightButton");
    private readonly InputAction teleporting = new InputAction("Teleporting", InputActionType.Button, "<Keyboard>/e");
    private readonly InputAction playerShootingForDamage = new InputAction("PlayerShootingForDamage", InputActionType.Button, "<Mouse>/leftButton");
    private readonly InputAction heal = new InputAction("Heal", InputActionType.Button, "<Keyboard>/q");
    private readonly InputAction openMenu = new InputAction("OpenMenu", InputActionType.Button, "<Keyboard>/escape");

    public PlayerInput()
    {
        // Each part sets one direction of the composite's 2D value, so W and D held together point
        // up and right.
        movement.AddCompositeBinding("2DVector")
            .With("Up", "<Keyboard>/w")
            .With("Down", "<Keyboard>/s")
            .With("Left", "<Keyboard>/a")
            .With("Right", "<Keyboard>/d");
    }

    /// <summary>
    /// A new struct is made on each read, but every copy points at the same actions, so enabling
    /// through one copy enables them for all.
    /// </summary>
    public OnFootActions OnFoot => new OnFootActions(this);

    public struct OnFootActions
    {
        private readonly PlayerInput wrapper;
        public OnFootActions(PlayerInput wrapper) { this.wrapper = wrapper; }
        public InputAction Movement => wrapper.movement;
        public InputAction Look => wrapper.look;
        public InputAction Interact => wrapper.interact;
        public InputAction PlayerShoot => wrapper.playerShoot;
        public InputAction Teleporting => wrapper.teleporting;
        public InputAction PlayerShootingForDamage => wrapper.playerShootingForDamage;
        public InputAction Heal => wrapper.heal;
        public InputAction OpenMenu => wrapper.openMenu;

        public void Enable()
        {
            foreach (var action in All()) action.Enable();
        }

        public void Disable()
        {
            foreach (var action in All()) action.Disable();
        }

        /// <summary>
        /// A new array is built on each call. An action left out of it is not switched by Enable or
        /// Disable.
        /// </summary>
        private InputAction[] All() => new[] { Movement, Look, Interact, PlayerShoot, Teleporting, PlayerShootingForDamage, Heal, OpenMenu };
    }
}
