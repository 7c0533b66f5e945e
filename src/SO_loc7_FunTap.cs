/*
 * Plays a configurable tap reaction looked up by id in Taps. The first entry whose Id matches
 * plays its sound, hides its start objects and runs its additional animation on Fun. On
 * completion, that entry toggles object lists and can show a follow-up animation or sprite. An id
 * with no match does nothing.
 */
using System;
using UnityEngine;

public class SO_loc7_FunTap : MonoBehaviour
{
    public MultiObjectAnimation Fun;
    public TapData[] Taps;

    public void Tap(int id)
    {
        foreach (TapData td in Taps)
        {
            // The break below stops at the first match, so later entries with the same Id are
            // never used.
            if (td.Id == id)
            {
                // Without an SfxArea, the sound plays after the configured Delay; with one, it
                // plays positioned relative to the camera transform and Delay is not used.
                if (td.SoundData.SfxArea == null)
                {
                    SoundManager.Instance.PlaySoundWithDelay(td.SoundData.SoundName, td.SoundData.Delay);    
                }
                else
                {
                    SoundManager.Instance.PlaySound2D(td.SoundData.SoundName, td.SoundData.SfxArea, FollowingCamera.Instance.transform);
                }
                // DisableOnStart objects are hidden before the animation. ActivateObjects and then
                // DisableObjects are applied after it completes, so an object listed in both ends
                // up inactive.
                Helpers.SetActiveObjects(td.DisableOnStart, false);
                Fun.PlayAdditional(td.AnimName, () =>
                {
                    Helpers.SetActiveObjects(td.ActivateObjects, true);
                    Helpers.SetActiveObjects(td.DisableObjects, false);
                    if (string.IsNullOrEmpty(td.ActivateAnim) == false)
                    {
                        // PlayActivateAnim picks between playing the follow-up animation and
                        // showing it held on its first frame.
                        if (td.PlayActivateAnim)
                            Fun.PlayAdditional(td.ActivateAnim, null, false);
                        else
                        {
                            Fun.ActivateAdditional(td.ActivateAnim, true);
                            Fun.GetAdditional(td.ActivateAnim).SetFrame(0);
                        }
                    }

                    if (string.IsNullOrEmpty(td.ActivateSprite) == false)
                    {
                        Fun.ActivateSprite(td.ActivateSprite, true);
                    }
                }, disableAfterFinish:td.DisableAfterFinish);
                break;
            }
        }
    }

    /// <summary>
    /// Serializable so that Taps entries can be edited in the Unity inspector.
    /// </summary>
    [Serializable]
    public class TapData
    {
        public Int32 Id;
        public string AnimName;
        public Boolean DisableAfterFinish;
        public string ActivateAnim;
        public Boolean PlayActivateAnim;
        public Int32 ActivateAnimFrame;
        public string ActivateSprite;
        public GameObject[] ActivateObjects;
        public GameObject[] DisableObjects;
        public GameObject[] DisableOnStart;
        public SfxData SoundData;
    }
}
