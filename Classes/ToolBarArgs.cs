/*
 * Defines one EventArgs subclass per toolbar command: add, edit, save, save as, delete, bulk
 * delete, attach, find, print, refresh, help and exit. Each class nests its own one-member enum
 * and stores the value passed to its constructor in a public action field. Each also has a public
 * handled flag that starts false. None of the shown code reads or sets either field after
 * construction.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using AjaxControlToolkit;

public class ToolBarAddArgs : EventArgs
{
    /// <summary>
    /// The value comes from the constructor, and the nested enum's only named value is Add.
    /// </summary>
    public ToolBarAdd action;
    public ToolBarAddArgs(ToolBarAdd a)
    {
        this.action = a;
    }

    public enum ToolBarAdd
    {
        Add
    }

    /// <summary>
    /// This is a plain public field rather than a property, and it defaults to false. A handler can
    /// set it on this instance directly.
    /// </summary>
    public bool handled;
}
// Edit

public class ToolBarEditArgs : EventArgs
{
    public ToolBarEdit action;
    public ToolBarEditArgs(ToolBarEdit a)
    {
        this.action = a;
    }

    public enum ToolBarEdit
    {
        Edit
    }

    public bool handled;
}

// Save

public class ToolBarSaveArgs : EventArgs
{
    public ToolBarSave action;
    public ToolBarSaveArgs(ToolBarSave a)
    {
        this.action = a;
    }

    public enum ToolBarSave
    {
        Save
    }

    public bool handled;
}
//Save As
public class ToolBarSaveAsArgs : EventArgs
{
    public ToolBarSaveAs action;
    public ToolBarSaveAsArgs(ToolBarSaveAs a)
    {
        this.action = a;
    }

    public enum ToolBarSaveAs
    {
        SaveAs
    }

    public bool handled;
}

// Delete

public class ToolBarDeleteArgs : EventArgs
{
    public ToolBarDelete action;
    public ToolBarDeleteArgs(ToolBarDelete a)
    {
        this.action = a;
    }

    public enum ToolBarDelete
    {
        Delete
    }

    public bool handled;
}

// Delete Bulk

public class ToolBarDeleteBulkArgs : EventArgs
{
    /// <summary>
    /// This is a separate enum type from ToolBarDelete even though both members are named Delete,
    /// so a value of one cannot be passed as the other without a cast.
    /// </summary>
    public ToolBarDeleteBulk action;
    public ToolBarDeleteBulkArgs(ToolBarDeleteBulk a)
    {
        this.action = a;
    }

    public enum ToolBarDeleteBulk
    {
        Delete
    }

    public bool handled;
}


// Attach

public class ToolBarAttachArgs : EventArgs
{
    public ToolBarAttach action;
    public ToolBarAttachArgs(ToolBarAttach a)
    {
        this.action = a;
    }

    public enum ToolBarAttach
    {
        /// <summary>
        /// The trailing comma is legal C# and adds no second member.
        /// </summary>
        Attach,      
    }
    public bool handled;
}

// Find

public class ToolBarFindArgs : EventArgs
{
    public ToolBarFind action;
    public ToolBarFindArgs(ToolBarFind a)
    {
        this.action = a;
    }

    public enum ToolBarFind
    {
        Find
    }

    public bool handled;
}



// Print

public class ToolBarPrintArgs : EventArgs
{
    public ToolBarPrint action;
    public ToolBarPrintArgs(ToolBarPrint a)
    {
        this.action = a;
    }

    public enum ToolBarPrint
    {
        Print
    }

    /// <summary>
    /// This follows the same pattern as every other class here, with one flag per event instance.
    /// </summary>
    public bool handled;
}


// Refresh

public class ToolBarRefreshArgs : EventArgs
{
    public ToolBarRefresh action;
    public ToolBarRefreshArgs(ToolBarRefresh a)
    {
        this.action = a;
    }

    public enum ToolBarRefresh
    {
        Refresh
    }

    public bool handled;
}

// HELP

public class ToolBarHelpArgs : EventArgs
{
    public ToolBarHelp action;
    public ToolBarHelpArgs(ToolBarHelp a)
    {
        this.action = a;
    }

    public enum ToolBarHelp
    {
        Help
    }

    public bool handled;
}

// EXIT
public class ToolBarExitArgs : EventArgs
{
    public ToolBarExit action;
    public ToolBarExitArgs(ToolBarExit a)//first one(type) is an enum type; second one(a) is parameter
    {
        this.action = a;
    }

    public enum ToolBarExit
    {
        Exit
    }

    /// <summary>
    /// handled is false until something sets it, so reading it right after construction gives
    /// false.
    /// </summary>
    public bool handled;
}
