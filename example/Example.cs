using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem.LowLevel;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: loads the scene, then reads lines from standard input and prints the screen after
/// each run of frames. The log (print) goes to standard error.
/// </summary>
public static class Example
{
    public static void Main()
    {
        Application.quitting += () => Environment.Exit(0);
        SceneManager.sceneLoaded += scene => Scene.Build();
        SceneManager.LoadScene(0);
        for (string line; (line = Console.ReadLine()) != null;)
        {
            try
            {
                Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception e)
            {
                MonoBehaviour.print(e.GetBaseException().Message);
            }
        }
    }

    /// <summary>
    /// frames N; a control and its value, such as /Keyboard/e 1 or /Mouse/delta 40 0; Rebind and a
    /// binding; or a click on the menu button wired to a MenuController method, such as MenuPressed
    /// or SetLookSensitivity 100.
    /// </summary>
    static void Run(string[] words)
    {
        if (words.Length == 0) { return; }
        if (words[0] == "frames")
        {
            Engine.RunFrames(int.Parse(words[1]));
            PrintScreen();
        }
        else if (words[0].StartsWith('/'))
        {
            InputState.Change(words[0], Number(words, 1), Number(words, 2));
        }
        else if (words[0] == "Rebind")
        {
            RebindButton.InputBindings binding = Enum.Parse<RebindButton.InputBindings>(words[1]);
            UnityEngine.Object.FindObjectsOfType<RebindButton>(true).First(b => b.binding == binding).OnClick();
        }
        else
        {
            MethodInfo method = typeof(MenuController).GetMethod(words[0]) ?? throw new ArgumentException("Unknown line: " + string.Join(' ', words));
            object[] arguments = method.GetParameters().Select((p, i) => i + 1 < words.Length ? Convert.ChangeType(words[i + 1], p.ParameterType, CultureInfo.InvariantCulture) : null).ToArray();
            method.Invoke(UnityEngine.Object.FindObjectOfType<MenuController>(), arguments);
        }
    }

    static float Number(string[] words, int index)
    {
        return index < words.Length ? float.Parse(words[index], CultureInfo.InvariantCulture) : 0;
    }

    static void PrintScreen()
    {
        Console.WriteLine($"cursor {Cursor.lockState} visible {Cursor.visible}");
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            string line = t.gameObject.name + " " + t.position;
            if (t is RectTransform rect) { line += " size " + rect.sizeDelta; }
            if (t.localScale != Vector3.one) { line += " scale " + t.localScale.x.ToString("F2", CultureInfo.InvariantCulture); }
            if (t.localEulerAngles != Vector3.zero) { line += " angles " + t.localEulerAngles; }
            if (t.TryGetComponent(out Renderer renderer)) { line += " materials " + renderer.sharedMaterials.Length; }
            if (t.TryGetComponent(out TextMeshProUGUI text)) { line += " \"" + text.text?.Replace("\n", "\\n") + "\""; }
            Console.WriteLine(line);
        }
    }
}
