using UnityEngine;

/// <summary>
/// The transform that the world is built under.
/// </summary>
public class FloatingWorldOrigin : MonoBehaviour
{
    public static Transform origin;

    void Awake()
    {
        origin = transform;
    }
}
