/*
 * Runs the rope-pull cutscene that ends in an earthquake, a rockfall and a spider movie, then
 * hands control to the rocks puzzle. Play starts the Cutscene coroutine, and its yields make each
 * stage wait for the previous animation, delay or camera move. Alongside this it queues a Pip
 * command whose action starts LeaveEye and whose completion is reported back through
 * LeaveEye.OnComplete. After the shared cutscene ending it sets the Spiders state, moves the
 * camera and calls PuzzleRock.Part3Finish.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CS_PullAndSpiders : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation EyeOnTheRope;
    public MultiObjectAnimation Hand;
    public tk2dSpriteAnimator Rockfall;
    public ClickBubble PullWithEarthquakeClickBubble;
    public ClickBubble LeaveClickBubble;
    public ClickBubble GoLocFirstClickBubble;
    public GameObject CrossAreaSpiders;
    public GameObject SpidersBlack;
    public CS_LeaveEye LeaveEye;
    public PuzzleRockController PuzzleRock;
    public MultiObjectAnimation SpidersMovie;
    public Transform CameraTopBorder;
    public Transform CameraRightBorder;
    public HelpBubble HelpRocks;
    public ClickBubble HelpCB;
	
	/// <summary>
	/// The ContextMenu attribute belongs to Play below, so Unity lists Play in the component's
	/// inspector menu and the cutscene can be started from the editor.
	/// </summary>
	[ContextMenu("Play")]
	
	public override void Play()
	{
		StartCoroutine(Cutscene());
	}
	
	IEnumerator Cutscene()
	{
        // Both bubbles are switched off before the cutscene begins, and nothing in this class
        // turns them back on.
        PullWithEarthquakeClickBubble.Enabled = false;
        GoLocFirstClickBubble.Enabled = false; 
        Globals.Instance.isFloorDisabled = true;
        CrossAreaSpiders.SetActive(false);
        yield return StartCoroutine(CommonCutsceneBegin(3,0,Ease.InOutQuad,1,1.5f));

        CameraTopBorder.localPosition = new Vector3(0,3,0);
        CameraRightBorder.localPosition = new Vector3(14,0,0);

        Pip.Instance.isActive = false;
        // The command uses Pip's current x and direction as its target, and its action only starts
        // LeaveEye.
        var c = new Command()
        {
            TargetPoint = Pip.Instance.transform.position.x, 
            Dir = Pip.Instance.Direction,
            Type = Command.CommandTypes.Action,
            Action = () => {
                LeaveEye.Play();
            }
        };

        // Passes LeaveEye's end back to the queued command by marking it completed and invoking
        // its OnComplete. The handler is set before AddCommand, so it is already in place whenever
        // Pip runs the action.
        LeaveEye.OnComplete = () =>
        {
            if (c != null) {
                c.isCompleted = true;
                Helpers.InvokeIfNotNull(c.OnComplete);
            }
        };
        Pip.Instance.AddCommand(c);
        
        EyeOnTheRope.Play("Pull");

        // These delays count from now, in parallel with the Pull clip. For example, the earthquake
        // sound starts 1.25 s after Pull begins, whenever the clip itself ends.
        SoundManager.Instance.PlaySoundWithDelay("pip_openmouth", 0.15f);
        SoundManager.Instance.PlaySoundWithDelay("earthquake", 1.25f);
        SoundManager.Instance.PlaySoundWithDelay("41631__datasoundsample__rubber", 1.85f);

        yield return StartCoroutine(EyeOnTheRope.WaitForAnimationCompleted());

        EyeOnTheRope.Play("Earthquake");
        // The DOTween shake lasts 3 s with strength 0.5 and vibrato 15. The coroutine does not
        // wait for it, so the rockfall below starts 1 s into the shake.
        FollowingCamera.Instance.transform.DOShakePosition(3f, 0.5f, 15).SetEase(Ease.InOutQuad);
         
        yield return new WaitForSeconds(1f);
        Rockfall.gameObject.SetActive(true);
        Rockfall.Play();
        SoundManager.Instance.PlaySound("falling-rock");

        Hand.Disable(true,false,false);
        SpidersMovie.gameObject.SetActive(true);
         
        // The sound delays in this callback count from the moment PlayAdditional invokes it, not
        // from the start of the cutscene.
        yield return SpidersMovie.PlayAdditional("SpidersMovie", null, true, () =>
            {
                SpidersBlack.SetActive(false);
                SoundManager.Instance.PlaySoundWithDelay("rubber-duckies-01", 0.33f);
                SoundManager.Instance.PlaySoundWithDelay("35640__sandyrb__bug-04", 0.78f);
                SoundManager.Instance.PlaySoundWithDelay("rubber-duckies-01", 1.38f);
                SoundManager.Instance.PlaySoundWithDelay("35638__sandyrb__bug-02", 1.66f);
                SoundManager.Instance.PlaySoundWithDelay("rubber-duckies-01", 2.66f);
                SoundManager.Instance.PlaySoundWithDelay("rubber-duckies-01", 3.1f);
                SoundManager.Instance.PlaySoundWithDelay("bugs", 3.33f);
                SoundManager.Instance.PlaySoundWithDelay("35638__sandyrb__bug-02", 3.78f);
            }
        );

        yield return StartCoroutine(CommonCutsceneEnd());

        SceneEventsManager.Instance.SetState("Spiders", true);
        // These are set after CommonCutsceneEnd, so they are the values in force during the camera
        // move and the puzzle setup that follow.
        Globals.Instance.GameMode = Globals.GameModes.ActionScene;
        FollowingCamera.Instance.CameraAct = CameraAction.CutScene;

        AbilityManager.Instance.HideAbilities();
        // PuzzleRock.Part3Finish runs only after this 1.9 s camera move to (3.4, -1.5) has
        // finished.
        yield return StartCoroutine(FollowingCamera.Instance.MoveTo(new Vector3(3.4f, -1.5f, -500), 1.9f));

        PuzzleRock.Part3Finish();

        CursorManager.Instance.IgnoreFloor = true;

        Globals.Instance.AnalyticsEvent(AnalyticsEvents.EVENT_START_ROCKS_PUZZLE);
    }
}
