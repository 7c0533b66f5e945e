/*
 * Moves Pip from the snowfield into the Lifter's cave and rebuilds the cave from the stored scene
 * states. If Pip is inactive, Pip is first dug out of the snow, placed and given the Astral
 * ability. Pip then walks to x 118, the camera follows to x 125, the cave sounds start, and the
 * Lifter, radio and aquarium are set from the "head", "disco" and "fish" states. Two fade layers
 * then reveal the cave, the borders and step sounds change, "cave" is set, and the game is saved.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

// Arrive at Lifter's cave
public class CS_loc5_CaveEnter : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Lifter;
    public MultiObjectAnimation Radio;
    public MultiObjectAnimation Aqua;
    public ClickBubble CaveEnterClickBubble;
    public tk2dSprite[] FadeLayer1;
    public tk2dSprite[] FadeLayer2;
    public Transform BorderLeftTough;
    public Transform BorderRight;
    public Transform BorderRightTough;
    public GameObject CaveFloor;
    public GameObject SnowHolder;
    public GameObject LifterCtrl;
    public PipStepSfx StepSfx;
    public GameObject[] HideObjects;
    public ClickBubble CaveExitClickBubble;
    public GameObject CaveLight;
    public GameObject Ground;
    public tk2dSprite BlackCover;
    public ClickBubble GetFishCB;
    public GameObject[] ShowObjects;
    public ClickArea PipUnderSnowClickArea;
    public MultiObjectAnimation Nosorog;
    public SO_loc5_Radio RadioCtrl;
    public ClickBubble GetLampCB;
    public GameObject[] FadeLayerHolders;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin(111, -0.5f, Ease.InOutQuad, 1f, 0.75f, null, true));

        // The lamp bubble is offered only once trash is set but head is not, and only if the
        // bubble is not already enabled. At the same time the Lifter's lamp sprite switches from
        // lamp1 to lamp2.
        if (SceneEventsManager.Instance.GetState("trash") && !SceneEventsManager.Instance.GetState("head") && !GetLampCB.Enabled)
        {
            GetLampCB.Enable();
            Lifter.ActivateSprite("lamp1", false);
            Lifter.ActivateSprite("lamp2", true);
        }

        if (!Pip.Instance.isActive)
        {
            PipUnderSnowClickArea.gameObject.SetActive(false);

            // The snow piece slides to local y -2.53 over 1.5 seconds while pipsnow plays. The
            // callback places Pip at x 98.71 facing right, enables Astral and shows the ground.
            Nosorog.GetAdditional("pipsnow").transform.DOLocalMoveY(-2.53f, 1.5f);
            yield return Nosorog.PlayAdditional("pipsnow", () =>
            {
                Pip.Instance.isActive = true;
                Pip.Instance.PlacePip(98.71f, -2.238f, Directions.RIGHT);
                AbilityManager.Instance.EnableAbility(AbilityManager.Abilities.Astral);
                Ground.SetActive(true);
            });
        }
        CaveEnterClickBubble.Enabled = false;
        CaveExitClickBubble.Enabled = true;

        Pip.Instance.MoveToPoint(118);
        Pip.Instance.ExecuteCommands();
        // Polls once a second, so the camera can start moving up to a second after Pip passes x
        // 110 on the way to 118.
        while (Pip.Instance.transform.localPosition.x < 110)
        {
            yield return new WaitForSeconds(1);
        }

        yield return FollowingCamera.Instance.MoveTo(125, 1.5f, 1.5f, 2.5f).WaitForCompletion();

        Resources.UnloadUnusedAssets();
        LifterCtrl.SetActive(true);

        Pip.Instance.PlacePip(118, Pip.Instance.transform.position.y, Directions.RIGHT);

        // Two channels go to the Sfx group and four to the Loop group. The fire loop plays at half
        // volume.
        SoundManager.Instance.AddChannel("liftercave", SoundManager.MixerGroups.Sfx);
        SoundManager.Instance.AddChannel("aqua", SoundManager.MixerGroups.Sfx);
        SoundManager.Instance.AddChannel("lifter", SoundManager.MixerGroups.Loop);
        SoundManager.Instance.AddChannel("lifter_veter", SoundManager.MixerGroups.Loop);
        SoundManager.Instance.AddChannel("lifter_drops", SoundManager.MixerGroups.Loop);
        SoundManager.Instance.AddChannel("kamin_fire", SoundManager.MixerGroups.Loop);

        SoundManager.Instance.SetChannelVolume("kamin_fire", 0.5f);
        SoundManager.Instance.PlaySoundLoop("lifter_veter", "veter-v-peshere");
        SoundManager.Instance.PlaySoundLoop("lifter_drops", "dropsInLifterCave");
        SoundManager.Instance.PlaySoundLoop("kamin_fire", "l05_s08a_loop_fire_low");

        // With head set, the Lifter controller and radio are turned off, the Lifter shows only
        // rheadloop, the aquarium shows fish12 and the spittle loop plays.
        if (SceneEventsManager.Instance.GetState("head"))
        {
            LifterCtrl.gameObject.SetActive(false);
            Radio.Disable(true);
            Lifter.Disable(true, false, false);
            Lifter.PlayAdditional("rheadloop");
            Aqua.Play("fish12");

            SoundManager.Instance.PlaySoundLoop("lifter", "l05_cave_s11_Lman_spittle_loop");
        }
        else
        {
            if (SceneEventsManager.Instance.GetState("disco"))
            {
                // Radio music starts on radio_stereo after a delay of 2. That channel is not added
                // in this method.
                Delay.Instance.InvokeWithDelay(() =>
                {
                    SoundManager.Instance.PlaySoundLoop("radio_stereo", "lifter_radio_4loc_music");
                }, 2);

                // In the disco branch, fish chooses between disco with the show channel and change
                // with the aquachange channel.
                if (SceneEventsManager.Instance.GetState("fish"))
                {
                    Aqua.Play("disco");
                    SoundManager.Instance.PlayChannel("show", true);
                }
                else
                {
                    Aqua.Play("change");
                    SoundManager.Instance.PlayChannel("aquachange");
                }
            }
            else
            {
                // Without disco, the radio is smacked and the aquarium shows fish12 if fish is
                // set, otherwise fish1.
                RadioCtrl.Smack();
                if (SceneEventsManager.Instance.GetState("fish"))
                    Aqua.Play("fish12");
                else
                    Aqua.Play("fish1");
            }

            Radio.Play("ridle");
        }
        Aqua.PlayAdditional("vodo1");
        Aqua.PlayAdditional("vodo2");

        BlackCover.color = Color.black;
        BlackCover.gameObject.SetActive(true);

        Helpers.SetActiveObjects(HideObjects, false);
        Helpers.SetActiveObjects(ShowObjects, true);
        SnowHolder.SetActive(false);

        FollowingCamera.Instance.Zoom = 1.3f;
        SoundManager.Instance.MusAudio.DOFade(0, 1);

        yield return new WaitForSeconds(1.5f);

        yield return Helpers.DoFade(FadeLayer1, 0, 0.5f).WaitForCompletion();
        SoundManager.Instance.PlaySound("aqua", "l05_cave_s08a_fish_airbubbles_loop");

        SceneEventsManager.Instance.SetState("cave", true);

        // By now the one-second music fade has run for at least two seconds, so Stop ends a track
        // that is already silent.
        SoundManager.Instance.MusAudio.Stop();

        yield return Helpers.DoFade(FadeLayer2, 0, 0.5f).WaitForCompletion();
        Helpers.SetActiveObjects(FadeLayerHolders, false);

        // Borders move to the cave's x range: right 149, right tough 150, left tough 105.
        Helpers.MoveToX(BorderRight, 149);
        Helpers.MoveToX(BorderRightTough, 150);
        Helpers.MoveToX(BorderLeftTough, 105);

        CaveFloor.SetActive(true);

        StepSfx.SfxName = "step";
        StepSfx.SfxCount = 4;
        Ground.SetActive(false);

        CaveLight.SetActive(true);

        // Holding the fish enables the fish bubble and turns off the fish help.
        if (InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.Fish))
        {
            GetFishCB.Enable();
            HelpManager.Instance.DisableHelp("fish");

            Debug.Log("LOCAL= have fish");
        }

        HelpManager.Instance.WaitForHelp("cave");

        yield return new WaitForSeconds(0.5f);

        yield return StartCoroutine(CommonCutsceneEnd());

        SaveManager.Instance.Save();
    }
}
