/*
 * Drives a pause menu whose panels slide sideways by menu depth and whose options panel slides
 * vertically, and gives UI hooks for camera switching, sensitivity, quitting, scene loading and
 * key rebinding. OnConnected must run before any other use, because it fetches the input,
 * interaction and look components the other methods rely on. Opening at depth 0 adds one rotation
 * lock and one interaction lock and frees the cursor. Going back to depth 0 through MenuPressed or
 * DecreaseSubMenu removes those locks and relocks the cursor. RemapInput and GetInputKeybind map
 * the same binding enum onto InputManager's Player actions.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.LowLevel;
using UnityEngine.InputSystem.Samples.RebindUI;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour
{
    private InputManager inputManager;
    private PlayerInteract playerInteract;
    private PlayerMovement playerMovement;
    private PlayerLook playerLook;

    /// <summary>
    /// True while the menu is shown or still sliding shut; Update eases the panels only while it is
    /// set.
    /// </summary>
    private bool active = false;
    public GameObject menu;
    public RectTransform menuMove;
    public RectTransform optionsSubMenus;
    public RectTransform title;
    public float titleOutPosition;
    public float titleInPosition;
    /// <summary>
    /// Menu depth, where 0 means closed; the horizontal target is subMenu * menuLength.
    /// </summary>
    int subMenu = 0;
    /// <summary>
    /// Picks the vertical target optionsSubMenu * subMenuHeight for the options panel.
    /// </summary>
    int optionsSubMenu = 0;
    [Space(10)] public float menuLength;
    public float subMenuHeight;
    public float menuMoveSpeed;

    [Space(50)]
    public PlayerLook thirdPerson;
    public PlayerLook firstPerson;

    public void SwitchToFirstPerson()
    {
        thirdPerson.enabled = false;
        firstPerson.enabled = true;
    }
    public void SwitchToThirdPerson()
    {
        firstPerson.enabled = false;
        thirdPerson.enabled = true;
    }
    public void OnConnected()
    {
        playerInteract = GetComponent<PlayerInteract>();
        inputManager = GetComponent<InputManager>();
        playerLook = GetComponent<PlayerInteract>().playerLook;
        playerMovement = playerLook.playerMovement;
        // The camera is made at run time, so its two looks are taken here: third person first.
        thirdPerson = playerLook;
        // Index 1 needs at least two PlayerLook components on the camera object; the second one
        // becomes the first-person look.
        firstPerson = playerLook.GetComponents<PlayerLook>()[1];
        firstPerson.playerMovement = playerMovement;
        firstPerson.OnConnected();
    }

    private void Update()
    {
        if (active)
        {
            Vector2 menuMovePos = menuMove.localPosition;
            // Each frame closes the fraction menuMoveSpeed * deltaTime of the gap. For example,
            // speed 10 and a 0.016 s frame give t 0.16, so a move from 0 toward 800 (depth 1,
            // menuLength 800) reaches 128 on the first frame. The target is only approached, never
            // hit exactly.
            menuMove.localPosition = new Vector2(Mathf.Lerp(menuMovePos.x, subMenu * menuLength, menuMoveSpeed * Time.deltaTime), menuMovePos.y);
            // The title rests at titleOutPosition while the menu is closed and at titleInPosition
            // at any depth above 0.
            title.localPosition = new Vector2(Mathf.Lerp(title.localPosition.x, subMenu == 0 ? titleOutPosition : titleInPosition, menuMoveSpeed * Time.deltaTime), title.localPosition.y);
            optionsSubMenus.localPosition = new Vector2(optionsSubMenus.localPosition.x, Mathf.Lerp(optionsSubMenus.localPosition.y, optionsSubMenu * subMenuHeight, menuMoveSpeed * Time.deltaTime));

            // Because the lerp never lands exactly on 0, the close waits until the position read
            // before this frame's step is within 0.01 of zero. It then hides the menu and stops
            // updating.
            if (subMenu == 0 && Mathf.Abs(menuMovePos.x) < 0.01f)
            {
                active = false;
                menu.SetActive(false);
                title.gameObject.SetActive(false);
            }
        }
    }
    public void MenuPressed()
    {
        //Open the pause menu
        if (subMenu == 0)
        {
            active = true;
            menu.SetActive(true);
            title.gameObject.SetActive(true);
            subMenu++;
            // Locks are counted, so this adds one request, and the return to depth 0 takes exactly
            // one away.
            playerLook.RotationLockRequests++;
            playerInteract.InteractionLockRequests++;
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }
        //Navigate to the previous submenu
        else
        {
            // Each press backs out one level; only reaching depth 0 restores the locks and the
            // cursor.
            subMenu--;
            if (subMenu == 0)
            {
                playerLook.RotationLockRequests--;
                playerInteract.InteractionLockRequests--;
                Cursor.lockState = CursorLockMode.Locked;
                Cursor.visible = false;
            }
        }
    }
    public void IncreaseSubMenu()
    {
        // Goes deeper without touching locks or the cursor, so the menu should already be open.
        subMenu++;
    }
    /// <summary>
    /// Like MenuPressed's back step, this releases the locks on reaching 0. Calling it while
    /// already at 0 drops subMenu below zero and leaves the locks as they are.
    /// </summary>
    public void DecreaseSubMenu()
    {
        subMenu--;
        if (subMenu == 0)
        {
            playerLook.RotationLockRequests--;
            playerInteract.InteractionLockRequests--;
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }
    }
    public void OpenDeathScreenTEMP()
    {
        // Closes the menu instantly instead of easing it. active stays set, so on the next Update
        // menuMovePos.x is 0, which passes the 0.01 check and hides the menu.
        subMenu = 0;
        // Lowers each lock by one with no depth check, which pairs with the increment made when
        // the menu was opened.
        playerLook.RotationLockRequests--;
        playerInteract.InteractionLockRequests--;
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        menuMove.localPosition = new Vector2(subMenu * menuLength, menuMove.localPosition.y);
        title.localPosition = new Vector2(titleOutPosition, title.localPosition.y);
        // Starts death on the first PlayerDeath found in the scene.
        FindObjectOfType<PlayerDeath>().InitiateDeath();
    }
    public void SetOptionsSubMenu(int n)
    {
        optionsSubMenu = n;
    }
    public void SetLookSensitivity(float value)
    {
        // Scales the raw slider value, so a value of 100 becomes a sensitivity of 0.5.
        playerLook.lookSensitivity = value * 0.005f;
    }
    public void SetZoomSensitivity(float value)
    {
        playerLook.zoomSensitivity = value;
    }
    public void QuitToDesktop()
    {
        Application.Quit();
    }
    public static void LoadScene(int scene)
    {
        // The value is a build index, not a scene name.
        SceneManager.LoadScene(scene);
    }
    public void RemapInput(RebindButton.InputBindings binding, Action<string> callback)
    {
        InputAction inputAction;
        switch (binding)
        {
            case RebindButton.InputBindings.Movement:
                inputAction = inputManager.controls.Player.Movement;
                break;
            case RebindButton.InputBindings.Jump:
                inputAction = inputManager.controls.Player.Jump;
                break;
            case RebindButton.InputBindings.Sprint:
                inputAction = inputManager.controls.Player.Sprint;
                break;
            case RebindButton.InputBindings.PrimaryAction:
                inputAction = inputManager.controls.Player.PrimaryAction;
                break;
            case RebindButton.InputBindings.SecondaryAction:
                inputAction = inputManager.controls.Player.SecondaryAction;
                break;
            case RebindButton.InputBindings.PrimaryInteract:
                inputAction = inputManager.controls.Player.PrimaryInteract;
                break;
            case RebindButton.InputBindings.SecondaryInteract:
                inputAction = inputManager.controls.Player.SecondaryInteract;
                break;
            case RebindButton.InputBindings.ScrollAction:
                inputAction = inputManager.controls.Player.ScrollAction;
                break;
            default:
                throw new Exception("No input binding selected for RemapInput.");
        }

        // An enabled action can't be rebound interactively. The controls are re-enabled in both
        // the complete and cancel handlers.
        inputManager.Disable();
        // Escape can't be bound because it cancels the rebind. The 0.1 s wait lets a second
        // control that matches the same press take priority. Movement's binding 0 is its composite,
        // so its first part (up), the key GetInputKeybind shows, is the one rebound.
        var rebind = inputAction.PerformInteractiveRebinding(binding == RebindButton.InputBindings.Movement ? 1 : 0).WithControlsExcluding("/Keyboard/Escape").WithCancelingThrough("/Keyboard/Escape").OnMatchWaitForAnother(0.1f)
        .OnComplete(operation => {
            // The callback gets the formatted control name, or null if the operation ended
            // canceled.
            callback.Invoke(operation.canceled ? null : InputManager.FormatKeybindString(operation.selectedControl.name));
            // The path is read before Dispose, which releases the operation.
            var newPath = operation.selectedControl.path;
            operation.Dispose();
            inputManager.Enable();
            print("REBOUND KEY TO " + newPath);
        })
        .OnCancel(operation => {
            // A cancel also reports null, so the caller can restore its previous label.
            callback.Invoke(null);
            operation.Dispose();
            inputManager.Enable();
        })
        .Start();
    }

    public string GetInputKeybind(RebindButton.InputBindings binding)
    {
        switch (binding)
        {
            case RebindButton.InputBindings.Movement:
                // controls[0] is the first resolved control; for Movement's composite that is its
                // first part, the one RemapInput rebinds.
                return InputManager.FormatKeybindString(inputManager.controls.Player.Movement.controls[0].name);
            case RebindButton.InputBindings.Jump:
                return InputManager.FormatKeybindString(inputManager.controls.Player.Jump.controls[0].name);
            case RebindButton.InputBindings.Sprint:
                return InputManager.FormatKeybindString(inputManager.controls.Player.Sprint.controls[0].name);
            case RebindButton.InputBindings.PrimaryAction:
                return InputManager.FormatKeybindString(inputManager.controls.Player.PrimaryAction.controls[0].name);
            case RebindButton.InputBindings.SecondaryAction:
                return InputManager.FormatKeybindString(inputManager.controls.Player.SecondaryAction.controls[0].name);
            case RebindButton.InputBindings.PrimaryInteract:
                return InputManager.FormatKeybindString(inputManager.controls.Player.PrimaryInteract.controls[0].name);
            case RebindButton.InputBindings.SecondaryInteract:
                return InputManager.FormatKeybindString(inputManager.controls.Player.SecondaryInteract.controls[0].name);
            case RebindButton.InputBindings.ScrollAction:
                return InputManager.FormatKeybindString(inputManager.controls.Player.ScrollAction.controls[0].name);
            default:
                throw new Exception("No input binding selected for RemapInput.");
        }
    }

    public void RebindTest(RebindActionUI rebindActionUI, InputActionRebindingExtensions.RebindingOperation operation)
    {
        print(0);
    }
    public void RebindTest1(RebindActionUI rebindActionUI, string str1, string str2, string str3)
    {
        if (inputManager)
        {
            // Runs only once OnConnected has set inputManager. It re-registers InputManager as the
            // receiver of Player action callbacks, then logs the current PrimaryInteract control.
            inputManager.controls.Player.SetCallbacks(inputManager);

            print(inputManager.controls.Player.PrimaryInteract.controls[0].name);
        }
    }

}
