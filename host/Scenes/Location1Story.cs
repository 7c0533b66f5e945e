using UnityEngine;

/// <summary>
/// Location1's story from the hatching to Pip's release, as its scene file holds it: the egg's
/// three click zones (under the birth's ActionPipEgg, which the birth shows) wired to CS_Egg1-3,
/// the dragon's talk bubble that CS_Egg3 enables, the egg's roar bubble wired to
/// CS_RoarAndRelease, the walking help with its mouse tutorial, and the clips these cutscenes play
/// on the dragon and the egg (blank art; a trigger frame where the code waits on one, a fly-out
/// long enough for the release to wait on its end). Call it after Location1Cutscenes.Build;
/// LocationInput places and wires the talk bubble. The later talk (CS_SpeakFirstAfter, its bubble
/// over the talk bubble, wired to it) and CS_PrickHand (the talk's camera only) are in the scene,
/// unstarted: nothing enables that bubble but the later talk itself, and nothing names the other.
/// </summary>
public static class Location1Story
{
    /// <summary>Where the egg stands (its click zones, and the roar bubble above it).</summary>
    public static readonly Vector3 EggPlace = new Vector3(-5.2f, 0.3f, -1f);
    public static readonly Vector3 RoarBubblePlace = new Vector3(-5.2f, 2.2f, -1f);

    public static void Build(GameObject enter)
    {
        CS_DragonBirth birth = enter.GetComponent<Enter_Location1>().Cutscene_DragonBirth;
        MultiObjectAnimation dragon = birth.Dragon;
        MultiObjectAnimation egg = birth.PipEgg;
        dragon.Animators = Location1Cutscenes.Add(dragon.Animators, new[]
        {
            LocationScenes.Clip(dragon, "DragonTonque", 15, tk2dSpriteAnimationClip.WrapMode.Once, -1),
            LocationScenes.Clip(dragon, "DragonRelease", 30, tk2dSpriteAnimationClip.WrapMode.Once, -1),
            LocationScenes.Clip(dragon, "DragonIdle3", 30, tk2dSpriteAnimationClip.WrapMode.Loop, -1),
            LocationScenes.Clip(dragon, "DragonFlyOut", 150, tk2dSpriteAnimationClip.WrapMode.Once, -1)
        });
        dragon.AddAnimators = Location1Cutscenes.Add(dragon.AddAnimators, new[] { LocationScenes.Clip(dragon, "Bubble2", 30, tk2dSpriteAnimationClip.WrapMode.Once, -1) });
        egg.Animators = Location1Cutscenes.Add(egg.Animators, new[]
        {
            LocationScenes.Clip(egg, "EggTouch1", 15, tk2dSpriteAnimationClip.WrapMode.Once, -1),
            LocationScenes.Clip(egg, "EggTouch2", 15, tk2dSpriteAnimationClip.WrapMode.Once, -1),
            LocationScenes.Clip(egg, "EggTouch3", 15, tk2dSpriteAnimationClip.WrapMode.Once, -1),
            LocationScenes.Clip(egg, "EggRoar", 30, tk2dSpriteAnimationClip.WrapMode.Once, 15),
            LocationScenes.Clip(egg, "EggRelease", 30, tk2dSpriteAnimationClip.WrapMode.Once, -1)
        });
        egg.AddAnimators = Location1Cutscenes.Add(egg.AddAnimators, new[] { LocationScenes.Clip(egg, "PipBye", 30, tk2dSpriteAnimationClip.WrapMode.Once, -1) });

        CS_FirstSpeak speak = enter.GetComponentInChildren<CS_FirstSpeak>();
        birth.ActionPipEgg = SceneData.Child(birth.gameObject, "ActionPipEgg");
        GameObject first = ClickZone(birth.ActionPipEgg, "ClickZoneFirst");
        GameObject second = ClickZone(birth.ActionPipEgg, "ClickZoneSecond");
        GameObject third = ClickZone(birth.ActionPipEgg, "ClickZoneThird");
        second.SetActive(false);
        third.SetActive(false);
        birth.ActionPipEgg.SetActive(false);

        var egg1 = SceneData.Child(enter, "CS_Egg1").AddComponent<CS_Egg1>();
        egg1.Egg = egg;
        egg1.ClickZoneFirst = first;
        egg1.ClickZoneSecond = second;
        SceneData.OnClick(first.GetComponent<ClickArea>()).AddListener(egg1.Play);
        var egg2 = SceneData.Child(enter, "CS_Egg2").AddComponent<CS_Egg2>();
        egg2.Egg = egg;
        egg2.ClickZoneSecond = second;
        egg2.ClickZoneThird = third;
        SceneData.OnClick(second.GetComponent<ClickArea>()).AddListener(egg2.Play);
        var egg3 = SceneData.Child(enter, "CS_Egg3").AddComponent<CS_Egg3>();
        egg3.Egg = egg;
        egg3.Dragon = dragon;
        egg3.ClickZoneThird = third;
        egg3.BubbleSpeakWithDragon = speak.FirstSpeakClickBubble;
        SceneData.OnClick(third.GetComponent<ClickArea>()).AddListener(egg3.Play);

        var release = SceneData.Child(enter, "CS_RoarAndRelease").AddComponent<CS_RoarAndRelease>();
        release.Dragon = dragon;
        release.Egg = egg;
        release.EggRoarClickBubble = speak.EggRoarClickBubble;
        release.HelpWalk = HelpWalk(enter);
        ClickBubble roar = speak.EggRoarClickBubble;
        roar.transform.position = RoarBubblePlace;
        roar.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
        roar.AnyDistance = true;
        SceneData.OnClick(roar).AddListener(release.Play);

        var speakAfter = SceneData.Child(enter, "CS_SpeakFirstAfter").AddComponent<CS_SpeakFirstAfter>();
        speakAfter.Egg = egg;
        speakAfter.Dragon = dragon;
        speakAfter.FirstSpeakClickBubble = speak.FirstSpeakClickBubble;
        speakAfter.EggRoarClickBubble = roar;
        speakAfter.FirstSpeakAfterClickBubble = Location2Play.Bubble(speakAfter.gameObject, "FirstSpeakAfterClickBubble", new Vector3(-3.77f, 0.5f, -1f));
        release.FirstSpeakAfterClickBubble = speakAfter.FirstSpeakAfterClickBubble;
        SceneData.OnClick(speakAfter.FirstSpeakAfterClickBubble).AddListener(speakAfter.Play);
        SceneData.Child(enter, "CS_PrickHand").AddComponent<CS_PrickHand>();
    }

