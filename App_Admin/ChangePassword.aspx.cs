/*
 * Lets the signed-in user change their password. On load it fills the name labels and a hidden key
 * from session values, logs the visit, and hooks a client-side validate() onto the submit button.
 * On submit it encrypts the old and new passwords into hidden fields, calls the data layer with
 * "UserMaster_PasswordChange", and empties those fields again. Then it either alerts success and
 * sends the parent window to the login page, or shows the returned error.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class ChangePassword : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected HtmlHead Head1;
    protected HiddenField hdnRecordKeyId;
    protected HiddenField hdnUserPassword;
    protected HiddenField hdnNewUserPassword;
    protected Label lblUserName;
    protected Label lblLoginName;
    protected TextBox txtOldPassword;
    protected TextBox txtNewPassword;
    protected TextBox txtConfPassword;
    protected Button BtnSubmit;
    protected Button btnReset;
    protected HtmlForm Form1;

    GeneralFunction GenFunction = new GeneralFunction();

    private void Page_Init(object sender, EventArgs e)
    {
    }

    protected void Page_PreInit(object sender, EventArgs e)
    {
        // The theme is set here because ASP.NET only accepts Page.Theme at or before PreInit.
        Page.Theme = System.Configuration.ConfigurationManager.AppSettings["ColorTheme"];
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        Page.Header.DataBind();
        // A missing session key returns null, so ToString throws here if the user is not signed
        // in.
        hdnRecordKeyId.Value=Session["UserId"].ToString();
        // If validate() returns false, the browser cancels the postback and BtnSubmit_Click does
        // not run.
        BtnSubmit.Attributes.Add( "onClick" ,  "return validate();");
        lblUserName.Text = Session["UserName"].ToString();
        lblLoginName.Text = Session["LoginName"].ToString();
        Context.Items["DBType"] = "0";
        try
        {
            // A failure to write the log shows an alert but still lets the page load.
            GenFunction.UpdateUserLogMaster(Convert.ToInt32(Session["UserId"]), Request.ServerVariables["REMOTE_HOST"].ToString(), "a");
        }
        catch (Exception ex)
        {
            GenFunction.AlertUser(ex.Message.ToString(), this.Page);
        }
        iERPToolBar tool = new iERPToolBar();
        txtOldPassword.Focus();
    }
    protected void ImbBtnAdd_Click(object sender, ImageClickEventArgs e)
    {

    }

    protected void BtnSubmit_Click(object sender, EventArgs e)
    {

        iERP_DataLayer da = new iERP_DataLayer();
        iERPToolBar tool = new iERPToolBar();
        string ErrorMsg = "";
        hdnUserPassword.Value = Cryptography.Encrypt(txtOldPassword.Text);
        hdnNewUserPassword.Value = Cryptography.Encrypt(txtNewPassword.Text);
        long retValue = da.ExecuteUpdateData(da, this.Page, false, "UserMaster_PasswordChange", tool.PageMode, ref ErrorMsg);
        // Clearing the fields keeps the encrypted values out of the page sent back to the browser.
        hdnUserPassword.Value = string.Empty;
        hdnNewUserPassword.Value = string.Empty;
        // A zero result counts as failure, and ErrorMsg, filled through ref, is shown.
        if (retValue != 0)
        {
            // The encoding keeps quotes in the user name from breaking the quoted alert text.
            ClientScript.RegisterStartupScript(typeof(Page), "MessagePopUp", "alert('" + HttpUtility.JavaScriptStringEncode(lblUserName.Text.ToUpper()) + " PASSWORD CHANGED SUCCESSFULLY. PLEASE RE LOGIN. !'); self.parent.location.href = '../default.aspx';", true);
        }
        else
        {
            GenFunction.AlertUser(ErrorMsg.ToString(), this.Page);
        }
    }
    protected void btnReset_Click(object sender, EventArgs e)
    {
        // The redirect reloads the page with a fresh GET, which empties all three password boxes.
        Response.Redirect("ChangePassword.aspx");
    }
}
