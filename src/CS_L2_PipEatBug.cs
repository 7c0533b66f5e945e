/*
 * Plays the "PipEatBug" animation at the totem with its sounds, then slides the bug sprite back
 * into place and returns control to Pip facing left. The game saves one frame after the cutscene
 * ends.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CS_L2_PipEatBug : CutsceneBase
{
  [Header("Local elements")]
  public MultiObjectAnimation Totem;

  public ClickBubble TryEatBugClickBubble;
  public ClickBubble UseBugClickBubble;

  public override void Play()
  {
    StartCoroutine(Cutscene());
  }

  IEnumerator Cutscene()
  {
    // The bubbles are swapped before the camera starts moving, so "TryEat" can no longer be
    // clicked from the start of the cutscene.
    UseBugClickBubble.Enabled = true;
    TryEatBugClickBubble.Enabled = false;

    yield return StartCoroutine(
      CommonCutsceneBegin(7.15f, -2.85f, Ease.InOutQuad, 2f, 1f));

    Pip.Instance.isActive = false;

    Totem.ActivateSprite("BugForEat", false);

    AddMark("eat");
    Totem.PlayAdditional("PipEatBug", () => RemoveMark("eat"), false);

    SoundManager.Instance.PlaySound("266592__socializedartist45__bug-flying-around", 1f);

    SoundManager.Instance.PlaySoundWithDelay("tongue", 0.3f);
    SoundManager.Instance.PlaySoundWithDelay("204606__pikachu09__gasping", 0.8f);
    SoundManager.Instance.PlaySoundWithDelay("pou", 1f);
    SoundManager.Instance.PlaySoundWithDelay("swish5", 1f);
    SoundManager.Instance.PlaySoundWithDelay("swish1", 2.3f);

    yield return StartCoroutine(WaitForMark("eat"));

    // Turns the bug sprite back on and slides it to a fixed local point over 0.5 seconds, without
    // waiting for the slide to finish.
    Totem.ActivateSprite("Bug", true).transform.DOLocalMove(new Vector3(4.179767f, -4.543896f, -1.85f), 0.5f);
    Pip.Instance.isActive = true;
    Pip.Instance.Direction = Directions.LEFT;
    Pip.Instance.ApplyDirection();

    Totem.ActivateAdditional("PipEatBug", false);

    yield return StartCoroutine(CommonCutsceneEnd());

    // Waits one frame after the cutscene ends before saving.
    yield return new WaitForEndOfFrame();

    SaveManager.Instance.Save(0, true);
  }
}
