/*
 * Builds a Crystal Reports alarm audit-trail report from query-string and session values, binds it
 * to the viewer and passes it to a shared print routine. Page_PreInit first tries to reuse a
 * report cached in session. Otherwise it copies request and session values into hidden fields and
 * loads the application and branch settings. It then finds the report file through
 * ProjectReports_ListData, fills the main report from AlarmAuditTrail_rpt, and fills each
 * subreport table by running the procedure or table named in that table's location. The hidden
 * fields are the state shared between these steps, and subreport rows have their names decrypted
 * and their image columns loaded from disk before binding.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using CrystalDecisions.CrystalReports.Engine;

/// <summary>
/// Implements IRequiresSessionState because the report cache and the user and branch context are
/// read from session.
/// </summary>
public class DatalogReportViewer : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected System.Web.UI.HtmlControls.HtmlHead Head1;
    protected System.Web.UI.WebControls.Label lblloading;
    /// <summary>
    /// These hidden fields carry request and session values between the steps of Page_PreInit and
    /// also render into the page.
    /// </summary>
    protected System.Web.UI.WebControls.HiddenField hdnDSPrint;
    protected System.Web.UI.WebControls.HiddenField hdnUserId;
    protected System.Web.UI.WebControls.HiddenField hdnBusinessUnitId;
    protected System.Web.UI.WebControls.HiddenField hdnBranchId;
    protected System.Web.UI.WebControls.HiddenField hdnCompanyName;
    protected System.Web.UI.WebControls.HiddenField hdnUserName;
    protected System.Web.UI.WebControls.HiddenField hdnReportDisplayDateTime;
    protected System.Web.UI.WebControls.HiddenField hdnHeaderNote;
    protected System.Web.UI.WebControls.HiddenField hdnFooterNote;
    protected System.Web.UI.WebControls.HiddenField hdnReportId;
    protected System.Web.UI.WebControls.HiddenField hdnReportFilter;
    protected System.Web.UI.WebControls.HiddenField hdnFromDate;
    protected System.Web.UI.WebControls.HiddenField hdnToDate;
    protected System.Web.UI.WebControls.HiddenField hdnRecordKeys;
    protected System.Web.UI.WebControls.HiddenField hdnReportColumnQuery;
    protected System.Web.UI.WebControls.HiddenField hdnSearchValue;
    protected System.Web.UI.WebControls.HiddenField hdnPRINTERNAME;
    protected System.Web.UI.WebControls.HiddenField hdnPAPERSIZE;
    protected System.Web.UI.WebControls.HiddenField hdnORIENTATION;
    protected System.Web.UI.WebControls.HiddenField hdnNOCOPIES;
    protected System.Web.UI.WebControls.HiddenField hdnCOLLATE;
    protected System.Web.UI.WebControls.HiddenField hdnPRINTMODE;
    protected System.Web.UI.WebControls.HiddenField hdnPRINTOUTPUT;
    protected System.Web.UI.WebControls.HiddenField hdnUserIds;
    protected CrystalDecisions.Web.CrystalReportViewer iERPReportViewer;
    protected CrystalDecisions.Web.CrystalReportSource iERPReportSource;
    protected System.Web.UI.HtmlControls.HtmlTable tdlReport;
    protected System.Web.UI.HtmlControls.HtmlForm Form1;

    /// <summary>
    /// Shared helper used below to print the finished report and to alert the user on errors.
    /// </summary>
    private GeneralFunction GenFunction = new GeneralFunction();
    private PopulateObject FillObject = new PopulateObject();



    /// <summary>
    /// Does all of the report building in PreInit, so the viewer has its ReportSource before the
    /// rest of the page lifecycle runs.
    /// </summary>
    protected void Page_PreInit(object sender, EventArgs e)
    {
        // A cached report is reused only when it has rows. An empty one, or one that throws when
        // read, is dropped from session and the report is rebuilt.
        if (Session["reportDocument"] != null)
        {
            try
            {
                ReportDocument iERPReport = (ReportDocument)this.Session["reportDocument"];
                if (iERPReport.Rows.Count > 0)
                {
                    // Returning here skips all database work, so new query-string values have no
                    // effect while a non-empty report stays cached in session.
                    iERPReportViewer.ReportSource = (ReportDocument)this.Session["reportDocument"];
                    return;
                }
                else
                {
                    Session["reportDocument"] = null;
                }

            }
            catch (Exception lc_Err)
            {
                Session["reportDocument"] = null;
            }
        }
        String lc_Report = Server.MapPath("Par");

        // Convert.ToString on the session object gives an empty string for a missing UserId or
        // CompanyName, whereas the ToString calls on BusinessUnitId, BranchId and UserName throw
        // NullReferenceException when those session entries are absent.
        hdnUserId.Value = Convert.ToString(Session["UserId"]);
        hdnBusinessUnitId.Value = Session["BusinessUnitId"].ToString();
       
        hdnBranchId.Value = Session["BranchId"].ToString();
      
        hdnUserName.Value = Session["UserName"].ToString();
        hdnCompanyName.Value = Convert.ToString(Session["CompanyName"]);

        // Order matters: the branch lookup reads hdnBranchId, which is set just above. Both calls
        // fill hidden fields (the display flag, the header note and the footer note) that are
        // applied as report parameters later.
        GetApplicationSetupDetails();
        GetBranchHeadeFooterDetails();

        // Each caret becomes two single quotes, e.g. A^B becomes A''B.
        hdnReportId.Value = Convert.ToString(Request.QueryString["REPORTID"]).Replace("^", "''");
        hdnReportFilter.Value = Convert.ToString(Request.QueryString["REPORTQUERY"]).Replace("^", "''");
        hdnSearchValue.Value = Convert.ToString(Request.QueryString["SEARCHVALUE"]).Replace("^", "''");
        // An absent or empty from-date defaults to today at midnight. A supplied date is parsed
        // with Convert.ToDateTime under the current culture and rewritten as yyyy-MM-dd HH:mm. An
        // unparseable value throws here, outside the try block.
        if (Request.QueryString["REPORTFROMDATE"] == null
            || Request.QueryString["REPORTFROMDATE"] == "")
        {
            hdnFromDate.Value = DateTime.Today.ToString("yyyy-MM-dd HH:mm");
        }
        else
        {
            hdnFromDate.Value = Convert.ToDateTime(Request.QueryString["REPORTFROMDATE"].ToString()).ToString("yyyy-MM-dd HH:mm");
        }
        if (Request.QueryString["REPORTTODATE"] == null
            || Request.QueryString["REPORTTODATE"] == "")
        {
            hdnToDate.Value = DateTime.Today.ToString("yyyy-MM-dd HH:mm");
        }
        else
        {
            hdnToDate.Value = Convert.ToDateTime(Request.QueryString["REPORTTODATE"].ToString()).ToString("yyyy-MM-dd HH:mm");
        }
        hdnRecordKeys.Value = Convert.ToString(Request.QueryString["RECORDKEYS"]);
        hdnPRINTERNAME.Value = Convert.ToString(Request.QueryString["PRINTERNAME"]);
        hdnPAPERSIZE.Value = Convert.ToString(Request.QueryString["PAPERSIZE"]);
        hdnORIENTATION.Value = Convert.ToString(Request.QueryString["ORIENTATION"]);
        hdnNOCOPIES.Value = Convert.ToString(Request.QueryString["NOCOPIES"]);
        hdnCOLLATE.Value = Convert.ToString(Request.QueryString["COLLATE"]);
        hdnPRINTMODE.Value = Convert.ToString(Request.QueryString["PRINTMODE"]);
        hdnPRINTOUTPUT.Value = Convert.ToString(Request.QueryString["PRINTOUTPUT"]);
        iERP_DataLayer objDs = new iERP_DataLayer();
        DataSet gDS = new DataSet();

        iERP_DataLayer objDataLayer = new iERP_DataLayer();
        SqlDataReader rdr = null;
        // Convert.ToInt64 makes a non-numeric report id throw before the try block, and only the
        // parsed number is placed in the query text.
        String lc_Query = "Execute ProjectReports_ListData " + Convert.ToInt64(hdnReportId.Value).ToString();
        String Command = "";
        String lc_ReportSubQuery = "";
        // After the caret step, pipes become single quotes and tildes become commas, e.g. |A|~|B|
        // becomes 'A','B'.
        hdnReportFilter.Value = hdnReportFilter.Value.Replace("|", "'").Replace("~", ",");
        hdnSearchValue.Value = hdnSearchValue.Value.Replace("|", "'").Replace("~", ",");
        hdnRecordKeys.Value = hdnRecordKeys.Value.Replace("|", "'").Replace("~", ",");
        // Unlike the values above, this uses ToString directly, so a missing REPORTCOLUMNQUERY
        // parameter throws.
        hdnReportColumnQuery.Value = Request.QueryString["REPORTCOLUMNQUERY"].ToString();

        try
        {
            // Each row read reloads the report source with that row's file, so if several rows
            // come back, the last row decides the report that is cached and printed.
            rdr = objDataLayer.GetDataReader(lc_Query);
            if (rdr.HasRows)
            {
                while (rdr.Read())
                {                   
                    // The main data comes from AlarmAuditTrail_rpt. Its arguments are the
                    // normalised from and to dates, the branch id, the EquipmentName query value
                    // with single quotes doubled, and constant remaining arguments. None of them
                    // depend on the current reader row.
                    gDS = objDataLayer.GetDataSetSql("Exec AlarmAuditTrail_rpt '" + hdnFromDate.Value + "','" + hdnToDate.Value + "'," + hdnBranchId.Value + ",'','" + Request.QueryString["EquipmentName"].ToString().Replace("'", "''") + "','',3");
                    // The file path is the row's ReportPathname and ReportFilename joined with a
                    // backslash.
                    iERPReportSource.Report.FileName = rdr["ReportPathname"].ToString() + "\\" + rdr["ReportFilename"];
                    iERPReportSource.ReportDocument.SetDataSource(gDS.Tables[0]);
                    // Stored in session so that Page_PreInit on a later request can reuse it
                    // instead of querying again.
                    this.Session["reportDocument"] = iERPReportSource.ReportDocument;
                    for (int subreportIndex = 0; subreportIndex < iERPReportSource.ReportDocument.Subreports.Count; subreportIndex++)
                    {
                        for (int subReportTable = 0; subReportTable < iERPReportSource.ReportDocument.Subreports[subreportIndex].Database.Tables.Count; subReportTable++)
                        {
                            // A Location with a semicolon after its first character is treated as
                            // a stored procedure named by the text before the semicolon, e.g.
                            // Proc_X;1 gives Proc_X. Any other Location is used as a table or view
                            // name in SELECT *.
                            Command = iERPReportSource.ReportDocument.Subreports[subreportIndex].Database.Tables[subReportTable].Location;
                            if (Command.IndexOf(";") > 0)
                            {
                                Command = Command.Substring(0, Command.IndexOf(";"));
                                iERP_DataLayer objProLayer1 = new iERP_DataLayer();
                                string lc_Param = "";
                                if (Command.Trim() != string.Empty)
                                {
                                    lc_Param = "";
                                    // Parameters are read from the procedure definition, and each
                                    // gets a placeholder in the order returned. Precision 0 counts
                                    // as text and is passed as '', and anything else is passed as
                                    // 0. For a text parameter followed by a numeric one, the
                                    // result is EXECUTE Proc_X  '',0.
                                    SqlParameter[] lSqlParameter = objProLayer1.GetSQLParameterFromProcedure(Command.Trim(), Page);
                                    for (int i = 0; i < lSqlParameter.Length; i++)
                                    {
                                        if (lc_Param.Trim() != string.Empty)
                                        {
                                            lc_Param += ",";
                                        }
                                        if (lSqlParameter[i].Precision == 0)
                                        {
                                            //value is text                               
                                            lSqlParameter[i].Value = "";
                                            lc_Param = lc_Param + "'" + lSqlParameter[i].Value.ToString() + "'";
                                        }
                                        else
                                        {
                                            lSqlParameter[i].Value = 0;
                                            //value is Numeric(Int ID)
                                            lc_Param += lSqlParameter[i].Value.ToString();
                                        }

                                    }
                                }
                                lc_ReportSubQuery = "EXECUTE " + Command + "  " + lc_Param;
                            }
                            else
                            {
                                lc_ReportSubQuery = "SELECT * FROM " + Command;
                            }

                            DataSet gDSRptsub = new DataSet();
                            iERP_DataLayer objDataLayerrpsub = new iERP_DataLayer();
                            // Only Tables[0] is used below, so the subreport query must return at
                            // least one result set.
                            gDSRptsub = objDataLayerrpsub.GetDataSetSql(lc_ReportSubQuery);

                            // LoginName and Approver values are replaced row by row with
                            // Cryptography.Decrypt output, so the subreport shows the decrypted
                            // text.
                            if (gDSRptsub.Tables[0].Columns.Contains("LoginName"))
                            {
                                for (int i = 0; i < gDSRptsub.Tables[0].Rows.Count; i++)
                                {
                                    gDSRptsub.Tables[0].Rows[i]["LoginName"] = Cryptography.Decrypt(gDSRptsub.Tables[0].Rows[i]["LoginName"].ToString());
                                }
                            }
                            if (gDSRptsub.Tables[0].Columns.Contains("Approver"))
                            {
                                for (int i = 0; i < gDSRptsub.Tables[0].Rows.Count; i++)
                                {
                                    gDSRptsub.Tables[0].Rows[i]["Approver"] = Cryptography.Decrypt(gDSRptsub.Tables[0].Rows[i]["Approver"].ToString());
                                }
                            }


                            // Image columns are filled from disk before the table is handed to the
                            // subreport.
                            UpdateImagesDataSet(gDSRptsub);
                            iERPReportSource.ReportDocument.Subreports[subreportIndex].Database.Tables[subReportTable].SetDataSource(gDSRptsub.Tables[0]);
                        }
                    }

                    // Each parameter is set only when the report defines one by that name. The
                    // dates are parsed again from the hidden fields and shown as dd-MM-yyyy HH:mm.
                    if (iERPReportSource.ReportDocument.ParameterFields["@ReportFromDate"] != null)
                    {
                        iERPReportSource.ReportDocument.SetParameterValue("@ReportFromDate", Convert.ToDateTime(hdnFromDate.Value).ToString("dd-MM-yyyy HH:mm"));
                    }

                    if (iERPReportSource.ReportDocument.ParameterFields["@ReportToDate"] != null)
                    {
                        iERPReportSource.ReportDocument.SetParameterValue("@ReportToDate", Convert.ToDateTime(hdnToDate.Value).ToString("dd-MM-yyyy HH:mm"));
                    }

                    if (iERPReportSource.ReportDocument.ParameterFields["@ReportUserName"] != null)
                    {
                        // The user name appears only when the application setup flag is Y. If the
                        // setup lookup failed, the flag stays unset and the parameter gets an
                        // empty string.
                        if (hdnReportDisplayDateTime.Value == "Y")
                        {
                            iERPReportSource.ReportDocument.SetParameterValue("@ReportUserName", hdnUserName.Value);
                        }
                        else
                        {
                            iERPReportSource.ReportDocument.SetParameterValue("@ReportUserName", "");
                        }
                    }
                    if (iERPReportSource.ReportDocument.ParameterFields["@HeaderNote"] != null)
                    {
                        iERPReportSource.ReportDocument.SetParameterValue("@HeaderNote", hdnHeaderNote.Value);
                    }
                    if (iERPReportSource.ReportDocument.ParameterFields["@FooterNote"] != null)
                    {
                        iERPReportSource.ReportDocument.SetParameterValue("@FooterNote", hdnFooterNote.Value);
                    }
                    
                    if (iERPReportSource.ReportDocument.ParameterFields["@CompanyName"] != null)
                    {
                        iERPReportSource.ReportDocument.SetParameterValue("@CompanyName", hdnCompanyName.Value);
                    }
                    // Where these two generic parameters exist, they are cleared to empty strings.
                    if (iERPReportSource.ReportDocument.ParameterFields["@Parameter1"] != null)
                    {
                        iERPReportSource.ReportDocument.SetParameterValue("@Parameter1", "");
                    }
                    if (iERPReportSource.ReportDocument.ParameterFields["@Parameter2"] != null)
                    {
                        iERPReportSource.ReportDocument.SetParameterValue("@Parameter2", "");
                    }

                }

                // These three are set once after the loop on the last loaded document, and only
                // when ProjectReports_ListData returned rows. A missing InstrumentName,
                // TotalParameter or ReportType value throws into the catch below.
                if (iERPReportSource.ReportDocument.ParameterFields["@DeviceName"] != null)
                {
                    iERPReportSource.ReportDocument.SetParameterValue("@DeviceName", Request.QueryString["InstrumentName"].ToString());
                }
                if (iERPReportSource.ReportDocument.ParameterFields["@intTotalChannel"] != null)
                {
                    iERPReportSource.ReportDocument.SetParameterValue("@intTotalChannel", Request.QueryString["TotalParameter"].ToString());
                }
                //Datalog Selected Report Type only for Alarm Report
                if (iERPReportSource.ReportDocument.ParameterFields["@ReportType"] != null)
                {
                    iERPReportSource.ReportDocument.SetParameterValue("@ReportType", Request.QueryString["ReportType"].ToString());
                }

            }
            // Printing is reached even when no report row was found, and the PRINTOUTPUT query
            // value is passed through to choose the output. A missing PRINTOUTPUT throws into the
            // catch.
            GenFunction.PrintReport(this.Page, iERPReportSource.ReportDocument, iERPReportViewer, Request.QueryString["PRINTOUTPUT"].ToString());

        }
        catch (Exception Err)
        {
            // Any failure while building writes only the exception message to the response instead
            // of the report.
            Response.Write(Err.Message);
        }
        finally
        {
            gDS.Dispose();
            // The reader is disposed only if GetDataReader returned one.
            if (rdr != null) rdr.Dispose();
            objDataLayer = null;
        }
    }
    /// <summary>
    /// Loads the parameter list for one equipment master id through a parameterised call to
    /// EquipmentMasterParameter_ListData. On failure the user is alerted and an empty DataSet with
    /// no tables is returned.
    /// </summary>
    private DataSet ParameterDataSource(Int64 Id)
    {
        iERP_DataLayer objDataLayer = new iERP_DataLayer();
        DataSet Ds = new DataSet();
        SqlParameter[] arrPara = new SqlParameter[1];
        arrPara[0] = new SqlParameter("@EquipmentMasterId", SqlDbType.BigInt);
        arrPara[0].Value = Id;
        try
        {
            Ds = objDataLayer.GetDataSet("EquipmentMasterParameter_ListData", arrPara);
        }
        catch (Exception Err)
        {
            GenFunction.AlertUser(Err.Message.ToString(), this.Page);
        }
        finally
        {
            objDataLayer = null;
        }
        return Ds;
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every load, including when PreInit reused the cached report, so data-binding
        // expressions in the header are always evaluated.
        Page.Header.DataBind();
    }

    /// <summary>
    /// Copies ReportDisplayDateTime from ApplicationSetup_ListData into a hidden field, and the
    /// last row wins if there are several. Any error is swallowed and leaves the field unchanged,
    /// which blanks the user name parameter later.
    /// </summary>
    void GetApplicationSetupDetails()
    {
        iERP_DataLayer objDataLayer = new iERP_DataLayer();
        SqlDataReader rdr = null;
        String lc_Query = "Execute ApplicationSetup_ListData " ;
        try
        {
            rdr = objDataLayer.GetDataReader(lc_Query);
            if (rdr.HasRows)
            {
                while (rdr.Read())
                {
                    hdnReportDisplayDateTime.Value = rdr["ReportDisplayDateTime"].ToString();
                }
            }
        }
        catch
        {
        }
        finally
        {
            if (rdr != null) rdr.Dispose();
            objDataLayer = null;
        }
    }
    /// <summary>
    /// Loads the header and footer notes for the branch in hdnBranchId, so that field must be set
    /// first. If there are several rows the last one wins, and errors are swallowed, leaving both
    /// notes unchanged.
    /// </summary>
    void GetBranchHeadeFooterDetails()
    {
        iERP_DataLayer objDataLayer = new iERP_DataLayer();
        SqlDataReader rdr = null;
        String lc_Query = "Execute BranchMaster_ListData " + hdnBranchId.Value;
        try
        {
            rdr = objDataLayer.GetDataReader(lc_Query);
            if (rdr.HasRows)
            {
                while (rdr.Read())
                {
                    hdnHeaderNote.Value = rdr["HeaderNote"].ToString();
                    hdnFooterNote.Value = rdr["FooterNote"].ToString();


                }
            }
        }
        catch
        {
        }
        finally
        {
            if (rdr != null) rdr.Dispose();
            objDataLayer = null;
        }
    }
    /// <summary>
    /// Runs the given query text and returns its DataSet. Errors are swallowed, and an empty
    /// DataSet with no tables is returned, so callers must check Tables before indexing it.
    /// </summary>
    private DataSet getDataSource(String ReportSubQuery)
    {
        iERP_DataLayer objDataLayer = new iERP_DataLayer();
        DataSet Ds = new DataSet();
        try
        {
            Ds = objDataLayer.GetDataSetSql(ReportSubQuery);
        }
        catch
        {
        }
        finally
        {
            objDataLayer = null;
        }
        return Ds;
    }
    /// <summary>
    /// Replaces byte-array image columns with the contents of files under ~/UploadImages named by a
    /// matching path column, e.g. a row whose ImagePath1 is logo.png gets that file's bytes in
    /// ImageLogo1. The first pass only checks whether at least one such column pair exists; the
    /// second pass fills every pair in every row.
    /// </summary>
    private void UpdateImagesDataSet(DataSet ds)
    {
        try
        {
            string lc_ColumnName = "";
            string lc_ImageColumnName = "";
            byte[] bytImg = null;
            bool lb_ImageColumnExist = false;

            if (ds != null)
            {
                for (int i = 0; i < ds.Tables[0].Columns.Count; i++)
                {
                    // Columns are matched by type name, so only byte[] columns qualify. The
                    // upper-cased name has IMAGELOGO swapped for IMAGEPATH, and
                    // DataColumnCollection.Contains ignores case, so ImageLogo1 pairs with
                    // ImagePath1.
                    if (ds.Tables[0].Columns[i].DataType.Name == "Byte[]")
                    {
                        lc_ImageColumnName = ds.Tables[0].Columns[i].ColumnName;
                        //field name as ImageLogo1 then ImageName as ImagePath1
                        lc_ColumnName = lc_ImageColumnName.ToUpper().Replace("IMAGELOGO", "IMAGEPATH");
                        if (ds.Tables[0].Columns.Contains(lc_ColumnName))
                        {
                            lb_ImageColumnExist = true;
                            break;
                        }
                    }
                }
                if (lb_ImageColumnExist)
                {
                    for (int j = 0; j < ds.Tables[0].Rows.Count; j++)
                    {
                        for (int i = 0; i < ds.Tables[0].Columns.Count; i++)
                        {
                            lc_ColumnName = string.Empty;
                            lc_ImageColumnName = string.Empty;

                            if (ds.Tables[0].Columns[i].DataType.Name == "Byte[]")
                            {
                                lc_ImageColumnName = ds.Tables[0].Columns[i].ColumnName;
                                //field name as ImageLogo1 then ImageName as ImagePath1
                                lc_ColumnName = lc_ImageColumnName.ToUpper().Replace("IMAGELOGO", "IMAGEPATH");
                                // A row with a blank path keeps its stored bytes, and a missing or
                                // unreadable file is skipped for that cell by the inner catch.
                                if (ds.Tables[0].Columns.Contains(lc_ColumnName) && ds.Tables[0].Rows[j][lc_ColumnName].ToString().Trim() != string.Empty)
                                {
                                    try
                                    {
                                        string img = Server.MapPath("~\\UploadImages\\" + ds.Tables[0].Rows[j][lc_ColumnName].ToString().Trim());
                                        bytImg = System.IO.File.ReadAllBytes(img);
                                        if (bytImg != null)
                                        {
                                            ds.Tables[0].Rows[j][lc_ImageColumnName] = bytImg;
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                    }
                    // AcceptChanges marks the loaded bytes as original values, so the table reads
                    // as unmodified when it is bound.
                    ds.AcceptChanges();
                }
            }
        }
        catch
        {
        }        
    }
}
