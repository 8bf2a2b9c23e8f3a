using Mirror;
using UnityEngine;

/// <summary>
/// Walks the local player along its body, faster while sprinting, and lets it fall, land and jump.
/// </summary>
public class PlayerMovement : NetworkBehaviour
{
    public float walkSpeed, sprintSpeed, gravity, jumpSpeed;
    /// <summary>How far above the ground the player's position stands.</summary>
    public float height;

    InputManager input;
    float verticalSpeed;

    void Awake()
    {
        input = GetComponent<InputManager>();
    }

    void FixedUpdate()
    {
        if (!isLocalPlayer) { return; }

        Vector3 walk = (transform.forward * input.Movement.y + transform.right * input.Movement.x) * (input.Sprint ? sprintSpeed : walkSpeed);
        verticalSpeed -= gravity * Time.fixedDeltaTime;
        transform.position += (walk + Vector3.up * verticalSpeed) * Time.fixedDeltaTime;

        // A falling player that a ray down finds within its height stands on the ground, where Jump
        // lifts it again.
        if (verticalSpeed <= 0 && Physics.Raycast(new Ray(transform.position, Vector3.down), out RaycastHit ground, height, PlayerInteract.raycastLayerMask))
        {
            transform.position = ground.point + Vector3.up * height;
            verticalSpeed = input.Jump ? jumpSpeed : 0;
        }
    }
}
