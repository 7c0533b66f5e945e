/*
 * Plays Pip's "No" reaction while locking the rope quest bubble for three seconds, and marks
 * location 2 as finished while deleting saved location3 data.
 */
using UnityEngine;

public class L2MiscController : MonoBehaviour {
    public ClickBubble RopeQuestCB;
    bool _busy;

    public void PlayPipNo() {
        // Calls made while _busy is set are ignored until the delayed callback re-enables the
        // bubble.
        if (_busy) return;
        _busy = true;
        RopeQuestCB.Disable();
        Delay.Instance.InvokeWithDelay(() => {
            RopeQuestCB.Enable();
            _busy = false;
        }, 3f);
        Pip.Instance.PlayPipAnim("No");
    }

    public void DeleteSavesAfterLoc2() {
        Depo.AfterLoc2_2 = true;
        SaveManager.Instance.DeleteLevel(0,"location3");
    }
}
