using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// It will hold all information about current scene state.
/// Target: doesnt have perpose use just data to script management
/// </summary>
public class SceneEventsManager : MonoBehaviour
{
    /// <summary>
    /// Events and EventStates are parallel lists. The flag at index i belongs to the name at index
    /// i, so both must always be edited together.
    /// </summary>
    public static SceneEventsManager Instance;
    public List<string> Events = new List<string>();
    public List<bool> EventStates = new List<bool>();
    public static event Action OnChangedSceneState;

    private void Awake()
    {
        Instance = this;
    }

    private void OnDisable()
    {
        Instance = null;
    }

    /// <summary>
    /// Throws if the name is not listed, because IndexOf returns -1.
    /// </summary>
    public bool GetState(string stateName)
    {
        return EventStates[Events.IndexOf(stateName)];
    }

    /// <summary>
    /// Every set notifies listeners, even when the value does not change.
    /// </summary>
    public void SetState(string stateName, bool state = true)
    {
        EventStates[Events.IndexOf(stateName)] = state;
        Helpers.InvokeIfNotNull(OnChangedSceneState, false);
    }

    [ContextMenu("Clear")]
    public void Clear()
    {
        Events.Clear();
        EventStates.Clear();
    }
}
