/*
 * Trades bugs with the spider for a pearl. The spider throws first unless its current animation is
 * idle1, then swap plays with Pip inactive and the spider settles into idle3. The pearl is added,
 * and its callback removes five Bugeye items and releases the wait mark, so the cutscene ends and
 * saves only after that callback has run.
 */
using System.Collections;
using UnityEngine;

public class CS_loc7_GiveBugs : CutsceneBase
{

    [Header("Local elements")]
    public MultiObjectAnimation Spider;
    public ClickBubble GiveBugsCB;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin(3.25f, -3.25f));

        GiveBugsCB.Enabled = false;

        SoundManager.Instance.PlaySound("l07_gam5.3", 1f);
        // The check compares the name of the current animation object, so any animation other than
        // idle1 gets the throw2 step first.
        if (Spider.CurrentAnimation.name != "idle1")
        {
            yield return Spider.Play("throw2");
        }

        yield return Spider.Play("swap", null, null, () =>
        {
            Pip.Instance.isActive = false;
        });

        Spider.Play("idle3");
        Pip.Instance.isActive = true;
        AddMark("wait");

        // Five Remove calls take away one Bugeye each. RemoveMark sits inside the callback so that
        // WaitForAllMarks below waits for it.
        InventoryController.Instance.Add(InventoryController.InventoryItem.ItemTypes.Pearl, true, () =>
        {
            InventoryController.Instance.Remove(InventoryController.InventoryItem.ItemTypes.Bugeye);
            InventoryController.Instance.Remove(InventoryController.InventoryItem.ItemTypes.Bugeye);
            InventoryController.Instance.Remove(InventoryController.InventoryItem.ItemTypes.Bugeye);
            InventoryController.Instance.Remove(InventoryController.InventoryItem.ItemTypes.Bugeye);
            InventoryController.Instance.Remove(InventoryController.InventoryItem.ItemTypes.Bugeye);
            RemoveMark("wait");
        });

        SceneEventsManager.Instance.SetState("gam5", true);

        yield return WaitForAllMarks();

        yield return StartCoroutine(CommonCutsceneEnd());
        SaveManager.Instance.Save();
    }
}
