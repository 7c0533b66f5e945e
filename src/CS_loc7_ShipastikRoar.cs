/*
 * Runs the roar scene. After the shared cutscene start, it changes which click bubbles are
 * offered, then plays Pip's roar and Shipastik's roar together with the plant's "shield" animation
 * and sets the "shield" scene state. It waits for Shipastik's roar to finish, puts Shipastik into
 * its second idle, ends the cutscene and saves.
 */
using UnityEngine;
using System.Collections;

public class CS_loc7_ShipastikRoar : CutsceneBase
{
    [SerializeField, Header("Local elements")]
    public MultiObjectAnimation Shipastik;
    public MultiObjectAnimation EyesPlant;
    public ClickBubble SecondSpeakClickBubble;
    public ClickBubble RoarClickBubble;
    public ClickBubble EatClickBubble;
    public ClickBubble PlantSeedCB;
    public ClickBubble QuestSeedCB;

    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene()
    {
        yield return StartCoroutine(CommonCutsceneBegin());
        // Speaking and roaring are switched off and eating is switched on, so eating becomes the
        // next interaction.
        SecondSpeakClickBubble.Enabled = false;
        RoarClickBubble.Enabled = false;
        EatClickBubble.Enabled = true;

        // If a seed is in the inventory, the planting bubble opens and the seed-quest bubble
        // closes. Without a seed, only the quest bubble is enabled, and PlantSeedCB is left as it
        // was.
        if(InventoryController.Instance.HasItem(InventoryController.InventoryItem.ItemTypes.Seed))
        {
            PlantSeedCB.Enabled = true;
            QuestSeedCB.Enabled = false;
        }
        else
            QuestSeedCB.Enabled = true;

        Pip.Instance.PlayAnimation("Roar", Directions.RIGHT);
        Shipastik.Play("ShipastikRoar");
        
        SoundManager.Instance.RemoveChannel("eyes");
        SoundManager.Instance.PlaySound("l07_fr8");

        EyesPlant.Play("shield");
        SceneEventsManager.Instance.SetState("shield", true);

        SoundManager.Instance.PlaySoundWithDelay("scream1", 0.2f);
        SoundManager.Instance.PlaySoundWithDelay("pip_roar2", 0.25f);

        // The 0.4 s wait puts "frr" after both delayed sounds, which start at 0.2 s and 0.25 s.
        yield return new WaitForSeconds(0.4f);
        SoundManager.Instance.PlaySound("frr");
        yield return StartCoroutine(Shipastik.WaitForAnimationCompleted());
        Shipastik.Play("ShipastikIdle2");

        yield return StartCoroutine(CommonCutsceneEnd());
        // The save runs only after CommonCutsceneEnd has completed.
        SaveManager.Instance.Save();
    }
}
