/*
 * Ends the drum fire game and returns the scene to normal play. It hides the leave areas and
 * re-enables the character bubbles, the crystal bubble (unless the holder sits near x 0) and the
 * astral ability. It then shuts the fire game, fades the fire effects, plays the hide animation
 * and lowers music. After the fire-game channel fades out, the low fire loop replaces it, the
 * borders are restored and the Choo sound channels are unmuted. If Choo3 is warming, it plays back
 * to its cave idle.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CS_loc5_LeaveDrum : CutsceneBase {

    
    [Header("Local elements")]
    public MultiObjectAnimation Fire;
    public MultiObjectAnimation StayFace;
    public MultiObjectAnimation Choo1;
    public MultiObjectAnimation Choo2;
    public MultiObjectAnimation Choo3;
    public MultiObjectAnimation Cristall;
    public Transform BorderRight;
    public Transform BorderLeft;
    public ClickBubble UseDrumClickBubble;
    public ClickBubble Choo1ClickBubble;
    public ClickBubble Choo2ClickBubble;
    public ClickBubble CristalClickBubble;
    public ClickArea LeaveDrumLeft;
    public ClickArea LeaveDrumRight;
    public ClickArea Choo3iceCA;
    public GameObject FireGame;
    public CircleArea FireSfxArea;
    public Transform CristalHolder;


    public override void Play() {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene() {
        LeaveDrumLeft.gameObject.SetActive(false);
        LeaveDrumRight.gameObject.SetActive(false);
        yield return StartCoroutine(CommonCutsceneBegin(52f, 1.5f, Ease.InOutQuad, 1.5f, 1.5f));
        UseDrumClickBubble.Enabled = true;
        Choo1ClickBubble.Enabled = true;
        Choo2ClickBubble.Enabled = true;
        HelpManager.Instance.DisableHelp("drum");
        // The tolerance is 0.25. A holder at x 0.2 counts as near 0 and leaves the crystal bubble
        // off, while one at x 0.3 enables it.
        if (!Helpers.isNear(CristalHolder.transform.position.x, 0f, 0.25f)) {
            CristalClickBubble.Enabled = true;
        }
        AbilityManager.Instance.EnableAbility(AbilityManager.Abilities.Astral);
        FireGame.SetActive(false);
        SoundManager.Instance.PlaySound("l05_s17_Pip_out_of_snow");
        Helpers.DoFade(Fire.GetAdditional("fx1").Sprite, 1, 0, 1);
        Helpers.DoFade(Fire.GetAdditional("fx2").Sprite, 1, 0, 1);
        StayFace.Play("sfhide");
        SoundManager.Instance.MusAudio.DOFade(0.3f, 1);
        yield return StartCoroutine(StayFace.WaitForAnimationCompleted());
        Pip.Instance.isActive = true;
        StayFace.ActivateAnimation("sfhide", false);
        Choo1.Play("down", delegate {
            Choo1.Play("idle1");
        });
        Choo2.Play("down", delegate {
            Choo2.Play("idle1");
        });
        // The tween is awaited and then killed explicitly before the effects stop and the channel
        // is removed.
        Tweener t = SoundManager.Instance.GetChannelAudio("firegame").DOFade(0f, 1.5f);
        yield return t.WaitForCompletion();
        t.Kill();
        Fire.GetAdditional("fx1").Stop();
        Fire.GetAdditional("fx2").Stop();
        SoundManager.Instance.PlaySound2D("firesfx", "l05_s08a_loop_fire_low", FireSfxArea, FollowingCamera.Instance.transform);
        // The short wait separates starting the new fire loop from removing the old "firegame"
        // channel.
        yield return new WaitForSeconds(0.1f);
        SoundManager.Instance.RemoveChannel("firegame");
        Helpers.MoveToX(BorderLeft, -37.28f);
        if (!SceneEventsManager.Instance.GetState("cave")) {
            Helpers.MoveToX(BorderRight, 135);
        } else {
            Helpers.MoveToX(BorderRight, 149.6f);
        }
        SoundManager.Instance.GetChannelAudio("choo1sfx").mute = false;
        SoundManager.Instance.GetChannelAudio("choo2sfx").mute = false;
        HelpManager.Instance.HideHelp("drum");
        // The null check guards the name comparison. Only "warm" and "warmloop" lead to
        // "warmback", whose callback re-enables the ice click area and plays "incave2".
        if (Choo3.CurrentAnimation != null) {
            if (Choo3.CurrentAnimation.name == "warmloop" || Choo3.CurrentAnimation.name == "warm") {
                Choo3.Play("warmback", delegate {
                    Choo3iceCA.gameObject.SetActive(true);
                    Choo3.Play("incave2");
                });
            }
        }
        yield return StartCoroutine(CommonCutsceneEnd());
        // Zoom is set after CommonCutsceneEnd, so any zoom left by that call is overridden with 1.
        FollowingCamera.Instance.Zoom = 1f;
    }

}
