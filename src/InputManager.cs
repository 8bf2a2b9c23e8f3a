/*
 * Takes the Controls actions and keeps their latest values in public fields such as Movement,
 * Sprint and Scroll, which PlayerMovement and PlayerLook read each frame. It also raises events
 * when some buttons are pressed or released. Awake creates the actions and registers this
 * component as their handler. OnEnable and OnDisable then switch the actions on and off along with
 * the component.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Turns the player's input actions into state that the other scripts read and events that they
/// subscribe to.
/// </summary>
public class InputManager : MonoBehaviour, Controls.IPlayerActions
{
    public Controls controls;
    public Player localPlayer;

    public event Action PrimaryActionPressed, PrimaryInteractPressed, SecondaryActionPressed, SecondaryActionReleased;

    public Vector2 Movement, MouseDelta;
    public bool Jump, Sprint, SecondaryAction, SecondaryInteract;
    public float Scroll;

    void Awake()
    {
        // Must happen in Awake, before OnEnable calls Enable, or controls would still be null
        // there.
        controls = new Controls();
        controls.Player.SetCallbacks(this);
        localPlayer = GetComponent<Player>();
    }

    void OnEnable()
    {
        Enable();
    }

    void OnDisable()
    {
        Disable();
    }

    public void Enable()
    {
        controls.Enable();
    }

    public void Disable()
    {
        controls.Disable();
    }

    /// <summary>
    /// A control name as a label: leftShift gives "Left Shift", e gives "E".
    /// </summary>
    public static string FormatKeybindString(string name)
    {
        // Upper-cases the first letter, then puts a space before each later capital: leftShift
        // becomes LeftShift, then Left Shift. An empty name throws on name[0].
        return Regex.Replace(char.ToUpper(name[0]) + name.Substring(1), "(?<=.)([A-Z])", " $1");
    }

    public void OnMovement(InputAction.CallbackContext context)
    {
        Movement = context.ReadValue<Vector2>();
    }

    public void OnLook(InputAction.CallbackContext context)
    {
        MouseDelta = context.ReadValue<Vector2>();
    }

    public void OnJump(InputAction.CallbackContext context)
    {
        Jump = context.ReadValueAsButton();
    }

    public void OnSprint(InputAction.CallbackContext context)
    {
        Sprint = context.ReadValueAsButton();
    }

    public void OnPrimaryAction(InputAction.CallbackContext context)
    {
        if (context.started) { PrimaryActionPressed?.Invoke(); }
    }

    public void OnSecondaryAction(InputAction.CallbackContext context)
    {
        SecondaryAction = context.ReadValueAsButton();
        // One handler sees every phase: the held state updates on each, while Pressed fires only
        // on started and Released only on canceled.
        if (context.started) { SecondaryActionPressed?.Invoke(); }
        if (context.canceled) { SecondaryActionReleased?.Invoke(); }
    }

    public void OnPrimaryInteract(InputAction.CallbackContext context)
    {
        if (context.started) { PrimaryInteractPressed?.Invoke(); }
    }

    public void OnSecondaryInteract(InputAction.CallbackContext context)
    {
        SecondaryInteract = context.ReadValueAsButton();
    }

    public void OnScrollAction(InputAction.CallbackContext context)
    {
        // Keeps only the vertical scroll; the horizontal part is dropped.
        Scroll = context.ReadValue<Vector2>().y;
    }
}
