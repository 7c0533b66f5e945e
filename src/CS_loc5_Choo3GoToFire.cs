/*
 * Waits until the game has left cutscene mode, checking every half second. It then swaps the ice
 * bubble click areas and walks Choo3 to local x 52.16 over 3.5 seconds. Last, Choo3 plays its cave
 * entry and ends in the incave2 idle.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

// Get iceball back to the cave
public class CS_loc5_Choo3GoToFire : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Choo3;
    public MultiObjectAnimation Choo3walk;
    public ClickArea IceBubbleClickArea;
    public ClickArea IceBubbleCaveClickArea;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {
        while (Globals.Instance.GameMode == Globals.GameModes.Cutscene)
            yield return new WaitForSeconds(0.5f);

        IceBubbleClickArea.gameObject.SetActive(false);
        IceBubbleCaveClickArea.gameObject.SetActive(true);

        yield return Choo3walk.transform.DOLocalMove(new Vector3(52.16f, -1.22f, Choo3walk.transform.position.z), 3.5f).WaitForCompletion();
        Choo3walk.Disable(true);

        yield return Choo3.Play("incave1");

        // Start idle
        Choo3.Play("incave2");
    }
}
