// Stand-in for the Mobile Native Popups plugin's yes/no dialog: prints the question, and stays open
// until the host program answers it with MobileNativeDialog.Answer, which raises OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum MNDialogResult
{
    YES,
    NO
}

public class MobileNativeDialog
{
    // Open dialogs, the newest (the one on top) last.
    static List<MobileNativeDialog> open;

    public event Action<MNDialogResult> OnComplete;

    public MobileNativeDialog(string title, string message)
    {
        if (open == null)
        {
            open = new List<MobileNativeDialog>();
        }
        open.Add(this);
        Debug.Log("[dialog] " + title + ": " + message + " (answer yes or no)");
    }

    /// <summary>
    /// Host: the player answers the dialog on top (the newest open one), which closes it and raises
    /// its OnComplete. Returns false when no dialog is open.
    /// </summary>
    public static bool Answer(MNDialogResult result)
    {
        if (open == null || open.Count == 0)
        {
            return false;
        }

        MobileNativeDialog dialog = open[open.Count - 1];
        open.RemoveAt(open.Count - 1);
        if (dialog.OnComplete != null)
        {
            dialog.OnComplete(result);
        }
        return true;
    }
}
