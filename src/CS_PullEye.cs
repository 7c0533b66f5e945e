/*
 * Cutscene in which Pip pulls the eye on the rope and the rock puzzle is activated. After
 * CommonCutsceneBegin it swaps the Pull bubble for the Leave bubble and queues a Pip command that
 * starts LeaveEye. It then plays the Pull clip, activates PuzzleRock and moves the camera.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CS_PullEye : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation EyeOnTheRope;
    public ClickBubble LeaveClickBubble;
    public ClickBubble PullClickBubble;
    public CS_LeaveEye LeaveEye;
    public PuzzleRockController PuzzleRock;
	
	
	public override void Play()
	{
		StartCoroutine(Cutscene());
	}
	
	IEnumerator Cutscene()
	{
        yield return StartCoroutine(CommonCutsceneBegin(0,-2,Ease.InOutQuad,1.91f,1.5f));
        PullClickBubble.Enabled = false;
        LeaveClickBubble.Enabled = true;
        Globals.Instance.isFloorDisabled = true;
        CursorManager.Instance.IgnoreFloor = true;

        Pip.Instance.isActive = false;
        var c = new Command()
        {
            TargetPoint = Pip.Instance.transform.position.x, 
            Dir = Pip.Instance.Direction,
            Type = Command.CommandTypes.Action,
            Action = () => {
                LeaveEye.Play();
            }
        };


        // c is assigned just above, so the handler uses it directly. Completion marks the command
        // done and forwards to its OnComplete.
        LeaveEye.OnComplete = () =>
        {
            c.isCompleted = true;
            Helpers.InvokeIfNotNull(c.OnComplete);
        };
        Pip.Instance.AddCommand(c);
        
        EyeOnTheRope.Play("Pull");

        SoundManager.Instance.PlaySoundWithDelay("pip_openmouth", 0.15f);

        yield return StartCoroutine(EyeOnTheRope.WaitForAnimationCompleted());
        Globals.Instance.GameMode = Globals.GameModes.ActionScene;
        FollowingCamera.Instance.CameraAct = CameraAction.CutScene;
        // Activation happens once the Pull clip has ended and before the 1.8 s camera move to
        // (3.4, -0.7).
        PuzzleRock.Activate();

        yield return StartCoroutine(FollowingCamera.Instance.MoveTo(new Vector3(3.4f, -0.7f, -500), 1.8f));
    }
}
