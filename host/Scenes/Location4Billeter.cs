using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// location4's ticket seller as its scene file holds it: the seller at X -32 with its animations
/// (one tk2d animator per named animation, blank frames; appear, open and the money moves play
/// once, the idles loop), the purchase bubble (its click buys) and the ticket bubble (its click
/// takes). Pip passing X -34.5 makes it appear; past MoneyX (-32) it asks for money.
/// </summary>
public static class Location4Billeter
{
    public static void Add()
    {
        var billeter = new GameObject("Billeter").AddComponent<SO_loc4_Billeter>();
        billeter.transform.position = new Vector3(-32f, -2f, 0f);
        billeter.MoneyX = -32f;

        var anim = new GameObject("BilleterAnim");
        anim.transform.SetParent(billeter.transform);
        billeter.BilleterAnim = anim.AddComponent<MultiObjectAnimation>();
        string[] names = { "appear", "idle1", "idle2", "idle3", "open", "moneyin", "moneyout" };
        var animators = new tk2dSpriteAnimator[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            animators[i] = Animator(anim.transform, names[i]);
        }
        billeter.BilleterAnim.Animators = animators;

        billeter.PurchaseCB = Bubble(billeter.transform, "PurchaseCB", billeter.Purchase);
        billeter.TicketCB = Bubble(billeter.transform, "TicketCB", billeter.Take);
    }

    private static ClickBubble Bubble(Transform parent, string name, UnityAction onClick)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        go.AddComponent<BoxCollider2D>();
        var bubble = go.AddComponent<ClickBubble>();
        SceneData.OnClick(bubble).AddListener(onClick);
        return bubble;
    }

    /// <summary>
    /// A tk2d animator child named after its one clip (12 blank frames at 24 fps; names starting
    /// with "idle" or ending with "loop" loop, the others play once), with its atlas movie data.
    /// </summary>
    public static tk2dSpriteAnimator Animator(Transform parent, string name)
    {
        tk2dSpriteAnimationClip.WrapMode wrap = name.StartsWith("idle") || name.EndsWith("loop") ? tk2dSpriteAnimationClip.WrapMode.Loop : tk2dSpriteAnimationClip.WrapMode.Once;
        tk2dSpriteAnimator animator = SceneData.Animator(parent.gameObject, name, SceneData.Clip(name, 12, 24f, wrap));
        animator.gameObject.AddComponent<AtlasMoviePreloaded>();
        animator.gameObject.SetActive(false);
        return animator;
    }
}
