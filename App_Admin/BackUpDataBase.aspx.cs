/*
 * On first load the page reads the application setup row, runs a database backup into the
 * configured local folder through the data layer and, when a remote path is also set, copies the
 * new backup file there under a name built from the configured database name and today's date,
 * replacing any file with that name. Each outcome is written to the user audit trail and shown in
 * the two labels. The download button later streams a backup file from the local folder to the
 * browser. The hidden field holds the local backup path found during these steps.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.IO;
public class BackUpDataBase : System.Web.UI.Page, IRequiresSessionState
{
    protected HtmlHead Head1;
    protected HiddenField hdnBackupPath;
    protected Label lblMsg;
    protected Label lblMsg1;
    protected Button btnDownDB;
    protected HtmlForm Form1;

    /// <summary>
    /// Used for audit-trail entries and alerts; DBBackUp creates a second instance that only its
    /// outer catch uses.
    /// </summary>
    GeneralFunction GenFunction = new GeneralFunction();

    /// <summary>
    /// Page.Theme may only be set up to PreInit, so a later event would throw
    /// InvalidOperationException.
    /// </summary>
    protected void Page_PreInit(object sender, EventArgs e)
    {
        //To set dynamic theme based on AppSettings Theme Color
        this.Page.Theme = ConfigurationManager.AppSettings["ColorTheme"];
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        //Load Generic Header for all pages
        this.Page.Header.DataBind();

        // This request works on the live database.
        Context.Items["DBType"] = "0";


        // The backup runs only on the first request, so a postback such as the download click does
        // not start another backup.
        if (!IsPostBack)
        {
            DBBackUp();
        }
    }
    /// <summary>
    /// The inner catch logs any error from the backup call onward as a failed local backup, while
    /// errors in reading the setup row go to the outer catch.
    /// </summary>
    private void DBBackUp()
    {
        string _DbLocation = null;
        GeneralFunction _generalFunction = new GeneralFunction();
        iERP_DataLayer _dataLayer = new iERP_DataLayer();
        try
        {
            iERP_DataLayer _compdataLayer = new iERP_DataLayer();
            DataSet _compinfoDataSet = new DataSet();
            
            // Only the first row of the first table is read; if the procedure returns no rows,
            // Rows[0] throws IndexOutOfRangeException, which the outer catch reports.
            _compinfoDataSet = _compdataLayer.GetDataSetSql("Execute ApplicationSetup_ListData");

            // An empty or whitespace-only local path skips the backup and asks for a path instead.
            if (_compinfoDataSet.Tables[0].Rows[0]["BackupLocalPath"].ToString().Trim() != "")
            {
                try
                {
                    hdnBackupPath.Value = _compinfoDataSet.Tables[0].Rows[0]["BackupLocalPath"].ToString().Trim();
                    // The data layer fills _DbLocation by ref with the full path of the file it
                    // wrote, which is then used for the messages and as the copy source.
                    _dataLayer.DatabaseBackup(_compinfoDataSet.Tables[0].Rows[0]["BackupLocalPath"].ToString().Trim(), ref _DbLocation);
                    // An empty remote path means a local-only backup.
                    if (_compinfoDataSet.Tables[0].Rows[0]["BackupRemotePath"].ToString().Trim() == "")
                    {
                        GenFunction.UpdateUserAuditTrial(Session["UserId"].ToString(), "Local Database Backup Successfull");
                        lblMsg.Text = "Database Backup Successfull... ";
                        lblMsg1.Text = "Please Check File at " + _DbLocation;
                        
                    }
                    else
                    {

                        // The copy goes ahead only when the reported backup file exists; otherwise
                        // this is logged as a failed local backup even though no exception was
                        // raised.
                        if (File.Exists(_DbLocation))
                        {
                            GenFunction.UpdateUserAuditTrial(Session["UserId"].ToString(), "Local Database Backup Successfull");
                            string _RemoteDbLocation;
                            // The remote path is joined with no separator added, so it must end
                            // with one. Day and month are not zero-padded, so the fifth of March
                            // gives "-5-3-" before the year.
                            _RemoteDbLocation = _compinfoDataSet.Tables[0].Rows[0]["BackupRemotePath"].ToString().Trim() + System.Configuration.ConfigurationManager.AppSettings["DatabaseName"].ToString() + "-" + Convert.ToString(DateTime.Today.Day) + "-" + Convert.ToString(DateTime.Today.Month) + "-" + Convert.ToString(DateTime.Today.Year) + ".bak";
                            if (File.Exists(_RemoteDbLocation))
                            {
                                try
                                {
                                    // Clearing attributes first lets File.Delete remove a
                                    // read-only file, which it would otherwise refuse with
                                    // UnauthorizedAccessException.
                                    File.SetAttributes(_RemoteDbLocation, FileAttributes.Normal);
                                    File.Delete(_RemoteDbLocation);
                                }
                                catch (Exception deleteException)
                                {
                                    // Execution still reaches the copy below, whose own error then
                                    // replaces this message, because File.Copy without overwrite
                                    // throws when the target exists.
                                    GenFunction.UpdateUserAuditTrial(Session["UserId"].ToString(), "Remote Database File Deletion Failed");
                                    lblMsg.Text = deleteException.Message;
                                }
                            }
                            try
                            {
                                File.Copy(_DbLocation, _RemoteDbLocation);
                                GenFunction.UpdateUserAuditTrial(Session["UserId"].ToString(), "Remote Database Backup Successfull");
                                lblMsg.Text = "Database Backup Successfull... ";
                                lblMsg1.Text = "Please Check File at " + _DbLocation + " and " + _RemoteDbLocation;
                            }
                            catch (Exception copyException)
                            {
                                GenFunction.UpdateUserAuditTrial(Session["UserId"].ToString(), "Remote Database File Copy Failed");
                                lblMsg.Text = copyException.Message;
                            }
                        }
                        else
                        {
                            GenFunction.UpdateUserAuditTrial(Session["UserId"].ToString(), "Local Database Backup Failed");
                            lblMsg.Text = "Local Database Backup Failed";
                        }
                    }
                }
                catch (Exception backupException)
                {
                    GenFunction.UpdateUserAuditTrial(Session["UserId"].ToString(), "Local Database Backup Failed");
                    lblMsg.Text = backupException.Message;
                }
            }
            else
            {
                lblMsg.Text = "Please Enter Database Path... ";
            }

        }
        catch (Exception _localException)
        {
            // Reports the error both through AlertUser and in the label.
            _generalFunction.AlertUser(_localException.Message, this.Page);
            lblMsg.Text = _localException.Message;
        }
        finally
        {
            _dataLayer = null;
        }
    }

    /// <summary>
    /// Takes the path from GetDBFilePath through the hidden field and returns whether the backup
    /// call completed without an exception.
    /// </summary>
    private bool DBBackUp_old()
    {
        iERP_DataLayer _dataLayer = new iERP_DataLayer();
        try
        {
            string _DbLocation = "";
            GetDBFilePath();
            _dataLayer.DatabaseBackup(hdnBackupPath.Value, ref _DbLocation);
            lblMsg.Text = "Database Backup Successfull... ";
            lblMsg1.Text = "Please Check File at " + _DbLocation;            
            return true;
            
        }
        catch (Exception _localException)
        {
            GenFunction.AlertUser("BackUp Failed... Please Try Again.", this.Page);
            lblMsg.Text = _localException.Message;
            return false;
        }
        finally
        {
            _dataLayer = null;
        }
    }
    /// <summary>
    /// Looks for "&lt;local path&gt;\&lt;DatabaseName&gt;.bak", for example "D:\Backup\Shop.bak",
    /// which is not the dated name used for the remote copy. The whole file is read into memory,
    /// and the int casts require its length to fit in an int.
    /// </summary>
    protected void btnDownDB_Click(object sender, EventArgs e)
    {
        //For downloading backed up files
        string _backupLocalPath = GetBackupLocalPath();
        hdnBackupPath.Value = _backupLocalPath;
        FileInfo _myFile = new FileInfo(_backupLocalPath + "\\" + System.Configuration.ConfigurationManager.AppSettings["DatabaseName"].ToString() + ".bak");

        if (_myFile.Exists)
        {
            FileStream myFileStream = System.IO.File.Open(_myFile.FullName, FileMode.Open);
            byte[] btFile = new byte[(int)myFileStream.Length];
            myFileStream.Read(btFile, 0, (int)myFileStream.Length);
            myFileStream.Close();

            // Clearing the response drops any page output buffered so far, so only the file bytes
            // are sent. Closing the response stops the page markup from being appended after them.
            Response.Clear();
            Response.BufferOutput = false;
            Response.AddHeader("Content-Disposition", "attachment; filename=" + _myFile.Name);
            Response.AddHeader("Content-Length", btFile.Length.ToString());
            Response.ContentType = "application/octet-stream";
            Response.BinaryWrite(btFile);
            Response.Close();
        }
        else
        {
            GenFunction.AlertUser("File Dosenot Exist", this.Page);
        }
    }
    public void RestoreDatabase(string databaseName, string backUpFile, string serverName, string userName, string password)
    {
    }
    /// <summary>
    /// Queries the setup row again on each click, because postbacks do not run DBBackUp.
    /// </summary>
    private string GetBackupLocalPath()
    {
        iERP_DataLayer _dataLayer = new iERP_DataLayer();
        DataSet _compinfoDataSet = _dataLayer.GetDataSetSql("Execute ApplicationSetup_ListData");
        return _compinfoDataSet.Tables[0].Rows[0]["BackupLocalPath"].ToString().Trim();
    }
    /// <summary>
    /// When the reader returns several rows, the last row's path wins. Any error is swallowed and
    /// leaves the hidden field unchanged. The reader is disposed in finally whether or not the read
    /// succeeded.
    /// </summary>
    private void GetDBFilePath()
    {
        iERP_DataLayer _dataLayer = new iERP_DataLayer();
        SqlDataReader _dataReader = null;        
        
        try
        {
            _dataReader = _dataLayer.GetDataReader("Execute ApplicationSetup_ListData ");
            if (_dataReader.HasRows)
            {
                while (_dataReader.Read())
                {
                    hdnBackupPath.Value = _dataReader["BackupLocalPath"].ToString();
                }
            }
        }
        catch
        {
        }
        finally
        {
            if (_dataReader != null)
            {
                _dataReader.Dispose();
            }
            _dataLayer = null;
        }
    }
}
