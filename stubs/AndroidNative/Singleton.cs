// Stand-in for Stan's Assets' SA.Common.Pattern.Singleton<T>: a component of which one lives at a
// time. The first read of Instance finds the scene's one or, where there is none, makes a new
// object named after the type with the component on it; either way it is kept across scene loads.
using UnityEngine;

namespace SA.Common.Pattern
{
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                    if (_instance == null)
                    {
                        GameObject holder = new GameObject(typeof(T).Name);
                        _instance = holder.AddComponent<T>();
                    }
                    DontDestroyOnLoad(_instance.gameObject);
                }
                return _instance;
            }
        }

        /// <summary>True while no live instance exists: none made yet, or the one made was destroyed.</summary>
        public static bool IsDestroyed
        {
            get { return _instance == null; }
        }
    }
}
