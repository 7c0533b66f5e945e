using UnityEngine;

/// <summary>
/// The main menu (scene 0).
/// </summary>
public static class MainMenuScene
{
    public static void Build()
    {
        new GameObject("MainMenu").AddComponent<MainMenuStart>();
    }
}
