/*
 * On entry it plays a 2D sound near the camera, starts the pusk clip, and spawns a random number
 * of bubbles; the clip's end callback returns the animator to idle.
 */
using UnityEngine;
using System;

public class State_Bubbleman_Pusk : StateMachineBehaviour
{
    public BubbleManController Controller;
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        SoundManager.Instance.PlaySound2D("bubleman_duet", Controller.SfxArea, FollowingCamera.Instance.transform);
        Controller.Bubbleman.Play("pusk", () => animator.Play(Controller.StateIdle));
        Controller.MakeBubbles(UnityEngine.Random.Range(Controller.MinBubblesCount,Controller.MaxBubblesCount));
    }
 }
