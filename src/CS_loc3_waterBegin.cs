/*
 * Runs the cutscene in which the elevator floods. It presses the start button down, breaks the
 * fish lamps and plays "explo2". It clears the inside and outside states and the colliders, then
 * yields on "wbegin", which chains into "wunder". The last "wbegin" callback fades out the music
 * and starts the water, underwater and squid sound loops on their own channels. After the cutscene
 * ends, the game switches to ActionScene mode, and the drain click area is left active for
 * CS_loc3_waterSliv.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class CS_loc3_waterBegin : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Elevator;
    public MultiObjectAnimation LampsPhiz;
    public MultiObjectAnimation LampsAstral;

    public ClickArea SlivElevatorClickArea;
    
    public GameObject ColliderSmall;
    public GameObject ColliderBig;
    
    public MultiObjectAnimation Sectors;

    public Vector2 CamPos;

    public GameObject EleFx;
    
    [ContextMenu("Play")]
    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene()
    {
        // The astral view and the idea bubble are turned off, and a frame passes, before the
        // camera begin.
        AstralController.Instance.EnableAstral = false;
        Pip.Instance.IdeaBubble.Enabled = false;
        yield return new WaitForEndOfFrame();
        yield return StartCoroutine(CommonCutsceneBegin(CamPos.x, CamPos.y, Ease.InOutQuad,1.5f, 1f));
        
        Elevator.ActivateAdditional("btnstartapp", false);
        SoundManager.Instance.PlaySound("lelevator_s03_sound_02_button_down");
        yield return Elevator.PlayAdditional("btnstartdis", null, true);
        yield return new WaitForSeconds(0.25f);

        // The break sound plays at 0.5 s and the lamp sprites change at 0.25 s, both timed from
        // here.
        SoundManager.Instance.PlaySoundWithDelay("lelevator_s04_sound_02_lamp_break", 0.5f);
        
        // Both layers switch from "fish" to "fish_b", while the glow is turned off only in the
        // physical layer.
        Delay.Instance.InvokeWithDelay(() =>
        {
            LampsPhiz.ActivateSprite("fish", false);
            LampsPhiz.ActivateSprite("fish_b");
            LampsPhiz.ActivateSprite("glow_fish", false);
            LampsAstral.ActivateSprite("fish", false);
            LampsAstral.ActivateSprite("fish_b");
        }, 0.25f);

        yield return Elevator.PlayAdditional("explo2", null, true);

        // CS_loc3_waterSliv turns fields of the same names back on: the colliders, EleFx and the
        // "inside" state.
        SceneEventsManager.Instance.SetState("inside", false);
        SceneEventsManager.Instance.SetState("outside", false);
        
        ColliderSmall.SetActive(false);
        ColliderBig.SetActive(false);
        EleFx.SetActive(false);
            
        // The first callback starts "wunder", whose own callback hides "wbegin". The last callback
        // makes Pip inactive, fades the music to 0 over 0.5 s and opens the "watermus" loop. It
        // also queues sounds whose delays are not in listed order: slip-out at 5.3 s comes before
        // swim at 6.3 s. The underwater and squid loop channels open at 7.7 s and 8 s;
        // CS_loc3_waterSliv removes all three channels.
        yield return Elevator.PlayAdditional("wbegin", () =>
        {
            Elevator.PlayAdditional("wunder", null, false, () =>
            {
                Elevator.ActivateAdditional("wbegin", false);
            });
           
        }, false, () =>
        {
            Pip.Instance.isActive = false;
            
            SoundManager.Instance.MusAudio.DOFade(0f, 0.5f);
            SoundManager.Instance.AddChannel("watermus", SoundManager.MixerGroups.Sfx);
            SoundManager.Instance.PlaySoundLoop("watermus", "elevator_water");
            SoundManager.Instance.PlaySound("lelevator_s05_sound_01_water_rising");
            SoundManager.Instance.PlaySoundWithDelay("lelevator_s05_sound_04_Pip_aaaap", 3f);
            SoundManager.Instance.PlaySoundWithDelay("lelevator_s05_sound_03_fish_drop", 3.3f);
            SoundManager.Instance.PlaySoundWithDelay("lelevator_s05_sound_05_Pip_drop", 3.5f);
            SoundManager.Instance.PlaySoundWithDelay("lelevator_s05_sound_07_squid_swim", 6.3f);
            SoundManager.Instance.PlaySoundWithDelay("lelevator_s05_sound_10_squid_slip_out", 5.3f);
            SoundManager.Instance.PlaySoundWithDelay("lelevator_s05_sound_06_fish_kick", 6.4f);
            Delay.Instance.InvokeWithDelay(() =>
            {
                SoundManager.Instance.AddChannel("underwater", SoundManager.MixerGroups.Sfx);
                SoundManager.Instance.PlaySoundLoop("underwater", "lelevator_s05_sound_08_underwater_loop");
            }, 7.7f);
            Delay.Instance.InvokeWithDelay(() =>
            {
                SoundManager.Instance.AddChannel("squid", SoundManager.MixerGroups.Sfx);
                SoundManager.Instance.PlaySoundLoop("squid", "lelevator_s05_sound_09_squid_loop");
            }, 8f);
        });
        
        Helpers.SetActiveObjects(Sectors.Objects, false);

        // This click area is what CS_loc3_waterSliv hides first when it starts.
        SlivElevatorClickArea.gameObject.SetActive(true);
        
        yield return StartCoroutine(CommonCutsceneEnd());

        // The mode is set only after CommonCutsceneEnd has finished.
        Globals.Instance.GameMode = Globals.GameModes.ActionScene;

    }
}
