/*
 * Checks how the player handles things in the built scene: picking up, carrying, rotating and
 * placing an airship part, choosing a station and inspecting an object with E, the hover outline
 * and info panel, the free crosshair, and the lock counts that refuse actions. Each test starts
 * from SceneTest's new scene, where the unturned crosshair already rests on the part. It feeds
 * input through Set, Click and Turn and then reads the scene's objects back.
 */
using UnityEngine;
using Xunit;

public class InteractTests : SceneTest
{
    readonly AirshipPart part;

    public InteractTests()
    {
        // This runs after SceneTest's constructor, so the lookup searches the new scene and
        // returns the first active AirshipPart found.
        part = Object.FindObjectOfType<AirshipPart>();
    }

    [Fact]
    public void CollectCarriesAndPlacesOnlyWhereTheCrosshairMeetsSomething()
    {
        // With the view unturned, the first click picks the part up. The part is parented to the
        // player, moved to layer 2, and the detail panel shows its right column.
        Click("/Mouse/leftButton");
        Assert.Equal((player, 2), (part.transform.parent, part.gameObject.layer));
        Assert.True(look.interactionDetailBKG.gameObject.activeSelf);
        Assert.Equal("40\n-5\n2", look.interactionTextRight.text);

        // With Turn's scale of 90 to 45 degrees, a delta of 60 pitches the view by 30 degrees;
        // clicking there leaves the part carried.
        Turn(0, 60);
        Click("/Mouse/leftButton");
        Assert.Equal(player, part.transform.parent);

        // The net delta is now -60. At that angle the click places the part under
        // FloatingWorldOrigin.origin on layer 0, at a height that rounds to -1.0 at one decimal
        // place.
        Turn(0, -120);
        Click("/Mouse/leftButton");
        Assert.Equal((FloatingWorldOrigin.origin, 0), (part.transform.parent, part.gameObject.layer));
        Assert.Equal(-1, part.transform.position.y, 1);
    }

    [Fact]
    public void PlacingIsRefusedUnderALock()
    {
        Click("/Mouse/leftButton");
        // Same net delta of -60 that placed the part in the test above, so only the added lock can
        // stop this click.
        Turn(0, -60);
        interact.InteractionLockRequests++;
        Click("/Mouse/leftButton");
        Assert.Equal(player, part.transform.parent);
    }

    [Fact]
    public void InteractChoosesTheStationAndInspectTakesLocksUntilEnded()
    {
        // A yaw delta of 90 turns the view 45 degrees, toward the RespawnStation; E makes it the
        // chosen station.
        Turn(90, 0);
        Click("/Keyboard/e");
        Assert.Same(Object.FindObjectOfType<RespawnStation>(), interact.respawnStation);

        // The yaw is now -45 degrees, toward the Inspectable. While it is inspected, it sits 2
        // units from the camera (to three decimals) and each lock count reads 1.
        Turn(-180, 0);
        Click("/Keyboard/e");
        Transform inspectable = Object.FindObjectOfType<Inspectable>().transform;
        Assert.Equal(2, Vector3.Distance(inspectable.position, look.transform.position), 3);
        Assert.Equal((1, 1), (interact.InteractionLockRequests, look.RotationLockRequests));
        // A second E ends the inspection, returns the object to (-6, 0, 6) and releases both
        // locks.
        Click("/Keyboard/e");
        Assert.Equal(new Vector3(-6, 0, 6), inspectable.position);
        Assert.Equal((0, 0), (interact.InteractionLockRequests, look.RotationLockRequests));
    }

    [Fact]
    public void EndingAnInspectionIsRefusedUnderASecondLock()
    {
        // Faces the Inspectable directly, since the net yaw is -45 degrees as in the test above.
        // The extra lock on top of the inspection's own keeps E from ending it.
        Turn(-90, 0);
        Click("/Keyboard/e");
        interact.InteractionLockRequests++;
        Click("/Keyboard/e");
        Assert.NotNull(interact.currentInspectable);
    }

    [Fact]
    public void HoverOutlinesThePartAndShowsItsInfoUntilLookingAway()
    {
        // At start the part is hovered, so its first renderer holds 3 materials, compared with one
        // after looking away. The detail background's height must be 90 + 2 × 65 = 220.
        Assert.Equal(3, part.renderers[0].sharedMaterials.Length);
        Assert.Equal("Hull Plate", look.interactionTitleText.text);
        Assert.Equal(90 + 2 * 65, look.interactionDetailBKG.sizeDelta.y, 2);
        Assert.Equal(new Vector3(200, 100), look.interactionTitleBKG.localPosition);

        // A yaw of 90 degrees and 60 frames give the hover time to end.
        Turn(180, 0);
        Engine.RunFrames(60);
        Assert.Single(part.renderers[0].sharedMaterials);
        Assert.False(look.interactionTitleBKG.gameObject.activeSelf);
    }

    [Fact]
    public void FreeCrosshairFollowsTheMouseWithinTheScreenAndEasesBack()
    {
        // Holding the right button frees the crosshair. A delta of 2000 over 2 frames would carry
        // it further, but it stops at 960, which is half of the stub's 1920-wide screen, and the
        // camera does not yaw.
        Set("/Mouse/rightButton", 1);
        Set("/Mouse/delta", 2000, 0, 2);
        Assert.Equal(960, look.crosshair.localPosition.x);
        Assert.Equal(0, look.transform.localEulerAngles.y);
        // The info panel flips to the crosshair's left to stay on screen.
        Assert.True(look.interactionTitleBKG.localPosition.x < 960);

        // With the delta back at zero, releasing the button and waiting 60 frames eases the
        // crosshair back to the centre.
        Set("/Mouse/delta", 0, 0);
        Set("/Mouse/rightButton", 0, 0, 60);
        Assert.Equal(Vector3.zero, look.crosshair.localPosition);
    }

    [Fact]
    public void RotatingACarriedPartShowsTheArrowsUntilReleased()
    {
        Click("/Mouse/leftButton");
        // Holding R for 30 frames must turn the carried part to 45 degrees of yaw and show the
        // arrows at nearly full scale, with x above 0.9.
        Set("/Keyboard/r", 1, 0, 30);
        Assert.Equal(45, part.transform.localEulerAngles.y, 2);
        Assert.True(interact.rotating && interact.rotationArrows.gameObject.activeSelf && interact.rotationArrows.localScale.x > 0.9f);

        // The 120 frames after release give the rotation time to end and the arrows time to hide.
        Set("/Keyboard/r", 0, 0, 120);
        Assert.False(interact.rotating || interact.rotationArrows.gameObject.activeSelf);
    }

    [Fact]
    public void RaycastRequestsUnderALockMissAtOnce()
    {
        interact.InteractionLockRequests++;
        // The results start as null, so each false shows that its callback ran. No frame runs, so
        // both callbacks must answer at once under the lock: one form reports a Transform and the
        // other a RaycastHit.
        bool? transformHit = null, infoHit = null;
        interact.RequestRaycast((bool hit, Transform hitTransform) => transformHit = hit);
        interact.RequestRaycast((bool hit, RaycastHit hitInfo) => infoHit = hit);
        Assert.Equal((false, false), (transformHit, infoHit));
    }
}
