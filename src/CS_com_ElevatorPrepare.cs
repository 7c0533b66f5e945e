/*
 * Readies the elevator for launch. It switches the "liftphys" shader set and tints the elevator
 * sprites. The black door sprite then flickers, the eye is hidden, and the start button rises.
 * Finally, the radio button named by ActivateButton is enabled.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class CS_com_ElevatorPrepare : CutsceneBase
{ 
	[Header("Local elements")]
	public MultiObjectAnimation Elevator;
	public MultiObjectAnimation Eye1;

    public tk2dSprite [] ElevatorSprites;

	public AnimationCurve LightAnim;

    public RadioObjects Button;

    public string ActivateButton;

    public Color ColorPrep;

	[ContextMenu("Play")]
	public override void Play()
	{
		StartCoroutine(Cutscene());
	}

	private IEnumerator Cutscene()
	{
        yield return StartCoroutine(CommonCutsceneBegin());

        ShaderSwitcher.Instance.Switch(2, "liftphys");
        // The remaining SetFloat arguments are passed on to ShaderSwitcher as they stand.
        ShaderSwitcher.Instance.SetFloat("_Shift",0,2);
        ShaderSwitcher.Instance.SetColor("_Color", ColorPrep, "liftphys");

		tk2dSprite eleDoor = Elevator.GetSprite("open");
		eleDoor.color = Color.black;
		eleDoor.gameObject.SetActive(true);

		for(int i=0; i < ElevatorSprites.Length; i++)
		{
		 	// Every listed sprite gets the same fixed blue tint, so any colors set on them earlier
		 	// are overwritten.
		 	ElevatorSprites[i].color = new Color(0,0.5f,1,1);
		}

		yield return new WaitForSeconds(0.5f);

		// Three off/on pairs at 0.05 seconds per step give a 0.3-second flicker that ends with the
		// door visible.
		eleDoor.gameObject.SetActive(false);
		yield return new WaitForSeconds(0.05f);
		eleDoor.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.05f);
		eleDoor.gameObject.SetActive(false);
		yield return new WaitForSeconds(0.05f);
		eleDoor.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.05f);
		eleDoor.gameObject.SetActive(false);
		yield return new WaitForSeconds(0.05f);
		eleDoor.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.05f);

		Eye1.Disable(true,true,true);

        // The button animation is shown on frame 0 before it is played, after the 1.5-second
        // pause.
        Elevator.ActivateAdditional("btnstartapp", true).SetFrame(0);

		eleDoor.gameObject.SetActive(false);

		yield return new WaitForSeconds(1.5f);

        SoundManager.Instance.PlaySound("lelevator_s03_sound_01_button_up");

		Elevator.PlayAdditional("btnstartapp");

        Button.SetActiveRadio(ActivateButton, true);

		yield return StartCoroutine(CommonCutsceneEnd());
	}

}
