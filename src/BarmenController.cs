/*
 * After scene load, plays the barman's "loop" animation. Every 20 seconds it switches to "drink"
 * with two sounds placed relative to the camera, then returns to "loop" once the drink animation
 * completes.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BarmenController : MonoBehaviour
{
    public MultiObjectAnimation Barmen;
    public CircleArea SoundArea;

    IEnumerator Start()
    {
        yield return StartCoroutine(Globals.Instance.WaitForLoad());
        Barmen.Play("loop");

        const float timeout = 20f;
        while (true)
        {
            yield return new WaitForSeconds(timeout);
            Barmen.Play("drink");

            SoundManager.Instance.PlaySound2D("l04_sc09_drinking_visitor", SoundArea, FollowingCamera.Instance.transform, 0, false);
            SoundManager.Instance.PlaySound2D("l04_sc09_plumping_bartender", SoundArea, FollowingCamera.Instance.transform, 0, false);

            // The next 20 second wait starts only after this completes, so each cycle lasts 20
            // seconds plus the length of the drink animation.
            yield return StartCoroutine(Barmen.WaitForAnimationCompleted());
            Barmen.Play("loop");
        }
    }
}
