// Not a Unity type: the simulated engine loop and its host-facing API (DESIGN.md "The simulated engine").
//
// World: every GameObject made since the last Reset, in creation order; prefabs and other assets the
// host registers are kept apart (no messages, not in any scene, not found by Find).
// Messages: Awake, OnEnable, Start (void or IEnumerator), Update, LateUpdate, OnGUI, OnDisable and OnDestroy
// go by reflection to every component type that declares them, with any accessibility (inherited
// private ones too), as Unity sends them to MonoBehaviours; Behaviours only while enabled.
// An exception thrown by a message or a coroutine is written to standard error and kept in
// Simulation.Exceptions, and the frame goes on, as Unity logs it and goes on.
//
// One Frame(): clock +1/30 s; queued keys go down; Start for what has not started; Update;
// coroutines; LateUpdate; AfterLateUpdate subscribers (DOTween ticks there); OnGUI; WaitForEndOfFrame
// resumptions; asynchronous operations advance; due Destroys take effect; a requested scene loads.
//
// Host-facing API:
//   Reset()                         fresh world: every object destroyed (OnDisable, OnDestroy; static singletons
//                                   then compare equal to null), clock 0, input, quit flag, loaded
//                                   Resources, PlayerPrefs cache and Exceptions cleared, analytics'
//                                   events, opened URLs, Android popups and denied permissions forgotten,
//                                   Random seeded as a new process seeds it, online as a player's phone
//                                   (ReachableViaLocalAreaNetwork), the store unpaid
//                                   and owning nothing; the registered
//                                   scenes, prefabs and asset bundles are cleared too (register them
//                                   again); AfterLateUpdate subscribers and the data paths are kept.
//   RegisterScene(name, index, build)   a scene's builder, by name and build index.
//   LoadScene(name) / LoadScene(index)  loads a scene now (e.g. scene 0 at the start).
//   Build(action)                   runs code that creates objects as a scene load does: Awake and
//                                   OnEnable wait until it returns, so fields can be wired first.
//   RegisterPrefab(path, asset)     an asset for Resources.Load(path); a GameObject becomes a prefab
//                                   (with its children): create it inside a builder or Build so that
//                                   it never gets Awake.
//   RegisterAssetBundle(path, bundleName, assets)  what AssetBundle.LoadFromFile(path) and
//                                   WWW.LoadFromCacheOrDownload(path) find.
//   Frame(), RunSeconds(seconds)    run frames (RunSeconds stops early once Quit was called).
//   AfterLateUpdate                 event raised each frame after LateUpdate.
//   QueueKey(key), SetMousePosition(position)   input.
//   QuitRequested                   true once Application.Quit was called.
//   AllObjects()                    the scene's live GameObjects (active or not), creation order.
//   SetDataPaths(persistent, streaming), SetScreen(width, height, dpi)
//   SetInternetReachability(reachability)   what Application.internetReachability answers
//                                   (ReachableViaLocalAreaNetwork after Reset).
//   OpenedUrls                      the addresses given to Application.OpenURL since Reset.
//   Exceptions                      exceptions thrown by messages, coroutines and input handlers since Reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Simulation
    {
        private sealed class SceneEntry
        {
            public string Name;
            public int Index;
            public Action Build;
        }

        private sealed class PendingDestroy
        {
            public Object Target;
            public float Time;
        }

        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<SceneEntry> _scenes = new List<SceneEntry>();
        private static readonly Dictionary<string, Object> _assets = new Dictionary<string, Object>();
        private static readonly Dictionary<string, AssetBundle> _bundles = new Dictionary<string, AssetBundle>();
        private static readonly List<PendingDestroy> _destroys = new List<PendingDestroy>();
        private static readonly List<AsyncOperation> _operations = new List<AsyncOperation>();
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> _messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        private static readonly List<Exception> _exceptions = new List<Exception>();
        private static string _pendingScene;
        private static int _building;

        public static event Action AfterLateUpdate;

        public static bool QuitRequested
        {
            get
            {
                return Application.QuitRequested;
            }
        }

        public static IList<Exception> Exceptions
        {
            get
            {
                return _exceptions;
            }
        }

        public static void Reset()
        {
            // The old world closes as an application does: OnDisable and OnDestroy go out, so
            // static events drop the old world's listeners.
            foreach (GameObject go in _objects.ToArray())
            {
                if (!go.Destroyed && go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }
            foreach (GameObject go in _objects)
            {
                go.Destroyed = true;
                foreach (Component component in go.Components)
                {
                    component.Destroyed = true;
                }
            }
            _objects.Clear();
            _scenes.Clear();
            _assets.Clear();
            _bundles.Clear();
            _destroys.Clear();
            _operations.Clear();
            _exceptions.Clear();
            _pendingScene = null;
            _building = 0;
            Coroutines.Clear();
            Input.Clear();
            Resources.Clear();
            PlayerPrefs.Unload();
            Time.FrameCount = 0;
            Time.CurrentTime = 0f;
            Application.LoadedLevel = -1;
            Application.LoadedLevelName = "";
            Application.QuitRequested = false;
            Application.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Application.OpenedUrls.Clear();
            UnityEngine.Purchasing.UnityPurchasing.Clear();
            UnityEngine.Analytics.Analytics.SentEvents.Clear();
            AndroidPopUpBase.Clear();
            PermissionsManager.Clear();
            Random.InitState(0);
            Debug.Logger.logEnabled = true;
        }

        public static void RegisterScene(string name, int index, Action build)
        {
            _scenes.RemoveAll(s => s.Name == name || s.Index == index);
            _scenes.Add(new SceneEntry { Name = name, Index = index, Build = build });
        }

        public static void RegisterPrefab(string resourcePath, Object prefab)
        {
            _assets[resourcePath] = prefab;
            GameObject go = prefab as GameObject;
            if (go != null)
            {
                MarkAsset(go);
            }
        }

        public static void RegisterAssetBundle(string path, string bundleName, IDictionary<string, Object> assets)
        {
            AssetBundle bundle = new AssetBundle();
            bundle.name = bundleName;
            foreach (KeyValuePair<string, Object> pair in assets)
            {
                bundle.Assets[pair.Key] = pair.Value;
                GameObject go = pair.Value as GameObject;
                if (go != null)
                {
                    MarkAsset(go);
                }
            }
            _bundles[path] = bundle;
        }

        public static void SetDataPaths(string persistent, string streaming)
        {
            Application.PersistentDataPath = persistent;
            Application.StreamingAssetsPath = streaming;
            PlayerPrefs.Unload();
        }

        public static void SetInternetReachability(NetworkReachability reachability)
        {
            Application.InternetReachability = reachability;
        }

        public static IList<string> OpenedUrls
        {
            get
            {
                return Application.OpenedUrls.AsReadOnly();
            }
        }

        public static void SetScreen(int width, int height, float dpi)
        {
            Screen.Width = width;
            Screen.Height = height;
            Screen.Dpi = dpi;
        }

        public static void QueueKey(KeyCode key)
        {
            Input.Queue(key);
        }

        public static void SetMousePosition(Vector3 position)
        {
            Input.SetMousePosition(position);
        }

        public static GameObject[] AllObjects()
        {
            return SceneObjects().ToArray();
        }

        public static void LoadScene(string name)
        {
            LoadSceneNow(name);
        }

        public static void LoadScene(int index)
        {
            string name = SceneName(index);
            if (name != null)
            {
                LoadSceneNow(name);
            }
        }

        public static void Build(Action build)
        {
            _building++;
            try
            {
                build();
            }
            finally
            {
                _building--;
            }
            if (_building == 0)
            {
                foreach (GameObject go in SceneObjects())
                {
                    foreach (Component component in go.Components.ToArray())
                    {
                        Refresh(component);
                    }
                }
            }
        }

        public static void RunSeconds(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / Time.FrameTime - 0.0001);
            for (int i = 0; i < frames && !Application.QuitRequested; i++)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            Time.FrameCount++;
            Time.CurrentTime = Time.FrameCount * Time.FrameTime;
            Input.BeginFrame();

            List<Component> live = LiveComponents();
            foreach (Component component in live)
            {
                if (component.IsLive && !component.Started)
                {
                    component.Started = true;
                    IEnumerator routine = Send(component, "Start") as IEnumerator;
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (routine != null && behaviour != null && component.IsLive)
                    {
                        Coroutines.Start(behaviour, routine);
                    }
                }
            }
            SendToStarted(live, "Update");
            Coroutines.RunFramePhase();
            SendToStarted(LiveComponents(), "LateUpdate");
            if (AfterLateUpdate != null)
            {
                try
                {
                    AfterLateUpdate();
                }
                catch (Exception e)
                {
                    ReportException(e);
                }
            }
            GUI.BeginPass();
            SendToStarted(LiveComponents(), "OnGUI");
            Coroutines.RunEndOfFramePhase();

            foreach (AsyncOperation operation in _operations.ToArray())
            {
                if (operation.StartFrame < Time.FrameCount)
                {
                    try
                    {
                        operation.Advance();
                    }
                    catch (Exception e)
                    {
                        ReportException(e);
                    }
                    if (operation.Done)
                    {
                        _operations.Remove(operation);
                    }
                }
            }

            foreach (PendingDestroy pending in _destroys.ToArray())
            {
                if (pending.Time <= Time.CurrentTime + 0.0001f)
                {
                    _destroys.Remove(pending);
                    DestroyNow(pending.Target);
                }
            }

            if (_pendingScene != null)
            {
                string scene = _pendingScene;
                _pendingScene = null;
                LoadSceneNow(scene);
            }
        }

        // ---- used by the other stand-ins ----

        internal static void Register(GameObject go)
        {
            _objects.Add(go);
        }

        internal static List<GameObject> SceneObjects()
        {
            List<GameObject> result = new List<GameObject>();
            foreach (GameObject go in _objects)
            {
                if (!go.IsAsset && !go.Destroyed)
                {
                    result.Add(go);
                }
            }
            return result;
        }

        internal static List<GameObject> AllGameObjects()
        {
            List<GameObject> result = new List<GameObject>();
            foreach (GameObject go in _objects)
            {
                if (!go.Destroyed)
                {
                    result.Add(go);
                }
            }
            return result;
        }

        internal static Object FindRegisteredAsset(string path)
        {
            Object asset;
            return _assets.TryGetValue(path, out asset) ? asset : null;
        }

        internal static AssetBundle FindAssetBundle(string path)
        {
            AssetBundle bundle;
            return _bundles.TryGetValue(path, out bundle) ? bundle : null;
        }

        internal static void AddOperation(AsyncOperation operation)
        {
            _operations.Add(operation);
        }

        internal static void ReportException(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            _exceptions.Add(e);
            Console.Error.WriteLine(e.GetType().FullName + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }

        internal static string SceneName(int index)
        {
            foreach (SceneEntry scene in _scenes)
            {
                if (scene.Index == index)
                {
                    return scene.Name;
                }
            }
            Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been registered");
            return null;
        }

        internal static void RequestSceneLoad(string name)
        {
            if (name != null)
            {
                _pendingScene = name;
            }
        }

        internal static void LoadSceneNow(string name)
        {
            SceneEntry entry = _scenes.Find(s => s.Name == name);
            if (entry == null)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered");
                return;
            }
            foreach (GameObject go in SceneObjects())
            {
                if (!go.Destroyed && ReferenceEquals(go.transform.parent, null) && !go.KeepOnLoad)
                {
                    DestroyNow(go);
                }
            }
            Application.LoadedLevel = entry.Index;
            Application.LoadedLevelName = entry.Name;
            Build(entry.Build);
        }

        /// <summary>Brings a component's Awake/OnEnable/OnDisable up to date with its object and enabled state.</summary>
        internal static void Refresh(Component component)
        {
            GameObject go = component.Owner;
            if (_building > 0 || go == null || go.IsAsset || component.Destroyed)
            {
                return;
            }
            if (go.activeInHierarchy && !component.Awoken)
            {
                component.Awoken = true;
                Send(component, "Awake");
            }
            bool live = go.activeInHierarchy && component.IsEnabledSelf && !component.Destroyed;
            if (live && !component.IsLive)
            {
                component.IsLive = true;
                Send(component, "OnEnable");
            }
            else if (!live && component.IsLive)
            {
                component.IsLive = false;
                Send(component, "OnDisable");
            }
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null && !go.activeInHierarchy)
            {
                Coroutines.StopAll(behaviour);
            }
        }

        internal static void RefreshHierarchy(GameObject go)
        {
            if (_building > 0 || go.IsAsset)
            {
                return;
            }
            foreach (Component component in go.Components.ToArray())
            {
                Refresh(component);
            }
            foreach (Transform child in go.transform.Children.ToArray())
            {
                RefreshHierarchy(child.gameObject);
            }
        }

        internal static void QueueDestroy(Object target, float delay)
        {
            _destroys.Add(new PendingDestroy { Target = target, Time = Time.CurrentTime + Math.Max(0f, delay) });
        }

        internal static void DestroyNow(Object target)
        {
            if (target.Destroyed)
            {
                return;
            }
            GameObject go = target as GameObject;
            Component component = target as Component;
            if (go != null)
            {
                List<GameObject> tree = new List<GameObject>();
                CollectTree(go, tree);
                foreach (GameObject node in tree)
                {
                    foreach (Component c in node.Components.ToArray())
                    {
                        Disable(c);
                    }
                }
                foreach (GameObject node in tree)
                {
                    foreach (Component c in node.Components.ToArray())
                    {
                        if (c.Awoken && !node.IsAsset)
                        {
                            Send(c, "OnDestroy");
                        }
                    }
                }
                go.transform.LinkParent(null);
                foreach (GameObject node in tree)
                {
                    _objects.Remove(node);
                    node.Destroyed = true;
                    foreach (Component c in node.Components)
                    {
                        c.Destroyed = true;
                    }
                }
                return;
            }
            if (component != null)
            {
                if (component is Transform)
                {
                    Debug.LogError("Can't destroy Transform component of '" + component.name + "'.");
                    return;
                }
                Disable(component);
                if (component.Awoken && component.Owner != null && !component.Owner.IsAsset)
                {
                    Send(component, "OnDestroy");
                }
                if (component.Owner != null)
                {
                    component.Owner.Components.Remove(component);
                }
                component.Destroyed = true;
                return;
            }
            target.Destroyed = true;
        }

        private static void Disable(Component component)
        {
            if (component.IsLive)
            {
                component.IsLive = false;
                Send(component, "OnDisable");
            }
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                Coroutines.StopAll(behaviour);
            }
        }

        private static void CollectTree(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.transform.Children)
            {
                CollectTree(child.gameObject, tree);
            }
        }

        private static void MarkAsset(GameObject go)
        {
            List<GameObject> tree = new List<GameObject>();
            CollectTree(go, tree);
            foreach (GameObject node in tree)
            {
                node.IsAsset = true;
                foreach (Component component in node.Components)
                {
                    component.IsLive = false;
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour != null)
                    {
                        Coroutines.StopAll(behaviour);
                    }
                }
            }
        }

        // ---- messages ----

        private static List<Component> LiveComponents()
        {
            List<Component> result = new List<Component>();
            foreach (GameObject go in _objects)
            {
                if (go.IsAsset || go.Destroyed)
                {
                    continue;
                }
                foreach (Component component in go.Components)
                {
                    if (component.IsLive)
                    {
                        result.Add(component);
                    }
                }
            }
            return result;
        }

        private static void SendToStarted(List<Component> components, string message)
        {
            foreach (Component component in components)
            {
                if (component.IsLive && component.Started && !component.Destroyed)
                {
                    Send(component, message);
                }
            }
        }

        private static object Send(Component component, string message)
        {
            MethodInfo method = FindMessage(component.GetType(), message);
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(component, null);
            }
            catch (TargetInvocationException e)
            {
                ReportException(e);
                return null;
            }
        }

        private static MethodInfo FindMessage(Type type, string message)
        {
            Dictionary<string, MethodInfo> methods;
            if (!_messages.TryGetValue(type, out methods))
            {
                methods = new Dictionary<string, MethodInfo>();
                _messages[type] = methods;
            }
            MethodInfo method;
            if (methods.TryGetValue(message, out method))
            {
                return method;
            }
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    break;
                }
            }
            methods[message] = method;
            return method;
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceGameObject = original as GameObject;
            Component sourceComponent = original as Component;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            if (sourceGameObject == null && sourceComponent == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject sourceRoot = sourceGameObject ?? sourceComponent.gameObject;
            GameObject cloneRoot;
            _building++;
            try
            {
                cloneRoot = CloneTree(sourceRoot, null, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component && !(pair.Key is Transform))
                    {
                        CopyFields(pair.Key, pair.Value, map);
                    }
                }
                cloneRoot.name = sourceRoot.name + "(Clone)";
                if (place)
                {
                    cloneRoot.transform.position = position;
                    cloneRoot.transform.rotation = rotation;
                }
            }
            finally
            {
                _building--;
            }
            if (_building == 0)
            {
                RefreshHierarchy(cloneRoot);
            }
            return sourceGameObject != null ? cloneRoot : map[sourceComponent];
        }

        private static GameObject CloneTree(GameObject source, GameObject parent, Dictionary<Object, Object> map)
        {
            GameObject clone = new GameObject(source.name);
            map[source] = clone;
            if (source.transform.GetType() != typeof(Transform))
            {
                clone.AddComponent(source.transform.GetType());
            }
            map[source.transform] = clone.transform;
            clone.transform.CopyLocalValues(source.transform);
            if (parent != null)
            {
                clone.transform.LinkParent(parent.transform);
            }
            clone.SetActiveSilently(source.activeSelf);
            clone.tag = source.tag;
            foreach (Component component in source.Components)
            {
                if (component is Transform)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
                clone.AttachComponent(copy);
                Behaviour behaviour = component as Behaviour;
                if (behaviour != null)
                {
                    ((Behaviour)copy).CopyEnabled(behaviour);
                }
                map[component] = copy;
            }
            foreach (Transform child in source.transform.Children)
            {
                CloneTree(child.gameObject, clone, map);
            }
            return clone;
        }

        /// <summary>
        /// Shallow copy, field by field, of what Unity would serialize: every field of the stand-ins
        /// (their state is the engine's serialized data), and the game's public or [SerializeField]
        /// fields. References into the cloned hierarchy point to the clones, in arrays and lists too.
        /// </summary>
        private static void CopyFields(Object source, Object target, Dictionary<Object, Object> map)
        {
            Assembly stubs = typeof(Object).Assembly;
            for (Type t = source.GetType(); t != null && t != typeof(Object) && t != typeof(Component)
                && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                bool standIn = t.Assembly == stubs;
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!standIn && (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false) || !(field.IsPublic || field.IsDefined(typeof(SerializeField), false))))
                    {
                        continue;
                    }
                    field.SetValue(target, Remap(field.GetValue(source), map));
                }
            }
        }

        /// <summary>
        /// A field's value for the clone: objects of the cloned hierarchy become their clones; arrays,
        /// lists and dictionaries are new containers (of remapped items), so clone and original do not
        /// share them; a UnityEvent becomes a new event whose listeners on cloned objects call the clones.
        /// </summary>
        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value == null)
            {
                return null;
            }
            Object obj = value as Object;
            if (!ReferenceEquals(obj, null))
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : value;
            }
            Func<object, object> remapTarget = delegate(object target)
            {
                return Remap(target, map);
            };
            Events.IRemappableEvent unityEvent = value as Events.IRemappableEvent;
            if (unityEvent != null)
            {
                return unityEvent.CloneRemapped(remapTarget);
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                if (array.Rank == 1 && !array.GetType().GetElementType().IsValueType)
                {
                    for (int i = 0; i < copy.Length; i++)
                    {
                        copy.SetValue(Remap(copy.GetValue(i), map), i);
                    }
                }
                return copy;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    list.Add(Remap(item, map));
                }
                return list;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                IDictionary dictionary = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    dictionary[entry.Key] = Remap(entry.Value, map);
                }
                return dictionary;
            }
            return value;
        }
    }
}
