/*
 * Resolves the amulet ending in location 8, choosing the path by Pip's spike count. With any
 * spikes, Pip walks to x 69, a portal opens and takes Pip, and location2_2 loads after a
 * half-second fade, without the common end. With zero spikes, Pip walks further, the aura moves
 * aside and the amulet animation plays. The inventory then opens so its amulet icon can cross-fade
 * to the lit version, and it closes before the common end.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class CS_loc8_GetAmulet : CutsceneBase
{
    #region Public variables
    [Header("Local elements")]
    public MultiObjectAnimation Misc;
    public MultiObjectAnimation Aura;
    public MultiObjectAnimation Portal;

    public ClickBubble FinishCB;
    public ClickBubble AuralabCB;

    #endregion

    #region Public functions
    [ContextMenu("Play")]
    override public void Play()
    {
        StartCoroutine(Cutscene());
    }

    #endregion

    // Корутина кат-сцены
    IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin());
        AuralabCB.Disable();
        // In the location 7 scenes shown, each kill adds one spike and giving the energon clears
        // them all; any nonzero count here takes the portal path.
        if (Pip.Instance.SpikesCount != 0)
        {
            yield return MovePip(69f, Directions.RIGHT);
            SoundManager.Instance.PlaySound("l08d_sound_33");
            FollowingCamera.Instance.CameraAct = CameraAction.CutScene;
            FollowingCamera.Instance.MoveTo(75.2f, -27.5f, 1.1f, 3f, Ease.OutBack, false);
            yield return Aura.PlayAdditional("bubblehorns", null, true);
            SoundManager.Instance.PlaySound("l08d_sound_27");
            yield return Portal.Play("portalshow");
            yield return new WaitForSeconds(1);
            yield return Portal.Play("piphell", null, null, () =>
            {
                Pip.Instance.isActive = false;
                SoundManager.Instance.PlaySound("l08d_sound_34");
            });
            // The scene load runs in the fade's completion callback.
            UIManagerNew.Instance.MakeFade(true, 0.5f, () =>
            {
                Globals.Instance.LoadScene("location2_2");
            });
        }
        else
        {
            yield return MovePip(73.1f, Directions.RIGHT);
            Aura.Disable(false, true, false);
            Aura.PlayAdditional("idleup", null, false);
            Aura.PlayAdditional("idledown", null, false);
            // Both aura overlays run while the aura slides to x 79.5 over one second.
            yield return Aura.transform.DOLocalMoveX(79.5f, 1).WaitForCompletion();
            yield return Misc.Play("amulet", null, null, () =>
            {
                Pip.Instance.isActive = false;
                SoundManager.Instance.PlaySound("l08d_sound_19");
                Aura.GetSprite("ray").transform.DOLocalMoveY(20, 15f).SetEase(Ease.Linear);
                SoundManager.Instance.PlaySound("l08d_sound_26.1");
            });

            yield return new WaitForSeconds(2.5f);

            yield return Misc.Play("jump");
            yield return Misc.Play("idle");
            Misc.Play("loop");

            FinishCB.Enabled = true;
            InventoryController.Instance.Open(() => { RemoveMark("open"); });
            yield return StartCoroutine(WaitForAllMarks());

            yield return new WaitForSeconds(1);

            // Amulet1 fades out while Amulet1on is shown from zero alpha and faded to full, after
            // which Amulet1 is turned off.
            InventoryController.Instance.Amulet1.DOFade(0, 0.5f);
            InventoryController.Instance.Amulet1on.gameObject.SetActive(true);
            InventoryController.Instance.Amulet1on.color = new Color(1,1,1,0);
            yield return InventoryController.Instance.Amulet1on.DOFade(1, 1);
            InventoryController.Instance.Amulet1.gameObject.SetActive(false);

            yield return new WaitForSeconds(2);

            AddMark("close");
            InventoryController.Instance.Close(()=>{
                RemoveMark("close");
            });
            yield return StartCoroutine(CommonCutsceneEnd());
        };
    }

}
