/*
 * Drives a report-selection page: the user picks a report format, a date and time range, users or
 * equipment, optional message filters and an output type, and is then redirected to
 * ReportViewer.aspx with every choice packed into the query string. Page_Load reads the MNN,
 * DBType, BookType and SearchCode query values, checks the archive connection when DBType is "1",
 * and on first load fills the list boxes that BookType calls for. Picking a format in cmbReports
 * loads that report's settings into hidden fields. OnPrintReport reads those fields later, so a
 * format must be chosen before printing. Other handlers clear the options or change per-request
 * state.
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
using System.Collections.Generic;
using CrystalDecisions.Shared;
using CrystalDecisions.Web;
using CrystalDecisions.CrystalReports.Engine;

public partial class ReportBuilder : System.Web.UI.Page
{
    /// <summary>
    /// Holds the access string from PageAccess, which Page_Load passes to the print bar on every
    /// request.
    /// </summary>
    private string PgAccess = "";
    /// <summary>
    /// Used here only for FormatDate; the other helper calls go through the print bar's own
    /// GenFunction instance.
    /// </summary>
    GeneralFunction GenFunction = new GeneralFunction();
    PopulateObject FillObject = new PopulateObject();
    DataSet DS1 = new DataSet();
    DataSet DS2 = new DataSet();
    DataSet DS3 = new DataSet();
    /// <summary>
    /// Each of these arrays has 21 slots, and every element is null until it is assigned.
    /// </summary>
    TextBox[] txtsrNo = new TextBox[21];
    TextBox[] txtlabel = new TextBox[21];
    TextBox[] txtvalue = new TextBox[21];
    HiddenField[] hdnDetailKeyId = new HiddenField[21];
    HiddenField[] hdnDetailRecorKeyId = new HiddenField[21];

    protected void Page_PreInit(object sender, EventArgs e)
    {
        // The theme is read from the ColorTheme app setting; ASP.NET only accepts a theme change
        // in PreInit or earlier.
        Page.Theme = ConfigurationManager.AppSettings["ColorTheme"];
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Evaluates data-binding expressions in the page header.
        Page.Header.DataBind();

        // The print-bar handlers are attached on every request, postbacks included, because event
        // subscriptions are not kept between requests and the print bar raises its events after
        // Load.
        PgAccess = new GeneralFunction().PageAccess(this.Page);
        this.iERPPrintBar1.PageAccess = PgAccess;
        this.iERPPrintBar1.PrintBarHelp += new EventHandler<PrintBarHelpArgs>(this.PrintBar_Help);
        this.iERPPrintBar1.PrintBarPrint += new EventHandler<PrintBarPrintArgs>(this.PrintBar_Print);
        this.iERPPrintBar1.PrintBarRefresh += new EventHandler<PrintBarRefreshArgs>(this.PrintBar_Refresh);
        this.iERPPrintBar1.PrintBarExit += new EventHandler<PrintBarExitArgs>(this.PrintBar_Exit);
        // MNN, DBType and BookType must all be in the query string; calling ToString on a missing
        // key throws NullReferenceException.
        this.iERPPrintBar1.Caption = Request.QueryString["MNN"].ToString();

        // The print bar's refresh control is hidden on this page.
        this.iERPPrintBar1.FindControl("tclRefresh").Visible = false; 

        // Context.Items lives for this request only, so the DBType value is set again on each
        // load.
        Context.Items["DBType"] = Request.QueryString["DBType"].ToString();
        if (Request.QueryString["DBType"].ToString() == "1")
        {
            iERP_DataLayer _clsDBLayer = new iERP_DataLayer();  
            // When the archive connection fails, DBType falls back to "0". An alert is shown,
            // frame 3 of the parent is sent to NoArchiveDB.aspx, and the method returns before any
            // session values or lists are read.
            if (_clsDBLayer.Check_SQLConnection() == false)
            {
                Context.Items["DBType"] = "0";  
                ClientScript.RegisterStartupScript(typeof(Page), "MessagePopUp", "alert('Archive Database Not Available ,Please contact Administrator.'); self.parent.frames[3].location ='../NoArchiveDB.aspx';", true);
                return;
            }
        }

        // Session must hold UserId, BusinessUnitId and BranchId; the branch id is later used to
        // filter the lists and is sent to the viewer.
        hdnUserId.Value = Session["UserId"].ToString();
        hdnBusinessUnitId.Value = Session["BusinessUnitId"].ToString();
        hdnBranchId.Value = Session["BranchId"].ToString();
        // The lists and defaults are filled only on the first request; on postbacks they come back
        // from view state.
        if (!IsPostBack)
        {

            if (Request.QueryString["BookType"].ToString() != null)
            {
                // Any BookType other than EMAT or SMSAT gets a user list in lstLoginName and hides
                // the email and SMS filters.
                if (Request.QueryString["BookType"].ToString() != "EMAT" && Request.QueryString["BookType"].ToString() != "SMSAT")
                {
                    this.lblUser.Text = "User List";
                    this.pnlEmailStatus.Visible = false;
                    this.PnlFilterSubject.Visible = false;
                    this.PnlFilterToAddress.Visible = false;
                    if (Request.QueryString["BookType"].ToString() == "EAT" || Request.QueryString["BookType"].ToString() == "EATRA" || Request.QueryString["BookType"].ToString() == "AAT")
                    {
                        this.pnlEquipment.Visible = true;
                        if (Request.QueryString["BookType"].ToString() == "EAT" || Request.QueryString["BookType"].ToString() == "EATRA")
                        {
                            this.lblFilterParameter.Text = "Parameter";
                        }
                        // The filter string uses Name@Type@Size=value entries joined by '~'. Here
                        // it asks for equipment with status 2 in the current branch.
                        iERPPrintBar1.FillObject.FillListBox("EquipmentMaster_Populate", "EquipmentStatus@TINYINT@0=2~BranchId@Bigint@0=" + hdnBranchId.Value, lstEquipmentName);
                    }
                    iERPPrintBar1.FillObject.FillListBoxDecrypt("UserMaster_Populate", "BranchId@Bigint@0=" + hdnBranchId.Value, lstLoginName);
                }
                else
                {
                    // For EMAT and SMSAT, lstLoginName holds equipment rather than users, which is
                    // why OnPrintReport later sends its selection as EquipmentName.
                    if (Request.QueryString["BookType"].ToString() == "EMAT")
                    {
                        this.lblFilterParameter.Text = "Email Message";
                        this.pnlEmailStatus.Visible = true;
                        this.lblFilterSubject.Text = "Email Subject";
                        this.lblFilterToAddress.Text = "To Address";
                    }
                    else
                    {
                        this.lblFilterParameter.Text = "SMS Message";
                        this.pnlSMSStatus.Visible = true;
                        this.PnlFilterSubject.Visible = false;
                        this.PnlFilterToAddress.Visible = false;
                    }
                    this.lblUser.Text = "Equipment List";
                    iERPPrintBar1.FillObject.FillListBox("EquipmentMaster_Populate", "EquipmentStatus@TINYINT@0=2~BranchId@Bigint@0=" + hdnBranchId.Value, lstLoginName);
                }
            }

            // SearchCode is optional. Without it cmbReports is not filled, and printing then stops
            // at the "Format Not Selected" check.
            if (Request.QueryString["SearchCode"] != null)
            {
                iERPPrintBar1.FillObject.FillDropDown("ProjectReports_Populate", "BookType@NVarchar@100=" + Request.QueryString["BookType"].ToString() + "~ReportType@NVarchar@100=R,C~SearchCode@NVarchar@50=" + Request.QueryString["SearchCode"].ToString(), cmbReports, "Formats");
            } 

            txtFromDate.Text = iERPPrintBar1.GenFunction.getFirstDate();
            txtToDate.Text = GenFunction.FormatDate(System.DateTime.Now);

            // Session REPORTOPTION must be set. It picks the default output radio button, and any
            // value other than PDF, DOC or XLS selects RPT.
            switch (HttpContext.Current.Session["REPORTOPTION"].ToString().Trim().ToUpper())
            {
                case "PDF":
                    rbtPDF.Checked = true;
                    break;
                case "DOC":
                    rbtDOC.Checked = true;
                    break;
                case "XLS":
                    rbtXLS.Checked = true;
                    break;
                default:
                    rbtRPT.Checked = true;
                    break;
            }

            clearTableControls(1);
        }
        else
        {
            // Registering through ScriptManager makes resizeObject() run after partial (async)
            // postbacks as well as full ones.
            System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "jsCall", "resizeObject();", true);
        }
    }

    void PrintBar_Help(object sender, PrintBarHelpArgs e)
    {
        // Help and Exit only mark the event as handled and do no other work here.
        e.handled = true;
    }

    void PrintBar_Print(object sender, PrintBarPrintArgs e)
    {
        OnPrintReport(); 
        e.handled = true;
    }

    void PrintBar_Refresh(object sender, PrintBarRefreshArgs e)
    {
        // Resets the controls inside divReportOption through the shared ClearAllControl helper.
        ClearData(this.divReportOption); 
        e.handled = true;
    }

    void PrintBar_Exit(object sender, PrintBarExitArgs e)
    {
        e.handled = true;
    }

    void ClearData(Control cRoot)
    {
        iERPPrintBar1.GenFunction.ClearAllControl(cRoot, this.Page);
    }  

    protected void cmbReports_SelectedIndexChanged(object sender, EventArgs e)
    {
        lblReportSize.Text = "";
        lblReportOrientation.Text = "";
        // Index 0 counts as no selection and hides the option panel.
        if (cmbReports.SelectedIndex > 0)
        {
            divReportOption.Visible = true;

            CrystalReportSource _rptDocSource = new CrystalReportSource();
            iERP_DataLayer _clsDBLayer = new iERP_DataLayer();
            DataSet _DSet = null;
            string _sqlStmt = "";
            try
            {
                // Single quotes in the selected value are doubled before it is placed inside the
                // quoted SQL literal.
                _sqlStmt = "Execute ProjectReports_ListData '" + cmbReports.SelectedValue.Replace("'", "''") + "'";
                _DSet = _clsDBLayer.GetDataSetSql(_sqlStmt);
                if (_DSet.Tables[0].Rows.Count > 0)
                {
                    // Each row overwrites the same hidden fields and controls, so when several
                    // rows come back the last one wins.
                    for (int i = 0; i < _DSet.Tables[0].Rows.Count; i++)
                    {
                        // These hidden fields carry the report's source, procedure and parameter
                        // spec across postbacks; SetReportQuery and OnPrintReport read them when
                        // printing.
                        this.hdnReportFrom.Value = _DSet.Tables[0].Rows[i]["ReportFrom"].ToString();
                        hdnReportQuery.Value = _DSet.Tables[0].Rows[i]["ReportProcedure"].ToString();
                        hdnReportPara.Value = _DSet.Tables[0].Rows[i]["ReportValue"].ToString();

                        // All four radio buttons are cleared first, so exactly one ends up checked
                        // from the row's ReportOutPut, with RPT as the fallback.
                        rbtPDF.Checked = false;
                        rbtDOC.Checked = false;
                        rbtXLS.Checked = false;
                        rbtRPT.Checked = false;

                        switch (_DSet.Tables[0].Rows[i]["ReportOutPut"].ToString().Trim().ToUpper())
                        {
                            case "PDF":
                                rbtPDF.Checked = true;
                                break;
                            case "DOC":
                                rbtDOC.Checked = true;
                                break;
                            case "XLS":
                                rbtXLS.Checked = true;
                                break;
                            default:
                                rbtRPT.Checked = true;
                                break;
                        }

                        hdnReportFields.Value = _DSet.Tables[0].Rows[i]["ReportFields"].ToString().Trim().ToUpper(); ;
                        hdnReportCode.Value = _DSet.Tables[0].Rows[i]["ReportCode"].ToString();
                        // The EATRA report shows the review/approve choice; its selection is sent
                        // as ReviewedApproved when printing.
                        if (hdnReportCode.Value == "EATRA")
                        {
                            pnlReviewApprove.Visible = true;
                            pnlFilterParameter.Visible = false;
                        }
                        else
                        {
                            pnlReviewApprove.Visible = false;
                            pnlFilterParameter.Visible = true;
                        }

                        // This check runs after the EATRA one and sets the final visibility of
                        // pnlFilterParameter: hidden only for report value 27 and visible for
                        // every other report, EATRA included.
                        if (cmbReports.SelectedValue == "27")
                        {
                            pnlFilterParameter.Visible = false;
                        }
                        else
                        {
                            pnlFilterParameter.Visible = true;
                        }

                        // Loads the report file from ReportPathname/ReportFilename under the
                        // application root only to read its print settings. "Paper" is stripped
                        // from the paper-size name, so PaperA4 is shown as A4.
                        _rptDocSource.Report.FileName = "~/" + _DSet.Tables[0].Rows[i]["ReportPathname"].ToString() + "/" + _DSet.Tables[0].Rows[i]["ReportFilename"].ToString();
                        _rptDocSource.ReportDocument.Refresh();
                        this.lblReportSize.Text = _rptDocSource.ReportDocument.PrintOptions.PaperSize.ToString().Replace("Paper", "");
                        this.lblReportOrientation.Text = _rptDocSource.ReportDocument.PrintOptions.PaperOrientation.ToString();

                        // RepeatHeader is stored as "0" or "1" and inverted into the checkbox, so
                        // "1" leaves it unchecked. OnPrintReport inverts it back, so the value
                        // round-trips unchanged.
                        chkRepeatHeader.Checked = !Convert.ToBoolean(Convert.ToInt16(_DSet.Tables[0].Rows[i]["RepeatHeader"].ToString()));
                    }
                }
            }
            catch (Exception ex)
            {
                // On any failure the selection is reset to index 0, the options are hidden and the
                // exception message is shown to the user.
                cmbReports.SelectedIndex = 0;
                divReportOption.Visible = false;
                this.iERPPrintBar1.GenFunction.AlertUser(ex.Message.ToString(), this.Page);
            }
            finally
            {
                _DSet = null;
                _clsDBLayer = null;
            }
        }
        else
        {
            divReportOption.Visible = false;
        }
    }

    private void OnPrintReport()
    {
        // A format must have been chosen, because the hidden fields filled by
        // cmbReports_SelectedIndexChanged are read below.
        if (cmbReports.SelectedIndex <= 0)
        {
            this.iERPPrintBar1.GenFunction.AlertUser("Format Not Selected...", this.Page);
            return;
        }
        // The date texts are parsed with the current culture; text that cannot be parsed throws
        // FormatException.
        DateTime _fromDate = Convert.ToDateTime(txtFromDate.Text);
        DateTime _toDate = Convert.ToDateTime(txtToDate.Text);


        // When both dates fall on day 365 of their years, the span must be under 365 days;
        // otherwise it must be under 366. For example, two dates 365 days apart pass the 366 limit
        // but fail when both are day 365.
        if ((_fromDate.DayOfYear == 365) && (_toDate.DayOfYear == 365))
        {
            if (IsValidDate(_fromDate, _toDate, 365) == false)
            {
                this.iERPPrintBar1.GenFunction.AlertUser("Invalid Date Range...", this.Page);
                return;
            }
        }
        else
        {
            if (IsValidDate(_fromDate, _toDate, 366) == false)
            {
                this.iERPPrintBar1.GenFunction.AlertUser("Invalid Date Range...", this.Page);
                return;
            }
        }

        // Rebuilds the parameter string from hdnReportPara just before it goes into the URL.
        hdnReportQuery.Value = SetReportQuery();

        Random random = new Random();
        // Gives the URL a value from 0 to 999 so that successive requests produce different
        // addresses.
        int i = random.Next(0, 1000);

        String sView = "";
        sView = sView + "../ReportViewer.aspx";
        sView = sView + "?RND=" + i;
        sView = sView + "&REPORTID=" + this.cmbReports.SelectedItem.Value;
        sView = sView + "&REPORTQUERY=" + hdnReportQuery.Value;
        sView = sView + "&REPORTCOLUMNQUERY=";
        // The date text is joined with the hour and minute combo texts and reformatted as
        // dd-MMM-yyyy HH:mm; the combined text must parse as a date and time.
        sView = sView + "&REPORTFROMDATE=" + Convert.ToDateTime(txtFromDate.Text + " " + cmbFromHours.Text + ":" + cmbFromMins.Text).ToString("dd-MMM-yyyy HH:mm");
        sView = sView + "&REPORTTODATE=" + Convert.ToDateTime(txtToDate.Text + " " + cmbToHours.Text + ":" + cmbToMins.Text).ToString("dd-MMM-yyyy HH:mm");
        sView = sView + "&RECORDKEYS=" + hdnRecordKey.Value;
        sView = sView + "&SEARCHVALUE=";
        sView = sView + "&PRINTERNAME=";
        sView = sView + "&PAPERSIZE=";
        sView = sView + "&ORIENTATION=0";
        sView = sView + "&NOCOPIES=1";
        sView = sView + "&COLLATE=false";
        sView = sView + "&PRINTMODE=false";
        sView = sView + "&STATUS=";
        if (rbtPDF.Checked)
        {
            sView = sView + "&PRINTOUTPUT=PDF";
        }
        else if (rbtDOC.Checked)
        {
            sView = sView + "&PRINTOUTPUT=DOC";
        }
        else if (rbtXLS.Checked)
        {
            sView = sView + "&PRINTOUTPUT=XLS";
        }
        else
        {
            sView = sView + "&PRINTOUTPUT=RPT";
        }
        // In list values, single quotes become '|' and commas become '~' so they survive in the
        // query string. For example, '1','2' is sent as |1|~|2|.
        sView = sView + "&BUSINESSUNITIDS=" + hdnBusinessUnitIds.Value.Replace("'", "|").Replace(",", "~").Replace("''", "^");
        sView = sView + "&BRANCHIDS=" + hdnBranchIds.Value.Replace("'", "|").Replace(",", "~").Replace("''", "^");
        sView = sView + "&BOOKIDS=" + hdnBookIds.Value.Replace("'", "|").Replace(",", "~").Replace("''", "^");

        sView = sView + "&BUSINESSUNITNAME=" + hdnBusinessUnitName.Value.Replace("'", "|").Replace(",", "~").Replace("''", "^");
        sView = sView + "&BRANCHNAME=" + hdnBranchName.Value.Replace("'", "|").Replace(",", "~").Replace("''", "^");
        sView = sView + "&BOOKNAME=" + hdnBookName.Value.Replace("'", "|").Replace(",", "~").Replace("''", "^");
        // Sends 1 when the box is unchecked and 0 when it is checked, because Convert.ToInt16 maps
        // true to 1.
        sView = sView + "&REPEATHEADER=" + Convert.ToInt16(chkRepeatHeader.Checked == false);

        sView = sView + "&REPORTCOMMENTS=";
        sView = sView + "&OrderBy=" + rbOrderBy.SelectedValue;
        sView = sView + "&ReportAddonFields=" + hdnReportAddonFields.Value.Replace("'", "|").Replace(",", "~").Replace("''", "^");
        sView = sView + "&ReportFields=" + hdnReportFields.Value.Replace("'", "|").Replace(",", "~").Replace("''", "^");
        if (Request.QueryString["BookType"].ToString() == "UAT")
        {
            sView = sView + "&FilterParameter=" + this.txtFilterParameter.Text.Replace("'", "|").Replace(",", "~").Replace("''", "^");
            // GetSelectedUser returns selected values joined by commas, so ids 3 and 7 are sent as
            // 3~7.
            sView = sView + "&UserName=" + GetSelectedUser().Replace("'", "|").Replace(",", "~").Replace("''", "^");
        }

        // EAT, EATRA and AAT send both the user and the equipment selections along with the
        // current branch id.
        if (Request.QueryString["BookType"].ToString() == "EAT" || Request.QueryString["BookType"].ToString() == "EATRA" || Request.QueryString["BookType"].ToString() == "AAT")
        {
            sView = sView + "&FilterParameter=" + this.txtFilterParameter.Text.Replace("'", "|").Replace(",", "~").Replace("''", "^");
            sView = sView + "&UserName=" + GetSelectedUser().Replace("'", "|").Replace(",", "~").Replace("''", "^");
            sView = sView + "&EquipmentName=" + GetSelectedEquipment().Replace("'", "|").Replace(",", "~").Replace("''", "^");
            sView = sView + "&BranchId=" + hdnBranchId.Value.Replace("'", "|").Replace(",", "~").Replace("''", "^");
            if (hdnReportCode.Value == "EATRA")
            {
                sView = sView + "&LogType=D&ReviewedApproved=" + this.rdReviewedApproved.SelectedValue;
            }
            if (Request.QueryString["BookType"].ToString() == "AAT")
            {
                sView = sView + "&ReviewApproveType=0";
            }
        }

        if (Request.QueryString["BookType"].ToString() == "EMAT" || Request.QueryString["BookType"].ToString() == "SMSAT")
        {
            sView = sView + "&FilterParameter=" + this.txtFilterParameter.Text.Replace("'", "|").Replace(",", "~").Replace("''", "^");
            // Report values 27 and 28 send 0 for equipment and branch in place of the list
            // selection.
            if (cmbReports.SelectedItem.Value == "27" || cmbReports.SelectedItem.Value == "28")
            {
                sView = sView + "&EquipmentName=0";
                sView = sView + "&BranchId=0";
            }
            else
            {
                // For these book types lstLoginName holds equipment, so the selection from
                // GetSelectedUser is sent as EquipmentName.
                sView = sView + "&EquipmentName=" + GetSelectedUser().Replace("'", "|").Replace(",", "~").Replace("''", "^");
                sView = sView + "&BranchId=" + hdnBranchId.Value.Replace("'", "|").Replace(",", "~").Replace("''", "^");
            }
            if (Request.QueryString["BookType"].ToString() == "EMAT")
            {
                sView = sView + "&EmailStatus=" + this.rdEmailStatus.SelectedValue;
                sView = sView + "&EmailSubject=" + this.txtFilterSubject.Text.Replace("'", "|").Replace(",", "~").Replace("''", "^");
                sView = sView + "&ToAddress=" + this.txtFilterToAddress.Text.Replace("'", "|").Replace(",", "~").Replace("''", "^");
            }
            else
            {
                sView = sView + "&SMSStatus=" + this.rdSMSStatus.SelectedValue;
            }
        }

        sView = sView + "";
        // Clears any report document cached in session so that the viewer starts without it.
        Session["reportDocument"] = null;
        // Response.Redirect ends the current response, so no code runs after it on this request.
        Response.Redirect(sView);
    }

    /// <summary>
    /// Returns true when the absolute whole-day gap between the two dates is less than the given
    /// limit; the order of the dates does not matter.
    /// </summary>
    private bool IsValidDate(DateTime d1, DateTime d2, int day)
    {
        TimeSpan _dateDifference = d1 - d2;
        float _difference = Math.Abs(_dateDifference.Days);
        float _day = day;
        return (_difference < _day);
    }

    /// <summary>
    /// Builds a comma-separated list of the selected item values in list order, or an empty string
    /// when nothing is selected.
    /// </summary>
    private string GetSelectedUser()
    {
        string _userIds = "";
        if (lstLoginName.Items.Count > 0)
        {
            for (int i = 0; i < lstLoginName.Items.Count; i++)
            {
                if (lstLoginName.Items[i].Selected == true)
                {
                    if (_userIds == "")
                    {
                        _userIds = lstLoginName.Items[i].Value;
                    }
                    else
                    {
                        _userIds = _userIds + "," + lstLoginName.Items[i].Value;  
                    }
                }
            }
        }
        return _userIds;
    }

    /// <summary>
    /// Works the same way as GetSelectedUser, but over lstEquipmentName.
    /// </summary>
    private string GetSelectedEquipment()
    {
        string _EquipmentId = "";
        if (lstEquipmentName.Items.Count > 0)
        {
            for (int i = 0; i < lstEquipmentName.Items.Count; i++)
            {
                if (lstEquipmentName.Items[i].Selected == true)
                {
                    if (_EquipmentId == "")
                    {
                        _EquipmentId = lstEquipmentName.Items[i].Value;
                    }
                    else
                    {
                        _EquipmentId = _EquipmentId + "," + lstEquipmentName.Items[i].Value;  
                    }
                }
            }
        }
        return _EquipmentId;
    }

    /// <summary>
    /// Turns hdnReportPara into a '~'-joined list of values. Each comma entry must look like
    /// name@type@flag=value, with at least three '@' parts and an '='; otherwise an
    /// IndexOutOfRangeException is thrown. A flag of "0" adds the GetSqlValue result as is, and any
    /// other flag wraps it in '|'. So A@Int@0=5,B@Text@1=x gives GetSqlValue of 5, then '~', then
    /// |GetSqlValue of x|. An empty spec gives an empty string.
    /// </summary>
    private string SetReportQuery()
    {
        string _QueryPara = "";
        if (hdnReportPara.Value.Trim() != string.Empty)
        {
            string[] _Param = hdnReportPara.Value.Split(',');
            _QueryPara = "";
            for (int i = 0; i < _Param.Length; i++)
            {
                string[] _NameValue = _Param[i].Split('=');
                string[] _NameParts = _NameValue[0].Split('@');
                string _Svalue = "";
                _Svalue = _NameValue[1];
                if (_QueryPara.Trim() != string.Empty)
                {
                    _QueryPara = _QueryPara + "~";
                }
                if (_NameParts[2] == "0")
                    _QueryPara = _QueryPara + iERPPrintBar1.GetSqlValue(_Svalue);
                else
                    _QueryPara = _QueryPara + "|" + iERPPrintBar1.GetSqlValue(_Svalue) + "|";
            }
        }

        return _QueryPara;
    }

    #region "User Defined"
    //User Defined

    protected void clearTableControls(int intclearcontrol)
    {
    }

    /// <summary>
    /// The type checks compare exact types, so controls derived from TextBox or HiddenField are
    /// left unchanged. Text boxes are set to empty text and hidden fields to "0".
    /// </summary>
    protected void clearControls(Control ctr)
    {
        if (ctr != null)
        {
            if (ctr.GetType() == typeof(TextBox))
            {
                ((TextBox)ctr).Text = "";
            }
            if (ctr.GetType() == typeof(HiddenField))
            {
                ((HiddenField)ctr).Value = "0";
            }
        }
    }

    /// <summary>
    /// Sets the print bar's book type from the query string and its caption from element 3 of the
    /// book info array, which therefore needs at least four entries.
    /// </summary>
    private void setReportInfo()
    {
        string[] bookInfo = iERPPrintBar1.GenFunction.getBookMainInfo(Request.QueryString["BookType"].ToString());

        iERPPrintBar1.BookType = Request.QueryString["BookType"].ToString();
        iERPPrintBar1.Caption = bookInfo[3].ToString();
    }
    #endregion

    /// <summary>
    /// Sets DBType back to "0" in the per-request Context only; the next request sets it again from
    /// the query string.
    /// </summary>
    protected void btnUnload_Click(object sender, EventArgs e)
    {
        Context.Items["DBType"] = "0";  
    }
}
