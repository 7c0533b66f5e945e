/*
 * Plugs the forest lamp into the elevator. It uses the same camera framing as the arrival. It
 * disables its bubble, removes LampForest and waits for the "toforest" overlay. Then it places Pip
 * at a fixed spot facing left, shows the "tree" sprite in both the physical and astral lamp sets,
 * ends, and saves to slot 0.
 */
using DG.Tweening;
using UnityEngine;

public class CS_loc6_PlugToForest : CutsceneBase
{
	[Header("Local elements")]
	public MultiObjectAnimation LampsPhiz;

	public MultiObjectAnimation LampsAstral;

	public MultiObjectAnimation Elevator;

	public ClickBubble PlugForestClickBubble;

	public override void Play()
	{
		StartCoroutine(Cutscene());
	}

	private System.Collections.IEnumerator Cutscene()
	{
		yield return StartCoroutine(CommonCutsceneBegin(49.5f, -1.5f, Ease.InOutQuad, 1.6f, 1.5f));
		PlugForestClickBubble.Enabled = false;
		InventoryController.Instance.Remove(InventoryController.InventoryItem.ItemTypes.LampForest);
		yield return Elevator.PlayAdditional("toforest", null, true, delegate
		{
			Pip.Instance.isActive = false;
			SoundManager.Instance.PlaySound("l08d_sound_11");
		});
		Pip.Instance.isActive = true;
		// Pip is placed explicitly because the overlay stands in for him while he is hidden.
		Pip.Instance.PlacePip(49.9f, -3.88f, Directions.LEFT);
		LampsPhiz.ActivateSprite("tree", true);
		LampsAstral.ActivateSprite("tree", true);
		yield return StartCoroutine(CommonCutsceneEnd());
		SaveManager.Instance.Save(0, true);
	}
}
