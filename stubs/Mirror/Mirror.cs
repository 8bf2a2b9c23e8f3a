// Stand-in for Mirror: network behaviours and the client's spawn of its own player.
using UnityEngine;

namespace Mirror
{
    public class NetworkBehaviour : MonoBehaviour
    {
        public bool isLocalPlayer { get; internal set; }

        public virtual void OnStartLocalPlayer() { }
    }

    public static class NetworkClient
    {
        /// <summary>Marks the player's NetworkBehaviours local and calls OnStartLocalPlayer on them.</summary>
        public static void SpawnLocalPlayer(GameObject player)
        {
            NetworkBehaviour[] behaviours = player.GetComponents<NetworkBehaviour>();
            foreach (NetworkBehaviour behaviour in behaviours) { behaviour.isLocalPlayer = true; }
            foreach (NetworkBehaviour behaviour in behaviours) { behaviour.OnStartLocalPlayer(); }
        }
    }
}
