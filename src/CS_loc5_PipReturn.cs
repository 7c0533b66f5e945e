/*
 * Plays the lifter taking the lamp from Pip and sending Pip back. It enables the bubble for
 * getting the lamp and disables the radio help bubble. It runs the "pipreturn" clip, using that
 * clip's frame events to swap sprites. It then places Pip, gives control back and removes the
 * LampTech item from the inventory.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;

public class CS_loc5_PipReturn : CutsceneBase
{
    
    [Header("Local elements")]
    public MultiObjectAnimation Lifter;
    public ClickBubble          GetLampClickBubble;
    public ClickBubble          HelpRadioCB;
    public CircleArea           LifterSfx;
    
    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin(128f, 2.8f, Ease.InOutQuad, 0.85f));
        GetLampClickBubble.Enabled = true;
        HelpRadioCB.Disable();
        
        // Pip's queued commands are cleared before the clip, again in the clip callback and once
        // more afterwards. This means input given during the cutscene is not carried out once Pip
        // is active again.
        Pip.Instance.ClearPreCommands();
        Pip.Instance.ClearCommand();
        yield return Lifter.PlayAdditional("pipreturn", null, true, delegate
        {
            Pip.Instance.ClearPreCommands();
            Pip.Instance.ClearCommand();
            Pip.Instance.isActive = false;
            // The callback hides the lifter's main animation and its "pip" additional, so the
            // "pipreturn" clip is the only thing showing the scene.
            Lifter.Disable(true, false, false);
            Lifter.ActivateAdditional("pip", false);
            SoundManager.Instance.PlaySound("l05_cave_s13_Lman_nkoks_the_lamp_out_of_Pip");
        }, delegate(tk2dSpriteAnimationFrame x)
        {
            // The frame event value picks the change: 0 shows the "lamp2" sprite, and any other
            // value switches the lifter's "idle" animation on.
            if (x.eventInt == 0) 
            {
               Lifter.ActivateSprite("lamp2", true);
            }
            else Lifter.ActivateAnimation("idle", true);
        });
        
        // Pip is placed at a fixed point (138.79, -2.2) facing right before being reactivated,
        // whatever its position was before the cutscene.
        Pip.Instance.PlacePip(138.79f, -2.2f, Directions.RIGHT);
        Pip.Instance.isActive = true;            
        Pip.Instance.ClearPreCommands();
        Pip.Instance.ClearCommand();
        InventoryController.Instance.Remove(InventoryController.InventoryItem.ItemTypes.LampTech);
        
        yield return StartCoroutine(CommonCutsceneEnd());
    }
}
