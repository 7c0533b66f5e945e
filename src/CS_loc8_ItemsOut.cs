/*
 * Plays the scene where the controller searches Pip and takes every inventory item. A temporary
 * sprite is built for each item and shown flying out one at a time. Pip is then returned and
 * replaced, the camera and right border are moved, and the object lists are swapped. Finally the
 * inventory is cleared, the scene state is set to "pass", and the game is saved.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class CS_loc8_ItemsOut : CutsceneBase 
{
	[Header("Local elements")]

	public MultiObjectAnimation Controller;
	public MultiObjectAnimation Misc;

    public Vector2 ItemsShift;

    public Transform BorderRight;

    public GameObject [] ActivateObjects;
    public GameObject [] DeactivateObjects;

    public SO_loc8_Controller ControllerCtrl;

    public ClickBubble ItemsOutCB;

		
	/// <summary>
	/// Cleared only by EndAnim.
	/// </summary>
	private bool _waitAnim;


	[ContextMenu("Play")]
	public override void Play()
	{
		StartCoroutine(Cutscene());
	}

	private IEnumerator Cutscene()
	{
		yield return StartCoroutine(CommonCutsceneBegin());


        ItemsOutCB.Disable();

        SoundManager.Instance.PlaySound("l08d_sound_59");
        yield return Controller.Play("gloves");

        Pip.Instance.isActive = false;
        SoundManager.Instance.PlaySound("pip_openmouth");
		yield return Misc.PlayAdditional("open");
		yield return Controller.Play("shmonin");

        // The count is read once. The items list is cleared only after the loop, so indices stay
        // valid throughout.
        int itemsCount = InventoryController.Instance.Items.Count;

        GameObject [] items = new GameObject[itemsCount];
        for(int i = 0; i < itemsCount; i++)
        {
            // Each item becomes a new inactive GameObject showing the item's FlyImage sprite, for
            // example "item0", "item1".
            GameObject itemObj = new GameObject("item" + i);
            SpriteRenderer itemRend = itemObj.AddComponent<SpriteRenderer>();
            itemRend.sprite = InventoryController.Instance.Items[i].ItemObject.FlyImage.sprite;
            itemObj.SetActive(false);
            items[i] = itemObj;
        }

        Controller.ActivateObject("mask", true);

        // The animated "item" transform acts as the anchor that each temporary sprite is parented
        // to.
        var item = Controller.GetObject("item").transform;

        for(int i =0; i < itemsCount; i++)
		 {
            SoundManager.Instance.PlaySound("l08d_sound_60");
		    yield return Controller.Play("shmon", null, x=>
            {
                items[i].SetActive(true);
                items[i].transform.position = item.position;
                items[i].transform.parent = item;
                // Moving 0.02 toward the camera on z places the item sprite in front of its
                // anchor.
                items[i].transform.Translate(0,0,-0.02f);
                
                item.GetComponent<Animation>().Play();
                // The mark is removed 1.5 seconds later, so WaitForAllMarks keeps the next item
                // from starting before the current one hides.
                AddMark("wait");
                Delay.Instance.InvokeWithDelay(()=>
                {
                    RemoveMark("wait");
                    items[i].SetActive(false);
                }, 1.5f);
            });
            yield return WaitForAllMarks();
		 }

        Controller.ActivateObject("mask", false);

		Misc.ActivateAdditional("open", false);

		// The camera pan is not awaited and runs while the mouth closes.
		FollowingCamera.Instance.MoveTo(-11.5f, -29f, 1, 1, Ease.InOutQuad, false);
        yield return Misc.PlayAdditional("close");
        yield return Controller.PreloadMain("return");
        Misc.ActivateAdditional("close", false);
        
        SoundManager.Instance.PlaySound("l08d_sound_61");
        Controller.PlayAdditional("pipreturn");

        yield return Controller.Play("return");

        Controller.ActivateAdditional("pipreturn", false);        

        ControllerCtrl.ReturnPip();
        // Pip is placed at fixed coordinates facing right before control is given back.
        Pip.Instance.PlacePip(-20.48f, -31.34f, Directions.RIGHT);
        Pip.Instance.isActive = true;
        
        yield return Controller.Play("shmonout");
        Controller.Play("idle");

        FollowingCamera.Instance.MoveTo(-10,FollowingCamera.Instance.transform.position.y, 1, 5, Ease.InOutQuad, false).SetEase(Ease.Linear);

        // Moving the right border to x = 103 widens the area the player can reach.
        Helpers.MoveToX(BorderRight,103);

        Helpers.SetActiveObjects(ActivateObjects, true);
        Helpers.SetActiveObjects(DeactivateObjects, false);

        // Clearing before Rebuild makes the inventory UI show no items.
        InventoryController.Instance.Items.Clear();
        InventoryController.Instance.Rebuild();

		SceneEventsManager.Instance.SetState("pass");
		
		yield return StartCoroutine(CommonCutsceneEnd());
        // The save happens after CommonCutsceneEnd, so it records the cleared inventory and the
        // "pass" state.
        SaveManager.Instance.Save(0);
	}

    private void EndAnim()
    {
        _waitAnim = false;
    }

    [ContextMenu("Test")]
    private void Test()
    {
        var item = Controller.GetObject("item").transform;
        item.GetComponent<Animation>().Play();
    }

}
