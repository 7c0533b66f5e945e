using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Location1's first talk as its scene file holds it: the cutscene with its two click bubbles, and
/// the animations it plays added to the dragon and the egg of the dragon's birth (one tk2d animator
/// per named animation, each with its clip). The clips' frames are blank art; their counts, rates,
/// wrap modes and event frames are what the cutscene waits on. Call it after the birth's data.
/// </summary>
public static class Location1Cutscenes
{
    /// <summary>Frames of a once-played clip, at the rate every clip here uses.</summary>
    public const int Frames = 12;
    public const float Fps = 24f;

    public static void Build(GameObject enter)
    {
        CS_DragonBirth birth = enter.GetComponent<Enter_Location1>().Cutscene_DragonBirth;
        MultiObjectAnimation dragon = birth.Dragon;
        MultiObjectAnimation egg = birth.PipEgg;
        dragon.Animators = Add(dragon.Animators, Animators(dragon.gameObject, new[] { "DragonIdle2", "DragonSpeak1", "DragonRoar" }));
        dragon.AddAnimators = Add(dragon.AddAnimators, Animators(dragon.gameObject, new[] { "Bubble1" }));
        egg.Animators = Add(egg.Animators, Animators(egg.gameObject, new[] { "EggIdle", "EggIdle2", "EggSpeak", "EggSmile" }));
        egg.AddAnimators = Add(egg.AddAnimators, Animators(egg.gameObject, new[] { "EggDestroy" }));

        var speak = new GameObject("CS_FirstSpeak").AddComponent<CS_FirstSpeak>();
        speak.transform.SetParent(enter.transform);
        speak.Dragon = dragon;
        speak.Egg = egg;
        speak.FirstSpeakClickBubble = new GameObject("FirstSpeakClickBubble").AddComponent<ClickBubble>();
        speak.EggRoarClickBubble = new GameObject("EggRoarClickBubble").AddComponent<ClickBubble>();
    }

    public static tk2dSpriteAnimator[] Add(tk2dSpriteAnimator[] first, tk2dSpriteAnimator[] more)
    {
        var all = new List<tk2dSpriteAnimator>();
        if (first != null)
        {
            all.AddRange(first);
        }
        all.AddRange(more);
        return all.ToArray();
    }

    private static tk2dSpriteAnimator[] Animators(GameObject holder, string[] names)
    {
        var animators = new List<tk2dSpriteAnimator>();
        foreach (string clipName in names)
        {
            tk2dSpriteAnimator animator = SceneData.Animator(holder, clipName, Clip(clipName));
            animator.gameObject.SetActive(false);
            animators.Add(animator);
        }
        return animators.ToArray();
    }

    /// <summary>
    /// The egg's idles loop; the others play once (the talk waits for DragonIdle2 to end). A talk has two sound events (eventInt 0 and 1) on frames
    /// 2 and 8.
    /// </summary>
    private static tk2dSpriteAnimationClip Clip(string clipName)
    {
        tk2dSpriteAnimationClip clip = SceneData.Clip(clipName, Frames, Fps, clipName.StartsWith("EggIdle") ? tk2dSpriteAnimationClip.WrapMode.Loop : tk2dSpriteAnimationClip.WrapMode.Once);
        for (int i = 0; i < Frames; i++)
        {
            clip.frames[i].spriteId = i;
        }
        if (clipName.Contains("Speak"))
        {
            clip.frames[2].triggerEvent = true;
            clip.frames[8].triggerEvent = true;
            clip.frames[8].eventInt = 1;
        }
        return clip;
    }
}
