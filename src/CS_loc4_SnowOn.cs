/*
 * Puts the elevator into its snow look inside a shared cutscene whose camera opening targets x
 * -37, y -6. The lift shader is switched and tinted blue, the elevator sprites are tinted, the eye
 * is disabled, and the black door overlay flickers before being hidden. After that the button
 * sound and animation play, the ca_arctic radio option is enabled and the shared ending runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class CS_loc4_SnowOn : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Elevator;
    public MultiObjectAnimation Eye1;
    public tk2dSprite[] ElevatorSprites;
    public AnimationCurve LightAnim;
    public RadioObjects Button;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin(-37, -6, Ease.InOutQuad, 2f, 1.5f, null, true));

        ShaderSwitcher.Instance.Switch(2, "liftphys");
        // _Shift is set to 0 on the same index 2 that Switch selected above.
        ShaderSwitcher.Instance.SetFloat("_Shift", 0f, 2);
        ShaderSwitcher.Instance.SetColor("_Color", new Color(0.1f, 0.63f, 1f, 1f), "liftphys");

        tk2dSprite eDoor = Elevator.GetSprite("open");
        eDoor.color = Color.black;
        eDoor.gameObject.SetActive(true);

        for (int x = 0; x < ElevatorSprites.Length; x++)
        {
            ElevatorSprites[x].color = new Color(0, 0.5f, 1f, 1f);
        }

        // The eye stays disabled here, while the snow-off cutscene plays it back up.
        Eye1.Disable(true);

        yield return new WaitForSeconds(0.5f);

        // Six toggles 0.05 seconds apart, two more than in the snow-off cutscene, before the
        // overlay stays hidden.
        eDoor.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.05f);

        eDoor.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.05f);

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

        SoundManager.Instance.PlaySound("lelevator_s03_sound_01_button_up", 1f);
        Elevator.PlayAdditional("btnstartapp");
        // Enables the ca_arctic radio entry that the snow-off cutscene disables.
        Button.SetActiveRadio("ca_arctic", true);

        yield return StartCoroutine(CommonCutsceneEnd());
    }
}
