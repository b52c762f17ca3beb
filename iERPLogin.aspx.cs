/*
 * Signs a user in against the UserMaster_Login stored procedure and fills the session from what it
 * returns. Page_PreInit applies the theme from app settings, and the first Page_Load seeds session
 * defaults. The login click checks that both fields have text, sends the encrypted login name,
 * plain login name and encrypted password, then reads the outputs by position. Status "1" goes to
 * App_System, "2" goes to the change-password page, and "0" abandons the session and shows the
 * message from output slot 15.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;


public partial class iERPLogin : System.Web.UI.Page
{
    GeneralFunction GenFunction = new GeneralFunction();

    protected void Page_PreInit(object sender, EventArgs e)
    {
      
        // The theme must be set in PreInit; ASP.NET does not accept a theme change after this
        // stage.
        this.Page.Theme = ConfigurationManager.AppSettings["ColorTheme"]; 
        
    }
	protected void Page_Load(object sender, EventArgs e)
    {
        
        this.Page.Header.DataBind();
        // Registers a hidden field under the page's post-event-source name with the value
        // "btnImgLogin".
        this.Page.ClientScript.RegisterHiddenField(postEventSourceID, "btnImgLogin");
        // Attache Onclick Event
        txtUserName.Attributes.Add("onkeypress", "return visibility();");
        txtPassword.Attributes.Add("onkeypress", "return visibility();");

        ImgBtnLogin.Attributes.Add("onClick", "return validate();");

        // Runs on every request, postbacks included, so DBType is "0" for each one.
        Context.Items["DBType"] = "0";
       
        if (IsPostBack == false)
        {
            iERP_DataLayer objGen = new iERP_DataLayer();
            SqlDataReader objSDR = null;

            objSDR = objGen.GetDataReader("EXECUTE CompanyMaster_ListData");
            while (objSDR.Read())
            {

            }
            objSDR.Dispose();
            objGen = null;
            // These defaults exist only after the first load. The click handler later checks
            // DefaultPage for null in case the session was lost in between.
            Session["MENUNAME"] = "";
            Session["DefaultPage"] = "";
            Session["ColorTheme"] = ConfigurationManager.AppSettings["ColorTheme"];
            Session["MASTERLEVEL"] = "10";
            Session["FAYEARFROM"] = "";
            Session["FAYEARTO"] = "";
            Session["FAYEARLOCK"] = "0";

            txtUserName.Focus();
        }
    }
    protected void ImgBtnLogin_Click(object sender, EventArgs e)
    {
       
        // Stops here if any validator on the page failed, before anything is stored in session.
        if (Page.IsValid == false) return;       

        Session["SWidth"] = SWidth.Value;
        Session["SHeight"] = SHeight.Value;

       
        DataSet DS = new DataSet();
        iERP_DataLayer objGen = new iERP_DataLayer();
        // All three arrays hold 18 slots. Input slots 3 to 17 are filled with empty strings, and
        // outputs are read by index 0 to 15.
        SqlParameter[] objSqlParams = new SqlParameter[18];
        string[] OutputValues = new string[18];
        string[] InputValues = new string[18];

        if (txtUserName.Text.Trim() == "") 
        {
            ErrorMsg.Visible = true;
            lblError.Text = "PLEASE ENTER LOGIN NAME !";
            txtUserName.Focus();
            return;
        }
        else if (txtPassword.Text.Trim() == "")
        {
            ErrorMsg.Visible = true;
            lblError.Text = "PLEASE ENTER PASSWORD !";
            txtPassword.Focus();
            return;
        }

        InputValues[0] = Cryptography.Encrypt(txtUserName.Text);
        InputValues[1] = txtUserName.Text;
        InputValues[2] = Cryptography.Encrypt(txtPassword.Text);
        InputValues[3] = ""; InputValues[4] = ""; InputValues[5] = ""; InputValues[6] = ""; InputValues[7] = "";
        InputValues[8] = ""; InputValues[9] = ""; InputValues[10] = ""; InputValues[11] = ""; InputValues[12] = "";
        InputValues[13] = ""; InputValues[14] = ""; InputValues[15] = ""; InputValues[16] = ""; InputValues[17] = "";

        objSqlParams = objGen.GetSQLParameterFromProcedure("UserMaster_Login", InputValues);
        try
        {
            OutputValues = objGen.ExecuteSPWithOutPut("UserMaster_Login", 3, 18, objSqlParams);
            

            // Statuses "1" and "2" both log the user in and differ only in the redirect target.
            // Any status other than 0, 1 or 2 leaves the page unchanged with no message.
            if (OutputValues[0].ToString() == "1" || OutputValues[0].ToString() == "2")
            {  
                Session["REPORTOPTION"] = "PDF";
               
                Session["LoginName"] = txtUserName.Text;
                Session["UserName"] = OutputValues[1].ToString();
                Session["UserId"] = OutputValues[2].ToString();
                Session["UserGroupId"] = OutputValues[3].ToString();
                Session["BusinessUnitId"] = OutputValues[4].ToString();
                Session["BranchId"] = OutputValues[5].ToString();
                // This fills empty entries, so "3,,7" becomes "3,0,7". Matches do not overlap, so
                // ",,," becomes ",0,," and one empty entry is left.
                OutputValues[6] = OutputValues[6].Replace(",,", ",0,");
                // The user's own branch comes first, so BranchId "5" with "3,0,7" gives "5,3,0,7".
                Session["AccBranchId"] = OutputValues[5].ToString() + "," + OutputValues[6].ToString();

                Session["BusinessUnitName"] = OutputValues[7].ToString();
                Session["BranchName"] = OutputValues[8].ToString();
                Session["CompanyId"] = OutputValues[9].ToString();
                Session["CompanyName"] = OutputValues[12].ToString();
                Session["hdnUserType"] = OutputValues[13].ToString();               
                Session["AutoLogOutTime"] = OutputValues[14].ToString();


                if (Session["DefaultPage"] == null)
                {
                    Session["DefaultPage"] = "";
                }


                Session["MENUNAME"] = "Menu";
                Session["MONTHFROM"] = "4";
                Session["MONTHTO"] = "3";
                Session["mykey"] = txtUserName.Text;

                try
                {
                    // If the log update fails, only an alert is shown and the login continues to
                    // the redirect.
                    GenFunction.UpdateUserLogMaster(Convert.ToInt32(Session["UserId"]), Request.ServerVariables["REMOTE_HOST"].ToString(), "a");
                }
                catch (Exception errNew)
                {
                    GenFunction.AlertUser(errNew.Message.ToString(), this.Page);
                }


                if (OutputValues[0].ToString() == "1")
                {
                    Response.Redirect("App_System");
                }
                else if (OutputValues[0].ToString() == "2")
                {
                    Response.Redirect("App_Admin/ChangePassword.aspx");
                }
            }
            else if (OutputValues[0].ToString() == "0")
            {
                // Abandoning the session also drops the SWidth and SHeight values stored at the
                // start of this handler.
                Session.Abandon();
                ErrorMsg.Visible = true;
                lblError.Text = OutputValues[15].ToString();
                txtPassword.Focus();
            }
        }
        catch (Exception err)
        {
            
            // Any exception from the procedure call or from reading the outputs, such as a missing
            // output slot, is shown to the user with an "On Error" prefix.
            ErrorMsg.Visible = true;
            lblError.Text = "On Error " + err.Message.ToString();
        }
        finally
        {
            objSqlParams = null;
            objGen = null;
        }
    }
}
