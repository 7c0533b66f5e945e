using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// A location's save data as its scene file holds it: SaveManager with saves and loads enabled,
/// and the SaveObserver's lists of what the saves keep: the scene's click bubbles and click areas,
/// and by name the multi-animations whose state the location's cutscenes leave (location1: the
/// dragon and the egg; location3: its eyes, the elevator, its lamps and sectors; location7_2: the
/// king and his box; location8: the elevator and its eye) and the objects they move or switch.
/// Scenes.Build calls Observe after the scene is filled.
/// </summary>
public static class LocationSaves
{
    private static readonly Dictionary<string, string[]> MultiAnimations = new Dictionary<string, string[]>
    {
        { "location1", new[] { "Dragon", "PipEgg" } },
        { "location6", new[] { "Lamps", "LampsAstral", "Outs" } },
        { "location6_2", new[] { "Lamps", "LampsAstral" } },
        { "location7_2", new[] { "KingAnims", "Misc" } },
        { "location5", new[] { "Cristal", "Fire", "Release", "StayFace", "Choo1", "Choo2", "Choo3", "Choo3OnHill", "Nosorog", "Run", "Lamps", "LampsAstral" } },
        { "location3", new[] { "Animations", "Eye1", "Eye2", "Eye3", "Main", "Elevator", "Lamps", "LampsAstral", "Sectors" } },
        { "location8", new[] { "Elevator", "Eye1" } }
    };

    /// <summary>
    /// By name, the objects whose place and activity the location's cutscenes change (location8:
    /// the camera borders the arrival and the guard move, the floor zones the exit and the guard
    /// open, the judging queue).
    /// </summary>
    private static readonly Dictionary<string, string[]> SimpleObjects = new Dictionary<string, string[]>
    {
        { "location8", new[] { "CameraBottomBorder", "CameraToughBottomBorder", "CameraRightBorder", "TapZoneRight", "TapZoneBegin", "FloorToLine", "Line" } }
    };

    public static void Observe(string name)
    {
        SaveManager saves = Find<SaveManager>();
        SaveObserver observer = Find<SaveObserver>();
        if (saves == null || observer == null)
        {
            return;
        }
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
        typeof(SaveManager).GetField("_savesEnabled", flags).SetValue(saves, true);
        typeof(SaveManager).GetField("_loadsEnabled", flags).SetValue(saves, true);

        observer.ClickBubbles = All<ClickBubble>().ToArray();
        observer.ClickAreas = All<ClickArea>().ToArray();
        var multi = new List<MultiObjectAnimation>();
        string[] names;
        if (MultiAnimations.TryGetValue(name, out names))
        {
            foreach (MultiObjectAnimation animation in All<MultiObjectAnimation>())
            {
                if (System.Array.IndexOf(names, animation.name) >= 0)
                {
                    multi.Add(animation);
                }
            }
        }
        observer.MultiAnimations = multi.ToArray();
        var simple = new List<GameObject>();
        if (SimpleObjects.TryGetValue(name, out names))
        {
            foreach (Transform transform in All<Transform>())
            {
                if (System.Array.IndexOf(names, transform.name) >= 0)
                {
                    simple.Add(transform.gameObject);
                }
            }
        }
        observer.SimpleObjects = simple.ToArray();
    }

    private static T Find<T>() where T : Component
    {
        List<T> all = All<T>();
        return all.Count > 0 ? all[0] : null;
    }

    private static List<T> All<T>() where T : Component
    {
        var list = new List<T>();
        foreach (GameObject go in Simulation.AllObjects())
        {
            T component = go.GetComponent<T>();
            if (component != null)
            {
                list.Add(component);
            }
        }
        return list;
    }
}
