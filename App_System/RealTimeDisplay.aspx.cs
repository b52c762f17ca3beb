/*
 * Shows live readings for one piece of equipment: a drop-down picks the instrument, two DataLists
 * show its current parameter values coloured against stored limits, and a streaming line chart
 * plots them. On the first GET, Page_Load refreshes the real values and fills the drop-down. It
 * then calls GetLowHighValue, which loads limits, the equipment type group and the version into
 * labels and hidden fields. BindDataT, BindDataH and CreateLineChart all read those hidden fields,
 * so they must run after it. Changing the instrument or replotting redirects back to this page
 * with query-string values instead of rebinding in place, and a timer re-binds the lists.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Globalization;
public partial class RealTimeDisplay : System.Web.UI.Page
{

    /// <summary>
    /// Holds the access string from PageAccess; Page_Load needs it to be at least four characters
    /// long, or Substring throws.
    /// </summary>
    String PgAccess = "";

    /// <summary>
    /// Used to pass limits and numbers through TranslateNumber before they are shown or written
    /// into chart XML and redirect URLs.
    /// </summary>
    private GeneralFunction GenFunction=new GeneralFunction();
    /// <summary>
    /// Fills the instrument drop-down and both parameter DataLists from stored procedures named in
    /// the calls below.
    /// </summary>
    private PopulateObject FillObject = new PopulateObject();
    protected void Page_PreInit(object sender, EventArgs e)
    {
        // ASP.NET only lets a page's theme be set during PreInit, so the configured theme has to
        // be applied here rather than in Load.
        Page.Theme = ConfigurationManager.AppSettings["ColorTheme"];
      
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // Evaluates any data-binding expressions in the page head on every request, postbacks
        // included.
        Page.Header.DataBind();

        if (Request.QueryString["MDN"] != null)
        {

            // The menu name from the query string is kept in session, so it stays set on later
            // requests that lack MDN.
            Session["MENUNAME"] = Request.QueryString["MDN"].ToString();
        }


        // The first four characters of the page rights are read as the view, insert, update and
        // delete flags.
        PgAccess = new GeneralFunction().PageAccess(this.Page);


        string view = PgAccess.Substring(0, 1);

        string insert = PgAccess.Substring(1, 1);

        string update = PgAccess.Substring(2, 1);

        string delete = PgAccess.Substring(3, 1);

        // This request works on the live database.
        Context.Items["DBType"] = "0";
        // Attaches the client-side extractNumber handler to the four chart-axis limit boxes, which
        // are later copied into the replot URL and the chart XML.
        txtPLL.Attributes.Add("onkeyup", "return extractNumber(this,0,'True');");
        txtPUL.Attributes.Add("onkeyup", "return extractNumber(this,0,'True');");
        txtSLL.Attributes.Add("onkeyup", "return extractNumber(this,0,'True');");
        txtSUL.Attributes.Add("onkeyup", "return extractNumber(this,0,'True');");
        // These three session values must be present; a missing one makes ToString throw before
        // any data is loaded.
        hdnUserId.Value = Session["UserId"].ToString();
        hdnBusinessUnitId.Value = Session["BusinessUnitId"].ToString();
        hdnBranchId.Value = Session["BranchId"].ToString();
        if (!IsPostBack)
        {


          
            // Runs before the drop-down is filled, so the values shown below are the ones this
            // update produces for the branch.
            UpdateRealValue();
            // Parameters are written as name@type@size=value entries joined by "~", here limiting
            // the list to the current branch and status 0.
            FillObject.FillDropDown("EquipmentMaster_Populate", "EquipmentStatus@TINYINT@0=0"+"~"+"BranchId@Bigint@0="+hdnBranchId.Value.ToString(), cmbInstrument, "Equipment");
            if (cmbInstrument.Items.Count > 1)
            {
                // Index 0 is treated as "nothing chosen" throughout the page (SelectedIndex > 0
                // checks), so the first real instrument is preselected.
                cmbInstrument.SelectedIndex = 1;

                if (Request.QueryString["Eid"] != null)
                {
                    // An Eid from a redirect overrides the default choice; this is how the
                    // instrument change and replot handlers carry the selection across requests.
                    cmbInstrument.SelectedValue = Convert.ToString(Request.QueryString["Eid"]);
               
                }
                   
                    // Reset before the chart is built; CreateLineChart stores the real id here
                    // only when the instrument has parameter rows.
                    Session["EquipmentId"] = "0";

                    // Must run before the version and group checks below, because it fills
                    // hdnVersion, hdnEquipmenttypeGroup and the limit labels they use.
                    GetLowHighValue();
                    // Above version 400 the chart axes default to the outer
                    // (lower-lower/upper-upper) limits; otherwise they default to the inner
                    // lower/upper limits.
                    if (Convert.ToInt32(hdnVersion.Value) > 400)
                    {
                        txtPLL.Text = txtTempratureLowerLowerLimit.Text;
                        txtPUL.Text = txtTempratureUpperUpperLimit.Text;


                        // SHC and CO2 also contain H or O, so the inner test is what excludes
                        // them. For those groups, and for groups without D, H or O, the secondary
                        // axis takes the temperature limits instead of the humidity limits.
                        if (hdnEquipmenttypeGroup.Value.Contains("D") == true || hdnEquipmenttypeGroup.Value.Contains("H") == true || hdnEquipmenttypeGroup.Value.Contains("O") == true)
                        {
                            if (hdnEquipmenttypeGroup.Value != "SHC" && hdnEquipmenttypeGroup.Value != "CO2")
                            {
                                txtSLL.Text = txtHumidityLowerLowerLimit.Text;
                                txtSUL.Text = txtHumidityUpperUpperLimit.Text;

                            }
                            else
                            {
                                txtSLL.Text = txtTempratureLowerLowerLimit.Text;
                                txtSUL.Text = txtTempratureUpperUpperLimit.Text;
                            }
                        }
                        else
                        {
                            txtSLL.Text = txtTempratureLowerLowerLimit.Text;
                            txtSUL.Text = txtTempratureUpperUpperLimit.Text;
                        }
                    }
                    else
                    {
                        // Same group rules as above, applied to the inner limits for equipment at
                        // version 400 or below.
                        txtPLL.Text = txtTempratureLowerLimit.Text;
                        txtPUL.Text = txtTempratureUpperLimit.Text;


                        if (hdnEquipmenttypeGroup.Value.Contains("D") == true || hdnEquipmenttypeGroup.Value.Contains("H") == true || hdnEquipmenttypeGroup.Value.Contains("O") == true)
                        {
                            if (hdnEquipmenttypeGroup.Value != "SHC" && hdnEquipmenttypeGroup.Value != "CO2")
                            {
                                txtSLL.Text = txtHumidityLowerLimit.Text;
                                txtSUL.Text = txtHumidityUpperLimit.Text;

                            }
                            else
                            {
                                txtSLL.Text = txtTempratureLowerLimit.Text;
                                txtSUL.Text = txtTempratureUpperLimit.Text;
                            }
                        }
                        else
                        {
                            txtSLL.Text = txtTempratureLowerLimit.Text;
                            txtSUL.Text = txtTempratureUpperLimit.Text;
                        }

                    }


                    // Limits passed in the query string by imgbtnReplot_Click replace the defaults
                    // just computed, so a replot keeps the user's axis ranges.
                    if (Request.QueryString["PLL"] != null)
                    {
                        txtPLL.Text = Request.QueryString["PLL"].ToString();

                    }


                    if (Request.QueryString["PUL"] != null)
                    {
                        txtPUL.Text = Request.QueryString["PUL"].ToString();

                    }


                    if (Request.QueryString["SLL"] != null)
                    {
                        txtSLL.Text = Request.QueryString["SLL"].ToString();

                    }


                    if (Request.QueryString["SUL"] != null)
                    {
                        txtSUL.Text = Request.QueryString["SUL"].ToString();

                    }


                    // The lists and the chart are built only after all four axis boxes hold their
                    // final values, because CreateLineChart reads them.
                    BindDataT();
                    BindDataH();
                    this.CreateLineChart();
                    pnlData.Visible = true;

               
            }
            else
            {
                // With only the placeholder item there is no instrument to show, so the whole data
                // panel is hidden.
                pnlData.Visible = false;
            }

        }
        else
        {
            // On every postback, partial or full, the client script resizeObject is queued to run
            // once the response loads.
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "jsCall", "resizeObject();", true); 
        }
    }


    /// <summary>
    /// Runs the EquipmentMasterParameterRealValue_Update procedure for the current branch with the
    /// 'Open' argument; a failure is ignored and the page still loads.
    /// </summary>
    private void UpdateRealValue()
    {
        iERP_DataLayer ObjiERP_DataLayer = new iERP_DataLayer();
        string spcmd = "";
        try
        {
            // hdnBranchId must already hold the session branch id, which Page_Load sets before
            // calling this.
            spcmd = "Execute EquipmentMasterParameterRealValue_Update " + Convert.ToInt64(hdnBranchId.Value) + ",'Open'";
            ObjiERP_DataLayer.ExcuteNonSQL(spcmd);

        }
        catch
        {

        }
        finally
        {
            ObjiERP_DataLayer = null;
        }
    }


    /// <summary>
    /// Instead of rebinding, the page reloads itself with the chosen id in Eid, so the first-load
    /// path in Page_Load rebuilds everything for that instrument.
    /// </summary>
    protected void cmbInstrument_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (cmbInstrument.SelectedIndex > 0)
        {

            // Request.QueryString["PgAccess"] must be present; ToString on a missing value throws.
            Response.Redirect("RealTimeDisplay.aspx?PgAccess=" + Request.QueryString["PgAccess"].ToString() + "&Eid=" + cmbInstrument.SelectedValue+ "");
            pnlData.Visible = true;
        }
        else
        {
            pnlData.Visible = false;
        }
    }
    /// <summary>
    /// Builds the chart XML from the instrument's parameter rows and the four axis boxes, then
    /// renders it into LitLine. Nothing is rendered when the instrument has no parameter rows or
    /// when any step throws.
    /// </summary>
    private void CreateLineChart()
    {

        string xmldata = "";

        int eqparam = 0;
        string Unit1 = "";
        string Unit2 = "";
        int i = 0;


        iERP_DataLayer ObjiERP_DataLayer = new iERP_DataLayer();

         SqlParameter[] param = new SqlParameter[2];
         DataSet ds = new DataSet();


        param[0] = new SqlParameter("@EquipmentMasterId", SqlDbType.BigInt);
        param[1] = new SqlParameter("@ParameterName", SqlDbType.VarChar,100);

        // With no real selection, -1 is sent as the equipment id and ParameterName is left empty.
        if (cmbInstrument.SelectedIndex <= 0)
        {
          
            param[0].Value = -1;
        }

        else
        {
            param[0].Value = cmbInstrument.SelectedValue;
        }
        param[1].Value = "";
        try
        {
            ds = ObjiERP_DataLayer.GetDataSet("EquipmentMasterParameter_ListData", param);
            // The row count drives both whether a chart is drawn and how many dataset elements it
            // gets.
            eqparam = ds.Tables[0].Rows.Count;
            if (eqparam > 0)
            {
                // Set only when rows exist, so after Page_Load's reset the session holds "0"
                // unless a chart is actually built.
                Session["EquipmentId"] = cmbInstrument.SelectedValue; 
                Unit1 = ds.Tables[0].Rows[0]["ParameterUnit"].ToString();

                if (hdnEquipmenttypeGroup.Value.Contains("D") == true || hdnEquipmenttypeGroup.Value.Contains("H") == true || hdnEquipmenttypeGroup.Value.Contains("O") == true)
                {
                    if (hdnEquipmenttypeGroup.Value != "SHC" && hdnEquipmenttypeGroup.Value != "CO2")
                    {
                        // For dual-axis groups the second row's unit labels the secondary axis;
                        // with a single row this indexing throws and no chart is produced.
                        Unit2 = ds.Tables[0].Rows[1]["ParameterUnit"].ToString();
                    }
                }




                // dataStreamURL and refreshInterval tell the chart to pull new points from
                // OnlineGraphData.aspx every 3 seconds; numDisplaySets keeps 30 points on screen.
                xmldata = "<chart manageResize='1' bgAlpha='0,0' canvasBgAlpha='0' palette='3'  dataStreamURL='OnlineGraphData.aspx' refreshInterval='3' numberPrefix=''";
                xmldata = xmldata + "SNumberPrefix='' setAdaptiveYMin='1' setAdaptiveSYMin='1' xAxisName=' ' showRealTimeValue='0' realTimeValuePadding='0' labelDisplay='Rotate' ";
                xmldata = xmldata + "slantLabels='1' numDisplaySets='30' labelStep='1' numvdivlines='5' showAlternateHGridColor='0' xAxisNamePadding='30' ";

                if (hdnEquipmenttypeGroup.Value.Contains("D") == true || hdnEquipmenttypeGroup.Value.Contains("H") == true || hdnEquipmenttypeGroup.Value.Contains("O") == true)
                {
                    // Only SHC is excluded here, so a CO2 group still gets primary and secondary
                    // axis names and ranges, with an empty secondary name because Unit2 was not
                    // read.
                    if (hdnEquipmenttypeGroup.Value != "SHC")
                    {
                        xmldata = xmldata + " pyAxisName='" + Unit1 + "' syAxisName='" + Unit2 + "' PYAxisMinValue='" + GenFunction.TranslateNumber(txtPLL.Text) + "' PYAxisMaxValue='" + GenFunction.TranslateNumber(txtPUL.Text) + "' SYAxisMinValue='" + GenFunction.TranslateNumber(txtSLL.Text) + "' SYAXisMaxValue='" + GenFunction.TranslateNumber(txtSUL.Text) + "'";
                    }
                    else
                    {
                        xmldata = xmldata + " yAxisName='" + Unit1 + "'  showAlternateHGridColor='0' YAxisMinValue='" + GenFunction.TranslateNumber(txtPLL.Text) + "' YAXisMaxValue='" + GenFunction.TranslateNumber(txtPUL.Text) + "'";
                    }
                }
                else
                {
                    xmldata = xmldata + " yAxisName='" + Unit1 + "'  showAlternateHGridColor='0' YAxisMinValue='" + GenFunction.TranslateNumber(txtPLL.Text) + "' YAXisMaxValue='" + GenFunction.TranslateNumber(txtPUL.Text) + "'";

                }


                // Closes the opening chart tag; every attribute above must be appended before this
                // line.
                xmldata = xmldata + " >";


                for (i = 0; i < eqparam; i++)
                {
                    if (hdnEquipmenttypeGroup.Value.Contains("D") == true || hdnEquipmenttypeGroup.Value.Contains("H") == true || hdnEquipmenttypeGroup.Value.Contains("O") == true)
                    {
                        if (hdnEquipmenttypeGroup.Value != "SHC" && hdnEquipmenttypeGroup.Value != "CO2")
                        {

                            // In dual-axis groups a ParameterAxis of "0" puts the series on the
                            // primary axis and any other value puts it on the secondary axis. All
                            // other groups place every series on the primary axis.
                            if (ds.Tables[0].Rows[i]["ParameterAxis"].ToString() == "0")
                            {
                                xmldata = xmldata + "<dataset seriesName='" + ds.Tables[0].Rows[i]["ParameterName"].ToString() + "' showValues='0' anchorAlpha='0' lineThickness='2'  parentYAxis='P' color='" + ds.Tables[0].Rows[i]["ParameterColorCode"].ToString() + "'></dataset>";
                            }
                            else
                            {
                                xmldata = xmldata + "<dataset seriesName='" + ds.Tables[0].Rows[i]["ParameterName"].ToString() + "' showValues='0' anchorAlpha='0' lineThickness='2'  parentYAxis='S' color='" + ds.Tables[0].Rows[i]["ParameterColorCode"].ToString() + "'></dataset>";
                            }
                        }
                        else
                        {
                            xmldata = xmldata + "<dataset seriesName='" + ds.Tables[0].Rows[i]["ParameterName"].ToString() + "' showValues='0' anchorAlpha='0' lineThickness='2'  parentYAxis='P' color='" + ds.Tables[0].Rows[i]["ParameterColorCode"].ToString() + "'></dataset>";

                        }
                    }
                    else
                    {
                        xmldata = xmldata + "<dataset seriesName='" + ds.Tables[0].Rows[i]["ParameterName"].ToString() + "' showValues='0' anchorAlpha='0' lineThickness='2'  parentYAxis='P' color='" + ds.Tables[0].Rows[i]["ParameterColorCode"].ToString() + "'></dataset>";

                    }
                }



                // Applies a 14-point font to the caption and the real-time value.
                xmldata = xmldata + "<styles>";
                xmldata = xmldata + "<definition>";
                xmldata = xmldata + "<style type='font' name='captionFont' size='14' /> ";
                xmldata = xmldata + "</definition>";
                xmldata = xmldata + "<application>";
                xmldata = xmldata + "<apply toObject='Caption' styles='captionFont' /> ";

                xmldata = xmldata + "<apply toObject='Realtimevalue' styles='captionFont' /> ";
                xmldata = xmldata + "</application>";
                xmldata = xmldata + "</styles>";
                xmldata = xmldata + "</chart>";

                if (hdnEquipmenttypeGroup.Value.Contains("D") == true || hdnEquipmenttypeGroup.Value.Contains("H") == true || hdnEquipmenttypeGroup.Value.Contains("O") == true)
                {
                    if (hdnEquipmenttypeGroup.Value != "SHC" && hdnEquipmenttypeGroup.Value != "CO2")
                    {
                        // Dual-axis groups use RealTimeLineDY.swf and the rest use
                        // RealTimeLine.swf. The width is the session screen width minus 300, so an
                        // SWidth of 1366 gives 1066 pixels, and the height is fixed at 400.
                        LitLine.Text = FusionCharts.RenderChart(@"../FusionCharts/RealTimeLineDY.swf", "", xmldata, "myNext1", Convert.ToString(Convert.ToInt16(Session["SWidth"]) - 300), "400", false, false);
                    }
                    else
                    {
                        LitLine.Text = FusionCharts.RenderChart(@"../FusionCharts/RealTimeLine.swf", "", xmldata, "myNext1", Convert.ToString(Convert.ToInt16(Session["SWidth"]) - 300), "400", false, false);
                    }
                }
                else
                {
                    LitLine.Text = FusionCharts.RenderChart(@"../FusionCharts/RealTimeLine.swf", "", xmldata, "myNext1", Convert.ToString(Convert.ToInt16(Session["SWidth"]) - 300), "400", false, false);
                }
                // Keeps the replot table the same width as the chart.
                tblReplot.Width = Unit.Pixel(Convert.ToInt32(Session["SWidth"]) - 300).ToString();
            }


        }
        catch
        {

        }
        finally
        {
            // Disposed even when the query or rendering fails.
            ds.Dispose();
        }

    }



    /// <summary>
    /// Loads limits, set values, type group and version for the selected instrument into labels and
    /// hidden fields, and shows or hides the matching table cells. CreateLineChart, BindDataT,
    /// BindDataH and both ItemDataBound handlers read these values.
    /// </summary>
    public void GetLowHighValue()
    {
        if (cmbInstrument.SelectedIndex > 0)
        {

            iERP_DataLayer ObjiERP_DataLayer = new iERP_DataLayer();
            DataSet DS = new DataSet();

            string spcmd = "";
            try
            {
                spcmd = "Execute EquipmentMaster_ListData " + Convert.ToInt64(cmbInstrument.SelectedValue) + "";
                DS = ObjiERP_DataLayer.GetDataSetSql(spcmd);


                // Only the first row of EquipmentMaster_ListData is used; with no rows the labels
                // keep their previous values.
                if (DS.Tables[0].Rows.Count > 0)
                {
                    txtTempratureLowerLowerLimit.Text = GenFunction.TranslateNumber(DS.Tables[0].Rows[0]["TempratureLowerLowerLimit"].ToString());
                    txtTempratureLowerLimit.Text = GenFunction.TranslateNumber(DS.Tables[0].Rows[0]["TempratureLowerLimit"].ToString());
                    txtTempratureSetValue.Text = GenFunction.TranslateNumber(DS.Tables[0].Rows[0]["TempratureSetValue"].ToString());
                    txtTempratureUpperLimit.Text = GenFunction.TranslateNumber(DS.Tables[0].Rows[0]["TempratureUpperLimit"].ToString());
                    txtTempratureUpperUpperLimit.Text = GenFunction.TranslateNumber(DS.Tables[0].Rows[0]["TempratureUpperUpperLimit"].ToString());

                    txtHumidityLowerLowerLimit.Text = GenFunction.TranslateNumber(DS.Tables[0].Rows[0]["HumidityLowerLowerLimit"].ToString());
                    txtHumidityLowerLimit.Text = GenFunction.TranslateNumber(DS.Tables[0].Rows[0]["HumidityLowerLimit"].ToString());
                    txtHumiditySetValue.Text = GenFunction.TranslateNumber(DS.Tables[0].Rows[0]["HumiditySetValue"].ToString());
                    txtHumidityUpperLimit.Text = GenFunction.TranslateNumber(DS.Tables[0].Rows[0]["HumidityUpperLimit"].ToString());
                    txtHumidityUpperUpperLimit.Text = GenFunction.TranslateNumber(DS.Tables[0].Rows[0]["HumidityUpperUpperLimit"].ToString());
                    // Every group-based branch elsewhere on the page depends on this value, so it
                    // must be set before those checks run.
                    hdnEquipmenttypeGroup.Value = DS.Tables[0].Rows[0]["EquipmentTypeGroup"].ToString();
                    hdnVersion.Value = GenFunction.TranslateNumber(DS.Tables[0].Rows[0]["Version"].ToString());

                  

                    // Version above 400 shows the lower-lower and upper-upper cells for both
                    // temperature and humidity; otherwise all six are hidden.
                    if (Convert.ToInt32(hdnVersion.Value) > 400)
                    {
                        tdLLA.Visible = true;
                        tdHHA.Visible = true;
                        tdTLLA.Visible = true;
                        tdTHHA.Visible = true;
                        tdHLLA.Visible = true;
                        tdHHHA.Visible = true;
                    }
                    else
                    {
                        tdLLA.Visible = false;
                        tdHHA.Visible = false;
                        tdTLLA.Visible = false;
                        tdTHHA.Visible = false;
                        tdHLLA.Visible = false;
                        tdHHHA.Visible = false;
                    }


                    // The humidity row is shown only for groups containing D, H or O other than
                    // SHC and CO2, the same rule that selects the dual-axis chart.
                    if (hdnEquipmenttypeGroup.Value.Contains("D") == true || hdnEquipmenttypeGroup.Value.Contains("H") == true || hdnEquipmenttypeGroup.Value.Contains("O") == true)
                    {
                        if (hdnEquipmenttypeGroup.Value != "SHC" && hdnEquipmenttypeGroup.Value != "CO2")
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
                    
                    // TC equipment also shows soak-time cells, and its temperature limits come
                    // from the first parameter row instead of the equipment row.
                    if (hdnEquipmenttypeGroup.Value == "TC")
                    {
                        tdST.Visible = true;
                        tdEST.Visible = true;
                        tdTST.Visible = true;
                        tdTEST.Visible = true;

                        iERP_DataLayer DataLayer1 = new iERP_DataLayer();
                        DataSet DS1 = new DataSet();

                        try
                        {
                            string spcmd1 = "Execute EquipmentMasterParameter_ListData " + Convert.ToInt64(cmbInstrument.SelectedValue) + "";
                            DS1 = ObjiERP_DataLayer.GetDataSetSql(spcmd1);


                            if (DS1.Tables[0].Rows.Count > 0)
                            {
                                // These overwrite the temperature lower, set and upper values read
                                // just above, so for TC the range checks in
                                // DLProductT_ItemDataBound use the parameter's limits.
                                txtTempratureLowerLimit.Text = GenFunction.TranslateNumber(DS1.Tables[0].Rows[0]["ParameterLowerLimit"].ToString());
                                txtTempratureSetValue.Text = GenFunction.TranslateNumber(DS1.Tables[0].Rows[0]["ParameterSetValue"].ToString());
                                txtTempratureUpperLimit.Text = GenFunction.TranslateNumber(DS1.Tables[0].Rows[0]["ParameterUpperLimit"].ToString());
                                txtSoakTime.Text = GenFunction.TranslateNumber(DS1.Tables[0].Rows[0]["SoakTime"].ToString());
                                txtElaspsedSoakTime.Text = GenFunction.TranslateNumber(DS1.Tables[0].Rows[0]["ElaspsedSoakTime"].ToString());
                            }
                        }
                        catch (Exception)
                        {


                        }
                    }
                    else
                    {

                        tdST.Visible = false;
                        tdEST.Visible = false;
                        tdTST.Visible = false;
                        tdTEST.Visible = false;

                    }



                }


            }
            catch
            {

            }
            finally
            {
                ObjiERP_DataLayer = null;
            }
        }
        else
        {
            // Without a selection every limit becomes "0", which the ItemDataBound handlers treat
            // as "no limits" and colour neutrally.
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
    /// Fills the temperature-side list with up to 10 parameters, then shows as many of the channel
    /// headings lblCH1 to lblCH10 as there are list items.
    /// </summary>
    public void BindDataT()
    {

        short i = 10;

        string spPara = "";
        string spcmd = "";
        try
        {

            // A selected value of "0" requests equipment -1 instead of a real id.
            if (cmbInstrument.SelectedValue != "0")
            {

                if (hdnEquipmenttypeGroup.Value.Contains("D") == true || hdnEquipmenttypeGroup.Value.Contains("H") == true || hdnEquipmenttypeGroup.Value.Contains("O") == true)
                {
                    if (hdnEquipmenttypeGroup.Value != "SHC" && hdnEquipmenttypeGroup.Value != "CO2")
                    {
                        // Dual-axis groups list only primary-axis parameters (ParameterAxis 0)
                        // here; BindDataH lists the axis-1 ones.
                        spPara = "EquipmentMasterId@Bigint@0=" + cmbInstrument.SelectedValue + "~ParameterName@varchar@10=~ParameterAxis@tinyint@0=0";
                    }
                    else
                    {
                        // Single-axis groups, including SHC and CO2, filter on ParameterAxis 2.
                        spPara = "EquipmentMasterId@Bigint@0=" + cmbInstrument.SelectedValue + "~ParameterName@varchar@10=~ParameterAxis@tinyint@0=2";
                    }
                }
                else
                {
                    spPara = "EquipmentMasterId@Bigint@0=" + cmbInstrument.SelectedValue + "~ParameterName@varchar@10=~ParameterAxis@tinyint@0=2";
                }



            }
            else
            {
                spPara = "EquipmentMasterId@Bigint@0=-1";
            }

            spcmd = "EquipmentMasterParameter_ListData";
            // The final argument 10 matches the ten channel headings handled below.
            FillObject.FillDataListLoad(spcmd, spPara, DLParameterT, 10);
            int itm = DLParameterT.Items.Count;
           

            // For example, with 3 list items lblCH1 to lblCH3 are shown with the heading class,
            // and lblCH4 to lblCH10 are hidden with their class cleared.
            for (i = 1; i <= 10; i++)
            {
                Label lbl = (Label)Page.FindControl("lblCH" + i);
                HtmlTableCell td = (HtmlTableCell)Page.FindControl("tdCh" + i);


                // Headings are looked up by name, so a missing lblCH control is skipped; a found
                // label is expected to have a matching tdCh cell.
                if (lbl != null)
                {
                    if (i <= DLParameterT.Items.Count)
                    {
                        lbl.Visible = true;
                 
                        td.Attributes.Add("class", "real-time-realHeading");
                      

                    }
                    else
                    {
                        lbl.Visible = false;
                        td.Attributes.Add("class", "");
                       
                    }
                }
            }
           



        }
        catch
        {

        }
    }
    /// <summary>
    /// Colours one bound item's value against the temperature limits and sets the temperature
    /// caption from the item's parameter type.
    /// </summary>
    protected void DLProductT_ItemDataBound(object sender, DataListItemEventArgs e)
    {

        try
        {
            Label lblRealValue = (Label)e.Item.FindControl("lblParameterRealValue");
            HiddenField hdnParameterType = (HiddenField)e.Item.FindControl("hdnParameterType");
            HtmlTableCell tdval = (HtmlTableCell)e.Item.FindControl("td");

            if (lblRealValue != null)
            {

                // Checked in order: a non-numeric value is red; if both limits are exactly "0" the
                // value is neutral; a value outside lower..upper is red. For example, with limits
                // 20 and 30, 33 is red and 25 gets no class.
                if (isNumeric(lblRealValue.Text, System.Globalization.NumberStyles.Float) == false)
                {
                    tdval.Attributes.Add("class", "real-time-summary-Red");
                }
                else if (txtTempratureLowerLimit.Text == "0" && txtTempratureUpperLimit.Text == "0")
                {
                    tdval.Attributes.Add("class", "real-time-summary-text2");
                }
                else if (Convert.ToDecimal(txtTempratureLowerLimit.Text) > Convert.ToDecimal(lblRealValue.Text) || Convert.ToDecimal(txtTempratureUpperLimit.Text) < Convert.ToDecimal(lblRealValue.Text))
                {
                    tdval.Attributes.Add("class", "real-time-summary-Red");

                    // Above version 400, a value also outside the outer limits is underlined. For
                    // example, with outer limits 15 and 35, a value of 36 is both red and
                    // underlined.
                    if (Convert.ToInt32(hdnVersion.Value) > 400)
                    {
                        if (Convert.ToDecimal(txtTempratureLowerLowerLimit.Text) > Convert.ToDecimal(lblRealValue.Text) || Convert.ToDecimal(txtTempratureUpperUpperLimit.Text) < Convert.ToDecimal(lblRealValue.Text))
                        {
                            lblRealValue.Attributes.Add("class", "real-time-summary-text2-underline");
                        }
                    }
                }
                

                // T1 captions the temperature block "Chamber 1", and T captions it "Temperature".
                if (hdnParameterType.Value == "T" || hdnParameterType.Value == "T1")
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



            }


        }
        catch
        {

        }

    }

    /// <summary>
    /// Fills the humidity-side list with the axis-1 parameters; it binds nothing for groups without
    /// a humidity row.
    /// </summary>
    public void BindDataH()
    {

        // Same group rule as GetLowHighValue's humidity row, so the list is bound only when that
        // row is visible.
        if (hdnEquipmenttypeGroup.Value.Contains("D") == true || hdnEquipmenttypeGroup.Value.Contains("H") == true || hdnEquipmenttypeGroup.Value.Contains("O") == true)
        {
            if (hdnEquipmenttypeGroup.Value != "SHC" && hdnEquipmenttypeGroup.Value != "CO2")
            {
                string spPara = "";
                string spcmd = "";

                try
                {

                    if (cmbInstrument.SelectedValue != "0")
                    {

                        spPara = "EquipmentMasterId@Bigint@0=" + cmbInstrument.SelectedValue + "~ParameterName@varchar@10=~ParameterAxis@tinyint@0=1";
                    }
                    else
                    {
                        spPara = "EquipmentMasterId@Bigint@0=-1";
                    }

                    spcmd = "EquipmentMasterParameter_ListData";
                    // Up to 10 parameters are bound, matching the temperature list.
                    FillObject.FillDataListLoad(spcmd, spPara, DLParameterH, 10);
                    int itm = DLParameterH.Items.Count;
                   
                }
                catch
                {

                }

            }
        }
    }
    /// <summary>
    /// Applies the same colouring rules as DLProductT_ItemDataBound, but with the humidity limits
    /// and the humidity caption.
    /// </summary>
    protected void DLProductH_ItemDataBound(object sender, DataListItemEventArgs e)
    {

        try
        {
            Label lblRealValue = (Label)e.Item.FindControl("lblParameterRealValue");
            HiddenField hdnParameterType = (HiddenField)e.Item.FindControl("hdnParameterType");
            HtmlTableCell tdval = (HtmlTableCell)e.Item.FindControl("td");

            if (lblRealValue != null)
            {

                // Only the exact text "0" for both humidity limits counts as "no limits"; any
                // other text goes through the decimal range comparison.
                if (isNumeric(lblRealValue.Text, System.Globalization.NumberStyles.Float) == false)
                {
                    tdval.Attributes.Add("class", "real-time-summary-Red");
                }
                else if (txtHumidityLowerLimit.Text == "0" && txtHumidityUpperLimit.Text == "0")
                {
                    tdval.Attributes.Add("class", "real-time-summary-text2");
                }
                else if (Convert.ToDecimal(txtHumidityLowerLimit.Text) > Convert.ToDecimal(lblRealValue.Text) || Convert.ToDecimal(txtHumidityUpperLimit.Text) < Convert.ToDecimal(lblRealValue.Text))
                {

                    tdval.Attributes.Add("class", "real-time-summary-Red");

                    if (Convert.ToInt32(hdnVersion.Value) > 400)
                    {
                        if (Convert.ToDecimal(txtHumidityLowerLowerLimit.Text) > Convert.ToDecimal(lblRealValue.Text) || Convert.ToDecimal(txtHumidityUpperUpperLimit.Text) < Convert.ToDecimal(lblRealValue.Text))
                        {
                            lblRealValue.Attributes.Add("class", "real-time-summary-text2-underline");
                        }
                    }
                }

                // T2 captions the block "Chamber 2", H captions it "Humidity", and T captions it
                // "Temperature".
                if (hdnParameterType.Value == "H" || hdnParameterType.Value == "T2" || hdnParameterType.Value == "T")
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
    /// Returns whether the text parses as a Double under the given styles and the named culture; an
    /// unknown culture name makes the CultureInfo constructor throw.
    /// </summary>
    public bool isNumeric(string val, System.Globalization.NumberStyles NumberStyle, string CultureName)
    {
        Double result;
        return Double.TryParse(val, NumberStyle, new CultureInfo(CultureName), out result);
    }
    /// <summary>
    /// Uses the current culture, the same one Convert.ToDecimal uses in the range checks, so a
    /// value that passes here parses the same way there.
    /// </summary>
    public bool isNumeric(string val, System.Globalization.NumberStyles NumberStyle)
    {
        Double result;
        return Double.TryParse(val, NumberStyle, CultureInfo.CurrentCulture, out result);
    }
    /// <summary>
    /// On each timer tick both lists are re-bound from the database; the chart is not rebuilt,
    /// since it streams its own data.
    /// </summary>
    protected void tmrTemp_Tick(object sender, EventArgs e)
    {
        BindDataT();
        BindDataH();

        // Only TC equipment reloads its limits and soak times on each tick; other groups keep the
        // limits loaded on the first GET.
        if (hdnEquipmenttypeGroup.Value == "TC")
        {
            GetLowHighValue();

        }

    }
    /// <summary>
    /// Reloads the page with the selected instrument and the four axis limits in the query string,
    /// where Page_Load applies them over the defaults.
    /// </summary>
    protected void imgbtnReplot_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {

        if (cmbInstrument.SelectedIndex > 0)
        {
            Response.Redirect("RealTimeDisplay.aspx?PgAccess=" + Request.QueryString["PgAccess"].ToString() + "&Eid=" + cmbInstrument.SelectedValue + "&PLL=" + GenFunction.TranslateNumber(txtPLL.Text) + "&PUL=" + GenFunction.TranslateNumber(txtPUL.Text) + "&SLL=" + GenFunction.TranslateNumber(txtSLL.Text) + "&SUL=" + GenFunction.TranslateNumber(txtSUL.Text) + "");
         
        }
    }
}
