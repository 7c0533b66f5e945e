/*
 * Steps a snowman through five tap stages and a reset. Each tap hides ClickObj and plays the
 * active stage's animation and sound. On completion, the next stage is activated and ClickObj is
 * shown again. After man5, the sequence continues into man6; then every animator is rewound and
 * man1 becomes active again.
 */
using UnityEngine;
using DG.Tweening;

public class SO_loc5_Snowman : MonoBehaviour
{
    public MultiObjectAnimation Snowman;

    public GameObject ClickObj;

    public void Tap()
    {
        // ClickObj stays off until the stage animation ends, so taps cannot overlap.
        ClickObj.SetActive(false);
        if (Snowman.GetMainAnimator("man1").gameObject.activeSelf)
        {
            SoundManager.Instance.PlaySound("l05_s24-1_snowman-1");
            Snowman.Play("man1", delegate
            {
                Snowman.ActivateAnimation("man2", true);
                ClickObj.SetActive(true);
            });
        }
        if (Snowman.GetMainAnimator("man2").gameObject.activeSelf)
        {
            SoundManager.Instance.PlaySound("l05_s24-2_snowman-2");
            Snowman.Play("man2", delegate
            {
                Snowman.ActivateAnimation("man3", true);
                ClickObj.SetActive(true);
            });
        }
        if (Snowman.GetMainAnimator("man3").gameObject.activeSelf)
        {
            SoundManager.Instance.PlaySound("l05_s24-3_snowman-3");
            Snowman.Play("man3", delegate
            {
                Snowman.ActivateAnimation("man4", true);
                ClickObj.SetActive(true);
            });
        }
        if (Snowman.GetMainAnimator("man4").gameObject.activeSelf)
        {
            SoundManager.Instance.PlaySound("l05_s24-4_skelet-1");
            Snowman.Play("man4", delegate
            {
                Snowman.ActivateAnimation("man5", true);
                ClickObj.SetActive(true);
            });
        }
        if (Snowman.GetMainAnimator("man5").gameObject.activeSelf)
        {
            SoundManager.Instance.PlaySound("l05_s24-5_skelet-2");
            Snowman.Play("man5", delegate
            {
                SoundManager.Instance.PlaySound("l05_s25_snowman_appear");
                Snowman.Play("man6", delegate
                {
                    // Rewinding every animator to frame 0 makes the next round start from the
                    // first frames.
                    for (int i = 0; i < Snowman.Animators.Length; i++)
                    {
                        Snowman.Animators[i].SetFrame(0);
                    }
                    
                    Snowman.ActivateAnimation("man1", true);
                    ClickObj.SetActive(true);
                });
            });
        }
    }


}
