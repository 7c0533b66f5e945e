/*
 * Plays the character eating the plant. The bubbles are switched first, and the rollers bubble
 * replaces the hand bubble when Rollers are in the inventory. Control is taken away while
 * ShipastikPipEat runs with a schedule of delayed sounds. At the animation trigger, a soul sprite
 * is tweened upward and hidden at the end. After the animation, the plant is added to the
 * inventory, SpikesCount becomes 1 and the character is placed at PlayPosition. The "soul" and
 * "inv" marks keep the cutscene open until both the tween and the inventory add have completed.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class CS_ShipastikEat : CutsceneBase
{
    [Header("Local elements")]
    public MultiObjectAnimation Shipastik;
    public ClickBubble EatClickBubble;
    public ClickBubble SpeakThirdClickBubble;

    public ClickBubble ToPlantClickBubble;
    public ClickBubble HandFromSceneClickBubble;
    public ClickBubble HandUseRollersClickBubble;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin(6f, -1, DG.Tweening.Ease.InOutQuad, 1.91f, 1.5f, null, true));

        EatClickBubble.Enabled = false;
        SpeakThirdClickBubble.Enabled = false;
        // Only when the inventory holds Rollers; otherwise both bubbles keep their current state.
        if (InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.Rollers))
        {
            HandUseRollersClickBubble.Enabled = true;
            HandFromSceneClickBubble.Enabled = false;
        }

        Pip.Instance.isActive = false;
        

        Shipastik.Play("ShipastikPipEat");

        SoundManager.Instance.PlaySoundWithDelay("eating", 0.95f);

        // All delays count from this frame, the start of ShipastikPipEat, and two sounds share the
        // 11.2 s slot.
        SoundManager.Instance.PlaySoundWithDelay("rustling1", 6.4f);
        SoundManager.Instance.PlaySoundWithDelay("221683__timbre__another-magic-wand-spell-tinkle", 7.55f);
        SoundManager.Instance.PlaySoundWithDelay("16973__pitx__cuerdadegomadeglobo-a", 9.6f);
        SoundManager.Instance.PlaySoundWithDelay("wood-creak", 10.2f);
        SoundManager.Instance.PlaySoundWithDelay("16974__pitx__cuerdadegomadeglobo-db", 11.2f);
        SoundManager.Instance.PlaySoundWithDelay("swishupmedium", 11.2f);

        yield return StartCoroutine(Shipastik.WaitForAnimationTrigger());

        // The soul sprite belongs to the Shipastik animation object and is moved to a fixed local
        // start before its tween.
        var soul = Shipastik.GetSprite("ShipastikSoul").gameObject;
        soul.SetActive(true);
        soul.transform.localPosition = new Vector3(6.747275f, -0.1398805f, -10);
        AddMark("soul");
        // The sprite moves over 2.25 s from (6.75, -0.14) to (7, 14) at z -10, and OnComplete
        // hides it and clears the "soul" mark.
        soul.transform.DOLocalMove(new Vector3(7f, 14f, -10), 2.25f).OnComplete(()=>
        {
            soul.SetActive(false);
            RemoveMark("soul");
        });

        yield return StartCoroutine(Shipastik.WaitForAnimationCompleted());

        // The inventory is enabled before the add, and the add's callback clears the "inv" mark.
        InventoryController.Instance.Enabled = true;

        AddMark("inv");
        InventoryController.Instance.Add(InventoryController.InventoryItem.ItemTypes.Shipastik, true, () =>
        {
            RemoveMark("inv");
        });
        Pip.Instance.SpikesCount = 1;
        // The current local y is kept and only x moves to PlayPosition.
        Pip.Instance.PlacePip(PlayPosition, Pip.Instance.transform.localPosition.y);

        Pip.Instance.isActive = true;
        // The cutscene pauses 0.05 s after control returns, and then the plant object is disabled.
        yield return new WaitForSeconds(0.05f);
                
        Shipastik.Disable();

        yield return StartCoroutine(WaitForAllMarks());

        yield return StartCoroutine(CommonCutsceneEnd());

        yield return new WaitForEndOfFrame();
        SaveManager.Instance.Save();
    }
}
