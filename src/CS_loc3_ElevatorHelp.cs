/*
 * Shows how to turn the elevator discs. It fades in the disc UI, then brings in a hand sprite and
 * a "pimp" marker. The same routine runs first for the big disc and then for the small one: show
 * the disc, play its first arrow, and turn the UI disc, the elevator disc and Center to -60° and
 * back over 1 s each. It then plays the second arrow and dims that disc again. The big disc's
 * steps must finish before the hand moves over to the small disc.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CS_loc3_ElevatorHelp : CutsceneBase
{
    public tk2dSprite DiskUI_b, DiskUI_s;
    public MultiObjectAnimation ElHelp;
    public Transform Center;

    public tk2dSprite DiskB, DiskS;
    public Transform EleDiskBig, EleDiskSmall;

    [ContextMenu("Play")]
    public override void Play()
    {
        StartCoroutine(Cutscene());
    }
    IEnumerator Cutscene()
    {
        yield return CommonCutsceneBegin();
        AstralController.Instance.EnableAstral = true;

        yield return new WaitForSeconds(1);

        DiskUI_b.gameObject.SetActive(true);
        DiskUI_s.gameObject.SetActive(true);
        Helpers.DoFade(DiskUI_b, 0, 0.4f, 0.15f);
        Helpers.DoFade(DiskUI_s, 0, 0.4f, 0.15f);
        yield return new WaitForSeconds(0.5f);

        // The hand's alpha is set to 0 straight after PlayAdditional, so it starts hidden. The
        // fade, drop and shrink all run for 0.7 s, and only the fade is awaited.
        var handSpr = ElHelp.GetAdditional("hand").Sprite;
        ElHelp.PlayAdditional("hand", null, false);
        handSpr.color = new Color(1, 1, 1, 0);
        handSpr.transform.DOLocalMoveY(-0.78f, 0.7f);
        Helpers.DoScale(handSpr, new Vector3(0.75f, 0.75f, 1), 0.7f).SetEase(Ease.InBack);
        yield return Helpers.DoFade(handSpr, 0, 1, 0.7f).WaitForCompletion();

        DiskB.gameObject.SetActive(true);
        Helpers.DoFade(DiskB, 0, 0.7f, 0.15f);
        Helpers.DoFade(DiskUI_b, 0, 0.7f, 0.15f);

        var pimp = ElHelp.GetAdditional("pimp").Sprite;
        ElHelp.PlayAdditional("pimp", null, false);
        // The scale is zeroed so the OutBack tween pops the marker up from nothing to full size.
        pimp.scale = Vector3.zero;
        yield return Helpers.DoScale(pimp, Vector3.one, 0.7f).SetEase(Ease.OutBack).WaitForCompletion();

        yield return new WaitForSeconds(0.5f);

        yield return ElHelp.PlayAdditional("arrow_b_1", null, false);
        // Each OnUpdate resets the hand sprite's world rotation to zero, so the hand stays upright
        // while the UI disc and Center turn. All three tweens last 1 s, so awaiting only Center
        // covers the others.
        DiskUI_b.transform.DOLocalRotate(new Vector3(0, 0, -60), 1).OnUpdate(() => { handSpr.transform.rotation = Quaternion.Euler(0, 0, 0); });
        EleDiskBig.DOLocalRotate(new Vector3(0, 0, -60), 1);
        yield return Center.DOLocalRotate(new Vector3(0, 0, -60), 1).OnUpdate(() => { handSpr.transform.rotation = Quaternion.Euler(0, 0, 0); }).WaitForCompletion();

        DiskUI_b.transform.DOLocalRotate(new Vector3(0, 0, 0), 1).OnUpdate(() => { handSpr.transform.rotation = Quaternion.Euler(0, 0, 0); });
        EleDiskBig.DOLocalRotate(new Vector3(0, 0, 0), 1);
        yield return Center.DOLocalRotate(new Vector3(0, 0, 0), 1).OnUpdate(() => { handSpr.transform.rotation = Quaternion.Euler(0, 0, 0); }).WaitForCompletion();

        ElHelp.ActivateAdditional("arrow_b_1", false);
        Helpers.DoScale(pimp, Vector3.zero, 0.5f).SetEase(Ease.InOutBack);
        yield return ElHelp.PlayAdditional("arrow_b_2");
        // The hand grows to scale 1. The callback passed in then shrinks it back to 0.75 over
        // another 0.5 s, giving a pulse while it travels to the small disc in 1 s.
        Helpers.DoScale(handSpr, Vector3.one, 0.5f, () => 
        { Helpers.DoScale(handSpr, new Vector3(0.75f, 0.75f, 1), 0.5f); });
        Helpers.DoFade(DiskB, 0.7f, 0, 0.5f);
        // The big disc UI drops back to 0.4, the dim level it started at. Below, the small disc UI
        // rises from 0.4 to 0.7 to mark it as the one in use.
        Helpers.DoFade(DiskUI_b, 0.7f, 0.4f, 0.15f);
        yield return handSpr.transform.DOLocalMove(new Vector3(2.844f, -1.15f, 2), 1).WaitForCompletion();
        DiskB.gameObject.SetActive(false);

        DiskS.gameObject.SetActive(true);
        Helpers.DoFade(DiskS, 0, 0.7f, 0.15f);
        Helpers.DoFade(DiskUI_s, 0.4f, 0.7f, 0.15f);
        yield return Helpers.DoScale(pimp, Vector3.one, 0.7f).SetEase(Ease.OutBack).WaitForCompletion();

        yield return ElHelp.PlayAdditional("arrow_s_1", null, false);
        DiskUI_s.transform.DOLocalRotate(new Vector3(0, 0, -60), 1).OnUpdate(() => { handSpr.transform.rotation = Quaternion.Euler(0, 0, 0); });
        EleDiskSmall.DOLocalRotate(new Vector3(0, 0, -60), 1);
        yield return Center.DOLocalRotate(new Vector3(0, 0, -60), 1).OnUpdate(() => { handSpr.transform.rotation = Quaternion.Euler(0, 0, 0); }).WaitForCompletion();

        DiskUI_s.transform.DOLocalRotate(new Vector3(0, 0, 0), 1).OnUpdate(() => { handSpr.transform.rotation = Quaternion.Euler(0, 0, 0); });
        EleDiskSmall.DOLocalRotate(new Vector3(0, 0, 0), 1);
        yield return Center.DOLocalRotate(new Vector3(0, 0, 0), 1).OnUpdate(() => { handSpr.transform.rotation = Quaternion.Euler(0, 0, 0); }).WaitForCompletion();

        ElHelp.ActivateAdditional("arrow_s_1", false);
        Helpers.DoScale(pimp, Vector3.zero, 0.5f).SetEase(Ease.InOutBack);
        yield return ElHelp.PlayAdditional("arrow_s_2");
        Helpers.DoScale(handSpr, new Vector3(1, 1, 1), 0.5f).SetEase(Ease.InBack);
        Helpers.DoFade(DiskS, 0.7f, 0, 0.15f);
        Helpers.DoFade(DiskUI_s, 0.7f, 0.4f, 0.15f);
        // The hand fades out over 0.5 s. Both disc UIs are left at 0.4 alpha and the small disc at
        // 0.
        yield return Helpers.DoFade(handSpr, 1, 0, 0.5f).WaitForCompletion();
        yield return new WaitForEndOfFrame();
        yield return StartCoroutine(CommonCutsceneEnd());
    }
}
