/*
 * After one frame, frees memory, waits until three seconds past Depo.TimeLevelTransition and loads
 * Depo.NextLevel in the background with activation held back. It then resets the sound channels
 * and fades LoaderAnim out over about a second before letting the scene switch.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Loader : MonoBehaviour
{
    public tk2dSprite LoaderAnim;

    IEnumerator Start()
    {
        Debug.Log("ENGINE= LOADER");

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        yield return new WaitForEndOfFrame();

        System.GC.Collect();
        Resources.UnloadUnusedAssets();

        while (Depo.TimeLevelTransition + 3 > Time.realtimeSinceStartup)
        {
            yield return new WaitForEndOfFrame();
        }

        AsyncOperation op = SceneManager.LoadSceneAsync(Depo.NextLevel);
        op.allowSceneActivation = false;

        // While activation is held, Unity stops reported progress at 0.9, so this waits for
        // loading to finish.
        while (op.progress < 0.9f)
        {
            yield return new WaitForEndOfFrame();
        }

        SoundManager.Instance.RemoveCustomChannels();
        SoundManager.Instance.GetChannels();

        var alpha = 1f;

        while (alpha != 0)
        {
            yield return new WaitForEndOfFrame();

            LoaderAnim.color = new Color(alpha, alpha, alpha, alpha);
            alpha = Mathf.Clamp01(alpha - Time.deltaTime);

            Debug.Log("alpha::" + alpha);
        }

        op.allowSceneActivation = true;
    }
}
