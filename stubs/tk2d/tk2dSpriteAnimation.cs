// Stand-in for 2D Toolkit's animation library (tk2dSpriteAnimation), its clips
// (tk2dSpriteAnimationClip) and frames (tk2dSpriteAnimationFrame). The host or a test builds
// them in code; defaults are 2D Toolkit's (a clip loops at 30 fps).
using System;
using UnityEngine;

public class tk2dSpriteAnimation : MonoBehaviour
{
    public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];

    /// <summary>Index of the first clip with that name, or -1.</summary>
    internal int GetClipIdByName(string clipName)
    {
        for (int i = 0; i < clips.Length; i++)
        {
            if (clips[i] != null && clips[i].name == clipName)
            {
                return i;
            }
        }
        return -1;
    }
}

[Serializable]
public class tk2dSpriteAnimationClip
{
    public enum WrapMode
    {
        Loop,
        Once
    }

    public string name;
    public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
    public float fps = 30f;
    public WrapMode wrapMode = WrapMode.Loop;

    public tk2dSpriteAnimationFrame GetFrame(int frame)
    {
        return frames[frame];
    }
}

[Serializable]
public class tk2dSpriteAnimationFrame
{
    public tk2dSpriteCollectionData spriteCollection;
    public int spriteId;
    public bool triggerEvent;
    public string eventInfo = "";
    public int eventInt;
    public float eventFloat;
}
