/*
 * Runs assorted ambience and small interactive pieces of the location: spinning decorations, a
 * drinking character with sounds, a waterfall loop, hive pieces that slide open, two wandering
 * fliers, a camera shake and bubble toggles driven by scene flags. Start waits for load, launches
 * the endless rotation and character coroutines, and starts the shake only if the earthquake flag
 * is already set. The public methods act independently of each other, and several of the
 * coroutines loop forever.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class SO_loc7_Misc : MonoBehaviour
{
    [Header("Hive")]
    public Transform[] MidHive;
    public Transform[] TopHive;

    public GameObject Fun27CA;
    public MultiObjectAnimation Fun27;

    [Header("Hole_15")]
    public ClickBubble Hole15ClickBubble;

    [Header("Fun21")]
    public Transform[] Fun21;
    public Vector2 Speed;

    [Header("MrCap")]
    public MultiObjectAnimation MrCap;
    public CircleArea MrCapIdleSfxArea;
    public CircleArea MrCapLoopSfxArea;

    [Header("CamShake")]
    public Vector2 Power;
    public float Freq;

    [Header("Fun9")]
    public Transform Fly;
    public tk2dSprite FlySprite;
    public Rect Borders;

    [Header("Fun21")]
    public Transform Obj1;
    [Header("Fun21")]
    public Transform Obj2;

    [Header("Waterfall")]
    public CircleArea WaterfallSfxArea;

    [Header("Bugeyes limit")]
    public GameObject[] BugeyesClickAreas;

    [Header("Underleaf")]
    public ClickBubble EnterUnderleafCB;
    public GameObject UnderleafTapZone;

    [Header("CheckSeed")]
    public ClickBubble PlantSeedCB;
    public ClickBubble QuestSeedCB;

    [Header("Fun27")]
    public Transform Fun27t;
    public Rect Fun27Borders;
    public tk2dSprite Fun27Sprite;

    private IEnumerator Start()
    {
        yield return Globals.Instance.WaitForLoad();
        StartCoroutine(Fun21update());
        StartCoroutine(MrCapUpdate());

        SoundManager.Instance.AddChannel("waterfall", SoundManager.MixerGroups.Sfx);
        SoundManager.Instance.PlaySound2D("waterfall", "WFallSmaller", WaterfallSfxArea, true, 1);
        if (SceneEventsManager.Instance.GetState("earthquake"))
        {
            ShakeCam();
        }
    }

    public void OpenMidHive()
    {
        // If the first piece is already within 0.05 of local x = 0, the hive counts as open and
        // the call does nothing.
        if (Mathf.Abs(MidHive[0].localPosition.x) < 0.05f)
        {
            return;
        }
        SoundManager.Instance.PlaySound("uley1", 1);
        for (int i = 0; i < MidHive.Length; i++)
        {
            Sequence s;
            s = DOTween.Sequence();
            // Each piece shakes, eases to local (0, 0, -0.05) over 0.5 s, then shakes again. The
            // sequences of all pieces run in parallel.
            s.Append(MidHive[i].DOShakePosition(0.25f, 0.05f));
            s.Append(MidHive[i].DOLocalMove(new Vector3(0, 0, -0.05f), 0.5f).SetEase(Ease.InOutQuad));
            s.Append(MidHive[i].DOShakePosition(0.5f, 0.05f));
            s.Play();
        }
    }

    public void OpenTopHive()
    {
        if (Mathf.Abs(TopHive[0].localPosition.x) < 0.05f)
        {
            return;
        }
        SoundManager.Instance.PlaySound("uley2", 1);
        for (int i = 0; i < TopHive.Length; i++)
        {
            Sequence s;
            s = DOTween.Sequence();
            s.Append(TopHive[i].DOShakePosition(0.25f, 0.05f));
            s.Append(TopHive[i].DOLocalMove(new Vector3(0, 0, -0.5f), 0.5f).SetEase(Ease.InOutQuad));
            s.Append(TopHive[i].DOShakePosition(0.5f, 0.05f));
            // The completion callback fires once per piece. The activeSelf check lets only the
            // first one show Fun27 and start tap1 followed by loop1.
            s.Play().OnComplete(() =>
            {
                if (!Fun27CA.activeSelf)
                {
                    Fun27CA.SetActive(true);
                    Fun27.PlayAdditional("tap1", delegate
                    {
                        Fun27.PlayAdditional("loop1");
                    }, true);
                }
            });
        }
    }

    public void EnableHole15()
    {
        Debug.Log("Check hole 15");
        // Hole 15 is only ever enabled here and is never disabled.
        if (SceneEventsManager.Instance.GetState("gusyadown"))
        {
            Debug.Log("Enable hole 15");
            Hole15ClickBubble.Enabled = true;
        }
    }

    private IEnumerator Fun21update()
    {
        // Each transform gets one fixed random speed between Speed.x and Speed.y degrees per
        // second, with a sign from Helpers.RandPosOrNeg. For example, Speed (10, 30) could give
        // -17.
        var speeds = new float[Fun21.Length];
        for (int i = 0; i < speeds.Length; i++)
        {
            speeds[i] = Random.Range(Speed.x, Speed.y) * Helpers.RandPosOrNeg();
        }
        while (true)
        {
            yield return new WaitForEndOfFrame();
            for (int i = 0; i < Fun21.Length; i++)
            {
                Fun21[i].Rotate(0, 0, Time.deltaTime * speeds[i]);
            }
        }
    }

    private IEnumerator MrCapUpdate()
    {
        SoundManager.Instance.AddChannel("mrcap", SoundManager.MixerGroups.Sfx);
        if (SceneEventsManager.Instance.GetState("earthquake"))
        {
            // After the earthquake with savecap set, only a looping sound plays. Without savecap,
            // the loop animation plays and a callback passed to Play plays a one-shot sound. In
            // both cases the coroutine ends here.
            if (SceneEventsManager.Instance.GetState("savecap"))
            {
                SoundManager.Instance.PlaySound2D("mrcap", "l08d_sound_64", MrCapLoopSfxArea, true, 1);
            }
            else
            {
                MrCap.Play("loop", null, delegate
                {
                    SoundManager.Instance.PlaySound2D("mrcap", "l07_mrcap3", MrCapLoopSfxArea, false, 1);
                });
            }
        }
        else
        {
            MrCap.Play("idle");
            while (true)
            {
                // Every 5 to 8 s the drink animation plays with a sound, then idle resumes. Once
                // the earthquake flag is set, the loop keeps waiting but no longer drinks.
                yield return new WaitForSeconds(Random.Range(5f, 8f));
                if (!SceneEventsManager.Instance.GetState("earthquake"))
                {
                    SoundManager.Instance.PlaySound2D("mrcap", "l07_mrcap1", MrCapIdleSfxArea, false, 1);
                    yield return MrCap.Play("drink");
                    MrCap.Play("idle");
                }
            }
        }
    }

    public void ShakeCam()
    {
        StartCoroutine(ShakeCamProcess());
    }

    private IEnumerator ShakeCamProcess()
    {
        var shakeX = Random.Range(-Power.x, Power.x);
        var shakeY = Random.Range(-Power.y, Power.y);
        while (true)
        {
            // Each step adds a fresh random offset within plus or minus Power to the current
            // camera position rather than to a fixed base. It pins z at -500, waits Freq seconds,
            // and repeats forever.
            shakeX = Random.Range(-Power.x, Power.x);
            shakeY = Random.Range(-Power.y, Power.y);
            FollowingCamera.Instance.transform.position = new Vector3(FollowingCamera.Instance.transform.position.x + shakeX, FollowingCamera.Instance.transform.position.y + shakeY, -500);
            yield return new WaitForSeconds(Freq);
        }
    }

    public void Fun9()
    {
        StartCoroutine(Fun9FlyUpdate());
    }

    private IEnumerator Fun9FlyUpdate()
    {
        // The fly starts heading left. Translate scales x by 4 and y by 2 per second, so the
        // sideways speed is 1 to 4 units per second and the vertical speed is 0.1 to 0.8.
        var flyDir = new Vector2(-Random.Range(0.25f, 1f), Random.Range(0.05f, 0.4f));
        while (true)
        {
            yield return new WaitForEndOfFrame();

            Fly.Translate(flyDir.x * Time.deltaTime * 4, flyDir.y * Time.deltaTime * 2f, 0f);

            // Passing the left border flips the sprite and picks a new rightward speed. Passing
            // the right border unflips it and sends it left again.
            if (Fly.position.x < Borders.x)
            {
                FlySprite.FlipX = true;
                flyDir = new Vector2(Random.Range(0.25f, 1f), flyDir.y);
            }
            if (Fly.position.x > Borders.x + Borders.width)
            {
                FlySprite.FlipX = false;
                flyDir = new Vector2(-Random.Range(0.25f, 1f), flyDir.y);
            }
            if (Fly.position.y > Borders.y)
            {
                flyDir = new Vector2(flyDir.x, -Random.Range(0.05f, 0.4f));
            }
            if (Fly.position.y < Borders.y + Borders.height)
            {
                flyDir = new Vector2(flyDir.x, Random.Range(0.05f, 0.4f));
            }
        }
    }

    private void OnDrawGizmosSelected()
    {
        // Draws the Borders edges as long lines at z = -25 so the area can be tuned in the editor.
        Gizmos.DrawLine(new Vector3(Borders.x, -50, -25), new Vector3(Borders.x, 50, -25));
        Gizmos.DrawLine(new Vector3(Borders.x + Borders.width, -50, -25), new Vector3(Borders.x + Borders.width, 50, -25));

        Gizmos.DrawLine(new Vector3(-50, Borders.y, -25), new Vector3(50, Borders.y, -25));
        Gizmos.DrawLine(new Vector3(-50, Borders.y + Borders.height, -25), new Vector3(50, Borders.y + Borders.height, -25));
    }

    public void TapLeft()
    {
        SoundManager.Instance.PlayRndSound(new string[]{
                "l7.1b_i21.1",
                "l7.1b_i21.2",
                "l7.1b_i21.3",
                "l7.1b_i21.4"
            });
        // The target is the current world z angle plus 45 degrees, applied as a local rotation and
        // eased over 1 s.
        Obj1.DOLocalRotate(new Vector3(0, 0, Obj1.rotation.eulerAngles.z + 45), 1).SetEase(Ease.InOutCubic);
    }

    public void TapRight()
    {
        SoundManager.Instance.PlayRndSound(new string[]{
                "l7.1b_i21.1",
                "l7.1b_i21.2",
                "l7.1b_i21.3",
                "l7.1b_i21.4"
            });
        Obj2.DOLocalRotate(new Vector3(0, 0, Obj2.rotation.eulerAngles.z + 45), 1).SetEase(Ease.InOutCubic);
    }

    public void CheckBugeyes()
    {
        // The bugeye click areas are switched off only when exactly five bugeyes are held.
        if (InventoryController.Instance.ItemsCount(InventoryController.InventoryItem.ItemTypes.Bugeye) == 5)
        {
            Helpers.SetActiveObjects(BugeyesClickAreas, false);
        }
    }

    public void CheckUnderleaf()
    {
        // The tap zone and bubble follow the underleaf flag in both directions.
        if (SceneEventsManager.Instance.GetState("underleaf"))
        {
            UnderleafTapZone.SetActive(true);
            EnterUnderleafCB.Enabled = true;
        }
        else
        {
            UnderleafTapZone.SetActive(false);
            EnterUnderleafCB.Enabled = false;
        }
    }

    public void CheckSeed()
    {
        // After the earthquake, or while shield is unset, the seed bubbles stay as they are. Once
        // shield is set, the plant bubble replaces the quest bubble.
        if (SceneEventsManager.Instance.GetState("earthquake"))
        {
            return;
        }
        if (SceneEventsManager.Instance.GetState("shield"))
        {
            PlantSeedCB.Enabled = true;
            QuestSeedCB.Enabled = false;
        }
    }

    public void Fun27fly()
    {
        StartCoroutine(Fun27update());
    }

    private IEnumerator Fun27update()
    {
        Debug.Log("Fun27 start fly");
        // After 3 s, Fun27 wanders with the same speed ranges and border checks as the fly in
        // Fun9FlyUpdate.
        yield return new WaitForSeconds(3);

        var flyDir = new Vector2(-Random.Range(0.25f, 1f), Random.Range(0.05f, 0.4f));
        while (true)
        {
            yield return new WaitForEndOfFrame();

            Fun27t.Translate(flyDir.x * Time.deltaTime * 4, flyDir.y * Time.deltaTime * 2f, 0f);

            if (Fun27t.position.x < Borders.x)
            {
                Fun27Sprite.FlipX = true;
                flyDir = new Vector2(Random.Range(0.25f, 1f), flyDir.y);
            }
            if (Fun27t.position.x > Borders.x + Borders.width)
            {
                Fun27Sprite.FlipX = false;
                flyDir = new Vector2(-Random.Range(0.25f, 1f), flyDir.y);
            }
            if (Fun27t.position.y > Borders.y)
            {
                flyDir = new Vector2(flyDir.x, -Random.Range(0.05f, 0.4f));
            }
            if (Fun27t.position.y < Borders.y + Borders.height)
            {
                flyDir = new Vector2(flyDir.x, Random.Range(0.05f, 0.4f));
            }
        }
    }
}
