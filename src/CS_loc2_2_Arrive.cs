/*
 * Plays the return to location 2. It adds items, enables astral, spins the spiral eyes and then
 * shrinks and moves Pip's big sprite into place before the camera returns to Pip. Next it shows
 * the karma bubble and holds until the bubble's callback clears the "wait" mark. It ends by
 * restoring astral settings, popping in the astral ability UI, turning the cursor back on and
 * saving. The cursor is hidden and the ability UI is off for the whole sequence.
 */
using UnityEngine;
using DG.Tweening;

public class CS_loc2_2_Arrive : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Return;
    public float EyesSpeed;
    public GameObject GoldHand;
    public PuzzleRockController PuzzleRocks;
    public Transform Main;
    public HelpBubble KarmaBubble;
    public Transform AstralAbilityUI;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }
    System.Collections.IEnumerator Cutscene()
    {
        Pip.Instance.isActive = false;

        InventoryController.Instance.Enabled = true;
        InventoryController.Instance.Add(InventoryController.InventoryItem.ItemTypes.Crystal, false);
        InventoryController.Instance.Add(InventoryController.InventoryItem.ItemTypes.Shipastik, false);

        yield return StartCoroutine(CommonCutsceneBegin());

        Cursor.visible = false;

        AstralController.Instance.SetSettings(3, 2, 0, false);
        AstralController.Instance.EnableAstral = true;
        AstralAbilityUI.gameObject.SetActive(false);

        Pip.Instance.SpikesCount = 0;

        // RotateEyes is started without yield, so the eyes spin for 17 s alongside the steps below
        // rather than holding them.
        StartCoroutine(RotateEyes(17, EyesSpeed));

        yield return new WaitForSeconds(1);
        PuzzleRocks.Deactivate();
        SoundManager.Instance.PlaySound("l08d_sound_35");

        yield return Return.PlayAdditional("backto2");
        SoundManager.Instance.PlaySoundWithDelay("hypno2", 0.7f);
        SoundManager.Instance.PlaySoundWithDelay("pop", 1.5f);
        SoundManager.Instance.PlaySoundWithDelay("pop", 2.4f);

        // The move and the scale both last 5 s and start together. Only the scale tween is
        // awaited, and that also covers the move.
        Return.GetSprite("pipbig").transform.DOLocalMove(new Vector3(16.755f, -5.92f, -150), 5);
        yield return Return.GetSprite("pipbig").transform.DOScale(new Vector3(0.1f, 0.1f, 0.1f), 5).WaitForCompletion();
        FollowingCamera.Instance.MoveToPip(0, 1.5f, 2, 3);

        yield return new WaitForSeconds(1);

        AstralController.Instance.EnableAstral = false;

        yield return new WaitForSeconds(3);

        AbilityManager.Instance.UseAbility(AbilityManager.Abilities.Astral, false);
        Return.ActivateSprite("pipbig", false);
        yield return Return.PlayAdditional("close");

        Pip.Instance.isActive = true;

        yield return new WaitForSeconds(1);

        Helpers.DoFade(Return.GetAdditional("karmabubble").Sprite, 0, 1, 1);

        SoundManager.Instance.PlaySound("l08d_sound_36", 1);
        // The "wait" mark is removed only inside the bubble's callback. WaitForAllMarks below
        // therefore holds the scene until that callback runs.
        AddMark("wait");
        KarmaBubble.Show(() => { RemoveMark("wait"); }, Pip.Instance.transform.position);

        yield return WaitForAllMarks();

        AstralController.Instance.SetSettings(1, 1, 0.2f, true, false);

        GoldHand.SetActive(false);
        FollowingCamera.Instance.MoveToPip(0, 0.5f, 2, 1);
        AstralAbilityUI.gameObject.SetActive(true);
        // The UI starts from zero scale so that the OutBack tween overshoots past 1 and settles
        // back, making it pop in.
        AstralAbilityUI.transform.localScale = Vector3.zero;
        AstralAbilityUI.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);

        yield return new WaitForSeconds(1.5f);

        yield return StartCoroutine(CommonCutsceneEnd());
        FollowingCamera.Instance.Zoom = 2;
        Cursor.visible = true;
        Main.MoveToLocalZ(-91.2f);

        yield return new WaitForEndOfFrame();
        SaveManager.Instance.Save(0);
    }
    /// <summary>
    /// speed is degrees added each frame, not per second. The timer drops by real frame time, so at
    /// 60 fps a 17 s duration gives about 1020 steps. The rotation runs after the end-of-frame
    /// wait, so one last step still happens on the frame where timer reaches zero or less.
    /// </summary>
    System.Collections.IEnumerator RotateEyes(float duration, float speed)
    {
        float timer = duration;

        var eye1 = Return.GetObject("spiral_eye1").transform;
        var eye2 = Return.GetObject("spiral_eye2").transform;

        while (timer > 0)
        {
            timer -= Time.deltaTime;
            yield return new WaitForEndOfFrame();

            eye1.Rotate(0, 0, speed);
            eye2.Rotate(0, 0, speed);
        }
    }
}
