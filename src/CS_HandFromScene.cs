/*
 * Chooses between two endings by Pip.Instance.SpikesCount. With spikes left, the hand pricks the
 * character and the cutscene ends normally. With none, the hand carries the character away and a
 * fade loads "location2".
 */
using System.Collections;
using UnityEngine;

public class CS_HandFromScene : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Hand;
    public ClickBubble ToPlantClickBubble;
    public ClickBubble HandFromSceneClickBubble;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin(8, 0, DG.Tweening.Ease.InOutQuad, 1.91f, 1.5f, null, true));

        // A nonzero count takes the prick branch. The ToPlant bubble is enabled and the hand
        // bubble's Threshold is set to 0 only while that bubble was still off.
        if (Pip.Instance.SpikesCount != 0)
        {
            if(!ToPlantClickBubble.Enabled)
            {
                ToPlantClickBubble.Enabled = true;
                HandFromSceneClickBubble.Threshold = 0;
            }
            // Control is off only for the length of HandPrick and comes back 0.1 s before the hand
            // returns to idle.
            Pip.Instance.isActive = false;
            Hand.Play("HandPrick");
            SoundManager.Instance.PlaySoundWithDelay("vargan_fast", 0.7f);
            yield return StartCoroutine(Hand.WaitForAnimationCompleted());
            Pip.Instance.isActive = true;
            yield return new WaitForSeconds(0.1f);
            Hand.Play("HandIdle");

            yield return StartCoroutine(CommonCutsceneEnd());
        }
        else
        {
            // This branch calls no CommonCutsceneEnd and does not turn control back on; the fade's
            // completion callback loads the next scene.
            Pip.Instance.isActive = false;
            Hand.Play("HandFromScene");
            SoundManager.Instance.PlaySoundWithDelay("swish4", 0.5f);
            yield return StartCoroutine(Hand.WaitForAnimationCompleted());
            UIManagerNew.Instance.MakeFade(true, 0.5f, () =>
            {
                Globals.Instance.LoadScene("location2");
            });
        }
    }
}
