/*
 * Starts the tech preparation cutscene. Once the camera begin has finished, it turns off the
 * astral view and finishes Eye1. If Eye1 is idle, it speeds it to 50 fps and disables it on its
 * trigger; otherwise it disables it at once. A deferred action then switches the button radio to
 * "ca_water", plays the elevator "btnstartapp" animation and switches the radio to "ca_tentacle"
 * when that animation ends.
 */
using System;
using System.Collections;
using UnityEngine;

public class CS_loc3_prepareTech : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Elevator;
    public MultiObjectAnimation Eye1;

    public RadioObjects Button;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin());

        AstralController.Instance.EnableAstral = false;

        // True only when Eye1 has an animation and it is playing; both branches below set it false
        // once Eye1 is disabled.
        bool waitEye = Eye1.CurrentAnimation != null && Eye1.CurrentAnimation.Playing;

        if (Eye1.CurrentAnimation != null && Eye1.CurrentAnimation.name.Equals("idle"))
        {
            Eye1.SetAnimFps(50);
            Eye1.DoOnTrigger(() =>
            {
                Eye1.Disable();
                waitEye = false;
            });
        }
        else
        {
            Eye1.Disable();
            waitEye = false;
        }

        // The predicate reads waitEye, which can still change inside the trigger callback.
        // CommonCutsceneEnd below does not wait for this action.
        Delay.Instance.InvokeWaitUntil(() =>
        {
            Button.SetActiveRadio("ca_water", true);
            SoundManager.Instance.PlaySound("lelevator_s03_sound_01_button_up");
            Elevator.PlayAdditional("btnstartapp", () =>
            {
                Button.SetActiveRadio("ca_tentacle", true);
            }, false);
        }, () => waitEye);

        yield return StartCoroutine(CommonCutsceneEnd());
    }
}
