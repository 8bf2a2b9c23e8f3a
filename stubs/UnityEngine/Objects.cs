// Stand-in for UnityEngine's objects, components, transforms and frame loop. Scripts get Unity's
// messages (Awake, OnEnable, OnDisable, Start, FixedUpdate, Update) by name through reflection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Unity's conversion is also false for a destroyed object; this stub only checks for null.
        /// </summary>
        public static implicit operator bool(Object o) => o != null;

        /// <summary>Copies the object and its components member-wise; the copy comes out active.</summary>
        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = new GameObject(original.name + "(Clone)") { layer = original.layer };
            copy.SetActive(false);
            // Unity copies the child hierarchy too and sends the copy Awake and Start; this stub
            // copies no children, and because the awoken and started flags are cloned as well, a
            // copy of an object already running gets only OnEnable.
            copy.components = original.components.Select(c => (Component)c.MemberwiseClone()).ToList();
            copy.components.ForEach(c => c.gameObject = copy);
            copy.transform = copy.GetComponent<Transform>();
            copy.SetActive(true);
            return copy;
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object =>
            GameObject.all.Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new();
        internal List<Component> components = new();
        public Transform transform;
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
            AddComponent<Transform>();
        }

        /// <summary>A RectTransform replaces the Transform.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            if (component is Transform t)
            {
                components.Remove(transform);
                transform = t;
            }
            components.Add(component);
            if (component is Behaviour behaviour && activeInHierarchy) { behaviour.Activate(true); }
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            // Unity also sends OnEnable or OnDisable to the behaviours on child objects whose
            // activeInHierarchy changes; this stub only reaches this object's own behaviours.
            if (was != activeInHierarchy) { GetComponents<Behaviour>().ToList().ForEach(b => b.Activate(value)); }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        internal bool awoken, started;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) { return; }
                _enabled = value;
                if (gameObject.activeInHierarchy) { Send(value ? "OnEnable" : "OnDisable"); }
            }
        }

        internal void Activate(bool active)
        {
            if (active && !awoken)
            {
                awoken = true;
                Send("Awake");
            }
            if (enabled) { Send(active ? "OnEnable" : "OnDisable"); }
        }

        /// <summary>A script's exception is logged and the frame goes on, as in Unity.</summary>
        internal void Send(string message)
        {
            try { GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null); }
            catch (TargetInvocationException e) { MonoBehaviour.print(e.InnerException.GetType().Name + ": " + e.InnerException.Message); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        static string last;

        /// <summary>Logs to standard error; like the console's Collapse, a repeat of the last line is not logged again.</summary>
        public static void print(object message)
        {
            string line = message?.ToString() ?? "Null";
            if (line != last) { Console.Error.WriteLine(line); }
            last = line;
        }
    }

    /// <summary>Position follows the parent's position only: no parent rotation or scale.</summary>
    public class Transform : Component
    {
        public Vector3 localPosition, localEulerAngles;
        public Vector3 localScale = Vector3.one;
        public Transform parent { get; private set; }

        public Vector3 position
        {
            get => (parent ? parent.position : Vector3.zero) + localPosition;
            set => localPosition = value - (parent ? parent.position : Vector3.zero);
        }

        public Quaternion localRotation
        {
            get => new(localEulerAngles);
            set => localEulerAngles = value.eulerAngles;
        }

        public Vector3 forward => Turn(0, 0, 1);
        public Vector3 right => Turn(1, 0, 0);
        public Vector3 up => Turn(0, 1, 0);

        /// <summary>Keeps the world position.</summary>
        public void SetParent(Transform p)
        {
            Vector3 world = position;
            parent = p;
            position = world;
        }

        // Pitch about x, then yaw about y, as Unity applies Euler angles (roll is left out).
        Vector3 Turn(float x, float y, float z)
        {
            float pitch = localEulerAngles.x * MathF.PI / 180, yaw = localEulerAngles.y * MathF.PI / 180;
            float b = y * MathF.Cos(pitch) - z * MathF.Sin(pitch), c = y * MathF.Sin(pitch) + z * MathF.Cos(pitch);
            return new Vector3(x * MathF.Cos(yaw) + c * MathF.Sin(yaw), b, c * MathF.Cos(yaw) - x * MathF.Sin(yaw));
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        /// <summary>
        /// In Unity the rect's size equals sizeDelta only when the anchors meet at one point; this
        /// stub always returns sizeDelta.
        /// </summary>
        public Rect rect => new(sizeDelta.x, sizeDelta.y);
    }

    /// <summary>Stand-in only: the engine's frame loop, one fixed step a frame.</summary>
    public static class Engine
    {
        public static void RunFrames(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                foreach (string message in new[] { "Start", "FixedUpdate", "Update" })
                {
                    foreach (Behaviour b in Object.FindObjectsOfType<Behaviour>(true))
                    {
                        if (b.enabled && b.gameObject.activeInHierarchy && b.started == (message != "Start"))
                        {
                            b.started = true;
                            b.Send(message);
                        }
                    }
                }
            }
        }
    }
}
