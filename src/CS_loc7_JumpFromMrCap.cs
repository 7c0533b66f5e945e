/*
 * Swaps DisableObjects for ActivateObjects and plays MrCap's "slidedown". Its delegate freezes Pip
 * and pans the camera. Pip is then placed tilted at a fixed point with physics re-enabled. After
 * 2.5 s the cutscene ends and the game is saved.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CS_loc7_JumpFromMrCap : CutsceneBase {
    #region Local elements
    [Header("Local elements")]
    public MultiObjectAnimation MrCap;
    public GameObject[] DisableObjects;
    public GameObject[] ActivateObjects;
    #endregion


    public override void Play(){
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene(){
        yield return StartCoroutine(CommonCutsceneBegin());

        Helpers.SetActiveObjects(DisableObjects, false);
        Helpers.SetActiveObjects(ActivateObjects, true);

        yield return new WaitForSeconds(0.5f);
        yield return MrCap.PlayAdditional("slidedown", null, true, 
        delegate{
            Pip.Instance.isActive = false;
            FollowingCamera.Instance.MoveTo(13.5f, -25, 1, 1, Ease.InOutQuad);
        });       

        Pip.Instance.transform.rotation = Quaternion.Euler(0, 0, -8.34f);

        Pip.Instance.PlacePip(20.15f, -29.725f, Directions.LEFT);
        // Kinematic off hands Pip back to physics after placement.
        Pip.Instance.Rig.isKinematic = false;
        Pip.Instance.isActive = true;

        yield return new WaitForSeconds(2.5f);

        yield return StartCoroutine(CommonCutsceneEnd());
        
        SaveManager.Instance.Save();
    }

    /// <summary>
    /// Editor test that recreates the kinematic, tilted pose PipJumpGusya leaves Pip in, then
    /// starts the cutscene three seconds later.
    /// </summary>
    [ContextMenu("Play")]
    private void TestPlay(){
        Pip.Instance.PlacePip(16.214f, -16f, Directions.LEFT);
        Pip.Instance.transform.rotation = Quaternion.Euler(0, 0, -46.7f);

        Pip.Instance.Rig.isKinematic = true;

        Delay.Instance.InvokeWithDelay(delegate { StartCoroutine(Cutscene()); }, 3);
    }
}
