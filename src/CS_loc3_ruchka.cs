/*
 * Runs the handle pickup cutscene. It enables only the box activation bubble, hides Eye1's "dead"
 * sprite and plays "getruchka". Eye1 then shows "dead2", and the Ruchka item is added to the
 * inventory. The cutscene ends only after the inventory callback has cleared the "ruchka" mark.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class CS_loc3_ruchka : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Eye1;


    public ClickBubble GetRuchkaClickBubble;
    public ClickBubble QuestBoxClickBubble;
    public ClickBubble ActivateBoxClickBubble;

    [ContextMenu("Play")]
    private void Test()
    {
        MoveToPlay();
    }

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin(-5.1f, 0f, Ease.InOutQuad, 2f, 1.5f));

        Pip.Instance.isActive = false;

        GetRuchkaClickBubble.Enabled = false;
        QuestBoxClickBubble.Enabled = false;
        ActivateBoxClickBubble.Enabled = true;
        Eye1.ActivateSprite("dead", false);
        
        SoundManager.Instance.PlaySoundWithDelay("l03_s06_sound_01", 0.7f);
        SoundManager.Instance.PlaySoundWithDelay("l03_s06_sound_02", 1.9f);
        
        Eye1.Play("getruchka");
        
        yield return StartCoroutine(Eye1.WaitForAnimationCompleted());
        
        Pip.Instance.isActive = true;
        yield return new WaitForSeconds(0.1f);
        
        // The animation is swapped for the "dead2" sprite 0.1 s after Pip is re-enabled.
        Eye1.ActivateAnimation("getruchka", false);
        Eye1.ActivateSprite("dead2");
        
        // The mark is added before Add is called, so WaitForAllMarks below waits until the
        // inventory callback removes it.
        AddMark("ruchka");
        InventoryController.Instance.Add(InventoryController.InventoryItem.ItemTypes.Ruchka, true, () =>
        {
            RemoveMark("ruchka");
        });
        
        yield return StartCoroutine(WaitForAllMarks());
        yield return StartCoroutine(CommonCutsceneEnd());
    }
}
