/*
 * Runs one pooled eye through its life. FlyAway waits until Start has cached the sprite animator,
 * parents the eye, and tweens it into place over two seconds. The eye then stays OnPosition for
 * waitTime seconds and keeps waiting while WaitForPip is set. After that it flies along the spline
 * with FlyingEase and deactivates itself so the pool can reuse it. Kill ends the flight early in
 * the same way.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class FlyingEyeController : MonoBehaviour
{

	public bool OnPosition;
    public bool WaitForPip;
    public AnimationCurve FlyingEase;


    private tk2dSpriteAnimator _animator;
    private Tweener _flyTween;
    private Spline _path;

    public Spline Path
    {
        set
        {
            _path = value;
        }
    }

    void Start()
    {
        transform.position = new Vector3(-4.25f, -6f, 5f);
        _animator = GetComponent<tk2dSpriteAnimator>();
    }

    public IEnumerator FlyAway(Transform parent, float waitTime, Spline path, float flyAwayTime)
    {
        _path = path;
        while (_animator == null)
        {
            yield return new WaitForEndOfFrame();
        }

        SoundManager.Instance.PlaySound("fly", 1f);

        _animator.Play();
        transform.position = new Vector3(-4.25f, -6f, 1f);
        transform.parent = parent;


        yield return new WaitForSeconds(0.1f);

        bool ready = false;
        transform.DOLocalMove(new Vector3(-3.880987f, -4.43821f, -12.6f), 2f, false).OnComplete(() => { ready = true; });

        // The completion flag is checked once a second, so OnPosition can be set up to a second
        // after the move ends.
        while (!ready)
        {
            yield return new WaitForSeconds(1f);
        }

        OnPosition = true;

        yield return new WaitForSeconds(waitTime);

        OnPosition = false;

        while (WaitForPip)
        {
            yield return new WaitForEndOfFrame();
        }

        float pos = 0f;
        // pos runs from 0 to 1, and each update places the eye at that fraction of the spline.
        _flyTween = DOTween.To(() => pos, x => pos = x, 1, flyAwayTime)
            .SetEase(FlyingEase)
            .OnUpdate(() =>
          {
              transform.position = _path.GetPositionOnSpline(pos);
          })
          .OnComplete(() =>
              {
                  _animator.Stop();
                  transform.position = new Vector3(-4.25f, -6f, 9f);
                  gameObject.SetActive(false);
              });
    }

    public void Stop()
    {
        _flyTween.Kill();
    }

    public void Kill()
    {
        Debug.Log("FlyingEye Kill:" + GetInstanceID());
        if (_flyTween != null)
        {
            _flyTween.Kill();
        }
        _animator.Stop();
        transform.position = new Vector3(-4.25f, -6f, 10f);
        gameObject.SetActive(false);
    }
}
