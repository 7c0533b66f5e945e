/*
 * Holds the active object's lists of sprites, animators, objects, click targets and colliders for
 * other code to read through the static Instance, which is set in Awake. OnDisable nulls each
 * entry of seven of the arrays, keeping their lengths, and then clears Instance.
 */
using UnityEngine;

/// <summary>
/// Simple save observer for active object.
/// </summary>
public class SaveObserver : MonoBehaviour
{
    public static SaveObserver Instance;
    public tk2dSprite[] Sprites;
    public tk2dSpriteAnimator[] Animators;
    public GameObject[] SimpleObjects;
    public MultiObjectAnimation[] MultiAnimations;
    public ClickArea[] ClickAreas;
    public ClickBubble[] ClickBubbles;
    public Collider[] SimpleColliders;
    public MultiObjectAnimation[] WorldMultiAnimations;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Entries are set to null rather than the arrays being replaced, so any code that keeps a
    /// reference to an array sees it emptied.
    /// </summary>
    private void OnDisable()
    {
        for (int i = 0; i < Sprites.Length; ++i)
        {
            Sprites[i] = null;
        }

        for (int i = 0; i < Animators.Length; ++i)
        {
            Animators[i] = null;
        }

        for (int i = 0; i < SimpleObjects.Length; ++i)
        {
            SimpleObjects[i] = null;
        }

        for (int i = 0; i < MultiAnimations.Length; ++i)
        {
            MultiAnimations[i] = null;
        }

        for (int i = 0; i < ClickAreas.Length; ++i)
        {
            ClickAreas[i] = null;
        }

        for (int i = 0; i < ClickBubbles.Length; ++i)
        {
            ClickBubbles[i] = null;
        }

        for (int i = 0; i < SimpleColliders.Length; ++i)
        {
            SimpleColliders[i] = null;
        }

        Instance = null;
    }
}
