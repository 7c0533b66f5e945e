/*
 * After loading plus 3 s, starts the tryap2 loop through ElevatorAreaSfx. It then repeatedly waits
 * a random 5 to 10 s and plays one of five clips, suffix 1 to 5, passing 0.2.
 */
using UnityEngine;
using System.Collections;

public class SO_loc6_BackSfx : MonoBehaviour
{
    public CircleArea ElevatorAreaSfx;
    // Use this for initialization
    IEnumerator Start ()
    {
        yield return Globals.Instance.WaitForLoad();
        yield return new WaitForSeconds(3f);
        SoundManager.Instance.AddChannel("tryap", SoundManager.MixerGroups.Sfx);
        SoundManager.Instance.PlaySound2D("tryap", "tryap2", ElevatorAreaSfx, FollowingCamera.Instance.transform, true, true, 0f, 1f);
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(5f,10f));
            SoundManager.Instance.PlaySound("dalek-ie-z-vuki" + (Random.Range(0,5) + 1).ToString(), 0.2f);
        }
    }
}
