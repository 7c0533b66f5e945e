/*
 * Plays a failed launch. After the common begin has finished, the button sound plays and the
 * button's disable animation runs to its end. All button radio objects are then switched off. The
 * eye plays "up" and then stays in "idle".
 */
using System.Collections;
using UnityEngine;

public class CS_com_ElevatorOutError : CutsceneBase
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
        yield return StartCoroutine(CommonCutsceneBegin(null));

        SoundManager.Instance.PlaySound("lelevator_s03_sound_02_button_down");

        Elevator.ActivateAdditional("btnstartapp", false);
    	yield return Elevator.PlayAdditional("btnstartdis", null, true);

        Button.SetActiveAll(false);

        yield return Eye1.Play("up");
        Eye1.Play("idle");

		yield return StartCoroutine(CommonCutsceneEnd());
    }

}
