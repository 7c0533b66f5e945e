/*
 * Plays the elevator departure and loads the next location. A fading door closes the elevator, the
 * hero and the elevator physics are turned off, and paired up/down animations play in-loop-out
 * while the elevator holder sinks. The scene then fades out and loads "location4".
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class CS_eyes_elevatorOut : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Elevator;
    public MultiObjectAnimation Eye1;
    public MultiObjectAnimation Anims;
    public Transform ElevatorHolder;
    public GameObject ElePhys;
    public GameObject Portal;

    [ContextMenu("Play")]
    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {
        // This opening is awaited, unlike in the arrival scene, so the door closes only after the
        // camera has settled.
        yield return StartCoroutine(CommonCutsceneBegin(-6.5f, -1.75f, Ease.InOutQuad, 1.5f, 1, syncPipLayerPos: true));
        SoundManager.Instance.PlaySound("lperehod_scene_01__s11__elevator_door_close");
        // The door sprite starts as transparent black and fades to full opacity over one second;
        // the coroutine waits for that tween before hiding it.
        yield return Elevator.ActivateSprite("door", true).SetColor(new Color(0f, 0f, 0f, 0f)).DoFade(1f, 1f).WaitForCompletion();
        Elevator.ActivateSprite("door", false);
        ElePhys.SetActive(false);
        Pip.Instance.isActive = false;

        Eye1.ActivateAnimation("idle", false);

        // Each intro animation's callback starts its matching loop; only the "down" intro is
        // yielded on.
        Anims.PlayAdditional("up_in", () =>
        {
            Anims.PlayAdditional("up_loop");
        });
        yield return Anims.PlayAdditional("down_in", () =>
        {
            Anims.PlayAdditional("down_loop");
        });

        SoundManager.Instance.PlaySound("lperehod_scene_03__s09__elevator_disappear");

        // The holder sinks 15 units over 5 s with an ease-in, and the loops stop only after it
        // arrives.
        yield return ElevatorHolder.DOLocalMoveY(-15f, 5f).SetEase(Ease.InQuad).WaitForCompletion();
        
        Anims.ActivateAdditional("up_loop", false);
        Anims.ActivateAdditional("down_loop", false);

        Anims.PlayAdditional("up_out");
        yield return Anims.PlayAdditional("down_out");

        Debug.Log("Go level 4");
        // The scene load happens in the fade callback, so it starts after the screen is covered.
        UIManagerNew.Instance.MakeFade(true, 1f, () =>
        {
            Globals.Instance.LoadScene("location4");
        });


    }
}
