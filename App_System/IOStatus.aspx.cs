/*
 * Shows live readings for one piece of equipment chosen from a branch-filtered dropdown. On the
 * first load, the page refreshes the branch's real values and fills the dropdown. It then reads
 * the selected equipment's limits and type group, and binds the temperature, humidity, input and
 * output lists. GetLowHighValue must run before the Bind methods because it sets
 * hdnEquipmenttypeGroup, hdnVersion and the limit text boxes. Those values decide which axis is
 * queried, which rows show, and which CSS class each ItemDataBound handler gives a reading. Every
 * load with a selection writes pending "P" rows through EquipmentMasterWrite_Manage, and for TC
 * groups tmrTemp_Tick reads back the IOCS and IOCSP rows for the same user and parameter number.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

/// <summary>
/// Summary description Page Name: IOStatus.aspx
/// </summary>
public partial class IOStatus : System.Web.UI.Page
{
    /// <summary>
    /// Filled from PageAccess in Page_Load; its first four characters are read as the show, add,
    /// edit and delete flags.
    /// </summary>
    string PgAccess = "";
    GeneralFunction GenFunction = new GeneralFunction();
    PopulateObject FillObject = new PopulateObject();
    /// <summary>
    /// The theme is set in PreInit because ASP.NET only accepts a Page.Theme change up to this
    /// event and throws InvalidOperationException later.
    /// </summary>
    protected void Page_PreInit(object sender, EventArgs e)
    {
        this.Page.Theme = System.Configuration.ConfigurationManager.AppSettings["ColorTheme"];
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // Resolves data-binding expressions in the page head on every request, postbacks included.
        Page.Header.DataBind();
        if (Request.QueryString["MDN"] != null)
        {
            // Keeps the menu name from the MDN query value in session, so later requests without
            // MDN still have it.
            Session["MENUNAME"] = Request.QueryString["MDN"].ToString();
        }

        PgAccess = new GeneralFunction().PageAccess(this.Page);
        // A PgAccess value shorter than four characters makes one of these Substring calls throw
        // ArgumentOutOfRangeException before anything else loads.
        string showRight = PgAccess.Substring(0, 1);
        string addRight = PgAccess.Substring(1, 1);
        string editRight = PgAccess.Substring(2, 1);
        string deleteRight = PgAccess.Substring(3, 1);

        // Context.Items lives for this request only, so DBType is set again on every load.
        Context.Items["DBType"] = "0";

        // These hidden fields carry the session ids into the data calls below; a missing session
        // key makes ToString throw NullReferenceException here.
        hdnUserId.Value = Session["UserId"].ToString();
        hdnBusinessUnitId.Value = Session["BusinessUnitId"].ToString();
        hdnBranchId.Value = Session["BranchId"].ToString();
        if (!IsPostBack)
        {
            try
            {
                //Defines User StatusID
                GenFunction.UpdateUserLogMaster(Convert.ToInt32(Session["UserId"]), Request.ServerVariables["REMOTE_HOST"].ToString(), "e");
            }
            catch (Exception ex)
            {
                // A failure in the log update only raises an alert; the first-load binding below
                // still runs.
                GenFunction.AlertUser(ex.Message.ToString(), this.Page);
            }


            divEdit.Visible = false;
            // Runs before any list is bound, so the branch's values updated by this procedure are
            // in place when the lists read them.
            UpdateRealValue();
            // The parameter string uses the name@type@size=value form with "~" between parameters,
            // here filtering on EquipmentStatus 0 and the current branch.
            FillObject.FillDropDown("EquipmentMaster_Populate", "EquipmentStatus@TINYINT@0=0~BranchId@Bigint@0=" + hdnBranchId.Value.ToString(), cmbInstrument, "Equipment");
            // Index 0 is treated as "no selection" throughout the page (every check is
            // SelectedIndex > 0), so at least two items are needed for one real entry.
            if (cmbInstrument.Items.Count > 1)
            {
                // Defaults to the first real entry; an Eid from the query string, set by the
                // redirects in cmbInstrument_SelectedIndexChanged and imgbtnReplot_Click,
                // overrides it. An Eid not in the list makes the SelectedValue setter throw
                // ArgumentOutOfRangeException.
                cmbInstrument.SelectedIndex = 1;
                if (Request.QueryString["Eid"] != null)
                {
                    cmbInstrument.SelectedValue = Convert.ToString(Request.QueryString["Eid"]);
                }
                Session["EquipmentId"] = "0";
                // Must come first: the Bind calls and their ItemDataBound handlers read
                // hdnEquipmenttypeGroup, hdnVersion and the limit text boxes that this call fills.
                GetLowHighValue();
                BindDataT();
                BindDataH();
                BindIOInput();
                BindIOOutput();
                pnlData.Visible = true;
            }
            else
            {
                pnlData.Visible = false;
            }
        }
        else
        {
            // Every postback, timer ticks included, queues a client call to resizeObject after the
            // page renders.
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "jsCall", "resizeObject();", true);
        }


        // Runs on every request, including each postback and timer tick. Each run writes a fresh
        // pending "IO" row for the selected equipment.
        if (cmbInstrument.SelectedIndex > 0)
        {
            DeviceMasterWrite(cmbInstrument.SelectedValue, "IO");

            // Contains matches any group holding "TC", not only "TC" itself. Those groups also get
            // the IOCS and IOCSP rows that tmrTemp_Tick later queries.
            if (hdnEquipmenttypeGroup.Value.Contains("TC"))
            {
                DeviceMasterWrite(cmbInstrument.SelectedValue, "IOCS");
                DeviceMasterWrite(cmbInstrument.SelectedValue, "IOCSP");
            }
        }
    }

    /// <summary>
    /// Sends one row to EquipmentMasterWrite_Manage: parameter number 1, label SYSTEM, empty value
    /// and comments, status "P". The hidden-field strings given to the BigInt parameters are
    /// converted by ADO.NET when the command runs. Any failure is shown to the user as an alert and
    /// not rethrown.
    /// </summary>
    private void DeviceMasterWrite(string Did, string strSettingParameterType)
    {
        iERP_DataLayer SPData = new iERP_DataLayer();
        SqlParameter[] Parameter = new SqlParameter[10];
        try
        {
            Parameter[0] = new SqlParameter("@hdnBusinessUnitId", SqlDbType.BigInt);
            Parameter[0].Value = hdnBusinessUnitId.Value;

            Parameter[1] = new SqlParameter("@hdnBranchId", SqlDbType.BigInt);
            Parameter[1].Value = hdnBranchId.Value;

            Parameter[2] = new SqlParameter("@EquipmentMasterId", SqlDbType.BigInt);
            Parameter[2].Value = Did;

            Parameter[3] = new SqlParameter("@EquipmentMasterParameterNo", SqlDbType.TinyInt);
            // Parameter number 1 and status "P" are the same filters tmrTemp_Tick uses when it
            // reads IOCS and IOCSP values back.
            Parameter[3].Value = "1";

            Parameter[4] = new SqlParameter("@UserId", SqlDbType.BigInt);
            // Convert.ToInt64 returns 0 for a null session value instead of throwing.
            Parameter[4].Value = Convert.ToInt64(Session["UserId"]);

            Parameter[5] = new SqlParameter("@SettingParameterType", SqlDbType.NVarChar, 10);
            Parameter[5].Value = strSettingParameterType;

            Parameter[6] = new SqlParameter("@SettingParameterLabel", SqlDbType.NVarChar, 100);
            Parameter[6].Value = "SYSTEM";

            Parameter[7] = new SqlParameter("@SettingParameterValue", SqlDbType.NVarChar, 50);
            Parameter[7].Value = string.Empty;

            Parameter[8] = new SqlParameter("@Status", SqlDbType.NVarChar, 10);
            Parameter[8].Value = "P";

            Parameter[9] = new SqlParameter("@Comments", SqlDbType.NVarChar, 255);
            Parameter[9].Value = string.Empty;

            SPData.ExecuteNonQuery("EquipmentMasterWrite_Manage", Parameter);
        }
        catch (Exception Ex)
        {
            GenFunction.AlertUser(Ex.Message.ToString(), this.Page);
        }
        finally
        {
            // Only drops the local reference; the data-layer object is not otherwise released
            // here.
            SPData = null;
        }
    }

    /// <summary>
    /// Runs EquipmentMasterParameterRealValue_Update for the current branch with 'Open' as the
    /// second argument. Exceptions are caught and ignored, so the page still loads if it fails.
    /// </summary>
    private void UpdateRealValue()
    {
        iERP_DataLayer SPData = new iERP_DataLayer();
        string strsql = "Execute EquipmentMasterParameterRealValue_Update " + hdnBranchId.Value + ",'Open'";
        try
        {
            SPData.ExcuteNonSQL(strsql);
        }
        catch
        {
        }
        finally
        {
            SPData = null;
        }
    }

    /// <summary>
    /// Date: 2014-11-04 21:37:33Z
    /// Function: cmbInstrument_SelectedIndexChanged
    /// Function Type: Event
    /// Parameters: None
    /// Description: Changing value of the dropdown number will display Oven information(Temperature/Humidity - Setting, Low, High, Min, Max) 
    /// Application: IOStatus.aspx
    /// </summary>
    protected void cmbInstrument_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Picking a real entry reloads the page with Eid in the query string, so the first-load
        // path reruns with the new selection; a missing PgAccess query value makes ToString throw.
        if (cmbInstrument.SelectedIndex > 0)
        {
            Response.Redirect("IOStatus.aspx?PgAccess=" + Request.QueryString["PgAccess"].ToString() + "&Eid=" + cmbInstrument.SelectedValue);
            pnlData.Visible = true;
        }
        else
        {
            // Choosing the index-0 entry only hides the data panel; no redirect or rebinding
            // happens.
            pnlData.Visible = false;
        }
    }

    /// <summary>
    /// Date: 2014-11-04 21:37:33Z
    /// Function: GetLowHighValue
    /// Function Type: Method 
    /// Parameters: None
    /// Description: For Method
    /// Application: IOStatus.aspx
    /// </summary>
    public void GetLowHighValue()
    {
        // Reads the first row of the first table from EquipmentMaster_ListData. If that table has
        // no rows, the controls keep whatever values they already had.
        if (cmbInstrument.SelectedIndex > 0)
        {
            iERP_DataLayer SPData = new iERP_DataLayer();
            DataSet ds = new DataSet();
            string proc = "Execute EquipmentMaster_ListData " + cmbInstrument.SelectedValue;
            try
            {
                ds = SPData.GetDataSetSql(proc);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    txtTempratureLowerLowerLimit.Text = GenFunction.TranslateNumber(ds.Tables[0].Rows[0]["TempratureLowerLowerLimit"].ToString());
                    txtTempratureLowerLimit.Text = GenFunction.TranslateNumber(ds.Tables[0].Rows[0]["TempratureLowerLimit"].ToString());
                    txtTempratureSetValue.Text = GenFunction.TranslateNumber(ds.Tables[0].Rows[0]["TempratureSetValue"].ToString());
                    txtTempratureUpperLimit.Text = GenFunction.TranslateNumber(ds.Tables[0].Rows[0]["TempratureUpperLimit"].ToString());
                    txtTempratureUpperUpperLimit.Text = GenFunction.TranslateNumber(ds.Tables[0].Rows[0]["TempratureUpperUpperLimit"].ToString());

                    txtHumidityLowerLowerLimit.Text = GenFunction.TranslateNumber(ds.Tables[0].Rows[0]["HumidityLowerLowerLimit"].ToString());
                    txtHumidityLowerLimit.Text = GenFunction.TranslateNumber(ds.Tables[0].Rows[0]["HumidityLowerLimit"].ToString());
                    txtHumiditySetValue.Text = GenFunction.TranslateNumber(ds.Tables[0].Rows[0]["HumiditySetValue"].ToString());
                    txtHumidityUpperLimit.Text = GenFunction.TranslateNumber(ds.Tables[0].Rows[0]["HumidityUpperLimit"].ToString());
                    txtHumidityUpperUpperLimit.Text = GenFunction.TranslateNumber(ds.Tables[0].Rows[0]["HumidityUpperUpperLimit"].ToString());

                    // The group code is stored as read. Later tests use substring checks on it, so
                    // a code such as "DH" matches both the "D" and the "H" tests.
                    hdnEquipmenttypeGroup.Value = ds.Tables[0].Rows[0]["EquipmentTypeGroup"].ToString();
                    hdnVersion.Value = GenFunction.TranslateNumber(ds.Tables[0].Rows[0]["Version"].ToString());

                    // The humidity row shows for groups containing D, H or O, except exactly
                    // "SHC". For example, "SHC" contains H and passes the first test but is hidden
                    // by the second; "TC" fails the first test and is hidden.
                    if (hdnEquipmenttypeGroup.Value.Contains("D") || hdnEquipmenttypeGroup.Value.Contains("H") || hdnEquipmenttypeGroup.Value.Contains("O"))
                    {
                        if (hdnEquipmenttypeGroup.Value != "SHC")
                        {
                            trHumidity.Visible = true;
                        }
                        else
                        {
                            trHumidity.Visible = false;
                        }
                    }
                    else
                    {
                        trHumidity.Visible = false;
                    }

                    // Lux and UV set points are filled only for PS groups; for other groups these
                    // labels keep their previous text.
                    if (hdnEquipmenttypeGroup.Value.Contains("PS"))
                    {
                        lblSetLuxValue.Text = GenFunction.TranslateNumber(ds.Tables[0].Rows[0]["SetLuxValue"].ToString());
                        lblSetUVValue.Text = GenFunction.TranslateNumber(ds.Tables[0].Rows[0]["SetUVValue"].ToString());
                    }

                    // Uses Contains, so any group holding "SHC" fills the speed and time set
                    // points.
                    if (hdnEquipmenttypeGroup.Value.Contains("SHC"))
                    {
                        lblSetSpeed.Text = GenFunction.TranslateNumber(ds.Tables[0].Rows[0]["SetSCHSpeed"].ToString());
                        lblSetTime.Text = GenFunction.TranslateNumber(ds.Tables[0].Rows[0]["SetSCHTime"].ToString());
                    }

                    // The cycle table is keyed on Contains("TC"), matching the IOCS and IOCSP
                    // writes in Page_Load and the reads in tmrTemp_Tick.
                    if (hdnEquipmenttypeGroup.Value.Contains("TC"))
                    {
                        tblCycle.Visible = true;
                    }
                    else
                    {
                        tblCycle.Visible = false;
                    }
                }
            }
            catch
            {

            }
            finally
            {
                SPData = null;
            }
        }
        else
        {
            // With no selection, every limit becomes "0". The ItemDataBound handlers treat lower
            // and upper both "0" as "no limits" and give readings the neutral class.
            txtTempratureLowerLowerLimit.Text = "0";
            txtTempratureLowerLimit.Text = "0";
            txtTempratureSetValue.Text = "0";
            txtTempratureUpperLimit.Text = "0";
            txtTempratureUpperUpperLimit.Text = "0";

            txtHumidityLowerLowerLimit.Text = "0";
            txtHumidityLowerLimit.Text = "0";
            txtHumiditySetValue.Text = "0";
            txtHumidityUpperLimit.Text = "0";
            txtHumidityUpperUpperLimit.Text = "0";
        }
    }

    /// <summary>
    /// Date: 2014-11-04 21:37:33Z
    /// Function: BindDataT
    /// Function Type: Method
    /// Parameters: None
    /// Description: For Method
    /// Application: IOStatus.aspx
    /// </summary>
    public void BindDataT()
    {
        // Binds the temperature list. ParameterAxis is 0 for humidity-capable groups (D, H or O,
        // but not "SHC") and 2 for "SHC" and all other groups. BindDataH asks for axis 1, so for
        // example a "DH" group gets axis 0 here and axis 1 there.
        Int16 pageSize = 10;
        string strParameter = "";
        string procName = "";
        try
        {
            if (cmbInstrument.SelectedValue != "0")
            {
                if (hdnEquipmenttypeGroup.Value.Contains("D") || hdnEquipmenttypeGroup.Value.Contains("H") || hdnEquipmenttypeGroup.Value.Contains("O"))
                {
                    if (hdnEquipmenttypeGroup.Value != "SHC")
                    {
                        strParameter = "EquipmentMasterId@Bigint@0=" + cmbInstrument.SelectedValue + "~" +
                                             "ParameterName@varchar@10=" + "" + "~" +
                                             "ParameterAxis@tinyint@0=" + 0;
                    }
                    else
                    {
                        strParameter = "EquipmentMasterId@Bigint@0=" + cmbInstrument.SelectedValue + "~" +
                                            "ParameterName@varchar@10=" + "" + "~" +
                                            "ParameterAxis@tinyint@0=" + 2;
                    }
                }
                else
                {
                    strParameter = "EquipmentMasterId@Bigint@0=" + cmbInstrument.SelectedValue + "~" +
                                         "ParameterName@varchar@10=" + "" + "~" +
                                         "ParameterAxis@tinyint@0=" + 2;
                }
            }
            else
            {
                // Selected value "0" sends an EquipmentMasterId of -1 instead of a real id.
                strParameter = "EquipmentMasterId@Bigint@0=" + "-1";
            }

            procName = "EquipmentMasterParameter_ListData";
            FillObject.FillDataListLoad(procName, strParameter, DLParameterT, pageSize);
            int iRecords = DLParameterT.Items.Count;

            // Shows one channel heading (lblCHn/tdCHn, n = 1 to 10) per bound item. With 3 items,
            // headings 1 to 3 get the real-time heading class and 4 to 10 are hidden. A heading is
            // touched only when its label is found.
            for (int i = 1; i <= 10; i++)
            {
                Label LBL = ((Label)Page.FindControl("lblCH" + i.ToString()));
                HtmlTableCell TD = ((HtmlTableCell)Page.FindControl("tdCh" + i.ToString()));
                if (LBL != null)
                {
                    if (i <= DLParameterT.Items.Count)
                    {
                        LBL.Visible = true;
                        TD.Visible = true;
                        TD.Attributes.Add("class", "real-time-realHeading");
                    }
                    else
                    {
                        LBL.Visible = false;
                        TD.Visible = false;
                    }
                }
            }
        }
        catch
        {

        }
    }

    /// <summary>
    /// Date: 2014-11-04 21:37:33Z
    /// Function: DLProductT_ItemDataBound
    /// Function Type: Event
    /// Parameters: None
    /// Description: For sequentially binding list of temperature parameters 
    /// Application: IOStatus.aspx
    /// </summary>
    protected void DLProductT_ItemDataBound(object sender, DataListItemEventArgs e)
    {
        // Chooses the cell class for each temperature reading in order. Text that does not parse
        // as a number is red. Lower and upper limits both "0" give the neutral class. A reading
        // below lower or above upper is red. When hdnVersion is above 400, a red reading that also
        // falls outside the lower-lower or upper-upper limits is underlined.
        try
        {
            Label lblRealValue = (Label)e.Item.FindControl("lblParameterRealValue");
            HiddenField hdnParameterType = (HiddenField)e.Item.FindControl("hdnParameterType");
            HiddenField hdnSoakTime = (HiddenField)e.Item.FindControl("hdnSoakTime");
            HiddenField hdnElaspsedSoakTime = (HiddenField)e.Item.FindControl("hdnElaspsedSoakTime");
            HiddenField hdnSetValue = (HiddenField)e.Item.FindControl("hdnParameterSetValue");

            HiddenField hdnRealLux = (HiddenField)e.Item.FindControl("hdnRealLux");
            HiddenField hdnRealUV = (HiddenField)e.Item.FindControl("hdnRealUV");
            HiddenField hdnRealSpeed = (HiddenField)e.Item.FindControl("hdnRealSpeed");
            HiddenField hdnRealTime = (HiddenField)e.Item.FindControl("hdnRealTime");
            HiddenField hdnSCHStatus = (HiddenField)e.Item.FindControl("hdnSCHStatus");

            HtmlTableCell td = (HtmlTableCell)e.Item.FindControl("td");

            if (lblRealValue != null)
            {

                if (!isNumeric(lblRealValue.Text, System.Globalization.NumberStyles.Float))
                {
                    td.Attributes.Add("class", "real-time-summary-Red");
                }
                else if (txtTempratureLowerLimit.Text == "0" && txtTempratureUpperLimit.Text == "0")
                {
                    td.Attributes.Add("class", "real-time-summary-text2");
                }
                else if (Convert.ToDecimal(txtTempratureLowerLimit.Text) > Convert.ToDecimal(lblRealValue.Text) || Convert.ToDecimal(txtTempratureUpperLimit.Text) < Convert.ToDecimal(lblRealValue.Text))
                {
                    td.Attributes.Add("class", "real-time-summary-Red");

                    // hdnVersion comes from GetLowHighValue; an empty or non-integer value makes
                    // Convert.ToInt32 throw, and the shared catch ends handling for this item.
                    if (Convert.ToInt32(hdnVersion.Value) > 400)
                    {
                        if (Convert.ToDecimal(txtTempratureLowerLowerLimit.Text) > Convert.ToDecimal(lblRealValue.Text) || Convert.ToDecimal(txtTempratureUpperUpperLimit.Text) < Convert.ToDecimal(lblRealValue.Text))
                        {
                            lblRealValue.Attributes.Add("class", "real-time-summary-text2-underline");
                        }
                    }
                }


                // These labels are page-level, so each item overwrites them and the last matching
                // item decides the text.
                if ((hdnParameterType.Value == "T") || (hdnParameterType.Value == "T1"))//Display Temperature setting parameters only for T or T1 parameters
                {
                    if (hdnParameterType.Value == "T1")
                    {
                        lblTempratureSettings.Text = "Chamber 1";
                    }
                    else
                    {
                        lblTempratureSettings.Text = "Temperature";
                    }
                }
                // An exact match, unlike the Contains("TC") test that shows tblCycle, so a longer
                // group code containing TC shows the cycle table but hides this row.
                if (hdnEquipmenttypeGroup.Value == "TC")
                {
                    trThaw.Visible = true;
                    lblSoakTime.Text = hdnSoakTime.Value;
                    lblElaspsedSoakTime.Text = hdnElaspsedSoakTime.Value;

                    lblSV.Text = hdnSetValue.Value;
                }
                else
                {
                    trThaw.Visible = false;
                }
                // PS is tested before SHC, so a group holding both shows only the photostability
                // row. The page-level labels end up with the values of the last bound item.
                if (hdnEquipmenttypeGroup.Value.Contains("PS"))
                {
                    trPhotoStability.Visible = true;
                    trSCH.Visible = false;
                    lblRealLux.Text = hdnRealLux.Value;
                    lblRealUV.Text = hdnRealUV.Value;
                }
                else if (hdnEquipmenttypeGroup.Value.Contains("SHC"))
                {
                    trPhotoStability.Visible = false;
                    trSCH.Visible = true;

                    lblMeasuredSpeed.Text = hdnRealSpeed.Value;
                    lblElapsedTime.Text = hdnRealTime.Value;
                    lblShakerStatus.Text = hdnSCHStatus.Value;
                }
                else
                {
                    trPhotoStability.Visible = false;
                    trSCH.Visible = false;
                }
            }
        }
        catch
        {

        }
    }

    /// <summary>
    /// Date: 2014-11-04 21:37:33Z
    /// Function: BindDataH
    /// Function Type: Method
    /// Parameters: None
    /// Description: For Method
    /// Application: IOStatus.aspx
    /// </summary>
    public void BindDataH()
    {
        // Same gate as the humidity row in GetLowHighValue. For groups that fail it, DLParameterH
        // is not rebound here.
        if (hdnEquipmenttypeGroup.Value.Contains("D") || hdnEquipmenttypeGroup.Value.Contains("H") || hdnEquipmenttypeGroup.Value.Contains("O"))
        {
            if (hdnEquipmenttypeGroup.Value != "SHC")
            {
                Int16 pageSize = 10;
                string strParameter = "";
                string procName = "";
                try
                {
                    if (cmbInstrument.SelectedValue != "0")
                    {
                        // Axis 1 selects the parameters for this list, separate from the axis 0 or
                        // 2 used by BindDataT.
                        strParameter = "EquipmentMasterId@Bigint@0=" + cmbInstrument.SelectedValue + "~" +
                                             "ParameterName@varchar@10=" + "" + "~" +
                                             "ParameterAxis@tinyint@0=" + 1;

                    }
                    else
                    {
                        strParameter = "EquipmentMasterId@Bigint@0=" + "-1";
                    }

                    procName = "EquipmentMasterParameter_ListData";
                    FillObject.FillDataListLoad(procName, strParameter, DLParameterH, pageSize);
                    int iRecords = DLParameterH.Items.Count;

                }
                catch
                {

                }
            }
        }
    }

    /// <summary>
    /// Date: 2014-11-04 21:37:33Z
    /// Function: DLProductH_ItemDataBound
    /// Function Type: Event
    /// Parameters: None
    /// Description: For splitting temperature parameters in list 
    /// Application: IOStatus.aspx
    /// </summary>
    protected void DLProductH_ItemDataBound(object sender, DataListItemEventArgs e)
    {
        // Applies the same order of class tests as DLProductT_ItemDataBound, but against the
        // humidity limit text boxes.
        try
        {
            Label lblRealValue = (Label)e.Item.FindControl("lblParameterRealValue");
            HiddenField hdnParameterType = (HiddenField)e.Item.FindControl("hdnParameterType");
            HtmlTableCell td = (HtmlTableCell)e.Item.FindControl("td");
            if (lblRealValue != null)
            {
                if (!isNumeric(lblRealValue.Text, System.Globalization.NumberStyles.Float))
                {
                    td.Attributes.Add("class", "real-time-summary-Red");
                }
                else if (txtHumidityLowerLimit.Text == "0" && txtHumidityUpperLimit.Text == "0")
                {
                    td.Attributes.Add("class", "real-time-summary-text2");
                }
                else if (Convert.ToDecimal(txtHumidityLowerLimit.Text) > Convert.ToDecimal(lblRealValue.Text) || Convert.ToDecimal(txtHumidityUpperLimit.Text) < Convert.ToDecimal(lblRealValue.Text))
                {
                    td.Attributes.Add("class", "real-time-summary-Red");

                    if (Convert.ToInt32(hdnVersion.Value) > 400)
                    {
                        if (Convert.ToDecimal(txtHumidityLowerLowerLimit.Text) > Convert.ToDecimal(lblRealValue.Text) || Convert.ToDecimal(txtHumidityUpperUpperLimit.Text) < Convert.ToDecimal(lblRealValue.Text))
                        {
                            lblRealValue.Attributes.Add("class", "real-time-summary-text2-underline");
                        }
                    }
                }
                // The heading follows the parameter type: "T2" gives "Chamber 2", "H" gives
                // "Humidity" and "T" gives "Temperature". Each item overwrites the label, so the
                // last matching item wins.
                if ((hdnParameterType.Value == "H") || (hdnParameterType.Value == "T2") || (hdnParameterType.Value == "T"))//Display Humidity setting parameters only for H, T2 or T parameters
                {
                    if (hdnParameterType.Value == "T2")
                    {
                        lblHumiditySetting.Text = "Chamber 2";
                    }
                    else if (hdnParameterType.Value == "H")
                    {
                        lblHumiditySetting.Text = "Humidity";
                    }
                    else if (hdnParameterType.Value == "T")
                    {
                        lblHumiditySetting.Text = "Temperature";
                    }
                }
            }
        }
        catch
        {

        }
    }
    /// <summary>
    /// Lists input points (IOType "I") for the selected equipment and its type group through
    /// EquipmentIOStatus_ListData. With selection "0" every filter value is sent empty.
    /// </summary>
    public void BindIOInput()
    {

        string strParameter = "";
        string procName = "";
        try
        {

            if (cmbInstrument.SelectedValue != "0")
            {
                strParameter = "IOType@nvarchar@5=" + "I" + "~" +
                                    "EquipmentTypeGroup@nvarchar@5=" + hdnEquipmenttypeGroup.Value + "~" +
                                   "EquipmentMasterId@bigint@0=" + cmbInstrument.SelectedValue;
            }
            else
            {
                strParameter = "IOType@nvarchar@5=" + "" + "~" +
                                    "EquipmentTypeGroup@nvarchar@5=" + "" + "~" +
                                   "EquipmentMasterId@bigint@0=" + "";
            }

            procName = "EquipmentIOStatus_ListData";
            FillObject.FillDataListLoad(procName, strParameter, DLInput, 3);
            int iRecords = DLInput.Items.Count;

        }
        catch
        {

        }

    }

    /// <summary>
    /// The match is exact and case-sensitive: only "OFF", "OPEN" or "LOW" turn the cell red, and
    /// any other text, including an empty one, gets the neutral class.
    /// </summary>
    protected void DLInput_ItemDataBound(object sender, DataListItemEventArgs e)
    {
        try
        {
            Label lblIOName = (Label)e.Item.FindControl("lblIOName");
            Label lblIOValue = (Label)e.Item.FindControl("lblIOValue");
            HtmlTableCell td = (HtmlTableCell)e.Item.FindControl("td");
            if (lblIOValue.Text == "OFF" || lblIOValue.Text == "OPEN" || lblIOValue.Text == "LOW")
            {
                td.Attributes.Add("class", "real-time-summary-Red");
            }
            else
            {
                td.Attributes.Add("class", "real-time-summary-text2");
            }
        }
        catch
        {

        }
    }

    /// <summary>
    /// Same query as BindIOInput with IOType "O", bound to DLOutput.
    /// </summary>
    public void BindIOOutput()
    {

        string strParameter = "";
        string procName = "";
        try
        {

            if (cmbInstrument.SelectedValue != "0")
            {
                strParameter = "IOType@nvarchar@5=" + "O" + "~" +
                                    "EquipmentTypeGroup@nvarchar@5=" + hdnEquipmenttypeGroup.Value + "~" +
                                   "EquipmentMasterId@bigint@0=" + cmbInstrument.SelectedValue;

            }
            else
            {
                strParameter = "IOType@nvarchar@5=" + "" + "~" +
                                    "EquipmentTypeGroup@nvarchar@5=" + "" + "~" +
                                   "EquipmentMasterId@bigint@0=" + "";
            }

            procName = "EquipmentIOStatus_ListData";
            FillObject.FillDataListLoad(procName, strParameter, DLOutput, 3);
            int iRecords = DLOutput.Items.Count;

        }
        catch
        {

        }
    }

    /// <summary>
    /// Uses the same red and neutral rules as DLInput_ItemDataBound.
    /// </summary>
    protected void DLOutput_ItemDataBound(object sender, DataListItemEventArgs e)
    {
        try
        {
            Label lblIOName = (Label)e.Item.FindControl("lblIOName");
            Label lblIOValue = (Label)e.Item.FindControl("lblIOValue");
            HtmlTableCell td = (HtmlTableCell)e.Item.FindControl("td");
            if (lblIOValue.Text == "OFF" || lblIOValue.Text == "OPEN" || lblIOValue.Text == "LOW")
            {
                td.Attributes.Add("class", "real-time-summary-Red");
            }
            else
            {
                td.Attributes.Add("class", "real-time-summary-text2");
            }


        }
        catch
        {

        }
    }
    /// <summary>
    /// Date: 2014-11-04 21:37:33Z
    /// Function: isNumeric
    /// Function Type: Private Method
    /// Parameters: val - string number, Style- datatype like System.Globalization.NumberStyles.Float
    /// Description: Checking its Numeric or non-Numericeric return true | false
    /// Application: IOStatus.aspx
    /// </summary>
    /// <returns></returns>
    public bool isNumeric(string val, System.Globalization.NumberStyles NumberStyle, string CultureName)
    {
        Double result;
        // Creating CultureInfo from an unknown culture name throws CultureNotFoundException
        // instead of returning false.
        return Double.TryParse(val, NumberStyle, new System.Globalization.CultureInfo(CultureName), out result);
    }
    public bool isNumeric(string val, System.Globalization.NumberStyles NumberStyle)
    {
        Double result;
        // Parses with the current culture, the same culture Convert.ToDecimal uses in the
        // ItemDataBound handlers, so a value that passes here reads the same decimal separator
        // there.
        return Double.TryParse(val, NumberStyle, System.Globalization.CultureInfo.CurrentCulture, out result);
    }

    /// <summary>
    /// Rebinds the four lists but does not call GetLowHighValue. The limit text boxes and hidden
    /// fields used for colouring are the ones posted back from the earlier load.
    /// </summary>
    protected void tmrTemp_Tick(object sender, EventArgs e)
    {
        BindDataT();
        BindDataH();
        BindIOInput();
        BindIOOutput();

        if (hdnEquipmenttypeGroup.Value.Contains("TC"))
        {
            if (cmbInstrument.SelectedIndex > 0)
            {
                long userId;
                // If the hidden user id does not parse, userId stays 0 and the queries below look
                // for rows written under user 0.
                long.TryParse(hdnUserId.Value, out userId);

                // Reads the value of the pending IOCS row that DeviceMasterWrite wrote for this
                // equipment and user, and the IOCSP row below in the same way.
                lblCycleStatus.Text = GenFunction.RecordFind("Select SettingParameterValue From EquipmentMasterWrite Where EquipmentMasterId=" +
                    cmbInstrument.SelectedValue + " and UserId=" + userId + " and EquipmentMasterParameterNo=1 and SettingParameterType='IOCS' and [Status]='P'",
                    "SettingParameterValue");

                lblCycleRunningSetPoint.Text = GenFunction.RecordFind("Select SettingParameterValue From EquipmentMasterWrite Where EquipmentMasterId=" +
                    cmbInstrument.SelectedValue + " and UserId=" + userId + " and EquipmentMasterParameterNo=1 and SettingParameterType='IOCSP' and [Status]='P'",
                    "SettingParameterValue");
            }
        }
    }
    /// <summary>
    /// Redirects with the current Eid so the first-load path runs again, including GetLowHighValue,
    /// which refreshes limits the timer does not reload.
    /// </summary>
    protected void imgbtnReplot_Click(object sender, ImageClickEventArgs e)
    {
        if (cmbInstrument.SelectedIndex > 0)
        {
            Response.Redirect("IOStatus.aspx?PgAccess=" + Request.QueryString["PgAccess"].ToString() + "&Eid=" + cmbInstrument.SelectedValue);
        }
    }
}
