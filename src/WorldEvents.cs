/*
 * Keeps a list of world events keyed by integer ids, reached through a lazily created singleton.
 * Each id is stored at most once: adding an id already present is ignored, so the first data
 * stored for it stays. Lookups are linear scans, returning null or -1 when the id is absent.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorldEvents : MonoBehaviour
{
    public static WorldEvents _instance;

    /// <summary>
    /// A new GameObject with this component is created on first access if no instance exists yet.
    /// </summary>
    public static WorldEvents Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("WorldEventsSingltone").AddComponent<WorldEvents>();
            }
            return _instance;
        }
    }

    public List<WorldEvent> WorldEventsList = new List<WorldEvent>();

    void OnDestroy()
    {
        // Only the registered instance clears the static field, so destroying a second copy leaves
        // the singleton in place.
        if (_instance == this)
        {
            _instance = null;
        }
    }

    public void AddEvent(int eventName, string tagData = "", bool bData = false, int intData = 0, string strData = null)
    {
        // Duplicates are dropped silently, so updating an event's data needs RemoveEvent first.
        if (HasEvent(eventName) < 0)
            WorldEventsList.Add(new WorldEvent(eventName, tagData, bData, intData, strData));
    }

    public void RemoveEvent(int eventName)
    {
        int index = HasEvent(eventName);
        if (index >= 0)
            WorldEventsList.RemoveAt(index);
    }

    public void RemoveAll()
    {
        WorldEventsList.Clear();
    }

    public WorldEvent GetEvent(int eventName)
    {
        for (int i = 0; i < WorldEventsList.Count; i++)
        {
            if (WorldEventsList[i].EventName == eventName)
            {
                return WorldEventsList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns a new array each call, empty when no tag matches exactly.
    /// </summary>
    public WorldEvent[] GetEventsByTag(string tagData)
    {
        List<WorldEvent> list = new List<WorldEvent>();
        for (int i = 0; i < WorldEventsList.Count; i++)
        {
            if (WorldEventsList[i].Tag == tagData)
                list.Add(WorldEventsList[i]);
        }
        return list.ToArray();
    }

    public int HasEvent(int eventName)
    {
        for (int i = 0; i < WorldEventsList.Count; i++)
        {
            if (WorldEventsList[i].EventName == eventName)
            {
                return i;
            }
        }
        return -1;
    }

    [System.Serializable]
    public class WorldEvent
    {
        public int EventName;
        public string Tag;
        public bool BoolData;
        public int IntData;
        public string StrData;

        /// <summary>
        /// The parameterless constructor lets serializers that need one, such as XmlSerializer,
        /// create instances.
        /// </summary>
        public WorldEvent()
        {
        }

        public WorldEvent(int eventName, string tag, bool bData, int intData, string strData)
        {
            EventName = eventName;
            Tag = tag;
            BoolData = bData;
            IntData = intData;
            StrData = strData;
        }
    }
}
