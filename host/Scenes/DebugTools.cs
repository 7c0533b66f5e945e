using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The locations' debug load window: a DebugLoadManager and the button whose onClick opens and
/// closes it (OnOff), as the scene wires it.
/// </summary>
public static class DebugTools
{
    public static void Add()
    {
        var manager = new GameObject("DebugLoadManager").AddComponent<DebugLoadManager>();
        var button = (Button)SceneFiller.AddWithRequired(new GameObject("ButtonDebugLoad"), typeof(Button));
        button.onClick.AddListener(manager.OnOff);
    }
}
