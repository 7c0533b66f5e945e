/*
 * Runs the portal cutscene, in which Pip is carried into the astral layer and the scene is then
 * rebuilt and saved. Play starts the Cutscene coroutine. It sets the astral creatures moving,
 * queues sounds and the camera move, places Pip and plays the "portal" animation, and turns on the
 * astral view two seconds later. After that animation completes, it closes the astral view, stops
 * the creatures, moves the holders, marks the "portal" state and unlocks the Astral ability. The
 * last part clears world events, may prune save branches and writes saves. StartAstralCreatures
 * and StopAstralCreatures bracket the creature motion.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class CS_loc3_portal : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Animations;
    public MultiObjectAnimation Main;
    public GameObject PhysHolder;
    public GameObject AstralHolder;
    
    public GameObject LiftAstral;

    public Transform AstralCreaturesHolder;

    public MultiObjectAnimation[] FlyCreatures;
    /// <summary>
    /// Must hold at least four entries, because StartAstralCreatures indexes elements 0 to 3
    /// directly.
    /// </summary>
    public MultiObjectAnimation[] JumpCreatures;
    public MultiObjectAnimation ArrowCreature;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene()
    {

        // The creatures start before the first wait, so their 6-second tweens run through the 1.5
        // s pause and into the portal animation.
        StartAstralCreatures();
        LiftAstral.SetActive(false);

        yield return new WaitForSeconds(1.5f);

        // These delays count from here, 1.5 s into the cutscene, so sound_01 plays about 2.9 s
        // after Play.
        SoundManager.Instance.PlaySoundWithDelay("l03_s01_sound_01", 1.4f);
        SoundManager.Instance.PlaySoundWithDelay("l03_s01_sound_02", 2.7f);
        SoundManager.Instance.PlaySoundWithDelay("l03_s01_sound_03", 3.5f);

        // CommonCutsceneBegin is started but not awaited, so the script goes on 1.4 s later even
        // if the camera move is still running.
        StartCoroutine(CommonCutsceneBegin(-2.5f, 0f, Ease.InOutQuad, 1.3f, 2.5f));

        yield return new WaitForSeconds(1.4f);

        // Pip stays inactive for the whole portal animation and is turned back on only once that
        // animation has completed.
        Pip.Instance.isActive = false;

        Pip.Instance.PlacePip(-3.16f, -2.21f, Directions.RIGHT);
        Animations.Play("portal");

        // The settings are applied before EnableAstral is set, 2 s after "portal" starts playing.
        Delay.Instance.InvokeWithDelay(() =>
        {
            AstralController.Instance.SetSettings(5f, 7f, 0f, false, true, false);
            AstralController.Instance.EnableAstral = true;
        }, 2f);

        yield return StartCoroutine(Animations.WaitForAnimationCompleted());
        
        Pip.Instance.isActive = true;

        AstralController.Instance.CloseImmediately();

        StopAstralCreatures();
        Helpers.MoveToZ(AstralCreaturesHolder, 90);
        // SetDepth returns a value that is passed straight to SetActive, so the "Astral" object is
        // moved to depth 0 and then hidden.
        Helpers.SetActive(Helpers.SetDepth(Main.GetObject("Astral").transform, 0, true), false);
        Helpers.SetDepth(Main.GetObject("Black").transform, -49.9f, true);
        // The astral holder sits at z 100 and the physical holder at z 0, both at y 1.5.
        AstralHolder.transform.position = new Vector3(0, 1.5f, 100);
        PhysHolder.transform.position = new Vector3(0, 1.5f, 0);
        
        yield return new WaitForSeconds(0.1f);
        Animations.ActivateAnimation("portal", false);
        
        yield return new WaitForSeconds(0.5f);
        // The defaults are restored first, so the new values are not applied on top of the ones
        // set during the portal animation.
        AstralController.Instance.ResetSettings();
        AstralController.Instance.SetSettings(1.6f, 1.5f, 0.05f, false, false, true);

        SceneEventsManager.Instance.SetState("portal", true);
        AbilityManager.Instance.EnableAbility(AbilityManager.Abilities.Astral);

        
        yield return StartCoroutine(CommonCutsceneEnd());

        // The flag is cleared before any save runs, so this branch cleanup happens once for each
        // time the flag is set. Card 1 is written from the autosave, and branches 2 to 7 are then
        // deleted, with a frame wait after each group.
        if (Depo.AfterLoc2_2)
        {
            Depo.AfterLoc2_2 = false;
            
            SaveManager.Instance.SaveCardToAuto(1);
            yield return new WaitForEndOfFrame();
            
            SaveManager.Instance.DeleteBranch(2);
            SaveManager.Instance.DeleteBranch(3);
            SaveManager.Instance.DeleteBranch(4);
            SaveManager.Instance.DeleteBranch(5);
            SaveManager.Instance.DeleteBranch(6);
            SaveManager.Instance.DeleteBranch(7);
            yield return new WaitForEndOfFrame();
        }

        // World events are removed, and a frame passes, before Save(0, true) is called.
        WorldEvents.Instance.RemoveAll();
        yield return new WaitForEndOfFrame();
        
        SaveManager.Instance.Save(0, true);
        yield return new WaitForSeconds(0.1f);
        // This also holds right after branch 2 was deleted above, so in that case card 2 is always
        // refilled from the autosave.
        if (!SaveManager.Instance.HasSaveBranch(2))
        {
            SaveManager.Instance.CopyAutoSaveToCard(2);
            SaveManager.Instance.Save(2, true);
        }
    }

    /// <summary>
    /// Each fly creature moves 5 units right in local X over 6 s; one at local x 2 ends at 7. The
    /// jump creatures alternate st1 and st2 and each one disables itself when its animation
    /// finishes. The arrow jumps to x -6 and then tweens to world x 5, an 11-unit move.
    /// </summary>
    private void StartAstralCreatures()
    {
        for (int i = 0; i < FlyCreatures.Length; i++)
        {
            FlyCreatures[i].transform.DOLocalMoveX(FlyCreatures[i].transform.localPosition.x + 5, 6);
            FlyCreatures[i].Play("sprite");
        }

        JumpCreatures[0].Play("st1", delegate { JumpCreatures[0].Disable(); });
        JumpCreatures[1].Play("st2", delegate { JumpCreatures[1].Disable(); });
        JumpCreatures[2].Play("st1", delegate { JumpCreatures[2].Disable(); });
        JumpCreatures[3].Play("st2", delegate { JumpCreatures[3].Disable(); });

        Helpers.MoveToX(ArrowCreature.transform, -6);
        ArrowCreature.Play("sprite");
        ArrowCreature.transform.DOMoveX(5, 6);
    }

    /// <summary>
    /// Disables every creature whatever its state, including jump creatures that their own
    /// callbacks have already disabled.
    /// </summary>
    private void StopAstralCreatures()
    {
        for (int i = 0; i < FlyCreatures.Length; i++)
        {
            FlyCreatures[i].Disable();
        }
        for (int i = 0; i < JumpCreatures.Length; i++)
        {
            JumpCreatures[i].Disable();
        }
        ArrowCreature.Disable();
    }
}
