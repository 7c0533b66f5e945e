using System;
using UnityEngine;

/// <summary>
/// A frame movie played from atlases in place of a tk2d animation.
/// </summary>
public interface IAtlasMovie
{
    bool AtlasMovieEnabled { get; }

    void Play();
    void Play(Action onComplete, Action onStart);
    YieldInstruction Preload(Action onComplete);
}
