/*
 * Registers every name in Names with the simulation, using its array position as the build index
 * and a callback that builds that scene. The callback picks the builder by name: the main menu,
 * the entry scenes, or a location from LocationScenes. After any builder it runs SceneFiller.Fill,
 * LocationSaves.Observe and AnimatorControllers.Build, in that order. The service and inventory
 * prefabs are registered once, alongside the scenes.
 */
using System;
using UnityEngine;

/// <summary>
/// Every scene the code loads, by name and build index, with the builder that creates its root
/// objects as the scene file would (DESIGN.md "The start").
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The index in this array is the build index; inserting a name shifts every later scene's
    /// index.
    /// </summary>
    public static readonly string[] Names =
    {
        "Logo", "MainMenu", "Loader", "Credits", "Finish",
        "location1", "location2", "location3", "location4", "location5", "location6", "location7", "location8",
        "location2_2", "location6_2", "location7_2", "location_eyes", "location_mouth", "location_tonnel"
    };

    public static void RegisterAll()
    {
        for (int i = 0; i < Names.Length; i++)
        {
            string name = Names[i];
            // name is declared inside the loop, so each callback keeps its own scene name.
            Simulation.RegisterScene(name, i, () => Build(name));
        }
        ServicePrefabs.Register();
        InventoryScene.RegisterPrefabs();
    }

    private static void Build(string name)
    {
        switch (name)
        {
            case "MainMenu":
                MainMenuScene.Build();
                break;
            case "Logo":
            case "Loader":
            case "Credits":
            case "Finish":
                EntryScenes.Build(name);
                break;
            default:
                // A listed name with no location entry fails only when that scene is built, not at
                // registration.
                if (!LocationScenes.Entries.ContainsKey(name))
                {
                    throw new NotImplementedException("scene " + name + " is not built yet");
                }
                LocationScenes.Build(name);
                break;
        }
        SceneFiller.Fill();
        LocationSaves.Observe(name);
        AnimatorControllers.Build();
    }
}
