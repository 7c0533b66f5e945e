/*
 * Gives a timed chance to catch an eye once the player character comes near one spot. After the
 * scene loads, a coroutine polls once per second and reveals the eye with its pickup bubble for
 * six seconds. If the bubble is still enabled after that, the eye is hidden and the reveal can
 * repeat; otherwise the final animation plays and "bugeye5" is recorded, so Start disables the
 * creature on later loads. Polling also stops once five Bugeye items are held.
 */
using System.Collections;
using UnityEngine;

public class BugEye5Ctrl : MonoBehaviour
{
    public MultiObjectAnimation Bugeye5;
    public ClickBubble Bugeye5TakeEye;
    private bool _process = false;
    
    private IEnumerator Start()
    {
        yield return Globals.Instance.WaitForLoad();

        if (SceneEventsManager.Instance.GetState("bugeye5") == false)
            StartCoroutine(UpdateBugeye5());
        else
            Bugeye5.Disable(true, true, true);

    }

    private IEnumerator UpdateBugeye5()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);

            // The check uses exactly five Bugeye items; at that count the bubble is disabled and
            // the coroutine ends for good.
            if (InventoryController.Instance.ItemsCount(InventoryController.InventoryItem.ItemTypes.Bugeye) == 5)
            {
                Bugeye5TakeEye.Enabled = false;
                yield break;
            }
            
            // _process stops a new reveal from starting until the hide animation's callback clears
            // it.
            if (_process == false && Helpers.isNear(Pip.Instance.transform.position.x, 18.5f, 10))
            {
                _process = true;
                SoundManager.Instance.PlaySound("l07_be5.1", 1f);
                Bugeye5.Play("step1", () =>
                    {
                        Bugeye5.ActivateSprite("eye5", true);
                        Bugeye5TakeEye.Enabled = true;
                    });
                // The six seconds count from the start of the reveal animation, not from its end,
                // so the bubble is open for less time than that.
                yield return new WaitForSeconds(6f);
                // A bubble that is still enabled means the eye was not taken, so it is hidden and
                // the next poll can try again.
                if (Bugeye5TakeEye.Enabled)
                {
                    Bugeye5TakeEye.Enabled = false;
                    Bugeye5.Disable(true, true, true);
                    SoundManager.Instance.PlaySound("l07_be5.2", 1f);
                    Bugeye5.Play("step2", () =>
                        {
                            Bugeye5.Disable(true, true, true);
                            _process = false;
                        });
                }
                else
                {
                    // The bubble was disabled in the meantime, so the creature plays its last
                    // animation and the state is saved.
                    Bugeye5.Play("step3", () => Bugeye5.Disable(true, false, false));
                    SceneEventsManager.Instance.SetState("bugeye5", true);
                    yield break;
                }
            }
        }
    }
}
