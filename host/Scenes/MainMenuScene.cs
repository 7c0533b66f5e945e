/*
 * Build creates the MainMenu object with its MainMenuStart and fills the component's fields with
 * child objects made through SceneData.Child and SceneFiller.AddWithRequired, so each field points
 * at a node of the hierarchy it builds. Buttons are wired to handlers on the menu, the Google Play
 * control or the saves button as they are created. It then adds a SaveManager, with its private
 * flags set by reflection, and an AtlasLoader whose one collection is paired with a blank texture
 * that Simulation registers under the bundle's path.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main menu (scene 1, after Logo): MainMenuStart with its buttons (hidden until the intro ends), the Load
/// screen's seven cards, progress bar and label, fade, music, an animator, the Google Play
/// buttons; SaveManager and the AtlasLoader with the scene's one bundle, registered with a blank
/// atlas texture. Globals is not placed: nothing makes a scene's Globals the instance, so
/// Globals.Instance creates it. Each button's onClick calls its handler, as the scene wires it.
/// </summary>
public static class MainMenuScene
{
    public const string Bundle = "mainmenu";
    /// <summary>
    /// Simulation stores the texture under "atlas0_" plus this name, which is
    /// "atlas0_MainMenuAtlas".
    /// </summary>
    public const string Collection = "MainMenuAtlas";

    /// <summary>
    /// The Facebook buttons' address: a placeholder, as the game's own page is not in the project.
    /// </summary>
    public const string FacebookPage = "https://example.com/facebook-page";

    public static void Build()
    {
        var menuObject = new GameObject("MainMenu");
        MainMenuStart menu = menuObject.AddComponent<MainMenuStart>();
        menu.FacebookUrl = FacebookPage;

        // The holder is both the parent of the main buttons, the load cards and the bottom row,
        // and the menu's MainHolder.
        GameObject holder = SceneData.Child(menuObject, "MainHolder");
        menu.MainHolder = holder.AddComponent<RectTransform>();
        menu.ButtonNewGame = MenuButton(holder, "ButtonNewGame", "New game", menu.NewGame);
        menu.ButtonContinue = MenuButton(holder, "ButtonContinue", "Continue", menu.Continue);
        menu.ButtonLoad = MenuButton(holder, "ButtonLoad", "Load", menu.ShowLoad);
        GameObject bottom = SceneData.Child(holder, "BottomButtons");
        menu.BottomButtons = bottom.AddComponent<RectTransform>();
        menu.ButtonCredits = MenuButton(bottom, "ButtonCredits", "Credits", menu.ShowCredits);
        menu.ButtonFB = MenuButton(bottom, "ButtonFB", "Facebook", menu.OpenFacebook);
        menu.ButtonExit = MenuButton(bottom, "ButtonExit", "Exit", menu.Exit);

        GameObject cards = SceneData.Child(holder, "LoadCards");
        menu.LoadCards = new GameObject[7];
        menu.LoadCardsScreenshots = new RawImage[7];
        for (int i = 0; i < 7; i++)
        {
            // Copying the index into a local gives each lambda its own value; a lambda capturing i
            // would share the single loop variable, which ends at 7. Index 0 calls LoadCard(1) and
            // index 6 calls LoadCard(7).
            int branch = i + 1;
            menu.LoadCards[i] = MenuButton(cards, "LoadCard" + branch, "Card " + branch, () => menu.LoadCard(branch));
            // The screenshot is a child of its card, so it is hidden while the card is inactive.
            menu.LoadCardsScreenshots[i] = (RawImage)SceneFiller.AddWithRequired(SceneData.Child(menu.LoadCards[i], "Screenshot"), typeof(RawImage));
        }

        GameObject bar = SceneData.Child(menuObject, "ProgressBarHolder");
        menu.ProgressBarHolder = bar.transform;
        menu.ProgressBar = (Image)SceneFiller.AddWithRequired(SceneData.Child(bar, "ProgressBar"), typeof(Image));
        menu.ProgressLabel = (Text)SceneFiller.AddWithRequired(SceneData.Child(bar, "ProgressLabel"), typeof(Text));
        menu.Fade = (Image)SceneFiller.AddWithRequired(SceneData.Child(menuObject, "Fade"), typeof(Image));
        menu.Music = SceneData.Child(menuObject, "Music").AddComponent<AudioSource>();
        // The as cast leaves a null entry instead of throwing if the added component is not a
        // tk2dSpriteAnimator.
        menu.Animators = new[] { SceneFiller.AddWithRequired(SceneData.Child(menuObject, "Animator"), typeof(tk2dSpriteAnimator)) as tk2dSpriteAnimator };

        menu.GPButtonCtrl = SceneData.Child(menuObject, "GPButtonCtrl").AddComponent<GooglePlayButtonCtrl>();
        menu.GPButtonCtrl.GPButton = IconButton(menu.GPButtonCtrl.gameObject, "GPButton", menu.GPButtonCtrl.ConnectDisconnect);
        // Both reads use GetComponent on the button's object and give null for a component it
        // lacks.
        menu.GPButtonCtrl.ButtonT = menu.GPButtonCtrl.GPButton.GetComponent<RectTransform>();
        menu.GPButtonCtrl.ButtonImg = menu.GPButtonCtrl.GPButton.GetComponent<Image>();
        GameObject saves = SceneData.Child(menuObject, "GoogleSaves");
        menu.GoogleSaves = saves.AddComponent<GoogleSavesButton>();
        // The RectTransform sits on the GoogleSaves object itself, while its clickable icon is the
        // GoogleSavesButton child.
        menu.GoogleSaves.ButtonT = saves.AddComponent<RectTransform>();
        menu.GPButtonCtrl.GoogleSavesButton = IconButton(saves, "GoogleSavesButton", menu.GoogleSaves.ShowGoogleSavesUI);
        menu.GPButtonCtrl.GoogleSavesImage = menu.GPButtonCtrl.GoogleSavesButton.GetComponent<Image>();

        // Both flags are set, as LocationSaves.Observe does for the location scenes.
        SaveManager saveManager = new GameObject("SaveManager").AddComponent<SaveManager>();
        SetPrivate(saveManager, "_savesEnabled", true);
        SetPrivate(saveManager, "_loadsEnabled", true);

        AtlasLoader atlasLoader = new GameObject("AtlasLoader").AddComponent<AtlasLoader>();
        atlasLoader.LoadBundles = new[] { Bundle };
        atlasLoader.BundlesMatch = new[] { 0 };
        var collection = SceneData.Child(atlasLoader.gameObject, Collection).AddComponent<tk2dSpriteCollectionData>();
        collection.materials = new[] { new Material(Shader.Find("Placeholder")) };
        atlasLoader.LoadableCollections.Add(collection);
        // The path is the bundle name under Application.streamingAssetsPath, and the one asset is
        // a 2x2 texture.
        Simulation.RegisterAssetBundle(Path.Combine(Application.streamingAssetsPath, Bundle), Bundle,
            new Dictionary<string, Object> { { "atlas0_" + Collection, new Texture2D(2, 2) } });
    }

    /// <summary>
    /// A button with its label, hidden until the menu shows it.
    /// </summary>
    private static GameObject MenuButton(GameObject parent, string name, string label, UnityEngine.Events.UnityAction onClick)
    {
        // The label is a Text child of the button's object.
        GameObject go = IconButton(parent, name, onClick).gameObject;
        ((Text)SceneFiller.AddWithRequired(SceneData.Child(go, "Text"), typeof(Text))).text = label;
        // The object is built inactive, so it stays hidden until the menu activates it.
        go.SetActive(false);
        return go;
    }

    private static Button IconButton(GameObject parent, string name, UnityEngine.Events.UnityAction onClick)
    {
        var button = (Button)SceneFiller.AddWithRequired(SceneData.Child(parent, name), typeof(Button));
        button.onClick.AddListener(onClick);
        return button;
    }

    private static void SetPrivate(object target, string field, object value)
    {
        // GetField searches the target's runtime type; if no non-public instance field has that
        // name, it returns null and the SetValue call throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
