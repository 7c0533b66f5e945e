/*
 * Snaps two rotating root handlers onto configured root angles and plays grip or release
 * animations. Check compares each handler's current angle with every root not yet gripping. A
 * match sets Grip, snaps the handler to that angle and plays the root's animation, after which its
 * Back animation is readied at frame 0. Shrink plays the Back animations of gripping roots and
 * readies the forward ones. Both report through onComplete once: after the first started animation
 * ends, or at once when none started.
 */
using UnityEngine;


public class RootsGrip : MonoBehaviour
{
    public Transform BigRootsHandler;
    public Transform SmallRootsHandler;
    public MultiObjectAnimation RootsSmall;
    public MultiObjectAnimation RootsBig;
    /// <summary>
    /// Tolerance, in degrees, passed to Helpers.isNearAngle when matching handler angles to roots.
    /// </summary>
    public float Precision = 7.5f;

    /// <summary>
    /// Grip is written through the array element, so it persists between Check and Shrink calls.
    /// </summary>
    [System.Serializable]
    public struct Root
    {
        public float Angle;
        public bool Grip;
        public string Name;
    }

    public Root[] BigRoots;
    public Root[] SmallRoots;

    public void Check(System.Action onComplete)
    {
        float angleBig = BigRootsHandler.localRotation.eulerAngles.z;
        float angleSmall = SmallRootsHandler.localRotation.eulerAngles.z;
        bool started = false;
        bool complete = false;
        for (int i = 0; i < BigRoots.Length; i++)
        {
            if (Helpers.isNearAngle(angleBig, BigRoots[i].Angle, Precision) && (!BigRoots[i].Grip))
            {
                BigRoots[i].Grip = true;
                started = true;
                BigRootsHandler.localRotation = Quaternion.Euler(0f, 0f, BigRoots[i].Angle);
                // A copy made on each iteration: the for-loop variable i is shared across
                // iterations, so the callback must capture n to name the right root.
                int n = i;
                RootsBig.PlayAdditional("BigRoots_" + BigRoots[i].Name, () =>
                {
                    RootsBig.ActivateAdditional("BigRoots_" + BigRoots[n].Name + "Back", true).SetFrame(0);
                    // The complete flag lets onComplete fire only for the first animation to
                    // finish when several start.
                    if (!complete)
                        Helpers.InvokeIfNotNull(onComplete, false);
                    complete = true;
                }, true);
            }
        }

        for (int i = 0; i < SmallRoots.Length; i++)
        {
            // Small roots are matched relative to the big handler's offset from the big root with
            // the same index, measured before any snap. Example: big handler at 100 and big root
            // at 90 give dTurn 10, so a small root at 30 matches a small handler near 40.
            float dTurn = angleBig - BigRoots[i].Angle;
            if (Helpers.isNearAngle(angleSmall, SmallRoots[i].Angle + dTurn, Precision) && (!SmallRoots[i].Grip))
            {
                SmallRoots[i].Grip = true;
                started = true;
                SmallRootsHandler.localRotation = Quaternion.Euler(0f, 0f, SmallRoots[i].Angle + dTurn);
                int n = i;
                RootsSmall.PlayAdditional("SmallRoots_" + SmallRoots[i].Name, () =>
                {
                    RootsSmall.ActivateAdditional("SmallRoots_" + SmallRoots[n].Name + "Back", true).SetFrame(0);
                    if (!complete)
                        Helpers.InvokeIfNotNull(onComplete, false);
                    complete = true;
                }, true);
            }
        }
        if (!started)
        {
            Helpers.InvokeIfNotNull(onComplete, false);
        }
    }

    /// <summary>
    /// Releases every gripping small root, and the big roots too when isBigRoots is true.
    /// </summary>
    public void Shrink(bool isBigRoots, System.Action onComplete)
    {
        bool started = false;
        bool complete = false;
        for (int i = 0; i < SmallRoots.Length; i++)
        {
            if (SmallRoots[i].Grip)
            {
                SmallRoots[i].Grip = false;
                started = true;
                int n = i;
                RootsSmall.PlayAdditional("SmallRoots_" + SmallRoots[i].Name + "Back", () =>
                {
                    RootsSmall.ActivateAdditional("SmallRoots_" + SmallRoots[n].Name, true).SetFrame(0);
                    if (!complete)
                        Helpers.InvokeIfNotNull(onComplete, false);
                    complete = true;
                }, true);
            }
        }
        if (isBigRoots)
        {
            for (int i = 0; i < BigRoots.Length; i++)
            {
                if (BigRoots[i].Grip)
                {
                    BigRoots[i].Grip = false;
                    started = true;
                    int n = i;
                    RootsBig.PlayAdditional("BigRoots_" + BigRoots[i].Name + "Back", () =>
                    {
                        RootsBig.ActivateAdditional("BigRoots_" + BigRoots[n].Name, true).SetFrame(0);
                        if (!complete)
                            Helpers.InvokeIfNotNull(onComplete, false);
                        complete = true;
                    }, true);
                }
            }
        }
        if (!started)
        {
            Helpers.InvokeIfNotNull(onComplete, false);
        }
    }
}
