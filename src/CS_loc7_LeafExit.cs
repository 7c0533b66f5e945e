/*
 * Sends Pip out through the leaf hole at HoleIn and into the next area. Pip is backed off if too
 * close, then walked toward the hole until within 2 units. A random leaf "in" animation carries
 * Pip while the camera pans. Then object sets and bubbles are swapped, and Pip is placed,
 * constrained and walked to x = 9 before the cutscene ends.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CS_loc7_LeafExit : CutsceneBase {
    #region Local elements
    [Header("Local elements")]
    public MultiObjectAnimation Leaf;
    public Transform HoleIn;
    public GameObject[] DisableObjects;
    public GameObject[] ActivateObjects;
    public ClickBubble[] EnableBubbles;
    public ClickBubble[] DisableBubbles;
    public SO_loc7_Misc Misc;
    #endregion


    public override void Play(){
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene(){
        yield return StartCoroutine(CommonCutsceneBegin(HoleIn.position.x, HoleIn.position.y));

        HelpManager.Instance.DisableHelp("leaf");
        
        // Heads toward the hole: a Pip right of HoleIn walks LEFT.
        Directions dir = Pip.Instance.transform.position.x > HoleIn.position.x ? Directions.LEFT : Directions.RIGHT;

        // Если попытались уползти слишком рано...
        if (Vector2.Distance(Pip.Instance.transform.position.GetXY(), HoleIn.position.GetXY()) < 1.9f){
            // Moves 2 units back on Pip's side. For example, heading RIGHT from x = 5 to a hole at
            // 6 moves Pip to x = 3, so the approach starts outside the stop distance.
            float x = dir == Directions.RIGHT ? Pip.Instance.transform.position.x - 2 : Pip.Instance.transform.position.x + 2;
            yield return MovePip(x, dir);            
        }

        // Ухъязвляем прочь...
        yield return StartCoroutine(MovePipUntil(dir, delegate { return Vector2.Distance(Pip.Instance.transform.position.GetXY(), HoleIn.position.GetXY()) < 2f; } ));

        yield return new WaitForSeconds(0.5f);

        Pip.Instance.isActive = false;
        Transform inHolder = Leaf.GetObject("InHolder").transform;
        inHolder.position = new Vector3(Pip.Instance.transform.position.x, Pip.Instance.transform.position.y, inHolder.position.z);
        inHolder.rotation = Pip.Instance.transform.rotation;

        // Integer Random.Range excludes 2, so this picks "in1" or "in2"; the flip is copied so the
        // leaf faces like Pip.
        string inAnim = "in" + (Random.Range(0, 2) + 1);
        Leaf.GetAdditional(inAnim).Sprite.FlipX = Pip.Instance.SpriteAnimator.Sprite.FlipX;
        yield return Leaf.PlayAdditional(inAnim);

        // Телепортируемся!
        FollowingCamera.Instance.MoveTo(11.15f, -0.42f, 1.6f, 1.5f, Ease.InOutQuad);
        yield return new WaitForSeconds(1.5f);

        // Activate next location
        Helpers.SetActiveObjects(DisableObjects, false);
        Helpers.SetActiveObjects(ActivateObjects, true);
        foreach (ClickBubble item in EnableBubbles) item.Enabled = true;
        foreach (ClickBubble item in DisableBubbles) item.Enabled = false;                

        Pip.Instance.PlacePip(12.86f, -0.58f, Directions.LEFT);   
        Pip.Instance.Rig.constraints = RigidbodyConstraints2D.FreezePositionX;
        Pip.Instance.GetComponent<PolygonCollider2D>().enabled = true;
        Pip.Instance.isActive = true;
        Pip.Instance.isWaitForAction = false;
        // Depth is raised only for the walk to x = 9 and reset to 0 afterwards; the constraint and
        // collider set above remain.
        Helpers.SetDepth(Pip.Instance.transform, 13.85f, true);
        yield return StartCoroutine(MovePip(9, Directions.LEFT));   
        Helpers.SetDepth(Pip.Instance.transform, 0f, true);

        /// Конец
        yield return StartCoroutine(CommonCutsceneEnd());
    }
}
