/*
 * Pops up a bubble built from three sprite parts that grow out of a shared origin, play an
 * animation, then shrink back when the clip completes or the game state stops allowing the bubble.
 * Start caches each part's authored local position; Show tweens the parts from zero toward it and
 * Hide tweens them back. A bubble either attaches to Pip or to the given pivot, or sits in a fixed
 * place. In the fixed case it can take over FollowingCamera and restore the saved camera action,
 * position and zoom on Hide. While shown, a polling coroutine hides the bubble when astral mode
 * turns on or the current game mode forbids it.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class HelpBubble : MonoBehaviour, IHelpObject
{
    public tk2dSprite PartS;
    public tk2dSprite PartM;
    public tk2dSprite PartL;
    public tk2dSpriteAnimator Animator;
    public float Zoom = 1;
    public float CameraZoom = 1;
    public bool FixedPosition;
    public Vector2 CameraPosition;
    public bool CutsceneShow;
    public bool ActiveCutsceneShow;
    /// <summary>
    /// Saved camera state, written by Show and read back by Hide only when FixedPosition is true
    /// and DontAffectCamera is false.
    /// </summary>
    private Vector3 _prevCamPos;
    private float _prevCamZoom;
    private CameraAction _prevCamAct;
    public bool FixedAngle = true;
    /// <summary>
    /// Length of every grow and shrink tween, and also the delay before Hide deactivates the parts.
    /// </summary>
    private float _showTime = 0.25f;
    /// <summary>
    /// Seconds between checks in CheckPipAction.
    /// </summary>
    private float _updateCheckTime = 0.2f;
    public bool DontAffectCamera;
    private Vector3 _posS;
    private Vector3 _posM;
    private Vector3 _posL;
    /// <summary>
    /// Local z offset applied when the bubble is attached to Pip or to the pivot.
    /// </summary>
    private float _depth = -60;
    private System.Action _onComplete;

    public bool CanShowInCutscene
    {
        get { return CutsceneShow; }
    }

    public bool CanShowInActCutscene
    {
        get { return ActiveCutsceneShow; }
    }

    private void AnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        Hide();
    }

    private void Start()
    {
        // Completion of the clip hides the bubble, so the bubble lasts as long as its animation
        // unless it is hidden sooner.
        Animator.AnimationCompleted = AnimationCompleted;
        // These targets must be cached before Show zeroes the positions; a Show that runs before
        // Start would tween every part to Vector3.zero.
        _posS = PartS.transform.localPosition;
        _posM = PartM.transform.localPosition;
        _posL = PartL.transform.localPosition;
        Helpers.SetDepth(transform, -100);
    }

    public void Show(System.Action onComplete, Vector3 pivot)
    {

        Debug.Log("ENGINE= Show help bubble::"+name);
        // PartS being active doubles as the visible flag, so calling Show on a visible bubble
        // toggles it off instead of restarting it.
        if (PartS.gameObject.activeSelf == true)
        {
            Hide();
            return;
        }

        _onComplete = onComplete;

        if (FixedPosition == false)
        {
            // With Pip active the bubble is parented to Pip so it follows it. Hide's delayed step
            // later parents it back under HelpManager.
            if(Pip.Instance.isActive == true)
            {
                transform.parent = Pip.Instance.transform;
                transform.localPosition = Vector3.zero;
            }
            else
            {
                transform.position = pivot;
            }
            transform.Translate(0,0,_depth);
        }
        else if (DontAffectCamera == false)
        {
            // The camera state is saved before being overridden so Hide can return to it.
            _prevCamAct = FollowingCamera.Instance.CameraAct;
            _prevCamPos = FollowingCamera.Instance.transform.position;
            _prevCamZoom = FollowingCamera.Instance.ForceZoom;
            FollowingCamera.Instance.CameraAct = CameraAction.CutScene;
            FollowingCamera.Instance.MoveTo(CameraPosition.x, CameraPosition.y, CameraZoom, 1, Ease.InOutCubic, true);
        }

        // Every part starts collapsed at the origin with zero scale. Over 0.25 s each moves to its
        // cached position and scales to one, while PartL scales to Zoom, so a Zoom of 1.5 ends at
        // 1.5.
        PartS.transform.localPosition = Vector3.zero;
        PartM.transform.localPosition = Vector3.zero;
        PartL.transform.localPosition = Vector3.zero;
        PartS.scale = Vector3.zero;
        PartM.scale = Vector3.zero;
        PartL.scale = Vector3.zero;

        PartS.gameObject.SetActive(true);
        PartM.gameObject.SetActive(true);
        PartL.gameObject.SetActive(true);

        PartS.transform.DOLocalMove(_posS, _showTime);
        PartM.transform.DOLocalMove(_posM, _showTime);
        PartL.transform.DOLocalMove(_posL, _showTime);

        DOTween.To(() => PartS.scale, x => PartS.scale = x, Vector3.one, _showTime);
        DOTween.To(() => PartM.scale, x => PartM.scale = x, Vector3.one, _showTime);
        DOTween.To(() => PartL.scale, x => PartL.scale = x, Vector3.one*Zoom, _showTime);

        // An IAtlasMovie on the animator's object takes precedence; the tk2d animator is played
        // only when none is found.
        var movie = Animator.gameObject.GetComponent(typeof(IAtlasMovie)) as IAtlasMovie;
        if (movie != null)
        {
            movie.Play();
        }
        else
        {
            Animator.Play();
        }
        // Polling runs only for bubbles that are not marked for cutscenes.
        if(CutsceneShow == false)
            StartCoroutine(CheckPipAction());
    }

    private IEnumerator CheckPipAction()
    {
        while(true)
        {
            // The wait comes first, so the first check happens 0.2 s after Show.
            yield return new WaitForSeconds(_updateCheckTime);

            // This undoes any rotation inherited from a parent such as Pip, lagging by up to one
            // polling interval.
            if (FixedAngle == true)
            {
                transform.rotation = Quaternion.Euler(0f, 0f, 0f);
            }

            // Game mode hides the bubble only for astral mode, Cutscene checks CanShowInCutscene,
            // and any other mode checks CanShowInActCutscene. Each hide ends the loop.
            if (Globals.Instance.GameMode == Globals.GameModes.Game)
            {
                if (AstralController.Instance != null && AstralController.Instance.EnableAstral == true)
                {
                    Hide();
                    yield break;
                }
            }
            else if (Globals.Instance.GameMode == Globals.GameModes.Cutscene)
            {
                if (CanShowInCutscene == false)
                {
                    Hide();
                    yield break;
                }
            }
            else
            {
                if (CanShowInActCutscene == false)
                {
                    Hide();
                    yield break;
                }
            }
        }
    }

    public void Hide()
    {
        if(PartS.gameObject.activeSelf == false)
            return;

        // The camera is restored only in the same case where Show took it over.
        if (FixedPosition == true && DontAffectCamera == false)
        {
            FollowingCamera.Instance.CameraAct = _prevCamAct;
            FollowingCamera.Instance.MoveTo(_prevCamPos.x,_prevCamPos.y,_prevCamZoom,1,Ease.InOutQuad,false);
        }

        // The callback fires as the hide begins, before the shrink tweens finish.
        Helpers.InvokeIfNotNull(_onComplete);

        // This runs after the restore above, so with Pip active the camera ends in FreeView rather
        // than the saved action.
        if (Pip.Instance.isActive == true && DontAffectCamera == false)
        {
            FollowingCamera.Instance.CameraAct = CameraAction.FreeView;
        }

        StopAllCoroutines();

        // The parts collapse back to the origin and zero scale over the same _showTime used to
        // open them.
        PartS.transform.DOLocalMove(Vector3.zero, _showTime);
        PartM.transform.DOLocalMove(Vector3.zero, _showTime);
        PartL.transform.DOLocalMove(Vector3.zero, _showTime);

        DOTween.To(() => PartS.scale, x => PartS.scale = x, Vector3.zero, _showTime);
        DOTween.To(() => PartM.scale, x => PartM.scale = x, Vector3.zero, _showTime);
        DOTween.To(() => PartL.scale, x => PartL.scale = x, Vector3.zero, _showTime);

        // Deactivation is deferred by _showTime so the shrink can play, and PartS stays active
        // until then.
        Delay.Instance.InvokeWithDelay(() =>
        {
            // Returns the bubble under HelpManager, undoing any parenting to Pip done in Show.
            transform.parent = HelpManager.Instance.transform;

            PartS.gameObject.SetActive(false);
            PartM.gameObject.SetActive(false);
            PartL.gameObject.SetActive(false);
        }, _showTime);
    }
}
