/*
 * A carryable part. Collect parents it to the player and hides it from raycasts. While carried,
 * Update asks PlayerInteract each frame for a raycast whose hit decides where Place may put it,
 * and turns the part while the secondary interact key is held.
 */
using UnityEngine;

/// <summary>
/// A part that the player collects, carries with a placement preview, turns and places where the
/// crosshair meets something.
/// </summary>
public class AirshipPart : MonoBehaviour, ICollectable, IInteractInfo
{
    public Renderer[] renderers;
    public string titleText;
    public string textLeft;
    public string textRight;
    public float rotateSpeed;

    PlayerInteract playerInteract;
    bool carried;
    int layer;
    bool placeable;
    Vector3 placePoint;

    public void Collect(Transform player, PlayerInteract playerInteract)
    {
        this.playerInteract = playerInteract;
        carried = true;
        transform.SetParent(player);
        // Layer 2 is left out of the interaction raycasts, so rays pass the carried part.
        layer = gameObject.layer;
        gameObject.layer = 2;
    }

    public bool Place()
    {
        // Fails, leaving the part carried, when the last preview raycast missed.
        if (!placeable) { return false; }
        transform.SetParent(FloatingWorldOrigin.origin);
        transform.position = placePoint;
        // Restores the layer saved in Collect.
        gameObject.layer = layer;
        playerInteract.rotating = false;
        carried = false;
        return true;
    }

    void Update()
    {
        if (!carried) { return; }
        playerInteract.RequestRaycast(Preview);

        playerInteract.rotating = playerInteract.input.SecondaryInteract;
        if (playerInteract.rotating)
        {
            // rotateSpeed is in degrees per second: 90 at 60 frames a second turns the part 1.5
            // degrees per frame.
            transform.localEulerAngles += new Vector3(0, rotateSpeed * Time.deltaTime);
            playerInteract.rotationArrows.gameObject.SetActive(true);
            playerInteract.rotationArrows.position = transform.position;
        }
    }

    void Preview(bool hit, RaycastHit hitInfo)
    {
        placeable = hit;
        placePoint = hitInfo.point;
        // Moves the preview colour a fraction of the way each frame: speed 5 at 60 frames a second
        // covers about 0.083 of the remaining gap.
        playerInteract.SetPreviewColor(Color.Lerp(playerInteract.previewMaterialColor, hit ? playerInteract.previewColorClear : playerInteract.previewColorObstructed,
            playerInteract.previewColorLerpSpeed * Time.deltaTime));
    }

    public string GetTitleText()
    {
        return titleText;
    }

    public string GetTextLeft()
    {
        return textLeft;
    }

    public string GetTextRight()
    {
        return textRight;
    }

    public int GetTextLines()
    {
        // Counts the left column's lines: Mass, Lift, Drag gives 3.
        return textLeft.Split('\n').Length;
    }
}
