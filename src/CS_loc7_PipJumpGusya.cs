/*
 * Sends Pip through the leaf into the Gusya area. Pip is frozen and the leaf holder is aligned to
 * it. "in2" plays with a frame tween onto HoleIn, the camera pans down and Gusya plays "fall". Pip
 * is then placed kinematic and tilted at a fixed point, the object sets and bubbles are switched,
 * and the cutscene ends without saving.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CS_loc7_PipJumpGusya : CutsceneBase {
    #region Local elements
    [Header("Local elements")]
    public MultiObjectAnimation Gusya;
    public MultiObjectAnimation Leaf;
    public ClickBubble TakePearlClickBubble;
    public GameObject[] DeactivateObj, ActivateObj;
    public ClickBubble[] DisableBubbles;
    public Transform HoleIn;
    public SO_loc7_Misc Misc;
    #endregion

    [ContextMenu("Play")]
    public override void Play(){
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene(){
        yield return StartCoroutine(CommonCutsceneBegin(15.15f, -1.8f, Ease.InOutQuad, 1.6f, 1.5f));

        HelpManager.Instance.DisableHelp("leaf");

        Pip.Instance.isActive = false;
        Transform inHolder = Leaf.GetObject("InHolder").transform;
        inHolder.position = new Vector3(Pip.Instance.transform.position.x, Pip.Instance.transform.position.y, inHolder.position.z);
        inHolder.rotation = Pip.Instance.transform.rotation;
        Leaf.GetAdditional("in2").Sprite.FlipX = Pip.Instance.SpriteAnimator.Sprite.FlipX;

        // Гуся сейчас на стуле
        if (SceneEventsManager.Instance.GetState("gusyadown")){  
            SoundManager.Instance.PlaySound("l07_gusya2");          
            yield return Leaf.PlayAdditional("in2", null, true, null, 
            delegate(tk2dSpriteAnimationFrame frame){
                inHolder.DORotate(Vector3.zero, 0.15f);
                if (Pip.Instance.SpriteAnimator.Sprite.FlipX){
                    inHolder.DOMove(new Vector3(HoleIn.position.x + 1.25f, HoleIn.position.y + 1.4f, inHolder.position.z), 0.1f);
                }else{
                    inHolder.DOMove(new Vector3(HoleIn.position.x - 1.4f, HoleIn.position.y + 1.4f, inHolder.position.z), 0.1f);
                }
            });
            FollowingCamera.Instance.MoveTo(15.15f, -11.85f, 1.4f, 1.5f, Ease.InOutQuad);
            yield return new WaitForSeconds(2);

            yield return Gusya.PlayAdditional("fall");

            if (!SceneEventsManager.Instance.GetState("gam1")){
                TakePearlClickBubble.Enabled = true;
            }
        }else{
            SoundManager.Instance.PlaySound("l07_gusya2");          
            yield return Leaf.PlayAdditional("in2", null, true, null, 
            delegate(tk2dSpriteAnimationFrame frame){
                inHolder.DORotate(Vector3.zero, 0.15f);
                if (Pip.Instance.SpriteAnimator.Sprite.FlipX){
                    inHolder.DOMove(new Vector3(HoleIn.position.x + 1.25f, HoleIn.position.y + 1.4f, inHolder.position.z), 0.1f);
                }else{
                    inHolder.DOMove(new Vector3(HoleIn.position.x - 1.4f, HoleIn.position.y + 1.4f, inHolder.position.z), 0.1f);
                }
            });
            FollowingCamera.Instance.MoveTo(15.15f, -11.85f, 1.4f, 1.5f, Ease.InOutQuad);
            yield return new WaitForSeconds(2);
            yield return Gusya.PlayAdditional("fall");
        }

        // Kinematic, x-frozen and tilted at a fixed landing point; JumpFromMrCap later turns
        // kinematic off.
        Pip.Instance.Rig.isKinematic = true;
        Pip.Instance.Rig.constraints = RigidbodyConstraints2D.FreezePositionX;
        Pip.Instance.GetComponent<PolygonCollider2D>().enabled = true;
        Pip.Instance.PlacePip(16.214f, -16f, Directions.LEFT);
        Pip.Instance.transform.rotation = Quaternion.Euler(0, 0, -46.7f);
        Pip.Instance.isActive = true;

        Helpers.SetActiveObjects(DeactivateObj, false);
        Helpers.SetActiveObjects(ActivateObj, true);

        HelpManager.Instance.DisableHelp("leaf");

        // Bubbles are only disabled here; the pearl bubble above is the only one enabled.
        foreach (ClickBubble bubble in DisableBubbles)
            bubble.Enabled = false;
        
        yield return StartCoroutine(CommonCutsceneEnd());
    }
}
