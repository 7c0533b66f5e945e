/*
 * Pairs a transform with a target local position and tweens the transform there using DOTween.
 */
using UnityEngine;
using DG.Tweening;

[System.Serializable]
public class TransformPos
{
    public Transform TransformRef;
    public Vector2 Position;

    public void MoveToPosLocal(float time, Ease easing = Ease.InOutQuad)
    {
        TransformRef.DOLocalMove(Position, time).SetEase(easing);
    }
}
