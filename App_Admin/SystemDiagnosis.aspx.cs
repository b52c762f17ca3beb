/*
 * Drives an admin page that monitors equipment and service status in two grids and lets the user
 * reset equipment or flag services for restart. Page_Load reads the page-access flags and session
 * identifiers into hidden fields. On first load it fills the business-unit list and binds both
 * grids through BindData and BindServiceStatusData, which stored procedures feed with DataSets.
 * Timer1 re-runs the same two binds on every tick, and the start/stop button switches that polling
 * on or off. Row-bound handlers turn raw status codes into coloured Online/Offline text. The reset
 * and restart buttons write to the database and then rebind.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

public partial class SystemDiagnosis : System.Web.UI.Page
{
    #region --------------------- Variables ---------------------

    /// <summary>
    /// Holds the access-flag string for this page, filled on each Page_Load; each character
    /// position is one right, with "1" meaning granted.
    /// </summary>
    string PgAccess = "";

    /// <summary>
    /// Shared helper used for the access lookup and for every user alert on this page.
    /// </summary>
    GeneralFunction GenFunction = new GeneralFunction();
    /// <summary>
    /// Shared helper that fills the business-unit drop-down from a stored procedure.
    /// </summary>
    PopulateObject FillObject = new PopulateObject();

    #endregion ---------------- End Variables ------------------
    #region --------------------- Events ---------------------

    protected void Page_PreInit(object sender, EventArgs e)
    {
        // The theme has to be set in PreInit, because ASP.NET rejects theme changes made later in
        // the page lifecycle.
        Page.Theme = ConfigurationManager.AppSettings["ColorTheme"];
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // The access string needs at least four characters, or the Substring calls below throw;
        // only the second flag (add) is acted on.
        PgAccess = new GeneralFunction().PageAccess(this.Page);
        Page.Header.DataBind();
        string showRight = PgAccess.Substring(0, 1);
        string addRight = PgAccess.Substring(1, 1);
        string editRight = PgAccess.Substring(2, 1);
        string deleteRight = PgAccess.Substring(3, 1);
        // The reset button is enabled only with add rights, and imgBtnReset_Click checks this
        // state again before doing anything.
        imgBtnReset.Enabled = addRight == "1";

        // Set on every request, before any data-layer call in this request runs.
        Context.Items["DBType"] = "0";

        // These session values must exist, or ToString throws; GridDataSource and
        // imgBtnReset_Click read the branch and business-unit ids back from these hidden fields.
        hdnUserId.Value = Session["UserId"].ToString();
        hdnBusinessUnitId.Value = Session["BusinessUnitId"].ToString();
        hdnBranchId.Value = Session["BranchId"].ToString();
        if (IsPostBack == false)
        {
            FillObject.FillDropDown("BusinessUnit_Populate", cmbBusinessUnitId, "Comm. Group");
            // First load only; postbacks keep the grids from view state or rebind them through the
            // timer and button handlers.
            hdnRecordKeyId.Value = "1";
            BindData();
            BindServiceStatusData();
        }
        else
        {
            // On postbacks, such as timer ticks, resizeObject runs again on the client after the
            // partial update.
            ScriptManager.RegisterStartupScript(Page, Page.GetType(), "jsCall", "resizeObject();", true);
        }

    }
    protected void SetRegistrationInfo()
    {

        string[] RegistrationInfo = Session["RegistrationInfo"].ToString().Split(',');
        for (int I = 0; I < RegistrationInfo.Length; I++)
        {
            Control ctrl = Page.FindControl("txtDetail" + (I + 1).ToString().Trim());
            if (ctrl != null)
            {
                // Only empty boxes are filled, so text the user already typed is kept; any control
                // found under that name must be a TextBox, or the cast throws.
                if (((TextBox)ctrl).Text == "")
                {
                    ((TextBox)ctrl).Text = RegistrationInfo[I].ToString().Trim();
                    ((TextBox)ctrl).ToolTip = RegistrationInfo[I].ToString().Trim();

                }
            }
        }
    }
    #endregion ---------------- End Events ------------------
    #region ---------------- User-Defined Functions ----------------

    private void DeviceMasterWrite(string Did)
    {
        iERP_DataLayer dbLayer = new iERP_DataLayer();
        SqlParameter[] param = new SqlParameter[8];
        try
        {
            param[0] = new SqlParameter("@DeviceMasterId", SqlDbType.BigInt);
            param[0].Value = Did;

            param[1] = new SqlParameter("@DeviceMasterParameterNo", SqlDbType.TinyInt);
            param[1].Value = "1";

            param[2] = new SqlParameter("@UserId", SqlDbType.BigInt);
            param[2].Value = Convert.ToInt64(Session["UserId"]);

            param[3] = new SqlParameter("@SettingParameterType", SqlDbType.NVarChar, 5);
            param[3].Value = "SYD";

            param[4] = new SqlParameter("@SettingParameterLabel", SqlDbType.NVarChar, 100);
            param[4].Value = "";

            param[5] = new SqlParameter("@SettingParameterValue", SqlDbType.NVarChar, 50);
            param[5].Value = "";

            param[6] = new SqlParameter("@Status", SqlDbType.NVarChar, 10);
            param[6].Value = "P";

            param[7] = new SqlParameter("@Comments", SqlDbType.NVarChar, 255);
            param[7].Value = "";

            dbLayer.ExecuteNonQuery("DeviceMasterWrite_Manage", param);
        }
        catch (Exception ex)
        {
            GenFunction.AlertUser(ex.Message.ToString(), this.Page);
        }
        finally
        {
            dbLayer = null;
        }
    }

    private void BindData()
    {
        try
        {
            GVEquipmentDiagnosis.DataSource = GridDataSource();
            // The session copy acts as a marker: ItemDataBound formats the status column only
            // while this key is present.
            Session.Add("GVEquipmentDiagnosisTempData", GridDataSource());
            GVEquipmentDiagnosis.DataBind();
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
            // On a query failure the data source returns an empty DataSet, so the grid binds with
            // no rows after the alert is shown.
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
        iERP_DataLayer dbLayer = new iERP_DataLayer();
        DataSet dsLocal = new DataSet();

        SqlParameter[] param = new SqlParameter[2];
        // Both ids are passed as zero; the stored procedure decides which rows that returns.
        param[0] = new SqlParameter("@BusinessUnitId", SqlDbType.BigInt); param[0].Value = 0;
        param[1] = new SqlParameter("@ServiceStatusId", SqlDbType.BigInt); param[1].Value = 0;

        try
        {
            dsLocal = dbLayer.GetDataSet("ServiceStatus_ListData", param);
            return dsLocal;
        }
        catch (Exception ex)
        {
            GenFunction.AlertUser(ex.Message.ToString(), this.Page);
        }
        finally
        {
            dbLayer = null;
        }

        // Reached only after the catch, and returns the empty DataSet created above.
        return dsLocal;
    }
    private DataSet GridDataSource()
    {
        iERP_DataLayer dbLayer = new iERP_DataLayer();
        DataSet dsLocal = new DataSet();

        SqlParameter[] param = new SqlParameter[4];
        param[0] = new SqlParameter("@EquipmentMasterId", SqlDbType.BigInt); param[0].Value = 0;
        // The branch comes from the hidden field that Page_Load fills from the session on every
        // request.
        param[1] = new SqlParameter("@BranchId", SqlDbType.BigInt); param[1].Value = hdnBranchId.Value;
        param[2] = new SqlParameter("@BusinessUnitId", SqlDbType.BigInt); param[2].Value = 0;
        param[3] = new SqlParameter("@EquipmentStatus", SqlDbType.BigInt); param[3].Value = 0;

        try
        {
            dsLocal = dbLayer.GetDataSet("EquipmentMaster_ListData", param);
            return dsLocal;
        }
        catch (Exception ex)
        {
            GenFunction.AlertUser(ex.Message.ToString(), this.Page);

        }
        finally
        {
            dbLayer = null;
        }
        return dsLocal;
    }

    protected void SortRecords(object sender, GridViewSortEventArgs e)
    {
        // Sorting re-queries the database rather than reusing the session copy, so sorted rows
        // reflect the current data.
        DataSet ds = GridDataSource();
        if (ds != null)
        {
            DataView dataView = new DataView(ds.Tables[0]);

            dataView.Sort = GetSortExpression(e);
            GVEquipmentDiagnosis.DataSource = dataView;
            GVEquipmentDiagnosis.DataBind();
        }
    }
    /// <summary>
    /// Toggles the direction for repeated clicks on the same column and resets it when the column
    /// changes. Example: the first click on "Name" returns "Name " (default ascending) and stores
    /// ASC; a second click returns "Name DESC"; a third returns "Name ASC".
    /// </summary>
    private string GetSortExpression(GridViewSortEventArgs e)
    {
        string sortDirection = string.Empty;
        // Column names are compared in lower case, so "Name" and "name" count as the same column.
        if ((ViewState["SortExpression"] != null) && (!ViewState["SortExpression"].ToString().Equals(e.SortExpression.ToLower())))
        {
            ViewState["SortDirection"] = null;
        }

        if (ViewState["SortDirection"] != null)
        {
            if (ViewState["SortDirection"].ToString().Equals("ASC"))
            {
                sortDirection = "DESC";
                ViewState["SortDirection"] = "DESC";
            }
            else
            {
                sortDirection = "ASC";
                ViewState["SortDirection"] = "ASC";
            }
        }
        else
        {
            ViewState["SortDirection"] = "ASC";
        }

        ViewState["SortExpression"] = e.SortExpression.ToLower();
        return e.SortExpression + " " + sortDirection;
    }

    protected void ItemDataBound(Object sender, GridViewRowEventArgs e)
    {
        try
        {
            if ((e.Row.RowType == DataControlRowType.DataRow) || (e.Row.RowType == DataControlRowType.Separator))
            {
                e.Row.Attributes["onmouseover"] = "HighLightRow(this, true);";
                e.Row.Attributes["onmouseout"] = "HighLightRow(this, false);";
                int index = e.Row.RowIndex;
                // Rows with no data index get no status formatting.
                if (index == -1) return;


                if (Session["GVEquipmentDiagnosisTempData"] != null)
                {
                    e.Row.Cells[3].Font.Bold = true;
                    // A row shows Online only when both cell 8 and cell 3 are "0"; any other value
                    // in either cell shows Offline in red. For example, cell 8 "0" with cell 3 "1"
                    // gives Offline.
                    if (e.Row.Cells[8].Text == "0")
                    {
                        if (e.Row.Cells[3].Text == "0")
                        {
                            e.Row.Cells[3].Text = "Online";
                            e.Row.Cells[3].ForeColor = System.Drawing.Color.Green;
                        }
                        else
                        {
                            e.Row.Cells[3].Text = "Offline";
                            e.Row.Cells[3].ForeColor = System.Drawing.Color.Red;
                        }
                    }
                    else
                    {
                        e.Row.Cells[3].Text = "Offline";
                        e.Row.Cells[3].ForeColor = System.Drawing.Color.Red;
                    }


                }

            }
        }
        catch
        {
            throw;
        }
    }
    protected void GVServiceStatus_ItemDataBound(object sender, GridViewRowEventArgs e)
    {
        try
        {
            if ((e.Row.RowType == DataControlRowType.DataRow) || (e.Row.RowType == DataControlRowType.Separator))
            {

                e.Row.Attributes["onmouseover"] = "HighLightRow(this, true);";
                e.Row.Attributes["onmouseout"] = "HighLightRow(this, false);";
                int index = e.Row.RowIndex;
                if (index == -1) return;

                if (e.Row.Cells[1].Text.Contains("DONGLE"))
                {
                    // GridView renders an empty cell as "&nbsp;", so that case is checked as well
                    // as the empty string; a DONGLE row is green only when its status has text
                    // without FAILED.
                    if (e.Row.Cells[2].Text.Contains("FAILED") || e.Row.Cells[2].Text == "" || e.Row.Cells[2].Text == "&nbsp;")
                    {
                        e.Row.Cells[1].ForeColor = System.Drawing.Color.Red;
                    }
                    else
                    {
                        e.Row.Cells[1].ForeColor = System.Drawing.Color.Green;
                    }
                }

            }
        }
        catch
        {
            throw;
        }
    }



    protected void Timer1_Tick(object sender, EventArgs e)
    {
        // Each tick refreshes both grids, so equipment and service status stay in step.
        BindData();
        BindServiceStatusData();
    }
    protected void Timer2_Tick(object sender, EventArgs e)
    {
    }

    protected void imgbtnStartStop_Click(object sender, ImageClickEventArgs e)
    {
        // The tooltip and image always show the action the next click will take.
        if (Timer1.Enabled)
        {
            Timer1.Enabled = false;
            imgbtnStartStop.ToolTip = "Start Diagnosis";
            imgbtnStartStop.ImageUrl = "~/Images/Start.png";
        }
        else
        {
            Timer1.Enabled = true;
            imgbtnStartStop.ToolTip = "Stop Diagnosis";
            imgbtnStartStop.ImageUrl = "~/Images/Stop.png";
        }
    }
    protected void imgBtnReset_Click(object sender, ImageClickEventArgs e)
    {
        // Guards against a postback that raises the click while the button is disabled for users
        // without add rights.
        if (!imgBtnReset.Enabled) return;
        iERP_DataLayer dbLayer = new iERP_DataLayer();
        SqlParameter[] param = new SqlParameter[2];
        string EquipmentID = "";
        try
        {
            foreach (GridViewRow gr in GVEquipmentDiagnosis.Rows)
            {
                // Builds a comma list from the id column of the rows now shown; for ids 5, 7 and 9
                // this gives "5,7,9," and then "5,7,9" after TrimEnd. With no rows the list is
                // empty.
                EquipmentID = EquipmentID + gr.Cells[1].Text + ",";
            }

            param[0] = new SqlParameter("@EquipmentMasterId", SqlDbType.NVarChar, 500);
            param[0].Value = EquipmentID.TrimEnd(',');

            param[1] = new SqlParameter("@BranchId", SqlDbType.BigInt);
            param[1].Value = hdnBranchId.Value;

            dbLayer.ExecuteNonQuery("EquipmentMasterOnlineStatus_Update", param);

            long BusinessUnitId;
            // A business-unit id that does not parse as a number is replaced by an empty argument.
            string BusinessUnitArg = long.TryParse(hdnBusinessUnitId.Value, out BusinessUnitId) ? BusinessUnitId.ToString() : "";
            dbLayer.ExecuteSql("EXec ServiceStatus_Update " + BusinessUnitArg);

            GenFunction.AlertUser("Equipment Reset Successfully !!", this.Page);
            BindData();
            BindServiceStatusData();
            // Polling restarts after a reset, so status changes show up on the following ticks.
            Timer1.Enabled = true;
            imgbtnStartStop.ToolTip = "Stop Diagnosis";
        }
        catch (Exception ex)
        {
            GenFunction.AlertUser(ex.Message.ToString(), this.Page);

        }
        finally
        {
            dbLayer = null;
        }
    }

    protected void imgBtnStartStopServerService_Click(object sender, ImageClickEventArgs e)
    {
        iERP_DataLayer dbLayer = new iERP_DataLayer();
        // No WHERE clause, so every ApplicationSetup row is flagged for restart.
        string strsql = "update ApplicationSetup set ServiceRestart = 1";
        try
        {
            dbLayer.ExecuteSqlNonQuery(strsql);
            // Any exception leaves the page without a message, so the user sees no confirmation
            // when the update fails.
            ScriptManager.RegisterClientScriptBlock(this.Page, this.Page.GetType(), "jsCall", "alert('Server Service will be restart in few minutes...');", true);
        }
        catch { }

    }
    protected void imgBtnStartStopLocalService_Click(object sender, ImageClickEventArgs e)
    {
        // Index 0 is skipped, so nothing is written until an actual business unit is selected.
        if (cmbBusinessUnitId.SelectedIndex > 0)
        {
            iERP_DataLayer dbLayer = new iERP_DataLayer();
            long BusinessUnitId;
            // If the selected value does not parse, BusinessUnitId stays 0 and the update targets
            // id 0.
            long.TryParse(cmbBusinessUnitId.SelectedValue, out BusinessUnitId);
            string strsql = "update BusinessUnit set ServiceRestart = 1 where BusinessUnitId = " + BusinessUnitId;
            try
            {
                dbLayer.ExecuteSqlNonQuery(strsql);
                // The list is refilled after the update, which resets the selection.
                FillObject.FillDropDown("BusinessUnit_Populate", cmbBusinessUnitId, "Comm. Group");
                ScriptManager.RegisterClientScriptBlock(this.Page, this.Page.GetType(), "jsCall", "alert('Local Service will be restart in few minutes...');", true);
            }
            catch { }
        }

    }
    #endregion ---------------- End Functions ---------------
}
