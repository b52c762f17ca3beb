/*
 * Defines eight event-argument types for utility bar actions, all built the same way. Each holds
 * an action field of its own one-member enum, set by the constructor, and a public handled flag
 * that starts false and can be set by any code holding the instance.
 */
using System;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI;

public class UtilityBarSaveArgs : System.EventArgs {
    /// <summary>
    /// Save is the only member, so its value is 0, the enum's default; action equals Save even
    /// before the constructor assigns it.
    /// </summary>
    public enum UtilityBarSave {
        Save
    }
    public UtilityBarSave action;
    /// <summary>
    /// Starts false in every class here.
    /// </summary>
    public bool handled = false;
    
    public UtilityBarSaveArgs(UtilityBarSave a) {
        action = a;
    }
}

public class UtilityBarEditArgs : System.EventArgs {
    public enum UtilityBarEdit {
        Edit
    }
    public UtilityBarEdit action;
    public bool handled = false;
    
    public UtilityBarEditArgs(UtilityBarEdit a) {
        action = a;
    }
}

public class UtilityBarDeleteArgs : System.EventArgs {
    public enum UtilityBarDelete {
        Delete
    }
    public UtilityBarDelete action;
    public bool handled = false;
    
    public UtilityBarDeleteArgs(UtilityBarDelete a) {
        action = a;
    }
}

public class UtilityBarAttachArgs : System.EventArgs {
    public enum UtilityBarAttach {
        Attach
    }
    public UtilityBarAttach action;
    public bool handled = false;
    
    public UtilityBarAttachArgs(UtilityBarAttach a) {
        action = a;
    }
}

public class UtilityBarPrintArgs : System.EventArgs {
    public enum UtilityBarPrint {
        Print
    }
    public UtilityBarPrint action;
    public bool handled = false;
    
    public UtilityBarPrintArgs(UtilityBarPrint a) {
        action = a;
    }
}

public class UtilityBarRefreshArgs : System.EventArgs {
    public enum UtilityBarRefresh {
        Refresh
    }
    public UtilityBarRefresh action;
    public bool handled = false;

    /// <summary>
    /// Like every constructor in this file, it stores only the given action and leaves handled
    /// false.
    /// </summary>
    public UtilityBarRefreshArgs(UtilityBarRefresh a) {
        action = a;
    }
}

public class UtilityBarHelpArgs : System.EventArgs {
    public enum UtilityBarHelp {
        Help
    }
    public UtilityBarHelp action;
    public bool handled = false;
    
    public UtilityBarHelpArgs(UtilityBarHelp a) {
        action = a;
    }
}

public class UtilityBarExitArgs : System.EventArgs {
    /// <summary>
    /// Exit is likewise value 0.
    /// </summary>
    public enum UtilityBarExit {
        Exit
    }
    public UtilityBarExit action;
    public bool handled = false;

    public UtilityBarExitArgs(UtilityBarExit a) {
        action = a;
    }
}
