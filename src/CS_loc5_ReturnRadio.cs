/*
 * Returns the radio once the game is in action-scene mode: it hides the radio help bubble, waits
 * on the lifter's "return" animation and turns the radio back on from that animation's events. It
 * then invokes OnComplete and enables the cave exit bubble. It calls neither CommonCutsceneBegin
 * nor CommonCutsceneEnd, so camera framing is left as it is.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;


public class CS_loc5_ReturnRadio : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Lifter;
    public MultiObjectAnimation Radio;
    public SO_loc5_Radio RadioCtrl;
    public ClickBubble HelpRadioCB;
    public ClickBubble CaveExitCB;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }


    IEnumerator Cutscene()
    {

        //----INITIAL CUTSCENE

        while (Globals.Instance.GameMode != Globals.GameModes.ActionScene)
        {
            // Polls once per frame; if the mode never becomes ActionScene, the cutscene never
            // moves past this loop.
            yield return new WaitForEndOfFrame();
        }

        HelpRadioCB.Disable();

        //Putting the radio down
        yield return Lifter.PlayAdditional("return", null, true, () =>
        {
            SoundManager.Instance.StopChannel("dance");
            Lifter.Disable(true, false, false);
            SoundManager.Instance.PlaySound("l05_cave_s05_Lman_puts_the_Radio_back", 1f);

        }, (x) =>
        {
            //Activating the radio
            if (x.eventInt == 0)
            {
                // Event value 0 disables the radio object. Any other value restarts it in "ridle",
                // clears the "disco" scene state and switches the radio controller on.
                Radio.Disable(true, true, true);
            }
            else
            {
                Radio.Play("ridle");
                SceneEventsManager.Instance.SetState("disco", false);
                RadioCtrl.ActivateControl(true);
                RadioCtrl.Smack();
                RadioCtrl.On();
            }
        });

        Helpers.InvokeIfNotNull(OnComplete);
        CaveExitCB.Enable();        
    }
}
