/*
 * Plays a named extra animation on a MultiObjectAnimation and starts a 2D positional sound from
 * its events, waiting for global loading before the first play.
 */
using UnityEngine;
using System.Collections;

public class AnimSfx2D : MonoBehaviour
{
    public MultiObjectAnimation Anim;
    public string AnimName;
    public CircleArea SfxArea;
        
    private bool _loaded;

    private IEnumerator Start()
    {
        // Waiting one second and then for Globals to load means OnEnable cannot play before this
        // first run sets _loaded.
        yield return new WaitForSeconds(1f);

        yield return Globals.Instance.WaitForLoad();

        Play();

        _loaded = true;
    }

    private void OnEnable()
    {
        if(_loaded)
            Play();
    }

    private void Play()
    {
        // chName is captured by the callback and shared across every event of this play, so a new
        // sound starts only when the previous channel has no audio.
        string chName = "_";
        Anim.PlayAdditional(AnimName, null, false, null, (x) =>
        {
            if (string.IsNullOrEmpty(chName)) chName = "_";

            if (SoundManager.Instance.GetChannelAudio(chName) == null)
            { 
                chName = SoundManager.Instance.PlaySound2D(x.eventInfo, SfxArea, FollowingCamera.Instance.transform); 
            }
        });
    }
}
