/*
 * Runs a two-stage sprout puzzle. The pull handlers let the player drag the sprout upward, and
 * releasing it high enough winds it up and swaps in the shake area. Shaking jostles the branch
 * while Update adds up how far the hinged fruit moves vertically; past 2 units the fruit is
 * detached, tweened to the ground and made collectible. Start sets the sprout height from the
 * active drag area or the saved state and sets up looping sounds from the earthquake and shield
 * states. _enabled gates Update and the pull handlers and is only set once no earthquake has
 * happened.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class SO_loc7_RostokNamotka : MonoBehaviour
{
    public DragArea RostokDragAreaPull;
    public DragArea RostokDragAreaShake;
    public Transform RostokHandler;
    public Transform BranchHandler;
    public Rigidbody2D Fruit;
    public ClickBubble TakeFruitClickBubble;

    public MultiObjectAnimation Fools;
    public MultiObjectAnimation EyesPlant;
    public MultiObjectAnimation RostokAnims;
    public CircleArea EyesPlantSfxArea;
    public CircleArea FoolsSfxArea;

    Vector3 _initPos;
    bool _drag;
    float _dragPos;
    float _dragPosStart;
    /// <summary>
    /// Total absolute vertical distance the fruit has moved while a drag is held; it is never
    /// reset.
    /// </summary>
    float _fruitMovement;
    float _prevFruitY;
    bool _enabled;
    /// <summary>
    /// Value of _fruitMovement when the last impulse was applied.
    /// </summary>
    float _fruitMovementPoint;
    bool _shake;
    AudioSource _shakeSrc;

    private IEnumerator Start()
    {
        yield return Globals.Instance.WaitForLoad();
        SoundManager.Instance.AddChannel("fools", SoundManager.MixerGroups.Sfx);
        if (SceneEventsManager.Instance.GetState("earthquake"))
        {
            Fools.Play("dead");
            SoundManager.Instance.PlaySound2D("fools", "l08d_sound_65", FoolsSfxArea, true, 1f);
        }
        else
        {
            Fools.Play("idle");
            _shakeSrc = SoundManager.Instance.AddChannel("shake", SoundManager.MixerGroups.Sfx);
            SoundManager.Instance.PlaySound2D("fools", "l07_fr1", FoolsSfxArea, true, 1f);

            // Baseline for the first movement measurement in Update.
            _prevFruitY = Fruit.position.y;
            _enabled = true;
        }

        if (!SceneEventsManager.Instance.GetState("shield"))
        {
            EyesPlant.Play("idle");
            SoundManager.Instance.AddChannel("eyes", SoundManager.MixerGroups.Sfx);
            SoundManager.Instance.PlaySound2D("eyes", "l07_fr8-1", EyesPlantSfxArea, true, 1f);
        }

        // Heights: -32.5 is the rest height for pulling, -28.25 is the wound height (shake stage
        // or already solved), and -33.3 covers every other case.
        if (RostokDragAreaPull.gameObject.activeSelf)
            Helpers.MoveToLocalY(RostokHandler, -32.5f);
        else if (RostokDragAreaShake.gameObject.activeSelf)
            Helpers.MoveToLocalY(RostokHandler, -28.25f);
        else if (SceneEventsManager.Instance.GetState("rostok"))
            Helpers.MoveToLocalY(RostokHandler, -28.25f);
        else
            Helpers.MoveToLocalY(RostokHandler, -33.3f);
    }
    private void Update()
    {
        if (!_enabled)
            return;

        // Movement counts only while _drag is set, which happens in an upward pull update or when
        // a shake begins.
        if (!_drag)
        {
            return;
        }

        // Example: a fruit going from y 10.0 to 9.7 adds 0.3, and moving back up to 10.0 adds
        // another 0.3.
        _fruitMovement += Mathf.Abs(_prevFruitY - Fruit.position.y);
        _prevFruitY = Fruit.position.y;

        // The first impulse fires on the first nonzero movement, while the stored point is still
        // 0. After that, an impulse needs movement more than 3 past the stored point.
        if (_fruitMovementPoint + 3f < _fruitMovement ||
            (_fruitMovement > 0f && _fruitMovementPoint == 0f))
        {
			Fruit.AddForce(Vector2.left * 5f, ForceMode2D.Impulse);
            _fruitMovementPoint = _fruitMovement;
        }

        // FinishRostok clears _enabled, so this runs once.
        if (_fruitMovement > 2f)
        {
            FinishRostok();
        }
    }

    void FinishRostok()
    {
        _enabled = false;
        RostokDragAreaShake.gameObject.SetActive(false);
        FollowingCamera.Instance.DragDropEnabled = true;
        // With the hinge off and the body static, physics no longer acts on the fruit and the
        // tweens below fully control it.
        Fruit.GetComponent<HingeJoint2D>().enabled = false;
        Fruit.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        SoundManager.Instance.PlaySound("l07_fr2-3", 1f);
        // The fruit drops to a fixed spot with a bounce over 0.7 s while rotating to 277 degrees
        // over 0.4 s.
        Fruit.transform.DOMove(new Vector3(75.2f, -30.1f, 0f), 0.7f).SetEase(Ease.OutBounce);
        Fruit.transform.DORotate(new Vector3(0,0, 277f), 0.4f);
        TakeFruitClickBubble.Enabled = true;
        SoundManager.Instance.PlaySound2D("fools", "l07_fr1", FoolsSfxArea, true, 1f);
        // Saving "rostok" makes Start place the sprout at the wound height on the next load.
        SceneEventsManager.Instance.SetState("rostok", true);
    }

    void Namotka()
    {
        // Snaps to -28.25, the same neutral height the shake handlers spring back to.
        RostokHandler.DOLocalMoveY(-28.25f, 0.15f).SetEase(Ease.InOutQuad);
        RostokDragAreaPull.gameObject.SetActive(false);
        RostokDragAreaShake.gameObject.SetActive(true);
        RostokAnims.PlayAdditional("namotka", () => { RostokAnims.ActivateSprite("namotka_end", true); }, true);
    }

    public void OnDragPull(DragGesture gest)
    {
        if (!_enabled)
            return;

        // Records the grab's world Y; OnDragUpdatePull measures its offset from this.
        _dragPosStart = Helpers.DragToWorldPos(Camera.main, gest).y;
        FollowingCamera.Instance.DragDropEnabled = false;
    }

    public void OnDropPull(DragGesture gest)
    {
        // Camera dragging is re-enabled before the _enabled check, so a release never leaves it
        // off.
        FollowingCamera.Instance.DragDropEnabled = true;

        if (!_enabled)
            return;

        Debug.Log("Drop rostok::" + RostokHandler.localPosition.y);
        _dragPos = 0;
        // The handler must be strictly above -28.25, which means an offset greater than 3.25 from
        // the -32.5 start; the offset can reach 4.35 at most.
        if (RostokHandler.localPosition.y > -28.25f)
            Namotka();
        else if (_drag)
            Hide();
    }

    void Hide()
    {
        _drag = false;

        // Drops the sprout back to its rest height over 0.3 s.
        RostokHandler.DOLocalMoveY(-32.5f, 0.3f).SetEase(Ease.InOutQuad);
    }

    public void OnDragUpdatePull(DragGesture gest)
    {
        // Only a gesture that is above its start point moves the sprout. The offset is clamped to
        // 0–4.35, which keeps the handler between -32.5 and -28.15. Example: a start at y 5 and a
        // drag at 8.5 give offset 3.5 and height -29.0, which winds the sprout on release.
        if (gest.Position.y > gest.StartPosition.y)
        {
            _dragPos = Helpers.DragToWorldPos(Camera.main, gest).y;
            float xPos = Mathf.Clamp(_dragPos - _dragPosStart, 0f, 4.35f);

            Helpers.MoveToLocalY(RostokHandler, -32.5f + xPos);

            _drag = true;

        }
    }



    //shake tree 
    public void OnDragShake(DragGesture gest)
    {
        _dragPosStart = Helpers.DragToWorldPos(Camera.main, gest).y;
        FollowingCamera.Instance.DragDropEnabled = false;
        // Setting _drag here makes Update start measuring fruit movement for the whole shake.
        _drag = true;
    }
    public void OnDropShake(DragGesture gest)
    {
        FollowingCamera.Instance.DragDropEnabled = true;
        // On release, the branch and sprout spring back to neutral over 0.15 s, and measurement
        // stops.
        BranchHandler.DOLocalMoveY(0, 0.15f).SetEase(Ease.InOutQuad);
        RostokHandler.DOLocalMoveY(-28.25f, 0.15f).SetEase(Ease.InOutQuad);
        _drag = false;
    }

    public void OnDragUpdateShake(DragGesture gest)
    {
        // An upward delta pushes the sprout down, scaled by 0.1 and clamped to ±0.2. Example: a
        // delta.y of 3 gives -0.3, clamped to -0.2, which puts the sprout at -28.05 and the branch
        // at 0.2. The shake handlers never reset _dragPos, so it carries over between shakes.
        _dragPos += -gest.DeltaMove.y * 0.1f;
        _dragPos = Mathf.Clamp(_dragPos, -0.2f, 0.2f);

        float xPos = _dragPos;

        Helpers.MoveToLocalY(RostokHandler, -28.25f - xPos);
        Helpers.MoveToLocalY(BranchHandler, -xPos);

        Debug.Log("shake::" + xPos + ", speed::" + gest.DeltaMove.y);
    }
}
