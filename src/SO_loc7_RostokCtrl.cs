/*
 * Lets the player drag a sprout upward and bend it to shake a hanging fruit loose. Start records
 * rest positions and enables the interaction only before the earthquake. OnDragUpdate sets the
 * target point while the finger is above the gesture start. Update moves the handle and root
 * toward that point, adds up the fruit's travel, and finishes once the total passes 4. OnDrop and
 * FinishRostok run Hide to spring everything back. _enabled gates all of this and is cleared for
 * good by FinishRostok.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class SO_loc7_RostokCtrl : MonoBehaviour
{
    public DragArea RostokDragArea;
    public Transform RostokHandler;
    public Transform Root;
    public BoxCollider2D BranchCollider;
    public CircleCollider2D RostokCollider;
    public Transform RostokBone;
    public Rigidbody2D Fruit;
    public ClickBubble TakeFruitClickBubble;
    public MultiObjectAnimation Fools;
    public CircleArea FoolsSfxArea;

    public MultiObjectAnimation EyesPlant;
    public CircleArea EyesPlantSfxArea;


    private Vector3 _initPos;
    private bool _drag;
    /// <summary>
    /// Set once the handle's local y passes 0, which anchors the sprout. Until then, dragging
    /// raises the root.
    /// </summary>
    private bool _fixed;
    private float _rootStartY;
    private Vector3 _dragPos;
    private bool _side;
    private float _handlerStartY;
    private int _bend;
    /// <summary>
    /// Total vertical distance the fruit has moved during drags; once it passes 4 the puzzle
    /// finishes.
    /// </summary>
    private float _fruitMovement;
    private float _prevFruitY;
    private bool _enabled;
    /// <summary>
    /// Value of _fruitMovement at the last impulse, used to space impulses about 3 units of travel
    /// apart.
    /// </summary>
    private float _fruitMovementPoint;
    private bool _shake;
    private AudioSource _shakeSrc;

    private IEnumerator Start()
    {
        yield return Globals.Instance.WaitForLoad();
        SoundManager.Instance.AddChannel("fools", SoundManager.MixerGroups.Sfx);
        if (SceneEventsManager.Instance.GetState("earthquake"))
        {
            Fools.Play("dead");
            SoundManager.Instance.PlaySound2D("fools", "l08d_sound_65", FoolsSfxArea, true, 1);
        }
        else
        {
            Fools.Play("idle");
            // _shakeSrc is assigned only on this branch, and _enabled is set only here, so Update
            // never reads it before it exists.
            _shakeSrc = SoundManager.Instance.AddChannel("shake", SoundManager.MixerGroups.Sfx);
            SoundManager.Instance.PlaySound2D("fools", "l07_fr1", FoolsSfxArea, true, 1);
            _rootStartY = Root.localPosition.y;
            _handlerStartY = RostokHandler.position.y;
            _prevFruitY = Fruit.position.y;
            _enabled = true;
        }


        // The eyes plant idles with its own looping sound until the shield flag is set, regardless
        // of the earthquake.
        if (!SceneEventsManager.Instance.GetState("shield"))
        {
            EyesPlant.Play("idle");
            SoundManager.Instance.AddChannel("eyes", SoundManager.MixerGroups.Sfx);
            SoundManager.Instance.PlaySound2D("eyes", "l07_fr8-1", EyesPlantSfxArea, true, 1);
        }
    }

    private void Update()
    {
        if (!_enabled)
        {
            return;
        }
        if (_drag)
        {
            Vector3 _useDragPos = _dragPos;
            // True when the handle is to the right of the root.
            _side = RostokHandler.position.x > Root.position.x;
            if (!_fixed)
            {
                // While unfixed, the root rises with the handle: a handle local y of -2 puts the
                // root 3 above its start. Once the handle's local y passes 0, the sprout is fixed
                // and its collider turns on.
                Helpers.MoveToLocalY(Root, _rootStartY + (RostokHandler.localPosition.y + 5));
                if (RostokHandler.localPosition.y > 0)
                {
                    _fixed = true;
                    RostokCollider.enabled = true;
                }
            }
            else
            {
                _bend = 0;
                // When the bone is above the handle, the sprout is bent down. The target x is then
                // held at 76.5 or more on the right side, or 71 or less on the left, and y is kept
                // at -27 or above. The branch collider is enabled only in this bent state.
                if (RostokBone.position.y > RostokHandler.position.y)
                {
                    _bend = 1;
                    if (_side)
                    {
                        if (_dragPos.x < 76.5f)
                        {
                            _useDragPos = new Vector3(76.5f, _dragPos.y, _dragPos.z);
                        }
                    }
                    else
                    {
                        _bend = 2;
                        if (_dragPos.x > 71f)
                        {
                            _bend = 3;
                            _useDragPos = new Vector3(71, _dragPos.y, _dragPos.z);
                        }
                    }
                    if (_useDragPos.y < -27f)
                    {
                        _useDragPos = new Vector3(_useDragPos.x, -27f, _useDragPos.z);
                    }
                }
                if (RostokBone.position.y > RostokHandler.position.y)
                {
                    BranchCollider.enabled = true;
                }
                else
                {
                    BranchCollider.enabled = false;
                }
            }
            // The final clamp to 71–76.5 means a bent sprout ends up pinned at exactly x 71 or x
            // 76.5.
            _useDragPos = new Vector3(Mathf.Clamp(_useDragPos.x, 71, 76.5f), _useDragPos.y, _useDragPos.z);
            RostokHandler.position = _useDragPos;

            // The first frame of a drag starts the fools' start-then-loop animation with a looping
            // sound. OnDrop clears _shake again.
            if (!_shake)
            {
                _shake = true;
                SoundManager.Instance.PlaySound2D("fools", "l07_fr2-1", FoolsSfxArea, true, 1);
                Fools.Play("start", delegate
                {
                    Fools.Play("loop");
                });
            }
            // A shake sound plays whenever the fruit moved since the last frame and the shake
            // channel is idle.
            if (_prevFruitY != Fruit.position.y && !_shakeSrc.isPlaying)
            {
                SoundManager.Instance.PlaySound("shake", "l07_fr2-2-1");
            }
            _fruitMovement += Mathf.Abs(_prevFruitY - Fruit.position.y);
            _prevFruitY = Fruit.position.y;

            // A leftward impulse of 5 fires at the first movement, then each time total travel
            // grows by more than 3 since the last impulse. For example, one fires at 0.1 and the
            // next after 3.1.
            if (_fruitMovementPoint + 3 < _fruitMovement || (_fruitMovement > 0 && _fruitMovementPoint == 0))
            {
                _fruitMovementPoint = _fruitMovement;
                Fruit.AddForce(Vector2.left * 5, ForceMode2D.Impulse);
            }

            if (_fruitMovement > 4)
            {
                FinishRostok();
            }
        }
    }

    private void FinishRostok()
    {
        // Clearing _enabled first stops Update and the drag handlers. Camera dragging is handed
        // back after 1 s.
        _enabled = false;
        RostokDragArea.gameObject.SetActive(false);
        StartCoroutine(Hide());
        Delay.Instance.InvokeWithDelay(() => { FollowingCamera.Instance.DragDropEnabled = true; }, 1f);
        // The hinge is disabled and the body made kinematic so the tween, not physics, drops the
        // fruit to its resting spot with a bounce and a rotation.
        Fruit.GetComponent<HingeJoint2D>().enabled = false;
        Fruit.GetComponent<Rigidbody2D>().isKinematic = true;
        SoundManager.Instance.PlaySound("l07_fr2-3", 1);
        Fruit.transform.DOLocalMove(new Vector3(2.518f, -4.706f, 0.0f), 0.7f).SetEase(Ease.OutBounce);
        Fruit.transform.DORotate(new Vector3(0, 0, 277), 0.4f);
        TakeFruitClickBubble.Enabled = true;
        SoundManager.Instance.PlaySound2D("fools", "l07_fr1", FoolsSfxArea, true, 1);
        Fools.Play("end", delegate
        {
            Fools.Play("idle");
        });
    }


    public void OnDrag(DragGesture gest)
    {
        if (_enabled)
        {
            // Starting a drag unfixes the sprout so the root follows the handle again, and blocks
            // camera dragging.
            _fixed = false;
            FollowingCamera.Instance.DragDropEnabled = false;
        }
    }

    public void OnDrop(DragGesture gest)
    {
        if (_enabled)
        {
            // The target point is reset. If a drag was in progress, Hide springs the sprout back
            // and clears _drag.
            _dragPos = Vector3.zero;
            if (_drag)
            {
                StartCoroutine(Hide());
            }
            if (_shake)
            {
                _shake = false;
                SoundManager.Instance.PlaySound2D("fools", "l07_fr1", FoolsSfxArea, true, 1);
                Fools.Play("end", delegate
                {
                    Fools.Play("idle");
                });
            }
        }
    }

    private IEnumerator Hide()
    {
        // The drag area stays off during the spring-back. The handle drops to local y 1 and the
        // root returns to its start y. After 0.25 s the handle's x springs elastically to 0 over 5
        // s, and after another 0.75 s the area returns, but only if still enabled.
        _drag = false;
        RostokDragArea.gameObject.SetActive(false);
        RostokCollider.enabled = false;
        RostokHandler.DOLocalMoveY(1, 0.5f).SetEase(Ease.InOutQuad);
        Root.DOLocalMoveY(_rootStartY, 1f).SetEase(Ease.InOutQuad);
        yield return new WaitForSeconds(0.25f);
        RostokHandler.DOLocalMoveX(0, 5f).SetEase(Ease.OutElastic);
        yield return new WaitForSeconds(0.75f);
        if (_enabled)
        {
            RostokDragArea.gameObject.SetActive(true);
        }
    }

    public void Tap()
    {

    }

    public void OnDragUpdate(DragGesture gest)
    {
        // Only movement above the gesture's start point counts. The first such update starts the
        // drag and jumps the handle straight to the finger's world point, converted with depth 0.
        if (gest.Position.y > gest.StartPosition.y)
        {
            _dragPos = Camera.main.ScreenToWorldPoint(new Vector3(gest.Position.x, gest.Position.y, 0));
            if (!_drag)
            {
                _drag = true;
                RostokHandler.position = _dragPos;
            }
        }
    }
}
