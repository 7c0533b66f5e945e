/*
 * Puts the cave back in its idle state after the radio stops. It makes the antennas clickable and
 * sets the fish clip from the "fish" state. After 5 s it sends the lifter back to reading, but
 * only when the "disco" state is not set. It never calls OnComplete.
 */
using UnityEngine;
using System.Collections;

public class CS_loc5_RadioStop : CutsceneBase
{
    
    [Header("Local elements")]
    public MultiObjectAnimation Lifter;
    public MultiObjectAnimation Radio;
    public MultiObjectAnimation Aqua;
    public ClickArea            AntLClickArea;
    public ClickArea            AntRClickArea;
   
    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {
      AntLClickArea.gameObject.SetActive(true);
      AntRClickArea.gameObject.SetActive(true);
      // Aqua's clip follows the "fish" state: "fish1" without it, "fish12" with it, the same clip
      // the radio scenes leave it on.
      if (!SceneEventsManager.Instance.GetState("fish"))
      {
          Aqua.Play("fish1");
      }
      else
      {
          Aqua.Play("fish12");
      }
      yield return new WaitForSeconds(5f);
      // "disco" is set by RadioPlay. Once it is set, this cutscene leaves the lifter as it is, and
      // the lifter's return is handled in RadioPlay.
      if (!SceneEventsManager.Instance.GetState("disco"))
      {
          Lifter.Play("back", delegate
          {
              Lifter.Play("readin", delegate
              {
                  Lifter.Play("readloop");
              });
          });
      }
    }
}
