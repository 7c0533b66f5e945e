/*
 * Quest plays the slots animation with sounds triggered by frame events. CheckPerlsCount decides
 * from scene flags and inventory whether the pearl input bubble or the quest bubble is the
 * clickable one.
 */
using UnityEngine;

public class SO_loc7_InputCtrl : MonoBehaviour
{
    public MultiObjectAnimation InputAnims;
    public ClickBubble QuestCB;
    public ClickBubble InputCB;



    public void Quest()
    {
        // The quest bubble is locked while the animation runs and unlocked in its completion
        // callback, so repeated taps cannot restart it midway.
        QuestCB.Enabled = false;
        InputAnims.PlayAdditional("slots", delegate
        {
            QuestCB.Enabled = true;
        }, true, null, delegate (tk2dSpriteAnimationFrame x)
        {
            // Animation frame events carry an eventInt. Values 0, 2 and 4 play one sound, 1 and 3
            // a second, 5 a third, and any other value plays nothing.
            switch (x.eventInt)
            {
                case 0:
                    SoundManager.Instance.PlaySound("l07_mac1", 1);
                    break;
                case 1:
                    SoundManager.Instance.PlaySound("l07_mac1-1", 1);
                    break;
                case 2:
                    SoundManager.Instance.PlaySound("l07_mac1", 1);
                    break;
                case 3:
                    SoundManager.Instance.PlaySound("l07_mac1-1", 1);
                    break;
                case 4:
                    SoundManager.Instance.PlaySound("l07_mac1", 1);
                    break;
                case 5:
                    SoundManager.Instance.PlaySound("l07_mac1-2", 1);
                    break;
            }
        });
    }

    public void CheckPerlsCount()
    {
        // Once the earthquake has happened, or all five pearl flags are set, the bubbles keep
        // whatever state they already have.
        if (SceneEventsManager.Instance.GetState("earthquake"))
        {
            return;
        }
        if (SceneEventsManager.Instance.GetState("pearl1") &&
            SceneEventsManager.Instance.GetState("pearl2") &&
            SceneEventsManager.Instance.GetState("pearl3") &&
            SceneEventsManager.Instance.GetState("pearl4") &&
            SceneEventsManager.Instance.GetState("pearl5"))
        {
            return;
        }
        // Holding a pearl makes the input bubble clickable and hides the quest bubble; without one
        // it is the other way round.
        if (InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.Pearl))
        {
            InputCB.Enabled = true;
            QuestCB.Enabled = false;
        }
        else
        {
            InputCB.Enabled = false;
            QuestCB.Enabled = true;
        }
    }
}
