// Stand-in for Unity's asset types and asynchronous loads: ScriptableObject, TextAsset,
// AsyncOperation (with the scene-load variant), ResourceRequest, AssetBundle, AssetBundleRequest, WWW.
// Asynchronous operations finish at the end of the frame after the one that started them.
// Asset bundles cannot be read here: the host registers each bundle's assets under its file path
// (Simulation.RegisterAssetBundle). Else a file that exists at the path is a bundle named after the
// file that holds a blank placeholder (art types only) under every name asked for; a missing file
// loads nothing, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }

    public class TextAsset : Object
    {
        private readonly byte[] _bytes;

        internal TextAsset(byte[] bytes)
        {
            _bytes = bytes;
        }

        public byte[] bytes
        {
            get
            {
                return _bytes;
            }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool Done;
        internal float Progress;
        internal readonly int StartFrame;
        private bool _allowSceneActivation = true;

        internal AsyncOperation()
        {
            StartFrame = Time.frameCount;
            Simulation.AddOperation(this);
        }

        public bool isDone
        {
            get
            {
                return Done;
            }
        }

        public float progress
        {
            get
            {
                return Progress;
            }
        }

        public bool allowSceneActivation
        {
            get
            {
                return _allowSceneActivation;
            }
            set
            {
                _allowSceneActivation = value;
            }
        }

        internal override bool KeepWaiting
        {
            get
            {
                return !Done;
            }
        }

        /// <summary>Called at the end of each frame after the starting one until Done.</summary>
        internal virtual void Advance()
        {
            Progress = 1f;
            Done = true;
        }
    }

    /// <summary>LoadSceneAsync: progress 0.9 one frame on, then the scene loads once activation is allowed.</summary>
    internal sealed class SceneLoadOperation : AsyncOperation
    {
        private readonly string _sceneName;

        internal SceneLoadOperation(string sceneName)
        {
            _sceneName = sceneName;
        }

        internal override void Advance()
        {
            if (Progress < 0.9f)
            {
                Progress = 0.9f;
                return;
            }
            if (allowSceneActivation)
            {
                Simulation.LoadSceneNow(_sceneName);
                Progress = 1f;
                Done = true;
            }
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        private readonly Object _asset;

        internal ResourceRequest(Object asset)
        {
            _asset = asset;
        }

        public Object asset
        {
            get
            {
                return _asset;
            }
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        private readonly Object _asset;

        internal AssetBundleRequest(Object asset)
        {
            _asset = asset;
        }

        public Object asset
        {
            get
            {
                return _asset;
            }
        }
    }

    public class AssetBundle : Object
    {
        internal readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();

        public AssetBundle()
        {
        }

        private bool _fromFile;

        /// <summary>The bundle the host registered under this path, or the file there, else null (Unity logs an error then).</summary>
        public static AssetBundle LoadFromFile(string path)
        {
            AssetBundle bundle = Open(path);
            if (bundle == null)
            {
                Debug.LogError("Unable to open archive file: " + path);
            }
            return bundle;
        }

        internal static AssetBundle Open(string path)
        {
            AssetBundle bundle = Simulation.FindAssetBundle(path);
            if (bundle == null && System.IO.File.Exists(path))
            {
                bundle = new AssetBundle();
                bundle.name = System.IO.Path.GetFileName(path);
                bundle._fromFile = true;
            }
            return bundle;
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return (T)Find(name, typeof(T));
        }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            return new AssetBundleRequest(Find(name, type));
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name)
        {
            return new AssetBundleRequest(Find(name, typeof(T)));
        }

        /// <summary>Nothing to free here: the registered assets stay as they are.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
        }

        private Object Find(string assetName, Type type)
        {
            Object asset;
            if (!Assets.TryGetValue(assetName, out asset))
            {
                if (!_fromFile || !Resources.IsArt(type))
                {
                    return null;
                }
                asset = Resources.Placeholder(assetName, type);
                Assets[assetName] = asset;
            }
            return Resources.AsType(asset, type);
        }
    }

    /// <summary>Only local files: the bundle the host registered under the path, else an error.</summary>
    public class WWW : YieldInstruction, IDisposable
    {
        private readonly AsyncOperation _operation;
        private readonly AssetBundle _assetBundle;
        private readonly string _error;

        private WWW(string url)
        {
            string path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
            _assetBundle = AssetBundle.Open(path);
            if (_assetBundle == null)
            {
                _error = "Couldn't open file " + path;
            }
            _operation = new AsyncOperation();
        }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(url);
        }

        public AssetBundle assetBundle
        {
            get
            {
                return _operation.isDone ? _assetBundle : null;
            }
        }

        public string error
        {
            get
            {
                return _operation.isDone ? _error : null;
            }
        }

        internal override bool KeepWaiting
        {
            get
            {
                return !_operation.isDone;
            }
        }

        public void Dispose()
        {
        }
    }
}
