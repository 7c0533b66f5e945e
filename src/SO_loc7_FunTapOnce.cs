/*
 * Plays a one-shot tap animation on a shared MultiObjectAnimation together with its sound. When
 * AnimName completes, the callback can chain an ending loop animation and then raises the
 * inspector-wired finish event.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

public class SO_loc7_FunTapOnce : MonoBehaviour
{
    [Serializable]
    public class OnFinishEvent : UnityEvent { }

    public MultiObjectAnimation Fun;
    public string AnimName;
    public GameObject ClickObj;
    public bool DisableOnFinish;
    public string EndLoopAnim;
    public SfxData SoundData;

    [SerializeField]
    [FormerlySerializedAs("onFinish")]
    private OnFinishEvent _onFinish = new OnFinishEvent();

    public void Tap()
    {
        if (ClickObj != null)
            ClickObj.SetActive(false);
        // With no area, the sound plays flat after SoundData.Delay. With an area, it plays
        // positioned relative to the following camera.
        if (SoundData.SfxArea == null)
            SoundManager.Instance.PlaySoundWithDelay(SoundData.SoundName, SoundData.Delay);
        else
            SoundManager.Instance.PlaySound2D(SoundData.SoundName, SoundData.SfxArea, FollowingCamera.Instance.transform, 0, true, 0, 1);

        Fun.PlayAdditional(AnimName, delegate
        {
            if (!string.IsNullOrEmpty(EndLoopAnim))
            {
                Fun.PlayAdditional(EndLoopAnim);
            }
            _onFinish.Invoke();
        }, DisableOnFinish);
    }
}
