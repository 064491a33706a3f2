// Stand-in for Unity: one keyboard and mouse whose state the host sets each frame, the old Input class and the Input System's actions.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { Return }

    public static class Input
    {
        static HashSet<string> held = new HashSet<string>(), before = new HashSet<string>();
        internal static Vector2 mouseDelta;

        /// <summary>The host's call, once a frame: the keys held (w a s d space f e q enter escape mouse0 mouse1) and the mouse's movement.</summary>
        public static void SetState(IEnumerable<string> keys, Vector2 mouse)
        {
            before = held;
            held = new HashSet<string>(keys);
            mouseDelta = mouse;
        }

        internal static bool Held(string key) => held.Contains(key);
        internal static bool Pressed(string key) => held.Contains(key) && !before.Contains(key);

        /// <summary>
        /// Unlike Unity, which smooths Horizontal and Vertical over several frames, this value
        /// jumps straight to -1, 0 or 1. An axis name that is not set up gives 0 here, whereas
        /// Unity throws.
        /// </summary>
        public static float GetAxis(string axisName) =>
            axisName == "Horizontal" ? (Held("d") ? 1 : 0) - (Held("a") ? 1 : 0) :
            axisName == "Vertical" ? (Held("w") ? 1 : 0) - (Held("s") ? 1 : 0) : 0;

        public static bool GetButtonDown(string buttonName) => buttonName == "Jump" && Pressed("space");
        public static bool GetKeyDown(KeyCode key) => key == KeyCode.Return && Pressed("enter");
    }
}

namespace UnityEngine.InputSystem
{
    public enum InputActionType { Value, Button }

    /// <summary>An action with bindings to control paths such as &lt;Keyboard&gt;/w, &lt;Mouse&gt;/leftButton or &lt;Mouse&gt;/delta.</summary>
    public class InputAction
    {
        static readonly List<InputAction> live = new List<InputAction>();
        readonly List<string> bindings = new List<string>();
        readonly Dictionary<string, string> parts = new Dictionary<string, string>();
        int firedFrame = -1;
        public string name { get; }
        public bool enabled { get; private set; }
        public event Action<CallbackContext> performed;

        public InputAction(string name = null, InputActionType type = InputActionType.Value, string binding = null)
        {
            this.name = name;
            if (binding != null) bindings.Add(binding);
        }

        public InputAction AddBinding(string path)
        {
            bindings.Add(path);
            return this;
        }

        public CompositeSyntax AddCompositeBinding(string composite) => new CompositeSyntax(this);

        public struct CompositeSyntax
        {
            readonly InputAction action;
            internal CompositeSyntax(InputAction action) { this.action = action; }
            public CompositeSyntax With(string part, string path)
            {
                action.parts[part] = path;
                return this;
            }
        }

        public struct CallbackContext { }

        public void Enable() { if (!enabled) live.Add(this); enabled = true; }
        public void Disable() { live.Remove(this); enabled = false; }

        /// <summary>True in the frame a bound button was pressed.</summary>
        public bool triggered => enabled && firedFrame == Engine.frame;

        static string Key(string path) => path switch
        {
            "<Mouse>/leftButton" => "mouse0",
            "<Mouse>/rightButton" => "mouse1",
            _ => path.Substring(path.IndexOf('/') + 1),
        };

        float Part(string part) => parts.TryGetValue(part, out var path) && Input.Held(Key(path)) ? 1 : 0;

        public TValue ReadValue<TValue>() where TValue : struct
        {
            var v = new Vector2(0, 0);
            if (!enabled) return (TValue)(object)v;
            if (parts.Count > 0)
            {
                v = new Vector2(Part("Right") - Part("Left"), Part("Up") - Part("Down"));
                float m = MathF.Sqrt(v.x * v.x + v.y * v.y);
                if (m > 1) v = new Vector2(v.x / m, v.y / m);
            }
            else if (bindings.Contains("<Mouse>/delta")) v = Input.mouseDelta;
            return (TValue)(object)v;
        }

        /// <summary>Raises performed, before Update, for every enabled action whose button was pressed this frame.</summary>
        internal static void Fire()
        {
            // Only a fresh press of a bound key raises performed here. Composite parts and the
            // mouse delta never do, whereas Unity also performs value actions when their value
            // changes.
            foreach (var action in live.ToArray())
                if (action.enabled && action.bindings.Any(b => Input.Pressed(Key(b))))
                {
                    action.firedFrame = Engine.frame;
                    foreach (Action<CallbackContext> handler in action.performed?.GetInvocationList() ?? Array.Empty<Delegate>())
                    {
                        try { handler(new CallbackContext()); }
                        catch (Exception e) { Engine.Report(e); }
                    }
                }
        }
    }
}
