/*
 * Runs a rock puzzle made of button groups plus a tubes switch that toggles a fan. Each
 * PartNFinish plays two sounds, marks that group's buttons Deactivated after one second, and two
 * seconds later saves the RockPuzzlePartN flag, hides the group's holder and plays its rope-fall
 * scene. Activate fades in and enables part 3 until that part is solved, then shows the tubes
 * button once Rope4Used is set. ActivateTubes runs a camera cutscene that flips the TubesWork
 * flag, switching fan sound, particles and grass animations on or off. Start restores the holders
 * from the saved flags once Globals has loaded.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class PuzzleRockController : MonoBehaviour {
    public GameObject Part1Holder;
    public GameObject Part2Holder;
    public GameObject Part3Holder;
    public GameObject Part4Holder;
    public GameObject PartTubesHolder;
    public ButtonRockController[] Part1;
    public ButtonRockController[] Part2;
    public ButtonRockController[] Part3;
    public ButtonRockController[] Part4;
    public ButtonRockController[] PartTubes;
    public CS_RopeFall1 RopeFall1;
    public CS_RopeFall2 RopeFall2;
    public CS_RopeFall3 RopeFall3;
    public CS_RopeFall4 RopeFall4;
    public ClickBubble PullEyeClickBubble;
    public ClickBubble LeaveEyeClickBubble;
    public ParticleSystem[] TubesParticles;
    public tk2dSpriteAnimator Trava1;
    public tk2dSpriteAnimator Trava2;
    public tk2dSpriteAnimator Trava22;
    public tk2dSprite AstralWire1;
    public tk2dSprite AstralWire2;
    public GameObject ButtonMagic;
    public CS_LeaveEye LeaveEye;
    /// <summary>
    /// Volume fade on the fanloop channel started when the fan turns on; kept so turning the fan
    /// off can stop it.
    /// </summary>
    Tweener _fanLoopTween;

    /// <summary>
    /// Editor context-menu helpers; Test shows PartTubes[0] and enables both tube buttons.
    /// </summary>
    [ContextMenu("Test")]
    void Test() {
        PartTubes[0].SetActive(true);
        PartTubes[0].Enabled = true;
        PartTubes[1].Enabled = true;
    }
    [ContextMenu("Test2")]
    void Test2() {
        Deactivate();
    }

    /// <summary>
    /// Shows PartTubes[1] and hides PartTubes[0]; only the shown button is enabled, and the hidden
    /// one keeps its Enabled value.
    /// </summary>
    public void ActivateBigButton() {
        PartTubes[1].SetActive(true);
        PartTubes[0].SetActive(false);
        PartTubes[1].Enabled = true;
    }

    public void ActivateSmallButton() {
        PartTubes[0].SetActive(true);
        PartTubes[1].SetActive(false);
        PartTubes[0].Enabled = true;       
    }

    /// <summary>
    /// Checks for Globals once per frame. If part 3 is already solved, its holder is hidden and
    /// Activate takes its Rope4Used branch. A running fan hides the tubes holder entirely.
    /// </summary>
    IEnumerator Start() {
        while (!Globals.Instance.AllLoaded) {
            yield return new WaitForEndOfFrame();
        }
        if (SceneEventsManager.Instance.GetState("RockPuzzlePart3")) {
            Part3Holder.SetActive(false);
            Activate();
        }

        if (SceneEventsManager.Instance.GetState("TubesWork")) {
            PartTubesHolder.SetActive(false);
        } 
    }

    /// <summary>
    /// Does nothing when part 3 is solved but Rope4Used is not set.
    /// </summary>
    public void Activate() {
        if (!SceneEventsManager.Instance.GetState("RockPuzzlePart3")) {
            Activate(Part3, true);
        }
        else if (SceneEventsManager.Instance.GetState("Rope4Used")) {
            PartTubes[1].SetActive(true);
            PartTubes[0].SetActive(false);
            PartTubes[1].Enabled = true;            
        }
    }

    /// <summary>
    /// Hides, disables and unpresses both tube buttons; only PartTubes[0] has its State reset to
    /// hiden.
    /// </summary>
    public void Deactivate() {        
        PartTubes[0].SetActive(false);        
        PartTubes[1].SetActive(false);
        PartTubes[0].Enabled = false;
        PartTubes[1].Enabled = false;
        PartTubes[0].isPressed = false;
        PartTubes[1].isPressed = false;
        PartTubes[0].State = ButtonRockController.States.hiden;
    }
 
    /// <summary>
    /// Fades each button's PatternHalfIntens alpha linearly over 2 s. Activating goes from 0 to
    /// 0.5; deactivating goes from part[0]'s current alpha to 0. The tween writes the captured
    /// local from, and OnUpdate copies it into every non-null button, keeping each colour's RGB.
    /// Enabled and visibility change at once, not after the fade. Activating enables every button
    /// but shows only part[0], which must be non-null.
    /// </summary>
    void Activate(ButtonRockController[] part, bool activate) {
        float from = activate ? 0f : part[0].PatternHalfIntens.color.a;
        float to = activate ? 0.5f : 0f;

        DOTween.To(() => {
            return from;
        }, x => {
            from = x;
        }, to, 2f).SetEase(Ease.Linear).OnUpdate(() => {
            for (int i = 0; i < part.Length; i++) {
                if (part[i] != null) {
                    part[i].PatternHalfIntens.color = new Color(part[i].PatternHalfIntens.color.r, part[i].PatternHalfIntens.color.g, part[i].PatternHalfIntens.color.b, from);
                }
            }
        });
        if (activate) {
            for (int i = 0; i < part.Length; i++) {
                if (part[i] != null) {
                    part[i].Enabled = true;
                }               
            }
            part[0].SetActive(true);
        }
        else {
            for (int i = 0; i < part.Length; i++) {
                if (part[i] != null) {
                    part[i].SetActive(false);
                    part[i].Enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// After one second every button in the group is marked Deactivated. Two seconds later (three
    /// seconds after the call) the solved flag is saved, the holder hidden and the rope fall
    /// played.
    /// </summary>
    public void Part1Finish() {
        SoundManager.Instance.PlaySound("160420__relenzo2__icespell", 1f);
        SoundManager.Instance.PlaySoundWithDelay("214455__dan2008ds__magic-burst", 1f);

        Delay.Instance.InvokeWithDelay(() => {
            for (int i = 0; i < Part1.Length; i++) {
                Part1[i].Deactivated = true;
            }
            Delay.Instance.InvokeWithDelay(() => {
                SceneEventsManager.Instance.SetState("RockPuzzlePart1", true);
                Part1Holder.SetActive(false);
                RopeFall1.Play();
            }, 2f);
        }, 1f);
    }

    public void Part2Finish() {
        SoundManager.Instance.PlaySound("160420__relenzo2__icespell", 1f);
        SoundManager.Instance.PlaySoundWithDelay("214455__dan2008ds__magic-burst", 1f);

        Delay.Instance.InvokeWithDelay(() => {
            for (int i = 0; i < Part2.Length; i++) {
                Part2[i].Deactivated = true;
            }
            Delay.Instance.InvokeWithDelay(() => {
                SceneEventsManager.Instance.SetState("RockPuzzlePart2", true);
                Part2Holder.SetActive(false);
                RopeFall2.Play();
            }, 2f);
        }, 1f);
    }

    /// <summary>
    /// Part3 may contain null entries, so unlike the other parts its loop skips them; solving it
    /// also plays the LeaveEye scene.
    /// </summary>
    public void Part3Finish() {
        SoundManager.Instance.PlaySound("160420__relenzo2__icespell", 1f);
        SoundManager.Instance.PlaySoundWithDelay("214455__dan2008ds__magic-burst", 1f);

        Delay.Instance.InvokeWithDelay(() => {
            for (int i = 0; i < Part3.Length; i++) {
                if (Part3[i] != null) {
                    Part3[i].Deactivated = true;
                }
            }
            Delay.Instance.InvokeWithDelay(() => {
                SceneEventsManager.Instance.SetState("RockPuzzlePart3", true);
                Part3Holder.SetActive(false);
                RopeFall3.Play();
                LeaveEye.Play();
            }, 2f);
        }, 1f);
    }

    public void Part4Finish() {
        SoundManager.Instance.PlaySound("160420__relenzo2__icespell", 1f);
        SoundManager.Instance.PlaySoundWithDelay("214455__dan2008ds__magic-burst", 1f);

        Delay.Instance.InvokeWithDelay(() => {
            for (int i = 0; i < Part4.Length; i++) {
                Part4[i].Deactivated = true;
            }
            Delay.Instance.InvokeWithDelay(() => {
                SceneEventsManager.Instance.SetState("RockPuzzlePart4", true);
                Part4Holder.SetActive(false);
                RopeFall4.Play();
            }, 2f);
        }, 1f);
    }

    /// <summary>
    /// The analytics event is sent on every call, including calls that turn the fan off.
    /// </summary>
    public void ActivateTubes() {        
        Globals.Instance.AnalyticsEvent(AnalyticsEvents.EVENT_FINISH_ROCKS_PUZZLE);
        StartCoroutine(TubesActivationCutscene());
    }

    public IEnumerator TubesActivationCutscene() {
        // Waits for the camera move to finish before the switch takes effect.
        yield return StartCoroutine(FollowingCamera.Instance.MoveTo(new Vector3(-5, -2, -500), 2f, 1.5f, Ease.OutSine));
        // Turning off: clearing the flag, killing the fade and removing the fanloop channel stops
        // the fan sound at once.
        if (SceneEventsManager.Instance.GetState("TubesWork")) {
            SceneEventsManager.Instance.SetState("TubesWork", false);
            if (_fanLoopTween != null) {
                _fanLoopTween.Kill();
            }
            if (SoundManager.Instance.GetChannelAudio("fanloop") != null) {
                SoundManager.Instance.RemoveChannel("fanloop");
            }
            SoundManager.Instance.PlaySound("fan_off", 1f);
            for (int i = 0; i < TubesParticles.Length; i++) {
                TubesParticles[i].gameObject.SetActive(false);
            }

            Trava1.Stop();
            Trava22.Stop();
            Trava2.Play("Trava2Stop");
        }
        else {
            // Turning on: the channel is created if absent, because SetChannelVolume and
            // GetChannelAudio below need it. The loop sound starts after 5 s. Meanwhile the volume
            // fades from 0.5 to 0 over 30 s, and then the channel is removed.
            SceneEventsManager.Instance.SetState("TubesWork", true);
            SoundManager.Instance.PlaySound("fan_on", 1f);
            if (SoundManager.Instance.GetChannelAudio("fanloop") == null) {
                SoundManager.Instance.AddChannel("fanloop", SoundManager.MixerGroups.Sfx);
            }
            SoundManager.Instance.SetChannelVolume("fanloop", 0.5f);
            Delay.Instance.InvokeWithDelay(() => {
                SoundManager.Instance.PlaySoundLoop("fanloop", "fan-loop", 70f);
            },5f);
            _fanLoopTween = SoundManager.Instance.GetChannelAudio("fanloop").DOFade(0f, 30f).OnComplete(() => {
                SoundManager.Instance.RemoveChannel("fanloop");
            });
        
           
            for (int i = 0; i < TubesParticles.Length; i++) {
                TubesParticles[i].gameObject.SetActive(true);
                // Each tube emits 4 particles per second.
                TubesParticles[i].emissionRate = 4;
            }
            Trava1.Play();
            Trava22.Play();
            Trava2.Play("Trava2");
        } 
        // One second later the camera heads back to Pip, 2 units above. That move is not awaited;
        // the final half-second wait holds callers that yield on this coroutine.
        yield return new WaitForSeconds(1f);
        FollowingCamera.Instance.MoveTo(Pip.Instance.transform.position.x, Pip.Instance.transform.position.y + 2f, 2f, 1f, Ease.OutSine);               
        yield return new WaitForSeconds(0.5f);
    }
}
