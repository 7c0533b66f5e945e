/*
 * Plays an error beat on the elevator. If the eye is in "idle", it is sped up and hidden on its
 * next trigger. Otherwise it is hidden at once. The start button is then raised again and enabled.
 */
using System.Collections;
using UnityEngine;

public class CS_com_ElevatorPrepareError : CutsceneBase
{ 
	[Header("Local elements")]
	public MultiObjectAnimation Elevator;
    public MultiObjectAnimation Eye1;

    public RadioObjects Button;

    public string ActivateButton;

	public override void Play()
	{
		StartCoroutine(Cutscene());
	}

	private IEnumerator Cutscene()
	{
		yield return StartCoroutine(CommonCutsceneBegin(null));

        // waitEye starts true only while an eye animation is playing. The trigger callback or the
        // else branch clears it.
        var waitEye = Eye1.CurrentAnimation != null && Eye1.CurrentAnimation.Playing;

        if(Eye1.CurrentAnimation != null && Eye1.CurrentAnimation.name.Equals("idle"))
        {
            // Raising the fps makes the idle loop reach its trigger sooner.
            Eye1.SetAnimFps(50);
            Eye1.DoOnTrigger(()=> {
                Eye1.Disable(true,true,true);
                waitEye = false;
            },true);
        }
        else
        {
           Eye1.Disable(true,true,true);
           waitEye = false; 
        }

        // Polls once per frame until the trigger callback has hidden the eye.
        while(waitEye)
        {
            yield return new WaitForEndOfFrame();
        }
        
        SoundManager.Instance.PlaySound("lelevator_s03_sound_01_button_up");

		Elevator.PlayAdditional("btnstartapp");

        Button.SetActiveRadio(ActivateButton, true);

		yield return StartCoroutine(CommonCutsceneEnd());
	}

}
