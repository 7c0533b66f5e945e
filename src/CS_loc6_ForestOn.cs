/*
 * Switches the elevator to its lit state for the forest trip. After the camera framing, it
 * switches the "liftphys" shader to index 2 with zero shift and a blue colour, and tints every
 * sprite in ElevatorSprites. It then blacks out the "open" floor sprite and flickers it off and on
 * in 0.05 s steps, leaving it hidden. Finally it plays the start button and selects the
 * "ca_arctic" radio entry. ContextMenu lets a developer run Play from the Unity editor.
 */
using DG.Tweening;
using UnityEngine;

public class CS_loc6_ForestOn : CutsceneBase
{
	[Header("Local elements")]
	public MultiObjectAnimation Elevator;

	public MultiObjectAnimation Eye1;

	public tk2dSprite[] ElevatorSprites;

	public AnimationCurve LightAnim;

	public RadioObjects Button;

	[ContextMenu("Play")]
	public override void Play()
	{
		StartCoroutine(Cutscene());
	}

	private System.Collections.IEnumerator Cutscene()
	{
		yield return StartCoroutine(CommonCutsceneBegin(-37f, -6f, Ease.InOutQuad, 2f, 1.5f));
		ShaderSwitcher.Instance.Switch(2, "liftphys");
		ShaderSwitcher.Instance.SetFloat("_Shift", 0f, 2);
		ShaderSwitcher.Instance.SetColor("_Color", new Color(0.1f, 0.63f, 1f, 1f), "liftphys");
		// The floor sprite is made black and shown first so that the toggles below read as a
		// flicker.
		tk2dSprite down_floor = Elevator.GetSprite("open");
		down_floor.color = Color.black;
		down_floor.gameObject.SetActive(true);
		// Every sprite in ElevatorSprites gets the same colour, (0, 0.5, 1, 1); an empty array
		// skips the loop.
		for (int i = 0; i < ElevatorSprites.Length; i++)
		{
			ElevatorSprites[i].color = new Color(0f, 0.5f, 1f, 1f);
		}
		Eye1.Disable();
		yield return new WaitForSeconds(0.5f);
		// Seven toggles leave the sprite hidden, which is the state kept after the flicker.
		down_floor.gameObject.SetActive(false);
		yield return new WaitForSeconds(0.05f);
		down_floor.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.05f);
		down_floor.gameObject.SetActive(false);
		yield return new WaitForSeconds(0.05f);
		down_floor.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.05f);
		down_floor.gameObject.SetActive(false);
		yield return new WaitForSeconds(0.05f);
		down_floor.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.05f);
		down_floor.gameObject.SetActive(false);
		yield return new WaitForSeconds(1.5f);
		SoundManager.Instance.PlaySound("lelevator_s03_sound_01_button_up");
		Elevator.PlayAdditional("btnstartapp", null, false);
		// The radio entry is picked only after the button sound and animation have started.
		Button.SetActiveRadio("ca_arctic");
		yield return StartCoroutine(CommonCutsceneEnd());
	}
}
