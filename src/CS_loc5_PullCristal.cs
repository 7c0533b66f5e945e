/*
 * Runs one pull of the ice crystal by the tongue. Pip first walks to the left or right side of the
 * crystal holder. The tongue then pulls the holder 2.4 units toward that side, Pip is shifted by
 * the same amount, and the camera follows. Two fields persist between plays: `_prevPull` remembers
 * the last side, which decides whether the pull is slow or fast, and `_help` starts the "ice" help
 * only once. When the holder reaches x ≈ 0 the crystal starts glowing, the pull bubble is turned
 * off, and the game saves once "bliks" is playing.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class CS_loc5_PullCristal : CutsceneBase
{
    public enum PullSide
    {
        none,
        left,
        right,
    }
    
    [Header("Local elements")]
    public MultiObjectAnimation Cristal;
    public MultiObjectAnimation Lick;
    public Transform            CristalHolder;
    public ClickBubble          PullClickBubble;
    
    /// <summary>
    /// `_help` makes sure the "ice" help is requested only on the first pull that gets past the
    /// walk.
    /// </summary>
    bool _help = false;
    /// <summary>
    /// `_prevPull` is the side used by the last pull that got past the walk, or none before the
    /// first. It sets the direction and the speed of the next pull.
    /// </summary>
    PullSide _prevPull = PullSide.none;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {
        // The camera follows Pip during the walk. If the walk is rejected, it is put back to
        // FreeView further down.
        FollowingCamera.Instance.CameraAct = CameraAction.Following;
        tk2dSpriteAnimator anim = Cristal.GetAdditional("yellow");
        if (anim.gameObject.activeSelf)
        {
            Helpers.DoFade(anim.Sprite, 0f, 3f, null, true);
        }
      
        AddMark("move");
        Pip.Instance.ClearPreCommands();
        Pip.Instance.ClearCommand();
        // Only the first pull and a pull from the other side use the slow "lickslow". For example,
        // left then left again is fast (0.23 s), while left then right is slow (0.32 s).
        bool slow = _prevPull == PullSide.none? true : false;
        bool reject = false;
        // C# groups this condition as (A && B) || C. The left side is chosen when Pip.x − 55.85 <
        // holder.x and holder.x ≥ 2.4, or whenever holder.x > 21.6. Otherwise the right side is
        // used.
        if (Pip.Instance.transform.position.x - 55.85f < CristalHolder.transform.position.x &&  CristalHolder.transform.position.x - 2.4f >= 0 ||  CristalHolder.transform.position.x + 2.4f > 24)
        {
            // Pip walks to holder.x + 53.55, and arriving turns Pip right and removes the "move"
            // mark. The failure delegate sets `reject` instead.
            Pip.Instance.MoveToPoint(CristalHolder.transform.position.x + 53.55f, delegate()
            {
                Pip.Instance.TurnPip(Directions.RIGHT);
                RemoveMark("move");
            }, delegate()
            {
                Debug.Log("LOCAL:: Reject pull cristal 1L");
                reject = true;
            });
            Pip.Instance.ExecuteCommands();
            Helpers.MoveToX(Lick.transform, CristalHolder.transform.position.x - 0.1f);
            Lick.FlipX = false;
            if (_prevPull == PullSide.right) slow = true;
            _prevPull = PullSide.left;
        }
        else
        {
            // The right-side stand point is holder.x + 59.745, which is 6.195 further than the
            // left one. The tongue is placed at holder.x + 6.45 and flipped.
            Pip.Instance.MoveToPoint(CristalHolder.transform.position.x + 59.745f, delegate()
            {
                Pip.Instance.TurnPip(Directions.LEFT);
                RemoveMark("move");
            }, delegate()
            {
                Debug.Log("LOCAL:: Reject pull cristal 1R");
                reject = true;                
            });
            Pip.Instance.ExecuteCommands();                        
            Helpers.MoveToX(Lick.transform, CristalHolder.transform.position.x + 6.45f);
            Lick.FlipX = true;
            if (_prevPull == PullSide.left) slow = true;
            _prevPull = PullSide.right;
        }
        
        // The wait ends when the walk clears the "move" mark or is rejected, or when Pip's command
        // queue is empty, checked after each frame.
        while (HasMark("move") && !reject)
        {
            yield return new WaitForEndOfFrame();
            if (Pip.Instance.CommandsCount == 0)
            {
                break;
            }
        }
        
        // A rejected walk leaves without calling CommonCutsceneBegin. Only the camera mode and the
        // mark are restored, but `_prevPull` keeps the side that was chosen.
        if (reject)
        {
            Debug.Log("LOCAL:: Reject pull cristal 2");
            FollowingCamera.Instance.CameraAct = CameraAction.FreeView;
            RemoveMark("move");
            yield break;
        }
        
        yield return StartCoroutine(CommonCutsceneBegin());
        if (!_help)
        {
            _help = true;
            HelpManager.Instance.WaitForHelp("ice");
        }
        
        // The bird flies off only on a left pull that will leave the holder below x = 16. It
        // speeds "birdidle" up to 50 fps and waits until frame 136 or 137, or until the clip
        // stops, then swaps it for "birdfly".
        if (CristalHolder.transform.position.x - 2.4f < 14f && _prevPull == PullSide.left)
        {
            anim = Cristal.GetAdditional("birdidle");
            if (anim.gameObject.activeSelf)
            {
              anim.ClipFps = 50f;
                while (anim.Playing)
                {
                    yield return new WaitForEndOfFrame();
                    if (anim.PreviousFrame > 135 && anim.PreviousFrame < 138) break;
                }
                Cristal.ActivateAdditional("birdidle", false);
                Cristal.ActivateSprite("horn", true);
                Cristal.PlayAdditional("birdfly", null, false);
    
                yield return new WaitForSeconds(0.5f);
                var birdanim = Cristal.GetAdditional("birdfly");
                birdanim.Sprite.FlipX = true;
                // The bird is flipped and tweened to local (75, 14, −0.1) over 4 s, then
                // deactivated once the tween completes.
                birdanim.transform.DOLocalMove(new Vector3(75f, 14f, -0.1f), 4f).OnComplete(() => birdanim.gameObject.SetActive(false));
            }
        }
        
        float pullTime = 0.23f;

        yield return new WaitForSeconds(1f);
        
        if (slow)
        {
            pullTime = 0.32f;
            Lick.Play("lickslow", null, null, delegate
            {
                Pip.Instance.isActive = false;
            });
            SoundManager.Instance.PlaySound("l05_s18_Ice_rock_1");
        }
        else
        {
            Pip.Instance.isActive = false;
            Lick.Play("lickfast");
            SoundManager.Instance.PlaySound("l05_s19_Ice_rock_2");
        }
        // The holder and Pip move at the tongue's trigger, not at the start of the clip. Pip is
        // shifted by the same 2.4 at once, while the holder eases over `pullTime`.
        yield return StartCoroutine(Lick.WaitForAnimationTrigger());
        var seq = DOTween.Sequence();
        if (_prevPull == PullSide.left)
        {
            seq.Append(CristalHolder.transform.DOMoveX(CristalHolder.transform.position.x - 2.4f, pullTime).SetEase(Ease.OutCubic));
            Pip.Instance.PlacePip(Pip.Instance.transform.position.x - 2.4f, Pip.Instance.transform.position.y, Directions.RIGHT);
        }
        else
        {
            seq.Append(CristalHolder.transform.DOMoveX(CristalHolder.transform.position.x + 2.4f, pullTime).SetEase(Ease.OutCubic));
            Pip.Instance.PlacePip(Pip.Instance.transform.position.x + 2.4f, Pip.Instance.transform.position.y, Directions.LEFT);
        }
        seq.Play();
        
        yield return StartCoroutine(Lick.WaitForAnimationCompleted());
        yield return new WaitForSeconds(1f);   

        // This is the completion check. With the holder at 4.8, two left pulls give 2.4 and then
        // 0, which is within 0.25 of zero. Any x below 0 also counts, and the holder is then
        // snapped to exactly 0 in 0.1 s.
        if (Helpers.isNear(CristalHolder.transform.position.x, 0f, 0.25f) || CristalHolder.transform.position.x < 0f)
        {
            if (seq != null) seq.Kill();
            CristalHolder.transform.DOMoveX(0f, 0.1f).SetEase(Ease.Linear);
            
            Cristal.PlayAdditional("bliks", null, false);
            Cristal.PlayAdditional("yellow", null, false);
            PullClickBubble.Enabled = false;
            HelpManager.Instance.DisableHelp("ice");
            Lick.UnloadMain("lickslow");
            Lick.UnloadMain("lickfast");
        }
        
        Pip.Instance.isActive = true;            
        Lick.Disable(true, true, true);
        if (_prevPull == PullSide.left)
        {
            // The camera is shifted by the same 2.4 as the holder, so the view stays in line with
            // the moved Pip.
            Helpers.TranslateX(FollowingCamera.Instance.transform, -2.4f, 0.5f, Ease.InOutQuad);
        }
        else
        {
            Helpers.TranslateX(FollowingCamera.Instance.transform, 2.4f, 0.5f, Ease.InOutQuad);
        }
        
        yield return StartCoroutine(CommonCutsceneEnd());
        // A disabled pull bubble, as set by the completion branch, makes the coroutine poll every
        // 0.1 s until "bliks" is playing and then save.
        if (!PullClickBubble.Enabled)
        {
            while (!Cristal.GetAdditional("bliks").Playing)
            {
                yield return new WaitForSeconds(0.1f);
            }
            SaveManager.Instance.Save();
        }
    }
}
