// Stand-in for Stan's Assets' SA_StatusBar: the example status line on screen. Nothing is drawn;
// each text set is logged and kept.
using UnityEngine;

public static class SA_StatusBar
{
    private static string _text;

    public static string text
    {
        get { return _text; }
        set
        {
            _text = value;
            Debug.Log("SA_StatusBar: " + value);
        }
    }
}
