/*
 * Undoes the prepare cutscene. It switches the "liftphys" shader back to index 0, resets the
 * elevator sprites to white, and flickers the black door off.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class CS_com_ElevatorPrepareCancel : CutsceneBase
{ 
	[Header("Local elements")]
	public MultiObjectAnimation Elevator;
	public MultiObjectAnimation Eye1;

    public tk2dSprite [] ElevatorSprites;

	[ContextMenu("Play")]
	public override void Play()
	{
		StartCoroutine(Cutscene());
	}

	private IEnumerator Cutscene()
	{

        ShaderSwitcher.Instance.Switch(0, "liftphys");

		tk2dSprite eDoor = Elevator.GetSprite("open");
		eDoor.color = Color.black;
		eDoor.gameObject.SetActive(true);

		for(int i=0; i < ElevatorSprites.Length; i++)
		{
		 	ElevatorSprites[i].color = Color.white;
		}

		yield return new WaitForSeconds(0.5f);

		// Two off/on pairs take 0.2 seconds, and the final line leaves the door hidden.
		eDoor.gameObject.SetActive(false);
		yield return new WaitForSeconds(0.05f);
		eDoor.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.05f);
		eDoor.gameObject.SetActive(false);
		yield return new WaitForSeconds(0.05f);
		eDoor.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.05f);

		eDoor.gameObject.SetActive(false);

        // There is no CommonCutsceneBegin or End here, so completion is reported only through
        // OnComplete.
        Helpers.InvokeIfNotNull(OnComplete, false);
	}

}
