using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

/// <summary>
///  Passes an argument to g_SaveBar_Exit, with the button that was selected.
/// </summary>
public class SaveBarExitArgs : EventArgs
{
    /// <summary>
    /// Each enum has a single member, so action is always that member; its default value 0 is that
    /// member too, even before the constructor runs.
    /// </summary>
    public SaveBarExit action;
    /// <summary>
    /// Starts false; the page sets it to true to mark the press as handled.
    /// </summary>
    public bool handled;

    public enum SaveBarExit
    {
        Exit
    }

    public SaveBarExitArgs(SaveBarExit a)
    {
        action = a;
    }
}

/// <summary>
///  Passes an argument to g_SaveBar_Help, with the button that was selected.
/// </summary>
public class SaveBarHelpArgs : EventArgs
{
    public SaveBarHelp action;
    public bool handled;

    public enum SaveBarHelp
    {
        Help
    }

    public SaveBarHelpArgs(SaveBarHelp a)
    {
        action = a;
    }
}

/// <summary>
///  Passes an argument to g_SaveBar_Refresh, with the button that was selected.
/// </summary>
public class SaveBarRefreshArgs : EventArgs
{
    public SaveBarRefresh action;
    public bool handled;

    public enum SaveBarRefresh
    {
        Refresh
    }

    public SaveBarRefreshArgs(SaveBarRefresh a)
    {
        action = a;
    }
}

/// <summary>
///  Passes an argument to g_SaveBar_Save, with the button that was selected. 
/// </summary>
public class SaveBarSaveArgs : EventArgs
{
    public SaveBarSave action;
    public bool handled;
    /// <summary>
    /// Nested, so callers name it as SaveBarSaveArgs.SaveBarSave.Save.
    /// </summary>
    public enum SaveBarSave
    {
        Save
    }
    /// <summary>
    /// Leaves handled false; only the button value is set.
    /// </summary>
    public SaveBarSaveArgs(SaveBarSave a)
    {
        action = a;
    }
}
