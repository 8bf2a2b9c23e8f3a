using UnityEngine.UI;

/// <summary>
/// A UI outline of a rectangle; drawing it is the renderer's.
/// </summary>
public class RectOutline : Graphic
{
    public float thickness;
}
