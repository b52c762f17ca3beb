/*
 * Code-behind for a page that shows component running hours for one piece of equipment and lets
 * the user request a reset of one component's counter. On first load, Page_Load fills the
 * equipment list and picks an equipment. It then calls GetLowHighValue to fill hidden fields that
 * Bind uses to load the running-hours list. BindEquipmentWriteStatus loads the grid of pending
 * write requests. Two timers poll: tmrTemp rebinds the running-hours list and Timer1 rebinds the
 * request grid. Resets and cancellations are sent as rows through the EquipmentMasterWrite stored
 * procedures, and the grid shows their status.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.Web.Services;
using System.Web.Script.Serialization;

public partial class ComponentRunningHours : System.Web.UI.Page
{
    GeneralFunction GenFunction = new GeneralFunction();
    PopulateObject FillObject = new PopulateObject();
    string PgAccess = "";

    protected void Page_PreInit(object sender, EventArgs e)
    {
        this.Page.Theme = ConfigurationManager.AppSettings["ColorTheme"];
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        Page.Header.DataBind();
        if (Request.QueryString["MDN"] != null)
            Session["MENUNAME"] = Request.QueryString["MDN"].ToString();
        // PageAccess returns a rights string read by position: show, add, edit, delete. It must
        // have at least four characters, or Substring throws.
        PgAccess = new GeneralFunction().PageAccess(this.Page);
        string showRight = PgAccess.Substring(0, 1);
        string addRight = PgAccess.Substring(1, 1);
        string editRight = PgAccess.Substring(2, 1);
        string deleteRight = PgAccess.Substring(3, 1);
        Context.Items["DBType"] = "0";
        // Reset is allowed when either the add or the edit flag is "1". btnReset_Click checks this
        // same Enabled state again.
        if (addRight == "1" || editRight == "1")
        {
            btnReset.Enabled = true;
        }
        else
        {
            btnReset.Enabled = false;
        }

        // The session values are copied into hidden fields on every request, so the handlers below
        // can read them. A missing session key makes ToString throw here.
        hdnUserId.Value = Session["UserId"].ToString();
        hdnBusinessUnitId.Value = Session["BusinessUnitId"].ToString();
        hdnBranchId.Value = Session["BranchId"].ToString();
        if (!IsPostBack)
        {
            try
            {
                GenFunction.UpdateUserLogMaster((Convert.ToInt32(Session["UserId"])), Request.ServerVariables["REMOTE_HOST"].ToString(), "e");
            }
            catch (Exception ex)
            { GenFunction.AlertUser(ex.Message.ToString(), Page); }
            // Loads the equipment list for the current branch. The filter string holds entries of
            // the form name@type@size=value, joined by "~".
            FillObject.FillDropDown("EquipmentMaster_Populate", "EquipmentStatus@TINYINT@0=0~BranchId@Bigint@0=" + hdnBranchId.Value.ToString() + "", cmbInstrument, "Equipment");
            // Index 0 counts as no selection everywhere on this page, so at least two items are
            // needed to show data.
            if (cmbInstrument.Items.Count > 1)
            {
                cmbInstrument.SelectedIndex = 1;
                if (Request.QueryString["Eid"] != null)
                {
                    // An Eid in the query string replaces the default first equipment.
                    // cmbInstrument_SelectedIndexChanged passes it through a redirect.
                    cmbInstrument.SelectedValue = Convert.ToString(Request.QueryString["Eid"]);
                }
                Session["EquipmentId"] = "0";
                // GetLowHighValue must run before Bind, because Bind reads hdnEquipmenttypeGroup.
                GetLowHighValue();
                Bind();
                BindEquipmentWriteStatus();
                pnlData.Visible = true;
            }
            else
            {
                pnlData.Visible = false;
            }
        }
        else
        {
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "jsCall", "resizeObject();", true);
        }
        // This runs on every request, including timer postbacks, so each request with a selected
        // equipment calls DeviceMasterWrite again.
        if (cmbInstrument.SelectedIndex > 0)
        {
            DeviceMasterWrite(cmbInstrument.SelectedValue);
        }
    }

    /// <summary>
    /// Queues one write request for equipment Did with type "RUNHR", label "SYSTEM", an empty value
    /// and status "P". It uses the same ten-parameter layout as btnReset_Click. The string values
    /// are converted by SqlClient to the declared SQL types. Any error is shown to the user as an
    /// alert.
    /// </summary>
    private void DeviceMasterWrite(string Did)
    {
        iERP_DataLayer ObjData = new iERP_DataLayer();
        SqlParameter[] ParamList = new SqlParameter[10];

        try
        {
            ParamList[0] = new SqlParameter("@hdnBusinessUnitId", SqlDbType.BigInt);
            ParamList[0].Value = hdnBusinessUnitId.Value;
            ParamList[1] = new SqlParameter("@hdnBranchId", SqlDbType.BigInt);
            ParamList[1].Value = hdnBranchId.Value;
            ParamList[2] = new SqlParameter("@EquipmentMasterId", SqlDbType.BigInt);
            ParamList[2].Value = Did;
            ParamList[3] = new SqlParameter("@EquipmentMasterParameterNo", SqlDbType.TinyInt);
            ParamList[3].Value = "1";
            ParamList[4] = new SqlParameter("@UserId", SqlDbType.BigInt);
            ParamList[4].Value = Convert.ToInt64(hdnUserId.Value);
            ParamList[5] = new SqlParameter("@SettingParameterType", SqlDbType.NVarChar, 10);
            ParamList[5].Value = "RUNHR";
            ParamList[6] = new SqlParameter("@SettingParameterLabel", SqlDbType.NVarChar, 100);
            ParamList[6].Value = "SYSTEM";
            ParamList[7] = new SqlParameter("@SettingParameterValue", SqlDbType.NVarChar, 50);
            ParamList[7].Value = string.Empty;
            ParamList[8] = new SqlParameter("@Status", SqlDbType.NVarChar, 10);
            ParamList[8].Value = "P";
            ParamList[9] = new SqlParameter("@Comments", SqlDbType.NVarChar, 255);
            ParamList[9].Value = string.Empty;
            ObjData.ExecuteNonQuery("EquipmentMasterWrite_Manage", ParamList);
        }
        catch (Exception e)
        {
            GenFunction.AlertUser(e.Message.ToString(), Page);
        }
        finally { ObjData = null; }
    }

    /// <summary>
    /// Reads the first row of EquipmentMaster_ListData for the selected equipment into
    /// hdnEquipmenttypeGroup and hdnVersion. Any error is swallowed, and the hidden fields keep
    /// their earlier values.
    /// </summary>
    public void GetLowHighValue()
    {
        iERP_DataLayer s_ObjData = new iERP_DataLayer();
        DataSet objDataSet = new DataSet();
        long EquipmentMasterId;
        // If the selected value cannot be parsed, TryParse leaves EquipmentMasterId at 0. Only a
        // long formatted with the invariant culture is added to the SQL text.
        long.TryParse(cmbInstrument.SelectedValue, out EquipmentMasterId);
        string s_Sql = "Execute EquipmentMaster_ListData " + EquipmentMasterId.ToString(CultureInfo.InvariantCulture);

        try
        {
            objDataSet = s_ObjData.GetDataSetSql(s_Sql);
            if (objDataSet.Tables[0].Rows.Count > 0)
            {
                hdnEquipmenttypeGroup.Value = objDataSet.Tables[0].Rows[0]["EquipmentTypeGroup"].ToString();
                hdnVersion.Value = GenFunction.TranslateNumber(objDataSet.Tables[0].Rows[0]["Version"].ToString());
                Convert.ToInt32(hdnVersion.Value);
            }
        }
        catch  { }
        finally { s_ObjData = null; }
    }
    protected void cmbInstrument_SelectedIndexChanged(object sender, EventArgs e)
    {
        // A real selection reloads the page through a redirect with Eid in the query string. The
        // !IsPostBack path in Page_Load then selects that equipment and binds all the data.
        if (cmbInstrument.SelectedIndex > 0)
        {
            Response.Redirect("ComponentRunningHours.aspx?PgAccess=" + Request.QueryString["PgAccess"].ToString() + "&Eid=" + cmbInstrument.SelectedValue + "");
            pnlData.Visible = true;
        }
        else
        {
            pnlData.Visible = false;
            pnlWriteEvent.Visible = false;
        }
    }
    /// <summary>
    /// Loads the running-hours rows for the selected equipment into DLCRH, filtered by equipment
    /// type group and equipment id. Errors are swallowed, and the list keeps its last contents.
    /// </summary>
    public void Bind()
    {
        string FilterStr = "";
        string ProcedureName = "";
        try
        {
            if (cmbInstrument.SelectedValue != "0")
            {
                FilterStr = "EquipmentTypeGroup@nvarchar@5=" + hdnEquipmenttypeGroup.Value + "~EquipmentMasterId@bigint@0=" + cmbInstrument.SelectedValue;
            }
            else
            {
                // When the selected value is "0", both filter values are left blank.
                FilterStr = "EquipmentTypeGroup@nvarchar@5=" + "" + "~EquipmentMasterId@bigint@0="+ "";
            }
            ProcedureName = "EquipmentComponentRunningHours_ListData";
            FillObject.FillDataListLoad(ProcedureName, FilterStr, DLCRH, 10);
            int N = DLCRH.Items.Count;
        }
        catch  { }

    }
    /// <summary>
    /// Gives the cell the class "real-time-summary-Red" when the value label reads exactly "OFF",
    /// and "real-time-summary-text2" otherwise. Items without these controls throw inside the try
    /// and are skipped.
    /// </summary>
    protected void DLCRH_ItemDataBound(object sender, DataListItemEventArgs e)
    {
        try
        {
            Label lblName = (Label)e.Item.FindControl("lblName");
            Label lblValue = (Label)e.Item.FindControl("lblValue");
            HtmlTableCell td = (HtmlTableCell)e.Item.FindControl("td");

            if (lblValue.Text == "OFF")
            {
                td.Attributes.Add("class", "real-time-summary-Red");
            }
            else
            {
                td.Attributes.Add("class", "real-time-summary-text2");
            }
        }
        catch  { }
    }
    /// <summary>
    /// Reports whether val parses as a Double with the given style, using the named culture. An
    /// unknown culture name makes the CultureInfo constructor throw, not return false.
    /// </summary>
    public bool isNumeric(string val, System.Globalization.NumberStyles NumberStyle, string CultureName)
    {
        Double result;
        return Double.TryParse(val, NumberStyle,
            new System.Globalization.CultureInfo(CultureName), out result);
    }
    /// <summary>
    /// Same as the overload above, but it parses with the current thread culture.
    /// </summary>
    public bool isNumeric(string val, System.Globalization.NumberStyles NumberStyle)
    {
        Double result;
        return Double.TryParse(val, NumberStyle,
            System.Globalization.CultureInfo.CurrentCulture, out result);
    }
    /// <summary>
    /// This periodic rebind replaces DLCRH's items, so it runs only while no row is checked (see
    /// chkId_SelectedIndexChanged).
    /// </summary>
    protected void tmrTemp_Tick(object sender, EventArgs e)
    {
        Bind();
    }

    /// <summary>
    /// Stops tmrTemp while any row in DLCRH is checked, so a timed rebind cannot clear the user's
    /// selection. When no row is checked, refresh starts again.
    /// </summary>
    protected void chkId_SelectedIndexChanged(object sender, EventArgs e)
    {
        DataListItem Item = (DataListItem)((Control)sender).NamingContainer;
        CheckBox chkId = (CheckBox)Item.FindControl("chkId");
        bool Selected = false;
        foreach (DataListItem Item1 in DLCRH.Items)
        {
            CheckBox chkId1 = (CheckBox)Item1.FindControl("chkId");
            if (chkId1.Checked == true)
            {
                Selected = true;
                break;
            }
        }
        if (Selected)
            tmrTemp.Enabled = false;
        else
            tmrTemp.Enabled = true;
    }
    /// <summary>
    /// Sends a reset request for exactly one checked component. Zero or several checked rows give
    /// an alert and no database call.
    /// </summary>
    protected void btnReset_Click(object sender, EventArgs e)
    {
        // This repeats the rights check from Page_Load, in case the event arrives while the button
        // is disabled.
        if (!btnReset.Enabled) return;
        iERP_DataLayer ObjData = new iERP_DataLayer();
        SqlParameter[] ParamList = new SqlParameter[10];
        bool Selected = false;
        int TotalSelect = 0;
        int itemNo = 1;
        int selectedItemNo = 0;
        string settingValue = string.Empty;
        try
        {
            foreach (DataListItem Item in DLCRH.Items)
            {
                CheckBox chkId = (CheckBox)Item.FindControl("chkId");
                Label lblRunHours = (Label)Item.FindControl("lblRunHours");

                if (chkId.Checked == true)
                {
                    Selected = true;
                    // Each checked row adds "0," to settingValue. With the one row allowed, the
                    // trim below leaves "0".
                    settingValue = settingValue+"" + 0 + ",";
                    TotalSelect +=1;
                    // selectedItemNo is the 1-based position of the checked row in DLCRH. The
                    // setting type and label below are chosen by that position alone, not by the
                    // row's data.
                    selectedItemNo = itemNo;
                } 
                itemNo++;
            }

            if (Selected == false)
            {
                GenFunction.AlertUser("Please Select Atleast One Record To Reset...", Page);
                return;
            }
            if (TotalSelect > 1)
            {
                GenFunction.AlertUser("Please Select  Only One Record To Reset...", Page);
                return;
            }


            settingValue = settingValue.TrimEnd(',');
            ParamList[0] = new SqlParameter("@hdnBusinessUnitId", SqlDbType.BigInt);
            ParamList[0].Value = hdnBusinessUnitId.Value;
            ParamList[1] = new SqlParameter("@hdnBranchId", SqlDbType.BigInt);
            ParamList[1].Value = hdnBranchId.Value;
            ParamList[2] = new SqlParameter("@EquipmentMasterId", SqlDbType.BigInt);
            ParamList[2].Value = cmbInstrument.SelectedValue;
            ParamList[3] = new SqlParameter("@EquipmentMasterParameterNo", SqlDbType.TinyInt);
            ParamList[3].Value = "1";
            ParamList[4] = new SqlParameter("@UserId", SqlDbType.BigInt);
            ParamList[4].Value = Convert.ToInt64(hdnUserId.Value);
            ParamList[5] = new SqlParameter("@SettingParameterType", SqlDbType.NVarChar, 10);
            // The position picks the setting type. For example, a check on the third row gives
            // selectedItemNo 3, which sends type "RSRHRDH" with label "DH" and value "0". Only
            // positions 1 to 6 are mapped.
            if (selectedItemNo == 1)
            {
                ParamList[5].Value = "RSRHRCOMP1";
            }
            else if (selectedItemNo == 2)
            {
                ParamList[5].Value = "RSRHRCOMP2";
            }
            else if (selectedItemNo == 3)
            {
                ParamList[5].Value = "RSRHRDH";
            }
            else if (selectedItemNo == 4)
            {
                ParamList[5].Value = "RSRHRHH1";
            }
            else if (selectedItemNo == 5)
            {
                ParamList[5].Value = "RSRHRHH2";
            }
            else if (selectedItemNo == 6)
            {
                ParamList[5].Value = "RSRHRCM";
            }

            ParamList[6] = new SqlParameter("@SettingParameterLabel", SqlDbType.NVarChar, 100);
            if (selectedItemNo == 1)
            {
                ParamList[6].Value = "COMP1";
            }
            else if (selectedItemNo == 2)
            {
                ParamList[6].Value = "COMP2";
            }
            else if (selectedItemNo == 3)
            {
                ParamList[6].Value = "DH";
            }
            else if (selectedItemNo == 4)
            {
                ParamList[6].Value = "HH1";
            }
            else if (selectedItemNo == 5)
            {
                ParamList[6].Value = "HH2";
            }
            else if (selectedItemNo == 6)
            {
                ParamList[6].Value = "CM";
            }
            ParamList[7] = new SqlParameter("@SettingParameterValue", SqlDbType.NVarChar, 50);
            ParamList[7].Value = settingValue;
            ParamList[8] = new SqlParameter("@Status", SqlDbType.NVarChar, 10);
            ParamList[8].Value = "P";
            ParamList[9] = new SqlParameter("@Comments", SqlDbType.NVarChar, 255);
            ParamList[9].Value = string.Empty;
            // The request is stored with status "P" and shows up in GVEquipmentWriteStatus. Timer1
            // is then turned on so the grid keeps refreshing its status.
            ObjData.ExecuteNonQuery("EquipmentMasterWrite_Manage", ParamList);
            GenFunction.UpdateUserAuditTrial(hdnUserId.Value, "Request To Reset Running Hours of " + cmbInstrument.SelectedItem.Text + " Sent Successfully");

            GenFunction.AlertUser("Request To Reset Running Hours of " + cmbInstrument.SelectedItem.Text + " Sent Successfully...", Page);
            Bind();
            tmrTemp.Enabled = true;
            BindEquipmentWriteStatus();
            Timer1.Enabled = true;   
        }
        catch
        {
            // Any exception in the steps above, including from the database call, is written to
            // the audit trail and shown as a failure.
            GenFunction.UpdateUserAuditTrial(hdnUserId.Value, "Request To Reset Running Hours of " + cmbInstrument.SelectedItem.Text + " Failed");

            GenFunction.AlertUser("Request To Reset Running Hours of  " + cmbInstrument.SelectedItem.Text + " Failed", Page);
        }
        finally { ObjData = null; }
    }
    /// <summary>
    /// Formats each request row in the write-status grid, reading cells by fixed position. The row
    /// checkbox is the second control in cell 0, the status is in cell 8 and a date is in cell 4.
    /// </summary>
    protected void ItemDataBoundWriteStatus(object sender, GridViewRowEventArgs e)
    {
        try
        {
            if (e.Row.RowType == DataControlRowType.DataRow || e.Row.RowType == DataControlRowType.Separator)
            {
                int rowIndex = e.Row.RowIndex;
                // Rows that are not bound to data have RowIndex -1 and are left unchanged.
                if (rowIndex == -1)
                    return;
                CheckBox chk = (CheckBox)e.Row.Cells[0].Controls[1];
                // A request whose status is CANCELED, DONE or FAILED cannot be selected for
                // cancelling again. The comparison ignores case and surrounding spaces.
                if (e.Row.Cells[8].Text.Trim().ToUpper() == "CANCELED" || e.Row.Cells[8].Text.Trim().ToUpper() == "DONE" || e.Row.Cells[8].Text.Trim().ToUpper() == "FAILED")
                {
                    chk.Enabled = false;
                }
                e.Row.Cells[4].Text = GenFunction.FormatNullableDateTimeWithOutSec(e.Row.Cells[4].Text);
            }
        }
        catch   { throw; }
    }
    /// <summary>
    /// Loads the write requests for the selected equipment and user into GVEquipmentWriteStatus.
    /// The request panel is shown only when the first table has rows. Errors are shown as alerts,
    /// and the panel's visibility is left as it was.
    /// </summary>
    private void BindEquipmentWriteStatus()
    {
        iERP_DataLayer s_ObjData = new iERP_DataLayer();
        DataSet objDataSet = new DataSet();
        SqlParameter[] s_Params = new SqlParameter[2];

        s_Params[0] = new SqlParameter("@EquipmentMasterId", SqlDbType.NVarChar, 500);
        s_Params[0].Value = cmbInstrument.SelectedValue;
        s_Params[1] = new SqlParameter("@UserId", SqlDbType.BigInt);
        s_Params[1].Value = hdnUserId.Value;

        try
        {
            objDataSet = s_ObjData.GetDataSet("EquipmentMasterWrite_ListData", s_Params);
            GVEquipmentWriteStatus.DataSource = objDataSet;
            GVEquipmentWriteStatus.DataBind();
            if (objDataSet.Tables[0].Rows.Count != 0)
            {
                pnlWriteEvent.Visible = true;
            }
            else
            {
                pnlWriteEvent.Visible = false;
            }
        }
        catch (Exception ex)
        {
            GenFunction.AlertUser(ex.Message.ToString(), this.Page);
        }
        finally { s_ObjData = null; }

    }
    /// <summary>
    /// Polls request status, so the grid follows each request as it leaves the "P" state.
    /// </summary>
    protected void Timer1_Tick(object sender, EventArgs e)
    {
        BindEquipmentWriteStatus();
    }
    /// <summary>
    /// Marks every checked request row as cancelled with status "C". The request id comes from cell
    /// 1, the equipment id from cell 2 and the label from cell 5 with " Cancelled" appended.
    /// </summary>
    protected void BtnCancel_Click(object sender, EventArgs e)
    {
        bool Selected = false;
        foreach (GridViewRow row in GVEquipmentWriteStatus.Rows)
        {
            CheckBox chkId = (CheckBox)row.Cells[0].Controls[1];

            if (chkId.Checked == true)
            {
                Selected = true;

                iERP_DataLayer s_ObjData = new iERP_DataLayer();
                SqlParameter[] s_InVarParams = new SqlParameter[5];
                s_InVarParams[0] = new SqlParameter("@EquipmentMasterWriteId", SqlDbType.BigInt);
                s_InVarParams[0].Value = row.Cells[1].Text;
                s_InVarParams[1] = new SqlParameter("@Status", SqlDbType.NVarChar, 5);
                s_InVarParams[1].Value = "C";
                s_InVarParams[2] = new SqlParameter("@EquipmentMasterId", SqlDbType.BigInt);
                s_InVarParams[2].Value = row.Cells[2].Text;
                s_InVarParams[3] = new SqlParameter("@ParameterLabel", SqlDbType.NVarChar, 100);
                s_InVarParams[3].Value = row.Cells[5].Text + " Cancelled";
                s_InVarParams[4] = new SqlParameter("@sssUserId", SqlDbType.BigInt);
                s_InVarParams[4].Value = hdnUserId.Value;
                try
                {
                    // Each checked row is sent on its own. A failure gives an alert for that row,
                    // and the loop goes on with the next rows.
                    s_ObjData.ExecuteNonQuery("EquipmentMasterWrite_Status_Manage", s_InVarParams);
                    GenFunction.AlertUser("Record Cancelled Successfully", this.Page);
                }
                catch (Exception ex)
                {
                    GenFunction.AlertUser(ex.Message.ToString(), this.Page);
                }
                finally { s_ObjData = null; }

            }
        }
        // The grid is rebound once after all rows are sent, so the checkbox states read in the
        // loop stay valid until the end.
        if (Selected)
            BindEquipmentWriteStatus();

        if (Selected == false)
            GenFunction.AlertUser("Select Atleast One Record To Cancel", this.Page);
    }
}
