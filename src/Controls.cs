/*
 * Holds nine input actions for the player, enables and disables them together, and routes their
 * started, performed and canceled phases to one IPlayerActions handler. Hook pairs each handler
 * method with the action at the same index in Actions, so the two lists must stay in the same
 * order. SetCallbacks removes the old handler's subscriptions before adding the new one's.
 */
using System;
using UnityEngine.InputSystem;

/// <summary>
/// The class Unity generates from the input actions asset: the Player action map, its bindings and
/// its callback interface.
/// </summary>
public class Controls
{
    public readonly PlayerActions Player = new PlayerActions();

    public void Enable()
    {
        Player.Enable();
    }

    public void Disable()
    {
        Player.Disable();
    }

    public class PlayerActions
    {
        /// <summary>
        /// Four paths in the order up, down, left, right, which the input system used here reads as
        /// a 2D composite: w minus s for y, d minus a for x.
        /// </summary>
        public readonly InputAction Movement = new InputAction("Movement", "/Keyboard/w", "/Keyboard/s", "/Keyboard/a", "/Keyboard/d");
        public readonly InputAction Look = new InputAction("Look", "/Mouse/delta");
        public readonly InputAction Jump = new InputAction("Jump", "/Keyboard/space");
        public readonly InputAction Sprint = new InputAction("Sprint", "/Keyboard/leftShift");
        public readonly InputAction PrimaryAction = new InputAction("PrimaryAction", "/Mouse/leftButton");
        public readonly InputAction SecondaryAction = new InputAction("SecondaryAction", "/Mouse/rightButton");
        public readonly InputAction PrimaryInteract = new InputAction("PrimaryInteract", "/Keyboard/e");
        public readonly InputAction SecondaryInteract = new InputAction("SecondaryInteract", "/Keyboard/r");
        public readonly InputAction ScrollAction = new InputAction("ScrollAction", "/Mouse/scroll");
        IPlayerActions callbacks;

        /// <summary>
        /// Builds a new array on each read, in the same order as the methods listed in Hook.
        /// </summary>
        InputAction[] Actions => new[] { Movement, Look, Jump, Sprint, PrimaryAction, SecondaryAction, PrimaryInteract, SecondaryInteract, ScrollAction };

        public void Enable()
        {
            foreach (InputAction action in Actions) { action.Enable(); }
        }

        public void Disable()
        {
            foreach (InputAction action in Actions) { action.Disable(); }
        }

        /// <summary>
        /// Unhooks the instance set before, so setting the same one again doubles nothing.
        /// </summary>
        public void SetCallbacks(IPlayerActions instance)
        {
            // Passing null only unhooks the old handler and leaves none.
            if (callbacks != null) { Hook(callbacks, false); }
            callbacks = instance;
            if (instance != null) { Hook(instance, true); }
        }

        void Hook(IPlayerActions instance, bool add)
        {
            Action<InputAction.CallbackContext>[] calls = { instance.OnMovement, instance.OnLook, instance.OnJump, instance.OnSprint, instance.OnPrimaryAction,
                instance.OnSecondaryAction, instance.OnPrimaryInteract, instance.OnSecondaryInteract, instance.OnScrollAction };
            InputAction[] actions = Actions;
            for (int i = 0; i < actions.Length; i++)
            {
                if (add)
                {
                    // One method hears all three phases, so it must tell them apart from the
                    // context, as InputManager does with started and canceled.
                    actions[i].started += calls[i];
                    actions[i].performed += calls[i];
                    actions[i].canceled += calls[i];
                }
                else
                {
                    // Removal works because delegates for the same method and target compare
                    // equal.
                    actions[i].started -= calls[i];
                    actions[i].performed -= calls[i];
                    actions[i].canceled -= calls[i];
                }
            }
        }
    }

    /// <summary>
    /// Implemented by InputManager, which has one method per action.
    /// </summary>
    public interface IPlayerActions
    {
        void OnMovement(InputAction.CallbackContext context);
        void OnLook(InputAction.CallbackContext context);
        void OnJump(InputAction.CallbackContext context);
        void OnSprint(InputAction.CallbackContext context);
        void OnPrimaryAction(InputAction.CallbackContext context);
        void OnSecondaryAction(InputAction.CallbackContext context);
        void OnPrimaryInteract(InputAction.CallbackContext context);
        void OnSecondaryInteract(InputAction.CallbackContext context);
        void OnScrollAction(InputAction.CallbackContext context);
    }
}
