/*
 * Shows a Unity Animator hint by activating the Anim object and playing its "FingerHelp" state,
 * and hides it by deactivating that object; the callback and pivot are ignored.
 */
using UnityEngine;

public class HelpUIanim : MonoBehaviour, IHelpObject {

    public GameObject Anim;
    public Transform WorldTarget;
    public RectTransform UITarget;
    public bool CutsceneShow;
    public bool ActiveCutsceneShow;
    private Animator _anim;


    public bool CanShowInCutscene
    {
        get { return CutsceneShow; }
    }

    public bool CanShowInActCutscene
    {
        get { return ActiveCutsceneShow; }
    }

    void Start()
    {
        // The Animator is cached in Start, so a Show before Start would play on an unset field.
        _anim = Anim.GetComponent<Animator>();
    }

	public void Show(System.Action onComplete,Vector3 pivot) {
        Anim.SetActive(true);
        _anim.Play("FingerHelp");
    }

    public void Hide()
    {
        Anim.SetActive(false);
    }

    /// <summary>
    /// Lets Show be triggered from the component's context menu.
    /// </summary>
    [ContextMenu("Test")]
    void Test()
    {
        Show(null,new Vector3());
    }
}
