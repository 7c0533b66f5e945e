// Stand-in for Stan's Assets' AN_PoupsProxy: the bridge that shows a native message with no
// callback. Nothing is drawn; the message is logged.
using UnityEngine;

public static class AN_PoupsProxy
{
    public static void showMessage(string title, string message, AndroidDialogTheme theme)
    {
        Debug.Log("AN_PoupsProxy: \"" + title + "\" \"" + message + "\" (" + theme + ")");
    }
}
