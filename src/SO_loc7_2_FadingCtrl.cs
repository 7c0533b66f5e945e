/*
 * After global loading finishes, subscribes to the astral-close event so each close tints the
 * world a fixed greenish colour, and unsubscribes when disabled.
 */
using System.Collections;
using UnityEngine;

public class SO_loc7_2_FadingCtrl : MonoBehaviour
{
    IEnumerator Start()
    {
        yield return Globals.Instance.WaitForLoad();

        AstralController.OnAstralClose += AstralClose;
    }

    void OnDisable()
    {
        AstralController.OnAstralClose -= AstralClose;
    }

    [ContextMenu("Set world color")]
    void AstralClose()
    {
        AstralController.Instance.SetWorldColor(new Color(0.5f, 0.8275f, 0.4784f, 0.9f));
        Debug.Log("LOCAL= set world color");
    }
}
