/*
 * Starts the drum fire game. It frames the camera, fades the music out over 1 s, disables the
 * shaman, drum and crystal bubbles and the Astral ability, and waits while Pip takes over the
 * drum. Next it mutes both shamans' sfx channels and raises each shaman into "play". Choo1's
 * callback starts the positional fire music and fades in two fire effects, and their events spark
 * the cave light and enable tapping. It then narrows the walk borders to x 42..65, shows both
 * leave-drum areas and activates FireGame.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;


public class CS_loc5_UseDrum : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Fire;
    public MultiObjectAnimation StayFace;
    public MultiObjectAnimation Choo1;
    public MultiObjectAnimation Choo2;
    public Transform BorderRight;
    public Transform BorderLeft;
    public ClickBubble UseDrumClickBubble;
    public ClickBubble Choo1ClickBubble;
    public ClickBubble Choo2ClickBubble;
    public ClickBubble CristalClickBubble;
    public ClickArea LeaveDrumLeft;
    public ClickArea LeaveDrumRight;
    public CircleArea FireGameMusicArea;
    public GameObject FireGame;
    public SO_loc5_CaveLight CaveLight;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }


    IEnumerator Cutscene()
    {

        //----INITIAL CUTSCENE
        yield return StartCoroutine(CommonCutsceneBegin(53.3f, 0.2f, Ease.InOutQuad, 1.7f, 1.5f));

        SoundManager.Instance.MusAudio.DOFade(0f, 1f);

        UseDrumClickBubble.Enabled = false;
        Choo1ClickBubble.Enabled = false;
        Choo2ClickBubble.Enabled = false;
        CristalClickBubble.Enabled = false;
        AbilityManager.Instance.DisableAbility(AbilityManager.Abilities.Astral);

        StayFace.Play("stayface", null, null, () =>
        {
            // Pip is made inactive from the stayface callback and is not switched back on in this
            // cutscene.
            Pip.Instance.isActive = false;

        });

        SoundManager.Instance.PlaySound("l05_s12_Pip_takes_over_drum", 1f);

        yield return StartCoroutine(StayFace.WaitForAnimationCompleted());

        // Both shaman sfx channels are muted rather than stopped, so they can later be unmuted
        // without restarting.
        SoundManager.Instance.GetChannelAudio("choo1sfx").mute = true;
        SoundManager.Instance.GetChannelAudio("choo2sfx").mute = true;

        StayFace.Play("sfloop");

        Choo1.Play("up", () =>
        {
            Choo1.Play("play", null, null, null);

            SoundManager.Instance.PlaySound2D("firegame", "5loc_sham_play", FireGameMusicArea, FollowingCamera.Instance.transform);
            
            Helpers.DoFade(Fire.GetAdditional("fx1").Sprite, 0f, 1f, 2f);
            Helpers.DoFade(Fire.GetAdditional("fx2").Sprite, 0f, 1f, 2f);
            // Event 0 starts fx2 only while fx2 is not playing. Any other event, or a repeated
            // event 0 while fx2 plays, sparks the cave light and starts the fire game's EnableTap
            // coroutine.
            Fire.PlayAdditional("fx1", null, false, null, (x) =>
            {
                if(x.eventInt == 0 && !Fire.GetAdditional("fx2").Playing){
                    Fire.PlayAdditional("fx2");
                }
                else
                {
                    //Do sparkle of fire
                    CaveLight.Spark();

                    StartCoroutine(FireGame.GetComponent<SO_loc5_FireGame>().EnableTap());
                }
            });
        });

        Choo2.Play("up", () =>
        {
            Choo2.Play("play");
        });


        // These bounds keep Pip between x 42 and 65 around the drum.
        Helpers.MoveToX(BorderLeft, 42f);
        Helpers.MoveToX(BorderRight, 65f);
        LeaveDrumLeft.gameObject.SetActive(true);
        LeaveDrumRight.gameObject.SetActive(true);

        FireGame.SetActive(true);

        yield return new WaitForSeconds(2f);

        yield return StartCoroutine(CommonCutsceneEnd());

        // Set after CommonCutsceneEnd, so these zoom, camera and mode values are the ones left in
        // place for the fire game.
        FollowingCamera.Instance.Zoom = 1.8f;
        FollowingCamera.Instance.CameraAct = CameraAction.CutScene;
        Globals.Instance.GameMode = Globals.GameModes.ActionScene;

    }

}
