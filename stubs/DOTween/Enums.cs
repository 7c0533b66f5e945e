// Stand-in for DOTween's enums Ease, LoopType, RotateMode and LogBehaviour, with the values the
// scripts use (Ease.OutQuad is DOTween's default ease, LoopType.Restart its default loop type).
namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        InQuad,
        OutQuad,
        InOutQuad,
        OutCubic,
        InOutCubic,
        OutSine,
        InOutSine,
        OutQuart,
        InBack,
        OutBack,
        InOutBack,
        InBounce,
        OutBounce,
        OutElastic
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum RotateMode
    {
        /// <summary>Takes the shortest way on each axis, never more than 180 degrees.</summary>
        Fast,
        /// <summary>Rotates by end minus start, so the end may lie more than 360 degrees away.</summary>
        FastBeyond360
    }

    /// <summary>Only named as the type of an optional argument of DOTween.Init; no value is used.</summary>
    public enum LogBehaviour
    {
    }
}
