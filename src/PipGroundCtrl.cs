/*
 * After scene load, sets the scene to party or panic from the hero's SpikesCount and the "scared"
 * state. It starts a demo watcher when the Settings resource has PublicDemo set. Then, once a
 * second in Game mode, it updates whether the hero is in the smoke range. Entering or leaving that
 * range switches the hero's Rigidbody2D between heavy, high-drag values and its usual ones.
 */
using System.Collections;
using UnityEngine;

public class PipGroundCtrl : MonoBehaviour
{
    public Rigidbody2D PipRig;
    public Transform PipT;
    public CS_loc4_Panic Panic;
    public MultiObjectGroup DancersFront;
    public MultiObjectGroup DancersBack;
    public CS_loc6_Pax Demo;
    private bool _inSmokeRange;
    private bool _inElevatorRange;

    public bool InSmokeRange
    {
        set
        {
            // Physics values change only when the value actually changes, so the once-a-second
            // writes do not reapply them. Inside the range, mass 1000 and drag 100 nearly pin the
            // body; outside, mass 10 and drag 1 apply.
            if (_inSmokeRange != value)
            {
                _inSmokeRange = value;
                if (_inSmokeRange)
                {
                    PipRig.mass = 1000;
                    PipRig.drag = 100;
                    PipRig.angularDrag = 1000;
                }
                else
                {
                    PipRig.mass = 10;
                    PipRig.drag = 1;
                    PipRig.angularDrag = 1;
                }
            }
        }
    }

    IEnumerator Start()
    {
        yield return Globals.Instance.WaitForLoad();

        // With spikes and "scared" set, panic is restored at once. With spikes only, the dancers
        // idle until the hero passes the trigger. Without spikes, a stored "scared" is cleared and
        // the party is restored.
        if (Pip.Instance.SpikesCount != 0)
        {
            if (SceneEventsManager.Instance.GetState("scared"))
            {
                Panic.SetPanic();
            }
            else
            {
                StartCoroutine(WaitForPanic());

                DancersFront.Play("idle");
                DancersBack.Play("idle");
            }
        }
        else
        {
            if (SceneEventsManager.Instance.GetState("scared"))
            {
                SceneEventsManager.Instance.SetState("scared", false);
                Panic.SetParty();
            }
            DancersFront.Play("idle");
            DancersBack.Play("idle");
        }

        if (Resources.Load<Settings>("Settings").PublicDemo)
        {
            StartCoroutine(WaitForDemo());
        }


        while (true)
        {
            yield return new WaitForSeconds(1f);
            if (Globals.Instance.GameMode == Globals.GameModes.Game)
            {
                // The smoke range is world x between 15 and 20, checked only in Game mode.
                InSmokeRange = ((PipT.position.x > 15) && (PipT.position.x < 20));
            }
        }
    }

    IEnumerator WaitForPanic()
    {
        Debug.Log("LOCAL= Start wait for panic");
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            if (Globals.Instance.GameMode == Globals.GameModes.Game)
            {
                // Panic starts once, the first time the hero passes x -22.5 in Game mode.
                if (Pip.Instance.transform.position.x > -22.5f)
                {
                    Panic.Play();
                    yield break;
                }
            }

        }
    }

    IEnumerator WaitForDemo()
    {
        Debug.Log("LOCAL= Start wait for demo");
        while (true)
        {
            yield return new WaitForSeconds(0.5f);

            // Unlike the panic watcher, this one does not check GameMode. It fires once the hero
            // passes x -30.
            if (Pip.Instance.transform.position.x > -30f)
            {
                Demo.Play();
                yield break;
            }
        }
    }

    /// <summary>
    /// Opens a web page in the external browser, then loads the first scene in the build list.
    /// </summary>
    public void GoStore()
    {
        Application.OpenURL("http://store.steampowered.com/app/394700/");
        Application.LoadLevel(0);

    }

}
