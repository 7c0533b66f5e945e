/*
 * Runs the cutscene in which the lamp is plugged into the elevator. After a camera begin with
 * InOutSine easing, it shows the plug sprite and plays the lamp's "plug" animation. It then
 * disables the disks and resets them to state 0, and yields on the "act" animation. It ends by
 * enabling the corridor, cavity and hall bubbles, turning off both glows, placing Pip facing left,
 * queuing the "var" help and saving.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class CS_loc4_PlugInLamp : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Elevator;
    public MultiObjectAnimation Lamp;
    public ElevatorDisks DisksController;
    public ClickBubble Cavity;
    public ClickBubble CorridorRight;
    public ClickBubble TapToHall;
    public Vector2 CamPos;
    public Vector2 PipPos;
    
    [ContextMenu("Play")]
    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene()
    {

        
        yield return StartCoroutine(CommonCutsceneBegin(CamPos.x, CamPos.y, Ease.InOutSine, 2.1f, 2f));
        
        Elevator.ActivateSprite("plug");
        Lamp.Play("plug");
        SoundManager.Instance.PlaySound("loc5_sound_02");
        yield return StartCoroutine(Lamp.WaitForAnimationCompleted());
        // The disks are disabled only after "plug" completes, and their state 0 replaces the 3 set
        // in CS_loc4_ArriveSecond.
        DisksController.Enabled = false;

        DisksController.DisksInterfaceHandler.GetComponent<IDisks>().SetDisksState(0);
        
        
        yield return new WaitForSeconds(0.5f);

        // The value returned by Lamp.Play is yielded directly, so what this waits for depends on
        // what Play returns.
        yield return Lamp.Play("act");
        
        CorridorRight.Enable();
        Cavity.Enable();
        Lamp.GetObject("Glow1").SetActive(false);
        Lamp.GetObject("Glow2").SetActive(false);
        Pip.Instance.PlacePip(PipPos.x, PipPos.y, Directions.LEFT);


        Pip.Instance.isActive = true;
        TapToHall.Enable();
        
        // The help is queued 0.1 s before CommonCutsceneEnd, and the save runs after that end with
        // no frame wait.
        HelpManager.Instance.WaitForHelp("var");
        yield return new WaitForSeconds(0.1f);
        yield return StartCoroutine(CommonCutsceneEnd());
        
        SaveManager.Instance.Save(0, true);
    }

}
