/*
 * Runs the local player's aiming and interaction. Primary inputs only queue a raycast request, and
 * FixedUpdate fires it from the camera or the free crosshair, then hands the hit to a callback
 * that picks up or places a collectable, starts or ends an inspection, or calls a plain
 * interactable. Every FixedUpdate also casts a continuous ray that outlines the airship part under
 * the crosshair and picks the interact-info panel state. Update moves the crosshair, keeps that
 * panel on screen and animates the rotation arrows. OnConnected must run first, because it fills
 * the input, movement and camera references that every later method reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mirror;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayerInteract : NetworkBehaviour
{
    /// <summary>
    /// Reach in world units, counted from the player; RaycastFromCamera adds the player-to-camera
    /// distance to it.
    /// </summary>
    public static float interactDistance = 10f;
    /// <summary>
    /// Multiplied with the look sensitivity and the mouse delta to move the free crosshair by that
    /// many canvas units each frame.
    /// </summary>
    public static float crosshairSensitivity = 25f;
    public static float crosshairMoveSpeed = 20f;

    [HideInInspector] public PlayerMovement playerMovement;
    public PlayerLook playerLook;
    [HideInInspector] public Transform cameraTransform;
    public InputManager input;
    /// <summary>
    /// Hits every layer except 2 and 8; layer 2 is Unity's built-in Ignore Raycast layer.
    /// </summary>
    public const int raycastLayerMask = ~(1 << 2 | 1 << 8);
    
    /// <summary>
    /// Non-null while an object is held; primary action then tries to place it instead of
    /// raycasting.
    /// </summary>
    public ICollectable currentCollectable = null;
    public IInspectable currentInspectable = null;

    /// <summary>
    /// Only one pending callback of each kind is kept; a second request before the next FixedUpdate
    /// replaces the first.
    /// </summary>
    Action<bool, RaycastHit> raycastHitCallback;
    Action<bool, Transform> raycastTransformCallback;
    bool raycastHitRequested = false, raycastTransformRequested = false;
    public Action onInspect;

    public RectTransform crosshair;
    /// <summary>
    /// True while the crosshair is off centre, so CrosshairRay aims through the crosshair and not
    /// straight down the camera.
    /// </summary>
    bool customRaycastPosition = false;
    
    [HideInInspector] public bool lockCrosshairPosition = false;

    Vector3 previousPlayerPosition;
    /// <summary>
    /// Displacement since the last FixedUpdate, scaled by Time.fixedDeltaTime, added to ray
    /// origins.
    /// </summary>
    Vector3 playerVelocity;

    //preview material
    public Material previewMaterialClear;
    public float previewColorLerpSpeed;
    [ColorUsage(true, true)]
    public Color previewColorClear;
    [ColorUsage(true, true)]
    public Color previewColorObstructed;
    /// <summary>
    /// Last colour passed to SetPreviewColor, kept so other code can read it back.
    /// </summary>
    [HideInInspector] public Color previewMaterialColor;

    public Transform rotationArrows;
    public Renderer horizontalArrow;
    public Renderer verticalArrow;
    /// <summary>
    /// While true, Update grows the rotation arrows toward full size; otherwise it shrinks and
    /// hides them.
    /// </summary>
    [HideInInspector] public bool rotating;
    public float arrowScaleSpeed;

    /// <summary>
    /// Part whose renderers currently carry the two outline materials appended at the end of their
    /// material arrays.
    /// </summary>
    AirshipPart focusedAirshipPart;
    public Material outlineMaskMaterial, outlineFillMaterial;

    IInteractInfo currentInteractInfo;
    /// <summary>
    /// Stays true while the panel is shown or still shrinking; it becomes false only once both
    /// outlines have collapsed below zero width.
    /// </summary>
    bool interactInfoActive = false;

    [Space(20)]

    public RectTransform interactionTitleOutline;
    public RectOutline interactionInfoTitleOutline;
    public RectTransform interactionTitleBKG;
    public TextMeshProUGUI interactionTitleText;

    public RectTransform interactionDetailOutline;
    public RectOutline interactionInfoDetailOutline;
    public RectTransform interactionDetailBKG;
    public TextMeshProUGUI interactionTextLeft, interactionTextRight;

    [Space(10)]

    public float interactInfoSpeed;

    public float interactTitleWidth;
    public float interactDetailWidth;

    /// <summary>
    /// Thickness is captured from the scene in OnConnected; height is recomputed from the line
    /// count of each new info source.
    /// </summary>
    float interactOutlineThickness, interactInfoHeight;

    public Vector3 interactionInfoOffset;

    public float interactionInfoRotateAmount;
    public AnimationCurve interactionInfoScaleCurve;

    [HideInInspector] public RespawnStation respawnStation;
    
    int _interactionLockRequests = 0;
    /// <summary>
    /// Counts outstanding locks; while above zero, raycast requests fail at once and placing is
    /// refused.
    /// </summary>
    public int InteractionLockRequests
    {
        get { return _interactionLockRequests; }
        set
        {
            _interactionLockRequests = value;
            // Clamped so extra releases cannot leave the count negative, which would let later
            // lock requests be cancelled out.
            if (_interactionLockRequests < 0) { _interactionLockRequests = 0; }
        }
    }

    //set values on connect
    public void OnConnected()
    {
        input = GetComponent<InputManager>();
        // Remote copies of the player stop here, so their references stay unset and Update and
        // FixedUpdate skip them.
        if (!input.localPlayer.isLocalPlayer) { return; }

        //inputs
        playerMovement = GetComponent<PlayerMovement>();
        cameraTransform = playerLook.GetComponent<Transform>();

        //set the parent of the rotation arrows otherwise they'll move around when the player moves
        rotationArrows.SetParent(FloatingWorldOrigin.origin);
        
        // The target title outline thickness is read once, then the live value is zeroed so the
        // panel can grow into it.
        interactOutlineThickness = playerLook.interactionInfoTitleOutline.thickness;
        playerLook.interactionInfoTitleOutline.thickness = 0;

        //subscribe to inputs
        Enable();
    }

    /// <summary>
    /// Before OnConnected, input is null, so subscribing waits until OnConnected calls Enable.
    /// </summary>
    void OnEnable ()
    {
        //subscribe to inputs
        if (input) { Enable(); }
    }

    void OnDisable () { Disable(); }

    public void Enable ()
    {
        if (!input.localPlayer.isLocalPlayer) { return; }
        input.PrimaryActionPressed += RequestRaycastForCollectables;
        input.PrimaryInteractPressed += RequestRaycastForInteractables;

        input.SecondaryActionPressed += LockCrosshair;
        input.SecondaryActionReleased += UnlockCrosshair;
    }

    public void Disable ()
    {
        // Checks input for null because OnDisable can fire before OnConnected has set it.
        if (!input || !input.localPlayer.isLocalPlayer) { return; }
        input.PrimaryActionPressed -= RequestRaycastForCollectables;
        input.PrimaryInteractPressed -= RequestRaycastForInteractables;

        input.SecondaryActionPressed -= LockCrosshair;
        input.SecondaryActionReleased -= UnlockCrosshair;
    }

    /// <summary>
    /// Holding secondary action asks PlayerLook to stop turning the view, so the mouse moves only
    /// the crosshair in SetCrosshair.
    /// </summary>
    void LockCrosshair ()
    {
        playerLook.RotationLockRequests++;
    }

    void UnlockCrosshair ()
    {
        playerLook.RotationLockRequests--;
    }

    /// <summary>
    /// Writes the colour to the shared preview material's "BaseColor" property and returns it so a
    /// caller can assign and store it in one step.
    /// </summary>
    public Color SetPreviewColor (Color color)
    {
        previewMaterialColor = color;
        previewMaterialClear.SetColor("BaseColor", color);
        return color;
    }
    
    void Update ()
    {
        print(input);
        //only run if we are the local player
        if (!input || !input.localPlayer.isLocalPlayer) { return; }

        SetCrosshair();

        if (interactInfoActive)
        {
            // Crosshair local position is relative to the screen centre, so adding half the screen
            // size below turns it into a distance from the left or bottom edge.
            Vector3 finalPosition = playerLook.crosshair.localPosition + interactionInfoOffset;

            float checkWidth = playerLook.interactionTitleBKG.rect.width + 110;
            // With a 1920 px screen, panel x 700 and a 200 px title, 1920 − (700 + 960) = 260 <
            // 310, so the panel moves 310 left to x 390 and stays on screen.
            if (Screen.width - (finalPosition.x + Screen.width / 2f) < checkWidth)
            {
                finalPosition -= new Vector3(checkWidth, 0);
            }

            // Too close to the top moves the panel down; too close to the bottom moves it up.
            float checkHeight = playerLook.interactionTitleBKG.rect.height + 75;
            if (Screen.height - (finalPosition.y + Screen.height / 2f) < checkHeight)
            {
                finalPosition -= new Vector3(0, checkHeight);
            }
            else if (finalPosition.y + Screen.height / 2f < checkHeight)
            {
                finalPosition += new Vector3(0, checkHeight);
            }

            playerLook.interactionTitleBKG.localPosition = finalPosition;
            // Tilts the panel by crosshair offset; at (960, 540) the angles become 5 − 0.5·amount
            // and 6 + 0.5·amount degrees.
            playerLook.interactionTitleBKG.localEulerAngles = new Vector3(5 - (playerLook.crosshair.localPosition.y / 1080) * interactionInfoRotateAmount, 6 + (playerLook.crosshair.localPosition.x / 1920) * interactionInfoRotateAmount, 0);
            // InverseLerp runs from maxDistance to minDistance, so the curve is sampled at 0 when
            // the view is farthest and 1 when nearest.
            playerLook.interactionTitleBKG.localScale = Vector3.one * interactionInfoScaleCurve.Evaluate(Mathf.InverseLerp(playerLook.maxDistance, playerLook.minDistance, playerLook.distance));

            // Detail panel sits below the title by twice the vertical offset and copies its
            // rotation and scale.
            finalPosition.y -= interactionInfoOffset.y * 2;
            playerLook.interactionDetailBKG.localPosition = finalPosition;
            playerLook.interactionDetailBKG.localRotation = playerLook.interactionTitleBKG.localRotation;
            playerLook.interactionDetailBKG.localScale = playerLook.interactionTitleBKG.localScale;
        }

        //show rotation amount
        if (rotating)
        {
            rotationArrows.localScale = Vector3.one * Mathf.Lerp(rotationArrows.localScale.x, 1, arrowScaleSpeed * Time.deltaTime);
        }
        else if (rotationArrows.localScale.x > 0)
        {
            // Below 0.02 the arrows snap to zero and are deactivated, so the lerp never leaves
            // them barely visible.
            if (rotationArrows.localScale.x < 0.02f)
            {
                rotationArrows.localScale = Vector3.zero;
                rotationArrows.gameObject.SetActive(false);
            }
            rotationArrows.localScale = Vector3.one * Mathf.Lerp(rotationArrows.localScale.x, 0, arrowScaleSpeed * Time.deltaTime);
        }
    }

    private void SetCrosshair ()
    {
        //crosshair systems
        if (input.SecondaryAction && InteractionLockRequests == 0)
        {
            if (!lockCrosshairPosition)
            {
                Vector2 crosshairPos = playerLook.crosshair.localPosition + (Vector3)input.MouseDelta * playerLook.lookSensitivity * crosshairSensitivity;

                // Bounds are ±half the screen, as the crosshair position is measured from the
                // centre.
                if (crosshairPos.x < Screen.width * -0.5f)
                {
                    crosshairPos.x = Screen.width * -0.5f;
                }
                else if (crosshairPos.x > Screen.width * 0.5f)
                {
                    crosshairPos.x = Screen.width * 0.5f;
                }

                if (crosshairPos.y < Screen.height * -0.5f)
                {
                    crosshairPos.y = Screen.height * -0.5f;
                }
                else if (crosshairPos.y > Screen.height * 0.5f)
                {
                    crosshairPos.y = Screen.height * 0.5f;
                }

                playerLook.crosshair.localPosition = crosshairPos;
                customRaycastPosition = true;
            }
        }
        else
        {
            if (playerLook.crosshair.localPosition != Vector3.zero)
            {
                // Eases toward the centre each frame; within 0.1 units it snaps to zero and aiming
                // returns to the camera's forward ray.
                if (playerLook.crosshair.localPosition.magnitude > 0.1f)
                {
                    playerLook.crosshair.localPosition = Vector2.Lerp(playerLook.crosshair.localPosition, Vector2.zero, crosshairMoveSpeed * Time.deltaTime);
                    customRaycastPosition = true;
                }
                else
                {
                    playerLook.crosshair.localPosition = Vector2.zero;
                    customRaycastPosition = false;
                }
            }
            else { customRaycastPosition = false; }
        }
    }

    void RequestRaycastForCollectables ()
    {
        if (currentCollectable != null)
        {
            // A held object cannot be placed during a lock; it is dropped from the state only when
            // Place reports success.
            if (InteractionLockRequests > 0) { return; }
            if (currentCollectable.Place())
            {
                currentInteractInfo = null;
                currentCollectable = null;
            }
        }
        else
        {
            RequestRaycast(RaycastForCollectables);
        }
    }

    void RaycastForCollectables (bool hit, Transform hitTransform)
    {
        //something has been collected
        if (hit && hitTransform.TryGetComponent(out ICollectable collectable))
        {
            currentCollectable = collectable;
            //collect the object
            currentCollectable.Collect(transform, this);
            
            //check for interact info interface
            if (collectable is IInteractInfo info)
            {
                interactInfoActive = true;
                
                playerLook.interactionTitleBKG.gameObject.SetActive(true);
                playerLook.interactionDetailBKG.gameObject.SetActive(true);
            
                playerLook.interactionTextLeft.text = info.GetTextLeft();
                playerLook.interactionTextRight.text = info.GetTextRight();
                
                // Panel height is 90 for one line plus 65 per extra line; three lines give 90 +
                // 2·65 = 220.
                interactInfoHeight = 90 + (info.GetTextLines() - 1) * 65;
            }
        }
    }
    
    void RequestRaycastForInteractables ()
    {
        //is an item being inspected
        if (currentInspectable != null)
        {
            // Ending an inspection returns only when two or more lock requests are outstanding; a
            // single one does not block it.
            if (InteractionLockRequests > 1) { return; }
            
            currentInspectable.EndInteract(this);
            
            currentInspectable = null;
        }
        //raycast for inspectables
        else
        {
            RequestRaycast(RaycastForInteractables);
        }
    }

    //interact with an interactable
    void RaycastForInteractables (bool hit, Transform hitTransform)
    {
        //something has been hit
        if (hit)
        {
            //make sure the object has the IInspectable interface
            if (hitTransform.TryGetComponent(out IInspectable inspectable))
            {
                //set the current inspectable to the inspectable
                currentInspectable = inspectable;
                // onInspect listeners run before BeginInteract.
                onInspect?.Invoke();

                //call the BeginInteract function to start interacting
                currentInspectable.BeginInteract(this);
            }
            //item isn't inspectable, check for a normal interactable
            else if (hitTransform.TryGetComponent(out IInteractable interactable))
            {
                // A plain interactable is used only when the hit object has no IInspectable.
                interactable.Interact(this);
            }
        }
    }

    //raycast methods
    /// <summary>
    /// Run a raycast and get the transform of the hit object
    /// </summary>
    public void RequestRaycast (Action<bool, Transform> callback)
    {
        // A held lock answers the callback at once with a miss instead of queuing it, so callers
        // always get a reply.
        if (InteractionLockRequests > 0) { callback.Invoke(false, null); return; }
        raycastTransformCallback = callback;
        raycastTransformRequested = true;
    }

    /// <summary>
    /// Run a raycast and get the raycast hit info
    /// </summary>
    public void RequestRaycast (Action<bool, RaycastHit> callback)
    {
        if (InteractionLockRequests > 0) { callback.Invoke(false, new RaycastHit()); return; }
        raycastHitCallback = callback;
        raycastHitRequested = true;
    }

    private void FixedUpdate ()
    {
        //only run if we are the local player
        if (!input || !input.localPlayer.isLocalPlayer) { return; }

        // Uses local positions, so movement is measured in the player's parent space.
        playerVelocity = (playerMovement.transform.localPosition - previousPlayerPosition) * Time.fixedDeltaTime;
        previousPlayerPosition = playerMovement.transform.localPosition;

        //for callbacks
        if (raycastTransformRequested)
        {
            raycastTransformRequested = false;
            bool hit = RaycastFromCamera(out Transform hitTransform);
            raycastTransformCallback.Invoke(hit, hitTransform);
        }

        //for callbacks
        if (raycastHitRequested)
        {
            raycastHitRequested = false;
            bool hit = RaycastFromCamera(out RaycastHit hitInfo);
            raycastHitCallback.Invoke(hit, hitInfo);
        }

        //shooting a ray from the player
        ContinuousRaycast();
    }

    void ContinuousRaycast ()
    {
        // Runs every physics step, whether or not a request is pending, to drive hover outlines
        // and the info panel.
        RaycastFromCamera(out Transform hitTransform);

        if (hitTransform && hitTransform.TryGetComponent(out AirshipPart airshipPart))
        {
            if (airshipPart != focusedAirshipPart)
            {
                if (focusedAirshipPart)
                {
                    // Removes the last two materials, the outline pair appended when this part
                    // gained focus; that only holds while nothing else appends materials
                    // afterwards.
                    for (int i = 0; i < focusedAirshipPart.renderers.Length; i++)
                    {
                        List<Material> matList = focusedAirshipPart.renderers[i].sharedMaterials.ToList();
                        matList.RemoveAt(matList.Count - 1);
                        matList.RemoveAt(matList.Count - 1);
                        focusedAirshipPart.renderers[i].sharedMaterials = matList.ToArray();
                    }
                }
            
                focusedAirshipPart = airshipPart;
            
                // Focus moves only when the part changes, so the outline pair is appended once per
                // part, not every step.
                for (int i = 0; i < focusedAirshipPart.renderers.Length; i++)
                {
                    List<Material> matList = focusedAirshipPart.renderers[i].sharedMaterials.ToList();
                    matList.Add(outlineMaskMaterial);
                    matList.Add(outlineFillMaterial);
                    focusedAirshipPart.renderers[i].sharedMaterials = matList.ToArray();
                }
            }
        }
        else if (focusedAirshipPart)
        {
            for (int i = 0; i < focusedAirshipPart.renderers.Length; i++)
            {
                List<Material> matList = focusedAirshipPart.renderers[i].sharedMaterials.ToList();
                matList.RemoveAt(matList.Count - 1);
                matList.RemoveAt(matList.Count - 1);
                focusedAirshipPart.renderers[i].sharedMaterials = matList.ToArray();
            }

            focusedAirshipPart = null;
        }
        
        IInteractInfo info = null;

        // While something is held or inspected, info stays null and the hover panel is not shown
        // for other objects.
        if (hitTransform && currentCollectable == null && currentInspectable == null && hitTransform.TryGetComponent(out info))
        {
            // A new info source fills the texts this step; later steps with the same source ease
            // the panel toward full size.
            if (info != currentInteractInfo)
            {
                interactInfoActive = true;
                playerLook.interactionTitleBKG.gameObject.SetActive(true);
                playerLook.interactionDetailBKG.gameObject.SetActive(true);
                
                currentInteractInfo = info;

                playerLook.interactionTitleText.text = currentInteractInfo.GetTitleText();
                playerLook.interactionTextLeft.text = currentInteractInfo.GetTextLeft();
                playerLook.interactionTextRight.text = currentInteractInfo.GetTextRight();
                
                interactInfoHeight = 90 + (currentInteractInfo.GetTextLines() - 1) * 65;
            }
            else
            {
                //title width
                playerLook.interactionTitleOutline.sizeDelta = Vector2.Lerp(playerLook.interactionTitleOutline.sizeDelta,
                new Vector2(interactTitleWidth, 90), interactInfoSpeed * Time.deltaTime);
                // Background rects copy the outline sizes so both animate together.
                playerLook.interactionTitleBKG.sizeDelta = playerLook.interactionTitleOutline.sizeDelta;

                //title outline
                playerLook.interactionInfoTitleOutline.thickness = Mathf.Lerp(
                playerLook.interactionInfoTitleOutline.thickness, interactOutlineThickness, interactInfoSpeed * Time.deltaTime);

                //details width
                playerLook.interactionDetailOutline.sizeDelta = Vector2.Lerp(
                playerLook.interactionDetailOutline.sizeDelta, new Vector2(interactDetailWidth, interactInfoHeight), interactInfoSpeed * Time.deltaTime);
                playerLook.interactionDetailBKG.sizeDelta = playerLook.interactionDetailOutline.sizeDelta;

                //details outline
                playerLook.interactionInfoDetailOutline.thickness = playerLook.interactionInfoTitleOutline.thickness;
            }
        }
        //no interactable in view
        else if (currentCollectable == null && interactInfoActive && info == null)
        {
            currentInteractInfo = null;
            
            //title width
            playerLook.interactionTitleOutline.sizeDelta = new Vector2(Mathf.Lerp(
            playerLook.interactionTitleOutline.rect.width, -1, interactInfoSpeed * Time.deltaTime), playerLook.interactionTitleOutline.rect.height);
            playerLook.interactionTitleBKG.sizeDelta = playerLook.interactionTitleOutline.sizeDelta;

            //title outline
            playerLook.interactionInfoTitleOutline.thickness = Mathf.Lerp(
            playerLook.interactionInfoTitleOutline.thickness, 1, interactInfoSpeed * Time.deltaTime);

            //details width
            playerLook.interactionDetailOutline.sizeDelta = new Vector2(Mathf.Lerp(
            playerLook.interactionDetailOutline.rect.width, -1, interactInfoSpeed * Time.deltaTime), playerLook.interactionDetailOutline.rect.height);
            playerLook.interactionDetailBKG.sizeDelta = playerLook.interactionDetailOutline.sizeDelta;

            //details outline
            playerLook.interactionInfoDetailOutline.thickness = playerLook.interactionInfoTitleOutline.thickness;

            if (playerLook.interactionTitleOutline.sizeDelta.x < 0 && playerLook.interactionDetailOutline.sizeDelta.x < 0)
            {
                interactInfoActive = false;
                playerLook.interactionTitleBKG.gameObject.SetActive(false);
                playerLook.interactionDetailBKG.gameObject.SetActive(false);
            }
        }
        else if (interactInfoActive && currentCollectable != null)
        {
            //title width
            playerLook.interactionTitleOutline.sizeDelta = new Vector2(Mathf.Lerp(
            playerLook.interactionTitleOutline.rect.width, -1, interactInfoSpeed * Time.deltaTime), playerLook.interactionTitleOutline.rect.height);
            playerLook.interactionTitleBKG.sizeDelta = playerLook.interactionTitleOutline.sizeDelta;

            //title outline
            playerLook.interactionInfoTitleOutline.thickness = Mathf.Lerp(
            playerLook.interactionInfoTitleOutline.thickness, 0, interactInfoSpeed * Time.deltaTime);

            //details width
            playerLook.interactionDetailOutline.sizeDelta = Vector2.Lerp(
            playerLook.interactionDetailOutline.sizeDelta, new Vector2(interactDetailWidth, interactInfoHeight), interactInfoSpeed * Time.deltaTime);
            playerLook.interactionDetailBKG.sizeDelta = playerLook.interactionDetailOutline.sizeDelta;

            //details outline
            playerLook.interactionInfoDetailOutline.thickness = Mathf.Lerp(
            playerLook.interactionInfoDetailOutline.thickness, interactOutlineThickness, interactInfoSpeed * Time.deltaTime);
        }
    }
    
    public bool RaycastFromCamera (out Transform hitTransform)
    {
        // Reach adds the player-to-camera distance, so with the camera 4 units from the player the
        // ray is 14 units long at the default reach.
        if (Physics.Raycast(CrosshairRay(), out RaycastHit hit, interactDistance + Vector3.Distance(playerMovement.transform.position, cameraTransform.position), raycastLayerMask))
        {
            hitTransform = hit.collider.transform;
            return true;
        }
        
        hitTransform = null;
        return false;
    }
    
    /// <summary>
    /// Same ray and range as the Transform overload, but returns the full hit data for callers that
    /// need point or normal.
    /// </summary>
    public bool RaycastFromCamera (out RaycastHit hit)
    {
        return Physics.Raycast(CrosshairRay(), out hit, interactDistance + Vector3.Distance(playerMovement.transform.position, cameraTransform.position), raycastLayerMask);
    }

    Ray CrosshairRay ()
    {
        Ray ray;

        // With the crosshair off centre the ray passes through the crosshair's position read as a
        // screen point; otherwise it runs along the camera's forward axis.
        if (customRaycastPosition)
        {
            ray = playerLook.camera.ScreenPointToRay(playerLook.crosshair.position);
            // Both branches shift the ray origin by playerVelocity.
            ray.origin += playerVelocity;
        }
        else
        {
            ray = new Ray(cameraTransform.position + playerVelocity, cameraTransform.forward);
        }

        return ray;
    }
}
