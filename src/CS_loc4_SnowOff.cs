/*
 * Turns the elevator back from its snow look without the shared cutscene opening or ending. The
 * shader is switched, the black door overlay flickers and then disappears, and the eye rises and
 * idles. Finally the ca_arctic radio option is switched off and OnComplete is invoked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class CS_loc4_SnowOff : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Elevator;
    public MultiObjectAnimation Eye1;
    public tk2dSprite[] ElevatorSprites;
    public RadioObjects Button;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {
        ShaderSwitcher.Instance.Switch(0, "liftphys");

        tk2dSpriteAnimator eDoor = Elevator.GetAdditional("open");
        eDoor.SetFrame(0);
        eDoor.Sprite.color = Color.black;
        eDoor.gameObject.SetActive(true);

        // Elevator sprites go back to plain white. The snow-on cutscene tints them blue.
        for (int x = 0; x < ElevatorSprites.Length; x++)
        {
            ElevatorSprites[x].color = Color.white;
        }

        yield return new WaitForSeconds(0.5f);

        // Four toggles 0.05 seconds apart make the black door overlay flicker, and it ends hidden.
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

        Eye1.Play("up");
        yield return StartCoroutine(Eye1.WaitForAnimationCompleted());
        Eye1.Play("idle");

        Button.SetActiveRadio("ca_arctic", false);

        // Nothing else is awaited here, so callers learn of the end only through OnComplete.
        Helpers.InvokeIfNotNull(OnComplete);
    }
}
