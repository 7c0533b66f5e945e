// Stand-in for DOTween's delegates and small types: TweenCallback, IDOTweenInit, the getter and
// setter delegates of DOTween.To, and the plugin option structs that name TweenerCore's shapes.
namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>What DOTween.Init returns; the scripts call nothing on it.</summary>
    public interface IDOTweenInit
    {
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions
    {
    }

    public struct VectorOptions
    {
    }

    public struct ColorOptions
    {
    }

    public struct QuaternionOptions
    {
    }
}
