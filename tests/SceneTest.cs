using UnityEngine;
using UnityEngine.InputSystem.LowLevel;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a new scene, built as the example builds it, with the player landed.
/// </summary>
public abstract class SceneTest
{
    protected readonly MenuController menu;
    protected readonly PlayerInteract interact;
    protected readonly PlayerLook look;
    protected readonly Transform player;
    protected readonly float spawnHeight;

    protected SceneTest()
    {
        SceneManager.LoadScene(0);
        Scene.Build();
        menu = Object.FindObjectOfType<MenuController>();
        interact = menu.GetComponent<PlayerInteract>();
        look = interact.playerLook;
        player = menu.transform;
        spawnHeight = player.position.y;
        Engine.RunFrames(150);
    }

    protected static void Set(string path, float x, float y = 0, int frames = 0)
    {
        InputState.Change(path, x, y);
        Engine.RunFrames(frames);
    }

    protected static void Click(string path)
    {
        Set(path, 1, 0, 2);
        Set(path, 0);
    }

    /// <summary>Turns the camera by a mouse delta; at the example's sensitivity 90 turns 45 degrees.</summary>
    protected static void Turn(float x, float y)
    {
        Set("/Mouse/delta", x, y, 1);
        Set("/Mouse/delta", 0, 0, 3);
    }
}
