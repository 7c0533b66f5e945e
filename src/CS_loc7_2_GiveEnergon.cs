/*
 * Plays the handover of the energon to the king. Pip is frozen while the king's give and get
 * animations run, and the get animation's events move the box props. Looping 2D sounds then start
 * at the king's position. The energon leaves the inventory, the give state is set and all of Pip's
 * spikes are cleared, and the game is saved after the common cutscene end.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 7 локация, кат-сцена дачи энергона королю
/// </summary>
public class CS_loc7_2_GiveEnergon : CutsceneBase
{
    #region Public types and variables
    [Header("Local elements")]
    public MultiObjectAnimation King;
    public MultiObjectAnimation Misc;
    public RadioBubbles Bubbles;
    public SO_loc7_2_KingCtrl KingCtrl;

    public CircleArea KingSfx;

    #endregion

    #region Public functions
    override public void Play()
    {
        StartCoroutine(Cutscene());
    }

    #endregion

    // Корутина кат-сцены
    IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin());
        Bubbles.DisableAll();

        KingCtrl.StopWiggle();

        // Both animations are loaded before anything plays, so the give overlay and the get
        // animation can start together.
        yield return King.PreloadAdditioanl("give");
        yield return King.PreloadMain("get");

        Pip.Instance.isActive = false;
        King.PlayAdditional("give", null, true, null, (x) => Pip.Instance.isActive = true);

        SoundManager.Instance.PlaySound("l08d_sound_49-50");
        yield return King.Play("get", null, (x) =>
        {
            // Event value 1 shows the rope; every other event value slides the box.
            if (x.eventInt == 1)
            {
                Misc.ActivateSprite("rope");
            }
            else
            {
                Misc.GetSprite("box").transform.DOLocalMove(new Vector3(-0.5642632f, -28.46804f), 0.5f);
            }
        });
        King.Play("getloop");

        yield return King.PlayAdditional("energonin", null, true);

        // The channels are registered before PlaySound2D plays looping sounds on them.
        SoundManager.Instance.AddChannel("energonin", SoundManager.MixerGroups.Sfx);
        SoundManager.Instance.AddChannel("kinghappy", SoundManager.MixerGroups.Sfx);
        SoundManager.Instance.PlaySound2D("energonin", "l08d_sound_50-hifrq_loop", KingSfx, true);
        SoundManager.Instance.PlaySound2D("kinghappy", "l08d_sound_50-loop_of_joy", KingSfx, true);
        Misc.ActivateSprite("boxinside");
        Misc.PlayAdditional("energon", null, false);
        InventoryController.Instance.Remove(InventoryController.InventoryItem.ItemTypes.Energon);
        SceneEventsManager.Instance.SetState("give", true);

        // Passes the negated current count, so 3 spikes gives -3.
        yield return Pip.Instance.AddSpikes(-Pip.Instance.SpikesCount);

        yield return StartCoroutine(CommonCutsceneEnd());
        SaveManager.Instance.Save();
    }

}
