using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the main menus share: the fade time, the menu holder and camera, and the Load screen's
/// cards, one for each save branch 1 to 7.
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
