// Stand-in for Stan's Assets' AndroidDialog: a native two-button dialog (YES and NO buttons).
public class AndroidDialog : AndroidPopUpBase
{
    public string YesText { get; private set; }

    public string NoText { get; private set; }

    private AndroidDialog(string title, string message, string yes, string no)
        : base(title, message)
    {
        YesText = yes;
        NoText = no;
    }

    public static AndroidDialog Create(string title, string message, string yes, string no)
    {
        AndroidDialog dialog = new AndroidDialog(title, message, yes, no);
        dialog.Show("[" + yes + "] [" + no + "]");
        return dialog;
    }
}
