/*
 * Serves an admin page that lists devices and service statuses from stored procedures, shows an
 * overall communication status, and refreshes all three on each timer tick. Page_Load reads an
 * access string whose third character enables the reset button, and binds data only on the first
 * request. A reset writes one pending record per listed device, then sends every listed id in one
 * comma-joined update, updates service status, rebinds, and restarts the timer. Each data helper
 * creates its own data layer object and reports errors through an alert instead of throwing.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using AjaxControlToolkit;
using System.Drawing;

public partial class SystemDiagnosis_Old : System.Web.UI.Page,System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Used by every method to show alert messages on this page.
    /// </summary>
    GeneralFunction GenFunction = new GeneralFunction();
    string PgAccess = "";

    protected void Page_Load(object sender, EventArgs e)
    {
        PgAccess = new GeneralFunction().PageAccess(this.Page);
        // PageAccess must return at least four characters, or Substring throws here; only the
        // third character (index 2) is used, and "1" enables the reset button.
        string showRight = PgAccess.Substring(0, 1);
        string addRight = PgAccess.Substring(1, 1);
        string editRight = PgAccess.Substring(2, 1);
        string deleteRight = PgAccess.Substring(3, 1);
        BtnReset.Enabled = editRight == "1";
        
        // Postbacks, including timer ticks, skip this binding; Timer1_Tick does its own refresh.
        if (!IsPostBack)
        {
            BindData();
            BindServiceStatusData();
            ApplicationSetupDisplay();
        }
    }
   
    protected void BtnReset_Click(object sender, EventArgs e)
    {
        // Server-side check so that a reset does not run when the edit flag has disabled the
        // button, even if the click event still arrives.
        if (!BtnReset.Enabled) return;
        iERP_DataLayer DBGatewayObj = new iERP_DataLayer();
        SqlParameter[] pr = new SqlParameter[1];
        string deviceIds = "";
        try
        {
            // Cell 1 of each row holds the device id; for rows 5 and 7 the list builds as "5,7,"
            // and TrimEnd gives "5,7", while an empty grid passes an empty string.
            // DeviceMasterWrite catches its own errors, so one failed row does not stop the loop.
            foreach (GridViewRow item in GVSYSTEMDIAGNOSIS.Rows)
            {
                deviceIds = deviceIds + item.Cells[1].Text + ",";
                DeviceMasterWrite(item.Cells[1].Text);
            }
            pr[0] = new SqlParameter("@DeviceMasterId", SqlDbType.NVarChar, 500);
            pr[0].Value = deviceIds.TrimEnd(',');
            DBGatewayObj.ExecuteNonQuery("DeviceMasterOnlineStatus_Update", pr);
            DBGatewayObj.ExecuteSql("EXec ServiceStatus_Update ");
            GenFunction.AlertUser("Device Reset Successfully !!", this.Page);
            BindData();
            BindServiceStatusData();
            ApplicationSetupDisplay();
            // Restarts the timer and sets the label to match, so btnStartStop_Click toggles from
            // the running state next.
            Timer1.Enabled = true;
            btnStartStop.Text = "Stop Diagnosis";
        }

        catch (Exception ex)
        {
            GenFunction.AlertUser(ex.Message.ToString(), this.Page);
        }
        finally
        {
            DBGatewayObj = null;
        }
    }
    private void DeviceMasterWrite(string Did)
    {
        iERP_DataLayer DBGatewayObj = new iERP_DataLayer();
        // Eight inputs for one device: parameter number 1, type "SYD", status "P", and an empty
        // label, value and comments.
        SqlParameter[] pr = new SqlParameter[8];
        try
        {
            //Inputs
            pr[0] = new SqlParameter("@DeviceMasterId", SqlDbType.BigInt);
            // The id string is converted to BigInt only when the command executes, so non-numeric
            // cell text fails there and is reported by the catch below.
            pr[0].Value = Did;
            pr[1] = new SqlParameter("@DeviceMasterParameterNo", SqlDbType.TinyInt);
            pr[1].Value = "1";
            pr[2] = new SqlParameter("@UserId", SqlDbType.BigInt);
            // A missing UserId session value converts to 0 rather than throwing.
            pr[2].Value = Convert.ToInt64(Session["UserId"]);
            pr[3] = new SqlParameter("@SettingParameterType", SqlDbType.NVarChar, 5);
            pr[3].Value = "SYD";
            pr[4] = new SqlParameter("@SettingParameterLabel", SqlDbType.NVarChar, 100);
            pr[4].Value = "";
            pr[5] = new SqlParameter("@SettingParameterValue", SqlDbType.NVarChar, 50);
            pr[5].Value = "";
            pr[6] = new SqlParameter("@Status", SqlDbType.NVarChar, 10);
            pr[6].Value = "P";
            pr[7] = new SqlParameter("@Comments", SqlDbType.NVarChar, 255);
            pr[7].Value = "";

            DBGatewayObj.ExecuteNonQuery("DeviceMasterWrite_Manage", pr);

        }
        catch (Exception ex)
        {
            GenFunction.AlertUser(ex.Message.ToString(), this.Page);
        }
        finally
        {
            DBGatewayObj = null;
        }
    }
    private void BindData()
    {
        try
        {
            GVSYSTEMDIAGNOSIS.DataSource = GridDataSource();
            // ItemDataBound only checks that this key exists before turning the status cell into
            // text, so it has to be set before DataBind runs.
            Session.Add("GVSYSTEMDIAGNOSISTempData", GridDataSource());
            GVSYSTEMDIAGNOSIS.DataBind();
        }
        catch (Exception ex)
        {
            GenFunction.AlertUser(ex.Message.ToString(), this.Page);
        }
    }
    private void BindServiceStatusData()
    {
        try
        {
            GVServiceStatus.DataSource = GridServiceStatusDataSource();
            GVServiceStatus.DataBind();
        }
        catch (Exception ex)
        {
            GenFunction.AlertUser(ex.Message.ToString(), this.Page);
        }
    }
    private DataSet GridServiceStatusDataSource()
    {
        iERP_DataLayer DBGatewayObj = new iERP_DataLayer();
        DataSet DBResultsetObj = new DataSet();
        SqlParameter[] pr = new SqlParameter[1];
        pr[0] = new SqlParameter("@ServiceStatusId", SqlDbType.BigInt);
        pr[0].Value = 0;
        try
        {
            // If the call throws, the empty DataSet created above, which has no tables, is
            // returned.
            DBResultsetObj = DBGatewayObj.GetDataSet("ServiceStatus_ListData", pr);
        }
        catch (Exception ex)
        {
            GenFunction.AlertUser(ex.Message.ToString(), this.Page);
        }
        finally
        {
            DBGatewayObj = null;
        }
        return DBResultsetObj;
    }
    
    private DataSet GridDataSource()
    {
        iERP_DataLayer DBGatewayObj = new iERP_DataLayer();
        DataSet DBResultsetObj = new DataSet();
        SqlParameter[] pr = new SqlParameter[1];
        pr[0] = new SqlParameter("@DeviceMasterId", SqlDbType.BigInt);
        pr[0].Value = 0;
        try
        {
            DBResultsetObj = DBGatewayObj.GetDataSet("DeviceMaster_ListData", pr);
        }
        catch (Exception ex)
        {
            GenFunction.AlertUser(ex.Message.ToString(), this.Page);
        }
        finally
        {
            DBGatewayObj = null;
        }
        // As with the service list, a failed query returns an empty DataSet with no tables rather
        // than null.
        return DBResultsetObj;
    }
    protected void SortRecords(object sender, GridViewSortEventArgs e)
    {
        // Re-queries the devices rather than reusing the session copy, then sorts a view of the
        // first table.
        DataSet DBResultsetObj = GridDataSource();
        if(DBResultsetObj != null)
        {
            DataView DVObj = new DataView(DBResultsetObj.Tables[0]);
            DVObj.Sort = GetSortExpression(e);
            GVSYSTEMDIAGNOSIS.DataSource = DVObj;
            GVSYSTEMDIAGNOSIS.DataBind();
        }
    }
    private String GetSortExpression(GridViewSortEventArgs e)
    {
        String SortDir = string.Empty;
        // Clicking a different column clears the stored direction; both sides are lower-cased, so
        // a change only in letter case counts as the same column.
        if (ViewState["SortExpression"] != null && !ViewState["SortExpression"].ToString().Equals(e.SortExpression.ToLower()))
        {
            ViewState["SortDirection"] = null;
        }
        if (ViewState["SortDirection"] != null)
        {
            if (ViewState["SortDirection"].ToString().Equals("ASC"))
            {
                SortDir = "DESC";
                ViewState["SortDirection"] = "DESC";
            }
            else
            {
                SortDir = "ASC";
                ViewState["SortDirection"] = "ASC";
            }
        }
        else
        {
            // The first click returns the column with a trailing space and no direction, which
            // DataView sorts ascending. For Name that gives "Name ", then "Name DESC" on the next
            // click, then "Name ASC".
            ViewState["SortDirection"] = "ASC";
        }
        ViewState["SortExpression"] = e.SortExpression.ToLower();
        return e.SortExpression + " " + SortDir;
    }
    protected void ItemDataBound(object sender, GridViewRowEventArgs e)
    {
        try
        {
            if (e.Row.RowType == DataControlRowType.DataRow || e.Row.RowType == DataControlRowType.Separator)
            {
                //Adding script for change row color on mouseover and mouseout
                e.Row.Attributes["onmouseover"] = "HighLightRow(this, true);";
                e.Row.Attributes["onmouseout"] = "HighLightRow(this, false);";
                
                int Index = e.Row.RowIndex;
                // A RowIndex of -1 means the row has no data position, so no status text is set on
                // it.
                if (Index == -1) { return; }
                if (Session["GVSYSTEMDIAGNOSISTempData"] != null)
                {                   
                    e.Row.Cells[3].Font.Bold = true;
                    // Column 3 holds a status value: "0" shows a green Online, and any other text,
                    // including empty, shows a red Offline.
                    if (e.Row.Cells[3].Text == "0") { e.Row.Cells[3].Text = "Online"; e.Row.Cells[3].ForeColor = Color.Green; } else { e.Row.Cells[3].Text = "Offline"; e.Row.Cells[3].ForeColor = Color.Red; }
                }
             }
        }catch
        {
            throw;
        }
    }
    private void ApplicationSetupDisplay()
    {
        iERP_DataLayer DBGatewayObj = new iERP_DataLayer();
        DataSet DBResultsetObj = new DataSet();
        try
        {
            DBResultsetObj = DBGatewayObj.GetDataSet("ApplicationSetup_ListData");
            if (DBResultsetObj.Tables[0].Rows.Count > 0)
            {
                Session["CompanyName"] = DBResultsetObj.Tables[0].Rows[0]["CompanyName"].ToString();
                // Only the first row is read. A CommunicationStatus of "1" shows the offline image
                // and label, and any other value shows online. An empty table leaves both controls
                // unchanged.
                if (DBResultsetObj.Tables[0].Rows[0]["CommunicationStatus"].ToString() == "1")
                {
                    btncommunication.ImageUrl = "~/Images/offline.png";
                    lblcommunication.Text = "Communication Offline";
                }
                else
                {
                    btncommunication.ImageUrl = "~/Images/online.png";
                    lblcommunication.Text = "Communication Online";
                }
                
            }

        }
        catch (Exception ex)
        {
            GenFunction.AlertUser(ex.Message.ToString(), this.Page);
        }
        finally
        {
            // If GetDataSet throws, the empty DataSet created above is the one disposed here.
            DBResultsetObj.Dispose();
            DBGatewayObj = null;
        }

    }

    protected void Timer1_Tick(object sender, EventArgs e)
    {
        // Each tick refreshes both grids and the communication status, because Page_Load binds
        // only on the first request.
        BindData();
        BindServiceStatusData();
        ApplicationSetupDisplay();
    }
    protected void btnStartStop_Click(object sender, EventArgs e)
    {
        // Toggles the timer and keeps the button text in step with it; a successful reset always
        // turns the timer back on.
        if (Timer1.Enabled)
        {
            Timer1.Enabled = false;
            btnStartStop.Text = "Start Diagnosis";
        }
        else
        {
            Timer1.Enabled = true;
            btnStartStop.Text = "Stop Diagnosis";
        }
    }
}
