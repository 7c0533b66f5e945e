using UnityEngine;

/// <summary>
/// The scenes that only hold their entry script: Logo (the storage permission check), Loader (the
/// loading screen with its sprite), Credits and Finish (their videos with the player's audio).
/// </summary>
public static class EntryScenes
{
    public static void Build(string name)
    {
        switch (name)
        {
            case "Logo":
                new GameObject("CheckPermission").AddComponent<CheckPermission>();
                break;
            case "Loader":
                var loader = new GameObject("Loader").AddComponent<Loader>();
                var sprite = new GameObject("LoaderAnim");
                sprite.transform.SetParent(loader.transform);
                loader.LoaderAnim = sprite.AddComponent<tk2dSprite>();
                break;
            case "Credits":
                var credits = new GameObject("Credits");
                credits.AddComponent<AudioSource>();
                credits.AddComponent<Credits>().VideoPlayer = VideoPlayer(credits);
                break;
            case "Finish":
                var finish = new GameObject("Finish");
                finish.AddComponent<AudioSource>();
                finish.AddComponent<FinishAndCredits>().VideoPlayer = VideoPlayer(finish);
                break;
        }
    }

    private static GameObject VideoPlayer(GameObject owner)
    {
        var player = new GameObject("VideoPlayer");
        player.transform.SetParent(owner.transform);
        EntryData.Video(player.AddComponent<MediaPlayerCtrl>(), owner.name);
        return player;
    }
}
