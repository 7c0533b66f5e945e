/*
 * Plugs in the first tech lamp. It swaps the TechLamp1 bubble for the TechLamp2 bubble and waits
 * on the elevator's "techlamp1" animation while Pip is inactive. It then sets the "lamp1" scene
 * state, pauses 1 s, ends the cutscene and saves.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CS_loc5_TechLamp1 : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Elevator;
    public ClickBubble TechLamp1ClickBubble;
    public ClickBubble TechLamp2ClickBubble;


    [ContextMenu("Play")]
    public override void Play()
    {
        StartCoroutine(Cutscene());
    }


    IEnumerator Cutscene()
    {

        // Not yielded, so the bubble swap and the animation start while the camera is still
        // moving.
        StartCoroutine(CommonCutsceneBegin(9f, 0.45f, Ease.InOutQuad, 1.4f, 2f));

        TechLamp1ClickBubble.Enabled = false;
        TechLamp2ClickBubble.Enabled = true;

        yield return Elevator.PlayAdditional("techlamp1", null, true, () =>
        {
            Pip.Instance.isActive = false;

            SoundManager.Instance.PlaySound("l08d_sound_08", 1f);
        });

        Pip.Instance.isActive = true;

        SceneEventsManager.Instance.SetState("lamp1", true);

        yield return new WaitForSeconds(1f);

        yield return StartCoroutine(CommonCutsceneEnd());

        SaveManager.Instance.Save();
    }
}
