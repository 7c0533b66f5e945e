/*
 * Relocates Pip between two places through a leaf. After the camera move, Pip walks either behind
 * an optional Mask or toward his play position, and may play the leaf entry "in2". The scene then
 * swaps object sets, places Pip on ExitTarget and pans the camera to CamFinishPosition. An
 * optional MaskOut walk follows. The focus and arrive events fire with waits between them, and one
 * of two randomly chosen leaf exits may play before Pip is reactivated and the cutscene ends.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.Serialization;
using DG.Tweening;

public class CS_loc7_TreeTeleport : CutsceneBase
{
    [System.Serializable]
    public class SimpleEvent : UnityEvent
    { }

    [SerializeField, Header("Local elements")]
    public Vector2 CamStartPosition;
    public Vector2 CamFinishPosition;
    public Vector2 NewPosition;
    public Transform ExitPivot;
    public Transform ExitPivot2;
    public Transform EnterPivot;
    public bool AnimExit;
    public bool AnimEnter;
    public Directions NewPositionDir;
    public GameObject[] DisableObjects;
    public GameObject[] ActivateObjects;
    /// <summary>
    /// Distance past PlayPosition that Pip walks while Mask is shown.
    /// </summary>
    public float MoveMaskDist;
    public GameObject Mask;
    public GameObject MaskOut;
    public Vector2 ExitPlaceShift;
    /// <summary>
    /// Added to ExitPivot.x for the walk made while MaskOut is shown.
    /// </summary>
    public float ExitMoveShift;
    /// <summary>
    /// Seconds between _onFocus and _onArrive.
    /// </summary>
    public float DelayAfterFocus = 1;
    public MultiObjectAnimation Leaf;
    public Transform ExitTarget;
    public Transform EnterTarget;

    [FormerlySerializedAs("onArrive")]
    [SerializeField]
    SimpleEvent _onArrive = new SimpleEvent();
    [FormerlySerializedAs("onFocus")]
    [SerializeField]
    SimpleEvent _onFocus = new SimpleEvent();


    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin(CamStartPosition.x, CamStartPosition.y, DG.Tweening.Ease.InOutQuad));

        // With a Mask, Pip walks MoveMaskDist beyond PlayPosition while it is shown. Without one,
        // he walks to PlayPosition only when he is more than 3 units from EnterPivot; otherwise he
        // starts from where he stands.
        if (Mask != null)
        {
            Mask.SetActive(true);
            yield return MovePip(PlayPosition + MoveMaskDist, Pip.Instance.Direction);
            Mask.SetActive(false);
        }
        else if (Vector2.Distance(Pip.Instance.transform.position.GetXY(), EnterPivot.position.GetXY()) > 3)
        {
            yield return MovePip(PlayPosition, Pip.Instance.Direction);
        }


        if (AnimEnter)
        {
            // Pip approaches EnterTarget from his own side and stops 2 units short. With the
            // target at x = 9, Pip at 5 faces right and walks to 7, while Pip at 12 faces left and
            // walks to 11.
            Directions dir = Pip.Instance.transform.position.x > EnterTarget.position.x ? Directions.LEFT : Directions.RIGHT;
            float moveShift = dir == Directions.RIGHT ? EnterTarget.position.x - 2 : EnterTarget.position.x + 2;
            yield return MovePip(moveShift, dir);
            Pip.Instance.isActive = false;

            // InHolder takes Pip's position, rotation and flip, so "in2" starts exactly where he
            // stands.
            Transform inHolder = Leaf.GetObject("InHolder").transform;
            inHolder.position = new Vector3(Pip.Instance.transform.position.x, Pip.Instance.transform.position.y, inHolder.position.z);
            inHolder.rotation = Pip.Instance.transform.rotation;
            Leaf.GetAdditional("in2").Sprite.FlipX = Pip.Instance.SpriteAnimator.Sprite.FlipX;
            SoundManager.Instance.PlaySound("l07_leaf2");
            // On a frame event, the holder turns to EnterTarget's rotation and moves to 1.4 above
            // it, both in 0.1 s. It goes 1.3 to the right when Pip's sprite is flipped and 1.4 to
            // the left when it is not.
            yield return Leaf.PlayAdditional("in2", null, true, null, delegate (tk2dSpriteAnimationFrame y)
            {
                if (EnterTarget != null)
                {
                    inHolder.DORotate(EnterTarget.rotation.eulerAngles, 0.1f, RotateMode.Fast);
                    if (Pip.Instance.SpriteAnimator.Sprite.FlipX)
                    {
                        inHolder.DOMove(new Vector3(EnterTarget.position.x + 1.3f, EnterTarget.position.y + 1.4f, inHolder.position.z), 0.1f);
                    }
                    else
                    {
                        inHolder.DOMove(new Vector3(EnterTarget.position.x - 1.4f, EnterTarget.position.y + 1.4f, inHolder.position.z), 0.1f);
                    }
                }
            });
        }

        // Cleared here as well, so Pip is inactive during the swap even when AnimEnter is false.
        Pip.Instance.isActive = false;

        Helpers.SetActiveObjects(DisableObjects, false);
        Helpers.SetActiveObjects(ActivateObjects, true);

        // Pip is set 1.35 above ExitTarget, facing NewPositionDir, and then takes ExitTarget's
        // rotation.
        Pip.Instance.PlacePip(ExitTarget.position.x, ExitTarget.position.y + 1.35f, NewPositionDir);
        Pip.Instance.transform.rotation = ExitTarget.rotation;

        // The camera pan is not awaited, so the waits below run while it moves.
        FollowingCamera.Instance.MoveTo(CamFinishPosition.x, CamFinishPosition.y, 1.6f, 1.5f, DG.Tweening.Ease.InOutQuad, false);
        // With MaskOut, Pip is reactivated after 1 s and walks to ExitPivot.x + ExitMoveShift
        // while the mask is shown.
        if (MaskOut != null)
        {
            MaskOut.SetActive(true);

            yield return new WaitForSeconds(1);
            Pip.Instance.isActive = true;
            yield return MovePip(ExitPivot.position.x + ExitMoveShift, Pip.Instance.Direction);

            MaskOut.SetActive(false);
        }
        yield return new WaitForSeconds(1.5f);

        _onFocus.Invoke();

        yield return new WaitForSeconds(DelayAfterFocus);

        _onArrive.Invoke();

        // The holder starts 0.2 left of and 1.2 above ExitPivot. Random.Range(0, 2) returns 0 or
        // 1, so "out1" and "out2" are equally likely.
        if (AnimExit)
        {
            Transform outHolder = Leaf.GetObject("OutHolder").transform;
            outHolder.position = new Vector3(ExitPivot.position.x - 0.2f, ExitPivot.position.y + 1.2f, 0);
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                SoundManager.Instance.PlaySound("l07_leaf3");
                Leaf.GetAdditional("out1").Sprite.FlipX = NewPositionDir == Directions.LEFT;
                // The frame event slides the holder to 0.05 right of and 1.14 above ExitTarget in
                // 0.1 s.
                yield return Leaf.PlayAdditional("out1", null, true, null, delegate (tk2dSpriteAnimationFrame x)
                {
                    if (ExitTarget != null)
                    {
                        outHolder.DOMove(new Vector3((ExitTarget.position.x + 0.05f), ExitTarget.position.y + 1.14f, outHolder.position.z), 0.1f);
                    }
                });
                // Clearing AnimationEventTriggered after the play drops the frame handler set for
                // this exit.
                Leaf.GetAdditional("out1").AnimationEventTriggered = null;
            }
            else
            {
                // The second exit starts from 1.3 above ExitPivot2 and ends 1 above ExitTarget.
                outHolder.position = new Vector3(ExitPivot2.position.x, ExitPivot2.position.y + 1.3f, 0);
                SoundManager.Instance.PlaySound("l07_leaf4");
                Leaf.GetAdditional("out2").Sprite.FlipX = NewPositionDir == Directions.LEFT;
                yield return Leaf.PlayAdditional("out2", null, true, null, delegate (tk2dSpriteAnimationFrame x)
                {
                    if (ExitTarget != null)
                    {
                        outHolder.DOMove(new Vector3(ExitTarget.position.x, ExitTarget.position.y + 1, outHolder.position.z), 0.1f);
                    }
                });
                Leaf.GetAdditional("out2").AnimationEventTriggered = null;
            }
        }

        // Reactivates Pip on every path, because he was cleared before the swap.
        Pip.Instance.isActive = true;

        yield return StartCoroutine(CommonCutsceneEnd());
    }
}
