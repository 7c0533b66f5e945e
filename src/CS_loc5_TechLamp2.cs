/*
 * Plugs in the second tech lamp: it waits on the elevator's "techlamp2" animation, which slides
 * that object down. It then removes the LampTech item and shows the "tech" sprite in both
 * LampsPhiz and LampsAstral before ending the cutscene and saving.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CS_loc5_TechLamp2 : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Elevator;
    public ClickBubble TechLamp2ClickBubble;
    public MultiObjectAnimation LampsPhiz;
    public MultiObjectAnimation LampsAstral;


    public override void Play()
    {
        StartCoroutine(Cutscene());
    }


    IEnumerator Cutscene()
    {

        // Not yielded, so the bubble is disabled and the animation starts while the camera is
        // still moving.
        StartCoroutine(CommonCutsceneBegin(9f, 0.45f, Ease.InOutQuad, 1.4f, 2f));

        TechLamp2ClickBubble.Enabled = false;

        yield return Elevator.PlayAdditional("techlamp2", null, true, () =>
        {
            Pip.Instance.isActive = false;

            SoundManager.Instance.PlaySound("l08d_sound_09", 1f);

            // DOTween moves the "techlamp2" additional to local y -1.04 over 0.5 s, running
            // alongside the animation.
            Elevator.GetAdditional("techlamp2").transform.DOLocalMoveY(-1.04f, 0.5f, false);
        });

        InventoryController.Instance.Remove(InventoryController.InventoryItem.ItemTypes.LampTech);

        LampsPhiz.ActivateSprite("tech", true);
        LampsAstral.ActivateSprite("tech", true);

        Pip.Instance.isActive = true;

        yield return new WaitForSeconds(1f);

        yield return StartCoroutine(CommonCutsceneEnd());

        SaveManager.Instance.Save();

    }

}
