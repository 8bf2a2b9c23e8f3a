/*
 * Checks the menu and the player's setup in the built scene: the landed player and its camera,
 * pause-menu pages and option sub-menus, look and zoom sensitivity, first and third person, death
 * and respawn, quitting and reloading, key rebinding, and lock counts. Each test starts from
 * SceneTest's new scene after 150 frames. It calls MenuController's public methods directly and
 * feeds input through Set, Click and Turn. Frames are run after each menu animation so that it can
 * finish before anything is read.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : SceneTest
{
    [Fact]
    public void JoinMakesTheCameraConnectsTheMenuAndLands()
    {
        // The player spawned at a height of 20 and has landed at 0 by the end of SceneTest's
        // frames. Its label is "Player " followed by the count in Player.players. The third-person
        // camera sits 5 units away, and the camera object holds thirdPerson before firstPerson.
        Assert.Equal(20, spawnHeight);
        Assert.Equal(0, player.position.y, 3);
        Assert.Equal("Player " + Player.players.Count, player.GetComponent<Player>().text.text);
        Assert.Equal(5, Vector3.Distance(look.transform.position, player.position), 3);
        Assert.Equal(new[] { menu.thirdPerson, menu.firstPerson }, look.GetComponents<PlayerLook>());
    }

    [Fact]
    public void PauseMenuOpensPagesAndCloses()
    {
        menu.MenuPressed();
        // Opening the menu takes one rotation lock and one interaction lock, and it frees and
        // shows the cursor.
        Assert.Equal((1, 1, CursorLockMode.None, true), (look.RotationLockRequests, interact.InteractionLockRequests, Cursor.lockState, Cursor.visible));
        menu.IncreaseSubMenu();
        Engine.RunFrames(60);
        // One step forward slides menuMove to 2 × menuLength, checked at zero decimals, within 60
        // frames.
        Assert.Equal(2 * menu.menuLength, menu.menuMove.localPosition.x, 0);

        menu.DecreaseSubMenu();
        // Stepping back and closing releases both locks and locks and hides the cursor again;
        // after 100 frames the menu object is inactive.
        menu.MenuPressed();
        Assert.Equal((0, 0, CursorLockMode.Locked, false), (look.RotationLockRequests, interact.InteractionLockRequests, Cursor.lockState, Cursor.visible));
        Engine.RunFrames(100);
        Assert.False(menu.menu.activeSelf);
    }

    [Fact]
    public void OptionsSlideAndSetSensitivities()
    {
        menu.MenuPressed();
        menu.SetOptionsSubMenu(1);
        Engine.RunFrames(60);
        // Sub-menu 1 slides optionsSubMenus to subMenuHeight within 60 frames.
        Assert.Equal(menu.subMenuHeight, menu.optionsSubMenus.localPosition.y, 0);
        // Closing the menu drops the rotation lock it took, which Turn needs below.
        menu.MenuPressed();

        menu.SetLookSensitivity(200);
        // With look sensitivity 200, a yaw delta of 10 turns the view 10 degrees.
        Turn(10, 0);
        Assert.Equal(10, look.transform.localEulerAngles.y, 3);
        menu.SetZoomSensitivity(2);
        // With zoom sensitivity 2, one frame of scroll y = 1 followed by a reset to zero leaves
        // look.distance at 3.
        Set("/Mouse/scroll", 0, 1, 1);
        Set("/Mouse/scroll", 0, 0);
        Assert.Equal(3, look.distance, 3);
    }

    [Fact]
    public void PerspectiveSwitchesBetweenFirstAndThirdPerson()
    {
        menu.SwitchToFirstPerson();
        // Each switch needs one frame before the camera moves: first person puts it on the player,
        // and third person puts it 5 units back.
        Engine.RunFrames(1);
        Assert.Equal(player.position, look.transform.position);
        menu.SwitchToThirdPerson();
        Engine.RunFrames(1);
        Assert.Equal(5, Vector3.Distance(look.transform.position, player.position), 3);
    }

    [Fact]
    public void DeathClosesTheMenuAndRespawnsAtTheStationOrTheOrigin()
    {
        menu.MenuPressed();
        // With no station chosen, death respawns the player at the origin.
        menu.OpenDeathScreenTEMP();
        Assert.Equal(Vector3.zero, player.position);

        Turn(90, 0);
        // E on the RespawnStation, which is at 45 degrees of yaw, chooses it, so the next death
        // respawns the player at (6, 0, 6). Death also releases the open menu's locks, and the
        // menu is hidden within 2 frames.
        Click("/Keyboard/e");
        menu.MenuPressed();
        menu.OpenDeathScreenTEMP();
        Assert.Equal(new Vector3(6, 0, 6), player.position);
        Assert.Equal((0, 0), (look.RotationLockRequests, interact.InteractionLockRequests));
        Engine.RunFrames(2);
        Assert.False(menu.menu.activeSelf);
    }

    [Fact]
    public void QuitEndsAndLoadSceneLoadsAnew()
    {
        bool quit = false;
        Action onQuit = () => quit = true;
        // The event is static and outlives the test, so the handler is removed again at once.
        Application.quitting += onQuit;
        menu.QuitToDesktop();
        Application.quitting -= onQuit;
        Assert.True(quit);

        Action<int> build = index => Scene.Build();
        // The stub's LoadScene drops every object before raising sceneLoaded, so this handler
        // rebuilds the scene. The old menu must then be inactive and a different MenuController
        // must be found.
        SceneManager.sceneLoaded += build;
        MenuController.LoadScene(0);
        SceneManager.sceneLoaded -= build;
        Assert.False(menu.gameObject.activeSelf);
        Assert.NotSame(menu, UnityEngine.Object.FindObjectOfType<MenuController>());
    }

    RebindButton Button(RebindButton.InputBindings binding)
    {
        // Inactive objects are searched as well, so buttons on hidden pages are found; First
        // throws if no button has the binding.
        return UnityEngine.Object.FindObjectsOfType<RebindButton>(true).First(b => b.binding == binding);
    }

    [Fact]
    public void RebindingTakesTheNextKey()
    {
        // The menu is opened and one frame runs before the labels are read. Clicking Jump and then
        // pressing and releasing J rebinds it, and Movement takes Up Arrow.
        menu.MenuPressed();
        Engine.RunFrames(1);
        RebindButton jump = Button(RebindButton.InputBindings.Jump);
        Assert.Equal("Space", jump.label.text);
        jump.OnClick();
        Set("/Keyboard/j", 1);
        Set("/Keyboard/j", 0);
        Assert.Equal("J", jump.label.text);
        RebindButton movement = Button(RebindButton.InputBindings.Movement);
        movement.OnClick();
        Click("/Keyboard/upArrow");
        Assert.Equal("Up Arrow", movement.label.text);
        menu.MenuPressed();

        // With the menu closed, 5 frames of Space no longer lift the player, but 5 frames of J
        // lift it above 0.5.
        Set("/Keyboard/space", 1, 0, 5);
        Set("/Keyboard/space", 0);
        Assert.Equal(0, player.position.y, 3);
        Set("/Keyboard/j", 1, 0, 5);
        Set("/Keyboard/j", 0);
        Assert.True(player.position.y > 0.5f);

        // Only Movement's up part is rebound: the new key walks forward, S still walks back.
        Set("/Keyboard/upArrow", 1, 0, 30);
        Set("/Keyboard/upArrow", 0);
        // Thirty frames forward against 15 back must leave z at 1.5, to two decimals.
        Set("/Keyboard/s", 1, 0, 15);
        Set("/Keyboard/s", 0);
        Assert.Equal(1.5f, player.position.z, 2);
    }

    [Fact]
    public void RebindingCancelsOnEscapeAndNeedsABinding()
    {
        RebindButton sprint = Button(RebindButton.InputBindings.Sprint);
        // Escape cancels the rebind, so Sprint keeps Left Shift on both the label and in
        // GetInputKeybind.
        sprint.OnClick();
        Set("/Keyboard/Escape", 1);
        Set("/Keyboard/Escape", 0);
        Assert.Equal("Left Shift", sprint.label.text);
        Assert.Equal("Left Shift", menu.GetInputKeybind(RebindButton.InputBindings.Sprint));

        // Clicking the button with no binding throws a plain Exception carrying this message.
        Exception error = Assert.Throws<Exception>(Button(RebindButton.InputBindings.None).OnClick);
        Assert.Equal("No input binding selected for RemapInput.", error.Message);

        // Standard error is swapped for a StringWriter and then restored, to capture what
        // MonoBehaviour.print writes. Because print skips a line equal to the last one it printed,
        // a repeat of the previous test's final line would go missing from this log.
        TextWriter console = Console.Error;
        StringWriter log = new StringWriter();
        Console.SetError(log);
        menu.RebindTest(null, null);
        menu.RebindTest1(null, null, null, null);
        Console.SetError(console);
        Assert.Equal("0" + Environment.NewLine + "e" + Environment.NewLine, log.ToString());
    }

    [Fact]
    public void SettingTheCallbacksAgainDoublesNoInput()
    {
        int presses = 0;
        interact.input.PrimaryInteractPressed += () => presses++;
        // Setting the callbacks again must still let one E click reach the listener exactly once.
        menu.RebindTest1(null, null, null, null);
        Click("/Keyboard/e");
        Assert.Equal(1, presses);
    }

    [Fact]
    public void LockCountsClampAtZero()
    {
        // Releases both locks as if the menu were open.
        menu.OpenDeathScreenTEMP();
        // The death screen released locks that were not held, and the counts stayed at zero, so
        // one increment each reads 1.
        look.RotationLockRequests++;
        interact.InteractionLockRequests++;
        Assert.Equal((1, 1), (look.RotationLockRequests, interact.InteractionLockRequests));
    }
}
