/*
 * When interacted with, becomes the respawn point that PlayerDeath uses.
 */
using UnityEngine;

public class RespawnStation : MonoBehaviour, IInteractable
{
    public void Interact(PlayerInteract playerInteract)
    {
        playerInteract.respawnStation = this;
    }
}
