using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// location8 as a player plays it, as its scene file holds it: Pip in the landed elevator (x -35.4)
/// on the floor (y -31.34), the camera's borders (the arrival lowers the bottom ones, the exit
/// and the guard move the right one), the elevator's floor zone wired to its exit (CS_loc8_EleExit),
/// which opens the floor outside up to the gate; the guard (SO_loc8_Controller at x -13), whose
/// bubble takes Pip's items (CS_loc8_ItemsOut) and lets him pass, which opens the floor to the
/// judging queue and the queue itself (LocationPuzzles' SO_loc8_Line, which then waits for Pip);
/// the aura's bubble wired to CS_loc8_GetAmulet, whose finish bubble starts CS_loc8_PipToHaven
/// (FinishCutscene's); the parts these cutscenes play (blank clips). CS_loc8_BackToLoc2 and
/// SO_loc8_optimisation are in the scene; nothing starts them. LocationScenes.Build calls it
/// after the intros.
/// </summary>
public static class Location8Play
{
    /// <summary>Where Pip's feet are on the floor (CS_loc8_ItemsOut places him there).</summary>
    public const float FloorY = -31.34f;

    public static void Build(GameObject enter)
    {
        CS_loc8_Arrive arrive = enter.GetComponent<Enter_Location8>().Arrive;
        SO_loc8_Line line = Object.FindObjectOfType<SO_loc8_Line>();
        Object.FindObjectOfType<Pip>().transform.position = new Vector3(-35.4f, FloorY, 0f);

        FollowingCamera camera = Object.FindObjectOfType<FollowingCamera>();
        camera.transform.position = new Vector3(-35.4f, -28f, -500f);
        camera.LeftBorder = SceneData.Border("CameraLeftBorder", -45f, 0f);
        camera.RightBorder = SceneData.Border("CameraRightBorder", -25f, 0f);
        camera.TopBorder = SceneData.Border("CameraTopBorder", 0f, -15f);
        camera.BottomBorder = SceneData.Border("CameraBottomBorder", 0f, -33f);
        camera.ToughLeftBorder = SceneData.Border("CameraToughLeftBorder", -47f, 0f);
        camera.ToughRightBorder = SceneData.Border("CameraToughRightBorder", 105f, 0f);
        camera.ToughTopBorder = SceneData.Border("CameraToughTopBorder", 0f, -13f);
        camera.ToughBottomBorder = SceneData.Border("CameraToughBottomBorder", 0f, -33.4f);
        camera.LevelBorders = new Vector4(-47f, -43.5f, 105f, -13f);
        arrive.BorderBottom = camera.BottomBorder;
        arrive.BorderBottomTough = camera.ToughBottomBorder;

        var exit = SceneData.Child(enter, "EleExit").AddComponent<CS_loc8_EleExit>();
        exit.Elevator = arrive.Elevator;
        arrive.Elevator.Animators = Add(arrive.Elevator.Animators, Clip(arrive.Elevator, "tosleep", -1), Clip(arrive.Elevator, "out", -1));
        arrive.Elevator.Animators[0].DefaultClip.frames[6].triggerEvent = true;
        exit.Eye1 = arrive.Eye1;
        arrive.EleFx = SceneData.Child(arrive.gameObject, "EleFx");
        exit.EleFx = arrive.EleFx;
        exit.BorderRight = camera.RightBorder;
        exit.TapZoneRight = Floor(enter, "TapZoneRight", -37.5f, -33.3f);
        exit.TapZoneBegin = Floor(enter, "TapZoneBegin", -37.5f, -9f);
        exit.TapZoneBegin.SetActive(false);
        SceneData.OnClick(exit.TapZoneRight.GetComponent<FloorArea>(), typeof(FloorArea)).AddListener(exit.Play);

        var guard = SceneData.Child(enter, "Controller").AddComponent<SO_loc8_Controller>();
        guard.transform.position = new Vector3(-13f, FloorY, 0f);
        guard.Controller = Moa(guard.gameObject, "ControllerAnims", new[] { "idle", "stop", "hat", "gloves", "shmonin", "shmon", "return", "shmonout" }, new[] { "pipreturn" });
        guard.Controller.Animators[5].DefaultClip.frames[6].triggerEvent = true;
        guard.Controller.Animators[6].gameObject.AddComponent<AtlasMoviePreloaded>();
        guard.Controller.Sprites = new[] { Sprite(guard.Controller.gameObject, "bred"), Sprite(guard.Controller.gameObject, "fred") };
        GameObject item = SceneData.Child(guard.Controller.gameObject, "item");
        item.AddComponent<Animation>();
        guard.Controller.Objects = new[] { SceneData.Child(guard.Controller.gameObject, "mask"), item };
        guard.Controller.Objects[0].SetActive(false);
        guard.UsePipCB = Bubble(guard.gameObject, "UsePipCB", -13f);

        MultiObjectAnimation misc = Moa(enter, "Misc", new[] { "amulet", "jump", "idle", "loop" }, new[] { "open", "close" });
        misc.transform.position = new Vector3(73.1f, FloorY, 0f);
        var itemsOut = SceneData.Child(enter, "ItemsOut").AddComponent<CS_loc8_ItemsOut>();
        Camera(itemsOut, -13f, 1.5f);
        itemsOut.Controller = guard.Controller;
        itemsOut.Misc = misc;
        itemsOut.ControllerCtrl = guard;
        itemsOut.ItemsOutCB = guard.UsePipCB;
        itemsOut.BorderRight = camera.RightBorder;
        GameObject toLine = Floor(enter, "FloorToLine", -9f, 33.5f);
        toLine.SetActive(false);
        line.gameObject.SetActive(false);
        itemsOut.ActivateObjects = new[] { toLine, line.gameObject };
        UnityEvent usePip = SceneData.OnClick(guard.UsePipCB, typeof(ClickBubble));
        usePip.AddListener(itemsOut.Play);
        usePip.AddListener(guard.PassPip);

        var amulet = SceneData.Child(enter, "GetAmulet").AddComponent<CS_loc8_GetAmulet>();
        Camera(amulet, 72f, 1f);
        amulet.Misc = misc;
        amulet.Aura = line.Aura;
        line.Aura.AddAnimators = Add(line.Aura.AddAnimators, Clip(line.Aura, "bubblehorns", -1));
        amulet.Portal = line.Portal;
        line.Portal.Animators = Add(line.Portal.Animators, Clip(line.Portal, "piphell", -1));
        amulet.AuralabCB = line.AuraCB;
        SceneData.OnClick(line.AuraCB, typeof(ClickBubble)).AddListener(amulet.Play);
        amulet.FinishCB = Bubble(enter, "FinishCB", 73.1f);
        CS_loc8_PipToHaven haven = Object.FindObjectOfType<CS_loc8_PipToHaven>();
        Camera(haven, 73f, 1f);
        SceneData.OnClick(amulet.FinishCB, typeof(ClickBubble)).AddListener(haven.Play);

        var back = SceneData.Child(enter, "BackToLoc2").AddComponent<CS_loc8_BackToLoc2>();
        Camera(back, 72f, 1f);
        back.Misc = misc;
        back.Aura = line.Aura;
        SceneData.Child(enter, "Optimisation").AddComponent<SO_loc8_optimisation>();
        new GameObject("WasdController").AddComponent<WasdController>().FloorTapZones = new List<GameObject>(line.LineTapZones)
        {
            exit.TapZoneRight, exit.TapZoneBegin, toLine, line.EndLineTapZone
        }.ToArray();
    }

