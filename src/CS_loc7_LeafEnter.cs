/*
 * Plays the cutscene in which Pip walks into a hole and comes out by a leaf. The code pins Pip,
 * places it at HoleOut, switches the listed objects and bubbles, moves the camera and plays the
 * leaf's "out1" overlay. It then releases Pip's depth and shows the "leaf" help once. If
 * "guardeat" is not set, it grants the merciful-invader achievement. The context-menu methods are
 * editor helpers for placing Pip, adding a pearl and logging the slope angle below Pip.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class CS_Loc7_LeafEnter : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Leaf;

    public Transform HoleOut;
    public Directions NewPositionDir;
    public GameObject[] DisableObjects;//disabled when cutscene is running
    public GameObject[] ActivateObjects;//enabled after cutscene
    public ClickBubble[] EnableBubbles;
    public ClickBubble[] DisableBubbles;

    public SO_loc7_Misc Misc;
    public GameObject[] ActivateObjTest;
    public LayerMask Mask;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    IEnumerator Cutscene()
    {
        // Opens the cutscene with a camera move to (11.15, -0.42) using the same zoom and duration
        // values as the later MoveTo.
        yield return StartCoroutine(CommonCutsceneBegin(11.15f, -0.42f, Ease.InOutQuad, 1.6f, 1.5f));
        // Pip is pushed to depth 13.85 while it walks 13 units right into the hole. Depth returns
        // to 0 once the leaf overlay ends.
        Helpers.SetDepth(Pip.Instance.transform, 0.0f + 13.85f, true);
        yield return StartCoroutine(MovePip(13, Directions.RIGHT));
        Pip.Instance.isActive = false;
        // Freezing both axes and disabling the collider hold Pip still, so physics cannot move it
        // before the leaf animation.
        Pip.Instance.Rig.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezePositionY;
        Pip.Instance.GetComponent<PolygonCollider2D>().enabled = false;
        // Pip is placed 0.2 left of and 1.5 above HoleOut, facing NewPositionDir.
        Pip.Instance.PlacePip(HoleOut.position.x - 0.2f, HoleOut.position.y + 1.5f, NewPositionDir);
        Helpers.SetActiveObjects(DisableObjects, false);
        Helpers.SetActiveObjects(ActivateObjects, true);
        foreach (ClickBubble cb in EnableBubbles) cb.Enabled = true;
        foreach (ClickBubble cb in DisableBubbles) cb.Enabled = false;

        yield return new WaitForSeconds(1);
        FollowingCamera.Instance.MoveTo(HoleOut.position.x, HoleOut.position.y, 1.6f, 1.5f, Ease.InOutQuad);
        yield return new WaitForSeconds(1);
        // The leaf's "OutHolder" goes to the same X offset but 1.1 above HoleOut, so it sits 0.4
        // below Pip.
        Leaf.GetObject("OutHolder").transform.position = new Vector3(HoleOut.position.x - 0.2f, HoleOut.position.y + 1.1f);
        SoundManager.Instance.PlaySound("l07_leaf3");
        yield return Leaf.PlayAdditional("out1");
        Helpers.SetDepth(Pip.Instance.transform, 0.0f, true);
        Pip.Instance.isActive = true;

        // The "leaf" help is enabled and queued only if it has not been shown before.
        if (!HelpManager.Instance.GetHelpItem("leaf").AlreadyShown)
        {
            HelpManager.Instance.GetHelpItem("leaf").Disabled = false;
            HelpManager.Instance.WaitForHelp("leaf");
        }
        if(!SceneEventsManager.Instance.GetState("guardeat"))
            AchivementsManager.Instance.AddAchivement(AchivementsManager.AchivementTypes.MERCIFUL_INVADER);

        yield return StartCoroutine(CommonCutsceneEnd());
    }

    [ContextMenu("Test")]
    void Test()
    {
        Helpers.SetActiveObjects(ActivateObjTest, true);
        Pip.Instance.PlacePip(6.5f, 0.3f, Directions.RIGHT);
    }
    
    [ContextMenu("Add pearl")]
    void AddPearl()
    {
        InventoryController.Instance.Add(InventoryController.InventoryItem.ItemTypes.Pearl);
    }

    [ContextMenu("Test2")]
    void Test2()
    {
        // Casts 100 units straight down from Pip against Mask and logs the surface normal and its
        // signed angle from up. For a normal (0.5, 0.866) the angle is 30 and the sign is -1, so
        // -30 is logged.
        RaycastHit2D hit = Physics2D.Raycast(Pip.Instance.transform.position, -Vector2.up, 100, Mask);
        Debug.Log("normal::" + hit.normal);
        var sign = -Mathf.Sign(hit.normal.x);
        float angle = sign * Vector2.Angle(hit.normal, Vector2.up);
        Debug.Log("angle::" + angle);
    }

    /// <summary>
    /// Returns the signed angle in degrees from v1 to v2 around axis n. Atan2 takes the triple
    /// product as its sine term and the dot product as its cosine term. For v1 = X, v2 = Y and n =
    /// Z, the result is atan2(1, 0), which is 90.
    /// </summary>
    public static float AngleSigned(Vector3 v1, Vector3 v2, Vector3 n)
    {
        return Mathf.Atan2(Vector3.Dot(n, Vector3.Cross(v1, v2)), Vector3.Dot(v1, v2)) * Mathf.Rad2Deg;
    }
}
