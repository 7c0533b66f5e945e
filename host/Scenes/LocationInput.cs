using UnityEngine;

/// <summary>
/// The scene data the input jobs need, as the scene files would hold it. In every location: Pip's
/// clips (blank art; the walk clip's frame events carry the steps), Pip as the object the camera
/// pursues, and the cursor's tap mark. In
/// location1: the floor (a tap zone tagged Floor with its walk range), the keyboard walker on it,
/// the camera's borders, and the dragon's speak bubble (its place, collider and click wired to
/// CS_FirstSpeak, which the location's cutscene data makes, else this). LocationScenes.Build calls
/// it last, before the scene is filled.
/// </summary>
public static class LocationInput
{
    /// <summary>World units one walk frame moves Pip (the walk clip plays at 50 fps: 2.5 units/s).</summary>
    public const float WalkStep = 0.05f;

    public static void Build(string name)
    {
        Pip pip = Find<Pip>();
        if (pip != null && pip.SpriteAnimator == null)
        {
            pip.SpriteAnimator = PipAnimator(pip.transform);
        }
        FollowingCamera camera = Find<FollowingCamera>();
        if (pip != null && camera != null && camera.PursuitObject == null)
        {
            camera.PursuitObject = pip.gameObject;
        }
        var cursor = new GameObject("CursorManager");
        cursor.AddComponent<Animator>();
        var tapMark = new GameObject("TapMark");
        tapMark.transform.SetParent(cursor.transform);
        cursor.AddComponent<CursorManager>().TapMark = (tk2dSpriteAnimator)SceneFiller.AddWithRequired(tapMark, typeof(tk2dSpriteAnimator));
        tapMark.SetActive(false);
        if (name == "location1")
        {
            Location1();
        }
    }

    private static void Location1()
    {
        var floor = new GameObject("Floor");
        floor.tag = "Floor";
        floor.transform.position = new Vector3(0f, -1.5f, 0f);
        floor.AddComponent<BoxCollider2D>().size = new Vector2(44f, 2.5f);
        floor.AddComponent<FloorArea>().Clamp = new Vector2(-18f, 18f);
        new GameObject("WasdController").AddComponent<WasdController>().FloorTapZones = new[] { floor };

        FollowingCamera camera = Find<FollowingCamera>();
        if (camera != null)
        {
            camera.transform.position = new Vector3(0f, 0f, -500f);
            camera.DragDropEnabled = true;
            camera.ComebackSpeed = 1f;
            camera.LeftBorder = SceneData.Border("CameraLeftBorder", -20f, 0f);
            camera.RightBorder = SceneData.Border("CameraRightBorder", 20f, 0f);
            camera.TopBorder = SceneData.Border("CameraTopBorder", 0f, 6f);
            camera.BottomBorder = SceneData.Border("CameraBottomBorder", 0f, -6f);
            camera.ToughLeftBorder = SceneData.Border("CameraToughLeftBorder", -22f, 0f);
            camera.ToughRightBorder = SceneData.Border("CameraToughRightBorder", 22f, 0f);
            camera.ToughTopBorder = SceneData.Border("CameraToughTopBorder", 0f, 8f);
            camera.ToughBottomBorder = SceneData.Border("CameraToughBottomBorder", 0f, -8f);
            camera.LevelBorders = new Vector4(-22f, -8f, 22f, 8f);
        }

        CS_FirstSpeak speak = Find<CS_FirstSpeak>();
        if (speak == null)
        {
            speak = new GameObject("CS_FirstSpeak").AddComponent<CS_FirstSpeak>();
        }
        if (speak.FirstSpeakClickBubble == null)
        {
            speak.FirstSpeakClickBubble = new GameObject("FirstSpeakClickBubble").AddComponent<ClickBubble>();
        }
        ClickBubble click = speak.FirstSpeakClickBubble;
        click.transform.position = new Vector3(-3.77f, 0.5f, -1f);
        click.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
        click.AnyDistance = true;
        SceneData.OnClick(click).AddListener(speak.Play);
    }

    private static T Find<T>() where T : Component
    {
        foreach (GameObject go in Simulation.AllObjects())
        {
            T component = go.GetComponent<T>();
            if (component != null)
            {
                return component;
            }
        }
        return null;
    }

    /// <summary>
    /// Pip's sprite animator with the clips its states play: Idle (loop), Walk (loop, every frame
    /// an event carrying WalkStep, eventInt 1 on the two stride ends), Turn (once) and the random
    /// idles (once).
    /// </summary>
    private static tk2dSpriteAnimator PipAnimator(Transform pip)
    {
        var clips = new System.Collections.Generic.List<tk2dSpriteAnimationClip>();
        clips.Add(SceneData.Clip("Idle", 8, 24f, tk2dSpriteAnimationClip.WrapMode.Loop));
        tk2dSpriteAnimationClip walk = SceneData.Clip("Walk", 12, 24f, tk2dSpriteAnimationClip.WrapMode.Loop);
        for (int i = 0; i < walk.frames.Length; i++)
        {
            walk.frames[i].triggerEvent = true;
            walk.frames[i].eventFloat = WalkStep;
            walk.frames[i].eventInt = i % 6 == 0 ? 1 : 0;
        }
        clips.Add(walk);
        clips.Add(SceneData.Clip("Turn", 6, 24f, tk2dSpriteAnimationClip.WrapMode.Once));
        foreach (string idle in new[] { "na_Fly", "na_Jump", "na_Meditation", "na_Sleep", "na_Tongue", "na_Turnaround", "na_Zev" })
        {
            clips.Add(SceneData.Clip(idle, 24, 24f, tk2dSpriteAnimationClip.WrapMode.Once));
        }
        return SceneData.Animator(pip.gameObject, "SpriteAnimator", clips.ToArray());
    }
}
