/*
 * Turns off both MrCap bubbles, as MrCapEat does, and plays "help" with Pip frozen. MrCap then
 * plays "scared" and stays in "scaredloop", and a 2D sound starts on SfxArea. Finally "savecap" is
 * set, Pip loses a spike, the cutscene ends and the game is saved.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CS_loc7_MrCapHelp : CutsceneBase {
    #region Local elements
    [Header("Local elements")]
    public MultiObjectAnimation MrCap;
    public ClickBubble MrCapHelpCB;
    public ClickBubble MrCapEatCB;
    public CircleArea SfxArea;
    #endregion

    [ContextMenu("Play")]
    public override void Play(){
        StartCoroutine(Cutscene());
    }
    
    private IEnumerator Cutscene(){
        yield return StartCoroutine(CommonCutsceneBegin());

        MrCapEatCB.Enabled = false; MrCapHelpCB.Enabled = false;

        yield return MrCap.Play("help", null, null, 
        delegate{
            Pip.Instance.isActive = false;     
            MrCap.ActivateSprite("brevno2");         
            SoundManager.Instance.StopChannel("mrcap");   
            SoundManager.Instance.PlaySound("l07_mrcap5");
        });
        Pip.Instance.isActive = true;    

        // Что случилось
        SoundManager.Instance.PlaySound("l08d_sound_63");

        // The frame delegate tweens the current animation object to a fixed local position over
        // 0.25 s.
        yield return MrCap.Play("scared", null, delegate(tk2dSpriteAnimationFrame obj) {
            MrCap.CurrentAnimation.transform.DOLocalMove(new Vector3(1.738f, -12.598f, 13), 0.25f);
        }, null);

        // Not yielded, so the loop keeps running after the cutscene ends.
        MrCap.Play("scaredloop");

        // В пещере страшно
        SoundManager.Instance.PlaySound2D("mecap", "l08d_sound_64", SfxArea, true);

        SceneEventsManager.Instance.SetState("savecap", true);
    
        yield return Pip.Instance.AddSpikes(-1);   

        yield return StartCoroutine(CommonCutsceneEnd());
       
        SaveManager.Instance.Save();
    }
}
