using UnityEngine;

/// <summary>
/// location8's last cutscene (CS_loc8_PipToHaven) with the parts it plays by name: the "ray"
/// sprite of its Aura and the "finish" animation of its Misc. The scene starts it when Pip
/// reaches the haven.
/// </summary>
public static class FinishCutscene
{
    public static CS_loc8_PipToHaven Add()
    {
        var cutscene = new GameObject("CS_loc8_PipToHaven").AddComponent<CS_loc8_PipToHaven>();
        cutscene.Aura = Part(cutscene, "Aura");
        cutscene.Aura.Sprites = new[] { Child(cutscene.Aura, "ray").AddComponent<tk2dSprite>() };
        cutscene.Misc = Part(cutscene, "Misc");
        cutscene.Misc.Animators = new[] { (tk2dSpriteAnimator)SceneFiller.AddWithRequired(Child(cutscene.Misc, "finish"), typeof(tk2dSpriteAnimator)) };
        return cutscene;
    }

    private static MultiObjectAnimation Part(Component owner, string name)
    {
        return Child(owner, name).AddComponent<MultiObjectAnimation>();
    }

    private static GameObject Child(Component owner, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(owner.transform);
        return go;
    }
}
