/*
 * Plays the cutscene in which Outs takes the wrench and raises a gun. It enables the "CB_Kill" and
 * "CB_Hit" radio bubbles. The "key" overlay deactivates Pip, and the "energon" animation plays.
 * The code stops three sound channels and starts a gun loop on a new "outsgun" channel. It adds
 * the Energon item, then switches the game into action-scene mode with no save.
 */
using System.Collections;
using UnityEngine;

public class CS_loc6_2_OutsWrech : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Outs;

    public RadioBubbles Bubbles;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin());
        Bubbles.EnableRadio("CB_Kill", "CB_Hit");
        // The first callback chains the "wait" overlay. The second deactivates Pip and plays the
        // wrench sound.
        Outs.PlayAdditional("key", () => Outs.PlayAdditional("wait"), true, () =>
        {
            Pip.Instance.isActive = false;
            SoundManager.Instance.PlaySound("l08d_sound_04");
        });
        yield return Outs.Play("energon");
        SoundManager.Instance.RemoveChannel("laugh");
        SoundManager.Instance.RemoveChannel("energon");
        SoundManager.Instance.RemoveChannel("outs");
        Outs.Play("loop");
        // The "outsgun" channel has to exist before PlaySoundLoop uses it. The hit and kill
        // cutscenes remove it.
        SoundManager.Instance.AddChannel("outsgun", SoundManager.MixerGroups.Sfx);
        SoundManager.Instance.PlaySoundLoop("outsgun", "l08d_sound_05");
        InventoryController.Instance.Add(InventoryController.InventoryItem.ItemTypes.Energon);
        yield return StartCoroutine(CommonCutsceneEnd());
        // These run after CommonCutsceneEnd, so they are the last settings for mode, camera and
        // abilities.
        Globals.Instance.GameMode = Globals.GameModes.ActionScene;
        FollowingCamera.Instance.CameraAct = CameraAction.CutScene;
        AbilityManager.Instance.HideAbilities();
    }
}
