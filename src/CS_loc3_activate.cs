/*
 * Runs the box activation that summons the elevator. It swaps the floor objects, removes the
 * Ruchka item and plays "activatebox". That animation's callback disables Pip, hides the box,
 * schedules the sounds and moves the camera and eyes after delays. Once the animation completes,
 * Pip is placed and reactivated, the elevator plays "active", the open-elevator area appears, and
 * the "elevator" state is set and reported to analytics.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CS_loc3_activate : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Animations;
    public MultiObjectAnimation Elevator;
    public MultiObjectAnimation Eye1;
    public MultiObjectAnimation Eye2;
    public MultiObjectAnimation Eye3;
    public MultiObjectAnimation Main;
    public ClickBubble ActivateBoxClickBubble;
    public ClickArea OpenElevatorClickArea;
    public GameObject DisableFloor;
    public GameObject ActivateFloor;

    [ContextMenu("Play")]
    void Test()
    {
        MoveToPlay();
    }
    public override void Play()
    {
        StartCoroutine(Cutscene());
    }
    IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin(0, 0, easeType: DG.Tweening.Ease.InOutQuad));
        DisableFloor.SetActive(false);
        ActivateFloor.SetActive(true);
        ActivateBoxClickBubble.Enabled = false;
        InventoryController.Instance.Remove(InventoryController.InventoryItem.ItemTypes.Ruchka);

        // The delays below count from when this callback runs, so the listed order is not the play
        // order. For example, the 10.4 s and 12.7 s sounds come before the 13.3 s pair.
        Animations.Play("activatebox", null, null, () =>
        {
            Pip.Instance.isActive = false;
            Animations.ActivateSprite("box", false);

            SoundManager.Instance.PlaySoundWithDelay("l03_s07_sound_01", 0.9f);
            SoundManager.Instance.PlaySoundWithDelay("l03_s07_sound_02", 1.6f);
            SoundManager.Instance.PlaySoundWithDelay("l03_s07_sound_03", 3.4f);
            SoundManager.Instance.PlaySoundWithDelay("l03_s07_sound_skatulka", 4.3f);
            SoundManager.Instance.PlaySoundWithDelay("l03_s07_sound_04", 4.9f);
            SoundManager.Instance.PlaySoundWithDelay("l03_s07_sound_lift-ostalnoe", 5.4f);
            SoundManager.Instance.PlaySoundWithDelay("l03_s07_sound_motor", 13.3f);
            SoundManager.Instance.PlaySoundWithDelay("l03_s07_sound_sirena", 13.3f);
            SoundManager.Instance.PlaySoundWithDelay("lperehod_scene_01__s01__elevator_landing", 12.7f);
            SoundManager.Instance.PlaySoundWithDelay("lelevator_s03_sound_04_korni", 10.4f);

            Delay.Instance.InvokeWithDelay(() =>
            {
                FollowingCamera.Instance.MoveTo(0, 0, 1.1f, 15);
            }, 3);

            Delay.Instance.InvokeWithDelay(() =>
            {
                Eye2.Play("backoff");
                Eye3.Play("backoff");
            }, 6);
        });

        // Pip is only re-enabled and placed at its fixed position after the box animation
        // completes.
        yield return StartCoroutine(Animations.WaitForAnimationCompleted());

        Pip.Instance.isActive = true;
        Pip.Instance.PlacePip(-4.13f, -2.29f, Directions.RIGHT);

        yield return new WaitForSeconds(0.05f);

        // The activatebox animation is switched off only in Elevator's callback, so it stays shown
        // until "active" reaches that point.
        Elevator.Play("active", null, null, () =>
        {
            Animations.ActivateAnimation("activatebox", false);
        });

        Elevator.ActivateSprite("black");
        OpenElevatorClickArea.gameObject.SetActive(true);
        SceneEventsManager.Instance.SetState("elevator", true);
        Globals.Instance.AnalyticsEvent(AnalyticsEvents.EVENT_SUMMON_ELEVATOR);

        yield return StartCoroutine(CommonCutsceneEnd());
        yield return new WaitForEndOfFrame();
    }
}
