/*
 * Frames the camera and swaps both Choo3 bubbles for the drum bubble. Pip then roars, with two
 * delayed echoes on a temporary "roar" channel, and after 1.5 s Choo3's "lavina" animation runs.
 * When it completes, "branch3" is shown, the "drum" additional starts and the channel is removed.
 * Pip then gains one spike and a "kill" world event is recorded before the cutscene ends and the
 * game saves.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CS_loc5_RoarChoo3 : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Choo3;
    public ClickBubble GetDrumClickBubble;
    public ClickBubble Choo3HelpClickBubble;
    public ClickBubble Choo3RoarClickBubble;


    public override void Play()
    {
        StartCoroutine(Cutscene());
    }


    IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin(-23f, 4f, Ease.InOutQuad, 1f, 2f));

        Choo3HelpClickBubble.Enabled = false;
        Choo3RoarClickBubble.Enabled = false;
        GetDrumClickBubble.Enabled = true;

        Pip.Instance.PlayAnimation("Roar", Directions.LEFT);

        SoundManager.Instance.AddChannel("roar", SoundManager.MixerGroups.Sfx);
        // Both echoes go to the same channel, one at 0.25 s and one at 1.2 s. The volume is set
        // between the two calls.
        SoundManager.Instance.PlaySoundWithDelay("roar", "roar_echo", 0.25f);
        SoundManager.Instance.SetChannelVolume("roar", 0.35f);

        SoundManager.Instance.PlaySoundWithDelay("roar", "roar_echo", 1.2f);

        yield return new WaitForSeconds(1.5f);

        Choo3.Play("lavina", null, null, () =>
        {
            Choo3.ActivateSprite("snow", false);
            Choo3.ActivateSprite("branch1", false);
            // Pip is switched off from inside the animation callback and switched back on only
            // after WaitForAnimationCompleted returns.
            Pip.Instance.isActive = false;

            SoundManager.Instance.PlaySound("l05_s01_avalanche", 1f);

        });

        yield return StartCoroutine(Choo3.WaitForAnimationCompleted());

        Choo3.ActivateSprite("branch3", true);
        Pip.Instance.isActive = true;
        Choo3.ActivateAnimation("lavina", false);
        Choo3.PlayAdditional("drum", null, false);

        // Removed only after the lavina wait, which is about 1.5 s past the second echo's 1.2 s
        // delay.
        SoundManager.Instance.RemoveChannel("roar");

        yield return Pip.Instance.AddSpikes(1);

        // The last argument is the number of events already tagged "kill", read just before the
        // new one is added; with two existing kills it passes 2.
        WorldEvents.Instance.AddEvent(4, "kill", true, WorldEvents.Instance.GetEventsByTag("kill").Length);


        yield return FollowingCamera.Instance.MoveToCrop(0.5f);

        yield return StartCoroutine(CommonCutsceneEnd());

        SaveManager.Instance.Save();
    }

}
