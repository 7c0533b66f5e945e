/*
 * Switches the "liftphys" shader to index 0, whitens every elevator sprite and shows the elevator
 * door sprite in black on its first frame. The door then blinks and, after a pause, Eye1 rises
 * into idle. It ends by turning off the "ca_arctic" radio option and invoking OnComplete, without
 * any common begin or end.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CS_loc6_ForestOff : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Elevator;
    public MultiObjectAnimation Eye1;
    public tk2dSprite[] ElevatorSprites;
    public RadioObjects Button;

    [ContextMenu("Play")]
    public override void Play()
    {
        StartCoroutine(Cutscene());
    }


    IEnumerator Cutscene()
    {

        ShaderSwitcher.Instance.Switch(0, "liftphys");

        //One blink of the main lenses

        tk2dSpriteAnimator eDoor = Elevator.GetAdditional("open");

        // Frame 0 in black makes the door a dark shape over the whitened elevator.
        eDoor.SetFrame(0);
        eDoor.Sprite.color = Color.black;
        eDoor.gameObject.SetActive(true);

        for (int a = 0; a < ElevatorSprites.Length; a++)
        {
            ElevatorSprites[a].color = Color.white;
        }

        yield return new WaitForSeconds(0.5f);
        // The door shows for 0.5 s, then goes off, on, off, on, off at 0.05 s steps. That gives
        // two brief flashes and leaves it hidden before the 1.5 s pause.
        eDoor.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.05f);
        eDoor.gameObject.SetActive(true);

        yield return new WaitForSeconds(0.05f);
        eDoor.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.05f);
        eDoor.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.05f);
        eDoor.gameObject.SetActive(false);

        yield return new WaitForSeconds(1.5f);

        // Eye1 plays "up" once and is switched to "idle" only after WaitForAnimationCompleted
        // returns.
        Eye1.Play("up");

        yield return StartCoroutine(Eye1.WaitForAnimationCompleted());

        Eye1.Play("idle");

        Button.SetActiveRadio("ca_arctic", false);

        Helpers.InvokeIfNotNull(OnComplete);
    }
}
