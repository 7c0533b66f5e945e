using UnityEngine;

/// <summary>
/// location_tonnel's rate-me as its scene file holds it: the tunnel's first cutscene with its
/// rate-me, whose animation has the additional clips the show plays (blank frames; q_loop loops,
/// the others play once) and the bubble sprite, and five hidden star click areas in a row, 2 units apart,
/// the n-th rating n stars.
/// </summary>
public static class TonnelRateMe
{
    public static void Add(GameObject enter)
    {
        Enter_tonnel entry = enter.GetComponent<Enter_tonnel>();
        if (entry.TonnelBegin == null)
        {
            entry.TonnelBegin = Child(enter.transform, "TonnelBegin").AddComponent<CS_tonnel_begin>();
        }
        SO_com_RateMe rateMe = Child(entry.TonnelBegin.transform, "RateMe").AddComponent<SO_com_RateMe>();
        entry.TonnelBegin.RateMe = rateMe;

        rateMe.Anim = Child(rateMe.transform, "Anim").AddComponent<MultiObjectAnimation>();
        string[] names = { "heart", "q_show", "q_loop", "star1", "star2", "star3", "star4", "star5", "hand" };
        var animators = new tk2dSpriteAnimator[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            animators[i] = Location4Billeter.Animator(rateMe.Anim.transform, names[i]);
        }
        rateMe.Anim.AddAnimators = animators;
        rateMe.Anim.Sprites = new[] { Child(rateMe.Anim.transform, "bubble").AddComponent<tk2dSprite>() };

        rateMe.ClickStars = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            int stars = i + 1;
            GameObject star = Child(rateMe.transform, "ClickStar" + stars);
            star.transform.localPosition = new Vector3(-4f + 2f * i, 0f, -1f);
            star.AddComponent<BoxCollider2D>();
            var area = star.AddComponent<ClickArea>();
            SceneData.OnClick(area).AddListener(() => rateMe.RateGame(stars));
            star.SetActive(false);
            rateMe.ClickStars[i] = star;
        }
    }

    private static GameObject Child(Transform parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        return go;
    }
}
