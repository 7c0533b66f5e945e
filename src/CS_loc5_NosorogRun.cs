/*
 * Runs the cutscene in which the rhinoceros breaks the way into the cave, and sets up the state
 * the player finds afterwards. Play starts one coroutine, which first preloads the clips it needs.
 * It moves Run and the camera together, then follows the stages of Nosorog's "crack" clip to
 * reveal the cave, the branch, the snowed-in Pip and the doors. It then turns on the cave entrance
 * and moves Pip and the left camera border past the rhino. Last, it frees clips that are no longer
 * needed, unlocks the Astral ability and saves.
 */
using DG.Tweening;
using UnityEngine;

public class CS_loc5_NosorogRun : CutsceneBase
{
    
    [Header("Local elements")]
    public MultiObjectAnimation Nosorog;
    public MultiObjectAnimation Run;
    public MultiObjectAnimation Release;
    public MultiObjectAnimation StayFace;
    public MultiObjectAnimation Choo1;
    public MultiObjectAnimation Choo2;
    public GameObject[]         HideObjects;
    public ClickBubble          KnokClickBubble;
    public ClickArea            PipUnderSnowClickArea;
    public MultiObjectAnimation Choo3;
    public MultiObjectAnimation Fire;
    public Transform            CameraBorderLeft;
    public ClickBubble          CaveEnterClickBubble;
    public tk2dSprite[]         CaveSprites;
    public GameObject           Ground;
    
    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    /// <summary>
    /// The preloads come before any Play call so that the clips are ready when the coroutine
    /// reaches them. "final" and "pipsnow" are loaded even though they are used much later.
    /// </summary>
    private System.Collections.IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin());
        yield return Nosorog.PreloadMain("crack");
        yield return Nosorog.PreloadMain("final");
        yield return Nosorog.PreloadAdditioanl("pipsnow");
        yield return Run.PreloadMain("start");
        yield return Run.PreloadMain("loop");
        
        // These channels are removed here, but their volumes are set again near the end. Any later
        // use of "choo1sfx" or "choo2sfx" relies on the sound manager accepting a volume for them
        // at that point.
        SoundManager.Instance.RemoveChannel("choo2sfx");
        SoundManager.Instance.RemoveChannel("choo1sfx");
        
        HelpManager.Instance.DisableHelp("drum");
        HelpManager.Instance.DisableHelp("fire");
        KnokClickBubble.Enabled = false;
        
        Helpers.DoFade(Fire.GetAdditional("fx1").Sprite, 1f, 0f, 1f);
        Helpers.DoFade(Fire.GetAdditional("fx2").Sprite, 1f, 0f, 1f);
        
        // The 3.33 s duration matches the camera move below, so Run and the camera travel together
        // while "start" and "loop" play.
        Run.transform.DOLocalMove(new Vector3(46.82f, 0.43f, 0f), 3.33f).SetEase(Ease.Linear);
        
        Release.Disable(true, true, true);
        
        FollowingCamera.Instance.MoveTo(105f, 1.5f, 1.3f, 3.33f, Ease.InOutQuad);
        yield return Run.Play("start");
        SoundManager.Instance.MusAudio.DOFade(0.3f, 1f);
        Fire.ActivateAdditional("fx1", false);      
        Fire.ActivateAdditional("fx2", false);      
        
        yield return Run.Play("loop");
        // This delegate disables Run and the snowy branch sprite. It is the only place the crack
        // sequence hides Run.
        Nosorog.Play("crack", null, null, delegate()
        {
            Run.Disable(true, true, true);
            Nosorog.ActivateSprite("branchsnow", false);
        });
        // Each step that follows waits for the next trigger on Nosorog. Moving a step to another
        // wait changes which stage of the crack animation reveals the cave, the branch or the
        // doors.
        yield return StartCoroutine(Nosorog.WaitForAnimationTrigger());
        
        Helpers.SetActiveObjects(HideObjects, false);
        Helpers.SetActiveSprites(CaveSprites, true);
        Helpers.DoFade(CaveSprites, 1f, 1f);
        
        yield return StartCoroutine(Nosorog.WaitForAnimationTrigger());
        Nosorog.ActivateSprite("branch", true);
        
        yield return StartCoroutine(Nosorog.WaitForAnimationTrigger());
        
        Nosorog.ActivateAdditional("pipsnow", true);
        PipUnderSnowClickArea.gameObject.SetActive(true);
        
        Nosorog.ActivateSprite("door1", true);
        Nosorog.ActivateSprite("door2", true);
        
        // "final" is played only after the whole crack clip has finished, so Pip's click area and
        // the doors are already visible when it starts.
        yield return StartCoroutine(Nosorog.WaitForAnimationCompleted());
        
        Nosorog.Play("final");
        // The "choo3" scene state decides whether Choo3 plays. The drum on Fire starts from that
        // clip's callback, so it never plays when the state is false.
        if (SceneEventsManager.Instance.GetState("choo3"))
        {
           Choo3.Play("play", null, (x) =>
            {
                Fire.PlayAdditional("drum", null, false);        
            });
        }
        
        SoundManager.Instance.SetChannelVolume("choo1sfx", 1f);
        SoundManager.Instance.SetChannelVolume("choo2sfx", 1f);
        
        CaveEnterClickBubble.Enabled = true;
        // Ground is switched off and Pip is placed at x = 98.8, facing right, beyond the spot
        // where the rhino broke through. The left camera border moves to 78, so the camera cannot
        // pan back past the cave.
        Ground.SetActive(false);
        Pip.Instance.PlacePip(98.8f, Pip.Instance.transform.position.y, Directions.RIGHT);
        
        Helpers.MoveToX(CameraBorderLeft, 78f);
        
        // Only clips that this point of the level no longer needs are unloaded. Nosorog keeps
        // "final", which has just started.
        Nosorog.UnloadMain("crack");
        Run.UnloadMain("start"); 
        Run.UnloadMain("loop"); 
        StayFace.UnloadMain("stayface");
        StayFace.UnloadMain("sfloop");
        StayFace.UnloadMain("sfhit1");
        StayFace.UnloadMain("sfhit2");
        StayFace.UnloadMain("sfhead");
        StayFace.UnloadMain("sfhide");
        Choo1.UnloadMain("idle1");
        Choo1.UnloadMain("up");
        Choo2.UnloadMain("idle1"); 
        Choo2.UnloadMain("up");
        Choo3.UnloadMain("warm");    
        Choo3.UnloadAdditional("ice");    
        Choo3.UnloadMain("incave1");
        
        yield return new WaitForSeconds(1f);
        
        // The Astral ability and the camera zoom are set after CommonCutsceneEnd, and the save
        // comes after both.
        yield return StartCoroutine(CommonCutsceneEnd());
        AbilityManager.Instance.EnableAbility(AbilityManager.Abilities.Astral);
        FollowingCamera.Instance.Zoom = 1f;
        
        SaveManager.Instance.Save();
    }
    
    /// <summary>
    /// This is an editor-only menu entry on the component. It repeats the cave reveal without
    /// running the cutscene.
    /// </summary>
    [ContextMenu("TestEnter")]
    void TestEnter()
    {
        Helpers.SetActiveSprites(CaveSprites, true);
        Helpers.DoFade(CaveSprites, 1f, 1f);
    }
}
