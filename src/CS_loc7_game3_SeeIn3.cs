/*
 * A later look into the game-3 object that either yields a pearl or comes out empty. A non-active
 * Pip first goes through SeeOut, whose completion calls MoveToPlay. Otherwise Pip walks to his
 * play position, "vantus3" is hidden, and a sound is chosen by whether the fly shows "idle4".
 * After "in" plays, the same test decides between taking the fly and the pearl, or the empty
 * "tree" and "outempty" sequence. Pip is then turned right and the camera returns to him.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

public class CS_loc7_game3_SeeIn3 : CutsceneBase
{
    [SerializeField, Header("Local elements")]
    public MultiObjectAnimation Gam3;
    public MultiObjectAnimation See;
    public MultiObjectAnimation Fly;
    public CS_loc7_game3_SeeOut SeeOut;
    public ClickBubble[] Gam3Vantus;

    [ContextMenu("Play")]
    public override void Play()
    {
        StartCoroutine(Cutscene());
    }

    private IEnumerator Cutscene()
    {
        StartCoroutine(CommonCutsceneBegin((string)null));
        // Pans to (41.5, -24) at zoom 0.8 over 5 s. The one-second wait comes before Pip's state
        // is checked.
        Tweener camTween = FollowingCamera.Instance.MoveTo(41.5f, -24f, 0.8f, 5f, Ease.InOutQuad, false);

        yield return new WaitForSeconds(1f);

        if (!Pip.Instance.isActive)
        {
            SeeOut.OnComplete = delegate
            {
                MoveToPlay();
            };
            SeeOut.Play();
        }
        else
        {
            yield return MovePip(PlayPosition, PlayDirection);

            Pip.Instance.isActive = false;
            Gam3.ActivateSprite("vantus3", false);

            //Если уже взяли жука
            if (Fly.GetActiveAnimation().name == "idle4")
            {
                SoundManager.Instance.PlaySound("l07_gam3.3");
            }
            else
            {
                SoundManager.Instance.PlaySound("l07_gam3.2");
            }

            Gam3.ActivateAdditional("face", false);
            Gam3.PlayAdditional("faceuse", delegate
            {
                Gam3.PlayAdditional("face", null, false);
            });
            yield return Gam3.PlayAdditional("in", null, false);

            // "idle4" is tested again after "in" has played. The sound above used the same test.
            if (Fly.GetActiveAnimation().name == "idle4")
            {
                // With the fly taken, the fly is disabled and "outpearl" plays. The Pearl item is
                // added, "gam3" is set, and every bubble in Gam3Vantus is switched off.
                yield return Fly.Play("getfly");
                Fly.Disable(true, true, true);
                Gam3.ActivateAdditional("in", false);
                yield return Gam3.PlayAdditional("outpearl");
                InventoryController.Instance.Add(InventoryController.InventoryItem.ItemTypes.Pearl, true);
                SceneEventsManager.Instance.SetState("gam3", true);
                foreach (ClickBubble g in Gam3Vantus)
                {
                    g.Enabled = false;
                }
            }
            else
            {
                yield return Gam3.PlayAdditional("tree");
                Gam3.ActivateAdditional("in", false);
                yield return Gam3.PlayAdditional("outempty");
            }

            // "vantus3" is shown again on both outcomes.
            Gam3.ActivateSprite("vantus3", true);

            // ApplyDirection makes the new facing take effect.
            Pip.Instance.Direction = Directions.RIGHT;
            Pip.Instance.ApplyDirection();

            Pip.Instance.isActive = true;

            camTween.Kill();
            yield return new WaitForSeconds(1);
            yield return StartCoroutine(CommonCutsceneEnd());
            // After the cutscene ends, the camera tweens back to Pip.
            FollowingCamera.Instance.MoveToPip(0, 1, 1.2f, 1f, Ease.InOutQuad, true);
        }
    }
}
