using System.IO;
using UnityEngine;

/// <summary>
/// A scene's atlases, as its scene file and the game's install hold them: the scene's LoadLoaders
/// names the AtlasLoader prefab AtlasLoaders/Mobile/&lt;scene&gt;, which loads the texture of the
/// scene's sprite collection (named after the scene) from the bundle file &lt;scene&gt;.bundlekarma in
/// the streaming assets folder. Install writes those bundle files.
/// </summary>
public static class LocationAtlases
{
    public const string BundleExtension = ".bundlekarma";

    /// <summary>
    /// Adds the scene's LoadLoaders and registers the AtlasLoader prefab it instantiates. Call it
    /// inside the scene's builder.
    /// </summary>
    public static void Add(string scene)
    {
        string path = "AtlasLoaders/Mobile/" + scene;
        if (Resources.Load<AtlasLoader>(path) == null)
        {
            var collection = new GameObject(scene).AddComponent<tk2dSpriteCollectionData>();
            collection.spriteCollectionName = scene;
            collection.materials = new[] { new Material(Shader.Find("Placeholder")) };
            Simulation.RegisterPrefab("SpriteCollections/" + scene, collection.gameObject);

            var loader = new GameObject("AtlasLoader_" + scene).AddComponent<AtlasLoader>();
            loader.LoadBundles = new[] { scene + BundleExtension };
            loader.BundlesMatch = new[] { 0 };
            loader.LoadableCollections.Add(collection);
            Simulation.RegisterPrefab(path, loader.gameObject);
        }
        new GameObject("LoadLoaders").AddComponent<LoadLoaders>().LoadersNames = new[] { scene };
    }

    /// <summary>
    /// Writes every location's bundle file into the streaming assets folder, where it is missing.
    /// </summary>
    public static void Install(string streamingFolder)
    {
        foreach (string scene in LocationScenes.Entries.Keys)
        {
            string file = Path.Combine(streamingFolder, scene + BundleExtension);
            if (!File.Exists(file))
            {
                File.WriteAllText(file, "atlas bundle of " + scene + ": blank placeholder textures\n");
            }
        }
    }
}
