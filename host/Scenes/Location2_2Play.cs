using UnityEngine;

/// <summary>
/// location2_2 (location2's cave, come back to from location8's portal) as a player plays it, as
/// its scene file holds it: Pip at location2's arrival place (-9.22, -3.71) on location2's floor
/// (x -10 to 9), with the big Pip of the arrival shrinking onto him; location2's camera borders
/// and drag, its right border where location2's prick leaves it (6); the rope 4 quest
/// bubble of the rock puzzle, wired to the cave's misc controller (L2MiscController.PlayPipNo);
/// the eyes' ride up to the portal into location3. LocationScenes.Build calls it after the intros.
/// </summary>
public static class Location2_2Play
{
    public static readonly Vector3 PipPlace = new Vector3(-9.22f, -3.71f, 0f);

    public static void Build(GameObject enter)
    {
        CS_loc2_2_Arrive arrive = enter.GetComponent<Enter_Location2_2>().Arrive;
        Object.FindObjectOfType<Pip>().transform.position = PipPlace;
        arrive.Return.transform.position = PipPlace - new Vector3(16.755f, -5.92f, 0f);

        GameObject floor = Location2Play.Box(null, "Floor", new Vector3(0f, -4f, 0f), new Vector2(30f, 1.6f));
        floor.tag = "Floor";
        floor.AddComponent<FloorArea>().Clamp = new Vector2(-10f, 9f);
        new GameObject("WasdController").AddComponent<WasdController>().FloorTapZones = new[] { floor };

        FollowingCamera camera = Object.FindObjectOfType<FollowingCamera>();
        camera.transform.position = new Vector3(-6f, -2f, -500f);
        camera.DragDropEnabled = true;
        camera.ComebackSpeed = 1f;
        camera.LeftBorder = SceneData.Border("CameraLeftBorder", -12f, 0f);
        camera.RightBorder = SceneData.Border("CameraRightBorder", 6f, 0f);
        camera.TopBorder = SceneData.Border("CameraTopBorder", 0f, 3f);
        camera.BottomBorder = SceneData.Border("CameraBottomBorder", 0f, -6f);
        camera.ToughLeftBorder = SceneData.Border("CameraToughLeftBorder", -14f, 0f);
        camera.ToughRightBorder = SceneData.Border("CameraToughRightBorder", 16f, 0f);
        camera.ToughTopBorder = SceneData.Border("CameraToughTopBorder", 0f, 8f);
        camera.ToughBottomBorder = SceneData.Border("CameraToughBottomBorder", 0f, -8f);
        camera.LevelBorders = new Vector4(-14f, -8f, 16f, 8f);

        var misc = new GameObject("L2MiscController").AddComponent<L2MiscController>();
        var rope = SceneData.Child(arrive.PuzzleRocks.gameObject, "RopeFall4").AddComponent<CS_RopeFall4>();
        arrive.PuzzleRocks.RopeFall4 = rope;
        rope.QuestRope4ClickBubble = Location2Play.Bubble(rope.gameObject, "QuestRope4ClickBubble", new Vector3(5f, 0.5f, -1f));
        misc.RopeQuestCB = rope.QuestRope4ClickBubble;
        SceneData.OnClick(misc.RopeQuestCB).AddListener(misc.PlayPipNo);
        Ride(enter, arrive.PuzzleRocks, camera, misc);
    }

    /// <summary>
    /// The eyes' ride to the portal, as location2 left it (its eyes open, its tubes working): the
    /// parallax holder, the incubator by the eye ridge (-4, -3) with its paths up past the portal,
    /// its jump bubble wired to the ride (CS_JumpOnEyeAndFly), the ride's parts, and the portal's
    /// bubble (-4.1, 2), offered during the ride, wired to the ride's way into the portal and to
    /// the misc controller's DeleteSavesAfterLoc2, so that location3 plays its portal anew.
    /// </summary>
    private static void Ride(GameObject enter, PuzzleRockController puzzle, FollowingCamera camera, L2MiscController misc)
    {
        SceneEventsManager events = Object.FindObjectOfType<SceneEventsManager>();
        SceneData.AddSceneStates("EyesOpened");
        events.EventStates[events.Events.IndexOf("EyesOpened")] = true;
        events.EventStates[events.Events.IndexOf("TubesWork")] = true;
        var parallax = new GameObject("Parallax").AddComponent<Parallax>();
        parallax.BlackHolder = SceneData.Child(parallax.gameObject, "BlackHolder").transform;

        GameObject root = SceneData.Child(enter, "Ride");
        EyesIncubator incubator = Location2Play.Incubator(root);

        var ride = SceneData.Child(root, "CS_JumpOnEyeAndFly").AddComponent<CS_JumpOnEyeAndFly>();
        ride.EyeRidge = Location2Play.Moa(root, "EyeRidge", new Vector3(-4f, -3f, 0f), new[] { "JumpOnEye", "JumpDownTrue", "JumpDownFalse", "PipToPortal" }, new[] { "Continued" }, "Fade");
        ride.Incubator = incubator;
        ride.PathWithJump = SceneData.Path(root, "PathWithJump", new Vector3(-3.88f, -4.44f, 0f), new Vector3(0f, -3.5f, 0f), new Vector3(5f, -1.5f, 0f), new Vector3(8f, 1.5f, 0f));
        ride.PortalAnimator = SceneData.Animator(root, "Portal", SceneData.Clip("portal", 30, 30f, tk2dSpriteAnimationClip.WrapMode.Once));
        ride.CameraBorderTop = camera.TopBorder;
        ride.Timer = SceneData.Hidden(SceneData.Animator(ride.gameObject, "Timer", SceneData.Clip("timer", 30, 30f, tk2dSpriteAnimationClip.WrapMode.Once)));
        ride.PuzzleRock = puzzle;
        ride.QuestRope4ClickBubble = puzzle.RopeFall4.QuestRope4ClickBubble;
        SceneData.OnClick(incubator.JumpOnEyeClickBubble).AddListener(() => { ride.GetEye(); ride.Play(); });

        ClickBubble toPortal = Location2Play.Bubble(root, "ToPortalClickBubble", new Vector3(-4.1f, 2f, -1f));
        toPortal.ShowInCutscene = true;
        toPortal.Enabled = true;
        SceneData.OnClick(toPortal).AddListener(ride.GotoPortal);
        SceneData.OnClick(toPortal).AddListener(misc.DeleteSavesAfterLoc2);
    }
}
