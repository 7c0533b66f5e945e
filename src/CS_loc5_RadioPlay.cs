/*
 * Starts the radio's show in the cave, with two outcomes chosen by the "fish" scene state. Without
 * "fish", the lifter whistles and the fish change colour, and OnComplete fires at once. With
 * "fish", a light show and the lifter's dance start, and the radio walks off. About 15 s in, a
 * help bubble opens with a timer. Later checks at about 20, 24 and 25 s see whether that bubble is
 * still enabled. If it is not, the lifter goes back to reading. If it is still open, the lifter
 * fetches the radio back, puts it on its stand and re-enables the antennas.
 */
using UnityEngine;
using System.Collections;

public class CS_loc5_RadioPlay : CutsceneBase
{
    
    [Header("Local elements")]
    public MultiObjectAnimation Lifter;
    public MultiObjectAnimation Radio;
    public MultiObjectAnimation Aqua;
    public ClickArea            AntLClickArea;
    public ClickArea            AntRClickArea;
    public SO_loc5_Radio        RadioCtrl;
    
    public ClickBubble          RadioHelpClickBubble;
    public ClickBubble          AntLeftClickBubble;
    public ClickBubble          AntRightClickBubble;
    
    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {
      // The antennas cannot be clicked while the show runs. They are switched back on only in the
      // "return" frame event below.
      AntLClickArea.gameObject.SetActive(false);
      AntRClickArea.gameObject.SetActive(false);
      AntLeftClickBubble.Enabled = false;
      AntRightClickBubble.Enabled = false;
      SceneEventsManager.Instance.SetState("disco", true);
      // In this branch nothing is yielded, so the coroutine reaches the OnComplete call at the end
      // on its first run.
      if (!SceneEventsManager.Instance.GetState("fish"))
      {
          Lifter.Play("whisling", delegate
          {
              Lifter.Play("whislingloop");
          });
          Aqua.Play("change");
          SoundManager.Instance.AddChannel("aquachange", SoundManager.MixerGroups.Sfx);
          SoundManager.Instance.PlaySoundLoop("aquachange", "l05_cave_s03_fish_color_change_loop");

      }
      else
        {
            Aqua.Play("disco");
            SoundManager.Instance.AddChannel("show", SoundManager.MixerGroups.Sfx);
            SoundManager.Instance.PlaySound("l05_cave_s09a_fish_svetoshow_start");
            // The show loop starts 6.7 s after the start sound, on the "show" channel added just
            // above.
            Delay.Instance.InvokeWithDelay(delegate
            {
                 SoundManager.Instance.PlaySoundLoop("show", "l05_cave_s09a_fish_svetoshow_loop");
            }, 6.7f);
            Lifter.Play("reverce", delegate
            {
                SoundManager.Instance.AddChannel("dance", SoundManager.MixerGroups.Sfx);
                SoundManager.Instance.PlaySoundLoop("dance", "l05_cave_s09b_Lman_dancing_loop");
                Lifter.Play("dance");
            });
            
            yield return new WaitForSeconds(1f);
            RadioCtrl.HideAntens();
            Radio.Play("goaway", delegate
            {
                Radio.Play("rloop");
            }, delegate(tk2dSpriteAnimationFrame x)
            {   
                if (x.eventInt == 1) 
                {
                    SoundManager.Instance.PlaySound("l05_cave_s04_radio_falls_and_crawls");
                }
                else SoundManager.Instance.PlaySound("l05_cave_radio_eyeblink-" + (Random.Range(0,4) + 1));
            });
            
            
            // This point is 15 s after the show began (1 s plus 14 s). The light-show channel is
            // removed, and the radio noise and help bubble start together.
            yield return new WaitForSeconds(14f);
            SoundManager.Instance.RemoveChannel("show");
            SoundManager.Instance.PlaySoundLoop("radio", "noise_loop");
            RadioHelpClickBubble.Enabled = true;
            // When the "timer" clip runs its callback, the help bubble closes. The checks below
            // treat a closed bubble as the end of the chance to help.
            Radio.PlayAdditional("timer", delegate
            {
                RadioHelpClickBubble.Enabled = false;
                Debug.Log("LOCAL= Disable radio help");
                Debug.Break();
            }, true);
            Aqua.Play("fish12");
            yield return new WaitForSeconds(5f);
            // These early exits, here and further down, happen when the lifter's current clip is
            // not playing. They leave without calling OnComplete.
            if (!Lifter.CurrentAnimation.Playing)
            {
                yield break; 
            }
            // If the bubble has already closed by the 20 s check, the lifter goes back to reading
            // at its next trigger, and OnComplete fires at the 24 s check.
            if (!RadioHelpClickBubble.Enabled)
            {
                Lifter.DoOnTrigger(delegate
                {
                    Lifter.Play("back", delegate
                    {
                        Lifter.Play("readin", delegate
                        {
                            Lifter.Play("readloop");
                        });
                    });
                });
            }
            
            yield return new WaitForSeconds(4f);
            if (!RadioHelpClickBubble.Enabled) 
            {
                Helpers.InvokeIfNotNull(OnComplete);
                yield break;
            }
            
            yield return new WaitForSeconds(1f);
            SoundManager.Instance.RemoveChannel("dance");
            if (!Lifter.CurrentAnimation.Playing)
            {
                yield break;
            }
            // The "waitback" mark is removed by the callback of "back", which starts at the
            // lifter's next trigger, so the return does not begin before "back" has finished.
            AddMark("waitback");
            Lifter.DoOnTrigger(delegate
            {
                Lifter.Play("back", delegate
                {
                    RemoveMark("waitback");
                });
                
            });
            yield return WaitForAllMarks();
            Lifter.Disable(true, false, false);
            SoundManager.Instance.PlaySound("l05_cave_s05_Lman_puts_the_Radio_back");
            // In the "return" clip, event 0 hides the radio. Any other value shows it idle on its
            // stand, makes the antennas clickable and calls RadioCtrl.Smack.
            yield return Lifter.PlayAdditional("return", null, true, null, delegate(tk2dSpriteAnimationFrame x)
            {
                if (x.eventInt == 0)
                {
                   Radio.Disable(true, true, true);
                }
                else
                {
                    Radio.Play("ridle");
                    AntLClickArea.gameObject.SetActive(true);
                    AntRClickArea.gameObject.SetActive(true);
                    AntLeftClickBubble.Enabled = true;
                    AntRightClickBubble.Enabled = true;
                    RadioCtrl.Smack();       
                }
            });
            Lifter.Play("readin", delegate
            {
                Lifter.Play("readloop");
            });
        }
      // This is reached by the no-fish branch and by the full return path. The paths with an early
      // exit do not get here.
      Helpers.InvokeIfNotNull(OnComplete);
    }
}
