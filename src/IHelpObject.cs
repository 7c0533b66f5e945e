using System;
using UnityEngine;

/// <summary>
/// A hint object that HelpManager shows and hides.
/// </summary>
public interface IHelpObject
{
    bool CanShowInCutscene { get; }
    bool CanShowInActCutscene { get; }

    void Show(Action onComplete, Vector3 pivot);
    void Hide();
}
