/*
 * After scene load, starts two additional indicator animations and then loops the snail's "idle"
 * animation. Each pass schedules a sound sequence at 0, 3.5, 4.4 and 7 seconds. Passes alternate
 * between the _1 and _2 variants of the first three sounds, while the last sound is the same every
 * time.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class KalyanchikCtrl : MonoBehaviour
{
    public MultiObjectAnimation Kalianchik;
    public CircleArea SoundArea;
        
    IEnumerator Start()
    {
        yield return StartCoroutine(Globals.Instance.WaitForLoad());
        // запуск анимации индикаторов
        Kalianchik.PlayAdditional("sos1", null, false);
        Kalianchik.PlayAdditional("sos2", null, false);

        var first = true;
        var t = FollowingCamera.Instance.transform;
        while (true)
        {
            Kalianchik.Play("idle");

            if (first)
            {
                SoundManager.Instance.PlaySound2D("l04_sc05_snail_toke_1", SoundArea, t, 0, true);
                SoundManager.Instance.PlaySound2DWithDelay(3.5f, "l04_sc05_snail_phhh_1", SoundArea, t, 0, true);
                SoundManager.Instance.PlaySound2DWithDelay(4.4f, "l04_sc05_snail_kaif_1", SoundArea, t, 0, true);
            }
            else
            {
                SoundManager.Instance.PlaySound2D("l04_sc05_snail_toke_2", SoundArea, t, 0, true);
                SoundManager.Instance.PlaySound2DWithDelay(3.5f, "l04_sc05_snail_phhh_2", SoundArea, t, 0, true);
                SoundManager.Instance.PlaySound2DWithDelay(4.4f, "l04_sc05_snail_kaif_2", SoundArea, t, 0, true);
            }
            SoundManager.Instance.PlaySound2DWithDelay(7f, "l04_sc05_snail_prepare_4nexttoke", SoundArea, t, 0, true);

            // The next pass starts only when idle completes, so the sequence restarts once per
            // animation cycle. first flips after each cycle, giving the variants in the order 1,
            // 2, 1, 2.
            yield return StartCoroutine(Kalianchik.WaitForAnimationCompleted());
            first = !first;
        }
    }
}
