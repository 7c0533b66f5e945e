/*
 * Plays Pip eating the mushroom. The camera frames Pip, and the use animation is placed on Pip and
 * mirrored to Pip's facing; at the animation's trigger the item is spent and the astral effect
 * switches on. After the clip ends, the effect is switched off and the coroutine waits for the
 * sepia value to settle. It then resets the astral settings, recrops the camera, closes the
 * cutscene and saves.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class CS_UseMashroomLoc2 : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation UseMashroom;

    [ContextMenu("Play")]
    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin(Pip.Instance.transform.localPosition.x, Pip.Instance.transform.localPosition.y, Ease.InQuad, 1.91f, 1.50f, null, false));

        AbilityManager.Instance.ShowHidenAbility(AbilityManager.Abilities.Mashroom);

        Pip.Instance.isActive = false;

        UseMashroom.Play("Use");
        // Copying FlipX after Play makes the current animation face the same way as Pip.
        UseMashroom.CurrentAnimation.Sprite.FlipX = Pip.Instance.SpriteAnimator.Sprite.FlipX;
        UseMashroom.transform.position = Pip.Instance.transform.position;

        SoundManager.Instance.PlaySound("pip_openmouth");
        SoundManager.Instance.PlaySoundWithDelay("tongue", 0.37f);
        SoundManager.Instance.PlaySoundWithDelay("hypno2", 0.70f);
        SoundManager.Instance.PlaySoundWithDelay("pop", 1.50f);
        SoundManager.Instance.PlaySoundWithDelay("pop", 2.40f);

        yield return StartCoroutine(UseMashroom.WaitForAnimationTrigger());

        InventoryController.Instance.Remove(InventoryController.InventoryItem.ItemTypes.Mashroom);

        AstralController.Instance.SetSettings(3.0f, 2.0f, 0.35f, false, false, true);
        AstralController.Instance.EnableAstral = true;

        AbilityManager.Instance.UseAbility(AbilityManager.Abilities.Mashroom, true);
        AbilityManager.Instance.DisableAbility(AbilityManager.Abilities.Mashroom);

        // Not yielded: the camera rises while the rest of the clip plays.
        StartCoroutine(FollowingCamera.Instance.MoveTo(new Vector3(Pip.Instance.transform.localPosition.x, 1.00f, -500), 1.00f, 1.00f, Ease.InOutQuad));

        yield return StartCoroutine(UseMashroom.WaitForAnimationCompleted());

        Pip.Instance.isActive = true;
        UseMashroom.Disable();

        AstralController.Instance.EnableAstral = false;

        yield return new WaitForSeconds(1.0f);

        // Polled once a second with an exact float comparison, so the loop ends only when
        // SepiaPower reads exactly 1.0.
        while (AstralController.Instance.SepiaPower != 1.0f)
        {
            yield return new WaitForSeconds(1.0f);
        }

        AstralController.Instance.ResetSettings();

        // The ability's use flag is cleared 3 s later without holding up the rest of the cutscene.
        Delay.Instance.InvokeWithDelay(() => 
        {
            AbilityManager.Instance.UseAbility(AbilityManager.Abilities.Mashroom, false);
        }, 3.0f);

        yield return FollowingCamera.Instance.MoveToCrop(1.0f, Ease.InOutQuad).WaitForCompletion();

        yield return StartCoroutine(CommonCutsceneEnd());

        yield return new WaitForEndOfFrame();
        SaveManager.Instance.Save();
    }
}
