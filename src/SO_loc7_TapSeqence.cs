/*
 * Each tap hides the click object and plays the next named additional animation. When it ends, the
 * click object reappears and Index advances, wrapping to 0 after the last name. With
 * FinishOnNextFirstFrame, the following animation is also shown, frozen on its first frame.
 */
using System;
using UnityEngine;
public class SO_loc7_TapSeqence : MonoBehaviour
{
    public MultiObjectAnimation Fun;
    public string[] AnimNames;
    public int Index;
    public GameObject ClickObj;
    public bool FinishOnNextFirstFrame;

    public void Tap()
    {
        ClickObj.SetActive(false);
        
        Fun.PlayAdditional(AnimNames[Index], () => 
        {
            ClickObj.SetActive(true);
            Index++;
            if (Index >= AnimNames.Length)
                Index = 0;
            if (FinishOnNextFirstFrame)
            {
                Fun.ActivateAdditional(AnimNames[Index], true);
                Fun.GetAdditional(AnimNames[Index]).SetFrame(0);
            }

        }, FinishOnNextFirstFrame);
    }
}
