/*
 * Scripts this location's cutscenes as subclasses of CutsceneBase. Each Play override starts a
 * Cutscene coroutine, and most of these coroutines wrap their work between CommonCutsceneBegin and
 * CommonCutsceneEnd, then save. Steps are ordered by yielded waits, tweens and animation
 * callbacks. The singletons Pip, FollowingCamera, SoundManager, InventoryController, WorldEvents
 * and SaveManager hold the state these scenes share. Several scenes switch Pip.Instance.isActive
 * off inside an animation callback and back on once the animation returns, so the animation stands
 * in for Pip meanwhile. CS_loc4_Panic also offers SetPanic and SetParty, which put the scene
 * straight into the panic or party state without playing a sequence.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the scare sequence, in which dancers, musicians and Raper react and the Ufo flies away.
/// SetPanic and SetParty set the end states directly.
/// </summary>
public class CS_loc4_Panic : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Musicants;
    public MultiObjectAnimation Raper;
    public MultiObjectAnimation[] Dancers;
    public MultiObjectAnimation Ufo;
    public CircleArea RaperSfx;

    /// <summary>
    /// These click bubbles are disabled right after CommonCutsceneBegin and are not re-enabled
    /// anywhere in this class.
    /// </summary>
    public ClickBubble[] DisableCB;

    /// <summary>
    /// SetParty passes this area, together with the camera transform, to SoundManager.SetMusicArea.
    /// </summary>
    public CircleArea MusicSoundArea;


    [ContextMenu("Play")]
    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {
        // Pip's queued commands are cleared, and the current command loses its Action and gets
        // Pip's own x as its target. Pip therefore stops where it stands instead of finishing a
        // walk or an interaction.
        Pip.Instance.ClearPreCommands();
        if (Pip.Instance.CurrentCommand != null)
        {
            Pip.Instance.CurrentCommand.Action = null;
            Pip.Instance.CurrentCommand.TargetPoint = Pip.Instance.transform.position.x;
        }
        yield return StartCoroutine(CommonCutsceneBegin());

        for (int i = 0; i < DisableCB.Length; i++)
            DisableCB[i].Disable();

        // This move is not awaited. In PipSmoke's call the third argument is the zoom and the
        // fourth the duration, so this 5 s move keeps running through the timed steps that follow.
        FollowingCamera.Instance.MoveTo(0, -10, 1.5f, 5f, Ease.InOutQuad);
        SceneEventsManager.Instance.SetState("scared", true);
        yield return new WaitForSeconds(1.5f);
        SoundManager.Instance.PlaySound("l04_sc06_frightened_screams");
        // Each dancer gets its own coroutine, so all of them react at the same time and the loop
        // does not wait for any of them.
        for (int i = 0; i < Dancers.Length; i++)
            StartCoroutine(ScareDancer(i));
        yield return new WaitForSeconds(2f);
        SoundManager.Instance.PlaySound("l04_sc06_music_breakup");
        // Musicians play idle3 first; when it completes, the music stops and they switch to
        // scared.
        Musicants.Play("idle3", () =>
        {
            SoundManager.Instance.StopMusic();
            Musicants.Play("scared");
        });
        yield return new WaitForSeconds(1f);
        SoundManager.Instance.PlaySound("l08d_sound_40");
        Raper.Play("scared", () =>
        {
            Raper.Play("scaredloop");
        });

        // All ten ray sprites are hidden before the Ufo rises. SetParty turns the same ten back
        // on.
        Ufo.ActivateSprite("ray1", false);
        Ufo.ActivateSprite("ray2", false);
        Ufo.ActivateSprite("ray3", false);
        Ufo.ActivateSprite("ray4", false);
        Ufo.ActivateSprite("ray5", false);
        Ufo.ActivateSprite("ray6", false);
        Ufo.ActivateSprite("ray7", false);
        Ufo.ActivateSprite("ray8", false);
        Ufo.ActivateSprite("ray9", false);
        Ufo.ActivateSprite("ray10", false);

        // The Ufo rises to local y 28 over 2 s and is disabled when the tween completes. The
        // coroutine does not wait for this tween; only the following 1 s wait is awaited.
        Ufo.transform.DOLocalMoveY(28, 2).OnComplete(() =>
        {
            Ufo.Disable();
        });


        yield return new WaitForSeconds(1);
        yield return FollowingCamera.Instance.MoveToPip(0, 0, 1.6f, 1.5f);

        yield return StartCoroutine(CommonCutsceneEnd());
        // The save happens after CommonCutsceneEnd has finished and the frame has reached its end.
        yield return new WaitForEndOfFrame();

        SaveManager.Instance.Save();
    }

    /// <summary>
    /// The index is captured by the callback. After scared, the dancer plays loop if it has a main
    /// animator named loop; otherwise the dancer is disabled. SetPanic applies the same rule.
    /// </summary>
    IEnumerator ScareDancer(int id)
    {
        yield return Dancers[id].Play("scared", () =>
        {
            if (Dancers[id].GetMainAnimator("loop") != null)
                Dancers[id].Play("loop");
            else
                Dancers[id].Disable();

        });
    }

    /// <summary>
    /// Jumps to the panic's end state without animation: music stopped, musicians scared, Ufo
    /// disabled, and dancers either looping or disabled. Raper is left unchanged.
    /// </summary>
    public void SetPanic()
    {
        Debug.Log("LOCAL= Set panic");
        SoundManager.Instance.StopMusic();
        Musicants.Play("scared");
        Ufo.Disable();
        foreach (var d in Dancers)
        {
            if (d.GetMainAnimator("loop") != null)
                d.Play("loop");
            else
                d.Disable();
        }
        
    }

    /// <summary>
    /// Restores the party state: musicians on idle1 and Raper on idle2. The Ufo is placed at local
    /// y 4.21 with its idle and all ten ray sprites shown and roots and lights playing. Music 4_loc
    /// plays, limited to MusicSoundArea as seen from the camera.
    /// </summary>
    public void SetParty()
    {
        Debug.Log("LOCAL= Set party");
        Musicants.Play("idle1");
        Raper.Play("idle2");
        Ufo.ActivateSprite("idle", true);
        Ufo.ActivateSprite("ray1", true);
        Ufo.ActivateSprite("ray2", true);
        Ufo.ActivateSprite("ray3", true);
        Ufo.ActivateSprite("ray4", true);
        Ufo.ActivateSprite("ray5", true);
        Ufo.ActivateSprite("ray6", true);
        Ufo.ActivateSprite("ray7", true);
        Ufo.ActivateSprite("ray8", true);
        Ufo.ActivateSprite("ray9", true);
        Ufo.ActivateSprite("ray10", true);
        Ufo.PlayAdditional("roots");
        Ufo.PlayAdditional("lights");
        Ufo.transform.MoveToLocalY(4.21f); 
        // The volume is set before PlayMusic, so the track starts at 0.5.
        SoundManager.Instance.MusVolume = 0.5f;
        SoundManager.Instance.PlayMusic("4_loc", 5, 1);
        SoundManager.Instance.SetMusicArea(MusicSoundArea, FollowingCamera.Instance.transform);
    }

}

/// <summary>
/// Presses the party button: it hides the btnstartapp additional, clears the pink state and plays
/// the button-down animation. When that animation's callback runs, Eye1 plays up and then idle.
/// </summary>
public class CS_loc4_PartyButton : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Elevator;
    public MultiObjectAnimation Eye1;

    public AudioClip[] ButtonSfx;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {
        // The (string)null cast picks the CommonCutsceneBegin overload that takes a string.
        yield return StartCoroutine(CommonCutsceneBegin((string)null));

        Elevator.ActivateAdditional("btnstartapp", false);
        SceneEventsManager.Instance.SetState("pink", false);
        SoundManager.Instance.PlaySound("lelevator_s03_sound_02_button_down");
        // The eye animation is chained in the callback, but CommonCutsceneEnd starts right after
        // this call without waiting for it.
        Elevator.PlayAdditional("btnstartdis", () =>
        {
            Eye1.Play("up", () => { Eye1.Play("idle"); });
        }, true);

        yield return StartCoroutine(CommonCutsceneEnd());
    }
}

/// <summary>
/// Plays the elevator's arrival. It pans the camera and lowers the elevator, then sets up fish and
/// flowers depending on world events 11 and 12. It fades the open sprite, locks the camera for
/// elevator control and sets the disks to state 3. Finally it saves, and on first arrival it also
/// fills save branch 3.
/// </summary>
public class CS_loc4_PartyStartElevatorArrive : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Elevator;
    public MultiObjectAnimation Eye1;
    public MultiObjectAnimation Raper;
    public MultiObjectAnimation Musicants;
    public MultiObjectAnimation Palm;
    public MultiObjectAnimation Main;

    public ElevatorDisks ElevatorCtrl;
    public Transform ElevatorHolder;

    public GameObject[] ActivateObjects;

    public ClickBubble FishCB;
    public ClickBubble FlowersCB;
    public ClickBubble HelpCB;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {
        // Idle states are set, and the elevator's Animator is forced into ElevatorSleep, before
        // the camera move begins.
        Musicants.Play("idle1");
        Raper.Play("idle");
        Palm.Play("idle");
        Animator Anim = Elevator.GetObject("Elevator").GetComponent<Animator>();
        Anim.Play("ElevatorSleep");

        yield return StartCoroutine(CommonCutsceneBegin(-6, -7, Ease.InOutQuad, 1.9f, 1));
        yield return new WaitForSeconds(3);

        // These MoveTo overloads are started as coroutines. Elsewhere in the file, other overloads
        // return tweens that are awaited with WaitForCompletion.
        yield return StartCoroutine(FollowingCamera.Instance.MoveTo(new Vector3(-6, -4, -500), 0.5f, 12));
        yield return new WaitForSeconds(3);
        yield return StartCoroutine(FollowingCamera.Instance.MoveTo(new Vector3(-36.8f, -4.2f, -500), 1.4f, 1.5f));
        // The coroutine continues only after the holder reaches local y -3.2 over 2 s.
        yield return ElevatorHolder.DOLocalMoveY(-3.2f, 2).SetEase(Ease.InOutQuad).WaitForCompletion();

        Pip.Instance.isActive = true;
        Helpers.SetActiveObjects(ActivateObjects, true);

        // The fish setup runs only when HasEvent(11) is non-negative and that event's BoolData is
        // false. Thanks to &&, GetEvent is not called when HasEvent is negative.
        if (WorldEvents.Instance.HasEvent(11) >= 0 && !WorldEvents.Instance.GetEvent(11).BoolData)
        {
            FishCB.Enable();
            // The fish channel is created before the looping sound is played on it.
            SoundManager.Instance.AddChannel("fish", SoundManager.MixerGroups.Sfx);
            SoundManager.Instance.PlaySoundLoop("fish", "lelevator_s06_sound_01_fish_loop3");
            Elevator.PlayAdditional("fish");
        }

        if (WorldEvents.Instance.HasEvent(12) >= 0 && !WorldEvents.Instance.GetEvent(12).BoolData)
        {
            SceneEventsManager.Instance.SetState("tentacle", true);
            FlowersCB.Enable();
            Elevator.ActivateSprite("flowers", true);
        }

        // The tentacle state is also set when Flowers is in the inventory, even if the event 12
        // branch was skipped.
        if (InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.Flowers))
            SceneEventsManager.Instance.SetState("tentacle", true);

        // The open sprite fades to alpha 0 over 1.5 s and is deactivated after the fade.
        yield return Helpers.DoFade(Elevator.GetSprite("open"), 0, 1.5f).WaitForCompletion();
        Elevator.ActivateSprite("open", false);


        Eye1.Play("up", () => Eye1.Play("idle"));

        // Camera setup for the elevator: height trajectory on, dragging off, free-view speed zero,
        // and the pursuit target set to the camera's own object rather than Pip.
        FollowingCamera.Instance.TraectoryHeight = true;
        FollowingCamera.Instance.DragDropEnabled = false;
        FollowingCamera.Instance.MaxFreeViewSpeed = 0;
        FollowingCamera.Instance.PursuitObject = FollowingCamera.Instance.gameObject;

        ElevatorCtrl.Enabled = true;
        HelpCB.Enable();
        // The disks state is set through the IDisks component on the interface handler's object.
        ElevatorCtrl.DisksInterfaceHandler.GetComponent<IDisks>().SetDisksState(3);

        yield return new WaitForSeconds(1);
        yield return StartCoroutine(CommonCutsceneEnd());

        yield return new WaitForEndOfFrame();
        SaveManager.Instance.Save();

        yield return new WaitForSeconds(0.1f);
        // After the autosave and a 0.1 s pause, branch 3 is created from the autosave only if it
        // does not exist yet, so a later arrival leaves it untouched.
        if (!SaveManager.Instance.HasSaveBranch(3))
        {
            SaveManager.Instance.CopyAutoSaveToCard(3);
            SaveManager.Instance.Save(3);
        }
    }

}

/// <summary>
/// Eye1 plays down and is then disabled. Two seconds later, via Delay, the button-up sound plays,
/// btnstartapp appears and the ca_party radio is set. CommonCutsceneEnd starts at once, without a
/// matching Begin, and the delayed action runs independently of this coroutine.
/// </summary>
public class CS_loc4_PinkOn : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Elevator;
    public MultiObjectAnimation Eye1;
    public RadioObjects Button;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {
        Eye1.Play("down", () => {Eye1.Disable();});
        Delay.Instance.InvokeWithDelay(() =>
        {
            SoundManager.Instance.PlaySound("lelevator_s03_sound_01_button_up");
            Elevator.PlayAdditional("btnstartapp");
            Button.SetActiveRadio("ca_party", true);
        }, 2);
        yield return StartCoroutine(CommonCutsceneEnd());
    }
}

public class CS_loc4_PipFall : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation ShamanHouse;
    public MultiObjectAnimation Kalyanchik;
    public MultiObjectAnimation Palm;

    public GameObject HouseEnterCA;
    public Transform BorderLeft;
    public Transform BorderRight;

    public GameObject PalmCtrl;
    public RadioObjects FloorTapZones;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {

        // Begin is not awaited, so the border, tap-zone and camera setup below runs in the same
        // frame.
        StartCoroutine(CommonCutsceneBegin((string)null));
        // The border transforms are moved to x = 26 and x = -48.
        BorderRight.MoveToX(26);
        BorderLeft.MoveToX(-48);

        FloorTapZones.SetActiveRadio("Whole", true);

        FollowingCamera.Instance.TraectoryHeight = true;
        FollowingCamera.Instance.TraectoryHeightOffset = 4;
        FollowingCamera.Instance.MaxFreeViewSpeed = 10;
        FollowingCamera.Instance.DragDropEnabled = true;

        HouseEnterCA.SetActive(false);
        // During the fall the callback hides Pip and moves the camera. It schedules three steps:
        // Kalyanchik's idle is deactivated at 0.75 s, the palm's hurtidle renderer is hidden at
        // 1.5 s, and Kalyanchik plays idle at 1.65 s. Sounds play at 0, 0.9, 1.0 and 1.5 s.
        yield return ShamanHouse.PlayAdditional("fall", null, false, () =>
        {
            Pip.Instance.isActive = false;
            FollowingCamera.Instance.MoveTo(14, -6, 1f, 1.7f);

            Delay.Instance.InvokeWithDelay(() =>
            {
                Kalyanchik.ActivateAnimation("idle", false);
            }, 0.75f);

            Delay.Instance.InvokeWithDelay(() =>
            {
                Palm.GetMainAnimator("hurtidle").AnimMeshRenderer.enabled = false;
            }, 1.5f);

            Delay.Instance.InvokeWithDelay(() =>
            {
                Kalyanchik.Play("idle");
            }, 1.65f);
            SoundManager.Instance.PlaySound("l04_sc11-7_Pip_slide_and_bump");
            SoundManager.Instance.PlaySoundWithDelay("l04_sc11-7_Pip_scream", 0.9f);
            SoundManager.Instance.PlaySoundWithDelay("l04_sc11-7_snail_squeak", 1.0f);
            SoundManager.Instance.PlaySoundWithDelay("l04_sc11-7_snail_squeak", 1.5f);
        });
        // After the fall, Pip is shown again at (10.05, -9.25), facing left and tilted 25 degrees
        // around z.
        Pip.Instance.isActive = true;
        Pip.Instance.PlacePip(10.05f, -9.25f, Directions.LEFT);
        Pip.Instance.transform.rotation = Quaternion.Euler(0, 0, 25f);

        yield return new WaitForSeconds(0.1f);
        // This re-enables the hurtidle renderer that the 1.5 s callback hid; the fall additional
        // is then removed and PalmCtrl switched on.
        Palm.GetMainAnimator("hurtidle").AnimMeshRenderer.enabled = true;
        ShamanHouse.ActivateAdditional("fall", false);
        PalmCtrl.SetActive(true);
        // The camera moves to one unit above Pip's current position, at z -500.
        yield return StartCoroutine(FollowingCamera.Instance.MoveTo(new Vector3(Pip.Instance.transform.position.x, Pip.Instance.transform.position.y + 1, -500), 1.5f, 1));

        yield return StartCoroutine(CommonCutsceneEnd());
        yield return new WaitForEndOfFrame();
        SaveManager.Instance.Save();
    }

}
public class CS_loc4_PipGetSpaceLamp : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Shaman;
    public MultiObjectAnimation ShamanHouse;
    public ClickBubble GetSpaceLampCB;

    [ContextMenu("Play")]
    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {
        StartCoroutine(CommonCutsceneBegin());
        // Event 13 is added and the click bubble disabled before the animation plays.
        WorldEvents.Instance.AddEvent(13);
        GetSpaceLampCB.Disable();

        // The callback hides Pip and both lamp objects while getlampevil plays; Pip is shown again
        // once the animation returns.
        yield return Shaman.PlayAdditional("getlampevil", null, true, () =>
        {
            Pip.Instance.isActive = false;
            SoundManager.Instance.PlaySound("l08d_sound_56");
            ShamanHouse.ActivateObject("LampPhiz", false);
            ShamanHouse.ActivateObject("LampAstral", false);
        });

        Pip.Instance.isActive = true;
        InventoryController.Instance.Open();

        yield return new WaitForSeconds(1.5f);
        SoundManager.Instance.PlaySound("chimes");
        SoundManager.Instance.PlaySoundWithDelay("add_to_inventar", 2f);

        // The inventory hand swap: Hand fades out over 0.5 s, while HandOn is activated at alpha 0
        // and faded in over 1 s. Hand is then deactivated.
        InventoryController.Instance.Hand.DOFade(0, 0.5f);
        InventoryController.Instance.HandOn.gameObject.SetActive(true);
        InventoryController.Instance.HandOn.color = new Color(1, 1, 1, 0);

        yield return InventoryController.Instance.HandOn.DOFade(1, 1f);
        InventoryController.Instance.Hand.gameObject.SetActive(false);
        yield return new WaitForSeconds(2);
        InventoryController.Instance.Close();
        yield return new WaitForSeconds(1);
        yield return StartCoroutine(CommonCutsceneEnd());
        yield return new WaitForEndOfFrame();
        SaveManager.Instance.Save();
    }

    /// <summary>
    /// This context-menu entry runs GetLampTest, which repeats the inventory, sound and save part
    /// of Cutscene. It skips the Shaman animation, the click-bubble disable and the lamp-object
    /// hiding.
    /// </summary>
    [ContextMenu("Get lamp")]
    void GetLamp()
    {
        StartCoroutine(GetLampTest());
    }

    IEnumerator GetLampTest()
    {
        StartCoroutine(CommonCutsceneBegin());
        WorldEvents.Instance.AddEvent(13);

        InventoryController.Instance.Open();

        yield return new WaitForSeconds(1.5f);
        SoundManager.Instance.PlaySound("chimes");
        SoundManager.Instance.PlaySoundWithDelay("add_to_inventar", 2f);

        InventoryController.Instance.Hand.DOFade(0, 0.5f);
        InventoryController.Instance.HandOn.gameObject.SetActive(true);
        InventoryController.Instance.HandOn.color = new Color(1, 1, 1, 0);

        yield return InventoryController.Instance.HandOn.DOFade(1, 1f);
        InventoryController.Instance.Hand.gameObject.SetActive(false);
        yield return new WaitForSeconds(2);
        InventoryController.Instance.Close();
        yield return new WaitForSeconds(1);
        yield return StartCoroutine(CommonCutsceneEnd());
        yield return new WaitForEndOfFrame();
        SaveManager.Instance.Save();
    }
}
public class CS_loc4_PipGiveTicket : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation BilliterAnim;
    public ClickBubble TicketCB;
    public RadioObjects FloorTapZones;
    public GameObject[] PassActivate;
    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {
        StartCoroutine(CommonCutsceneBegin());
        // The pass objects are switched off, the ticket bubble disabled and the Ticket item
        // removed before any animation plays.
        Helpers.SetActiveObjects(PassActivate, false);
        TicketCB.Disable();
        InventoryController.Instance.Remove(InventoryController.InventoryItem.ItemTypes.Ticket);

        // Both animations are preloaded before the sounds start and playback begins.
        yield return BilliterAnim.PreloadMain("get");
        yield return BilliterAnim.PreloadAdditioanl("give");

        SoundManager.Instance.PlaySound("billeter_get_ticket2");
        SoundManager.Instance.PlaySound("joy2");
        // This plays alongside the main get animation. The fourth-argument callback hides Pip and
        // the second-argument callback shows Pip again.
        BilliterAnim.PlayAdditional("give", () =>
        {
            Pip.Instance.isActive = true;
        },
        true, () =>
        {
            Pip.Instance.isActive = false;
        });

        yield return BilliterAnim.Play("get");
        BilliterAnim.Play("idle1");
        yield return new WaitForSeconds(0.5f);

        SoundManager.Instance.AddChannel("billeter", SoundManager.MixerGroups.Sfx);
        // The wing-flap loop on its own channel fades to silence over 7 s. Meanwhile the billeter
        // rises to world y 27 over 12 s and is disabled at the end, and the camera moves to (-32,
        // -1).
        SoundManager.Instance.PlaySoundLoop("billeter", "flap_wings", 9);
        SoundManager.Instance.GetChannelAudio("billeter").DOFade(0, 7);

        FollowingCamera.Instance.MoveTo(-32, -1, 1, 2.5f);
        BilliterAnim.transform.DOMoveY(27, 12).OnComplete(() => BilliterAnim.Disable());

        yield return new WaitForSeconds(4f);
        // After 4 s, the Whole tap zone is activated and event 14 added, while the billeter is
        // still rising.
        FloorTapZones.SetActiveRadio("Whole", true);
        WorldEvents.Instance.AddEvent(14);
        yield return StartCoroutine(CommonCutsceneEnd());
        // These camera values are set only after CommonCutsceneEnd returns; PipFall sets the same
        // values before its end.
        FollowingCamera.Instance.MaxFreeViewSpeed = 10;
        FollowingCamera.Instance.DragDropEnabled = true;
        yield return new WaitForEndOfFrame();
        SaveManager.Instance.Save();
    }
}
public class CS_loc4_PipSmoke : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Kalianchik;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {
        // Pip's position is stored here and written back after the smoke animation, so any
        // movement during it does not remain.
        var pos = Pip.Instance.transform.position;
        yield return StartCoroutine(CommonCutsceneBegin(17.5f, -1.7f, Ease.InOutQuad, 1.2f, 1.5f));

        // The callback hides the sos additionals and Pip, then schedules sounds at 0.25, 0.9, 1.9
        // and 4.9 s.
        yield return Kalianchik.PlayAdditional("smoke", null, false, () =>
        {
            Kalianchik.ActivateAdditional("sos1", false);
            Kalianchik.ActivateAdditional("sos2", false);
            Debug.Break();
            Pip.Instance.isActive = false;
            SoundManager.Instance.PlaySoundWithDelay("l04_sc10_Pip_sucking_and_couhing", 0.25f);
            SoundManager.Instance.PlaySoundWithDelay("l04_sc10_Pip_slide", 0.9f);
            SoundManager.Instance.PlaySoundWithDelay("l04_sc10_Pip_soski_in", 1.9f);
            SoundManager.Instance.PlaySoundWithDelay("l04_sc10_Pip_soski_out", 4.9f);
        });
        Pip.Instance.transform.position = pos;
        Pip.Instance.isActive = true;
        // The smoke additional is hidden and the sos additionals play again.
        Kalianchik.ActivateAdditional("smoke", false);
        Kalianchik.PlayAdditional("sos1");
        Kalianchik.PlayAdditional("sos2");

        // The camera keeps its current zoom. The achievement is awarded only after the 1.5 s move
        // completes.
        yield return FollowingCamera.Instance.MoveTo(11.35f, -5.07f, FollowingCamera.Instance.Zoom, 1.5f).WaitForCompletion();
        AchivementsManager.Instance.AddAchivement(AchivementsManager.AchivementTypes.STRANGE_THINGS_SMOKER);

        yield return StartCoroutine(CommonCutsceneEnd());
    }

}
public class CS_loc4_RaperGiveFlowers : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Raper;
    public ClickBubble GiveFlowersClickBubble;
    public ClickBubble PlugLampClickBubble;

    [ContextMenu("Play")]
    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {
        // The camera goes to (-1.5, -11), and its rotation is reset to zero over 0.5 s.
        yield return StartCoroutine(CommonCutsceneBegin(-1.5f, -11f));
        FollowingCamera.Instance.transform.DORotate(Vector3.zero, 0.5f);
        // The bubbles swap: giving flowers is turned off and plugging the lamp turned on.
        GiveFlowersClickBubble.Enabled = false;
        PlugLampClickBubble.Enabled = true;
        // Music is lowered to 0.25 for the scene and set back to 0.5 after Raper returns to idle2.
        SoundManager.Instance.MusVolume = 0.25f;
        SoundManager.Instance.PlaySound("l04_sc01_tirangle_groan");
        SoundManager.Instance.PlaySound("l04_sc01_chain_breakup");
        // Delays count in seconds from this point and are not in play order. For example, the
        // rings sound at 7.1 s plays before the beads at 7.5 s.
        SoundManager.Instance.PlaySoundWithDelay("l04_sc01_Pip_aap_takes_chain", 5.4f);
        SoundManager.Instance.PlaySoundWithDelay("l04_sc01_chain_on_Pips_tongue", 5.4f);
        SoundManager.Instance.PlaySoundWithDelay("l04_sc01_Pip_aap_gives_beads", 7.5f);
        SoundManager.Instance.PlaySoundWithDelay("l04_sc01_mouse_stealing_rings", 7.1f);
        SoundManager.Instance.PlaySoundWithDelay("l04_sc01_beads_rumble", 9.7f);
        SoundManager.Instance.PlaySoundWithDelay("l04_sc01_triangle_dreads_spread", 11.9f);
        SoundManager.Instance.PlaySoundWithDelay("l04_sc01_triangle_MMM_blblbl_new", 12f);

        // The fourth-argument callback hides Pip. The coroutine waits for the animation trigger,
        // shows Pip again, then waits for the animation to complete.
        Raper.Play("getbtn", null, null, () =>
        {
            Pip.Instance.isActive = false;

        });

        // Flowers are removed. In the removal callback, LampSnow is added 5 s later via Delay,
        // independently of this coroutine.
        InventoryController.Instance.Remove(InventoryController.InventoryItem.ItemTypes.Flowers, true, () =>
        {
            Delay.Instance.InvokeWithDelay(() =>
            {
                InventoryController.Instance.Add(InventoryController.InventoryItem.ItemTypes.LampSnow);
            }, 5f);
        });
        yield return StartCoroutine(Raper.WaitForAnimationTrigger());
        Pip.Instance.isActive = true;

        yield return StartCoroutine(Raper.WaitForAnimationCompleted());
        Raper.Play("idle2");
        SoundManager.Instance.MusVolume = 0.5f;

        yield return StartCoroutine(CommonCutsceneEnd());
        yield return new WaitForEndOfFrame();
        SaveManager.Instance.Save();
    }
}

public class CS_loc4_RaperSpeakFirst : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Raper;
    public ClickBubble GiveFlowersClickBubble;
    public ClickBubble SpeakFirstClickBubble;

    [ContextMenu("Play")]
    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin(-1.5f, -11f));
        // The speak bubble is swapped for the give-flowers bubble only when Flowers is held;
        // otherwise SpeakFirstClickBubble stays enabled.
        if (InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.Flowers))
        {
            SpeakFirstClickBubble.Enabled = false;
            GiveFlowersClickBubble.Enabled = true;
        }

        SoundManager.Instance.MusVolume = 0.25f;

        FollowingCamera.Instance.transform.DORotate(Vector3.zero, 0.5f);
        // Pip's idles are disabled for 30 and it plays Speak2 while its first line runs.
        Pip.Instance.DisableIdlesOnTime(30);
        Pip.Instance.PlayPipAnim("Speak2");

        // Random Pip voices loop on the pipspeak channel only while pip_b plays; the channel is
        // removed afterward.
        SoundManager.Instance.AddChannel("pipspeak", SoundManager.MixerGroups.Sfx);
        SoundManager.Instance.PlayRndSoundLoop("pipspeak", new string[] { "pip_voice1", "pip_voice2", "pip_voice3", "pip_voice4", "pip_voice5", "pip_voice6", "pip_voice7", "pip_voice8", "pip_voice9" }, -1, 0.1f);
        yield return Raper.PlayAdditional("pip_b", null, true);
        SoundManager.Instance.RemoveChannel("pipspeak");

        Pip.Instance.PlayPipAnim("Idle");
        Raper.Play("speak");

        // Finger clicks and Raper phrases loop on two channels during the second additional, and
        // both channels are removed when it returns.
        SoundManager.Instance.AddChannel("fingerclicks", SoundManager.MixerGroups.Sfx);
        SoundManager.Instance.PlayRndSoundLoop("fingerclicks", new string[] { "l04_fingerclick_1", "l04_fingerclick_2", "l04_fingerclick_3" }, -1, 0.75f);
        SoundManager.Instance.AddChannel("raper", SoundManager.MixerGroups.Sfx);
        SoundManager.Instance.PlayRndSoundLoop("raper", new string[] { "l04_thiangle_phrase_1", "l04_thiangle_phrase_2", "l04_thiangle_phrase_3", "l04_thiangle_phrase_4", "l04_thiangle_phrase_5" }, -1, 0.1f);
        yield return Raper.PlayAdditional("nigga_b", null, true);
        SoundManager.Instance.RemoveChannel("fingerclicks");
        SoundManager.Instance.RemoveChannel("raper");

        SoundManager.Instance.MusVolume = 0.5f;

        Raper.Play("idle");

        yield return StartCoroutine(CommonCutsceneEnd());
        yield return new WaitForEndOfFrame();
        SaveManager.Instance.Save();
    }
}
