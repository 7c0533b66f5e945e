/*
 * Runs the elevator take-off. It saves first, then sets the "pink" state and switches two shader
 * slots. It tints all elevator sprites and fades that tint down in two tweens, triggers astral,
 * and waits for astral to close. Only after that does it hide the lamps and show the fly-up click
 * area.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CS_loc3_elevatorFlyOut : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Elevator;
    public SpriteRenderer[] Lamps;
    public tk2dSprite[] ElevatorSprites;
    public AnimationCurve LightAnim;
    public ClickArea FlyupElevatorClickArea;

    [ContextMenu("Play")]
    public override void Play()
    {
        StartCoroutine(Cutscene());
    }
    IEnumerator Cutscene()
    {
        SaveManager.Instance.Save(0);
        yield return StartCoroutine(CommonCutsceneBegin(2.75f, -0.75f, easeType: Ease.InOutQuad));

        SceneEventsManager.Instance.SetState("pink", true);

        ShaderSwitcher.Instance.Switch(1, "liftastral");
        ShaderSwitcher.Instance.Switch(2, "liftphys");

        // Each sprite starts pink (1, 0.5, 1, 1).
        for (int i=0;i<ElevatorSprites.Length;i++)
        {
            ElevatorSprites[i].color = new Color(1, 0.5f, 1, 1);
        }

        yield return new WaitForSeconds(1);

        // This tween takes red from 1 to 0 over 1.5 s with green held at 0.5, so halfway the
        // colour is (0.5, 0.5, 1, 1). The 2.5 s wait outlasts it.
        var light = 1f;
        DOTween.To(() => light, x => light = x, 0, 1.5f).OnUpdate(() =>
        {
            for (int i = 0; i < ElevatorSprites.Length; i++)
            {
                ElevatorSprites[i].color = new Color(light, 0.5f, 1, 1);
            }
        }).SetEase(Ease.Linear);

        yield return new WaitForSeconds(2.5f);

        Elevator.PlayAdditional("btnstartapp", null, false);

        var light2 = 0.5f;
        // Here red is held at 0 while green goes from 0.5 to 0 over 2 s along LightAnim, ending at
        // pure blue (0, 0, 1, 1).
        DOTween.To(() => light2, x => light2 = x, 0, 2).OnUpdate(() =>
        {
            for (int i = 0; i < ElevatorSprites.Length; i++)
            {
                ElevatorSprites[i].color = new Color(0, light2, 1, 1);
            }
        }).SetEase(LightAnim);

        yield return new WaitForSeconds(3);

        AbilityManager.Instance.UseAstral();

        // Polled every frame; if astral never reaches Closed, the cutscene never ends.
        while (AstralController.Instance.State != AstralController.States.Closed)
        {
            yield return new WaitForEndOfFrame();
        }

        // The lamps and click area change only once the loop above sees astral Closed.
        for (int i = 0; i < Lamps.Length; i++)
            Lamps[i].gameObject.SetActive(false);
        FlyupElevatorClickArea.gameObject.SetActive(true);
        
        yield return StartCoroutine(CommonCutsceneEnd());
    }
}
