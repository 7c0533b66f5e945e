/*
 * Plays the plechi animation at Pip's position. The camera centres one unit above Pip, and any
 * running command is cut short by sending Pip to its own x, followed by a 1 s wait. The animation
 * is placed on Pip, mirrored to match it and waited on with Pip inactive, then hidden 0.1 s after
 * control returns.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class CS_loc7_EatBugeye1 : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Take;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin(Pip.Instance.transform.position.x, Pip.Instance.transform.position.y + 1, Ease.InOutQuad, 2f, 1f));

        if (Pip.Instance.CurrentCommand != null)
        {
            Pip.Instance.MoveToPoint(Pip.Instance.transform.localPosition.x);
            yield return new WaitForSeconds(1f);
        }

        Pip.Instance.isActive = false;

        Take.Play("plechi");
        Take.CurrentAnimation.transform.localPosition = Pip.Instance.transform.localPosition;
        Take.CurrentAnimation.Sprite.FlipX = Pip.Instance.SpriteAnimator.Sprite.FlipX;
        // The horizontal offset scales with Pip's x scale, so a mirrored Pip with scale.x -1
        // shifts the animation 3.13 to the left instead of the right. The animation also moves 2.2
        // up and -2 on z.
        Take.CurrentAnimation.transform.Translate(3.13f * Pip.Instance.SpriteAnimator.Sprite.scale.x, 2.2f, -2);
        yield return StartCoroutine(Take.WaitForAnimationCompleted());

        Pip.Instance.isActive = true;
        yield return new WaitForSeconds(0.1f);
        Take.ActivateAnimation("plechi", false);

        yield return StartCoroutine(CommonCutsceneEnd());
    }
}
