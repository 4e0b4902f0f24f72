// Stand-in for the Unity engine: the Input System's keyboard and mouse, whose controls the host sets, and input actions.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public class ButtonControl
    {
        /// <summary>
        /// The host sets isPressed directly in this stub, whereas Unity's isPressed is read-only
        /// and follows the device's state.
        /// </summary>
        public bool isPressed { get; set; }
    }

    public class Vector2Control
    {
        public Vector2 value { get; set; }

        public Vector2 ReadValue() => value;
    }

    public abstract class InputDevice
    {
        internal readonly Dictionary<string, ButtonControl> controls = new Dictionary<string, ButtonControl>();

        protected InputDevice(IEnumerable<string> names)
        {
            foreach (var name in names)
                controls[name] = new ButtonControl();
        }
    }

    public class Keyboard : InputDevice
    {
        /// <summary>
        /// Keyboard.current always exists in this stub, unlike Unity, where it is null when no
        /// keyboard is connected.
        /// </summary>
        public static Keyboard current { get; } = new Keyboard();

        /// <summary>
        /// Only letters, digits and these eight named keys exist, so other keyboard paths give null
        /// from FindControl, unlike Unity's full keyboard.
        /// </summary>
        private Keyboard() : base("abcdefghijklmnopqrstuvwxyz0123456789".Select(c => c.ToString())
            .Concat(new[] { "space", "enter", "escape", "tab", "leftShift", "rightShift", "leftCtrl", "rightCtrl" }))
        {
        }
    }

    public class Mouse : InputDevice
    {
        public static Mouse current { get; } = new Mouse();

        /// <summary>The pointer in screen pixels.</summary>
        public Vector2Control position { get; } = new Vector2Control();

        private Mouse() : base(new[] { "leftButton", "rightButton", "middleButton" })
        {
        }
    }

    public static class InputSystem
    {
        private static readonly List<InputAction> Enabled = new List<InputAction>();

        /// <summary>A control by its path, such as "&lt;Keyboard&gt;/w" or "&lt;Mouse&gt;/leftButton"; null if none.</summary>
        public static ButtonControl FindControl(string path)
        {
            var parts = path.Split('/');
            InputDevice device = parts[0] == "<Keyboard>" ? Keyboard.current : parts[0] == "<Mouse>" ? Mouse.current : null;
            return parts.Length == 2 && device != null && device.controls.TryGetValue(parts[1], out var control)
                ? control
                : null;
        }

        internal static void Enable(InputAction action)
        {
            if (!Enabled.Contains(action))
                Enabled.Add(action);
        }

        internal static void Disable(InputAction action) => Enabled.Remove(action);

        /// <summary>Reads the controls once a frame and raises the enabled actions' callbacks.</summary>
        internal static void Update()
        {
            foreach (var action in Enabled.ToList())
                action.Update();
        }

        /// <summary>Releases every control, puts the pointer at the origin and drops the enabled actions.</summary>
        internal static void Reset()
        {
            foreach (var control in Keyboard.current.controls.Values.Concat(Mouse.current.controls.Values))
                control.isPressed = false;
            Mouse.current.position.value = Vector2.zero;
            Enabled.Clear();
        }
    }

    /// <summary>
    /// An action bound to buttons, or to a 2DVector composite of four; performed is raised when its value
    /// leaves rest or changes, canceled when it returns to rest.
    /// </summary>
    public class InputAction
    {
        private readonly List<ButtonControl> _buttons = new List<ButtonControl>();
        private readonly Dictionary<string, ButtonControl> _composite = new Dictionary<string, ButtonControl>();
        private Vector2 _value;

        public InputAction(string name = null, string binding = null)
        {
            this.name = name;
            if (binding != null)
                _buttons.Add(InputSystem.FindControl(binding));
        }

        public string name { get; }
        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        /// <summary>
        /// The composite argument is ignored, so every composite acts as a 2D vector here, unlike
        /// Unity, which builds the composite type it names.
        /// </summary>
        public CompositeSyntax AddCompositeBinding(string composite) => new CompositeSyntax(this);

        public void Enable() => InputSystem.Enable(this);

        public void Disable()
        {
            InputSystem.Disable(this);
            _value = Vector2.zero;
        }

        public T ReadValue<T>() where T : struct =>
            typeof(T) == typeof(Vector2) ? (T)(object)_value : (T)(object)_value.magnitude;

        public bool IsPressed() => _value.magnitude >= 0.5f;

        internal void Update()
        {
            var value = _composite.Count > 0
                ? new Vector2(Part("Right") - Part("Left"), Part("Up") - Part("Down")).normalized
                : new Vector2(_buttons.Any(b => b.isPressed) ? 1 : 0, 0);
            var wasActuated = _value.magnitude > 0;
            var changed = value.x != _value.x || value.y != _value.y;
            _value = value;
            var context = new CallbackContext { action = this };
            if (value.magnitude > 0 && changed)
                Engine.Guard($"{name} performed", () => performed?.Invoke(context));
            else if (wasActuated && value.magnitude == 0)
                Engine.Guard($"{name} canceled", () => canceled?.Invoke(context));
        }

        private float Part(string part) => _composite.TryGetValue(part, out var b) && b.isPressed ? 1 : 0;

        public struct CallbackContext
        {
            internal InputAction action;

            public T ReadValue<T>() where T : struct => action.ReadValue<T>();
        }

        public struct CompositeSyntax
        {
            private readonly InputAction _action;

            internal CompositeSyntax(InputAction action) => _action = action;

            /// <summary>Binds one part (Up, Down, Left, Right) of the composite to a control.</summary>
            public CompositeSyntax With(string name, string binding)
            {
                _action._composite[name] = InputSystem.FindControl(binding);
                return this;
            }
        }
    }
}
