using System;

/// <summary>
/// A cutscene that can be played by reference; OnComplete fires once when it ends.
/// </summary>
public interface ICutscene
{
    Action OnComplete { get; set; }

    void Play();
}
