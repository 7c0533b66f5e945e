// Stand-in for Unity's UnityEngine.Video: VideoClip (a blank placeholder asset) and VideoPlayer.
// The game names them in serialized fields only; no video is played.
namespace UnityEngine.Video
{
    public sealed class VideoClip : Object
    {
    }

    public sealed class VideoPlayer : Behaviour
    {
    }
}
