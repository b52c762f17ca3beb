using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public partial class UserMaster : System.Web.SessionState.IRequiresSessionState
{
    protected HtmlHead Head1;
    protected AjaxControlToolkit.ToolkitScriptManager ToolkitScriptManager1;
    protected iERPToolBar iERPToolBar1;
    protected HtmlGenericControl divHeader;
    protected HiddenField hdnRecordKeyId;
    protected HiddenField hdnRecordIds;
    protected HiddenField hdnUserId;
    protected HiddenField hdnBusinessUnitId;
    protected HiddenField hdnBranchId;
    protected HiddenField hdnAccessibleBranchId;
    protected HiddenField hdnUserPassword;
    protected HiddenField hdnLoginName;
    protected HiddenField hdnUserLevel;
    protected HiddenField hdnUserType;
    protected HiddenField hdnLocalUserLevel;
    protected HiddenField hdnLocalUserType;
    protected HiddenField hdnstatus;
    protected HiddenField hdnBlockStatus;
    protected HiddenField hdnAccountIds;
    protected HiddenField hdntxtLoginName;
    protected TextBox txtUserName;
    protected TextBox txtLoginName;
    protected TextBox txtUserPassword;
    protected DropDownList cmbBusinessUnitId;
    protected ImageButton ImageBtnBusinessUnit;
    protected DropDownList cmbBranchId;
    protected ImageButton ImageBtnBranch;
    protected ListBox lstAccessibleBranchId;
    protected ImageButton ImageLstBranchUnit;
    protected Panel pnlDepartment;
    protected DropDownList cmbUserGroupId;
    protected TextBox txtPwdFrequency;
    protected RadioButton rdBtnActive;
    protected RadioButton rdBtnDeActive;
    protected RadioButton rdBtnBlocked;
    protected HtmlGenericControl divChildBody;
    protected UpdatePanel uplChildBody;
    protected HtmlGenericControl divMainBody;
    protected HtmlForm Form1;
}
