using UnityEngine;

/// <summary>
/// The entry scenes' data that jobs need: the video file each scene's player plays and the videos'
/// lengths (stand-in lengths: the video files are not here), and the simulated device's Android
/// SDK level that the permission check reads.
/// </summary>
public static class EntryData
{
    public const string FinishVideo = "finish_FHD.mp4";
    public const string CreditsVideo = "credits_FHD.mp4";
    public const int SdkLevel = 28;

    /// <summary>
    /// Sets the file the scene's player plays (Finish plays its finish video, then the code loads
    /// the credits video by name) and the lengths of both videos.
    /// </summary>
    public static void Video(MediaPlayerCtrl player, string scene)
    {
        player.FileName = scene == "Finish" ? FinishVideo : CreditsVideo;
        MediaPlayerCtrl.Lengths[FinishVideo] = 10f;
        MediaPlayerCtrl.Lengths[CreditsVideo] = 30f;
    }

    public static void Device()
    {
        AndroidJavaObject.SetDeviceStatic("android.os.Build$VERSION", "SDK_INT", SdkLevel);
    }
}
