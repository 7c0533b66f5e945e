using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the main menus share: the fade time, the menu holder and camera, and the Load screen's
/// cards, one for each save branch 1 to 7, and the handlers of the menu's buttons.
/// </summary>
public class MainMenuBase : MonoBehaviour
{
    public float FadeDuration;
    public RectTransform MainHolder;
    public GameObject MenuCamera;

    /// <summary>
    /// The Load screen's cards in branch order: element 0 is branch 1.
    /// </summary>
    public GameObject[] LoadCards;
    /// <summary>
    /// Each card's screenshot image, in the same order as LoadCards.
    /// </summary>
    public RawImage[] LoadCardsScreenshots;
    /// <summary>
    /// The address the Facebook button opens.
    /// </summary>
    public string FacebookUrl;

    /// <summary>
    /// Starts the game over: the old saves are cleared, so the first location finds none to load.
    /// </summary>
    public virtual void NewGame()
    {
        SaveManager.Instance.ClearSaves();
        Globals.Instance.LoadScene("location1");
    }

    /// <summary>
    /// Goes to the location the global save was made in.
    /// </summary>
    public void Continue()
    {
        Globals.Instance.LoadScene((string)SaveManager.Instance.GlobalSaves["Level"]);
    }

    public void ShowLoad()
    {
        LoadCardsImages();
    }

    /// <summary>
    /// Goes to the location the card's branch was saved in; the location then loads that branch.
    /// </summary>
    public void LoadCard(int branch)
    {
        Depo.LoadCard = true;
        Depo.LoadCardBranchId = branch;
        Globals.Instance.LoadScene(SaveManager.Instance.LoadBranchWorldData(branch).LastLevel);
    }

    public void ShowCredits()
    {
        Globals.Instance.LoadWithoutLoadingScreen("Credits");
    }

    public void OpenFacebook()
    {
        Application.OpenURL(FacebookUrl);
    }

    public void Exit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Shows the card of each branch that has a save, with the branch's screenshot.png, and hides
    /// the others.
    /// </summary>
    public void LoadCardsImages()
    {
        for (int i = 0; i < LoadCards.Length; i++)
        {
            int branch = i + 1;
            bool hasSave = SaveManager.Instance.HasSaveBranch(branch);
            LoadCards[i].SetActive(hasSave);
            if (hasSave)
            {
                LoadCardsScreenshots[i].texture = Helpers.LoadPNG(SaveManager.Instance.GetBranchSaveFolder(branch) + "screenshot.png");
            }
        }
    }
}
