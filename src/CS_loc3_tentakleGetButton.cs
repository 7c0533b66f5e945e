/*
 * Runs the cutscene in which the tentacle takes the elevator button. It turns off "btnstartapp"
 * and plays "btnstartdis". It then yields on "getbtn", whose last callback makes Pip inactive and
 * schedules the lamps and sectors to go out. After that it shows the flowers, places Pip, raises
 * Eye1, adds world event 12 and saves after the cutscene ends.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class CS_loc3_tentakleGetButton : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Elevator;
    public MultiObjectAnimation LampsPhys;
    public MultiObjectAnimation LampsAstral;

    public MultiObjectAnimation Eye1;

    public MultiObjectAnimation Sectors;
    public ClickBubble GetFlowersClickBubble;

    public Vector2 CamPos;
    public Vector2 PipPos;
    

    [ContextMenu("Play")]
    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene()
    {
        // The idea bubble is turned off before the camera begin.
        Pip.Instance.IdeaBubble.Enabled = false;

        yield return StartCoroutine(CommonCutsceneBegin(CamPos.x, CamPos.y, Ease.InOutQuad,1.5f, 1f));


        GetFlowersClickBubble.Enabled = true;
        
        SceneEventsManager.Instance.SetState("tentacle", true);

        // "btnstartapp" is the animation CS_loc3_prepareTech played; it is hidden before the
        // release animation plays.
        Elevator.ActivateAdditional("btnstartapp", false);
        SoundManager.Instance.PlaySound("lelevator_s03_sound_02_button_down");
        
        Elevator.PlayAdditional("btnstartdis", null, true);
        
        yield return new WaitForSeconds(1f);
        
        // The last callback disables Pip and, 2.3 s later, turns off the tech lamp sprites in both
        // layers, the physical glow and every Sectors object. The Pip sound is queued 6 s after
        // the callback runs.
        yield return Elevator.PlayAdditional("getbtn", null, false, () =>
            {
                Pip.Instance.isActive = false;
                Delay.Instance.InvokeWithDelay(() =>
                {
                    LampsAstral.ActivateSprite("tech", false);
                    LampsPhys.ActivateSprite("tech", false);
                    LampsPhys.ActivateSprite("glow_tech", false);
                    Helpers.SetActiveObjects(Sectors.Objects, false);
                }, 2.3f);
                
                SoundManager.Instance.PlaySound("lelevator_s07_sound_01_tintacle_lamp_bead");
                SoundManager.Instance.PlaySound("lelevator_s07_sound_03_metel");
                SoundManager.Instance.PlaySoundWithDelay("lelevator_s07_sound_02_Pip_aaauu!", 6f);
            }
        );
        
        Elevator.ActivateSprite("flowers");
        
        Pip.Instance.PlacePip(PipPos.x, PipPos.y, Directions.RIGHT);
        Pip.Instance.isActive = true;
        
        yield return new WaitForSeconds(0.1f);
        // "getbtn" is turned off 0.1 s after Pip is re-enabled.
        Elevator.ActivateAdditional("getbtn", false);

        yield return new WaitForSeconds(1f);
        
        Eye1.Play("up", () => { Eye1.Play("idle"); });

       

        // World event 12 is added before CommonCutsceneEnd, and the save happens one frame after
        // that end.
        WorldEvents.Instance.AddEvent(12);

        yield return StartCoroutine(CommonCutsceneEnd());
        yield return new WaitForEndOfFrame();
        SaveManager.Instance.Save(0, true);
    }
}
