/*
 * Has Pip take the drum from Choo3. After the camera move, the get-drum bubble is disabled, the
 * install-drum bubble is enabled and "getdrum" plays. On completion, Pip is reactivated and the
 * drum is added to the inventory, then the camera returns to its crop and slot 0 is saved.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CS_loc5_GetDrum : CutsceneBase {

    
    [Header("Local elements")]
    public MultiObjectAnimation Choo3;
    public ClickBubble GetDrumClickBubble;
    public ClickBubble InstallDrumClickBubble;


    public override void Play() {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene() {
        yield return StartCoroutine(CommonCutsceneBegin(-23f, 4.0f, Ease.InOutQuad, 1.0f, 1.5f));
        GetDrumClickBubble.Enabled = false;
        InstallDrumClickBubble.Enabled = true;
        // The last delegate hides the drum piece, starts the pickup sound after 0.25 seconds and
        // deactivates Pip. Pip stays inactive until the animation completes below.
        Choo3.Play("getdrum", null, null, delegate {
            Choo3.ActivateAdditional("drum", false);
            SoundManager.Instance.PlaySoundWithDelay("l05_s07_Pip_takes_the_drum", 0.25f);
            Pip.Instance.isActive = false;
        });
        // The two trigger waits follow the order of triggers in "getdrum": the first hides branch3
        // and the second shows branch4.
        yield return StartCoroutine(Choo3.WaitForAnimationTrigger());
        Choo3.ActivateSprite("branch3", false);
        yield return StartCoroutine(Choo3.WaitForAnimationTrigger());
        Choo3.ActivateSprite("branch4", true);
        yield return StartCoroutine(Choo3.WaitForAnimationCompleted());
        Pip.Instance.isActive = true;
        Choo3.ActivateAnimation("getdrum", false);
        InventoryController.Instance.Add(InventoryController.InventoryItem.ItemTypes.Drum, true);
        yield return FollowingCamera.Instance.MoveToCrop(0.5f, Ease.InOutQuad);
        yield return StartCoroutine(CommonCutsceneEnd());
        SaveManager.Instance.Save(0, true);
    }
}
