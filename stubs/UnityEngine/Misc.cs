// Stand-in for UnityEngine's screen, time, cursor, inspector attributes, application, events,
// scene loading and UI base class.
using System;
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width = 1920, height = 1080;
    }

    public static class Time
    {
        public static float deltaTime = 1 / 60f, fixedDeltaTime = 0.02f;
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public class HideInInspector : Attribute { }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    public class ColorUsageAttribute : Attribute
    {
        public ColorUsageAttribute(bool showAlpha, bool hdr) { }
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        event Action calls;

        public void AddListener(Action call) => calls += call;

        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Raised with the scene's index for the host to build the scene.</summary>
        public static event Action<int> sceneLoaded;

        /// <summary>Disables and drops every object, then raises sceneLoaded.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            GameObject.all.ToList().ForEach(g => g.SetActive(false));
            GameObject.all.Clear();
            sceneLoaded?.Invoke(sceneBuildIndex);
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>A plain base: no renderer is rebuilt.</summary>
    public class Graphic : MonoBehaviour { }
}
