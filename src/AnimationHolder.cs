/*
 * Stores one tk2dSpriteAnimation reference in a ScriptableObject asset.
 */
using UnityEngine;

public class AnimationHolder : ScriptableObject
{
    public tk2dSpriteAnimation AnimationLink;
}
