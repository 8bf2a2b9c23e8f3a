// Stand-in for Unity's Input System: actions bound to control paths, the device state that
// InputState.Change sets, and interactive rebinding.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    /// <summary>One control a path, such as /Keyboard/leftShift named leftShift; paths compare without case.</summary>
    public class InputControl
    {
        static readonly Dictionary<string, InputControl> controls = new(StringComparer.OrdinalIgnoreCase);
        public string name, path;
        internal Vector2 value;

        internal static InputControl At(string path)
        {
            if (!controls.TryGetValue(path, out InputControl control))
            {
                controls[path] = control = new InputControl { path = path, name = path.Substring(path.LastIndexOf('/') + 1) };
            }
            return control;
        }
    }

    public class InputAction
    {
        internal static readonly List<InputAction> enabledActions = new();
        public readonly string name;
        public readonly InputControl[] controls;
        public event Action<CallbackContext> started, performed, canceled;

        /// <summary>An action of four controls reads as a 2D composite: up, down, left, right.</summary>
        public InputAction(string name, params string[] paths)
        {
            this.name = name;
            controls = paths.Select(InputControl.At).ToArray();
        }

        public void Enable()
        {
            if (!enabledActions.Contains(this)) { enabledActions.Add(this); }
        }

        public void Disable() => enabledActions.Remove(this);

        internal bool IsComposite => controls.Length == 4;

        internal void Change(bool wasOn, bool on)
        {
            Vector2 value = IsComposite ? new Vector2(controls[3].value.x - controls[2].value.x, controls[0].value.x - controls[1].value.x) : controls[0].value;
            if (on && !wasOn) { started?.Invoke(new CallbackContext(value, 1)); }
            if (on) { performed?.Invoke(new CallbackContext(value, 2)); }
            else if (wasOn) { canceled?.Invoke(new CallbackContext(value, 3)); }
        }

        public readonly record struct CallbackContext(Vector2 value, int phase)
        {
            public bool started => phase == 1;
            public bool canceled => phase == 3;
            public T ReadValue<T>() => (T)(typeof(T) == typeof(float) ? value.x : (object)value);
            public bool ReadValueAsButton() => value.x >= 0.5f;
        }
    }

    public static class InputActionRebindingExtensions
    {
        /// <summary>A composite's binding 0 is the composite itself, and its parts follow it from 1.</summary>
        public static RebindingOperation PerformInteractiveRebinding(this InputAction action, int bindingIndex = -1) => new() { action = action, bindingIndex = bindingIndex };

        public class RebindingOperation : IDisposable
        {
            internal static RebindingOperation current;
            internal InputAction action;
            internal int bindingIndex;
            readonly List<string> excluded = new();
            string cancelPath;
            Action<RebindingOperation> onComplete, onCancel;
            public bool canceled { get; private set; }
            public InputControl selectedControl { get; private set; }

            /// <summary>
            /// Excludes only a path equal to this one, ignoring case, whereas Unity's rebinding
            /// matches excluded paths as control path patterns that can cover many controls.
            /// </summary>
            public RebindingOperation WithControlsExcluding(string path)
            {
                excluded.Add(path);
                return this;
            }

            public RebindingOperation WithCancelingThrough(string path)
            {
                cancelPath = path;
                return this;
            }

            /// <summary>A press here moves one control only, so there is never another match to wait for.</summary>
            public RebindingOperation OnMatchWaitForAnother(float seconds) => this;

            public RebindingOperation OnComplete(Action<RebindingOperation> callback)
            {
                onComplete = callback;
                return this;
            }

            public RebindingOperation OnCancel(Action<RebindingOperation> callback)
            {
                onCancel = callback;
                return this;
            }

            public RebindingOperation Start()
            {
                current = this;
                return this;
            }

            public void Dispose()
            {
                if (current == this) { current = null; }
            }

            /// <summary>
            /// The canceling path cancels, an excluded one is passed over, any other overrides the target
            /// binding, or every binding of the action when none was given.
            /// </summary>
            internal void Press(InputControl control)
            {
                if (string.Equals(control.path, cancelPath, StringComparison.OrdinalIgnoreCase))
                {
                    current = null;
                    canceled = true;
                    onCancel?.Invoke(this);
                }
                else if (!excluded.Contains(control.path, StringComparer.OrdinalIgnoreCase))
                {
                    current = null;
                    selectedControl = control;
                    int first = action.IsComposite ? 1 : 0;
                    for (int i = 0; i < action.controls.Length; i++)
                    {
                        if (bindingIndex < 0 || bindingIndex == i + first) { action.controls[i] = control; }
                    }
                    onComplete?.Invoke(this);
                }
            }
        }
    }
}

namespace UnityEngine.InputSystem.LowLevel
{
    /// <summary>
    /// Unity's InputState.Change takes a control or device and a state value; this one takes a
    /// control path and up to two floats, and gives a first press to a pending rebind instead of to
    /// the actions.
    /// </summary>
    public static class InputState
    {
        /// <summary>The device: a control's value stays until changed.</summary>
        public static void Change(string path, float x, float y = 0)
        {
            InputControl control = InputControl.At(path);
            bool wasOn = control.value != Vector2.zero;
            control.value = new Vector2(x, y);
            bool on = control.value != Vector2.zero;
            if (on && !wasOn && InputActionRebindingExtensions.RebindingOperation.current is { } rebinding)
            {
                rebinding.Press(control);
                return;
            }
            foreach (InputAction action in InputAction.enabledActions.Where(a => a.controls.Contains(control)).ToArray()) { action.Change(wasOn, on); }
        }
    }
}

namespace UnityEngine.InputSystem.Samples.RebindUI
{
    /// <summary>
    /// An empty component here, whereas the Input System sample of that name is a rebinding UI with
    /// its own fields and behaviour.
    /// </summary>
    public class RebindActionUI : MonoBehaviour { }
}
