/// <summary>
/// Camera mode read by FollowingCamera each frame.
/// </summary>
public enum CameraAction
{
    Following,
    FreeView,
    CutScene,
    FocusOn,
    FollowObject
}
