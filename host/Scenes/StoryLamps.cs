using UnityEngine;

/// <summary>
/// An elevator's lamps as the story has lit them by the time Pip arrives, read once the save is
/// loaded as the levels graph reads the story: once the energon is stolen (world event 10) Pip has
/// come through location4's snow lamp, location5's tech lamp and location6's tree lamp, so those
/// are lit too (location4's and location6's elevators; the scene's own lamps stay as they are).
/// </summary>
public class StoryLamps : MonoBehaviour
{
    public MultiObjectAnimation Lamps;
    public MultiObjectAnimation AstralLamps;

    private System.Collections.IEnumerator Start()
    {
        yield return Globals.Instance.WaitForLoad();
        if (WorldEvents.Instance.HasEvent(10) >= 0)
        {
            SceneData.Light(new[] { Lamps, AstralLamps }, "snow", "tech", "tree");
        }
    }
}
