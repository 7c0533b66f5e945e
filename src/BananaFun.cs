/*
 * Runs a looping ambient scene after load. The banana waits a random time, plays its run animation
 * and moves its local x to the opposite border over RunTime, with timed water and scream sounds.
 * It then flips and stops. The loop ends once the scene state "scared" is set, which is checked
 * before the first run and before each wait.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BananaFun : MonoBehaviour
{
    public MultiObjectAnimation Banana;
    public Transform BananaT;
    public Vector2 WaitTime;
    public float RunTime;
    public CircleArea SoundArea;

    /// <summary>
    /// Half-width of the run. The target local x alternates between -60 and +60 as _dir flips after
    /// each pass.
    /// </summary>
    private const float Border = 60;
    private float _dir = -1;
    private bool _first = true;

    IEnumerator Start()
    {
        yield return Globals.Instance.WaitForLoad();
        StartCoroutine(BananaUpdate());
    }

    IEnumerator BananaUpdate()
    {
        Debug.Log("LOCAL= Banana start");
        if (SceneEventsManager.Instance.GetState("scared"))
            yield break;

        var t = FollowingCamera.Instance.transform;
        while (true)
        {
            var waitTime = UnityEngine.Random.Range(WaitTime.x, WaitTime.y);
            // The first run always waits 10 seconds instead of a random value from WaitTime.
            if (_first)
            {
                _first = false;
                waitTime = 10;
            }

            if (SceneEventsManager.Instance.GetState("scared"))
                yield break;

            yield return new WaitForSeconds(waitTime);
            Banana.Play("run");

            SoundManager.Instance.PlaySound2D("l04_sc08_water_loop", SoundArea, t, RunTime, true);

            // These four calls are scheduled from the moment the run starts. All of them fall
            // inside one pass only if RunTime is longer than 11.8 seconds.
            Delay.Instance.InvokeWithDelay(() =>
            {
                SoundManager.Instance.PlaySound2D("l04_sc08_scream_of_joy", SoundArea, t, 0, true);
            }, 3.8f);

            Delay.Instance.InvokeWithDelay(() =>
            {
                SoundManager.Instance.PlaySound2D("l04_sc08_scream_of_fear", SoundArea, t, 0, true);
            }, 4.5f);


            Delay.Instance.InvokeWithDelay(() =>
            {
                SoundManager.Instance.PlaySound2D("l04_sc08_scream_of_joy", SoundArea, t, 0, true);
            }, 11.1f);

            Delay.Instance.InvokeWithDelay(() =>
            {
                SoundManager.Instance.PlaySound2D("l04_sc08_scream_of_fear", SoundArea, t, 0, true);
            }, 11.8f);

            // Waiting for the tween to finish means direction, sprite facing and the animation
            // stop all change together at the border.
            yield return BananaT.DOLocalMoveX(Border * _dir, RunTime).WaitForCompletion();

            _dir *= -1;
            Banana.FlipX = !Banana.FlipX;
            Banana.Stop();
        }
    }
}
