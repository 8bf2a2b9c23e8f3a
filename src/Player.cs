/*
 * For the local player only, it spawns the camera and links PlayerLook and PlayerInteract to each
 * other and to PlayerMovement. It connects both, then invokes onPlayerAwake so its listeners
 * connect afterwards. The counters and the players list are static, so they are shared by every
 * Player in the process, and Update shows the list's size.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using Mirror;

public class Player : NetworkBehaviour
{
    public UnityEvent onPlayerAwake;
    public static int connections = 0;
    public static int successfulConnections = 0;
    public static List<Transform> players = new List<Transform>();
    public TextMeshProUGUI text;
    InputManager input;

    public bool worked;
    public GameObject cameraPrefab;

   public override void OnStartLocalPlayer()
    {
        connections++;

        print("CONNECTED: WAKING BEHAVIOURS");
        PlayerLook playerLook = Instantiate(cameraPrefab).GetComponent<PlayerLook>();
        playerLook.playerMovement = GetComponent<PlayerMovement>();
        PlayerInteract playerInteract = GetComponent<PlayerInteract>();
        playerInteract.playerLook = playerLook;
        // Look connects before interaction, and both before the event, so listeners find
        // playerInteract.playerLook already set.
        playerLook.OnConnected();
        playerInteract.OnConnected();
        //gets all of the other scripts to connect, from a broadcast.
        onPlayerAwake.Invoke();
        print("FINISHED WAKING BEHAVIOURS");


        // Code below this line will only run for the player with local authority
        print("PLAYER SPAWNED");
        // Lifts the spawn point 20 units.
        transform.position += Vector3.up * 20;
        successfulConnections++;

        input = GetComponent<InputManager>();
        input.PrimaryActionPressed += () =>
        {
            // Each primary action press adds to the same shared counter.
            connections++;
        };
        players.Add(transform);

    }
    private void Update()
    {
        // Only OnStartLocalPlayer adds to the list.
        text.text = "Player " + players.Count;
    }
}
