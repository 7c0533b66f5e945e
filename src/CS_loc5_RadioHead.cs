/*
 * Plays the lifter taking the radio onto its head, which ends the radio puzzle. It runs only while
 * the radio help bubble is enabled, and it disables that bubble first. It removes the radio and
 * fish sound channels and waits for the lifter's next trigger. It then plays "rhead" followed by a
 * looping "rheadloop", whose callback places Pip and gives control back. Once Pip is active, the
 * cave exit is enabled, the lifter's old clips are unloaded, the "head" state is set and the game
 * saves.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;

public class CS_loc5_RadioHead : CutsceneBase
{
    
    [Header("Local elements")]
    public MultiObjectAnimation Lifter;
    public MultiObjectAnimation Radio;
    public ClickBubble          RadioHelpClickBubble;
    public GameObject           LifterCtrl;
    public ClickBubble          CaveExitCB;
    
    [ContextMenu("Play")]
    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {
        // Turning the bubble off here means a second Play, or one after the radio timer has run
        // out, ends at once and does nothing.
        if (RadioHelpClickBubble.Enabled)
        {
            RadioHelpClickBubble.Enabled = false;
        }
        else yield break;
        
        yield return StartCoroutine(CommonCutsceneBegin(128f, 2.7f, Ease.InOutQuad, 0.9f));
        SoundManager.Instance.RemoveChannel("dance");
        SoundManager.Instance.RemoveChannel("noise");
        SoundManager.Instance.RemoveChannel("noiseloop");
        SoundManager.Instance.RemoveChannel("show");
        SoundManager.Instance.RemoveChannel("radio_left");
        SoundManager.Instance.RemoveChannel("radio_right");
        SoundManager.Instance.RemoveChannel("radio_stereo");
        SoundManager.Instance.RemoveChannel("aquachange");
        
        
        // The "wait" mark is removed on the lifter's next trigger, and the current clip is sped up
        // to 50 fps to reach that trigger sooner. WaitForAllMarks therefore holds until that
        // point.
        AddMark("wait");
        Lifter.CurrentAnimation.ClipFps = 50f;
        Lifter.DoOnTrigger(delegate
        {
            RemoveMark("wait");
        });
        yield return WaitForAllMarks();
        // This callback hides the lifter's main animation and the radio and turns Pip's input off
        // before the head sound plays.
        yield return Lifter.PlayAdditional("rhead", null, false, delegate
        {
            Lifter.Disable(true, false, false);
            Pip.Instance.isActive = false;
            Radio.Disable(true, true, true);
            SoundManager.Instance.PlaySound("l05_cave_s10_Pup_puts_Radio_on_Lmans_head");
            
        });
        // The loop's callback deactivates "rhead", starts the spittle loop, places Pip at (124.42,
        // −2.34) facing right and reactivates Pip. The wait below depends on this.
        Lifter.PlayAdditional("rheadloop", null, false, delegate
        {
            Lifter.ActivateAdditional("rhead", false);
            SoundManager.Instance.PlaySoundLoop("lifter", "l05_cave_s11_Lman_spittle_loop");
                
            Pip.Instance.PlacePip(124.42f, -2.34f, Directions.RIGHT);
            Pip.Instance.isActive = true;
        });

        LifterCtrl.SetActive(false);
        SceneEventsManager.Instance.SetState("head", true);
        HelpManager.Instance.DisableHelp("antens");
        // The wait checks Pip's active flag once per frame. The cave exit is enabled only after
        // something, normally the "rheadloop" callback, has set it back to true.
        while(!Pip.Instance.isActive)
        {
            yield return new WaitForEndOfFrame();
        }
        CaveExitCB.Enable();
        
        // These main clips and the "pipreturn" and "rhead" additionals are unloaded because this
        // is the last lifter cutscene shown. "rheadloop" stays loaded because it is still playing.
        Lifter.UnloadMain("trash");
        Lifter.UnloadMain("idle");
        Lifter.UnloadMain("knok");
        Lifter.UnloadMain("dance");
        Lifter.UnloadMain("reverce");
        Lifter.UnloadMain("back");
        Lifter.UnloadMain("smack");
        Lifter.UnloadMain("flipidle");
        Lifter.UnloadMain("whisling"); 
        Lifter.UnloadMain("whislingloop");
        Lifter.UnloadMain("readin");     
        Lifter.UnloadMain("readout");
        Lifter.UnloadMain("readloop");
        Lifter.UnloadMain("whislingout");
        Lifter.UnloadAdditional("pipreturn");
        Lifter.UnloadAdditional("rhead");
        
        yield return StartCoroutine(CommonCutsceneEnd());
        
        SaveManager.Instance.Save();    
    }
}
