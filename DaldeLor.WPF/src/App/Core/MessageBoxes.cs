/*
 * Shows a modal message box and reports the user's answer as a nullable bool. Each untimed method
 * passes -1 as the timeout to its timed counterpart. Each timed method builds a MessageBoxWPFCore,
 * shows it with ShowDialog, reactivates the main window if one existed beforehand, and maps the
 * result to true, null or false. The overloads differ only in how many of the caption, buttons and
 * icon the caller chooses.
 */
using DaldeLor.WPF;

namespace App.Core
{
internal static class MessageBoxes
{ 
    public static bool? Show(string message)
    {
        return ShowTimed(message, -1d);
    }

    public static bool? ShowTimed(string message, double timeout)
    {
        // The main window is looked up before the dialog opens, and it is reactivated afterwards
        // only if it existed at that point.
        var mainWindow = UtilityWPF.GetMainWindow();
        // The caption comes from StringLookup by id, the button set is OK and the icon is
        // Information, so only the message and timeout vary here.
        var box = new MessageBoxWPFCore(StringLookup.GetString(16842), message, MessageBoxButtonsWPF.OK, MessageBoxIconWPF.Information, timeout);
        var result = box.ShowDialog();
        if (mainWindow != null)
        {
            UtilityWPF.ActivateMainWindow();
        }
        // A ShowDialog result of true gives true; otherwise NullResult decides, so a false result
        // with NullResult set returns null instead of false.
        if (result == true)
        {
            return true;
        }
        if (box.NullResult)
        {
            return null;
        }
        return false;
    }

    public static bool? ShowWithCaption(string message, string caption)
    {
        return ShowWithCaptionTimed(message, caption, -1d);
    }

    public static bool? ShowWithCaptionTimed(string message, string caption, double timeout)
    {
        var mainWindow = UtilityWPF.GetMainWindow();
        var box = new MessageBoxWPFCore(caption, message, MessageBoxButtonsWPF.OK, MessageBoxIconWPF.Information, timeout);
        var result = box.ShowDialog();
        if (mainWindow != null)
        {
            UtilityWPF.ActivateMainWindow();
        }
        if (result == true)
        {
            return true;
        }
        if (box.NullResult)
        {
            return null;
        }
        return false;
    }

    public static bool? ShowWithButtons(string message, string caption, MessageBoxButtonsWPF buttons)
    { 
        return ShowWithButtonsTimed(message, caption, buttons, -1d);
    }

    public static bool? ShowWithButtonsTimed(string message, string caption, MessageBoxButtonsWPF buttons, double timeout)
    {
        var mainWindow = UtilityWPF.GetMainWindow();
        // The caller picks the buttons here, but the icon is still Information.
        var box = new MessageBoxWPFCore(caption, message, buttons, MessageBoxIconWPF.Information, timeout);
        var result = box.ShowDialog();
        if (mainWindow != null)
        {
            UtilityWPF.ActivateMainWindow();
        }
        if (result == true)
        {
            return true;
        }
        if (box.NullResult)
        {
            return null;
        }
        return false;
    }

    public static bool? ShowWithIcon(string message, string caption, MessageBoxButtonsWPF buttons, MessageBoxIconWPF icon)
    {
        return ShowWithIconTimed(message, caption, buttons, icon, -1d);
    }

    public static bool? ShowWithIconTimed(string message, string caption, MessageBoxButtonsWPF buttons, MessageBoxIconWPF icon, double timeout)
    {
        var mainWindow = UtilityWPF.GetMainWindow();
        // Every argument reaches MessageBoxWPFCore unchanged.
        var box = new MessageBoxWPFCore(caption, message, buttons, icon, timeout);
        var result = box.ShowDialog();
        if (mainWindow != null)
        {
            UtilityWPF.ActivateMainWindow();
        }
        if (result == true)
        {
            return true;
        }
        if (box.NullResult)
        {
            return null;
        }
        return false;
    } 
} 
}