    /// <summary>A floor zone from x1 to x2 about Pip's feet (tagged Floor), which walks him in that range.</summary>
    public static GameObject Floor(GameObject parent, string name, float x1, float x2)
    {
        GameObject floor = SceneData.Child(parent, name);
        floor.tag = "Floor";
        floor.transform.position = new Vector3((x1 + x2) / 2f, FloorY - 0.5f, 0f);
        floor.AddComponent<BoxCollider2D>().size = new Vector2(x2 - x1, 5f);
        floor.AddComponent<FloorArea>().Clamp = new Vector2(x1, x2);
        return floor;
    }

    /// <summary>A click bubble over the floor at x, tappable from anywhere.</summary>
    public static ClickBubble Bubble(GameObject parent, string name, float x)
    {
        GameObject go = SceneData.Child(parent, name);
        go.transform.position = new Vector3(x, FloorY + 3f, -1f);
        go.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
        var bubble = go.AddComponent<ClickBubble>();
        bubble.AnyDistance = true;
        return bubble;
    }

    /// <summary>Where a cutscene's common begin takes the camera: over the floor at x.</summary>
    private static void Camera(CutsceneBase cutscene, float x, float zoom)
    {
        cutscene.CameraPosition = new Vector2(x, FloorY + 2f);
        cutscene.CameraZoom = zoom;
    }

    private static tk2dSpriteAnimator[] Add(tk2dSpriteAnimator[] first, params tk2dSpriteAnimator[] more)
    {
        return Location1Cutscenes.Add(first, more);
    }

    /// <summary>
    /// A MultiObjectAnimation with one hidden animator per name (12 blank frames at 24 fps; "loop"
    /// loops, the others play once).
    /// </summary>
    private static MultiObjectAnimation Moa(GameObject parent, string name, string[] main, string[] additional)
    {
        var moa = SceneData.Child(parent, name).AddComponent<MultiObjectAnimation>();
        moa.Animators = System.Array.ConvertAll(main, clipName => Clip(moa, clipName, -1));
        moa.AddAnimators = System.Array.ConvertAll(additional, clipName => Clip(moa, clipName, -1));
        moa.Sprites = new tk2dSprite[0];
        moa.Objects = new GameObject[0];
        return moa;
    }

    private static tk2dSpriteAnimator Clip(MultiObjectAnimation owner, string clipName, int triggerFrame)
    {
        tk2dSpriteAnimationClip clip = SceneData.Clip(clipName, 12, 24f, clipName == "loop" ? tk2dSpriteAnimationClip.WrapMode.Loop : tk2dSpriteAnimationClip.WrapMode.Once);
        if (triggerFrame >= 0)
        {
            clip.frames[triggerFrame].triggerEvent = true;
        }
        tk2dSpriteAnimator animator = SceneData.Animator(owner.gameObject, clipName, clip);
        animator.gameObject.SetActive(false);
        return animator;
    }

    private static tk2dSprite Sprite(GameObject parent, string name)
    {
        GameObject go = SceneData.Child(parent, name);
        go.SetActive(false);
        return go.AddComponent<tk2dSprite>();
    }
}
