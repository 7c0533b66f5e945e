/*
 * Copies DestAnimator's frame and horizontal flip onto SrcAnimator each frame, so the source
 * sprite mirrors the destination's animation and follows its renderer's on/off state.
 */
using UnityEngine;

public class AnimMirror : MonoBehaviour
{
    public tk2dSpriteAnimator DestAnimator;
    public tk2dSpriteAnimator SrcAnimator;

    private MeshRenderer _destRend;
    private MeshRenderer _srcRend;

    public bool ifVisible = true;

    void OnEnable()
    {
        _destRend = DestAnimator.gameObject.GetComponent<MeshRenderer>();
        _srcRend = SrcAnimator.gameObject.GetComponent<MeshRenderer>();
        _srcRend.enabled = false;
    }

    void LateUpdate()
    {
        // The source renderer follows the destination's enabled state every frame, even while the
        // destination is not playing.
        _srcRend.enabled = _destRend.enabled;

        if (DestAnimator.Playing)
        {
            // When ifVisible is set, the copy is skipped while the destination is offscreen.
            if (ifVisible == true && DestAnimator.AnimMeshRenderer.isVisible == false)
            {
                return;
            }

            SrcAnimator.SetFrame(DestAnimator.PreviousFrame);
            SrcAnimator.Sprite.FlipX = DestAnimator.Sprite.FlipX;
        }
    }
}
