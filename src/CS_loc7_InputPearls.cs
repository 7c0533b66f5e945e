/*
 * Puts each Pearl the player holds into a five-slot input, one pearl per loop pass. Each pearl is
 * removed from the inventory. Then the first slot whose "pearlN" flag is unset gets Pip walked
 * over, its insert animation played, its sprite shown and its flag set. With all five flags set,
 * Finish hands off to EnergonOutCS. Otherwise InputCtrl rechecks the count, the cutscene ends and
 * the game is saved.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CS_loc7_InputPearls : CutsceneBase {
    #region Local elements
    [Header("Local elements")]
    public MultiObjectAnimation InputAnims;
    public ClickBubble InputCB, QuestCB, TakeEnergonCB;
    public SO_loc7_InputCtrl InputCtrl;
    public MultiObjectAnimation Misc;
    public CutsceneBase EnergonOutCS;
    #endregion

    public override void Play(){
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene(){
        yield return StartCoroutine(CommonCutsceneBegin(-1.9f, 2.4f));
        
        // count is read once, before any removal, so the loop runs once per pearl held now. With
        // zero pearls it goes straight to the five-flag check.
        int count = InventoryController.Instance.ItemsCount(InventoryController.InventoryItem.ItemTypes.Pearl);
        Debug.Log("Pearls count::" + count);
        // Waits one frame at a time until AddQueue is empty, so the removals below start only once
        // it holds no entries.
        while(InventoryController.Instance.AddQueue.Count != 0)
            yield return new WaitForEndOfFrame();
        for(int i = 0; i < count; i++){
            // The Remove callback clears the "remove" mark, and WaitForAllMarks blocks until then,
            // so each removal completes before its slot is filled.
            AddMark("remove");
            InventoryController.Instance.Remove(InventoryController.InventoryItem.ItemTypes.Pearl, true, 
            delegate{
                RemoveMark("remove");
            });
            yield return WaitForAllMarks();
            // Slots fill in fixed order 1 to 5. For example, with pearl1 and pearl2 set from
            // earlier, two held pearls go to slots 3 and 4. If all five are set, a pearl is still
            // removed but nothing plays.
            if (!SceneEventsManager.Instance.GetState("pearl1")){
                yield return MovePip(-5.705f, Directions.RIGHT);
                // The last delegate freezes Pip and plays the slot sound; Pip is reactivated only
                // after the animation is switched off and the slot sprite is shown.
                yield return InputAnims.Play("in1", null, null, 
                delegate{ 
                    Pip.Instance.isActive = false; 
                    SoundManager.Instance.PlaySound("l07_mac2");
                });
                InputAnims.ActivateAnimation("in1", false);
                InputAnims.ActivateSprite("pearl1");
                Pip.Instance.isActive = true;
                SceneEventsManager.Instance.SetState("pearl1", true);
                Debug.Log("enter pearl 1");
            }else if (!SceneEventsManager.Instance.GetState("pearl2")){
                yield return MovePip(-0.86f, Directions.LEFT);
                yield return InputAnims.Play("in2", null, null, 
                delegate{ 
                    Pip.Instance.isActive = false; 
                    SoundManager.Instance.PlaySound("l07_mac3");
                });
                InputAnims.ActivateAnimation("in2", false);
                InputAnims.ActivateSprite("pearl2");
                Pip.Instance.isActive = true;
                SceneEventsManager.Instance.SetState("pearl2", true);
                Debug.Log("enter pearl 2");
            }else if (!SceneEventsManager.Instance.GetState("pearl3")){
                yield return MovePip(-5.713f, Directions.RIGHT);
                yield return InputAnims.Play("in3", null, null, 
                delegate{ 
                    Pip.Instance.isActive = false; 
                    SoundManager.Instance.PlaySound("l07_mac4");
                });   
                InputAnims.ActivateAnimation("in3", false);
                InputAnims.ActivateSprite("pearl3");        
                Pip.Instance.isActive = true;
                SceneEventsManager.Instance.SetState("pearl3", true);
                Debug.Log("enter pearl 3");
            }else if (!SceneEventsManager.Instance.GetState("pearl4")){
                yield return MovePip(-0.852f, Directions.LEFT);
                yield return InputAnims.Play("in4", null, null, 
                delegate{ 
                    Pip.Instance.isActive = false; 
                    SoundManager.Instance.PlaySound("l07_mac5");
                });
                InputAnims.ActivateAnimation("in4", false);
                InputAnims.ActivateSprite("pearl4");
                Pip.Instance.isActive = true;
                SceneEventsManager.Instance.SetState("pearl4", true);
                Debug.Log("enter pearl 4");
            }else if (!SceneEventsManager.Instance.GetState("pearl5")){
                yield return MovePip(-4.315f, Directions.RIGHT);
                yield return InputAnims.Play("in5", null, null, 
                delegate{ 
                    Pip.Instance.isActive = false; 
                    SoundManager.Instance.PlaySound("l07_mac6");
                });
                InputAnims.ActivateAnimation("in5", false);
                InputAnims.ActivateSprite("pearl5");
                Pip.Instance.isActive = true;
                SceneEventsManager.Instance.SetState("pearl5", true);
                Debug.Log("enter pearl 5");
            }
        }
        Debug.Log("end input");
        // Checked after the loop, so filling the fifth slot goes to Finish and skips
        // CommonCutsceneEnd, the recheck and the save.
        if (SceneEventsManager.Instance.GetState("pearl1") && SceneEventsManager.Instance.GetState("pearl2") && SceneEventsManager.Instance.GetState("pearl3") &&
        SceneEventsManager.Instance.GetState("pearl4") && SceneEventsManager.Instance.GetState("pearl5")) {
            yield return Finish();
            yield break;
        }        
        InputCtrl.CheckPerlsCount();
        yield return StartCoroutine(CommonCutsceneEnd());

        SaveManager.Instance.Save();
    }

    private IEnumerator Finish(){
        // Hides the bubbles and the "energhon" object, waits two seconds, then starts EnergonOutCS
        // without waiting on it.
        InputCB.Enabled = false; QuestCB.Enabled = false;
        Misc.GetObject("energhon").SetActive(false);
        yield return new WaitForSeconds(2f);
        EnergonOutCS.Play();
    }

    [ContextMenu("Test")]
    private void Test(){
        StartCoroutine(Finish());
    }
}
