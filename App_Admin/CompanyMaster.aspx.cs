/*
 * Edits the one company record and its logo. On first load the page sets the record key to "1" and
 * fires the utility bar's Edit action, and UtilityBar_Edit reads the row through the
 * <MainTable>_ListData procedure into the form. Save runs <MainTable>_Manage inside a transaction
 * opened in UtilityBar_Save, and the result decides commit or rollback. Delete works through the
 * comma-separated keys held by the utility bar. ImgOk_Click checks an uploaded logo against the
 * Width and Height columns of the same row, builds a file name and saves it under ~/UploadImages.
 * The hidden field hdnImagePath_1x1 carries the current logo file name across postbacks and
 * between these handlers.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.IO;
using System.Drawing;
using Microsoft.VisualBasic;
using System.Configuration;

public partial class CompanyMaster : System.Web.UI.Page
{
    #region Global Variables

    /// <summary>
    /// Access string from GeneralFunction.PageAccess, recomputed on every load and handed to the
    /// utility bar.
    /// </summary>
    string PgAccess = "";
    /// <summary>
    /// Passed by ref into ExecuteUpdateData and cleared before and after each save, so no message
    /// carries over between saves.
    /// </summary>
    string ReturnMessage = "";
    GeneralFunction GenFunction = new GeneralFunction();
    #endregion

    #region Page Events

    protected void Page_PreInit(object sender, EventArgs e)
    {
        // The theme has to be set in PreInit, because ASP.NET does not accept a theme change in
        // later page events.
        this.Theme = ConfigurationManager.AppSettings["ColorTheme"];
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        this.Header.DataBind();

        // MDN is optional. The session menu name is replaced only when it is present, so an
        // earlier value stays otherwise.
        if (Request.QueryString["MDN"] != null)
        {
            Session["MENUNAME"] = Request.QueryString["MDN"].ToString();
        }

        PgAccess = new GeneralFunction().PageAccess(this.Page);

        #region UtilityBar Setting

        iERPUtilityBar1.PageAccess = PgAccess;

        // Define UtilityBar Events
        iERPUtilityBar1.UtilityBarSave += new EventHandler<UtilityBarSaveArgs>(UtilityBar_Save);
        // The handlers are wired on every request, postbacks included, because delegate
        // subscriptions are not kept between requests.
        iERPUtilityBar1.UtilityBarDelete += new EventHandler<UtilityBarDeleteArgs>(UtilityBar_Delete);
        iERPUtilityBar1.UtilityBarHelp += new EventHandler<UtilityBarHelpArgs>(UtilityBar_Help);
        iERPUtilityBar1.UtilityBarPrint += new EventHandler<UtilityBarPrintArgs>(UtilityBar_Print);
        iERPUtilityBar1.UtilityBarRefresh += new EventHandler<UtilityBarRefreshArgs>(UtilityBar_Refresh);
        iERPUtilityBar1.UtilityBarExit += new EventHandler<UtilityBarExitArgs>(UtilityBar_Exit);
        iERPUtilityBar1.UtilityBarEdit += new EventHandler<UtilityBarEditArgs>(UtilityBar_Edit);

        // MNC and SearchCode must be in the query string. Unlike MDN, they are read without a null
        // check.
        iERPUtilityBar1.MenuCode = Request.QueryString["MNC"].ToString();
        iERPUtilityBar1.SearchCode = Request.QueryString["SearchCode"].ToString();

        // Default control visible
        iERPUtilityBar1.DisableEdit = true;
        iERPUtilityBar1.DisableAttachment = true;
        iERPUtilityBar1.DisableSave = false;
        iERPUtilityBar1.DisableDelete = true;
        iERPUtilityBar1.DisablePrint = true;

        iERPUtilityBar1.Caption = "Company Details";
        // MainTable is the prefix of every stored procedure name built below: _ListData, _Manage
        // and _Delete.
        iERPUtilityBar1.MainTable = "CompanyMaster";

        //Gets a reference to the specified Control instance or null if the instance doesn't exist.

        iERPUtilityBar1.FindControl("tclEdit").Visible = false;
        iERPUtilityBar1.FindControl("tclDelete").Visible = false;
        iERPUtilityBar1.FindControl("tclPrint").Visible = false;
        iERPUtilityBar1.FindControl("tclRefresh").Visible = false;
        #endregion

        // Context.Items lives only for the current request, so this value is set again on each
        // load.
        Context.Items["DBType"] = "0";

        // UserId, BusinessUnitId and BranchId must already be in the session, or ToString throws
        // here.
        hdnUserId.Value = Session["UserId"].ToString();
        hdnBusinessUnitId.Value = Session["BusinessUnitId"].ToString();
        hdnBranchId.Value = Session["BranchId"].ToString();
        if (!IsPostBack)
        {

            txtDate.Text = GenFunction.getFirstDate();

            // The key is fixed at "1", so the page always opens the same company row. The Edit
            // action then loads it through UtilityBar_Edit.
            hdnRecordKeyId.Value = "1";
            iERPUtilityBar1.UtilityBarAction(iERPUtilityBar.UtilityBarActionArgs.Edit);
        }
        else
        {
            // On postbacks the client function resizeObject() runs once the page has loaded.
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "jsCall", "resizeObject();", true);
        }
    }

    #endregion

    #region Utility Events

    private void UtilityBar_Edit(object sender, UtilityBarEditArgs e)
    {
        // handled is set to true first and reset only in the catch. A read that returns no rows
        // still counts as handled and leaves the fields unchanged.
        e.handled = true;
        iERP_DataLayer EDEL = new iERP_DataLayer();
        SqlDataReader EDR = null;

        // For key "1" this builds Execute CompanyMaster_ListData '1'.
        string cSqlS = "Execute " + iERPUtilityBar1.MainTable + "_ListData " + SqlLiteral(hdnRecordKeyId.Value);

        try
        {
            EDR = EDEL.GetDataReader(cSqlS);
            if (EDR.HasRows)
            {
                while (EDR.Read())
                {
                    txtCompanyName.Text = EDR["CompanyName"].ToString();
                    txtAddress.Text = EDR["Address"].ToString();
                    txtDate.Text = iERPUtilityBar1.GenFunction.FormatNullableDate(EDR["SystemImplemented"].ToString());
                    iERPUtilityBar1.GenFunction.SetFocus(this.Page, txtCompanyName.ClientID);

                    #region Image Path

                    // Image Logo - 1X1

                    txtFileCaption.Text = EDR["ImagePath_1x1"].ToString();
                    hdnImagePath_1x1.Value = EDR["ImagePath_1x1"].ToString();

                    // The size limits in the note come from the same row. IsImgSize reads them
                    // again when a logo is uploaded.
                    lblImgMsg.InnerText = "(Note:- Image file should be .jpg or .jpeg and size should be maximum " + EDR["Width"].ToString()
                                    + " width x " + EDR["Height"].ToString() + " height in pixel.)";

                    // With no stored path, the caption, the hidden field and the preview are all
                    // cleared, so no earlier image stays on screen.
                    if (hdnImagePath_1x1.Value.Trim() != String.Empty)
                    {
                        imgImagePath_1x1.ImageUrl = @"~/UploadImages\" + hdnImagePath_1x1.Value.Trim();
                    }
                    else
                    {
                        txtFileCaption.Text = "";
                        hdnImagePath_1x1.Value = "";
                        imgImagePath_1x1.ImageUrl = "";
                    }

                    #endregion
                }
            }
        }
        catch (Exception EX)
        {
            // The exception text is shown in an alert, and handled goes back to false so the bar
            // knows the action did not complete.
            iERPUtilityBar1.GenFunction.AlertUser(iERPUtilityBar1.GenFunction.ReplaceASC(EX.Message), this.Page);
            e.handled = false;
        }
        finally
        {
            // The reader is disposed in finally, whether the read succeeded or threw.
            if (EDR != null)
            {
                EDR.Dispose();
            }
            EDEL = null;
        }
    }

    private void UtilityBar_Save(object sender, UtilityBarSaveArgs e)
    {
        // If a validator fails, the method returns before any transaction is opened.
        if (!Page.IsValid)
        {
            e.handled = false;
            return;
        }

        ReturnMessage = "";
        iERP_DataLayer EDEL = new iERP_DataLayer();

        // The transaction is opened here, and only the boolean from SaveData decides between
        // commit and rollback.
        EDEL.DataBeginTran();

        e.handled = SaveData(EDEL);

        if (e.handled)
        {
            EDEL.DataCommitTran();
        }
        else
        {
            EDEL.DataRollback();
        }

        // In add mode (PageMode "A") the key is reset to "0" after the save attempt.
        if (iERPUtilityBar1.PageMode == "A")
        {
            hdnRecordKeyId.Value = "0";
        }

        ReturnMessage = "";
        EDEL = null;
    }

    private void UtilityBar_Delete(object sender, UtilityBarDeleteArgs e)
    {
        e.handled = true;
        iERP_DataLayer EDEL = new iERP_DataLayer();

        int failedCount = 0;
        // RecordKey is a comma-separated list. For example, "3,7" gives two passes with keys "3"
        // and then "7".
        string sTable_Keys = iERPUtilityBar1.RecordKey;

        string[] sRecord_Key_Array = { };
        sRecord_Key_Array = sTable_Keys.Split(',');

        for (int i = 0; i < sRecord_Key_Array.Length; i++)
        {

            // DeleteData builds its lookup from hdnRecordKeyId, so the key has to be written here
            // before each call.
            hdnRecordKeyId.Value = sRecord_Key_Array[i];
            // Each call returns 0 or 1, so failedCount is the number of keys that failed. Any
            // nonzero count produces one failure alert.
            failedCount += DeleteData(EDEL, hdnRecordKeyId.Value, false);
        }


        if (failedCount == 0)
        {
            iERPUtilityBar1.GenFunction.AlertUser(iERPUtilityBar1.Caption + " Delete Successfully...", this.Page);
        }
        else
        {
            iERPUtilityBar1.GenFunction.AlertUser(iERPUtilityBar1.Caption + " Delete Failed...", this.Page);
        }

        EDEL = null;
    }

    private void UtilityBar_Help(object sender, UtilityBarHelpArgs e)
    {
        // Help, Print, Refresh and Exit only mark the action as handled. This page adds no
        // behaviour of its own for them.
        e.handled = true;
    }

    private void UtilityBar_Print(object sender, UtilityBarPrintArgs e)
    {
        e.handled = true;
    }

    private void UtilityBar_Refresh(object sender, UtilityBarRefreshArgs e)
    {
        e.handled = true;
    }

    private void UtilityBar_Exit(object sender, UtilityBarExitArgs e)
    {
        e.handled = true;
    }

    #endregion

    #region Clear Data

    private void ClearData(System.Web.UI.Control cRoot)
    {
        // Resets the input controls under cRoot through GeneralFunction.ClearAllControl.
        iERPUtilityBar1.GenFunction.ClearAllControl(cRoot, this.Page);
    }

    #endregion

    #region DeleteData

    int DeleteData(iERP_DataLayer EDEL, string cRecordKey, bool promptMessage)
    {
        // Each key gets its own transaction on the shared data layer, and it is committed or
        // rolled back inside this method.
        EDEL.DataBeginTran();

        int failed = 0;
        SqlDataReader EDR = null;

        string cSqlS = "Execute " + iERPUtilityBar1.MainTable + "_ListData " + SqlLiteral(hdnRecordKeyId.Value);

        EDR = EDEL.GetDataReader(cSqlS);
        // If the record is not found, the empty transaction is rolled back and the key counts as
        // one failure.
        if (EDR.HasRows)
        {
            while (EDR.Read())
            {
                // ExecuteDeleteData runs <MainTable>_Delete. A zero result counts as a failure and
                // is rolled back.
                long lResult = EDEL.ExecuteDeleteData(EDEL, this.Page, promptMessage, iERPUtilityBar1.MainTable + "_Delete");
                if (lResult != 0)
                {
                    EDEL.DataCommitTran();
                }
                else
                {
                    EDEL.DataRollback();
                    failed = 1;
                }
            }
        }
        else
        {
            EDEL.DataRollback();
            failed = 1;
        }
        return failed;
    }

    #endregion

    #region Save Data

    bool SaveData(iERP_DataLayer EDEL)
    {
        bool saveData = false;

        // ExecuteUpdateData runs <MainTable>_Manage with the current PageMode. Only a positive
        // result means success; zero or negative leads the caller to roll back.
        long lResult = EDEL.ExecuteUpdateData(EDEL, this.Page, true, iERPUtilityBar1.MainTable + "_Manage", iERPUtilityBar1.PageMode, ref ReturnMessage);

        if (lResult > 0)
        {
            saveData = true;
        }

        return saveData;
    }

    #endregion

    #region Registration Info

    protected void SetRegistrationInfo()
    {
        // RegistrationInfo is comma-separated, and item n fills txtDetailn only if that text box
        // exists and is empty. For example, "A,B" puts A in txtDetail1 and B in txtDetail2.
        string cReg = Session["RegistrationInfo"].ToString();

        string[] RegInfo = { };
        RegInfo = cReg.Split(',');

        for (int index = 0; index <= RegInfo.Length - 1; index++)
        {
            System.Web.UI.Control tb = this.Page.FindControl("txtDetail" + (index + 1).ToString().Trim());
            if (tb != null)
            {
                if (((TextBox)tb).Text == "")
                {
                    ((TextBox)tb).Text = RegInfo[index].ToString().Trim();
                    ((TextBox)tb).ToolTip = RegInfo[index].ToString().Trim();
                }
            }
        }
    }

    #endregion

    #region Image Ok

    protected void ImgOk_Click(object sender, EventArgs e)
    {
        string strFileName = "";

        string imgValue = ImgTL.Value;
        // The upload value is split on dots. A value that starts with a dot gives an empty first
        // part, which is treated below as no file chosen.
        string[] ParFileName = imgValue.Split('.');

        if ((txtFileCaption.Text.Trim() == string.Empty) || (ImgTL.Value == string.Empty) || ParFileName[0] == string.Empty)
        {
            iERPUtilityBar1.GenFunction.AlertUser("Select File Name", this.Page);
            return;
        }
        else
        {
            // The posted stream is decoded as an image only to read its pixel size.
            Bitmap img = Bitmap.FromStream(ImgTL.PostedFile.InputStream) as Bitmap;

            bool bResult = IsImgSize(img.Width, img.Height);

            if (bResult == false)
            {

                lblImgMsg.Style.Add("color", "red");

                // The upload panel stays open (showdivImg('1')) with the size note shown in red.
                ScriptManager.RegisterClientScriptBlock(this.Page, this.Page.GetType(), "jsCall", "showdivImg('1');", true);
                return;
            }
            else
            {
                lblImgMsg.Style.Add("color", "black");
            }

            string CaptionFileName = txtFileCaption.Text;
            string[] ParCaptionName = CaptionFileName.Split('.');

            int pos = ImgTL.Value.LastIndexOf("\\");
            strFileName = ImgTL.Value.Substring(pos + 1);


            // The stored name is the caption's text before its first dot, which replaces the name
            // taken from the path. The extension comes from the last dot of the upload value, or
            // else of the caption. For example, caption "logo.png" with upload "C:\pics\co.jpg"
            // gives "logo.jpg".
            strFileName = ParCaptionName[0];


            if (ParFileName.Length > 1)
            {
                strFileName = strFileName + "." + ParFileName[ParFileName.Length - 1];
            }
            else if (ParCaptionName.Length > 1)
            {
                strFileName = strFileName + "." + ParCaptionName[ParCaptionName.Length - 1];
            }

            // The extension check is done in lowercase, so ".JPG" passes and ".png" keeps the
            // panel open in red.
            string strExt = System.IO.Path.GetExtension(strFileName).ToLower();
            if (strExt != ".jpg" && strExt != ".jpeg")
            {
                lblImgMsg.Style.Add("color", "red");
                ScriptManager.RegisterClientScriptBlock(this.Page, this.Page.GetType(), "jsCall", "showdivImg('1');", true);
                return;
            }

            UPLoadImage(strFileName);
            // After the save, the hidden field and the preview point to the new file name.
            hdnImagePath_1x1.Value = strFileName;

            if (hdnImagePath_1x1.Value.Trim() != String.Empty)
            {
                imgImagePath_1x1.ImageUrl = @"~/UploadImages\" + hdnImagePath_1x1.Value.Trim();
            }

            ScriptManager.RegisterClientScriptBlock(this.Page, this.Page.GetType(), "jsCall", "hidedivImg();", true);
            return;
        }

    }

    private bool IsImgSize(int Width, int Height)
    {
        bool withinSize = false;

        int ImageHeight = 0;
        int ImageWidth = 0;

        iERP_DataLayer EDEL = new iERP_DataLayer();
        SqlDataReader EDR = null;
        // The limits are read from the row of the current record key.
        string cSqlS = "Execute " + iERPUtilityBar1.MainTable + "_ListData " + SqlLiteral(hdnRecordKeyId.Value);

        try
        {
            EDR = EDEL.GetDataReader(cSqlS);
            if (EDR.HasRows)
            {
                while (EDR.Read())
                {
                    ImageHeight = Convert.ToInt32(EDR["Height"].ToString());
                    ImageWidth = Convert.ToInt32(EDR["Width"].ToString());

                    lblImgMsg.InnerText = "(Note:- Image file should be .jpg or .jpeg and size should be maximum " + ImageWidth.ToString()
                                + " width x " + ImageHeight.ToString() + " height in pixel.)";
                }
            }

            // Both dimensions must be within the limits. With limits 200 x 100, an image of 200 x
            // 120 fails on height. If no row is found, both limits stay 0 and any real image
            // fails.
            if (Height <= ImageHeight && Width <= ImageWidth)
            {
                withinSize = true;
            }
            else
            {
                lblImgMsg.InnerText = "(Note:- Image file should be .jpg or .jpeg and size should be maximum " + ImageWidth.ToString()
                            + " width x " + ImageHeight.ToString() + " height in pixel. Please reselect the image.)";
            }

        }
        catch
        {
            // Any error, such as a non-numeric Width, shows "Error" and returns false.
            lblImgMsg.InnerText = "Error";
        }

        return withinSize;
    }

    private void UPLoadImage(string strFileName)
    {
        string strloadPath = MapPath(@"~/UploadImages\");

        if (ImgTL.Value != null)
        {
            try
            {
                // GetUploadImagePath returns null for names that resolve outside ~/UploadImages,
                // and in that case nothing is written.
                string sPath = GetUploadImagePath(strFileName);

                if (sPath == null)
                {
                    return;
                }

                // An existing file with the same name is deleted first, so the upload replaces it.
                if (System.IO.File.Exists(sPath))
                {
                    System.IO.File.Delete(sPath);
                }

                int nReversFind = Strings.InStrRev(ImgTL.PostedFile.FileName, ".", -1, Microsoft.VisualBasic.CompareMethod.Binary);
                string strExt = iERPUtilityBar1.GenFunction.Mid(ImgTL.PostedFile.FileName, nReversFind);

                // Any exception from SaveAs is swallowed by the empty catch, so the caller still
                // stores the file name.
                ImgTL.PostedFile.SaveAs(sPath);

            }
            catch
            {
            }
        }
        else
        {
            strFileName = null;
        }
    }

    #endregion

    #region Image Cancel

    protected void ImgClose_Click(object sender, EventArgs e)
    {

        ScriptManager.RegisterClientScriptBlock(this.Page, this.Page.GetType(), "jsCall", "hidedivImg();", true);
    }

   
    #endregion

    #region Upload/Default Images

    protected void btnImageLogo1x1Clear_Click(object sender, EventArgs e)
    {
        // Deletes the logo file, then clears the preview and the hidden field. Errors are ignored,
        // and the fields are left as they were.
        if (hdnImagePath_1x1.Value != string.Empty)
        {
            try
            {
                string iPath = GetUploadImagePath(hdnImagePath_1x1.Value);

                if (iPath != null && System.IO.File.Exists(iPath))
                {
                    System.IO.File.Delete(iPath);
                }

                imgImagePath_1x1.ImageUrl = "";
                hdnImagePath_1x1.Value = "";

            }
            catch
            {
            }
        }

    }

    #endregion

    #region Sql Helper

    private static string SqlLiteral(string value)
    {
        // Wraps the value in single quotes and doubles any quote inside. For example, O'Neil
        // becomes 'O''Neil', and null becomes ''.
        return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
    }

    private string GetUploadImagePath(string fileName)
    {
        // A trailing separator is added so the prefix check below matches only paths inside the
        // folder, not a sibling folder whose name starts the same way.
        string baseDir = Path.GetFullPath(MapPath("~/UploadImages/"));
        if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
        {
            baseDir += Path.DirectorySeparatorChar;
        }

        string fullPath = Path.GetFullPath(Path.Combine(baseDir, fileName ?? string.Empty));
        // Returns null for names that resolve outside the folder, such as "..\x.jpg", and for an
        // empty name, which resolves to the folder itself. The comparison ignores case.
        if (!fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase) || fullPath.Length <= baseDir.Length)
        {
            return null;
        }

        return fullPath;
    }

    #endregion

}
