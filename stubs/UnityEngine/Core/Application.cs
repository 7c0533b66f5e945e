// Stand-in for Unity's Application, Time, Screen, Cursor, SystemInfo, Caching and SceneManager,
// and the enums RuntimePlatform, NetworkReachability, ThreadPriority and the SleepTimeout constants.
// The values describe this machine as DESIGN.md fixes it: a Linux player, online as a player's
// phone is, 30 frames a second of simulated time. Scene loads go through Simulation (at the end of the frame, as Unity).
// CaptureScreenshot writes a blank PNG of the screen's size (encoded by SixLabors.ImageSharp).
// internetReachability is ReachableViaLocalAreaNetwork unless the host sets it
// (Simulation.SetInternetReachability);
// OpenURL logs the address and keeps it (Simulation.OpenedUrls).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum ThreadPriority
    {
        Low = 0,
        BelowNormal = 1,
        Normal = 2,
        High = 4
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Time
    {
        internal const float FrameTime = 1f / 30f;
        internal static int FrameCount;
        internal static float CurrentTime;

        public static float time
        {
            get
            {
                return CurrentTime;
            }
        }

        public static float deltaTime
        {
            get
            {
                return FrameTime;
            }
        }

        public static float realtimeSinceStartup
        {
            get
            {
                return CurrentTime;
            }
        }

        internal static int frameCount
        {
            get
            {
                return FrameCount;
            }
        }
    }

    public static class Application
    {
        internal static string PersistentDataPath = Path.Combine(Path.GetTempPath(), "game-persistent");
        internal static string StreamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        internal static int LoadedLevel = -1;
        internal static string LoadedLevelName = "";
        internal static bool QuitRequested;
        internal static NetworkReachability InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        internal static readonly System.Collections.Generic.List<string> OpenedUrls = new System.Collections.Generic.List<string>();
        private static int _targetFrameRate = 30;

        public static string persistentDataPath
        {
            get
            {
                return PersistentDataPath;
            }
        }

        public static string streamingAssetsPath
        {
            get
            {
                return StreamingAssetsPath;
            }
        }

        public static RuntimePlatform platform
        {
            get
            {
                return RuntimePlatform.LinuxPlayer;
            }
        }

        public static NetworkReachability internetReachability
        {
            get
            {
                return InternetReachability;
            }
        }

        /// <summary>Nothing here has been tampered with.</summary>
        public static bool genuine
        {
            get
            {
                return true;
            }
        }

        public static bool genuineCheckAvailable
        {
            get
            {
                return false;
            }
        }

        /// <summary>Kept for the code to read back; the simulated frame stays 1/30 s whatever it says.</summary>
        public static int targetFrameRate
        {
            get
            {
                return _targetFrameRate;
            }
            set
            {
                _targetFrameRate = value;
            }
        }

        public static ThreadPriority backgroundLoadingPriority
        {
            set
            {
            }
        }

        public static int loadedLevel
        {
            get
            {
                return LoadedLevel;
            }
        }

        public static string loadedLevelName
        {
            get
            {
                return LoadedLevelName;
            }
        }

        public static void LoadLevel(int index)
        {
            Simulation.RequestSceneLoad(Simulation.SceneName(index));
        }

        public static void LoadLevel(string name)
        {
            Simulation.RequestSceneLoad(name);
        }

        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
            Console.WriteLine("OpenURL: " + url);
        }

        /// <summary>Ends the run: the host reads Simulation.QuitRequested.</summary>
        public static void Quit()
        {
            QuitRequested = true;
        }

        /// <summary>
        /// Writes a PNG of the screen's size; nothing is rendered here, so it is blank (opaque black).
        /// A relative file name is under persistentDataPath, as on the mobile players.
        /// </summary>
        public static void CaptureScreenshot(string filename)
        {
            string path = Path.Combine(persistentDataPath, filename);
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            using (var image = new SixLabors.ImageSharp.Image<SixLabors.ImageSharp.PixelFormats.Rgba32>(Screen.width, Screen.height, new SixLabors.ImageSharp.PixelFormats.Rgba32(0, 0, 0, 255)))
            {
                SixLabors.ImageSharp.ImageExtensions.SaveAsPng(image, path);
            }
        }
    }

    public static class Screen
    {
        internal static int Width = 1280;
        internal static int Height = 720;
        internal static float Dpi = 96f;

        public static int width
        {
            get
            {
                return Width;
            }
        }

        public static int height
        {
            get
            {
                return Height;
            }
        }

        /// <summary>96 by default, the density an X11 desktop reports unless told otherwise; the host may set another.</summary>
        public static float dpi
        {
            get
            {
                return Dpi;
            }
        }

        public static int sleepTimeout
        {
            set
            {
            }
        }
    }

    public static class Cursor
    {
        public static bool visible
        {
            set
            {
            }
        }
    }

    public static class SystemInfo
    {
        /// <summary>This machine's id (/etc/machine-id), else Unity's "n/a" for a device that has none.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (File.Exists("/etc/machine-id"))
                {
                    string id = File.ReadAllText("/etc/machine-id").Trim();
                    if (id.Length > 0)
                    {
                        return id;
                    }
                }
                return "n/a";
            }
        }
    }

    public static class Caching
    {
        /// <summary>No download cache here (no network): nothing to clean.</summary>
        public static bool CleanCache()
        {
            return true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            Simulation.RequestSceneLoad(Simulation.SceneName(sceneBuildIndex));
        }

        public static void LoadScene(string sceneName)
        {
            Simulation.RequestSceneLoad(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return new SceneLoadOperation(sceneName);
        }
    }
}
