/*
 * Turns off both MrCap bubbles and plays "suck" with Pip frozen and the "mrcap" channel stopped.
 * It then shows the "brevno2" sprite, adds a spike to Pip and records a "kill" world event, ends
 * the cutscene and saves.
 */
using UnityEngine;
using System.Collections;

public class CS_loc7_MrCapEat : CutsceneBase {

    #region Local elements
    [Header("Local elements")]
    public MultiObjectAnimation MrCap;
    public ClickBubble MrCapHelpCB;
    public ClickBubble MrCapEatCB;
    #endregion

    [ContextMenu("Play")]
    public override void Play(){
        StartCoroutine(Cutscene());
    }
    
    private IEnumerator Cutscene(){
        yield return StartCoroutine(CommonCutsceneBegin());

        MrCapEatCB.Enabled = false; MrCapHelpCB.Enabled = false;

        // Ам
        yield return MrCap.Play("suck", null, null, 
        delegate{
            Pip.Instance.isActive = false;                     
            SoundManager.Instance.StopChannel("mrcap");   
            SoundManager.Instance.PlaySound("l07_mrcap4");
        });

        MrCap.ActivateSprite("brevno2");
        MrCap.Disable(true, false, false);
        Pip.Instance.isActive = true;        

        yield return Pip.Instance.AddSpikes(1);

        // The last argument is the count of "kill" events, read before this one is added.
        WorldEvents.Instance.AddEvent(6, "kill", true, WorldEvents.Instance.GetEventsByTag("kill").Length);

        yield return StartCoroutine(CommonCutsceneEnd());
        SaveManager.Instance.Save();
    }
}
