using UnityEngine;

/// <summary>
/// An object brought before the camera to be looked at, while interaction and rotation are locked.
/// </summary>
public class Inspectable : MonoBehaviour, IInspectable
{
    public float inspectDistance;

    Vector3 restPosition;

    public void BeginInteract(PlayerInteract playerInteract)
    {
        playerInteract.InteractionLockRequests++;
        playerInteract.playerLook.RotationLockRequests++;
        restPosition = transform.position;
        transform.position = playerInteract.cameraTransform.position + playerInteract.cameraTransform.forward * inspectDistance;
    }

    public void EndInteract(PlayerInteract playerInteract)
    {
        transform.position = restPosition;
        playerInteract.InteractionLockRequests--;
        playerInteract.playerLook.RotationLockRequests--;
    }
}
