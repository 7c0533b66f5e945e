/*
 * Two-tap seed reveal: the first tap plays "tap1" and, when it ends, enables the second click
 * area. The second tap hides the "tap1" layer, plays "tap2", then shows the seed sprite and
 * enables its take bubble.
 */
using UnityEngine;

public class SO_loc7_fun_SeedThing : MonoBehaviour
{
    public MultiObjectAnimation Seed;
    public ClickArea Tap1CA;
    public ClickArea Tap2CA;
    public ClickBubble TakeSeedCB;

    public void Tap1()
    {
        Tap1CA.gameObject.SetActive(false);
        SoundManager.Instance.PlaySound("l07_fr9.1", 1f);
        Seed.PlayAdditional("tap1", () =>
        {
            Tap2CA.gameObject.SetActive(true);
        }, false);
    }

    public void Tap2()
    {
        Tap2CA.gameObject.SetActive(false);
        Seed.ActivateAdditional("tap1", false);
        SoundManager.Instance.PlaySound("l07_fr9.2", 1f);
        Seed.PlayAdditional("tap2", () =>
        {
            TakeSeedCB.Enabled = true;
            Seed.ActivateSprite("seed", true);

        }, true);
    }
}
