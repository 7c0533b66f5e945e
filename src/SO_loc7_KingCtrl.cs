/*
 * Animates the king after load. Before the earthquake flag is set, the king idles in a loop and
 * every five seconds goes out and back in with sounds. Once the flag is set, it switches to a
 * panic animation with endless back-and-forth movement.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class SO_loc7_KingCtrl : MonoBehaviour
{
    public MultiObjectAnimation King;
    public CircleArea KingSfxArea;



    private IEnumerator Start()
    {
        yield return Globals.Instance.WaitForLoad();
        // The king channel has to exist before any PlaySound2D call on it below.
        SoundManager.Instance.AddChannel("king", SoundManager.MixerGroups.Sfx);
        if (SceneEventsManager.Instance.GetState("earthquake"))
        {
            Panic();
        }
        else
        {
            King.Play("loop");
            StartCoroutine(Wait());
        }
    }

    private IEnumerator Wait()
    {
        // The flag is checked only once per cycle, so Panic can start up to a full wait, out and
        // in cycle after the earthquake.
        while (!SceneEventsManager.Instance.GetState("earthquake"))
        {
            yield return new WaitForSeconds(5);
            SoundManager.Instance.PlaySound2D("king", "l07_king1", KingSfxArea, false, 1);
            yield return King.Play("out");
            SoundManager.Instance.PlaySound2D("king", "l07_king2", KingSfxArea, false, 1);
            yield return King.Play("in");
            King.Play("loop");
        }
        Panic();
    }

    private void Panic()
    {
        King.Play("panic");
        SoundManager.Instance.PlaySound2D("king", "l08d_sound_62", KingSfxArea, true, 1);
        var t = King.transform;
        Sequence s;

        // SetLoops(-1) repeats the three moves forever: 2 s to the left point, 4 s to the right
        // point, then 2 s to the middle point.
        s = DOTween.Sequence().SetLoops(-1);
        s.Append(t.DOLocalMove(new Vector3(-7.2f, -28.94f, 1), 2));
        s.Append(t.DOLocalMove(new Vector3(6.28f, -27.21f, 1), 4));
        s.Append(t.DOLocalMove(new Vector3(0.074f, -28.479f, 1), 2));

        s.Play();
    }
}
