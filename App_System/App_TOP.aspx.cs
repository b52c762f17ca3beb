/*
 * Code-behind for a top frame page. On first load it shows the signed-in user's company, business
 * unit, branch and date, and copies many session values into hidden fields. On each Timer1 tick it
 * refreshes a communication-status label and icon from the database and checks whether the session
 * has expired. It then asks the user log whether this user and host are still current, and if not
 * it triggers a client-side timeout redirect. GetRegisterInfo builds the same label and icon from
 * the business unit's remaining activation time.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


public partial class AppTOP : System.Web.UI.Page
{
    #region Class

    #region EmailReport
    EmailReport ObjEmail = new EmailReport();
    #endregion
    
    #region GeneralFunction
    /// <summary>
    /// Used for the date text shown in lbldate on first load.
    /// </summary>
    GeneralFunction ObjFunctions = new GeneralFunction();
    #endregion
    
    #endregion

    /// <summary>
    /// Set from Session["LTime"] on each tick; Convert.ToDateTime turns a missing value into
    /// DateTime.MinValue instead of throwing.
    /// </summary>
    private DateTime StartTime;
    private string StrCommError;


    #region "Page Events"

    protected void Page_PreInit(object sender, EventArgs e)
    {
        // The theme has to be set in PreInit, because ASP.NET rejects theme changes made later in
        // the page life cycle.
        Page.Theme = ConfigurationManager.AppSettings["ColorTheme"];
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, postbacks included, so data-binding expressions in the head are
        // re-evaluated each time.
        Page.Header.DataBind();

        // Labels and hidden fields are filled only on the first request; on postbacks they keep
        // their values through view state.
        if (!IsPostBack)
        {
            Page.Header.Title = "title";
            lbldate.Text = ObjFunctions.FormatDate(DateTime.Now);
            // A direct cast leaves null when the key is missing, but throws InvalidCastException
            // if the stored value is not a string.
            lbluname.Text = (string)Session["UserName"];
            hdnUserName.Value = (string)Session["UserName"];
            HdnMemberName.Value = (string)Session["LoginName"];
            // From here on, Convert.ToString turns a missing session key into an empty string
            // rather than null.
            HdnMemberId.Value = Convert.ToString(Session["UserId"]);
            HdnGroupId.Value = Convert.ToString(Session["UserGroupId"]);
            litCompany.Text = Convert.ToString(Session["CompanyName"]);
            lblBUnit.Text = Convert.ToString(Session["BusinessUnitName"]);
            lblBranch.Text = Convert.ToString(Session["BranchName"]);
            HdnBusinessUnitId.Value = Convert.ToString(Session["BusinessUnitId"]);
            HdnBranchId.Value = Convert.ToString(Session["BranchId"]);
            HdnColorTheme.Value = Convert.ToString(Session["ColorTheme"]);
            hdnReportDocument.Value = Convert.ToString(Session["reportDocument"]);
            hdnMenuName.Value = Convert.ToString(Session["MENUNAME"]);
            hdnEquipmentMasterId.Value = Convert.ToString(Session["EquipmentMasterId"]);
            hdnDefaultPage.Value = Convert.ToString(Session["DefaultPage"]);
            hdnGATempData.Value = Convert.ToString(Session["GATempData"]);
            hdnRegistrationInfo.Value = Convert.ToString(Session["RegistrationInfo"]);
            hdnReportOption.Value = Convert.ToString(Session["REPORTOPTION"]);
            hdnFLanguageId.Value = Convert.ToString(Session["FLanguageId"]);
            hdnWEBSERVICE.Value = Convert.ToString(Session["WEBSERVICE"]);
            hdnGRNQCDIRECT.Value = Convert.ToString(Session["GRNQCDIRECT"]);
            hdnCLASS2NEW.Value = Convert.ToString(Session["CLASS2NEW"]);
            hdnWODESIGNER.Value = Convert.ToString(Session["WODESIGNER"]);
            hdnSALESCONSIGNEE.Value = Convert.ToString(Session["SALESCONSIGNEE"]);
            hdnSALESPAYSCHEDULE.Value = Convert.ToString(Session["SALESPAYSCHEDULE"]);
            hdnPURCHASECONSIGNEE.Value = Convert.ToString(Session["PURCHASECONSIGNEE"]);
            hdnPURCHASEPAYSCHEDULE.Value = Convert.ToString(Session["PURCHASEPAYSCHEDULE"]);
            hdnAGENT.Value = Convert.ToString(Session["AGENT"]);
            hdnSALESMAN.Value = Convert.ToString(Session["SALESMAN"]);
            hdnTRANSPORTER.Value = Convert.ToString(Session["TRANSPORTER"]);
            hdnEXCISE.Value = Convert.ToString(Session["EXCISE"]);
            hdnNEGATIVESTOCK.Value = Convert.ToString(Session["NEGATIVESTOCK"]);
            hdnNEGATIVEPROMPT.Value = Convert.ToString(Session["NEGATIVEPROMPT"]);
            hdnREPORTOUTPUT.Value = Convert.ToString(Session["REPORTOUTPUT"]);
            hdnMONTHFROM.Value = Convert.ToString(Session["MONTHFROM"]);
            hdnMONTHTO.Value = Convert.ToString(Session["MONTHTO"]);
            hdnintTmrCounter.Value = Convert.ToString(Session["intTmrCounter"]);
            hdnGVEquipmentDiagnosisTempData.Value = Convert.ToString(Session["GVEquipmentDiagnosisTempData"]);
            hdnGVSYSTEMDIAGNOSISTempData.Value = Convert.ToString(Session["GVSYSTEMDIAGNOSISTempData"]);
            hdnNoofCh.Value = Convert.ToString(Session["noofCh"]);
            hdnChannelStr.Value = Convert.ToString(Session["ChannelStr"]);
            hdnChannelNameStr.Value = Convert.ToString(Session["ChannelNameStr"]);
            hdnEquipmentNm.Value = Convert.ToString(Session["EquipmentNm"]);
        }
    }

    protected void Timer1_Tick(object sender, EventArgs e)
    {
        try
        {
            try
            {
                // Any failure in this block, including a bad LTime value, is swallowed by the
                // catch below, so the session check still runs.
                StartTime = Convert.ToDateTime(Session["LTime"]);

                // Every tick resets the report output option to "PDF" in session.
                Session["REPORTOPTION"] = "PDF";

                lblBUnit.Text = Convert.ToString(Session["BusinessUnitName"]);
                lblBranch.Text = Convert.ToString(Session["BranchName"]);

                iERP_DataLayer ObjStatusData = new iERP_DataLayer();
                SqlDataReader ObjReader = null;
                string StrQuery = "Execute App_CommunicationStatus";

                try
                {
                    ObjReader = ObjStatusData.GetDataReader(StrQuery);

                    // If the procedure returns several rows, the label keeps only the last row's
                    // CommError. If it returns none, the label keeps its previous text.
                    while (ObjReader.Read())
                    {
                        lblRegisterInfo.Text = ObjReader["CommError"].ToString();
                    }

                    // The icon is red whenever the status text contains "Offline" and green
                    // otherwise. This includes an empty or unchanged label.
                    if (lblRegisterInfo.Text.ToString().Contains("Offline"))
                    {
                        imgCommunication.Src = "../Images/CommunicationRed.png";
                    }
                    else
                    {
                        imgCommunication.Src = "../Images/CommunicationGreen.png";
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    if (ObjReader != null)
                    {
                        // The reader is disposed in finally, so it is released even when reading
                        // or comparing fails.
                        ObjReader.Dispose();
                    }
                    ObjStatusData = null;
                }
            }
            catch (Exception)
            {
            }

            try
            {
                // This works only as a probe. If the ColorTheme key is gone, ToString on null
                // throws NullReferenceException, which is treated as an expired session.
                Session["ColorTheme"].ToString();
            }
            catch (Exception exSession)
            {
                // Single quotes in the exception message are doubled before the message is placed
                // inside the alert string. The parent frame is then sent to default.aspx.
                ScriptManager.RegisterClientScriptBlock(Page, Page.GetType(), "MessagePopUp", "alert('SESSION EXPIRED. PLEASE RE LOGIN. ! " + exSession.Message.ToString().Replace("'", "''") + "'); self.parent.location ='../default.aspx';", true);
                // Returning here skips the user-log check below, because no usable session
                // remains.
                return;
            }
        }
        catch (Exception exNetwork)
        {
            ScriptManager.RegisterClientScriptBlock(Page, Page.GetType(), "MessagePopUp", "alert('NETWORK ERROR. PLEASE RE LOGIN. !! " + exNetwork.Message.ToString().Replace("'", "''") + "'); self.parent.location ='../LogOut.aspx';", true);
            return;
        }

        iERP_DataLayer ObjData = new iERP_DataLayer();

        SqlParameter[] UserLogObjParms = new SqlParameter[2];
        DataSet ObjDs = new DataSet();

        SqlConnection sqlCon;

        string strConnStrg = string.Empty;
        strConnStrg = ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString;
        strConnStrg = Cryptography.Decrypt(strConnStrg);
        // The stored server name uses an underscore. For example, "Server=HOST_SQLEXPRESS" becomes
        // "Server=HOST\SQLEXPRESS" before the connection is built.
        strConnStrg = strConnStrg.Replace("_SQLEXPRESS", "\\SQLEXPRESS");

        sqlCon = new SqlConnection(strConnStrg);

        if (sqlCon.State == ConnectionState.Open)
        {
            sqlCon.Close();
        }
        try
        {
            UserLogObjParms[0] = new SqlParameter("@UserId", SqlDbType.BigInt);
            // A missing UserId converts to 0 instead of throwing, so the procedure is then queried
            // for user 0.
            UserLogObjParms[0].Value = Convert.ToInt32(Session["UserId"]);

            UserLogObjParms[1] = new SqlParameter("@IpAddress", SqlDbType.VarChar, 50);
            // The client host from the request is sent with the user id so the procedure can match
            // this user's log entry.
            UserLogObjParms[1].Value = Request.ServerVariables["REMOTE_HOST"].ToString();

            ObjDs = ObjData.GetDataSet("UserLogMaster_Check", UserLogObjParms, sqlCon);

            if (ObjDs.Tables[0].Rows.Count > 0)
            {
                // Only the first row counts. A DateDifference of 11 triggers the redirect, while
                // 10 or less does not.
                if (Convert.ToInt16(ObjDs.Tables[0].Rows[0]["DateDifference"]) > 10)
                {
                    ScriptManager.RegisterStartupScript(this, GetType(), "Windowopen", "TimeOutRedirect();", true);
                }
            }
            else
            {
                // With no matching log row the user is treated as timed out, the same as an
                // over-limit difference.
                ScriptManager.RegisterStartupScript(this, GetType(), "Windowopen", "TimeOutRedirect();", true);
            }
        }
        catch (Exception exUserLog)
        {
            // A failed user-log check, such as a missing connection string key or a DateDifference
            // that is not numeric, alerts and sends the parent to default.aspx.
            ScriptManager.RegisterClientScriptBlock(Page, Page.GetType(), "MessagePopUp", "alert('NETWORK ERROR. PLEASE RE LOGIN. !!! " + exUserLog.Message.ToString().Replace("'", "''") + "'); self.parent.location ='../default.aspx';", true);
        }
        finally
        {
            ObjDs = null;
            ObjData = null;
        }
    }

    #endregion


    #region "User Define Functions"

    /// <summary>
    /// Turns the business unit's ActivationRemainingTime into the status label and icon. Any
    /// failure clears the label and leaves the icon as it was.
    /// </summary>
    public void GetRegisterInfo()
    {
        iERP_DataLayer ObjData = new iERP_DataLayer();

        SqlParameter[] CompanyObjParms = new SqlParameter[2];
        DataSet ObjDs = null;

        SqlConnection sqlCon;

        string strConnStrg = string.Empty;
        strConnStrg = ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString;
        strConnStrg = Cryptography.Decrypt(strConnStrg);
        strConnStrg = strConnStrg.Replace("_SQLEXPRESS", "\\SQLEXPRESS");

        sqlCon = new SqlConnection(strConnStrg);

        if (sqlCon.State == ConnectionState.Open)
        {
            sqlCon.Close();
        }
        try
        {
            CompanyObjParms[0] = new SqlParameter("@BusinessUnitId", SqlDbType.BigInt);
            // An empty or non-numeric hidden value makes Convert.ToInt16 throw, so the catch
            // clears the label.
            CompanyObjParms[0].Value = Convert.ToInt16(HdnBusinessUnitId.Value);

            CompanyObjParms[1] = new SqlParameter("@NotIn", SqlDbType.TinyInt);
            CompanyObjParms[1].Value = 0;

            ObjDs = ObjData.GetDataSet("BusinessUnit_ListData", CompanyObjParms, sqlCon);

            if (ObjDs.Tables[0].Rows.Count > 0)
            {
                // Zero means online, negative values mean logging is off, and positive values show
                // a countdown. A value outside the Int16 range throws and ends up in the catch.
                if (Convert.ToInt16(ObjDs.Tables[0].Rows[0]["ActivationRemainingTime"]) != 0)
                {
                    if (Convert.ToInt16(ObjDs.Tables[0].Rows[0]["ActivationRemainingTime"]) <= -1)
                    {
                        lblRegisterInfo.Text = "Communication Offline ( Data Logging Off )";
                    }
                    else
                    {
                        // Integer division rounds down, then 1 is added. For example, 125 gives
                        // 125/60 = 2, plus 1 is 3 minutes. Both 3540 and 3600 reach 60 or more and
                        // are shown as 60.
                        if ((Convert.ToInt16(ObjDs.Tables[0].Rows[0]["ActivationRemainingTime"]) / 60) + 1 >= 60)
                            lblRegisterInfo.Text = "Communication Offline TIME LEFT : 60 MINUTES";
                        else
                            lblRegisterInfo.Text = "Communication Offline TIME LEFT : " + ((Convert.ToInt16(ObjDs.Tables[0].Rows[0]["ActivationRemainingTime"]) / 60) + 1).ToString() + " MINUTES";
                    }
                    imgCommunication.Src = "../Images/CommunicationRed.png";

                    // In any non-zero state the icon's visibility flips on each call, so repeated
                    // calls make it alternate between shown and hidden.
                    if (imgCommunication.Visible == false)
                    {
                        imgCommunication.Visible = true;
                    }
                    else
                    {
                        imgCommunication.Visible = false;
                    }
                }
                else
                {
                    lblRegisterInfo.Text = "Communication Online";
                    imgCommunication.Src = "../Images/CommunicationGreen.png";
                    // The online state always shows the icon, which ends any alternation left by
                    // an earlier offline call.
                    imgCommunication.Visible = true;
                }
            }
        }
        catch
        {
            // Any exception in the lookup or conversions leaves an empty status label instead of
            // an error.
            lblRegisterInfo.Text = "";
        }
        finally
        {
            ObjDs = null;
            ObjData = null;
        }
    }

    #endregion
}
