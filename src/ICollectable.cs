using UnityEngine;

public interface ICollectable
{
    void Collect(Transform player, PlayerInteract playerInteract);

    /// <summary>False when it can't be placed, and it stays carried.</summary>
    bool Place();
}