    /// <summary>A tap zone on the egg, its collider over the floor.</summary>
    private static GameObject ClickZone(GameObject parent, string name)
    {
        GameObject zone = SceneData.Child(parent, name);
        zone.transform.position = EggPlace;
        zone.AddComponent<BoxCollider2D>().size = new Vector2(1.2f, 2f);
        zone.AddComponent<ClickArea>();
        return zone;
    }

    /// <summary>
    /// The walking help, hidden until the release shows it, and the mouse tutorial it starts once
    /// Pip walks out (its "touch" clip moves the camera on events 0 to 3).
    /// </summary>
    private static HelpWalkController HelpWalk(GameObject enter)
    {
        var help = SceneData.Child(enter, "HelpWalk").AddComponent<HelpWalkController>();
        help.WalkMobile = (tk2dSpriteAnimator)SceneFiller.AddWithRequired(SceneData.Child(help.gameObject, "WalkMobile"), typeof(tk2dSpriteAnimator));
        help.WalkMobile.gameObject.SetActive(false);
        help.Hand = (tk2dSpriteAnimator)SceneFiller.AddWithRequired(SceneData.Child(help.gameObject, "Hand"), typeof(tk2dSpriteAnimator));
        help.Hand.gameObject.SetActive(false);
        help.MouseTutor = SceneData.Child(help.gameObject, "MouseTutor").AddComponent<CS_loc1_MouseTutorial>();
        help.MouseTutor.Tutor = SceneData.Child(help.MouseTutor.gameObject, "Tutor").AddComponent<MultiObjectAnimation>();
        tk2dSpriteAnimator touch = LocationScenes.Clip(help.MouseTutor.Tutor, "touch", 120, tk2dSpriteAnimationClip.WrapMode.Once, -1);
        for (int i = 0; i < 4; i++)
        {
            tk2dSpriteAnimationFrame frame = touch.DefaultClip.frames[15 + 30 * i];
            frame.triggerEvent = true;
            frame.eventInt = i;
        }
        help.MouseTutor.Tutor.AddAnimators = new[] { touch };
        return help;
    }
}
