/*
 * Drives one spawned bubble. Start picks a random lifetime, tweens the gravity scale to a negative
 * value so the body rises, and grows the sprite with an overshoot ease. When the lifetime runs
 * out, or when another script calls Explode, it hides the bubble and plays the pop animation and a
 * random pop sound. The object then deactivates itself and is destroyed.
 */
using DG.Tweening;
using UnityEngine;

public class BubbleController : MonoBehaviour
{
    public tk2dSpriteAnimator Bubble;
    public tk2dSpriteAnimator Expl;
    public Rigidbody2D Rig;
    public Vector2 LifeRange;
    public Vector2 SpeedRange;
    public Vector2 MaxSizeRange;
    public CircleArea SfxArea;

    float _life;
    Coroutine _delayExplosion;

    void Start()
    {
        _life = Random.Range(LifeRange.x, LifeRange.y);
        var maxScale = Random.Range(MaxSizeRange.x, MaxSizeRange.y);

        var gravityScale = Rig.gravityScale;
        // The tween runs on a local copy that is written back in OnUpdate. The null check skips
        // the write once the Rigidbody2D is gone, so the tween can keep running without touching a
        // destroyed body.
        DOTween.To(() => gravityScale, x => gravityScale = x, -Random.Range(SpeedRange.x, SpeedRange.y),
            2f)
            .OnUpdate(() =>
            {
                if (Rig != null)
                    Rig.gravityScale = gravityScale;
            });

        var scaleVal = Bubble.Sprite.scale.x;
        DOTween.To(() => scaleVal, x => scaleVal = x,
            maxScale, 1f)
            .SetEase(Ease.OutBack)
            .OnUpdate(() =>
            {
                if (Bubble != null)
                    Bubble.Sprite.scale = new Vector3(scaleVal, scaleVal, 1);
            });

        _delayExplosion = Delay.Instance.InvokeWithDelay(() =>
            {
                Explode();
            }, _life);
    }

    public void Explode()
    {
        // An inactive Bubble means Explode already ran. A second call, such as the lifetime timer
        // firing after a collision pop, returns here.
        if (Bubble != null && !Bubble.gameObject.activeSelf)
        {
            return;
        }
        
        // The integer Range excludes its upper bound, so explId is 0 to 2 and the clip is pop1,
        // pop2 or pop3.
        var explId = Random.Range(0, 3);
        SoundManager.Instance.PlaySound2D("pop" + (explId+1).ToString(), SfxArea, FollowingCamera.Instance.transform, 0, false);

        Expl.AnimationCompleted = (arg1, arg2) =>
        {
            // Stops the pending lifetime call so it cannot run Explode on this object after it is
            // destroyed.
            if (_delayExplosion != null)
                Delay.Instance.StopCoroutine(_delayExplosion);

            // destoy
            Destroy(gameObject, 1f);
            gameObject.SetActive(false);
        };

        Bubble.Stop();
        Bubble.gameObject.SetActive(false);
        Expl.gameObject.SetActive(true);
        Expl.Play();
    }
}
