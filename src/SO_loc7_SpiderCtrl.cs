/*
 * Chooses the spider's behaviour from saved states once loading ends. After the earthquake it runs
 * an angry loop. Once "gam5" is set it holds a fixed idle. Otherwise a loop waits 5–7 seconds and
 * plays one of two throw animations in turn, each followed by its sound. The angry loop checks
 * Pip's position ten times a second and attacks when Pip is low and near x = 12. Angry can also be
 * called from outside to start that loop.
 */
using System.Collections;
using UnityEngine;

public class SO_loc7_SpiderCtrl : MonoBehaviour
{
    public MultiObjectAnimation Spider;
    public CircleArea SpiderSfxArea;

    private IEnumerator Start()
    {
        yield return Globals.Instance.WaitForLoad();
        if (SceneEventsManager.Instance.GetState("earthquake"))
        {
            Angry();
        }
        else if (SceneEventsManager.Instance.GetState("gam5"))
        {
            Spider.Play("idle3");
        }
        else
            StartCoroutine(SpiderUpdate());
        SoundManager.Instance.AddChannel("spider", SoundManager.MixerGroups.Sfx);
        SoundManager.Instance.AddChannel("throw", SoundManager.MixerGroups.Sfx);
    }

    private IEnumerator SpiderUpdate()
    {
        Spider.Play("idle1");
        SoundManager.Instance.PlaySound2D("spider", "l07_gam5.1", SpiderSfxArea, true, 1f);

        while (true)
        {
            var delay = Random.Range(5f, 7f);
            yield return new WaitForSeconds(delay);

            // Outside Game mode the wait repeats with no throw, so the spider pauses during
            // other modes.
            if (Globals.Instance.GameMode != Globals.GameModes.Game)
                continue;

            // Setting "gam5" during play ends the loop, leaving whichever idle was last started.
            if (SceneEventsManager.Instance.GetState("gam5"))
                yield break;

            // The current animation picks the throw: idle1 leads to throw1 and then idle2,
            // anything else leads to throw2 and then idle1, so throws alternate. Each sound plays
            // only after its throw finishes.
            if (Spider.GetActiveAnimation().name == "idle1")
            {
                yield return Spider.Play("throw1");
                SoundManager.Instance.PlaySound2D("throw", "l07_gam5.2-1", SpiderSfxArea, false, 1f);
                Spider.Play("idle2");
            }
            else
            {
                yield return Spider.Play("throw2");
                SoundManager.Instance.PlaySound2D("throw", "l07_gam5.2-2", SpiderSfxArea, false, 1f);
                Spider.Play("idle1");
            }
        }
    }

    private IEnumerator SpiderAngryUpdate()
    {
        Spider.Play("angryidle");
        while (true)
        {
            yield return new WaitForSeconds(0.1f);
            // The trigger zone is Pip below y -25 and passing Helpers.isNear against x 12 with
            // tolerance 1.
            if (Pip.Instance.transform.position.y < -25f)
            {
                if (Helpers.isNear(Pip.Instance.transform.position.x, 12f, 1f))
                {
                    SoundManager.Instance.PlaySound("l07_gam5.5", 1f);
                    yield return Spider.Play("ready");
                    yield return Spider.Play("attack");
                    Spider.Play("angryidle");
                    // The 3-second wait keeps the spider from attacking again right away while Pip
                    // stays in the zone.
                    yield return new WaitForSeconds(3f);
                }
            }
        }
    }

    public void Angry()
    {
        StartCoroutine(SpiderAngryUpdate());
    }

    [ContextMenu("Add bugeyes")]
    private void Test()
    {
            // Adds five bugeyes, passing true on each call.
            InventoryController.Instance.Add(InventoryController.InventoryItem.ItemTypes.Bugeye,true);
            InventoryController.Instance.Add(InventoryController.InventoryItem.ItemTypes.Bugeye,true);
            InventoryController.Instance.Add(InventoryController.InventoryItem.ItemTypes.Bugeye,true);
            InventoryController.Instance.Add(InventoryController.InventoryItem.ItemTypes.Bugeye,true);
            InventoryController.Instance.Add(InventoryController.InventoryItem.ItemTypes.Bugeye,true);
    }
}
