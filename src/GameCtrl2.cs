/*
 * Runs a catch-the-fly minigame that yields a pearl. FlyUpdate moves the fly inside Borders until
 * Tap sets _down. FlyDown then drops the fly to the ground found by a raycast and sets _wait, so
 * TapDown can burst it, spawn the pearl and send it roaming with _eat set. Seven seconds later, if
 * the pearl is still there, FlyEat flies over and eats it, and the click area reopens for another
 * round. If the pearl was taken, the persistent "gam2" state is set, and Start disables everything
 * on later loads.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class GameCtrl2 : MonoBehaviour
{
    public MultiObjectAnimation Gam2;
    public float FlySpeed;
    public Rect Borders;
    public ClickArea FlyClickArea;
    public ClickBubble Gam2TakePearl;
    public LayerMask Mask;
    public CircleArea FlySfxArea;

    private Transform _fly;
    private Vector2 _flyDir;
    /// <summary>
    /// _down ends FlyUpdate's loop, _wait limits TapDown to the landed fly, and _eat starts the
    /// seven-second pearl timer.
    /// </summary>
    private bool _down = false;
    private bool _eat = false;
    private bool _wait = false;
    private float _timer = 0f;
    private Vector3 _pearlPos;
    
    /// <summary>
    /// Tap only raises the flag; FlyUpdate sees it after the current frame and hands over to
    /// FlyDown.
    /// </summary>
    public void Tap()
    {
        if (_down == false)
            _down = true;
    }

    public void TapDown()
    {
        // _wait is set only after the landing animation has started, so taps during the fall do
        // nothing.
        if (_wait == true)
        {
            _wait = false;
            FlyClickArea.gameObject.SetActive(false);
            Gam2.GetMainAnimator("boom").transform.position = 
                new Vector3(_fly.position.x, _fly.position.y + 1, 0);
            SoundManager.Instance.PlaySound("l07_gam2.3", 1f);
            Gam2.Play("boom", () =>
                {
                    tk2dSprite p = Gam2.ActivateSprite("pearl", true);
                    p.transform.position = new Vector3(_fly.position.x, _fly.position.y + 0.2f, 0);
                    // The fly is teleported to (15, 20) and tweened to (-3, -18) over three
                    // seconds, while the restarted FlyUpdate also moves it every frame.
                    _fly.position = new Vector3(15, 20, 0);
                    Gam2.Play("fly");
                    _fly.DOMove(new Vector3(-3, -18, 0), 3).WaitForCompletion();
                    _down = false;
                    _eat = true;
                    Gam2TakePearl.Enabled = true;

                    StartCoroutine(FlyUpdate());
                });
        }
    }
    
    /// <summary>
    /// Draws the four Borders edges in the editor as long lines at z = -25.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        Gizmos.DrawLine(new Vector3(Borders.x, -50, -25), new Vector3(Borders.x, 50, -25));
        Gizmos.DrawLine(new Vector3(Borders.x + Borders.width, -50, -25), new Vector3(Borders.x + Borders.width, 50, -25));
        Gizmos.DrawLine(new Vector3(-50, Borders.y, -25), new Vector3(50, Borders.y, -25));
        Gizmos.DrawLine(new Vector3(-50, Borders.y + Borders.height, -25), new Vector3(50, Borders.y + Borders.height, -25));
    }

    /// <summary>
    /// The saved state skips the whole setup, so no flight, click area or sound channel is created.
    /// </summary>
    private IEnumerator Start()
    {
        yield return Globals.Instance.WaitForLoad();
        if (SceneEventsManager.Instance.GetState("gam2"))
        {
            Gam2.Disable(true, true, true);
            yield break;
        }

        _fly = Gam2.GetMainAnimator("fly").transform;
        _flyDir = GetRenadomDir();
        StartCoroutine(FlyUpdate());
        FlyClickArea.gameObject.SetActive(true);
        SoundManager.Instance.AddChannel("game2", SoundManager.MixerGroups.Sfx);
    }

    /// <summary>
    /// Each start replays the flight animation and the looping sound and resets _timer, so the
    /// seven-second wait counts from the latest restart.
    /// </summary>
    private IEnumerator FlyUpdate()
    {
        Gam2.Play("fly");
        SoundManager.Instance.PlaySound2D("game2", "l07_gam2.1", FlySfxArea, true);
        _timer = 0;
        while (_down == false)
        {
            yield return new WaitForEndOfFrame();
            // Movement is scaled by deltaTime; for example, FlySpeed 4 with a direction x of 0.5
            // gives 2 units per second.
            _fly.Translate(_flyDir.x * Time.deltaTime * FlySpeed, _flyDir.y * Time.deltaTime * FlySpeed, 0);
            // On leaving the box sideways, the fly gets a new random horizontal speed pointing
            // back inside; FlipX true goes with moving right.
            if (_fly.position.x < Borders.x)
            {
                Gam2.FlipX = true;
                _flyDir = new Vector2(UnityEngine.Random.Range(0.25f, 1), _flyDir.y);
            }
                 
            if (_fly.position.x > Borders.x + Borders.width)
            {
                Gam2.FlipX = false;
                _flyDir = new Vector2(-UnityEngine.Random.Range(0.25f, 1), _flyDir.y);
            }
                   
            // These two checks assume Borders.height is negative, so Borders.y is the top edge.
            // For example, y 5 with height -8 keeps the fly between -3 and 5.
            if (_fly.position.y > Borders.y)
                _flyDir = new Vector2(_flyDir.x, -UnityEngine.Random.Range(0.05f, 0.4f));
            if (_fly.position.y < Borders.y + Borders.height)
                _flyDir = new Vector2(_flyDir.x, UnityEngine.Random.Range(0.05f, 0.4f));

            if (_eat)
            {
                _timer += Time.deltaTime;
                if (_timer > 7f)
                {
                    // After seven seconds, the decision still waits until the fly is more than 5
                    // units from _pearlPos horizontally.
                    if (Mathf.Abs(_pearlPos.x - _fly.position.x) > 5)
                    {
                        _eat = false;
                        // An enabled bubble means the pearl is untaken, so FlyEat takes over and
                        // this coroutine ends; FlyEat starts it again when done.
                        if (Gam2TakePearl.Enabled)
                        {
                            StartCoroutine(FlyEat());
                            FlyClickArea.Activate();
                            yield break;
                        }

                        // The pearl was taken, so the state is saved and the fly keeps roaming
                        // with the click area off.
                        SceneEventsManager.Instance.SetState("gam2", true);
                    }
                }
            }
        }
            
        SoundManager.Instance.StopChannel("game2");
        StartCoroutine(FlyDown());
    }

    /// <summary>
    /// The camera stays in cutscene mode from the start of the fall until the landing animation
    /// ends.
    /// </summary>
    private IEnumerator FlyDown()
    {
        FollowingCamera.Instance.CameraAct = CameraAction.CutScene;
        RaycastHit2D hit = Physics2D.Raycast(_fly.position, -Vector2.up, 100, Mask);
        // The fall takes 0.05 s per unit of height, so a 12-unit drop takes 0.6 s; the camera move
        // is given the same duration.
        float fallTime = Math.Abs(hit.point.y - _fly.position.y) * 0.05f;
        FollowingCamera.Instance.MoveTo(_fly.position.x, hit.point.y + 2, 1f, fallTime, Ease.InOutQuad);
        SoundManager.Instance.PlaySound("l07_gam2.2-1", 1f);
        SoundManager.Instance.PlaySoundWithDelay("l07_gam2.2-2", 0.35f);

        yield return _fly.DOLocalMoveY(hit.point.y, fallTime).WaitForCompletion();

        Gam2.GetMainAnimator("down").transform.position = new Vector3(_fly.position.x, _fly.position.y + 1, 0);
        Gam2.Play("down");
        SoundManager.Instance.PlaySound("l07_gam2.2-3", 1f);
        _wait = true;
        yield return StartCoroutine(Gam2.WaitForAnimationCompleted());
        FollowingCamera.Instance.CameraAct = CameraAction.FreeView;
    }

    private IEnumerator FlyEat()
    {
        Gam2TakePearl.Enabled = false;
        _pearlPos = Gam2.GetSprite("pearl").transform.position;
        // Flight time is 0.085 s per unit of distance, so a 10-unit trip takes 0.85 s.
        float flyEatTime = Vector3.Magnitude(_pearlPos - _fly.position) * 0.085f;
        // The fly stops 0.767 units short of the pearl on its approach side and 0.8 above it, then
        // shifts 1.6 units past it with _flyDir pointing the same way.
        if (_pearlPos.x < _fly.position.x)
        {
            Gam2.FlipX = false;
            yield return _fly.DOMove(new Vector3(_pearlPos.x + 0.767f, _pearlPos.y + 0.8f, 0), flyEatTime).WaitForCompletion();
            Gam2.GetAdditional("eat").Sprite.FlipX = false;
            Gam2.GetAdditional("eat").transform.position = new Vector3(_pearlPos.x, _pearlPos.y + 0.8f, 0);
            _flyDir = new Vector2(-Mathf.Abs(_flyDir.x), _flyDir.y);
            _fly.Translate(-1.6f, 0, 0);
        }        
        else
        {
            Gam2.FlipX = true;
            yield return _fly.DOMove(new Vector3(_pearlPos.x - 0.767f, _pearlPos.y + 0.8f, 0), flyEatTime).WaitForCompletion();
            Gam2.GetAdditional("eat").Sprite.FlipX = true;
            Gam2.GetAdditional("eat").transform.position = new Vector3(_pearlPos.x, _pearlPos.y + 0.8f, 0);
            _flyDir = new Vector2(Mathf.Abs(_flyDir.x), _flyDir.y);
            _fly.Translate(1.6f, 0, 0);
        }
        Gam2.ActivateSprite("pearl", false);
        Gam2.Disable(true, false, false);
        SoundManager.Instance.PlaySound("l07_gam2.4", 1f);
        // Roaming resumes only after the eat overlay animation finishes.
        yield return Gam2.PlayAdditional("eat", null);
        StartCoroutine(FlyUpdate());
    }

    private Vector2 GetRenadomDir()
    {
        // The x range is 0.25 to 1 and the y range is 0.05 to 0.4, so the first flight always
        // heads right and up.
        return new Vector2(UnityEngine.Random.Range(0.25f, 1), UnityEngine.Random.Range(0.05f, 0.4f));
    }
}
