/*
 * Plays the snow lamp being plugged in. The click bubble is disabled, Pip is frozen and LampSnow
 * is removed from the inventory. The "snow" animation is then followed through three animation
 * triggers: the first hides Patron, the second shows it again, and the third switches both lamp
 * sets to their "snow" sprites. After the animation completes, Pip is placed at a fixed point
 * facing right and reactivated, the plug is disabled, the cutscene ends and slot 0 is saved.
 */
using System.Collections;
using UnityEngine;

public class CS_loc4_ElevatorPlugSnow : CutsceneBase {
    [Header("Local elements")]
    public MultiObjectAnimation LampsPhiz;
    public MultiObjectAnimation LampsAstral;
    public MultiObjectAnimation Plug;
    public GameObject Patron;
    public ClickBubble PlugSnowClickBubble;

    public override void Play () {
		StartCoroutine (Cutscene ());
	}

	private IEnumerator Cutscene () {
		yield return CommonCutsceneBegin (null);

        PlugSnowClickBubble.Enabled = false;

		Pip.Instance.isActive = false;

        InventoryController.Instance.Remove(InventoryController.InventoryItem.ItemTypes.LampSnow);

        SoundManager.Instance.PlaySound("l08d_sound_10", 1f);
        Plug.Play ("snow");
		// The three trigger waits are consumed in order, so the Patron hide, Patron show and lamp
		// swap follow the order of triggers in "snow".
		yield return StartCoroutine (Plug.WaitForAnimationTrigger ());

        Patron.SetActive(false);

        yield return StartCoroutine(Plug.WaitForAnimationTrigger());

        Patron.SetActive(true);

        yield return StartCoroutine(Plug.WaitForAnimationTrigger());
        LampsPhiz.ActivateSprite("snow");
        LampsAstral.ActivateSprite("snow");

		yield return StartCoroutine (Plug.WaitForAnimationCompleted ());

		Pip.Instance.PlacePip (-37.04f, -6.5f, Directions.RIGHT);
		Pip.Instance.isActive = true;
		yield return new WaitForSeconds (0.1f);

		Plug.Disable (true, true, true);

		yield return StartCoroutine (CommonCutsceneEnd ());
		// The save runs only after CommonCutsceneEnd has finished.
		SaveManager.Instance.Save (0);
	}
}
