using TMPro;
using UnityEngine;

/// <summary>
/// Turns the camera with the mouse and keeps it distance behind the player, zoomed by the scroll
/// wheel. Also holds the crosshair and interaction info UI that PlayerInteract reads.
/// </summary>
public class PlayerLook : MonoBehaviour
{
    [HideInInspector] public PlayerMovement playerMovement;
    [HideInInspector] public Camera camera;
    public float lookSensitivity, zoomSensitivity;
    public float distance, minDistance, maxDistance;

    public RectTransform crosshair;
    public RectTransform interactionTitleOutline, interactionTitleBKG, interactionDetailOutline, interactionDetailBKG;
    public RectOutline interactionInfoTitleOutline, interactionInfoDetailOutline;
    public TextMeshProUGUI interactionTitleText, interactionTextLeft, interactionTextRight;

    InputManager input;

    int _rotationLockRequests = 0;
    public int RotationLockRequests
    {
        get { return _rotationLockRequests; }
        set
        {
            // Clamped at zero like PlayerInteract.InteractionLockRequests.
            _rotationLockRequests = value < 0 ? 0 : value;
        }
    }

    public void OnConnected()
    {
        input = playerMovement.GetComponent<InputManager>();
        camera = GetComponent<Camera>();
    }

    void Update()
    {
        if (RotationLockRequests == 0)
        {
            transform.localEulerAngles += new Vector3(-input.MouseDelta.y, input.MouseDelta.x) * lookSensitivity;
        }
        distance = Mathf.Clamp(distance - input.Scroll * zoomSensitivity, minDistance, maxDistance);

        playerMovement.transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y);
        transform.position = playerMovement.transform.position - transform.forward * distance;
    }
}
