/*
 * Holds the spider conversation and the check that decides which spider bubble is offered. The
 * cutscene moves the camera to (3.25, -3.25), lets Pip speak, waits on the spider's "bubble1"
 * additional animation and ends without saving. CheckBugsCount is a separate public entry that
 * switches between the talk bubble and the give-bugs bubble.
 */
using UnityEngine;
using System.Collections;

public class CS_loc7_SpeakWithSpider : CutsceneBase
{
    [SerializeField, Header("Local elements")]
    public MultiObjectAnimation Spider;
    public ClickBubble SpiderSpeakCB;
    public ClickBubble GiveBugsCB;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin(3.25f, -3.25f, DG.Tweening.Ease.InOutQuad));

        yield return StartCoroutine(CommonPipSpeak());
        yield return Spider.PlayAdditional("bubble1");

        yield return StartCoroutine(CommonCutsceneEnd());
    }

    //Проверка количества жуков
    public void CheckBugsCount()
    {
        // Once "gam5" is set, both bubbles are left exactly as they are.
        if (SceneEventsManager.Instance.GetState("gam5"))
        {
            return;
        }

        // With five or more Bugeye items, giving replaces talking. With four, talking stays the
        // only enabled option.
        if (InventoryController.Instance.ItemsCount(InventoryController.InventoryItem.ItemTypes.Bugeye) >= 5)
        {
            GiveBugsCB.Enabled = true;
            SpiderSpeakCB.Enabled = false;
        }
        else
        {
            GiveBugsCB.Enabled = false;
            SpiderSpeakCB.Enabled = true;
        }
    }
}
