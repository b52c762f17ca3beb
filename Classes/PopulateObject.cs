/*
 * Fills ASP.NET Web Forms controls from SQL Server queries and rebuilds the AccountGroupChain
 * table. Most fill methods follow one path: CreateSQLConnection builds a closed connection,
 * GetSqlParameter turns a '~'-separated string into typed SqlParameters through GetSqlDbType, and
 * a SqlDataAdapter fills a DataSet. Column 0 then becomes each item's value, column 1 its text,
 * and any later columns its attributes; other methods go through iERP_DataLayer instead. The
 * SqlComm and DR fields are replaced by each call, so one instance is not shared between
 * overlapping calls. PopulateAccountGroupChain empties the chain table and refills it by recursing
 * through AccountGroupChain, and DisplayAddOnValue relies on the control IDs and row order that
 * DisplayAddOnField produced.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web;
using System.Web.UI.Design;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Configuration;
using AjaxControlToolkit;
using System.Drawing.Printing;
using System.Data.SqlTypes;

using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Web;
using CrystalDecisions.Shared;
//-----------------------------------------------------------
public class PopulateObject
{
    public SqlConnection SqlConn;
    /// <summary>
    /// Each query method assigns a new command here and several dispose it in their finally block,
    /// so after a call the field can hold a disposed command; two overlapping calls on one instance
    /// would replace each other's command.
    /// </summary>
    public SqlCommand SqlComm;
    /// <summary>
    /// Set by SetTextBox to its reader and left in place afterwards; starting as null is what lets
    /// the first failing call skip Dispose in its finally block.
    /// </summary>
    public SqlDataReader DR=null;
    /// <summary>
    /// Several methods declare a local named DS, which hides this field inside them, so their
    /// results never reach it.
    /// </summary>
    private DataSet DS = new DataSet();
    private DataTable DT = new DataTable();


    /// <summary>
    /// Replaced by PopulateAccountGroupAlternate on each call with a one-element array holding the
    /// where-clause parameter.
    /// </summary>
    private SqlParameter[] SQLPM;
    /// <summary>
    /// Provides Right for the comma-joining helpers, and RecordFind and RecordExecute for the chain
    /// rebuild.
    /// </summary>
    private GeneralFunction GenFunction = new GeneralFunction();
    /// <summary>
    /// Used by FillGridView; the first FillDropDown and FillListBox, SelectListBox, the two chain
    /// methods and PopulateAccountGroupAlternate each declare a local of the same name that hides
    /// this field.
    /// </summary>
    private iERP_DataLayer EDAL_DropDown = new iERP_DataLayer();

    /// <summary>
    /// Does nothing; all state comes from the field initializers, so a new instance is ready to use
    /// at once.
    /// </summary>
    public PopulateObject()
    {
    
    }
    /// <summary>
    /// Builds a new connection on each call and returns it closed. "DBType" "0", as the page set it
    /// for this request or else from the AppSettings, selects "ConnectionString"; any other value, or a missing
    /// key, selects "ConnectionString1".
    /// The caller owns the connection and must open and dispose it.
    /// </summary>
    public SqlConnection CreateSQLConnection()
    {
        SqlConnection objConn;
        // Reads the per-request value first. Outside a request HttpContext.Current is null, and a
        // missing Items key is also null; either way ?? falls back to AppSettings.
        // Convert.ToString turns a null into "", which is not "0", so a missing setting picks the
        // second connection string.
        if (Convert.ToString(HttpContext.Current?.Items["DBType"] ?? ConfigurationManager.AppSettings["DBType"]) == "0")
        {
            string strConStringHosting = string.Empty;
            // If no entry named ConnectionString exists, the indexer returns null and reading
            // ConnectionString throws NullReferenceException before any connection is built.
            strConStringHosting = ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString;
            // The stored connection string is encrypted, so it has to be decrypted before any
            // token replacement below can match.
            strConStringHosting = Cryptography.Decrypt(strConStringHosting);
            // The config writes the instance separator as "_SQLEXPRESS"; this turns it back into
            // "\SQLEXPRESS" so the server name resolves to a named instance.
            strConStringHosting = strConStringHosting.Replace("_SQLEXPRESS", "\\SQLEXPRESS");
            // The constructor only parses the string and contacts no server; a malformed decrypted
            // string throws ArgumentException here, and the server is reached only when the caller
            // calls Open.
            objConn = new SqlConnection(strConStringHosting);
        }
        else
        {
            string StrCon1 = string.Empty;
            // Same decrypt-and-replace steps as the first branch, applied to the ConnectionString1
            // entry; a missing entry throws NullReferenceException in the same way.
            StrCon1 = ConfigurationManager.ConnectionStrings["ConnectionString1"].ConnectionString;
            StrCon1 = Cryptography.Decrypt(StrCon1);
            StrCon1 = StrCon1.Replace("_SQLEXPRESS", "\\SQLEXPRESS");

            objConn = new SqlConnection(StrCon1);
        }

        // A connection created here is always closed, so this branch never runs for the object
        // built above.
        if (objConn.State == ConnectionState.Open)
        {
            objConn.Close();
        }

        return objConn;
    }

    /// <summary>
    /// Maps a type name from the parameter string to a SqlDbType. The match ignores case and
    /// surrounding spaces. Any name not listed, including INT and BIT, falls back to VarChar.
    /// </summary>
    public SqlDbType GetSqlDbType(string DataType)
    {
        SqlDbType DBType = SqlDbType.BigInt;
        // A null DataType throws NullReferenceException at Trim. Example: " nvarchar " trims and
        // upper-cases to "NVARCHAR" and maps to NVarChar, while "Int" matches no case and becomes
        // VarChar.
        switch (DataType.Trim().ToUpper())
        {
            case "TINYINT":
                DBType = SqlDbType.TinyInt;
                break;
            case "BIGINT":
                DBType = SqlDbType.BigInt;
                break;
            case "VARCHAR":
                DBType = SqlDbType.VarChar;
                break;
            case "NVARCHAR":
                DBType = SqlDbType.NVarChar;
                break;
            case "DATETIME":
                DBType = SqlDbType.DateTime;
                break;
            case "SMALLINT":
                DBType = SqlDbType.SmallInt;
                break;
            default:
                DBType = SqlDbType.VarChar;
                break;
        }
        return DBType;
    }
   
    /// <summary>
    /// Parses a parameter string into SqlParameters. Entries are separated by '~' and each has the
    /// form name@type@size=value, for example "AccountType@NVarchar@100=B". A size of "0" creates
    /// the parameter without a length. Every entry must contain '=' and two '@' signs, or the
    /// indexing below throws IndexOutOfRangeException.
    /// </summary>
    public SqlParameter[] GetSqlParameter(string Parameters)
    {
        // A string without '~' gives one entry, so "Id@BigInt@0=5" yields a single parameter. An
        // empty string still gives one empty entry, which fails the indexing below; the fill
        // methods test for "" before calling here. A trailing '~' likewise leaves an empty last
        // entry that throws.
        string[] strParameters = Parameters.Split('~');
        // One slot per entry, and the loop fills each slot, so a returned array holds no null
        // elements.
        SqlParameter[] SQLPm = new SqlParameter[strParameters.Length];
        string[] strNameValue, strNameTypeSize;
        string Parameter, ParameterValue;
        for (int iCnt = 0; iCnt < strParameters.Length; iCnt++)
        {
            Parameter = strParameters[iCnt];
            // Only the text between the first and second '=' is used as the value, so a value that
            // contains '=' is cut short at that character.
            strNameValue = Parameter.Split('=');
            // Trace for "AccountType@NVarchar@100=B": the '=' split gives
            // "AccountType@NVarchar@100" and "B", and the '@' split gives "AccountType",
            // "NVarchar" and "100".
            strNameTypeSize = strNameValue[0].Split('@');
            ParameterValue = strNameValue[1];
            // The size segment must be "0" or an integer string, because Convert.ToInt32 throws
            // FormatException on anything else.
            if (strNameTypeSize[2] == "0")
            {
                // The name is trimmed and prefixed with '@', so " Id" becomes "@Id"; a name that
                // already starts with '@' gets a second one.
                SQLPm[iCnt] = new SqlParameter("@" + strNameTypeSize[0].Trim(), GetSqlDbType(strNameTypeSize[1]));
            }
            else
            {
                // Trace: size "100" gives an NVarChar parameter of length 100, and a longer string
                // value is cut to that length when the command is sent.
                SQLPm[iCnt] = new SqlParameter("@" + strNameTypeSize[0].Trim(), GetSqlDbType(strNameTypeSize[1]), Convert.ToInt32(strNameTypeSize[2]));
            }
            // Every value is passed as a string; SqlClient converts it to the declared SqlDbType
            // when the command runs.
            SQLPm[iCnt].Value = ParameterValue;
        }
        return SQLPm;
    }
    /// <summary>
    /// Binds the first table to the grid. strType "Text" runs raw SQL and "StoredProcedure" runs a
    /// procedure. Any other value leaves DS1 empty, and reading Tables[0] then throws.
    /// </summary>
    public void FillGridView(string strStoredProc, GridView GView, string strType)
    {
        SqlConnection objConn = CreateSQLConnection();
        SqlComm = new SqlCommand(strStoredProc, objConn);
        SqlComm.CommandType = CommandType.StoredProcedure;
        DataSet DS1 = new DataSet();
        try
        {
            // The comparison is exact, so "text" or "StoredProcedure " matches neither branch and
            // DS1 stays an empty DataSet.
            if (strType == "Text")
            {
                DS1=EDAL_DropDown.GetDataSetSql(strStoredProc);
            }
            else if (strType == "StoredProcedure")
            {
                DS1 = EDAL_DropDown.GetDataSet(strStoredProc);
            }
            // Only Tables[0] is bound, so further result sets are ignored; Visible is set true
            // after binding, which also shows a grid the page had hidden.
            GView.DataSource = DS1.Tables[0];
            GView.DataBind();
            GView.Visible = true;
        }
        catch
        {
            throw;
        }
        finally
        {
            // The DataSet is disposed after DataBind, which has already read the rows into the
            // grid's row controls.
            DS1.Dispose();
            SqlComm.Dispose();
            objConn.Close();
            objConn.Dispose();
        }
    }
    /// <summary>
    /// Fills a dropdown from a procedure that takes no parameters. Column 0 becomes the value and
    /// column 1 the text. Every later column becomes an HTML attribute named after that column. A
    /// non-empty strMessage adds "Select &lt;message&gt;" with value "0" at index 0.
    /// </summary>
    public void FillDropDown(string strStoredProc, DropDownList Ddl, string strMessage)
    {

        int Cnt = 0;
        Ddl.Items.Clear();
        // A null strMessage passes this test, because null differs from "", and adds an item whose
        // text is just "Select " with value "0".
        if (strMessage != "")
        {
            Ddl.Items.Add("Select " + strMessage);
            Ddl.Items[0].Value = "0";
            // Cnt tracks the item index, which runs one ahead of the row index when the
            // placeholder is present.
            Cnt = 1;
        }
        DataSet DS = new DataSet();
        iERP_DataLayer EDAL_DropDown = new iERP_DataLayer();

        try
        {
            // The procedure runs with no parameters through iERP_DataLayer; if the returned
            // DataSet has no table, Tables[0] throws IndexOutOfRangeException before any row is
            // added.
            DS = EDAL_DropDown.GetDataSet(strStoredProc);
            for (int i = 0; i < DS.Tables[0].Rows.Count; i++)
            {
                // Cells are converted with ToString, so a DBNull in column 0 or 1 becomes an empty
                // value or an empty text.
                Ddl.Items.Add(DS.Tables[0].Rows[i][1].ToString());
                // Example: with the placeholder present, row 0 becomes item 1 and row 4 becomes
                // item 5; without it, row and item indexes match.
                Ddl.Items[Cnt].Value = DS.Tables[0].Rows[i][0].ToString();

                for (int j = 2; j < DS.Tables[0].Columns.Count; j++)
                {
                    // Attribute names are the column names: a procedure returning Id, Name and
                    // Rate gives each item a Rate attribute holding that row's value. A result
                    // with only two columns adds no attributes.
                    Ddl.Items[Cnt].Attributes.Add(DS.Tables[0].Columns[j].ToString(), DS.Tables[0].Rows[i][j].ToString());
                }
                Cnt = Cnt + 1;
            }
        }
        catch
        {
            throw;
        }
        finally
        {
            // Setting the locals to null only drops the references; the DataSet is not disposed
            // here.
            DS = null;
            EDAL_DropDown = null;
        }
    }
    
    /// <summary>
    /// Same as the first FillDropDown, but opens its own connection and passes '~' parameters
    /// through GetSqlParameter. An empty parameter string sends none.
    /// </summary>
    public void FillDropDown(string strStoredProc, string Parameters, DropDownList Ddl, string strMessage)
    {
        //--Fill Data Set
        PagedDataSource pgitems = new PagedDataSource();
        SqlDataAdapter da;
        DataSet ds = new DataSet();
        SqlParameter[] sqlParams;

        SqlConnection objConn = CreateSQLConnection();
        SqlComm = new SqlCommand(strStoredProc, objConn);
        SqlComm.CommandType = CommandType.StoredProcedure;

        int itemIndex = 0;

        // Items are cleared before the query runs, so an exception leaves the list with only the
        // placeholder, if any, plus the rows added before the failure.
        Ddl.Items.Clear();
        if (strMessage != "")
        {
            Ddl.Items.Add("Select " + strMessage);
            Ddl.Items[0].Value = "0";
            itemIndex = 1;
        }
        try
        {
            // The connection is opened before Fill, and Fill leaves an already open connection
            // open; the finally block closes and disposes it whether or not the query succeeds.
            objConn.Open();
            // The adapter builds its own SelectCommand from the name and the connection; the
            // parameters below go onto that command, not onto SqlComm.
            da = new SqlDataAdapter(strStoredProc, objConn);

            da.SelectCommand.CommandType = CommandType.StoredProcedure;
            // A timeout of 0 lets the procedure run without any time limit.
            da.SelectCommand.CommandTimeout = 0;
            if (Parameters != "")
            {
                sqlParams = GetSqlParameter(Parameters);
                foreach (SqlParameter Parameter in sqlParams)
                {
                    da.SelectCommand.Parameters.Add(Parameter);
                }
            }
            ds = new DataSet();
            // Fill adds one table per result set. The loop reads only Tables[0], and a procedure
            // that returns no result set makes that lookup throw IndexOutOfRangeException.
            da.Fill(ds);
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                // Same mapping as the first overload: column 1 is the text, column 0 the value,
                // columns from 2 on become attributes, and itemIndex runs one ahead of i when the
                // placeholder was added.
                Ddl.Items.Add(ds.Tables[0].Rows[i][1].ToString());
                Ddl.Items[itemIndex].Value = ds.Tables[0].Rows[i][0].ToString();
                for (int j = 2; j < ds.Tables[0].Columns.Count; j++)
                {
                    Ddl.Items[itemIndex].Attributes.Add(ds.Tables[0].Columns[j].ToString(), ds.Tables[0].Rows[i][j].ToString());
                }
                itemIndex = itemIndex + 1;
            }
        }
        catch
        {
            throw;
        }
        finally
        {
            ds = null;
            objConn.Close();
            objConn.Dispose();
        }

    }
    /// <summary>
    /// Same as FillDropDown with parameters, but decrypts the display text in column 1. Only the
    /// text is decrypted; the value and the extra attributes are used as read.
    /// </summary>
    public void FillDropDownDecrypt(string strStoredProc, string Parameters, DropDownList Ddl, string strMessage)
    {
        //--Fill Data Set
        PagedDataSource pgitems = new PagedDataSource();
        SqlDataAdapter da;
        DataSet ds = new DataSet();
        SqlParameter[] sqlParams;

        SqlConnection objConn = CreateSQLConnection();
        SqlComm = new SqlCommand(strStoredProc, objConn);
        SqlComm.CommandType = CommandType.StoredProcedure;

        int itemIndex = 0;

        Ddl.Items.Clear();
        if (strMessage != "")
        {
            Ddl.Items.Add("Select " + strMessage);
            Ddl.Items[0].Value = "0";
            itemIndex = 1;
        }
        try
        {
            objConn.Open();
            da = new SqlDataAdapter(strStoredProc, objConn);

            da.SelectCommand.CommandType = CommandType.StoredProcedure;
            da.SelectCommand.CommandTimeout = 0;
            if (Parameters != "")
            {
                sqlParams = GetSqlParameter(Parameters);
                foreach (SqlParameter Parameter in sqlParams)
                {
                    da.SelectCommand.Parameters.Add(Parameter);
                }
            }
            ds = new DataSet();
            da.Fill(ds);
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                // Each row is decrypted before its item is added, so an exception from Decrypt
                // stops the fill and leaves only the earlier rows in the list.
                Ddl.Items.Add(Cryptography.Decrypt(ds.Tables[0].Rows[i][1].ToString()));
                Ddl.Items[itemIndex].Value = ds.Tables[0].Rows[i][0].ToString();
                for (int j = 2; j < ds.Tables[0].Columns.Count; j++)
                {
                    Ddl.Items[itemIndex].Attributes.Add(ds.Tables[0].Columns[j].ToString(), ds.Tables[0].Rows[i][j].ToString());
                }
                itemIndex = itemIndex + 1;
            }
        }
        catch
        {
            throw;
        }
        finally
        {
            ds = null;
            objConn.Close();
            objConn.Dispose();
        }

    }
    /// <summary>
    /// Takes prepared SqlParameter objects. A SqlParameter can belong to only one command, so the
    /// same array cannot be passed in again for a second call.
    /// </summary>
    public void FillDropDown(string strStoredProc, SqlParameter[] sqlParams, DropDownList Ddl, string strMessage)
    {
        //--Fill Data Set
        PagedDataSource pgitems = new PagedDataSource();
        SqlDataAdapter da;
        DataSet ds = new DataSet();
        
        SqlConnection objConn = CreateSQLConnection();
        SqlComm = new SqlCommand(strStoredProc, objConn);
        SqlComm.CommandType = CommandType.StoredProcedure;

        int itemIndex = 0;

        Ddl.Items.Clear();
        if (strMessage != "")
        {
            Ddl.Items.Add("Select " + strMessage);
            Ddl.Items[0].Value = "0";
            itemIndex = 1;
        }
        try
        {
            
            da = new SqlDataAdapter(strStoredProc, objConn);
                da.SelectCommand.CommandType = CommandType.StoredProcedure;
            da.SelectCommand.CommandType = CommandType.StoredProcedure;
            da.SelectCommand.CommandTimeout = 0;
            // A null sqlParams throws NullReferenceException here, because this overload has no
            // empty-parameter path.
            foreach (SqlParameter p in sqlParams)
            {
                da.SelectCommand.CommandType = CommandType.StoredProcedure;
                // This Add is where the single-owner rule bites: a parameter still attached to an
                // earlier command makes it throw ArgumentException.
                da.SelectCommand.Parameters.Add(p);
            }
            // Parameters are attached before the connection opens; Fill then runs on the open
            // connection, which the finally block closes.
            objConn.Open();
            ds = new DataSet();
            da.Fill(ds);
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                Ddl.Items.Add(ds.Tables[0].Rows[i][1].ToString());
                Ddl.Items[itemIndex].Value = ds.Tables[0].Rows[i][0].ToString();
                for (int j = 2; j < ds.Tables[0].Columns.Count; j++)
                {
                    Ddl.Items[itemIndex].Attributes.Add(ds.Tables[0].Columns[j].ToString(), ds.Tables[0].Rows[i][j].ToString());
                }
                itemIndex = itemIndex + 1;
            }
        }
        catch
        {
            throw;
        }
        finally
        {
            ds = null;
            objConn.Close();
            objConn.Dispose();
        }

    }
    /// <summary>
    /// Puts column 1 of the first returned row into the textbox and leaves it empty when there are
    /// no rows.
    /// </summary>
    public void SetTextBox(string strStoredProc, System.Web.UI.WebControls.TextBox TxtBox)
    {
        // Cleared first, so a query that returns no rows or throws leaves the box empty rather
        // than showing an earlier value.
        TxtBox.Text = "";
        SqlConnection objConn = CreateSQLConnection();
        SqlComm = new SqlCommand(strStoredProc, objConn);
        SqlComm.CommandType = CommandType.StoredProcedure;

        try
        {
            objConn.Open();
            // DR[1] below needs at least two columns; a one-column result throws
            // IndexOutOfRangeException even though a row was read.
            DR = SqlComm.ExecuteReader();
            // The loop body breaks after one pass, so only the first row is read and any others
            // are left unread when the reader is disposed.
            while (DR.Read())
            {
                TxtBox.Text = DR[1].ToString();
                break;
            }
        }
        catch
        {
            throw;
        }
        finally
        {
            // DR is a field: a failure before ExecuteReader leaves it null, or holding the reader of
            // an earlier call, which is already disposed.
            if (DR != null) DR.Dispose();
            SqlComm.Dispose();
            objConn.Close();
            objConn.Dispose();
        }
    }
    /// <summary>
    /// Same as SetTextBox, with parameters in the '~' string format.
    /// </summary>
    public void SetTextBox(string strStoredProc, string Parameters, System.Web.UI.WebControls.TextBox TxtBox)
    {
        TxtBox.Text = "";
        SqlParameter[] sqlParams;
        SqlConnection objConn = CreateSQLConnection();
        SqlComm = new SqlCommand(strStoredProc, objConn);
        SqlComm.CommandType = CommandType.StoredProcedure;

        try
        {
            // Unlike the fill methods, parameters go straight onto SqlComm, which is the command
            // ExecuteReader runs.
            if (Parameters != "")
            {
                sqlParams = GetSqlParameter(Parameters);
                foreach (SqlParameter Parameter in sqlParams)
                {
                    SqlComm.Parameters.Add(Parameter);
                }
            }
            // Opened only after the parameters are attached, so a malformed parameter string
            // throws before any connection to the server is made.
            objConn.Open();
            DR = SqlComm.ExecuteReader();
            while (DR.Read())
            {
                TxtBox.Text = DR[1].ToString();
                break;
            }
        }
        catch
        {
            throw;
        }
        finally
        {
            if (DR != null) DR.Dispose();
            SqlComm.Dispose();
            objConn.Close();
            objConn.Dispose();
        }
    }
    /// <summary>
    /// Binds one page of results to the DataList and marks Prev/Next through CSS and Enabled. An
    /// empty result binds nothing, so the list keeps its previous items.
    /// </summary>
    public void FillDataList(string strStoredProc, string Parameters, DataList Dl, int PageSize, int CurrentPage, string sortExpression, Button cmdPrev, Button cmdNext)
    {
        //--Fill Data Set
        SqlDataAdapter da;
        PagedDataSource pgitems = new PagedDataSource();
        DataSet ds = new DataSet();

        SqlParameter[] sqlParams;


        SqlConnection objConn = CreateSQLConnection();
        SqlComm = new SqlCommand(strStoredProc, objConn);
        SqlComm.CommandType = CommandType.StoredProcedure;
        try
        {
            objConn.Open();

            da = new SqlDataAdapter(strStoredProc, objConn);
            
            da.SelectCommand.CommandType = CommandType.StoredProcedure;
            da.SelectCommand.CommandTimeout = 0;
            if (Parameters != "")
            {
                sqlParams = GetSqlParameter(Parameters);
                foreach (SqlParameter Parameter in sqlParams)
                {
                    da.SelectCommand.Parameters.Add(Parameter);
                }
            }
            ds = new DataSet();
            da.Fill(ds);

            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // The sort runs on the DataView, so an expression such as "Name DESC" orders
                    // the rows before paging; a column name that is not in the table makes the
                    // assignment throw.
                    if (sortExpression != "")
                        ds.Tables[0].DefaultView.Sort = sortExpression;

                    pgitems.DataSource = ds.Tables[0].DefaultView;
                    pgitems.AllowPaging = true;
                    pgitems.PageSize = PageSize;
                    // CurrentPage is zero-based. An index past the last page is not clamped here.
                    pgitems.CurrentPageIndex = CurrentPage;
                    if (cmdPrev != null)
                    {
                        // Worked example: 25 rows, PageSize 10 and CurrentPage 2 give the third
                        // page with rows 20 to 24; IsFirstPage is false and IsLastPage is true, so
                        // Prev gets "bgbuttonEnable" and Next gets "bgbuttonDisable".
                        if (pgitems.IsFirstPage)
                        {
                            cmdPrev.CssClass = "bgbuttonDisable";
                        }
                        else
                        {
                            cmdPrev.CssClass = "bgbuttonEnable";
                        }
                    }
                    if (cmdNext != null)
                    {
                        if (pgitems.IsLastPage)
                        {
                            cmdNext.CssClass = "bgbuttonDisable";
                        }
                        else
                        {
                            cmdNext.CssClass = "bgbuttonEnable";
                        }
                    }
                    // Enabled is set only when both buttons are given; a single button gets only
                    // its CSS class.
                    if (cmdPrev != null && cmdNext != null)
                    {
                        cmdPrev.Enabled = !pgitems.IsFirstPage;
                        cmdNext.Enabled = !pgitems.IsLastPage;
                    }
                    // Binding the PagedDataSource hands the DataList only the rows of the current
                    // page.
                    Dl.DataSource = pgitems;
                    
                    Dl.DataBind();
                }
            }
        }
        catch
        {
            throw;
        }
        finally
        {
            // Disposed after DataBind, which has already built the list items; ds was given a new
            // DataSet before the try, so it is not null here even when Open fails.
            ds.Dispose();
            SqlComm.Dispose();
            objConn.Close();
            objConn.Dispose();
        }

    }
    /// <summary>
    /// Fills a list box from a procedure with no parameters, using the same column layout as
    /// FillDropDown; no placeholder item is added.
    /// </summary>
    public void FillListBox(string strStoredProc, ListBox Lst)
    {
        // Cleared before the query, so a failing procedure leaves the list empty rather than
        // holding stale items.
        Lst.Items.Clear();
        DataSet DS = new DataSet();
        iERP_DataLayer EDAL_DropDown = new iERP_DataLayer();
        try
        {
            DS = EDAL_DropDown.GetDataSet(strStoredProc);
            for (int i = 0; i < DS.Tables[0].Rows.Count; i++)
            {
                Lst.Items.Add(DS.Tables[0].Rows[i][1].ToString());
                // There is no placeholder, so the item index equals the row index.
                Lst.Items[i].Value = DS.Tables[0].Rows[i][0].ToString();
                for (int j = 2; j < DS.Tables[0].Columns.Count; j++)
                {
                    Lst.Items[i].Attributes.Add(DS.Tables[0].Columns[j].ToString(), DS.Tables[0].Rows[i][j].ToString());
                }
            }
        }
        catch
        {
            throw;
        }
        finally
        {
            DS = null;
            EDAL_DropDown = null;
        }
        
    }
    public void FillListBox(string strStoredProc, string Parameters, ListBox Lst)
    {
        Lst.Items.Clear();

        PagedDataSource pgitems = new PagedDataSource();
        SqlDataAdapter da;
        DataSet ds = new DataSet();
        SqlParameter[] sqlParams;
        SqlConnection objConn = CreateSQLConnection();
        SqlComm = new SqlCommand(strStoredProc, objConn);
        SqlComm.CommandType = CommandType.StoredProcedure;
        try
        {
            objConn.Open();
            da = new SqlDataAdapter(strStoredProc, objConn);

            da.SelectCommand.CommandType = CommandType.StoredProcedure;
            da.SelectCommand.CommandTimeout = 0;
            if (Parameters != "")
            {
                sqlParams = GetSqlParameter(Parameters);
                foreach (SqlParameter Parameter in sqlParams)
                {
                    da.SelectCommand.Parameters.Add(Parameter);
                }
            }
            ds = new DataSet();
            da.Fill(ds);

            // Rows map to items by the same index i, since the list was cleared above and no
            // placeholder is added.
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                Lst.Items.Add(ds.Tables[0].Rows[i][1].ToString());
                Lst.Items[i].Value = ds.Tables[0].Rows[i][0].ToString();
                for (int j = 2; j < ds.Tables[0].Columns.Count; j++)
                {
                    Lst.Items[i].Attributes.Add(ds.Tables[0].Columns[j].ToString(), ds.Tables[0].Rows[i][j].ToString());
                }
            }
        }
        catch
        {
            throw;
        }
        finally
        {
            ds = null;
            objConn.Close();
            objConn.Dispose();
        }
    }
    /// <summary>
    /// Same layout as FillListBox, applied to a CheckBoxList.
    /// </summary>
    public void FillCheckBoxList(string strStoredProc, string Parameters, CheckBoxList Lst)
    {
        // Cleared first, like FillListBox, so a failed query leaves no old choices behind; column
        // 0 of each row is what a checked item reports as its Value.
        Lst.Items.Clear();

        PagedDataSource pgitems = new PagedDataSource();
        SqlDataAdapter da;
        DataSet ds = new DataSet();
        SqlParameter[] sqlParams;
        SqlConnection objConn = CreateSQLConnection();
        SqlComm = new SqlCommand(strStoredProc, objConn);
        SqlComm.CommandType = CommandType.StoredProcedure;
        try
        {
            objConn.Open();
            da = new SqlDataAdapter(strStoredProc, objConn);

            da.SelectCommand.CommandType = CommandType.StoredProcedure;
            da.SelectCommand.CommandTimeout = 0;
            if (Parameters != "")
            {
                sqlParams = GetSqlParameter(Parameters);
                foreach (SqlParameter Parameter in sqlParams)
                {
                    da.SelectCommand.Parameters.Add(Parameter);
                }
            }
            ds = new DataSet();
            da.Fill(ds);

            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                Lst.Items.Add(ds.Tables[0].Rows[i][1].ToString());
                Lst.Items[i].Value = ds.Tables[0].Rows[i][0].ToString();
                for (int j = 2; j < ds.Tables[0].Columns.Count; j++)
                {
                    Lst.Items[i].Attributes.Add(ds.Tables[0].Columns[j].ToString(), ds.Tables[0].Rows[i][j].ToString());
                }
            }
        }
        catch
        {
            throw;
        }
        finally
        {
            ds = null;
            objConn.Close();
            objConn.Dispose();
        }
    }
    /// <summary>
    /// Prepared-parameter overload; the same single-owner rule for SqlParameter applies as in
    /// FillDropDown.
    /// </summary>
    public void FillListBox(string strStoredProc, SqlParameter[] sqlParams, ListBox Lst)
    {
        //--Fill Data Set
        PagedDataSource pgitems = new PagedDataSource();
        SqlDataAdapter da;
        DataSet ds = new DataSet();

        SqlConnection objConn = CreateSQLConnection();
        SqlComm = new SqlCommand(strStoredProc, objConn);
        SqlComm.CommandType = CommandType.StoredProcedure;

        // With no placeholder, this index stays equal to the row index i on every pass.
        int itemIndex = 0;

        Lst.Items.Clear();
        try
        {
            da = new SqlDataAdapter(strStoredProc, objConn);
            da.SelectCommand.CommandType = CommandType.StoredProcedure;
            da.SelectCommand.CommandType = CommandType.StoredProcedure;
            da.SelectCommand.CommandTimeout = 0;
            // A null array throws NullReferenceException here, before the connection is opened.
            foreach (SqlParameter p in sqlParams)
            {
                da.SelectCommand.CommandType = CommandType.StoredProcedure;
                da.SelectCommand.Parameters.Add(p);
            }
            objConn.Open();
            ds = new DataSet();
            da.Fill(ds);
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                Lst.Items.Add(ds.Tables[0].Rows[i][1].ToString());
                Lst.Items[itemIndex].Value = ds.Tables[0].Rows[i][0].ToString();
                for (int j = 2; j < ds.Tables[0].Columns.Count; j++)
                {
                    Lst.Items[itemIndex].Attributes.Add(ds.Tables[0].Columns[j].ToString(), ds.Tables[0].Rows[i][j].ToString());
                }
                itemIndex = itemIndex + 1;
            }
        }
        catch
        {
            throw;
        }
        finally
        {
            ds = null;
            objConn.Close();
            objConn.Dispose();
        }
    }

    /// <summary>
    /// Decrypts only the displayed text in column 1.
    /// </summary>
    public void FillListBoxDecrypt(string strStoredProc, string Parameters, ListBox Lst)
    {
        //--Fill Data Set
        Lst.Items.Clear();

        PagedDataSource pgitems = new PagedDataSource();
        SqlDataAdapter da;
        DataSet ds = new DataSet();
        SqlParameter[] sqlParams;

        SqlConnection objConn = CreateSQLConnection();
        SqlComm = new SqlCommand(strStoredProc, objConn);
        SqlComm.CommandType = CommandType.StoredProcedure;

        try
        {
            objConn.Open();
            da = new SqlDataAdapter(strStoredProc, objConn);

            da.SelectCommand.CommandType = CommandType.StoredProcedure;
            da.SelectCommand.CommandTimeout = 0;
            if (Parameters != "")
            {
                sqlParams = GetSqlParameter(Parameters);
                foreach (SqlParameter Parameter in sqlParams)
                {
                    da.SelectCommand.Parameters.Add(Parameter);
                }
            }
            ds = new DataSet();
            da.Fill(ds);
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                Lst.Items.Add(Cryptography.Decrypt(ds.Tables[0].Rows[i][1].ToString()));
                Lst.Items[i].Value = ds.Tables[0].Rows[i][0].ToString();
                for (int j = 2; j < ds.Tables[0].Columns.Count; j++)
                {
                    Lst.Items[i].Attributes.Add(ds.Tables[0].Columns[j].ToString(), ds.Tables[0].Rows[i][j].ToString());
                }
            }
        }
        catch
        {
            throw;
        }
        finally
        {
            ds = null;
            objConn.Close();
            objConn.Dispose();
        }
    }
    /// <summary>
    /// Stores the dataset XML, stripped of the wrapper, row and column-0 tags and of line breaks,
    /// in the "rawdata" attribute for client script. The tags of any other columns stay in place.
    /// </summary>
    public void AutoListBoxString(string strStoredProc, string Parameters, ListBox Lst)
    {
        string XMLList = "";
        PagedDataSource pgitems = new PagedDataSource();
        SqlDataAdapter da;
        DataSet ds = new DataSet();
        SqlParameter[] sqlParams;

        SqlConnection objConn = CreateSQLConnection();
        SqlComm = new SqlCommand(strStoredProc, objConn);
        SqlComm.CommandType = CommandType.StoredProcedure;
        try
        {
            objConn.Open();
            da = new SqlDataAdapter(strStoredProc, objConn);

            da.SelectCommand.CommandType = CommandType.StoredProcedure;
            da.SelectCommand.CommandTimeout = 0;
            if (Parameters != "")
            {
                sqlParams = GetSqlParameter(Parameters);
                foreach (SqlParameter Parameter in sqlParams)
                {
                    da.SelectCommand.Parameters.Add(Parameter);
                }
            }
            ds = new DataSet();
            da.Fill(ds);
            // An empty result leaves XMLList as "", and the attribute is still written, just
            // empty. Example: for columns Id and Name each row comes out of GetXml as
            // <Table><Id>5</Id><Name>Cash</Name></Table> with line breaks; after the removals only
            // "5<Name>Cash</Name>" is left for that row.
            if (ds.Tables[0].Rows.Count > 0)
            {
                // The indentation removals go from the longest to the shortest so that each
                // pattern is removed whole before a shorter one can match part of it.
                XMLList = ds.GetXml().Replace("</NewDataSet>", "").Replace("<NewDataSet>", "").Replace("</Table>", "").Replace("<Table>", "").Replace("\r\n    ", "").Replace("\r\n   ", "").Replace("\r\n  ", "").Replace("\r\n ", "").Replace("\r\n", "").Replace("</" + ds.Tables[0].Columns[0].Caption + ">", "").Replace("<" + ds.Tables[0].Columns[0].Caption + ">", "");
            }
        }
        catch
        {
            throw;
        }
        finally
        {
            ds = null;
            objConn.Close();
            objConn.Dispose();
        }
        // Written after the finally block, so it runs only when no exception escaped; this
        // attribute sits on the list box itself, not on its items.
        Lst.Attributes.Add("rawdata", XMLList);
    }
    /// <summary>
    /// Writes the rows to the "rawdata" attribute as "col0|col1@". When there are more than two
    /// columns the format is "col0|col1|col2@". Every entry, including the last, ends with '@', so
    /// values must not contain '|' or '@'.
    /// </summary>
    public void AutoListBox(string strStoredProc, string Parameters, ListBox Lst)
    {
        string XMLList = "";
        PagedDataSource pgitems = new PagedDataSource();
        SqlDataAdapter da;
        DataSet ds = new DataSet();
        SqlParameter[] sqlParams;

        SqlConnection objConn = CreateSQLConnection();
        SqlComm = new SqlCommand(strStoredProc, objConn);
        SqlComm.CommandType = CommandType.StoredProcedure;
        try
        {
            objConn.Open();
            da = new SqlDataAdapter(strStoredProc, objConn);

            da.SelectCommand.CommandType = CommandType.StoredProcedure;
            da.SelectCommand.CommandTimeout = 0;
            if (Parameters != "")
            {
                sqlParams = GetSqlParameter(Parameters);
                foreach (SqlParameter Parameter in sqlParams)
                {
                    da.SelectCommand.Parameters.Add(Parameter);
                }
            }
            ds = new DataSet();
            da.Fill(ds);

            // Example: two-column rows (1, Cash) and (2, Bank) give "1|Cash@2|Bank@"; with three
            // columns, (1, Cash, 500) gives "1|Cash|500@". Columns after the third are not
            // written.
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                XMLList = XMLList + ds.Tables[0].Rows[i][0].ToString() + "|";
                if (ds.Tables[0].Columns.Count > 2)
                {
                    XMLList = XMLList + ds.Tables[0].Rows[i][1].ToString() + "|";
                    XMLList = XMLList + ds.Tables[0].Rows[i][2].ToString() + "@";
                }
                else
                {
                    XMLList = XMLList + ds.Tables[0].Rows[i][1].ToString() + "@";
                }
            }
        }
        catch
        {
            throw;
        }
        finally
        {
            ds = null;
            objConn.Close();
            objConn.Dispose();
        }
        // Set after the connection is closed; an empty result writes an empty attribute.
        Lst.Attributes.Add("rawdata", XMLList);
    }

    /// <summary>
    /// Returns the comma-separated text of cell 1 for the checked rows. Each row's checkbox must be
    /// Controls[1] of cell 0, or the cast throws. When the count reaches 74 the loop stops, so at
    /// most 73 ids are returned.
    /// </summary>
    public string SplitGridCheckBoxID(GridView GVObj)
    {
        string str = "";
        // cnt starts at 1 and grows with each collected row, so the test for 74 is reached after
        // 73 rows have been taken.
        int cnt = 1;
        CheckBox chkTemp;

        foreach (GridViewRow Row in GVObj.Rows)
        {
            // The cast runs for every row, checked or not, so a single row without a CheckBox at
            // that position stops the whole method with InvalidCastException or
            // ArgumentOutOfRangeException.
            chkTemp = (CheckBox)Row.Cells[0].Controls[1];
            if (chkTemp.Checked == true)
            {
                if (cnt == 74)
                    break;
                // Cell Text is the rendered text of the cell, so it holds the value only for a
                // bound text column; a template column gives "", and characters the column encodes
                // come back encoded.
                str = str + "," + Row.Cells[1].Text;
                cnt = cnt + 1;
            }
        }
        if (str.Length > 0)
        {
            // Drops the leading comma, so "1,2" comes back instead of ",1,2". An empty selection
            // returns "".
            return GenFunction.Right(str, str.Length - 1);
        }
        else
        {
            return str;
        }
    }

    /// <summary>
    /// Same as SplitGridCheckBoxID but reads cell 2, and is limited to the same 73 entries.
    /// </summary>
    public string SplitGridCheckBoxName(GridView GVObj)
    {
        string str = "";
        int cnt = 1;
        CheckBox chkTemp;

        foreach (GridViewRow Row in GVObj.Rows)
        {
            chkTemp = (CheckBox)Row.Cells[0].Controls[1];
            if (chkTemp.Checked == true)
            {
                if (cnt == 74)
                    break;
                // Same rules as the ID version, applied to cell 2 instead of cell 1.
                str = str + "," + Row.Cells[2].Text;
                cnt = cnt + 1;
            }
        }
        if (str.Length > 0)
        {
            return GenFunction.Right(str, str.Length - 1);
        }
        else
        {
            return str;
        }
    }

    /// <summary>
    /// Collects cell 1 for the unchecked rows, also limited to 73 entries.
    /// </summary>
    public string SplitGridUnCheckBoxID(GridView GVObj)
    {
        string str = "";
        int cnt = 1;
        CheckBox chkTemp;

        foreach (GridViewRow Row in GVObj.Rows)
        {
            chkTemp = (CheckBox)Row.Cells[0].Controls[1];
            // Checked is a bool, so this picks exactly the rows left unchecked, and the 73-entry
            // limit counts only those rows.
            if (chkTemp.Checked != true)
            {
                if (cnt == 74)
                    break;
                str = str + "," + Row.Cells[1].Text;
                cnt = cnt + 1;
            }
        }
        if (str.Length > 0)
        {
            return GenFunction.Right(str, str.Length - 1);
        }
        else
        {
            return str;
        }
    }
 
    /// <summary>
    /// Comma-joins the values of the selected items with no upper limit; cnt is counted but never
    /// used to limit the result.
    /// </summary>
    public string SplitListBoxID(ListBox objLst)
    {
        string str = "";
        int i = 0;
        int cnt = 1;

        // The bound Count - 1 with <= visits every item once; an empty list skips the loop and the
        // method returns "".
        for (i = 0; (i <= (objLst.Items.Count - 1)); i++)
        {
            if (objLst.Items[i].Selected == true)
            {
                // Values are joined as they are. Example: selected values 3 and 7 give "3,7", but
                // a value that itself contains a comma splits into two parts for any caller that
                // splits on commas.
                str = str + "," + objLst.Items[i].Value;
                cnt = cnt + 1;
            }
        }
        if (str.Length > 0)
        {
            return GenFunction.Right(str, str.Length - 1);
        }
        else
        {
            return str;
        }
    }

    /// <summary>
    /// Comma-joins the text of the selected items.
    /// </summary>
    public string SplitListBoxText(ListBox objLst)
    {
        string str = "";
        int i = 0;
        int cnt = 1;

        for (i = 0; (i <= (objLst.Items.Count - 1)); i++)
        {
            if (objLst.Items[i].Selected == true)
            {
                // Text, not Value, is joined here, so for lists filled by FillListBox this is
                // column 1 of each selected row.
                str = str + "," + objLst.Items[i].Text;
                cnt = cnt + 1;
            }
        }
        if (str.Length > 0)
        {
            return GenFunction.Right(str, str.Length - 1);
        }
        else
        {
            return str;
        }
    }
    /// <summary>
    /// Comma-joins the value of every item, whether or not it is selected.
    /// </summary>
    public string SplitListBoxAllID(ListBox objLst)
    {
        string str = "";
        int i = 0;
        int cnt = 1;

        for (i = 0; (i <= (objLst.Items.Count - 1)); i++)
        {
            // Every item is added regardless of Selected; example: items with values 1, 2 and 3
            // give "1,2,3".
            str = str + "," + objLst.Items[i].Value;
            cnt = cnt + 1;
        }
        if (str.Length > 0)
        {
            return GenFunction.Right(str, str.Length - 1);
        }
        else
        {
            return str;
        }
    }

    /// <summary>
    /// Comma-joins the text of every item, whether or not it is selected.
    /// </summary>
    public string SplitListBoxAllText(ListBox objLst)
    {
        string str = "";
        int i = 0;
        int cnt = 1;

        for (i = 0; (i <= (objLst.Items.Count - 1)); i++)
        {
            // Same as SplitListBoxAllID but joins the visible text of every item.
            str = str + "," + objLst.Items[i].Text;
            cnt = cnt + 1;
        }
        if (str.Length > 0)
        {
            return GenFunction.Right(str, str.Length - 1);
        }
        else
        {
            return str;
        }
    }

    /// <summary>
    /// Doubles single quotes so the value can sit inside a quoted SQL literal; for example O'Neil
    /// becomes O''Neil. A null value becomes the empty string.
    /// </summary>
    private string SqlText(string Value)
    {
        return Value == null ? "" : Value.Replace("'", "''");
    }

    //Populate Group Chain
    public void PopulateAccountGroupChain()
    {
        // nGroup fills the NodeID0 column of each root row and is passed on, so every descendant
        // row repeats it.
        int nGroup = 0;
        int mNodeID1 = 0;
        int mNodeID2 = 0;
        int mNodeID3 = 0;
        int mNodeID4 = 0;
        int mNodeID5 = 0;
        int mNodeID6 = 0;
        string mNodeName0 = "";
        string mNodeName1 = "";
        string mNodeName2 = "";
        string mNodeName3 = "";
        string mNodeName4 = "";
        string mNodeName5 = "";
        string mNodeName6 = "";
        // Sixteen column names in the same order as the values built below: seven id/name pairs,
        // then the level, then the NodeID marker. Every insert must append its values in exactly
        // this order.
        string mFields = "NodeID0,NodeName0,NodeID1,NodeName1,NodeID2,NodeName2,NodeID3,NodeName3,NodeID4,NodeName4,NodeID5,NodeName5,NodeID6,NodeName6,NodeLevel,NodeID";
        string mValues = "";
        int nNodeLevel;
        DataSet DS = new DataSet();
        iERP_DataLayer EDAL_DropDown = new iERP_DataLayer();
        try
        {
            // The table is emptied first, so each run rebuilds it from scratch and running twice
            // does not duplicate rows.
            GenFunction.RecordExecute("Delete From AccountGroupChain");

            //Source Of Fund
            nGroup = 1;
            nNodeLevel = 1;
            mNodeName0 = "Source Of Fund";
            mNodeID1 = 1;
            // The id is concatenated from an int, so the query text varies only by that number.
            mNodeName1 = GenFunction.RecordFind("Select AccountGroupName from AccountGroup Where AccountGroupId = " + mNodeID1, "AccountGroupName");
            mNodeID2 = 0;
            mNodeName2 = "";
            mNodeID3 = 0;
            mNodeName3 = "";
            mNodeID4 = 0;
            mNodeName4 = "";
            mNodeID5 = 0;
            mNodeName5 = "";
            mNodeID6 = 0;
            mNodeName6 = "";
            // Worked example for this block: the values come out as 1,'Source Of
            // Fund',1,'<name>',0,'',0,'',0,'',0,'',0,'',1,0, where <name> is the looked-up group
            // name.
            mValues = nGroup + ",";
            mValues = mValues + "'" + mNodeName0 + "',";
            mValues = mValues + mNodeID1 + ",";
            // Only names read from the database go through SqlText; the NodeName0 labels are fixed
            // literals with no quotes in them.
            mValues = mValues + "'" + SqlText(mNodeName1) + "',";
            mValues = mValues + mNodeID2 + ",";
            mValues = mValues + "'" + mNodeName2 + "',";
            mValues = mValues + mNodeID3 + ",";
            mValues = mValues + "'" + mNodeName3 + "',";
            mValues = mValues + mNodeID4 + ",";
            mValues = mValues + "'" + mNodeName4 + "',";
            mValues = mValues + mNodeID5 + ",";
            mValues = mValues + "'" + mNodeName5 + "',";
            mValues = mValues + mNodeID6 + ",";
            mValues = mValues + "'" + mNodeName6 + "',";
            mValues = mValues + nNodeLevel + ",";
            // A top-level row always stores 0 in its NodeID column, the marker that this file also
            // uses for group rows.
            mValues = mValues + "0";
            GenFunction.RecordExecute("Insert Into AccountGroupChain (" + mFields + ") VALUES(" + mValues + ")");
            // Argument order: level 1, then mNodeID1 as the group whose children are read, then
            // nGroup for the NodeID0 column. Here both are 1; in the Income block the group number
            // stays 3 while the id becomes 4.
            AccountGroupChain(nNodeLevel, mNodeID1, nGroup, mNodeID1, mNodeID2, mNodeID3, mNodeID4, mNodeID5, mNodeID6, mNodeName0, mNodeName1, mNodeName2, mNodeName3, mNodeName4, mNodeName5, mNodeName6, mFields, mValues);

            //Application Of Fund
            nGroup = 2;
            nNodeLevel = 1;
            mNodeName0 = "Application Of Fund";
            mNodeID1 = 2;
            mNodeName1 = GenFunction.RecordFind("Select AccountGroupName from AccountGroup Where AccountGroupId = " + mNodeID1, "AccountGroupName");
            mNodeID2 = 0;
            mNodeName2 = "";
            mNodeID3 = 0;
            mNodeName3 = "";
            mNodeID4 = 0;
            mNodeName4 = "";
            mNodeID5 = 0;
            mNodeName5 = "";
            mNodeID6 = 0;
            mNodeName6 = "";
            mValues = nGroup + ",";
            mValues = mValues + "'" + mNodeName0 + "',";
            mValues = mValues + mNodeID1 + ",";
            mValues = mValues + "'" + SqlText(mNodeName1) + "',";
            mValues = mValues + mNodeID2 + ",";
            mValues = mValues + "'" + mNodeName2 + "',";
            mValues = mValues + mNodeID3 + ",";
            mValues = mValues + "'" + mNodeName3 + "',";
            mValues = mValues + mNodeID4 + ",";
            mValues = mValues + "'" + mNodeName4 + "',";
            mValues = mValues + mNodeID5 + ",";
            mValues = mValues + "'" + mNodeName5 + "',";
            mValues = mValues + mNodeID6 + ",";
            mValues = mValues + "'" + mNodeName6 + "',";
            mValues = mValues + nNodeLevel + ",";
            mValues = mValues + "0";
            GenFunction.RecordExecute("Insert Into AccountGroupChain (" + mFields + ") VALUES(" + mValues + ")");
            AccountGroupChain(nNodeLevel, mNodeID1, nGroup, mNodeID1, mNodeID2, mNodeID3, mNodeID4, mNodeID5, mNodeID6, mNodeName0, mNodeName1, mNodeName2, mNodeName3, mNodeName4, mNodeName5, mNodeName6, mFields, mValues);

            //Income
            nGroup = 3;
            nNodeLevel = 1;
            mNodeName0 = "Income";
            mNodeID1 = 3;
            mNodeName1 = GenFunction.RecordFind("Select AccountGroupName from AccountGroup Where AccountGroupId = " + mNodeID1, "AccountGroupName");
            mNodeID2 = 0;
            mNodeName2 = "";
            mNodeID3 = 0;
            mNodeName3 = "";
            mNodeID4 = 0;
            mNodeName4 = "";
            mNodeID5 = 0;
            mNodeName5 = "";
            mNodeID6 = 0;
            mNodeName6 = "";
            mValues = nGroup + ",";
            mValues = mValues + "'" + mNodeName0 + "',";
            mValues = mValues + mNodeID1 + ",";
            mValues = mValues + "'" + SqlText(mNodeName1) + "',";
            mValues = mValues + mNodeID2 + ",";
            mValues = mValues + "'" + mNodeName2 + "',";
            mValues = mValues + mNodeID3 + ",";
            mValues = mValues + "'" + mNodeName3 + "',";
            mValues = mValues + mNodeID4 + ",";
            mValues = mValues + "'" + mNodeName4 + "',";
            mValues = mValues + mNodeID5 + ",";
            mValues = mValues + "'" + mNodeName5 + "',";
            mValues = mValues + mNodeID6 + ",";
            mValues = mValues + "'" + mNodeName6 + "',";
            mValues = mValues + nNodeLevel + ",";
            mValues = mValues + "0";
            GenFunction.RecordExecute("Insert Into AccountGroupChain (" + mFields + ") VALUES(" + mValues + ")");
            AccountGroupChain(nNodeLevel, mNodeID1, nGroup, mNodeID1, mNodeID2, mNodeID3, mNodeID4, mNodeID5, mNodeID6, mNodeName0, mNodeName1, mNodeName2, mNodeName3, mNodeName4, mNodeName5, mNodeName6, mFields, mValues);
            // The third top group has a second root, id 4, written with the same first-column
            // value 3 and without resetting mNodeName0.
            nNodeLevel = 1;
            mNodeID1 = 4;
            mNodeName1 = GenFunction.RecordFind("Select AccountGroupName from AccountGroup Where AccountGroupId = " + mNodeID1, "AccountGroupName");
            mNodeID2 = 0;
            mNodeName2 = "";
            mNodeID3 = 0;
            mNodeName3 = "";
            mNodeID4 = 0;
            mNodeName4 = "";
            mNodeID5 = 0;
            mNodeName5 = "";
            mNodeID6 = 0;
            mNodeName6 = "";
            mValues = nGroup + ",";
            mValues = mValues + "'" + mNodeName0 + "',";
            mValues = mValues + mNodeID1 + ",";
            mValues = mValues + "'" + SqlText(mNodeName1) + "',";
            mValues = mValues + mNodeID2 + ",";
            mValues = mValues + "'" + mNodeName2 + "',";
            mValues = mValues + mNodeID3 + ",";
            mValues = mValues + "'" + mNodeName3 + "',";
            mValues = mValues + mNodeID4 + ",";
            mValues = mValues + "'" + mNodeName4 + "',";
            mValues = mValues + mNodeID5 + ",";
            mValues = mValues + "'" + mNodeName5 + "',";
            mValues = mValues + mNodeID6 + ",";
            mValues = mValues + "'" + mNodeName6 + "',";
            mValues = mValues + nNodeLevel + ",";
            mValues = mValues + "0";
            GenFunction.RecordExecute("Insert Into AccountGroupChain (" + mFields + ") VALUES(" + mValues + ")");
            AccountGroupChain(nNodeLevel, mNodeID1, nGroup, mNodeID1, mNodeID2, mNodeID3, mNodeID4, mNodeID5, mNodeID6, mNodeName0, mNodeName1, mNodeName2, mNodeName3, mNodeName4, mNodeName5, mNodeName6, mFields, mValues);

            //Expenditure
            nGroup = 4;
            nNodeLevel = 1;
            mNodeName0 = "Expenditure";
            mNodeID1 = 5;
            mNodeName1 = GenFunction.RecordFind("Select AccountGroupName from AccountGroup Where AccountGroupId = " + mNodeID1, "AccountGroupName");
            mNodeID2 = 0;
            mNodeName2 = "";
            mNodeID3 = 0;
            mNodeName3 = "";
            mNodeID4 = 0;
            mNodeName4 = "";
            mNodeID5 = 0;
            mNodeName5 = "";
            mNodeID6 = 0;
            mNodeName6 = "";
            mValues = nGroup + ",";
            mValues = mValues + "'" + mNodeName0 + "',";
            mValues = mValues + mNodeID1 + ",";
            mValues = mValues + "'" + SqlText(mNodeName1) + "',";
            mValues = mValues + mNodeID2 + ",";
            mValues = mValues + "'" + mNodeName2 + "',";
            mValues = mValues + mNodeID3 + ",";
            mValues = mValues + "'" + mNodeName3 + "',";
            mValues = mValues + mNodeID4 + ",";
            mValues = mValues + "'" + mNodeName4 + "',";
            mValues = mValues + mNodeID5 + ",";
            mValues = mValues + "'" + mNodeName5 + "',";
            mValues = mValues + mNodeID6 + ",";
            mValues = mValues + "'" + mNodeName6 + "',";
            mValues = mValues + nNodeLevel + ",";
            mValues = mValues + "0";
            GenFunction.RecordExecute("Insert Into AccountGroupChain (" + mFields + ") VALUES(" + mValues + ")");
            AccountGroupChain(nNodeLevel, mNodeID1, nGroup, mNodeID1, mNodeID2, mNodeID3, mNodeID4, mNodeID5, mNodeID6, mNodeName0, mNodeName1, mNodeName2, mNodeName3, mNodeName4, mNodeName5, mNodeName6, mFields, mValues);

            // Second root under the fourth top group: id 6, which shares the first-column value 4
            // with id 5.
            nNodeLevel = 1;
            mNodeID1 = 6;
            mNodeName1 = GenFunction.RecordFind("Select AccountGroupName from AccountGroup Where AccountGroupId = " + mNodeID1, "AccountGroupName");
            mNodeID2 = 0;
            mNodeName2 = "";
            mNodeID3 = 0;
            mNodeName3 = "";
            mNodeID4 = 0;
            mNodeName4 = "";
            mNodeID5 = 0;
            mNodeName5 = "";
            mNodeID6 = 0;
            mNodeName6 = "";
            mValues = nGroup + ",";
            mValues = mValues + "'" + mNodeName0 + "',";
            mValues = mValues + mNodeID1 + ",";
            mValues = mValues + "'" + SqlText(mNodeName1) + "',";
            mValues = mValues + mNodeID2 + ",";
            mValues = mValues + "'" + mNodeName2 + "',";
            mValues = mValues + mNodeID3 + ",";
            mValues = mValues + "'" + mNodeName3 + "',";
            mValues = mValues + mNodeID4 + ",";
            mValues = mValues + "'" + mNodeName4 + "',";
            mValues = mValues + mNodeID5 + ",";
            mValues = mValues + "'" + mNodeName5 + "',";
            mValues = mValues + mNodeID6 + ",";
            mValues = mValues + "'" + mNodeName6 + "',";
            mValues = mValues + nNodeLevel + ",";
            mValues = mValues + "0";
            GenFunction.RecordExecute("Insert Into AccountGroupChain (" + mFields + ") VALUES(" + mValues + ")");
            AccountGroupChain(nNodeLevel, mNodeID1, nGroup, mNodeID1, mNodeID2, mNodeID3, mNodeID4, mNodeID5, mNodeID6, mNodeName0, mNodeName1, mNodeName2, mNodeName3, mNodeName4, mNodeName5, mNodeName6, mFields, mValues);
        }
        catch (Exception Ex)
        {
            // Console.Write sends the exception to standard output, not to the page; throw then
            // rethrows it with its original stack trace.
            Console.Write(Ex);
            throw;
        }
        finally
        {
            DS.Dispose();
        }
    }
    //Populate Group Chain
    public void AccountGroupChain(int mSubNode, int nGroup,int mNodeID0, int mNodeID1, int mNodeID2, int mNodeID3, int mNodeID4, int mNodeID5, int mNodeID6, string mNodeName0, string mNodeName1, string mNodeName2, string mNodeName3, string mNodeName4, string mNodeName5, string mNodeName6, string mFields, string mValues)
    {
        iERP_DataLayer EDAL_DropDown = new iERP_DataLayer();
        DataSet DS = new DataSet();
        // The level increases before the switch, so a root call with level 1 fills the slot-2
        // columns, the next recursion fills slot 3, and so on.
        mSubNode = mSubNode + 1;
        // The group id is an int and is concatenated into the SQL text. Excluding rows where
        // PrimaryAccountGroupId equals AccountGroupId stops a self-parented root from recursing
        // into itself forever.
        string strSQL = "Select * From AccountGroup Where PrimaryAccountGroupId = " + nGroup + " And PrimaryAccountGroupId <> AccountGroupId Order By AccountGroupId";
        DS = EDAL_DropDown.GetDataSet(strSQL);
        if (DS.Tables[0].Rows.Count > 0)
        {
            // Rows arrive ordered by AccountGroupId, and each row's subtree is written before the
            // next sibling, so the table is filled depth-first in id order.
            for (int i = 0; i <= DS.Tables[0].Rows.Count - 1; i++)
            {
                // Setting slot N clears every deeper slot, so the ids left over from a previous
                // sibling's subtree do not leak into this row. Cases 5 and 6 clear less than the
                // cases above them.
                switch (mSubNode)
                {
                    case 2:
                        // Convert.ToInt32 on the id's string form throws FormatException or
                        // OverflowException for a value that is not a 32-bit integer.
                        mNodeID2 =Convert.ToInt32(DS.Tables[0].Rows[i]["AccountGroupId"].ToString());
                        mNodeName2 = DS.Tables[0].Rows[i]["AccountGroupName"].ToString();
                        mNodeID3 = 0;
                        mNodeName3 = "";
                        mNodeID4 = 0;
                        mNodeName4 = "";
                        mNodeID5 = 0;
                        mNodeName5 = "";
                        mNodeID6 = 0;
                        mNodeName6 = "";
                        break;
                    case 3:
                        mNodeID3 = Convert.ToInt32(DS.Tables[0].Rows[i]["AccountGroupId"].ToString());
                        mNodeName3 = DS.Tables[0].Rows[i]["AccountGroupName"].ToString();
                        mNodeID4 = 0;
                        mNodeName4 = "";
                        mNodeID5 = 0;
                        mNodeName5 = "";
                        mNodeID6 = 0;
                        mNodeName6 = "";
                        break;
                    case 4:
                        mNodeID4 =Convert.ToInt32(DS.Tables[0].Rows[i]["AccountGroupId"].ToString());
                        mNodeName4 = DS.Tables[0].Rows[i]["AccountGroupName"].ToString();
                        mNodeID5 = 0;
                        mNodeName5 = "";
                        mNodeID6 = 0;
                        mNodeName6 = "";
                        break;
                    case 5:
                        mNodeID5 = Convert.ToInt32(DS.Tables[0].Rows[i]["AccountGroupId"].ToString());
                        mNodeName5 = DS.Tables[0].Rows[i]["AccountGroupName"].ToString();
                        break;
                    case 6:
                        mNodeID6 = Convert.ToInt32(DS.Tables[0].Rows[i]["AccountGroupId"].ToString());
                        mNodeName6 = DS.Tables[0].Rows[i]["AccountGroupName"].ToString();
                        break;
                }
                // The first column comes from the third argument. The root caller passes its
                // nGroup in that position and passes mNodeID1 as the group whose children are
                // read.
                mValues = mNodeID0 + ",";
                mValues = mValues + "'" + SqlText(mNodeName0) + "',";
                mValues = mValues + mNodeID1 + ",";
                mValues = mValues + "'" + SqlText(mNodeName1) + "',";
                mValues = mValues + mNodeID2 + ",";
                mValues = mValues + "'" + SqlText(mNodeName2) + "',";
                mValues = mValues + mNodeID3 + ",";
                mValues = mValues + "'" + SqlText(mNodeName3) + "',";
                mValues = mValues + mNodeID4 + ",";
                mValues = mValues + "'" + SqlText(mNodeName4) + "',";
                mValues = mValues + mNodeID5 + ",";
                mValues = mValues + "'" + SqlText(mNodeName5) + "',";
                mValues = mValues + mNodeID6 + ",";
                mValues = mValues + "'" + SqlText(mNodeName6) + "',";
                // mSubNode goes into NodeLevel, so a child of a root is level 2. A group deeper
                // than level 6 matches no case, so its row repeats its parent's slots and differs
                // only in NodeLevel and NodeID.
                mValues = mValues + mSubNode + ",";
                // The last column holds the group's own id for leaf groups (any mode other than
                // "G") and 0 for a group that has children. Readers can use that value to tell
                // posting groups from containers.
                if (DS.Tables[0].Rows[i]["AccountGroupMode"].ToString().Trim().ToUpper() != "G")
                {
                    mValues = mValues + DS.Tables[0].Rows[i]["AccountGroupId"].ToString();
                }
                else
                {
                    mValues = mValues + "0";
                }
                // The row is inserted before the recursion, so each parent precedes its children
                // in insertion order.
                GenFunction.RecordExecute("Insert Into AccountGroupChain (" + mFields + ") VALUES(" + mValues + ")");
                if (DS.Tables[0].Rows[i]["AccountGroupMode"].ToString().Trim().ToUpper() == "G")
                {
                    // The slot variables are value parameters: the child call gets copies with
                    // this row's id in slot mSubNode, and nothing it sets flows back into this
                    // loop. mValues is passed along but is rebuilt before each insert.
                    AccountGroupChain(mSubNode, Convert.ToInt32(DS.Tables[0].Rows[i]["AccountGroupId"].ToString()), mNodeID0, mNodeID1, mNodeID2, mNodeID3, mNodeID4, mNodeID5, mNodeID6, mNodeName0, mNodeName1, mNodeName2, mNodeName3, mNodeName4, mNodeName5, mNodeName6, mFields, mValues);
                }
            }
        }
        
    }

    /// <summary>
    /// Fills the list and selects every item whose value appears in Str. Str must not be null.
    /// </summary>
    public void SelectListBox(string strStoredProc, string[] Str, ListBox Lst)
    {
        Lst.Items.Clear();
        // j is shared by the attribute loop and the match loop; it is reset to the lower bound
        // before matching, so the reuse skips no entries.
        int j = 0;
        DataSet DS = new DataSet();
        iERP_DataLayer EDAL_DropDown = new iERP_DataLayer();
        try
        {
            DS = EDAL_DropDown.GetDataSet(strStoredProc);
            for (int i = 0; i < DS.Tables[0].Rows.Count; i++)
            {
                Lst.Items.Add(DS.Tables[0].Rows[i][1].ToString());
                Lst.Items[i].Value = DS.Tables[0].Rows[i][0].ToString();
                for (j = 2; j < DS.Tables[0].Columns.Count; j++)
                {
                    Lst.Items[i].Attributes.Add(DS.Tables[0].Columns[j].ToString(), DS.Tables[0].Rows[i][j].ToString());
                }
                // Each item is compared with every entry of Str, so n items and m entries cost n
                // times m comparisons; a duplicate in Str just selects the same item again.
                j = Str.GetLowerBound(0);
                for (; Str.GetUpperBound(0) >= j; j++)
                {
                    if (Lst.Items[i].Value == Str[j])
                    {
                        // When more than one item matches, the list needs SelectionMode Multiple,
                        // since a single-selection ListBox rejects several selected items when it
                        // renders.
                        Lst.Items[i].Selected = true;
                    }
                }
            }
        }
        catch
        {
            throw;
        }
        finally
        {
            DS = null;
            EDAL_DropDown = null;
        }
    }

    /// <summary>
    /// Same as SelectListBox, with parameters; entries in Str that are blank or whitespace never
    /// select an item.
    /// </summary>
    public void SelectListBox(string strStoredProc, string Parameters, string[] Str, ListBox Lst)
    {
        Lst.Items.Clear();

        int j = 0;
        PagedDataSource pgitems = new PagedDataSource();
        SqlDataAdapter da;
        DataSet ds = new DataSet();
        SqlParameter[] sqlParams;
        SqlConnection objConn = CreateSQLConnection();
        SqlComm = new SqlCommand(strStoredProc, objConn);
        SqlComm.CommandType = CommandType.StoredProcedure;
        try
        {
            objConn.Open();
            da = new SqlDataAdapter(strStoredProc, objConn);

            da.SelectCommand.CommandType = CommandType.StoredProcedure;
            da.SelectCommand.CommandTimeout = 0;
            if (Parameters != "")
            {
                sqlParams = GetSqlParameter(Parameters);
                foreach (SqlParameter Parameter in sqlParams)
                {
                    da.SelectCommand.Parameters.Add(Parameter);
                }
            }
            ds = new DataSet();
            da.Fill(ds);
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                Lst.Items.Add(ds.Tables[0].Rows[i][1].ToString());
                Lst.Items[i].Value = ds.Tables[0].Rows[i][0].ToString();
                for (j = 2; j < ds.Tables[0].Columns.Count; j++)
                {
                    Lst.Items[i].Attributes.Add(ds.Tables[0].Columns[j].ToString(), ds.Tables[0].Rows[i][j].ToString());
                }
                j = Str.GetLowerBound(0);
                for (; Str.GetUpperBound(0) >= j; j++)
                {
                    // The Trim test stops a row with an empty value from being selected by a blank
                    // entry in Str, such as the trailing "" left by splitting "5," on commas.
                    if ((Lst.Items[i].Value == Str[j]) && (Str[j].Trim()!=string.Empty))
                    {
                        Lst.Items[i].Selected = true;
                    }
                }
            }
        }
        catch
        {
            throw;
        }
        finally
        {
            ds = null;
            objConn.Close();
            objConn.Dispose();
        }
    }
    /// <summary>
    /// Lists the printers installed on the web server, using the index as the value, and preselects
    /// the server's default printer. Only a ListBox or a DropDownList is filled; other types are
    /// ignored.
    /// </summary>
    public void PopulatePrinter(object ctrl)
    {
        // A new PrintDocument starts on the server's default printer, so its PrinterName is the
        // name to preselect.
        PrintDocument objPrintDocument = new PrintDocument();
        // The exact-type test does not match classes derived from ListBox or DropDownList; such
        // controls, like any other type, are left untouched.
        if (ctrl.GetType() == typeof(System.Web.UI.WebControls.ListBox))
        {
            ((System.Web.UI.WebControls.ListBox)(ctrl)).Items.Clear();
            // InstalledPrinters lists the printers visible to the web server process, not those on
            // the browser's machine.
            for (int i = 0; i < PrinterSettings.InstalledPrinters.Count; i++)
            {
                ((System.Web.UI.WebControls.ListBox)(ctrl)).Items.Add(PrinterSettings.InstalledPrinters[i].ToString());
                ((System.Web.UI.WebControls.ListBox)(ctrl)).Items[i].Value = i.ToString();
                if (objPrintDocument.PrinterSettings.PrinterName == PrinterSettings.InstalledPrinters[i].ToString())
                {
                    ((System.Web.UI.WebControls.ListBox)(ctrl)).Items[i].Selected = true;
                }
            }
        }
        else if (ctrl.GetType() == typeof(System.Web.UI.WebControls.DropDownList))
        {
            ((System.Web.UI.WebControls.DropDownList)(ctrl)).Items.Clear();
            for (int i = 0; i < PrinterSettings.InstalledPrinters.Count; i++)
            {
                ((System.Web.UI.WebControls.DropDownList)(ctrl)).Items.Add(PrinterSettings.InstalledPrinters[i].ToString());
                ((System.Web.UI.WebControls.DropDownList)(ctrl)).Items[i].Value = i.ToString();
                if (objPrintDocument.PrinterSettings.PrinterName == PrinterSettings.InstalledPrinters[i].ToString())
                {
                    ((System.Web.UI.WebControls.DropDownList)(ctrl)).Items[i].Selected = true;
                }
            }
        }
       
    }
    /// <summary>
    /// Lists the paper sizes of the named printer, or of the default printer when the name is
    /// blank. The ListBox stores the paper name as the value and the DropDownList stores the index.
    /// An invalid printer leaves the control unchanged.
    /// </summary>
    public void PopulatePaperSize(object ctrl, string printername)
    {
        PrintDocument objPrintDocument = new PrintDocument();
        string oldprintername = objPrintDocument.PrinterSettings.PrinterName;
        // A null printername throws NullReferenceException at Trim; a blank one keeps the default
        // printer.
        if (printername.Trim() != "")
        {
            objPrintDocument.PrinterSettings.PrinterName = printername;           
            
        }
        // IsValid is false when the name does not match an installed printer, and then neither
        // list type is touched.
        if (objPrintDocument.PrinterSettings.IsValid)
        {
            if (ctrl.GetType() == typeof(System.Web.UI.WebControls.ListBox))
            {
                ((System.Web.UI.WebControls.ListBox)(ctrl)).Items.Clear();
                for (int i = 0; i < objPrintDocument.PrinterSettings.PaperSizes.Count; i++)
                {
                    ((System.Web.UI.WebControls.ListBox)(ctrl)).Items.Add(objPrintDocument.PrinterSettings.PaperSizes[i].ToString());
                    ((System.Web.UI.WebControls.ListBox)(ctrl)).Items[i].Value = objPrintDocument.PrinterSettings.PaperSizes[i].PaperName.ToString();
                }
            }
            else if (ctrl.GetType() == typeof(System.Web.UI.WebControls.DropDownList))
            {
                ((System.Web.UI.WebControls.DropDownList)(ctrl)).Items.Clear();
                for (int i = 0; i < objPrintDocument.PrinterSettings.PaperSizes.Count; i++)
                {
                    ((System.Web.UI.WebControls.DropDownList)(ctrl)).Items.Add(objPrintDocument.PrinterSettings.PaperSizes[i].ToString());
                    ((System.Web.UI.WebControls.DropDownList)(ctrl)).Items[i].Value = i.ToString();
                }
            }
        }
        else
        {
            objPrintDocument.PrinterSettings.PrinterName = oldprintername;
        }
    }
    /// <summary>
    /// Selects the first item whose text matches exactly; no match leaves the current selection.
    /// </summary>
    public void SetObjectText(object ctrl, string cValue)
    {
        if (ctrl.GetType() == typeof(System.Web.UI.WebControls.ListBox))
        {
            for (int i = 0; i < ((System.Web.UI.WebControls.ListBox)(ctrl)).Items.Count; i++)
            {
                // The text comparison is exact and case-sensitive; setting SelectedIndex clears
                // any earlier selection, so only the matched item stays selected.
                if (((System.Web.UI.WebControls.ListBox)(ctrl)).Items[i].Text == cValue)
                {
                    ((System.Web.UI.WebControls.ListBox)(ctrl)).SelectedIndex = i;
                    break;
                }
            }
        }
        else if (ctrl.GetType() == typeof(System.Web.UI.WebControls.DropDownList))
        {
            for (int i = 0; i < ((System.Web.UI.WebControls.DropDownList)(ctrl)).Items.Count; i++)
            {
                if (((System.Web.UI.WebControls.DropDownList)(ctrl)).Items[i].Text == cValue)
                {
                    ((System.Web.UI.WebControls.DropDownList)(ctrl)).SelectedIndex = i;
                    break;
                }
            }
        }
    }
    //Fillin Alternate Group to Dropdown List
    public bool PopulateAccountGroupAlternate(DropDownList cmdobj, string AccountGroupKey, string PrimaryAccountGroupId, string AccountGroupId)
    {
        bool AlternateFound = false;
        // The list is cleared before the visibility test, so even a hidden list loses its old
        // items.
        cmdobj.Items.Clear();
        // When the list is hidden it is cleared and nothing is queried, so the method returns
        // false even if alternate groups exist.
        if (cmdobj.Visible == false)
        {
            return AlternateFound;
        }

        // The where clause is built as text for the procedure. The key is quote-escaped, and the
        // two ids go through Convert.ToInt64, so non-numeric ids throw FormatException before any
        // query runs.
        string strParameter = " AccountGroupMode = 'L' And AccountGroupKey = '" + SqlText(AccountGroupKey) + "' And PrimaryAccountGroupId = " + Convert.ToInt64(PrimaryAccountGroupId) + " And AccountGroupId <> " + Convert.ToInt64(AccountGroupId);

        DataSet DS = new DataSet();
        iERP_DataLayer EDAL_DropDown = new iERP_DataLayer();

        SQLPM = new SqlParameter[1];
        // The clause is sent as a VarChar parameter of length 8000.
        SQLPM[0] = new SqlParameter("@strWhereClause", SqlDbType.VarChar, 8000);
        // Example: key "K1", primary id "3" and id "12" give " AccountGroupMode = 'L' And
        // AccountGroupKey = 'K1' And PrimaryAccountGroupId = 3 And AccountGroupId <> 12".
        SQLPM[0].Value = strParameter;
        
        DS = EDAL_DropDown.GetDataSet("AccountGroup_Alternate", SQLPM);

        // No placeholder is added, so when rows exist the first alternate group becomes the
        // selected item by default.
        if (DS.Tables[0].Rows.Count > 0)
        {
            for (int i = 0; i < DS.Tables[0].Rows.Count; i++)
            {
                cmdobj.Items.Add(DS.Tables[0].Rows[i]["AccountGroupName"].ToString());
                // The value goes onto the item just added, found as the last index, since the list
                // was cleared above.
                cmdobj.Items[cmdobj.Items.Count - 1].Value = DS.Tables[0].Rows[i]["AccountGroupId"].ToString();
            }
            AlternateFound = true;
        }

        return AlternateFound;

    }
    //Fill & Display Controls
    public void DisplayAddOnField(Panel pnlAddon,string strStoreProcedureName, string strParameterValue,out string noCount)
    {
        // noCount stays "0" when the procedure returns no rows; with rows it is set to the row
        // count before the controls are built.
        noCount = "0";
        // Column counts the fields placed since the current title began, and FieldCount counts all
        // fields placed. A row is opened when either count is even and closed only when both
        // counts are odd.
        int Column = 0;
        string strTBrExpand;
        string str;
        Literal txtTR = new Literal();
        Literal txtTRExpand = new Literal();
        string strotherfields = "";
        string strotherfields1 = "";
        iERP_DataLayer EDAL_DropADownList = new iERP_DataLayer();
        
        DataSet foDS = new DataSet();

        SqlParameter[] sqlParams = new SqlParameter[1];
        // The add-on table name is sent as VarChar of size 50, so a longer name is cut to 50
        // characters when sent.
        sqlParams[0] = new SqlParameter("@AddonTable", SqlDbType.VarChar, 50);
        sqlParams[0].Value = strParameterValue;

        try
        {
            foDS = EDAL_DropADownList.GetDataSet(strStoreProcedureName, sqlParams);
            // The panel is cleared only when there are rows, so an empty result leaves whatever
            // the panel already holds.
            if (foDS.Tables[0].Rows.Count > 0)
            {
                int iCnt;
                int FieldCount = 0;
                pnlAddon.Controls.Clear();

                strotherfields += "<table width='100%' align='left' cellpadding='1' cellspacing='0' class='tablefont'>";
                txtTR.Text = strotherfields;
                pnlAddon.Controls.Add(txtTR);

                noCount = Convert.ToString(foDS.Tables[0].Rows.Count);

                // One slot per row in each array; a row fills at most one of the two, depending on
                // its data type, and the other slot stays null.
                TextBox[] TxtObject = new TextBox[foDS.Tables[0].Rows.Count];
                DropDownList[] DDListObject = new DropDownList[foDS.Tables[0].Rows.Count];

                // Seeded from the first row, so the first field does not count as a title change;
                // its title row is emitted by the FieldCount == 0 branch below instead.
                string AddonTitle = foDS.Tables[0].Rows[0]["AddonTitle"].ToString();

                for (iCnt = 0; iCnt < foDS.Tables[0].Rows.Count; iCnt++)
                {
                    Literal txtTR1 = new Literal();
                    Literal txtTD = new Literal();
                    Literal txtTD1 = new Literal();
                    Literal txtTDExpand = new Literal();
                    // AddonTitle holds the previous row's title, so this test is true on the first
                    // row of each new title group.
                    if (AddonTitle != foDS.Tables[0].Rows[iCnt]["AddonTitle"].ToString())
                    {
                        // A change of title after an odd number of fields adds an empty spacer row
                        // before the new title row.
                        if (FieldCount % 2 == 0)
                        {
                            str = "";

                            str += "<tr>";
                            str += " <td valign='top' align='left' class='labeltitle' colspan='5'><b>";
                            str = str + "&nbsp;" + foDS.Tables[0].Rows[iCnt]["AddonTitle"].ToString();
                            str += "</b></td>";
                            str += "</tr>";
                            txtTDExpand.Text = str;
                            pnlAddon.Controls.Add(txtTDExpand);

                            Column = 0;
                        }
                        else
                        {
                            str = "";
                            str += "<tr>";
                            str += " <td valign='top' colspan='5' >";
                            str += " </td>";
                            str += "</tr>";

                            str += "<tr>";
                            str += " <td valign='top' align='left' class='labeltitle' colspan='5'><b>";
                            str = str + "&nbsp;" + foDS.Tables[0].Rows[iCnt]["AddonTitle"].ToString();
                            str += "</b></td>";
                            str += "</tr>";
                            txtTDExpand.Text = str;
                            pnlAddon.Controls.Add(txtTDExpand);

                            Column = 0;
                        }

                    }

            
                    //Create New Row
                    if (FieldCount % 2 == 0 || Column % 2 == 0)
                    {
                        // Only the very first field emits its title here, because the title-change
                        // branch above does not fire for row 0.
                        if (FieldCount == 0)
                        {
                            str = "";
                            str += "<tr>";
                            str += " <td valign='top' align='left' class='labeltitle' colspan='5'><b>";
                            str = str + "&nbsp;" + foDS.Tables[0].Rows[iCnt]["AddonTitle"].ToString();
                            str += "</b></td>";
                            str += "</tr>";
                            txtTDExpand.Text = str;
                            pnlAddon.Controls.Add(txtTDExpand);
                        }
                        str = "";
                        str += "<tr>";
                        txtTD1.Text = str;
                        pnlAddon.Controls.Add(txtTD1);
                    }

                    //First Column
                    str = "";
                    str += " <td width='10%' valign='middle' align='left' >";
                    // A validation code of "Y" adds an asterisk after the label; the same code is
                    // also copied to the control's Validation attribute below.
                    if (foDS.Tables[0].Rows[iCnt]["AddonValidation"].ToString() == "Y")
                    {
                        str = str + foDS.Tables[0].Rows[iCnt]["AddonLabel"].ToString() + "*&nbsp;</td>";
                    }
                    else
                    {
                        str = str + foDS.Tables[0].Rows[iCnt]["AddonLabel"].ToString() + "&nbsp;</td>";
                    }

                    str += " <td width='40%' valign='top' >";
                    txtTD.Text = str;
                    pnlAddon.Controls.Add(txtTD);

                    // TT, TN and TD build text boxes and TC builds a dropdown; any other code
                    // emits the label and cell markup with no control, so no ObjAddOn_ ID exists
                    // for that row.
                    if (foDS.Tables[0].Rows[iCnt]["AddonDataType"].ToString() == "TT" || foDS.Tables[0].Rows[iCnt]["AddonDataType"].ToString() == "TN" || foDS.Tables[0].Rows[iCnt]["AddonDataType"].ToString() == "TD")
                    {
                        TxtObject[iCnt] = new TextBox();
                        // The IDs follow the row index ("ObjAddOn_0", "ObjAddOn_1", and so on).
                        // DisplayAddOnValue finds controls by the same pattern and maps index i to
                        // column AddOnValue(i+1), so row order must match between the two calls.
                        TxtObject[iCnt].ID = "ObjAddOn_" + iCnt.ToString();
                        // DataType, Validation and Label render as attributes of the input
                        // element, so client script can read each field's type, rule and caption.
                        TxtObject[iCnt].Attributes.Add("DataType", foDS.Tables[0].Rows[iCnt]["AddonDataType"].ToString());
                        TxtObject[iCnt].Attributes.Add("Validation", foDS.Tables[0].Rows[iCnt]["AddonValidation"].ToString());
                        TxtObject[iCnt].Attributes.Add("Label", foDS.Tables[0].Rows[iCnt]["AddonLabel"].ToString());

                        // Width and MaxLength apply only when they are positive, and the width set
                        // here is replaced by the 99% width on the next line.
                        if (Convert.ToInt32(foDS.Tables[0].Rows[iCnt]["AddOnWidth"]) > 0)
                        {
                            TxtObject[iCnt].Width = Convert.ToInt32(foDS.Tables[0].Rows[iCnt]["AddOnWidth"]);
                        }
                        if (Convert.ToInt32(foDS.Tables[0].Rows[iCnt]["AddOnMaxLength"]) > 0)
                        {
                            TxtObject[iCnt].MaxLength = Convert.ToInt32(foDS.Tables[0].Rows[iCnt]["AddOnMaxLength"]);
                        }
                        TxtObject[iCnt].Width = Unit.Percentage(99);

                        // Added to the panel before the TN and TD changes below; those property
                        // changes still appear because the control renders later.
                        pnlAddon.Controls.Add(TxtObject[iCnt]);

                        // Number fields ("TN") and date fields ("TD") narrow the box to 25% and
                        // set the CSS classes the client scripts use.
                        if (foDS.Tables[0].Rows[iCnt]["AddonDataType"].ToString() == "TN")
                        {
                            TxtObject[iCnt].CssClass = "numInput";
                            TxtObject[iCnt].Width = Unit.Percentage(25);
                        }
                        else if (foDS.Tables[0].Rows[iCnt]["AddonDataType"].ToString() == "TD")
                        {
                            TxtObject[iCnt].CssClass = "dateInput";
                            // MaxLength 12 here replaces any AddOnMaxLength set above, so a date
                            // field always accepts at most 12 characters.
                            TxtObject[iCnt].MaxLength = 12;
                            // Only a validation value of "1" uses the one-argument GetDateField
                            // call; every other value passes false.
                            if (foDS.Tables[0].Rows[iCnt]["AddonValidation"].ToString() == "1")
                            {

                            TxtObject[iCnt].Attributes.Add("onBlur", "GetDateField(this);");
                            }
                            else
                            {
                            TxtObject[iCnt].Attributes.Add("onBlur", "GetDateField(this,false);");
                            }
                            TxtObject[iCnt].Attributes.Add("onFocus", "SetDateField(this);");
                            TxtObject[iCnt].ToolTip="Format : [ddmmyyyy], [d] or [dd], [ddm] or [ddmm], [ ]";
                            TxtObject[iCnt].Width = Unit.Percentage(25);
                        }

                    }
                    else if (foDS.Tables[0].Rows[iCnt]["AddonDataType"].ToString() == "TC")
                    {
                        bool Found = false;

                        DDListObject[iCnt] = new DropDownList();
                        DDListObject[iCnt].ID = "ObjAddOn_" + iCnt.ToString();
                        DDListObject[iCnt].Attributes.Add("DataType", foDS.Tables[0].Rows[iCnt]["AddonDataType"].ToString());
                        DDListObject[iCnt].Attributes.Add("Validation", foDS.Tables[0].Rows[iCnt]["AddonValidation"].ToString());
                        DDListObject[iCnt].Attributes.Add("Label", foDS.Tables[0].Rows[iCnt]["AddonLabel"].ToString());

                        // Choices come from AddonValue split on '@' and sorted alphabetically.
                        // Split always returns at least one element, so the Length <= 0 test is
                        // never true.
                        string[] AddonChoices = (Convert.ToString(foDS.Tables[0].Rows[iCnt]["AddonValue"])).Split('@');
                        // A placeholder with an empty value is added only when validation is "0";
                        // in that case every choice shifts down one index.
                        if (foDS.Tables[0].Rows[iCnt]["AddonValidation"].ToString() == "0" || AddonChoices.Length <= 0)
                        {
                            DDListObject[iCnt].Items.Add("Select " + foDS.Tables[0].Rows[iCnt]["AddonLabel"].ToString());
                            DDListObject[iCnt].Items[0].Value = "";
                            Found = true;
                        }
                        // Array.Sort uses the default culture-aware string order. Example:
                        // "Red@Blue@Green" becomes Blue, Green, Red, at item indexes 1 to 3 when
                        // the placeholder is present and 0 to 2 otherwise.
                        Array.Sort(AddonChoices);
                        for (int i = 0; i < AddonChoices.Length; i++)
                        {
                            DDListObject[iCnt].Items.Add(AddonChoices[i]);
                            if (Found)
                            {
                                DDListObject[iCnt].Items[i + 1].Value = AddonChoices[i];
                            }
                            else
                            {
                                DDListObject[iCnt].Items[i].Value = AddonChoices[i];
                            }
                        }

                        DDListObject[iCnt].Width = Unit.Percentage(100);
                        pnlAddon.Controls.Add(DDListObject[iCnt]);
                    }

                    strTBrExpand = "";
                    strTBrExpand += " </td>";
                    txtTR1.Text = strTBrExpand;
                    pnlAddon.Controls.Add(txtTR1);
                    // Trace with one title: field 0 opens a row (both counts 0) and field 1 closes
                    // it (both counts 1); field 2 then opens the next row because both counts are
                    // 2.
                    if (FieldCount % 2 == 1 && Column % 2 == 1)
                    {
                        Literal txtTRExpand1 = new Literal();
                        strTBrExpand = "";
                        strTBrExpand += "</tr>";
                        txtTRExpand1.Text = strTBrExpand;
                        pnlAddon.Controls.Add(txtTRExpand1);
                    }
                        Column = Column + 1;
                        FieldCount = FieldCount + 1;
                        // On a title change the column count restarts at 0 when it is odd, so the
                        // new group starts at the left column.
                        if (AddonTitle != foDS.Tables[0].Rows[iCnt]["AddonTitle"].ToString())
                        {
                            if (Column % 2 == 1)
                            {
                                Column = 0;
                            }
                        }
                        AddonTitle = foDS.Tables[0].Rows[iCnt]["AddonTitle"].ToString();
                    
                }
                // An odd count at the end closes the table with a spacer row.
                if (FieldCount % 2 == 1 || Column % 2 == 1)
                {
                    Literal txtTRExpand1 = new Literal();
                    strTBrExpand = "";
                    strTBrExpand += "<tr>";
                    strTBrExpand += " <td valign='top' colspan='5' >";
                    strTBrExpand += " </td>";
                    strTBrExpand += "</tr>";
                    txtTRExpand1.Text = strTBrExpand;
                    pnlAddon.Controls.Add(txtTRExpand1);
                }
                // The closing table tag is the last control added, after the optional spacer row.
                strotherfields1 += "</table>";
                txtTRExpand.Text = strotherfields1;
                pnlAddon.Controls.Add(txtTRExpand);
            }
        }
        catch (Exception ex)
        {
            // The exception is written to standard output and not rethrown. noCount may already
            // hold the full row count though fewer controls were added, and the panel keeps the
            // partial markup.
            Console.Write(ex);
        }
        finally
        {
            foDS.Dispose();
            sqlParams = null;
            EDAL_DropADownList = null;
        }
    
    }
    //Fill & Display Controls
    public void DisplayAddOnValue(TabPanel TabAddon, DataSet DS, string noCount)
    {
        // The loop stops at 50, so add-on indexes from 50 on are never filled even when noCount is
        // larger.
        for (int iCnt = 0; iCnt < 50; iCnt++)
        {
            // noCount is parsed on every pass; "0" fills nothing, and a non-numeric string throws
            // FormatException.
            if (iCnt < Convert.ToInt16(noCount))
            {
                // IDs are looked up in the form DisplayAddOnField gave them, so index 0 finds
                // ObjAddOn_0.
                Control ctrl = TabAddon.FindControl("ObjAddOn_" + iCnt.ToString());
                // FindControl returns null when no such control exists, so every index below
                // noCount must have a rendered control.
                if (ctrl.GetType() == typeof(System.Web.UI.WebControls.TextBox))
                {
                    ((System.Web.UI.WebControls.TextBox)(ctrl)).Text = DS.Tables[0].Rows[0]["AddOnValue" + Convert.ToString(iCnt + 1)].ToString();
                }
                // Index i reads column AddOnValue(i+1) of row 0, so ObjAddOn_0 gets AddOnValue1.
                // Setting SelectedValue to a value not among the items throws
                // ArgumentOutOfRangeException; an empty stored value matches only the placeholder
                // that validation "0" adds.
                if (ctrl.GetType() == typeof(System.Web.UI.WebControls.DropDownList))
                {
                    ((System.Web.UI.WebControls.DropDownList)(ctrl)).SelectedValue  = DS.Tables[0].Rows[0]["AddOnValue" + Convert.ToString(iCnt + 1)].ToString();
                }
            }
        }

    }
    //FillinParentBookType
    public string FillParentBook(string cBookType, RadioButtonList rList)
    {
        // The list always starts with a Direct item whose value is "", and that item is selected
        // at the end.
        rList.Items.Clear();
        rList.Items.Add("Direct");
        rList.Items[0].Value = "";
        string strBookType = "";
        // A null cBookType throws at Trim. Example: "po" becomes "PO", adds Indent, Enquiry and
        // Quotation, and returns "PI,PE,PQ"; an unknown code adds nothing and returns "".
        switch (cBookType.Trim().ToUpper())
        {
            case "PI":
                // For PI the returned string ends as "SO,WO", matching the two items added after
                // Direct.
                strBookType = "SO";
                rList.Items.Add("Order");
                rList.Items[rList.Items.Count - 1].Value = "SO";
                strBookType = "SO,WO";
                rList.Items.Add("Work Order");
                rList.Items[rList.Items.Count - 1].Value = "WO";
                break;

            case "PE":
                strBookType = "PI";
                rList.Items.Add("Indent");
                rList.Items[rList.Items.Count - 1].Value = "PI";
                break;

            case "PQ":
                strBookType = "PE";
                rList.Items.Add("Enquiry");
                rList.Items[rList.Items.Count - 1].Value = "PE";
                break;

            case "PO":
                strBookType = "PI,PE,PQ";
                rList.Items.Add("Indent");
                rList.Items[rList.Items.Count - 1].Value = "PI";
                rList.Items.Add("Enquiry");
                rList.Items[rList.Items.Count - 1].Value = "PE";
                rList.Items.Add("Quotation");
                rList.Items[rList.Items.Count - 1].Value = "PQ";
                break;

            case "PG":
                strBookType = "PO";
                rList.Items.Add("Order");
                rList.Items[rList.Items.Count - 1].Value = "PO";
                break;

            case "PP":
                strBookType = "PO,PG";
                rList.Items.Add("Order");
                rList.Items[rList.Items.Count - 1].Value = "PO";
                rList.Items.Add("GRN");
                rList.Items[rList.Items.Count - 1].Value = "PG";
                break;

            case "PN":
                strBookType = "PG";
                rList.Items.Add("GRN");
                rList.Items[rList.Items.Count - 1].Value = "PG";
                break;

            case "PR":
                strBookType = "PP";
                rList.Items.Add("Bill");
                rList.Items[rList.Items.Count - 1].Value = "PP";
                break;

            case "SQ":
                strBookType = "SE";
                rList.Items.Add("Enquiry");
                rList.Items[rList.Items.Count - 1].Value = "SE";
                break;

            case "SO":
                strBookType = "SE,SQ";
                rList.Items.Add("Enquiry");
                rList.Items[rList.Items.Count - 1].Value = "SE";
                rList.Items.Add("Quotation");
                rList.Items[rList.Items.Count - 1].Value = "SQ";
                break;

            case "SG":
                strBookType = "SO";
                rList.Items.Add("Order");
                rList.Items[rList.Items.Count - 1].Value = "SO";
                break;

            case "SP":
                strBookType = "SO,SG";
                rList.Items.Add("Order");
                rList.Items[rList.Items.Count - 1].Value = "SO";
                rList.Items.Add("GIN");
                rList.Items[rList.Items.Count - 1].Value = "SG";
                break;

            // SS and SX repeat the SP choices, Order and GIN, and return "SO,SG".
            case "SS":
                strBookType = "SO,SG";
                rList.Items.Add("Order");
                rList.Items[rList.Items.Count - 1].Value = "SO";
                rList.Items.Add("GIN");
                rList.Items[rList.Items.Count - 1].Value = "SG";
                break;

            case "SX":
                strBookType = "SO,SG";
                rList.Items.Add("Order");
                rList.Items[rList.Items.Count - 1].Value = "SO";
                rList.Items.Add("GIN");
                rList.Items[rList.Items.Count - 1].Value = "SG";
                break;

            case "SN":
                strBookType = "SG";
                rList.Items.Add("GIN");
                rList.Items[rList.Items.Count - 1].Value = "SG";
                break;

            case "SR":
                strBookType = "SS";
                rList.Items.Add("Invoice");
                rList.Items[rList.Items.Count - 1].Value = "SS";
                break;

        }
        rList.SelectedIndex = 0;
        return strBookType;
    }
    //Fill Ledger
    public void PopulateLedger(DropDownList Ddl, string Parameters, string strtext, string BookTypeCode)
    {
        string AccountType = "";

        // The match is exact and case-sensitive. Codes not listed leave AccountType as "", the
        // same result as JJ, QQ, DD and NN.
        switch (BookTypeCode)
        {
            case "BB":
                AccountType = "B";
                break;
            case "CC":
                AccountType = "C";
                break;
            case "JJ":
                AccountType = "";
                break;
            case "QQ":
                AccountType = "";
                break;
            case "EE":
                AccountType = "C";
                break;
            case "DD":
                AccountType = "";
                break;
            case "NN":
                AccountType = "";
                break;
            case "SS":
                AccountType = "I";
                break;
            case "SC":
                AccountType = "I";
                break;
            case "PP":
                AccountType = "X";
                break;
            case "D":
                AccountType = "D";
                break;
            case "S":
                AccountType = "S";
                break;
            case "R":
                AccountType = "R";
                break;
            case "X":
                AccountType = "X";
                break;
            case "I":
                AccountType = "I";
                break;
        }

        // A null Parameters throws at Trim; a blank one gets no separator, so the AccountType
        // entry stands alone.
        if (Parameters.Trim() != string.Empty)
        {
            Parameters = Parameters + "~";
        }
        // Example: Parameters "BranchId@BigInt@0=1" with code "BB" become
        // "BranchId@BigInt@0=1~AccountType@NVarchar@100=B"; an empty AccountType sends an empty
        // string value.
        Parameters = Parameters + "AccountType@NVarchar@100=" + AccountType + "";

        try
        {
            // strtext is the placeholder text, so "Ledger" adds "Select Ledger" with value "0" at
            // index 0.
            FillDropDown("AccountMaster_Populate", Parameters, Ddl, strtext);
        }
        catch
        {
            throw;
        }
    }

    /// <summary>
    /// Binds the whole result with no paging; PageSize is not used. An empty result is bound too,
    /// so the list is cleared.
    /// </summary>
    public void FillDataListLoad(string strStoredProc, string Parameters, DataList Dl, int PageSize)
    {
        //--Fill Data Set
        SqlDataAdapter da;
        DataSet ds = new DataSet();

        SqlParameter[] sqlParams;


        SqlConnection objConn = CreateSQLConnection();
        SqlComm = new SqlCommand(strStoredProc, objConn);
        SqlComm.CommandType = CommandType.StoredProcedure;
        try
        {
            objConn.Open();

            da = new SqlDataAdapter(strStoredProc, objConn);

            da.SelectCommand.CommandType = CommandType.StoredProcedure;
            da.SelectCommand.CommandTimeout = 0;
            if (Parameters != "")
            {
                sqlParams = GetSqlParameter(Parameters);
                foreach (SqlParameter Parameter in sqlParams)
                {
                    da.SelectCommand.Parameters.Add(Parameter);
                }
            }
            ds = new DataSet();
            da.Fill(ds);
            if (ds != null)
            {
                // Both branches bind, so an empty result clears the list; only a non-empty result
                // also sets the width to 100%.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    Dl.Width=Unit.Percentage(100);
                    // A DataSet bound with no DataMember gives the DataList its first table.
                    Dl.DataSource = ds;
                    Dl.DataBind();
                }
                else
                {
                    Dl.DataSource = ds;
                    Dl.DataBind();
                }
            }
        }
        catch
        {
            throw;
        }
        finally
        {
            ds.Dispose();
            SqlComm.Dispose();
            objConn.Close();
            objConn.Dispose();
        }

    }

    /// <summary>
    /// Picks the page from the row count. Up to 8 rows always show page 0 and turn off the expand
    /// button. Up to 16 rows use index CurrentPage-2 when CurrentPage is above 1. Up to 24 rows cap
    /// the page at index 1 once CurrentPage is above 2. Larger results use CurrentPage as it
    /// stands.
    /// </summary>
    public void FillDataListLoad(string strStoredProc, string Parameters, DataList Dl, int PageSize, int CurrentPage, string sortExpression, PagedDataSource objPds, ImageButton btnExpand)
    {
        //--Fill Data Set
        SqlDataAdapter da;
        DataSet ds = new DataSet();

        SqlParameter[] sqlParams;


        SqlConnection objConn = CreateSQLConnection();
        SqlComm = new SqlCommand(strStoredProc, objConn);
        SqlComm.CommandType = CommandType.StoredProcedure;
                
        try
        {
            objConn.Open();

            da = new SqlDataAdapter(strStoredProc, objConn);

            da.SelectCommand.CommandType = CommandType.StoredProcedure;
            da.SelectCommand.CommandTimeout = 0;
            if (Parameters != "")
            {
                sqlParams = GetSqlParameter(Parameters);
                foreach (SqlParameter Parameter in sqlParams)
                {
                    da.SelectCommand.Parameters.Add(Parameter);
                }
            }
            ds = new DataSet();
            da.Fill(ds);
            
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    if (sortExpression != "")
                        ds.Tables[0].DefaultView.Sort = sortExpression;

                    objPds.DataSource = ds.Tables[0].DefaultView;
                    objPds.AllowPaging = true;
                    objPds.PageSize = PageSize;
                    // Enabled first and turned off only for results of eight rows or fewer.
                    btnExpand.Enabled = true;

                    if (ds.Tables[0].Rows.Count <= 8)
                    {
                        objPds.CurrentPageIndex = 0;
                        btnExpand.Enabled = false;
                    }
                    else if (ds.Tables[0].Rows.Count <= 16)
                    {
                            // Worked example: 12 rows use index 1 for CurrentPage 3 and also for
                            // CurrentPage 1; 20 rows with CurrentPage 5 use index 1; 30 rows with
                            // CurrentPage 5 use index 5.
                            if (CurrentPage <= 1)
                            {
                                objPds.CurrentPageIndex = CurrentPage;
                            }
                            else
                            {
                                objPds.CurrentPageIndex = CurrentPage - 2;
                            }

                    }
                    else if (ds.Tables[0].Rows.Count <= 24)
                    {
                            if (CurrentPage <= 2)
                            {
                                objPds.CurrentPageIndex = CurrentPage;
                            }
                            else
                            {
                                objPds.CurrentPageIndex = 1;
                            }
                    }
                    else
                    {
                        objPds.CurrentPageIndex = CurrentPage;
                    }
                    Dl.Width = Unit.Percentage(100);
                    Dl.DataSource = objPds;
                    Dl.DataBind();
                }
                else
                {
                    // An empty result binds the empty DataSet, clearing the list, and leaves
                    // objPds and btnExpand as they were.
                    Dl.DataSource = ds;
                    Dl.DataBind();
                }
            }
        }
        catch
        {
            throw;
        }
        finally
        {
            ds.Dispose();
            SqlComm.Dispose();
            objConn.Close();
            objConn.Dispose();
        }

    }

    /// <summary>
    /// Same as the Prev/Next FillDataList, adding First/Last buttons and a bottom set of buttons. A
    /// Prev button given without its matching First button throws when its class is set.
    /// </summary>
    public void FillDataList(string strStoredProc, string Parameters, DataList Dl, int PageSize, int CurrentPage, string sortExpression, Button cmdPrev, Button cmdNext,Button cmdFirst,Button cmdLast,Button cmdPrevBottom,Button cmdNextBottom,Button cmdFirstBottom,Button cmdLastBottom)
    {
        //--Fill Data Set
        SqlDataAdapter da;
        PagedDataSource pgitems = new PagedDataSource();
        DataSet ds = new DataSet();

        SqlParameter[] sqlParams;


        SqlConnection objConn = CreateSQLConnection();
        SqlComm = new SqlCommand(strStoredProc, objConn);
        SqlComm.CommandType = CommandType.StoredProcedure;
        try
        {
            objConn.Open();

            da = new SqlDataAdapter(strStoredProc, objConn);

            da.SelectCommand.CommandType = CommandType.StoredProcedure;
            da.SelectCommand.CommandTimeout = 0;
            if (Parameters != "")
            {
                sqlParams = GetSqlParameter(Parameters);
                foreach (SqlParameter Parameter in sqlParams)
                {
                    da.SelectCommand.Parameters.Add(Parameter);
                }
            }
            ds = new DataSet();
            da.Fill(ds);

            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    if (sortExpression != "")
                        ds.Tables[0].DefaultView.Sort = sortExpression;

                    pgitems.DataSource = ds.Tables[0].DefaultView;
                    pgitems.AllowPaging = true;
                    pgitems.PageSize = PageSize;
                    pgitems.CurrentPageIndex = CurrentPage;
                    if (cmdPrev != null)
                    {
                        if (pgitems.IsFirstPage)
                        {
                            // The classes are set in pairs: Prev with First on the top bar, and
                            // the same on the bottom bar, so a given Prev needs its First.
                            cmdPrev.CssClass = "btd";
                            cmdFirst.CssClass = "btd";
                        }
                        else
                        {
                            cmdPrev.CssClass = "bte";
                            cmdFirst.CssClass = "bte";
                        }
                    }
                    if (cmdPrevBottom != null)
                    {
                        if (pgitems.IsFirstPage)
                        {
                            cmdPrevBottom.CssClass = "btd";
                            cmdFirstBottom.CssClass = "btd";
                        }
                        else
                        {
                            cmdPrevBottom.CssClass = "bte";
                            cmdFirstBottom.CssClass = "bte";
                        }
                    }
                    if (cmdNext != null)
                    {
                        if (pgitems.IsLastPage)
                        {
                            cmdNext.CssClass = "btd";
                            cmdLast.CssClass = "btd";
                        }
                        else
                        {
                            cmdNext.CssClass = "bte";
                            cmdLast.CssClass = "bte";
                        }
                    }
                    if (cmdNextBottom != null)
                    {
                        if (pgitems.IsLastPage)
                        {
                            cmdNextBottom.CssClass = "btd";
                            cmdLastBottom.CssClass = "btd";
                        }
                        else
                        {
                            cmdNextBottom.CssClass = "bte";
                            cmdLastBottom.CssClass = "bte";
                        }
                    }
                    // Enabled is set per pair only when both buttons of the pair are given; a lone
                    // button keeps its Enabled value and gets only its class.
                    if (cmdPrev != null && cmdNext != null)
                    {
                        cmdPrev.Enabled = !pgitems.IsFirstPage;
                        cmdNext.Enabled = !pgitems.IsLastPage;
                    }
                    if (cmdPrevBottom != null && cmdNextBottom != null)
                    {
                        cmdPrevBottom.Enabled = !pgitems.IsFirstPage;
                        cmdNextBottom.Enabled = !pgitems.IsLastPage;
                    }
                    if (cmdFirst != null && cmdLast != null)
                    {
                        cmdFirst.Enabled = !pgitems.IsFirstPage;
                        cmdLast.Enabled = !pgitems.IsLastPage;
                    }
                    if (cmdFirstBottom != null && cmdLastBottom != null)
                    {
                        cmdFirstBottom.Enabled = !pgitems.IsFirstPage;
                        cmdLastBottom.Enabled = !pgitems.IsLastPage;
                    }
                    Dl.DataSource = pgitems;
                    Dl.DataBind();
                }
            }
        }
        catch
        {
            throw;
        }
        finally
        {
            ds.Dispose();
            SqlComm.Dispose();
            objConn.Close();
            objConn.Dispose();
        }

    }

    /// <summary>
    /// Merges every result set into the first table before paging. Item width follows the number of
    /// items on the page: 50% for 1 or 2, 33% for 3, and 25% otherwise.
    /// </summary>
    public void FillDataListLoad(string strStoredProc, string Parameters, DataList Dl, int PageSize, int CurrentPage, string sortExpression, ImageButton cmdPrev, ImageButton cmdNext, ImageButton cmdFirst, ImageButton cmdLast, ImageButton cmdPrevBottom, ImageButton cmdNextBottom, ImageButton cmdFirstBottom, ImageButton cmdLastBottom, PagedDataSource objPds, Panel pnlPaging, Panel pnlPagingBottom)
    {
        //--Fill Data Set
        SqlDataAdapter da;
        DataSet ds = new DataSet();

        SqlParameter[] sqlParams;


        SqlConnection objConn = CreateSQLConnection();
        SqlComm = new SqlCommand(strStoredProc, objConn);
        SqlComm.CommandType = CommandType.StoredProcedure;
        try
        {
            objConn.Open();

            da = new SqlDataAdapter(strStoredProc, objConn);

            da.SelectCommand.CommandType = CommandType.StoredProcedure;
            da.SelectCommand.CommandTimeout = 0;
            if (Parameters != "")
            {
                sqlParams = GetSqlParameter(Parameters);
                foreach (SqlParameter Parameter in sqlParams)
                {
                    da.SelectCommand.Parameters.Add(Parameter);
                }
            }
            ds = new DataSet();
            da.Fill(ds);

            //Merge all result sets into the first table
            for (int iTable = 0; iTable < ds.Tables.Count - 1; iTable++)
            {
                ds.Tables[0].Merge(ds.Tables[iTable + 1]);
            }

            // A DataSet with no tables makes Tables[0] throw, which the catch below turns into an
            // empty bind.
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                // The paging panels are shown only when there are more rows than one page holds;
                // for example, 30 rows with a PageSize of 12 show them.
                bool blnMorePages = PageSize < ds.Tables[0].Rows.Count;
                pnlPaging.Visible = blnMorePages;
                pnlPagingBottom.Visible = blnMorePages;

                if (sortExpression != "")
                    ds.Tables[0].DefaultView.Sort = sortExpression;

                objPds.DataSource = ds.Tables[0].DefaultView;
                objPds.AllowPaging = true;
                objPds.PageSize = PageSize;
                objPds.CurrentPageIndex = CurrentPage;

                // Both classes are worked out once and shared by the top and bottom buttons.
                // Example: page 0 of 3 gives "btd" to Prev and First and "bte" to Next and Last.
                string strFirstClass = objPds.IsFirstPage ? "btd" : "bte";
                string strLastClass = objPds.IsLastPage ? "btd" : "bte";
                if (cmdPrev != null)
                {
                    cmdPrev.CssClass = strFirstClass;
                    cmdFirst.CssClass = strFirstClass;
                }
                if (cmdPrevBottom != null)
                {
                    cmdPrevBottom.CssClass = strFirstClass;
                    cmdFirstBottom.CssClass = strFirstClass;
                }
                if (cmdNext != null)
                {
                    cmdNext.CssClass = strLastClass;
                    cmdLast.CssClass = strLastClass;
                }
                if (cmdNextBottom != null)
                {
                    cmdNextBottom.CssClass = strLastClass;
                    cmdLastBottom.CssClass = strLastClass;
                }
                if (cmdPrev != null && cmdNext != null)
                {
                    cmdPrev.Enabled = !objPds.IsFirstPage;
                    cmdNext.Enabled = !objPds.IsLastPage;
                }
                if (cmdPrevBottom != null && cmdNextBottom != null)
                {
                    cmdPrevBottom.Enabled = !objPds.IsFirstPage;
                    cmdNextBottom.Enabled = !objPds.IsLastPage;
                }
                if (cmdFirst != null && cmdLast != null)
                {
                    cmdFirst.Enabled = !objPds.IsFirstPage;
                    cmdLast.Enabled = !objPds.IsLastPage;
                }
                if (cmdFirstBottom != null && cmdLastBottom != null)
                {
                    cmdFirstBottom.Enabled = !objPds.IsFirstPage;
                    cmdLastBottom.Enabled = !objPds.IsLastPage;
                }

                Dl.Width = Unit.Percentage(100);
                // objPds.Count is the number of rows on the current page. Example: 30 rows,
                // PageSize 12 and CurrentPage 2 leave 6 rows on the page, so each item is 25%
                // wide.
                if (objPds.Count == 1 || objPds.Count == 2)
                {
                    Dl.ItemStyle.Width = Unit.Percentage(50);
                }
                else if (objPds.Count == 3)
                {
                    Dl.ItemStyle.Width = Unit.Percentage(33);
                }
                else
                {
                    Dl.ItemStyle.Width = Unit.Percentage(25);
                }
                Dl.DataSource = objPds;
                Dl.DataBind();
            }
            else
            {
                pnlPaging.Visible = false;
                pnlPagingBottom.Visible = false;
            }
        }
        catch
        {
            // Errors are swallowed and the list is bound empty instead of the exception being
            // thrown.
            Dl.DataSource = null;
            // The paging panels keep whatever visibility they had before the failure.
            Dl.DataBind();
        }
        finally
        {
            ds.Dispose();
            SqlComm.Dispose();
            objConn.Close();
            objConn.Dispose();
        }

    }

}
