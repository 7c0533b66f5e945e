using UnityEngine;

/// <summary>
/// Spikes and karma as the location scenes hold them. In every location: Pip's thirteen spikes
/// (hidden, each with its Show and Hide clips and the body's Idle) and the ray of a spike taken
/// away. In location7: the spiky plant Pip eats (its eat clip, at X 73; its bubble plays the
/// cutscene). In location4: the shaman at X 40 (his idles, masks and scratch; the bubbles he
/// offers), the elevator's Pip (shown by the elevator's cutscenes) with horns that follow the spikes, and the elevator's fun with its
/// rainbow. Blank art: clips with frame counts only. LocationScenes.Build calls it.
/// </summary>
public static class LocationKarma
{
    /// <summary>The shaman's bubbles, by the names ShamanController offers.</summary>
    public static readonly string[] ShamanBubbles =
    {
        "CB_SpeakFirstGood", "CB_GiveHand", "CB_SpeakSecondGood", "CB_SpeakAngry", "CB_SpeakAngry2",
        "CB_SpeakAngry2Kill", "CB_KillShaman", "CB_KillShaman2"
    };

    public static void Add(string name)
    {
        Pip pip = Object.FindObjectOfType<Pip>();
        pip.SpikesHandler = SceneData.Child(pip.gameObject, "Spikes");
        pip.Spikes = new tk2dSpriteAnimator[13];
        for (int i = 0; i < pip.Spikes.Length; i++)
        {
            pip.Spikes[i] = Animator(pip.SpikesHandler, "Spike" + (i + 1), "Show", "Hide", "Idle");
            pip.Spikes[i].gameObject.SetActive(false);
        }
        pip.SpikeRay = Animator(pip.gameObject, "SpikeRay", "Ray");
        pip.SpikeRay.gameObject.SetActive(false);

        if (name == "location7")
        {
            var eat = new GameObject("CS_loc7_EatShipastik").AddComponent<CS_loc7_EatShipastik>();
            eat.PlayPosition = 71f;
            eat.PlayDirection = Directions.RIGHT;
            eat.Shipastik = Animation(eat.gameObject, "Shipastik", "ShipastikPipEat");
            eat.EatClickBubble = Bubble(eat.gameObject, "EatClickBubble");
            eat.EatClickBubble.transform.position = new Vector3(73f, -1f, -1f);
            eat.EatClickBubble.AnyDistance = true;
            eat.EatClickBubble.Enabled = true;
            SceneData.OnClick(eat.EatClickBubble).AddListener(eat.MoveToPlay);
        }
        if (name == "location4")
        {
            var shaman = new GameObject("Shaman").AddComponent<ShamanController>();
            shaman.transform.position = new Vector3(40f, -1f, 0f);
            shaman.Shaman = Animation(shaman.gameObject, "ShamanAnim", "idle", "idleangry", "angrymask", "idlemask", "scratch");
            shaman.Bubbles = shaman.gameObject.AddComponent<RadioBubbles>();
            foreach (string bubble in ShamanBubbles)
            {
                shaman.Bubbles.Bubbles.Add(Bubble(shaman.gameObject, bubble));
            }

            var horns = new GameObject("ElevatorPip").AddComponent<HornsController>();
            horns.gameObject.AddComponent<MeshRenderer>();
            horns.MainAnim = Animator(horns.gameObject, "PipMain", "Idle");
            horns.Horns = new GameObject[13];
            for (int i = 0; i < horns.Horns.Length; i++)
            {
                horns.Horns[i] = Animator(horns.gameObject, "Horn" + (i + 1), "Idle").gameObject;
                horns.Horns[i].AddComponent<MeshRenderer>();
            }
            horns.gameObject.SetActive(false);

            var rainbow = new GameObject("ElevatorFun").AddComponent<RainbowController>();
            rainbow.Fun = Animation(rainbow.gameObject, "Fun");
            rainbow.Fun.AddAnimators = new[] { Animator(rainbow.Fun.gameObject, "yoba2", "yoba2"), Animator(rainbow.Fun.gameObject, "rainbow", "rainbow") };
            rainbow.Fun.AddAnimators[0].gameObject.SetActive(false);
            rainbow.Fun.AddAnimators[1].gameObject.SetActive(false);
            rainbow.FunCat = Animation(rainbow.gameObject, "FunCat", "jump", "idle", "hide");
            rainbow.FunCloud = Animation(rainbow.gameObject, "FunCloud", "jump", "idle", "hide");
            rainbow.FunYoba = Animation(rainbow.gameObject, "FunYoba", "jump", "idle", "hide");
            rainbow.ShowDelay = new Vector2(3f, 6f);
            rainbow.ViewRect = new Rect(-10f, 10f, -2f, 4f);
        }
    }

    private static ClickBubble Bubble(GameObject parent, string name)
    {
        GameObject go = SceneData.Child(parent, name);
        go.AddComponent<BoxCollider2D>();
        return go.AddComponent<ClickBubble>();
    }

    /// <summary>A MultiObjectAnimation with one hidden animator a clip.</summary>
    private static MultiObjectAnimation Animation(GameObject parent, string name, params string[] clips)
    {
        var animation = SceneData.Child(parent, name).AddComponent<MultiObjectAnimation>();
        animation.Animators = new tk2dSpriteAnimator[clips.Length];
        for (int i = 0; i < clips.Length; i++)
        {
            animation.Animators[i] = Animator(animation.gameObject, clips[i], clips[i]);
            animation.Animators[i].gameObject.SetActive(false);
        }
        return animation;
    }

    /// <summary>
    /// An animator with its clips of 10 blank frames at 10 fps: idles loop, the others play once
    /// (an eat's frame 5 raises its event).
    /// </summary>
    private static tk2dSpriteAnimator Animator(GameObject parent, string name, params string[] clipNames)
    {
        var clips = new tk2dSpriteAnimationClip[clipNames.Length];
        for (int i = 0; i < clips.Length; i++)
        {
            clips[i] = SceneData.Clip(clipNames[i], 10, 10f, clipNames[i].ToLower().StartsWith("idle") || clipNames[i] == "scratch"
                ? tk2dSpriteAnimationClip.WrapMode.Loop : tk2dSpriteAnimationClip.WrapMode.Once);
            clips[i].frames[5].triggerEvent = clipNames[i].Contains("Eat");
        }
        return SceneData.Animator(parent, name, clips);
    }
}
