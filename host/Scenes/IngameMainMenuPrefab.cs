/*
 * Builds the in-game menu's root object inside Simulation.Build and wires its fields: music
 * source, hidden canvas, back and camera, and a holder with the main, bottom and load-card
 * buttons, each hooked to a menu handler. SceneFiller.FillPrefab runs last, then the root is
 * returned.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The prefab Resources "Prefabs/UI/IngameMainMenu" that UIManagerNew instantiates in every
/// location: the menu object (active, so that it hears Escape) with its music, and its hidden
/// parts: the canvas with the buttons and the Load screen's seven cards, the back and the menu
/// camera. The buttons call the menu's handlers (Resume, New game, Load, a card, Credits, Facebook,
/// Exit).
/// </summary>
public static class IngameMainMenuPrefab
{
    public static GameObject Create()
    {
        GameObject prefab = null;
        Simulation.Build(() =>
        {
            prefab = new GameObject("IngameMainMenu");
            var menu = prefab.AddComponent<IngameMainMenu>();
            menu.Music = prefab.AddComponent<AudioSource>();
            menu.FadeDuration = 0.5f;
            menu.FacebookUrl = MainMenuScene.FacebookPage;

            // Canva, Back and MenuCamera are switched off as they are made; only the root object
            // stays active.
            menu.Canva = SceneData.Child(prefab, "Canva");
            menu.Canva.AddComponent<Canvas>();
            menu.Canva.SetActive(false);
            menu.Back = SceneData.Child(prefab, "Back");
            menu.Back.SetActive(false);
            menu.MenuCamera = SceneData.Child(prefab, "MenuCamera");
            menu.MenuCamera.AddComponent<Camera>();
            menu.MenuCamera.SetActive(false);

            GameObject holder = SceneData.Child(menu.Canva, "MainHolder");
            menu.MainHolder = holder.AddComponent<RectTransform>();
            menu.ResumeGameButton = MenuButton(holder, "Resume", "Resume");
            menu.ResumeGameButton.GetComponent<Button>().onClick.AddListener(menu.Resume);
            menu.NewGameButton = MenuButton(holder, "NewGame", "New game");
            menu.NewGameButton.GetComponent<Button>().onClick.AddListener(menu.NewGame);
            menu.LoadButton = MenuButton(holder, "Load", "Load");
            menu.LoadButton.GetComponent<Button>().onClick.AddListener(menu.ShowLoad);

            GameObject bottom = SceneData.Child(holder, "BottomButtons");
            menu.BottomButtons = bottom.AddComponent<RectTransform>();
            menu.CreditsButton = MenuButton(bottom, "Credits", "Credits");
            menu.FacebookButton = MenuButton(bottom, "Facebook", "Facebook");
            menu.ExitButton = MenuButton(bottom, "Exit", "Exit");
            menu.CreditsButton.GetComponent<Button>().onClick.AddListener(menu.ShowCredits);
            menu.FacebookButton.GetComponent<Button>().onClick.AddListener(menu.OpenFacebook);
            menu.ExitButton.GetComponent<Button>().onClick.AddListener(menu.Exit);

            GameObject cards = SceneData.Child(holder, "LoadCards");
            // Both arrays have seven slots, one for each loop pass. Card i is named for branch i +
            // 1, so the cards run LoadCard1 to LoadCard7.
            menu.LoadCards = new GameObject[7];
            menu.LoadCardsScreenshots = new RawImage[7];
            for (int i = 0; i < 7; i++)
            {
                // Copied into a loop-local so each listener captures its own number. A lambda
                // capturing the shared for-variable i would see its final value, 7, when clicked.
                int branch = i + 1;
                menu.LoadCards[i] = MenuButton(cards, "LoadCard" + branch, "Card " + branch);
                menu.LoadCards[i].GetComponent<Button>().onClick.AddListener(() => menu.LoadCard(branch));
                // AddWithRequired gives the screenshot's object a RectTransform before the
                // RawImage, as it does for any UI graphic.
                menu.LoadCardsScreenshots[i] = (RawImage)SceneFiller.AddWithRequired(SceneData.Child(menu.LoadCards[i], "Screenshot"), typeof(RawImage));
                menu.LoadCards[i].SetActive(false);
            }
            menu.Animators = new tk2dSpriteAnimator[0];
            // Runs after every assignment above. It only fills serialized fields that are still
            // null, so the wiring set here is kept; it then builds the Animator controllers of the
            // prefab's objects.
            SceneFiller.FillPrefab(prefab);
        });
        return prefab;
    }

    private static GameObject MenuButton(GameObject parent, string name, string label)
    {
        GameObject go = SceneData.Child(parent, name);
        // Adds a RectTransform and an Image before the Button.
        SceneFiller.AddWithRequired(go, typeof(Button));
        var text = (Text)SceneFiller.AddWithRequired(SceneData.Child(go, "Text"), typeof(Text));
        text.text = label;
        // Each button, including every load card, starts inactive; SetActive on a card again after
        // this call changes nothing.
        go.SetActive(false);
        return go;
    }
}
