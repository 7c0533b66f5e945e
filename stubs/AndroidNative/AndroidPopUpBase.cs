// Stand-in for Stan's Assets' AndroidPopUpBase: a native popup (dialog or message) that reports
// which button closed it. Nothing is drawn: creating a popup logs its title and message and puts it
// in OpenPopups, where the host or a test picks it and closes it with Complete(result).
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class AndroidPopUpBase
{
    private static readonly List<AndroidPopUpBase> _openPopups = new List<AndroidPopUpBase>();

    public event Action<AndroidDialogResult> ActionComplete;

    public string Title { get; private set; }

    public string Message { get; private set; }

    /// <summary>Host-facing: the popups shown and not closed yet, oldest first.</summary>
    public static IList<AndroidPopUpBase> OpenPopups
    {
        get { return _openPopups.AsReadOnly(); }
    }

    internal static void Clear()
    {
        _openPopups.Clear();
    }

    protected AndroidPopUpBase(string title, string message)
    {
        Title = title;
        Message = message;
    }

    protected void Show(string buttons)
    {
        _openPopups.Add(this);
        Debug.Log(GetType().Name + ": \"" + Title + "\" \"" + Message + "\" " + buttons);
    }

    /// <summary>
    /// Host-facing: closes the popup as if the player pressed the button of this result; an
    /// exception a listener throws is logged and kept (Simulation.Exceptions).
    /// </summary>
    public void Complete(AndroidDialogResult result)
    {
        if (!_openPopups.Remove(this))
        {
            throw new InvalidOperationException("The popup \"" + Title + "\" \"" + Message + "\" is not open.");
        }
        if (ActionComplete != null)
        {
            try
            {
                ActionComplete(result);
            }
            catch (Exception e)
            {
                Simulation.ReportException(e);
            }
        }
    }
}
