/*
 * Generic pick-up scene for a small object. It fires the start event and walks Pip to a spot 1.65
 * units from TakeObj, on whichever side he already stands. It then plays the tongue "take"
 * animation, aligned with Pip, and uses its frame events to tween the object first to a pivot and
 * then into Pip. Item is added afterwards. Unless DontFinishCutscene is set, the cutscene then
 * ends, the end event fires and an optional save follows.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.Serialization;
using DG.Tweening;

public class CS_loc7_TakeSmall : CutsceneBase
{
    [System.Serializable]
    public class TakeEvent : UnityEvent
    { }

    [SerializeField, Header("Local elements")]
    public MultiObjectAnimation Take;
    public Transform TakeObj;
    public tk2dSprite TakeSpr;
    public Rigidbody2D TakeRig;
    /// <summary>
    /// Inventory type added once the take animation has completed.
    /// </summary>
    public InventoryController.InventoryItem.ItemTypes Item;
    public ClickBubble TakeClickBubble;
    public bool SaveOnComplete;

    /// <summary>
    /// When true, the coroutine stops right after adding the item, so CommonCutsceneEnd, _onTakeEnd
    /// and the save are all skipped here.
    /// </summary>
    public bool DontFinishCutscene;
    /// <summary>
    /// Keeps the pivot tween so the "into Pip" frame event can kill it first. Without this, two
    /// DOMove tweens would drive TakeObj at once.
    /// </summary>
    DG.Tweening.Tweener _moveTween;

    /// <summary>
    /// FormerlySerializedAs keeps Inspector values that were saved under the older field names.
    /// </summary>
    [FormerlySerializedAs("onTakeStart")]
    [SerializeField]
    TakeEvent _onTakeStart = new TakeEvent();
    [FormerlySerializedAs("onTakeEnd")]
    [SerializeField]
    TakeEvent _onTakeEnd = new TakeEvent();

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene()
    {
        // The bubble is optional; a null reference is simply skipped.
        if (TakeClickBubble != null)
            TakeClickBubble.Enabled = false;

        _onTakeStart.Invoke();

        // The camera targets a point one unit above where Pip stands now.
        yield return StartCoroutine(CommonCutsceneBegin(Pip.Instance.transform.position.x, Pip.Instance.transform.position.y + 1, DG.Tweening.Ease.InOutQuad, 2, 1));

        // A kinematic body is no longer moved by physics, so only the tweens below position the
        // object.
        if (TakeRig != null)
            TakeRig.isKinematic = true;

        Pip.Instance.ClearPreCommands();
        Pip.Instance.ClearCommand();

        // WaitForAllMarks below waits on this mark. Each arrival callback removes it, so the
        // coroutine resumes only once Pip has reached his spot.
        AddMark("move");

        // Pip stays on his own side. For an object at x = 10, a Pip on the left walks to 8.35 and
        // faces right; otherwise he walks to 11.65 and faces left.
        if (Pip.Instance.transform.position.x < TakeObj.position.x)
        {
            Pip.Instance.MoveToPoint(TakeObj.position.x - 1.65f, delegate
            {
                Pip.Instance.TurnPip(Directions.RIGHT);
                RemoveMark("move");
            });
        }
        else
        {
            Pip.Instance.MoveToPoint(TakeObj.position.x + 1.65f, delegate
            {
                Pip.Instance.TurnPip(Directions.LEFT);
                RemoveMark("move");
            });
        }
        Pip.Instance.ExecuteCommands();
        yield return StartCoroutine(WaitForAllMarks());

        yield return new WaitForSeconds(1f);

        Pip.Instance.isActive = false;
        SoundManager.Instance.PlaySoundWithDelay("tongue", 0.15f);

        // A frame event with eventInt 1 flies the object to 0.65 below Pip in 0.3 s while it
        // shrinks to zero and fades out. Any other event moves it to the animation's left or right
        // pivot in 0.15 s, chosen by the side Pip is on.
        Take.Play("take", null, delegate(tk2dSpriteAnimationFrame x)
        {
            if (x.eventInt == 1)
            {
                if (_moveTween != null) _moveTween.Kill();
                TakeObj.DOMove(new Vector3(Pip.Instance.transform.position.x, Pip.Instance.transform.position.y - 0.65f, TakeObj.position.z), 0.3f);
                TakeSpr.DoScale(Vector3.zero, 0.3f);
                TakeSpr.DoFade(0, 0.25f, null, true);
            }
            else
            {
                Vector3 pivotPos = Vector3.zero;
                if (Pip.Instance.transform.position.x > TakeObj.position.x)
                {
                    pivotPos = Take.GetObject("pivotl").transform.position;
                }
                else
                {
                    pivotPos = Take.GetObject("pivotr").transform.position;
                }
                _moveTween = TakeObj.DOMove(new Vector3(pivotPos.x, pivotPos.y, pivotPos.z), 0.15f).SetEase(DG.Tweening.Ease.InOutQuad);
            }
        });

        // Set in the same frame as Play, so the take animation copies Pip's rotation and flip. It
        // is shifted 0.8 left of Pip when he is right of the object.
        Take.transform.rotation = Pip.Instance.transform.rotation;

        Take.CurrentAnimation.Sprite.FlipX = Pip.Instance.SpriteAnimator.Sprite.FlipX;
        if (Pip.Instance.transform.position.x > TakeObj.position.x)
        {
            Take.transform.localPosition = new Vector3(Pip.Instance.transform.localPosition.x - 0.8f, Pip.Instance.transform.localPosition.y, Pip.Instance.transform.localPosition.z);
        }
        else
        {
            Take.transform.localPosition = Pip.Instance.transform.localPosition;
        }
        yield return StartCoroutine(Take.WaitForAnimationCompleted());
        // Pip is reactivated and the take animation hidden before the item is granted.
        Pip.Instance.isActive = true;
        Take.ActivateAnimation("take", false);
        InventoryController.Instance.Add(Item, true);

        //На этом кат-сцена не заканчивается. Кату-сценщик продолжит кат-сцену сам, когда произойдет нужное событие.
        if (DontFinishCutscene)
        {
            yield break;
        }

        yield return StartCoroutine(CommonCutsceneEnd());

        _onTakeEnd.Invoke();

        if (SaveOnComplete)
            SaveManager.Instance.Save();
    }
}
