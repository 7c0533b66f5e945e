// Stand-in for 2D Toolkit's camera (tk2dCamera): only its zoom factor, which the game reads and
// eases; nothing is rendered.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
    public float ZoomFactor { get; set; } = 1f;
}
