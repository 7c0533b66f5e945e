// Stand-in for Stan's Assets' AndroidMessage: a native message with one button. The two-argument
// Create leaves the button's text to the system (OkText null).
public class AndroidMessage : AndroidPopUpBase
{
    public string OkText { get; private set; }

    private AndroidMessage(string title, string message, string ok)
        : base(title, message)
    {
        OkText = ok;
    }

    public static AndroidMessage Create(string title, string message)
    {
        AndroidMessage popup = new AndroidMessage(title, message, null);
        popup.Show("[system button]");
        return popup;
    }

    public static AndroidMessage Create(string title, string message, string ok)
    {
        AndroidMessage popup = new AndroidMessage(title, message, ok);
        popup.Show("[" + ok + "]");
        return popup;
    }
}
