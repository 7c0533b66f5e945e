/*
 * Gives Pip the eel from the worm. The GiveFruit cutscene enables this scene's bubble and creates
 * the "electrug" sound channel, and this cutscene removes that channel. Its bubbles are switched
 * so that taking the eel closes the nerds quest bubble and opens the first nerd's shock bubble.
 * The "getelectrug" overlay is awaited, the item is added once, and the game saves to slot 0 after
 * a 0.2 s pause.
 */
using DG.Tweening;
using UnityEngine;

public class CS_loc6_GetElectrug : CutsceneBase
{
	[Header("Local elements")]
	public MultiObjectAnimation Worm;

	public ClickBubble GetElectrugClickBubble;

	public ClickBubble NerdsQuestClickBubble;

	public ClickBubble ShockNerd1ClickBubble;

	public override void Play()
	{
		StartCoroutine(Cutscene());
	}

	private System.Collections.IEnumerator Cutscene()
	{
		yield return StartCoroutine(CommonCutsceneBegin(24f, 0.5f, Ease.InOutQuad, 1f, 1.5f));
		GetElectrugClickBubble.Enabled = false;
		ShockNerd1ClickBubble.Enabled = true;
		NerdsQuestClickBubble.Enabled = false;
		// The first callback reactivates Pip and removes the eel's loop channel; the second hides
		// Pip, plays the take sound and hides the "electrug" overlay.
		yield return Worm.PlayAdditional("getelectrug", delegate
		{
			Pip.Instance.isActive = true;
			SoundManager.Instance.RemoveChannel("electrug");
		}, true, delegate
		{
			Pip.Instance.isActive = false;
			SoundManager.Instance.PlaySound("l_06.1__13_Pip_takes_the_eel");
			Worm.ActivateAdditional("electrug", false);
		});
		// The HasItem check keeps the inventory at a single Electrug even if this cutscene runs
		// again.
		if (!InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.Electrug))
		{
			InventoryController.Instance.Add(InventoryController.InventoryItem.ItemTypes.Electrug);
		}
		yield return StartCoroutine(CommonCutsceneEnd());
		yield return new WaitForSeconds(0.2f);
		SaveManager.Instance.Save(0, true);
	}
}
