/*
 * Runs the cutscene in which the flooded elevator drains, undoing CS_loc3_waterBegin. It hides the
 * drain click area and enables the fish bubble. It then yields on "wsliv", whose callback removes
 * "wunder" and the underwater and squid channels, restores the music and fades out the water loop.
 * Afterwards it places Pip, starts the fish loop and animation, re-enables the colliders, EleFx
 * and the "inside" state, adds world event 11 and saves.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class CS_loc3_waterSliv : CutsceneBase
{

    [Header("Local elements")]
    public MultiObjectAnimation Elevator;
    
    public ClickArea SlivElevatorClickArea;
    public ClickBubble GetFishClickBubble;
    
    public GameObject ColliderSmall;
    public GameObject ColliderBig;


    
    public Vector2 CamPos;
    public Vector2 PipPos;


    public GameObject EleFx;
    
     
    [ContextMenu("Play")]
    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene()
    {
        // Hidden before the camera begin, so the drain cannot be started twice.
        SlivElevatorClickArea.gameObject.SetActive(false);
        yield return StartCoroutine(CommonCutsceneBegin(CamPos.x, CamPos.y, Ease.InOutQuad,1.5f, 1f));
        GetFishClickBubble.Enabled = true;

       

        // The music fades back to MusVolume over 2 s. The "watermus" channel is removed only in
        // the fade's OnComplete, so it is gone about 2 s after the fade starts. The fall sounds
        // play 4.25 s and 4.3 s after the callback.
        yield return Elevator.PlayAdditional("wsliv", null, false, () =>
        {
            Elevator.ActivateAdditional("wunder", false);
            SoundManager.Instance.RemoveChannel("underwater");
            SoundManager.Instance.RemoveChannel("squid");
            SoundManager.Instance.MusAudio.DOFade(SoundManager.Instance.MusVolume, 2f);
            
            SoundManager.Instance.GetChannelAudio("watermus").DOFade(0f, 2f).OnComplete(() =>
            {
                SoundManager.Instance.RemoveChannel("watermus");
            });

            SoundManager.Instance.PlaySound("lelevator_s05_sound_11_sliv_zaschitan");
            SoundManager.Instance.PlaySoundWithDelay("lelevator_s05_sound_13_fish_falls", 4.25f);
            SoundManager.Instance.PlaySoundWithDelay("lelevator_s05_sound_12_Pip_falls", 4.3f);
            
        });
        
        EleFx.SetActive(true);
        
        Pip.Instance.PlacePip(PipPos.x, PipPos.y, Directions.LEFT);
        Pip.Instance.isActive = true;
        
        Elevator.ActivateAdditional("wsliv", false);
        
        // The "fish" channel has to exist before PlaySoundLoop uses it, as with the channels added
        // in CS_loc3_waterBegin.
        SoundManager.Instance.AddChannel("fish", SoundManager.MixerGroups.Sfx);
        SoundManager.Instance.PlaySoundLoop("fish", "lelevator_s06_sound_01_fish_loop3");
        Elevator.PlayAdditional("fish", null, false);
        
        ColliderSmall.SetActive(true);
        ColliderBig.SetActive(true);
        
        SceneEventsManager.Instance.SetState("inside", true);
        
        
        // World event 11 is added before CommonCutsceneEnd, and the save happens one frame after
        // that end.
        WorldEvents.Instance.AddEvent(11);
        yield return StartCoroutine(CommonCutsceneEnd());
        yield return new WaitForEndOfFrame();
        
        SaveManager.Instance.Save(0, true);
    }


    
    
}
