/*
 * Spawns flying eyes without end once the scene state "EyesOpened" is set. Inactive eyes in the
 * pool are reused before the prefab is instantiated again. Refresh runs after loading and on every
 * scene state change, and _enabled stops the spawn loop from starting twice. When "TubesWork" is
 * set, each eye leaves along a random PathTrue spline with 1.5 times the flight time. Otherwise it
 * leaves along PathFalseOut. A second loop turns on the jump click bubble whenever an eye waits in
 * position, unless DisableJumpBubble has muted it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class EyesIncubator : MonoBehaviour
{

    public Vector2 FlyAwayTime = new Vector2(10f, 15f);
    public Spline PathFalseOut;
    public Spline[] PathTrue;
    public Vector2 CreationDelay;
    public float WaitTime = 3f;
    public Transform EyesHolder;
    public ClickBubble JumpOnEyeClickBubble;
    public tk2dSpriteAnimator Timer;

    private List<FlyingEyeController> _pull = new List<FlyingEyeController>();
    private bool _enabled;

    IEnumerator Start()
    {
        yield return StartCoroutine(Globals.Instance.WaitForLoad());
        Refresh();
    }

    void OnEnable()
    {
        SceneEventsManager.OnChangedSceneState += Refresh;
    }

    void OnDisable()
    {
        SceneEventsManager.OnChangedSceneState -= Refresh;
    }

    [ContextMenu("Refresh")]
    public virtual void Refresh()
    {
        if (!_enabled)
        {
            if (SceneEventsManager.Instance.GetState("EyesOpened"))
            {
                _enabled = true;
                StartCoroutine(FlyingEyeIncubator());
            }
        }
    }

    [ContextMenu("Test")]
    void Test()
    {
        _enabled = true;
        StartCoroutine(FlyingEyeIncubator());
    }

    /// <summary>
    /// Returns the first eye in position and sets its WaitForPip flag, which makes FlyAway hold the
    /// eye until the flag is cleared. Returns null when no eye is waiting.
    /// </summary>
    public FlyingEyeController GetEye()
    {
        for (int i = 0; i < _pull.Count; i++)
        {
            if (_pull[i].OnPosition)
            {
                _pull[i].WaitForPip = true;
                return _pull[i];
            }
        }
        return null;
    }

    IEnumerator WaitEyeOnPosition()
    {
        while (true)
        {
            yield return new WaitForEndOfFrame();
            JumpOnEyeClickBubble.Enabled = ShowBubble();
        }
    }

    private bool ShowBubble()
    {
        if (_disableJumpBubble > 0)
        {
            return false;
        }
        for (int i = 0; i < _pull.Count; i++)
        {
            if (_pull[i].OnPosition)
            {
                return true;
            }
        }
        return false;
    }

    IEnumerator FlyingEyeIncubator()
    {
        GameObject Eye = Resources.Load<GameObject>("Prefabs/Game/FlyingEye");
        StartCoroutine(WaitEyeOnPosition());
        while (true)
        {
            FlyingEyeController flyingEye = GetFromPullOrCreate(Eye);
            flyingEye.gameObject.SetActive(true);

            // With FlyAwayTime (10, 15) this picks 10 to 15 seconds. When tubes work, the flight
            // then lasts 15 to 22.5 seconds.
            float flyAwayTime = Random.Range(FlyAwayTime.x, FlyAwayTime.y);
            var tubesWork = SceneEventsManager.Instance.GetState("TubesWork");
            var path = tubesWork ? PathTrue[Random.Range(0, PathTrue.Length)] : PathFalseOut;
            float flyTime = tubesWork ? flyAwayTime * 1.5f : flyAwayTime;
            flyingEye.StartCoroutine(flyingEye.FlyAway(EyesHolder, WaitTime, path, flyTime));

            // Shows the timer two seconds after spawning, when the two-second move into position
            // ends, and hides it WaitTime seconds later.
            Delay.Instance.InvokeWithDelay(() =>
            {
                Timer.gameObject.SetActive(true);
                Timer.Play();

                Delay.Instance.InvokeWithDelay(() =>
                {
                    Timer.Stop();
                    Timer.gameObject.SetActive(false);
                }, WaitTime);
            }, 2f);

            float _creationDeley = Random.Range(CreationDelay.x, CreationDelay.y);
            yield return new WaitForSeconds(_creationDeley);
        }
    }

    private FlyingEyeController GetFromPullOrCreate(GameObject source)
    {
        for (int i = 0; i < _pull.Count; i++)
        {
            // An eye is free when its GameObject is inactive. Both FlyAway's completion and Kill
            // make it inactive.
            if (!_pull[i].gameObject.activeSelf)
            {
                return _pull[i];
            }
        }
        var go = Instantiate(source);
        _pull.Add(go.GetComponent<FlyingEyeController>());
        return go.GetComponent<FlyingEyeController>();
    }
    
  	private float _disableJumpBubble;
    /// <summary>
    /// Sets the counter to 1 and tweens it to 0 over four seconds. ShowBubble returns false while
    /// the counter is above zero.
    /// </summary>
    public void DisableJumpBubble()
    {
        _disableJumpBubble = 1;
        DOTween.To(() => _disableJumpBubble, x => _disableJumpBubble = x, 0, 4f);
    }
}
