/*
 * Moves the scene from the cave back to the snowy outdoors. After the opening camera move it swaps
 * the cave click bubbles and fades in two sprite layers. It then hides cave props, shows outdoor
 * ones, switches footsteps to snow, stops or removes the cave sound channels and moves the walk
 * borders. The camera pans to x 111, the "cave" state is cleared and Pip is sent to the same x.
 * The coroutine polls once a second until Pip's local x is at most 111.5, then restores music,
 * ends the cutscene and saves slot 0.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CS_loc5_ExitCave : CutsceneBase {

    
    [Header("Local elements")]
    public MultiObjectAnimation Lifter;
    public MultiObjectAnimation Radio;
    public MultiObjectAnimation Aqua;
    public ClickBubble CaveEnterClickBubble;
    public tk2dSprite[] FadeLayer1;
    public tk2dSprite[] FadeLayer2;
    public Transform BorderLeftTough;
    public Transform BorderRight;
    public Transform BorderRightTough;
    public GameObject CaveFloor;
    public GameObject SnowHolder;
    public GameObject LifterCtrl;
    public PipStepSfx StepSfx;
    public GameObject[] HideObjects;
    public GameObject[] ShowObjects;
    public ClickBubble CaveExitClickBubble;
    public GameObject CaveLight;
    public GameObject Ground;
    public tk2dSprite BlackCover;
    public ClickBubble GetFishCB;
    public GameObject[] FadeLayerHolders;


    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin(125, 1.5f, Ease.InOutQuad, 1f, 1.0f));
        CaveEnterClickBubble.Enabled = true;
        CaveExitClickBubble.Enabled = false;
        Helpers.SetActiveObjects(FadeLayerHolders, true);
        Helpers.SetActiveSprites(FadeLayer2, true);
        // This fade is not awaited, so FadeLayer2 and FadeLayer1 fade in together. With equal
        // 0.5-second durations, the yield on the next fade covers both.
        Helpers.DoFade(FadeLayer2, 1, 0.5f).WaitForCompletion();
        Helpers.SetActiveSprites(FadeLayer1, true);
        yield return Helpers.DoFade(FadeLayer1, 1, 0.5f).WaitForCompletion();
        // Everything from here to the camera pan runs only after the FadeLayer1 fade completes.
        BlackCover.gameObject.SetActive(false);
        Lifter.Disable();
        Radio.Disable();
        Aqua.Disable(true, true);
        Helpers.SetActiveObjects(HideObjects, false);
        Helpers.SetActiveObjects(ShowObjects, true);
        LifterCtrl.SetActive(false);
        SnowHolder.SetActive(true);
        CaveFloor.SetActive(false);
        // The footstep sound name and its count are changed together.
        StepSfx.SfxName = "snow_walk";
        StepSfx.SfxCount = 6;
        // These channels are stopped with StopChannel. The three ambient channels below are
        // removed outright with RemoveChannel.
        SoundManager.Instance.StopChannel("liftercave");
        SoundManager.Instance.StopChannel("aqua");
        SoundManager.Instance.StopChannel("lifter");
        SoundManager.Instance.StopChannel("radio_left");
        SoundManager.Instance.StopChannel("radio_right");
        SoundManager.Instance.StopChannel("radio_stereo");
        SoundManager.Instance.StopChannel("noise");
        SoundManager.Instance.StopChannel("noiseloop");
        SoundManager.Instance.StopChannel("reading");
        SoundManager.Instance.StopChannel("whisling");
        SoundManager.Instance.StopChannel("tentacles");
        SoundManager.Instance.StopChannel("show");
        SoundManager.Instance.StopChannel("aquachange");
        SoundManager.Instance.RemoveChannel("lifter_veter");
        SoundManager.Instance.RemoveChannel("lifter_drops");
        SoundManager.Instance.RemoveChannel("kamin_fire");
        // Music fades to 0.3 over one second here. MusAudio.Play is called again only after Pip
        // reaches his point.
        SoundManager.Instance.MusAudio.DOFade(0.3f, 1);
        Helpers.MoveToX(BorderRight, 137);
        Helpers.MoveToX(BorderRightTough, 138);
        Helpers.MoveToX(BorderLeftTough, -38.08f);
        CaveLight.SetActive(false);
        yield return FollowingCamera.Instance.MoveTo(111, -0.5f, 1, 0.5f, Ease.InOutQuad).WaitForCompletion();
        // Unused assets are released after the pan, once the cave objects have been deactivated.
        Resources.UnloadUnusedAssets();
        SceneEventsManager.Instance.SetState("cave", false);
        Ground.SetActive(true);
        GetFishCB.Disable();
        Pip.Instance.MoveToPoint(111);
        Pip.Instance.ExecuteCommands();
        // The check assumes Pip approaches from the right. Because it runs once a second, the
        // cutscene can continue up to a second after he passes 111.5.
        while (Pip.Instance.transform.localPosition.x > 111.5f) {
            yield return new WaitForSeconds(1);
        }
        SoundManager.Instance.MusAudio.Play();
        yield return StartCoroutine(CommonCutsceneEnd());
        SaveManager.Instance.Save(0, true);
    }
}
