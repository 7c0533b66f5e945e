/*
 * Sends the radio off again, with no lifter involvement. It disables the cave exit, hides the
 * antennas and turns off the radio control. It then plays the walk-away clip with the same sound
 * events as the show, and after 10 s starts the radio noise and opens the help bubble with a
 * timer. OnComplete fires only from the timer's callback, not when the coroutine ends.
 */
using UnityEngine;
using System.Collections;

public class CS_loc5_RadioRunaway : CutsceneBase
{
    
    [Header("Local elements")]
    public MultiObjectAnimation Lifter;
    public MultiObjectAnimation Radio;
    public MultiObjectAnimation Aqua;
    public SO_loc5_Radio        RadioCtrl;
    
    public ClickBubble          RadioHelpClickBubble;
    public ClickBubble          CaveExitCB;
    
    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {
      CaveExitCB.Disable();
      RadioCtrl.HideAntens();
      RadioCtrl.ActivateControl(false);
      Radio.Play("goaway", delegate
      {
          Radio.Play("rloop");
      },  delegate(tk2dSpriteAnimationFrame x)
      {   
          // Event 1 plays the fall sound. Any other value plays one of four eyeblink sounds,
          // chosen with Random.Range(0, 4) + 1.
          if (x.eventInt == 1) 
          {
              SoundManager.Instance.PlaySound("l05_cave_s04_radio_falls_and_crawls");
          }
          else SoundManager.Instance.PlaySound("l05_cave_radio_eyeblink-" + (Random.Range(0,4) + 1));
      });
      yield return new WaitForSeconds(10f);
      // Here the "show" channel is stopped rather than removed. The noise plays on "radio_stereo",
      // which is one of the channels RadioHead removes.
      SoundManager.Instance.StopChannel("show");
      SoundManager.Instance.PlaySoundLoop("radio_stereo", "noise_loop");
      RadioHelpClickBubble.Enabled = true;
      Radio.PlayAdditional("timer", delegate
      {
          RadioHelpClickBubble.Enabled = false;
          Helpers.InvokeIfNotNull(OnComplete);
      }, true);
      
      Aqua.Play("fish12");
    }
}
