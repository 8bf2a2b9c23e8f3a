/*
 * Builds the scene in code each time it loads: a world origin, bodies with colliders for the
 * ground and the objects to interact with, a canvas of UI rectangles, an inactive camera prefab,
 * and the player with all its scripts, each field set by hand. Body makes a named object with a
 * collider, and Rect and Text make UI rectangles placed relative to their parent. The player's
 * components are added and filled in while it is inactive and the menu listener is attached. Only
 * then is the player activated and handed to NetworkClient.SpawnLocalPlayer, which marks its
 * NetworkBehaviours local.
 */
using System;
using Mirror;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The engine's part: lays out what the game's scene and prefabs would hold, then spawns the local
/// player through Mirror's stand-in.
/// </summary>
public static class Scene
{
    public static void Build()
    {
        // Created first so that its Awake, which sets FloatingWorldOrigin.origin, has run before
        // AirshipPart.Place or PlayerDeath reads that field.
        new GameObject("World Origin").AddComponent<FloatingWorldOrigin>();
        // Radius 1000 centred at y -1001 puts the ground's top at y -1, one unit below the origin,
        // which matches a player of height 1 standing at y 0.
        Body("Ground", new Vector3(0, -1001, 0), 1000);
        GameObject part = Body("Airship Part", new Vector3(0, 0, 8), 1);
        AirshipPart airshipPart = part.AddComponent<AirshipPart>();
        airshipPart.renderers = new[] { part.AddComponent<Renderer>() };
        airshipPart.renderers[0].sharedMaterials = new[] { new Material() };
        airshipPart.titleText = "Hull Plate";
        // Both columns have three lines, so GetTextLines gives 3 for this part.
        airshipPart.textLeft = "Mass\nLift\nDrag";
        airshipPart.textRight = "40\n-5\n2";
        airshipPart.rotateSpeed = 90;
        Body("Respawn Station", new Vector3(6, 0, 6), 1).AddComponent<RespawnStation>();
        // While inspected, this object is moved 2 units in front of the camera.
        Body("Inspectable", new Vector3(-6, 0, 6), 1).AddComponent<Inspectable>().inspectDistance = 2;
        GameObject arrows = new GameObject("Rotation Arrows");
        // Starts hidden and at zero scale; AirshipPart activates it and moves it onto the part
        // while the part is rotated.
        arrows.transform.localScale = Vector3.zero;
        arrows.SetActive(false);

        // The UI, with the canvas at the screen's centre.
        RectTransform canvas = Rect("Canvas", null, 960, 540, 1920, 1080);
        RectTransform titleBox = Rect("Title Box", canvas, 0, 0, 0, 90);
        RectTransform detailBox = Rect("Detail Box", canvas, 0, 0, 0, 90);
        titleBox.gameObject.SetActive(false);
        detailBox.gameObject.SetActive(false);
        RectTransform menuObject = Rect("Menu", canvas, 0, 0, 1920, 1080);
        menuObject.gameObject.SetActive(false);
        // x -1200 equals menu.titleOutPosition set below, so the title starts at its out position.
        RectTransform title = Rect("Title", canvas, -1200, 400, 600, 100);
        title.gameObject.SetActive(false);

        // Left inactive, so neither PlayerLook updates on this object itself; the player receives
        // it as cameraPrefab.
        GameObject cameraPrefab = new GameObject("Camera");
        cameraPrefab.SetActive(false);
        cameraPrefab.AddComponent<Camera>();
        PlayerLook look = cameraPrefab.AddComponent<PlayerLook>();
        look.distance = 5;
        look.minDistance = 2;
        look.maxDistance = 10;
        look.crosshair = Rect("Crosshair", canvas, 0, 0, 10, 10);
        look.interactionTitleOutline = Rect("Title Outline", titleBox, 0, 0, 0, 90);
        look.interactionInfoTitleOutline = look.interactionTitleOutline.gameObject.AddComponent<RectOutline>();
        look.interactionInfoTitleOutline.thickness = 4;
        look.interactionTitleBKG = titleBox;
        look.interactionTitleText = Text("Title Text", titleBox, 0);
        look.interactionDetailOutline = Rect("Detail Outline", detailBox, 0, 0, 0, 90);
        look.interactionInfoDetailOutline = look.interactionDetailOutline.gameObject.AddComponent<RectOutline>();
        look.interactionDetailBKG = detailBox;
        look.interactionTextLeft = Text("Left Text", detailBox, -100);
        look.interactionTextRight = Text("Right Text", detailBox, 100);
        // A second, disabled PlayerLook on the same camera, so only look runs Update; it gets no
        // UI fields, only the sensitivities set in the loop below.
        PlayerLook firstPerson = cameraPrefab.AddComponent<PlayerLook>();
        firstPerson.enabled = false;
        foreach (PlayerLook each in new[] { look, firstPerson })
        {
            each.lookSensitivity = 0.5f;
            each.zoomSensitivity = 1;
        }

        // The player, built inactive and then activated, as the network spawns it.
        GameObject playerObject = new GameObject("Player") { layer = 8 };
        playerObject.SetActive(false);
        playerObject.transform.localPosition = Vector3.zero;
        Player player = playerObject.AddComponent<Player>();
        player.cameraPrefab = cameraPrefab;
        player.text = Text("HUD", canvas, -800, 500);
        player.onPlayerAwake = new UnityEvent();
        playerObject.AddComponent<InputManager>();
        PlayerMovement movement = playerObject.AddComponent<PlayerMovement>();
        movement.walkSpeed = 5;
        movement.sprintSpeed = 10;
        movement.gravity = 20;
        movement.jumpSpeed = 8;
        movement.height = 1;
        PlayerInteract interact = playerObject.AddComponent<PlayerInteract>();
        interact.rotationArrows = arrows.transform;
        interact.arrowScaleSpeed = 10;
        interact.previewMaterialClear = new Material();
        interact.previewColorLerpSpeed = 5;
        interact.previewColorClear = new Color(0, 1, 0, 0.5f);
        interact.previewColorObstructed = new Color(1, 0, 0, 0.5f);
        interact.outlineMaskMaterial = new Material();
        interact.outlineFillMaterial = new Material();
        interact.interactInfoSpeed = 10;
        interact.interactTitleWidth = 300;
        interact.interactDetailWidth = 400;
        interact.interactionInfoOffset = new Vector3(200, 100);
        interact.interactionInfoRotateAmount = 10;
        interact.interactionInfoScaleCurve = AnimationCurve.Linear(0, 0.6f, 1, 1);
        MenuController menu = playerObject.AddComponent<MenuController>();
        menu.menu = menuObject.gameObject;
        menu.menuMove = Rect("Menu Slide", menuObject, 0, 0, 1920, 1080);
        menu.optionsSubMenus = Rect("Options Pages", menu.menuMove, 0, 0, 600, 1080);
        menu.title = title;
        menu.titleOutPosition = -1200;
        menu.titleInPosition = -600;
        menu.menuLength = 600;
        menu.subMenuHeight = 1080;
        menu.menuMoveSpeed = 10;
        // One button per enum value, None included, each 60 lower than the last: Movement sits at
        // y -60 and ScrollAction at y -480.
        foreach (RebindButton.InputBindings binding in Enum.GetValues<RebindButton.InputBindings>())
        {
            TextMeshProUGUI label = Text("Rebind " + binding, menu.optionsSubMenus, 0, -60 * (int)binding);
            RebindButton button = label.gameObject.AddComponent<RebindButton>();
            button.binding = binding;
            button.menuController = menu;
            button.label = label;
        }
        playerObject.AddComponent<PlayerDeath>();
        // menu.OnConnected is hooked after every field above is set and before activation, so it
        // is in place from the moment the player wakes.
        player.onPlayerAwake.AddListener(menu.OnConnected);
        playerObject.SetActive(true);
        // Called after activation, so isLocalPlayer is still false during the components' Awake
        // and OnEnable and becomes true only here.
        NetworkClient.SpawnLocalPlayer(playerObject);
    }

    static GameObject Body(string name, Vector3 position, float radius)
    {
        GameObject body = new GameObject(name);
        body.transform.localPosition = position;
        body.AddComponent<Collider>().radius = radius;
        return body;
    }

    /// <summary>
    /// A null parent leaves the rectangle at the root, so the canvas's 960, 540 is its own position
    /// and every child's x and y count from the canvas centre.
    /// </summary>
    static RectTransform Rect(string name, Transform parent, float x, float y, float width, float height)
    {
        RectTransform rect = new GameObject(name).AddComponent<RectTransform>();
        rect.SetParent(parent);
        rect.localPosition = new Vector3(x, y);
        rect.sizeDelta = new Vector2(width, height);
        return rect;
    }

    /// <summary>
    /// Every text box is 200 by 50; y defaults to 0, so most calls give only x.
    /// </summary>
    static TextMeshProUGUI Text(string name, Transform parent, float x, float y = 0)
    {
        return Rect(name, parent, x, y, 200, 50).gameObject.AddComponent<TextMeshProUGUI>();
    }
}
