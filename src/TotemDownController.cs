/*
 * Closes the totem once the astral controller opens. When scene flags show TotemOpened but not
 * TotemClosed, a coroutine waits each frame until AstralController reaches Open, then sets
 * TotemClosed and plays TotemDown. Refresh runs after Globals loads and on every scene state
 * change while the object is enabled.
 */
using UnityEngine;
using System.Collections;

public class TotemDownController : MonoBehaviour {
    public CS_TotemDownLoc2 TotemDown;
    bool _wait;

    IEnumerator Start () {
        yield return StartCoroutine(Globals.Instance.WaitForLoad());
        Refresh();
    }

    void OnEnable() {
        SceneEventsManager.OnChangedSceneState += Refresh;
        // If deactivating the object stopped a pending wait, _wait is still true, so the wait is
        // restarted here.
        if (_wait) {
           StartCoroutine(WaitForAstralUse());
        }
    }

    void OnDisable() {
        SceneEventsManager.OnChangedSceneState -= Refresh;
    }

    /// <summary>
    /// _wait stays set while the closing sequence waits, so it is not started twice.
    /// </summary>
    void Refresh() {
        if (SceneEventsManager.Instance.GetState("TotemOpened") && !SceneEventsManager.Instance.GetState("TotemClosed") && !_wait) {
           StartCoroutine(WaitForAstralUse());
        }
    }

    IEnumerator WaitForAstralUse() {
        _wait = true;
        // Polls at the end of every frame until AstralController reports Open.
        while (AstralController.Instance.State != AstralController.States.Open) {
            yield return new WaitForEndOfFrame();
        }
        SceneEventsManager.Instance.SetState("TotemClosed", true);
        TotemDown.Play();
        _wait = false;
    }
}
