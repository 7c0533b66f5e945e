/*
 * Sets up a scene object after load, using two persistent scene states. "earthquake" takes
 * precedence and shows the second face overlay. "gam3" hides the fly. Otherwise the first face
 * plays, the fly idles and the flygo transform is cached. TapVantus2 to TapVantus6 share one
 * _checkProcess flag, so while one of them has it set, every other handler returns at once.
 */
using System.Collections;
using UnityEngine;

public class GameCtrl3 : MonoBehaviour
{
    public MultiObjectAnimation Gam3;
    public MultiObjectAnimation See;
    public MultiObjectAnimation Fly;
    public ClickBubble[] Gam3Vantus;
    public CS_loc7_game3_SeeIn[] SeeIn;

    private bool _checkProcess;
    private int _flyPos;
    private Transform _flyT;
    
    private IEnumerator Start()
    {
        yield return Globals.Instance.WaitForLoad();
        // This state is checked first, so with both states set, only face2 plays and the fly is
        // left as it is.
        if (SceneEventsManager.Instance.GetState("earthquake"))
        {
            Gam3.PlayAdditional("face2", null);
            yield break;
        }
        if (SceneEventsManager.Instance.GetState("gam3"))
        {
            Fly.Disable(true, true, true);
            yield break;
        }

        Gam3.PlayAdditional("face", null);
        Fly.Play("idle3");
        _flyT = Fly.GetMainAnimator("flygo").transform;
    }

    public void TapVantus1()
    {
    }

    public void TapVantus2()
    {
        // The flag is shared by all five handlers, so only one CheckHole coroutine can start while
        // it is set.
        if (_checkProcess)
            return;

        _checkProcess = true;
        StartCoroutine(CheckHole2());
    }

    private IEnumerator CheckHole2()
    {
        yield return new WaitForSeconds(1f);
    }

    public void TapVantus3()
    {
        if (_checkProcess)
            return;

        _checkProcess = true;
        StartCoroutine(CheckHole3());
    }

    private IEnumerator CheckHole3()
    {
        yield return new WaitForSeconds(1f);
    }

    public void TapVantus4()
    {
        if (_checkProcess)
            return;

        _checkProcess = true;
        StartCoroutine(CheckHole4());
    }

    private IEnumerator CheckHole4()
    {
        yield return new WaitForSeconds(1f);
    }

    public void TapVantus5()
    {
        if (_checkProcess)
            return;

        _checkProcess = true;
        StartCoroutine(CheckHole5());
    }

    private IEnumerator CheckHole5()
    {
        yield return new WaitForSeconds(1f);
    }

    public void TapVantus6()
    {
        if (_checkProcess)
            return;

        _checkProcess = true;
        StartCoroutine(CheckHole6());
    }

    private IEnumerator CheckHole6()
    {
        yield return new WaitForSeconds(1f);
    }
}
