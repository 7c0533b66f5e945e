/*
 * Crossfades a set of tk2d sprites between two colours when AstralController raises its open and
 * close events. Start subscribes the handlers. Each handler passes ColorChangeTime to every
 * SpriteCtrl entry. Each entry keeps its own running tween, so a new fade replaces the old one
 * instead of competing with it.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class AstralToneCtrl : MonoBehaviour
{
    [Serializable]
    public class SpriteCtrl
    {
        public tk2dSprite Sprite;
        public Color NormColor;
        public Color AstralColor;

        /// <summary>
        /// Holds the last fade started for this sprite. Killing it before starting a new fade stops
        /// two tweens from writing the colour at once, for example when the close event arrives
        /// halfway through the opening fade.
        /// </summary>
        private Tweener _colorTween;
        public void ToAstralColor(float duration)
        {
            if (_colorTween != null)
            {
                _colorTween.Kill();
            }
            _colorTween = Helpers.DoFadeColor(Sprite, AstralColor, duration);
        }

        public void ToNormalColor(float duration)
        {
            if (_colorTween != null)
            {
                _colorTween.Kill();
            }
            _colorTween = Helpers.DoFadeColor(Sprite, NormColor, duration);
        }
    }

    public SpriteCtrl[] Sprites;

    public float ColorChangeTime;
    void Start()
    {
        AstralController.OnAstralOpen += OnAstralOpen;
        AstralController.OnAstralClose += OnAstralClose;
    }

    void OnDisable()
    {
        AstralController.OnAstralOpen -= OnAstralOpen;
        AstralController.OnAstralClose -= OnAstralClose;
    }

    void OnAstralOpen()
    {
        for (var i = 0; i < Sprites.Length; i++)
            Sprites[i].ToAstralColor(ColorChangeTime);
    }

    void OnAstralClose()
    {
        for (var i = 0; i < Sprites.Length; i++)
            Sprites[i].ToNormalColor(ColorChangeTime);
    }
}
