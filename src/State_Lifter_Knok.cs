/*
 * Flickers the glow sprite with a DOTween sequence: off, on, a 0.6 s pause, then off, on, off,
 * each fade 0.075 s, about 0.975 s in all. It then plays the knok clip, whose events flash the
 * glow and whose end returns to idle.
 */
using UnityEngine;
using DG.Tweening;

public class State_Lifter_Knok : StateMachineBehaviour
{
    public SO_loc5_LefterSM Ctrl;
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        var glowSpr = Ctrl.Lifter.GetSprite("glow");
        SoundManager.Instance.PlaySound("lifter", "l05_cave_s06_lamp_1");

        const float flickTime = 0.075f;

        var flickGlowSeq = DOTween.Sequence();
        flickGlowSeq.Append(Helpers.DoFade(glowSpr, 0f, flickTime));
        flickGlowSeq.Append(Helpers.DoFade(glowSpr, 1f, flickTime));
        flickGlowSeq.AppendInterval(0.6f);
        flickGlowSeq.Append(Helpers.DoFade(glowSpr, 0f, flickTime));
        flickGlowSeq.Append(Helpers.DoFade(glowSpr, 1f, flickTime));
        flickGlowSeq.Append(Helpers.DoFade(glowSpr, 0f, flickTime));

        flickGlowSeq.AppendCallback(() => {
            Ctrl.Lifter.Play("knok", () =>
            {
                animator.Play(Ctrl.StateIdle);
            }, x=> {
                // An event with eventInt 1 leaves the glow at 0.75 alpha; any other event flashes
                // and ends with the glow off.
                if (x.eventInt == 1)
                {
                    Flash(glowSpr, flickTime, false);
                }
                else
                {
                    Flash(glowSpr, flickTime, true);
                }
            });
        });
        flickGlowSeq.Play();
    }
    /// <summary>
    /// Fades the glow to 0 and then to 0.75, with an optional fade back to 0, each step taking
    /// flickTime. At 0.075 s this lasts 0.15 s, or 0.225 s with finishOff.
    /// </summary>
    private void Flash(tk2dSprite glowSprite, float flickTime, bool finishOff)
    {
         var sequence = DOTween.Sequence();
         sequence.Append(Helpers.DoFade(glowSprite, 0f, flickTime))
                 .Append(Helpers.DoFade(glowSprite, 0.75f, flickTime));
         if (finishOff)
             sequence.Append(Helpers.DoFade(glowSprite, 0f, flickTime));
         sequence.Play();
    }
}
