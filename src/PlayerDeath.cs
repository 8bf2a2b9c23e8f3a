using UnityEngine;

public class PlayerDeath : MonoBehaviour
{
    /// <summary>
    /// Puts the player at its chosen respawn station, or at the world origin when none is chosen.
    /// </summary>
    public void InitiateDeath()
    {
        RespawnStation station = GetComponent<PlayerInteract>().respawnStation;
        transform.position = station ? station.transform.position : FloatingWorldOrigin.origin.position;
    }
}
