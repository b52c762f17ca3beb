/*
 * Gives the web pages their SQL Server access. Reads open and dispose connections of their own.
 * Writes go through Run, which picks the instance's open transaction or a new connection. For
 * procedures fed by a page, ProcedureParameters reads the declared parameters from
 * INFORMATION_SCHEMA and PageParameters fills each input from a DataRow, Session, the query string
 * or a page control. ToParameterValue coerces each value to its SQL type, and ExecuteSP reads the
 * message and id outputs back. Writes between DataBeginTran and DataCommitTran or DataRollback on
 * one instance share that transaction, so callers pass that instance as dl to ExecuteUpdateData.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

/// <summary>
/// Data layer of the program. Reads run on connections of their own; writes join the transaction
/// of this instance when one is open (DataBeginTran), else open and close their own connection.
/// Procedures called by name alone take their parameters from the page: @hdnX/@txtX/@cmbX... from
/// the control with ID X, @sssX from Session, @qsrX from the query string, @PageMode from the
/// page mode; @ReturnMessage and @ReturnId (or @ReturnCode) come back as outputs.
/// </summary>
public class iERP_DataLayer
{
    /// <summary>
    /// These two are set together by DataBeginTran and cleared together by EndTran; every write
    /// tests Transaction for null to choose between the shared connection and a fresh one.
    /// </summary>
    private SqlConnection TranConnection;
    private SqlTransaction Transaction;

    /// <summary>
    /// Callers open the returned connection themselves, or leave that to SqlDataAdapter.Fill.
    /// </summary>
    private static SqlConnection NewConnection()
    {
        return new PopulateObject().CreateSQLConnection();
    }

    #region Transactions
    /// <summary>
    /// Must be paired with DataCommitTran or DataRollback, because only EndTran disposes the
    /// connection opened here.
    /// </summary>
    public void DataBeginTran()
    {
        TranConnection = NewConnection();
        TranConnection.Open();
        Transaction = TranConnection.BeginTransaction();
    }

    public void DataCommitTran()
    {
        // Without an open transaction this does nothing, so a commit after writes that ran on
        // their own connections is harmless.
        if (Transaction == null) return;
        Transaction.Commit();
        EndTran();
    }

    public void DataRollback()
    {
        if (Transaction == null) return;
        // The finally makes EndTran run even when Rollback throws, so the connection is disposed
        // and later writes use their own connections; the exception still reaches the caller.
        try { Transaction.Rollback(); }
        finally { EndTran(); }
    }

    private void EndTran()
    {
        Transaction = null;
        TranConnection.Dispose();
        TranConnection = null;
    }

    /// <summary>Runs the command on the open transaction, or on a connection of its own.</summary>
    private T Run<T>(string text, CommandType type, SqlParameter[] parameters, Func<SqlCommand, T> work)
    {
        // Inside a transaction the command borrows TranConnection, which is already open and must
        // outlive this call; otherwise a fresh connection is opened here and disposed in the outer
        // finally.
        SqlConnection conn = Transaction != null ? TranConnection : NewConnection();
        try
        {
            if (Transaction == null) conn.Open();
            using (SqlCommand cmd = new SqlCommand(text, conn, Transaction))
            {
                cmd.CommandType = type;
                // A CommandTimeout of 0 lets the command wait without limit.
                cmd.CommandTimeout = 0;
                if (parameters != null) cmd.Parameters.AddRange(parameters);
                // Clearing detaches the SqlParameter objects from this command, because ADO.NET
                // lets a parameter belong to only one collection at a time; output values stay
                // readable afterwards, which ExecuteSP relies on.
                try { return work(cmd); }
                finally { cmd.Parameters.Clear(); }
            }
        }
        finally
        {
            if (Transaction == null) conn.Dispose();
        }
    }
    #endregion

    #region Reads
    /// <summary>
    /// Any exception from creating or opening the connection gives false; the connection is
    /// disposed as soon as it opens.
    /// </summary>
    public bool Check_SQLConnection()
    {
        try
        {
            using (SqlConnection conn = NewConnection())
            {
                conn.Open();
            }
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>An open reader on a connection of its own, closed with the reader.</summary>
    public SqlDataReader GetDataReader(string sql)
    {
        return GetDataReader(sql, null);
    }

    /// <summary>The same for SQL text, or for a procedure when it has parameters.</summary>
    public SqlDataReader GetDataReader(string sqlOrProc, SqlParameter[] parameters)
    {
        // On success the connection is not disposed here; CommandBehavior.CloseConnection closes
        // it when the caller closes the reader, so the caller must close the reader. On failure
        // the catch disposes it and rethrows.
        SqlConnection conn = NewConnection();
        try
        {
            conn.Open();
            SqlCommand cmd = new SqlCommand(sqlOrProc, conn);
            cmd.CommandTimeout = 0;
            // Any non-null array, even an empty one, makes the command a stored procedure; null
            // leaves it as SQL text.
            if (parameters != null)
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(parameters);
            }
            return cmd.ExecuteReader(CommandBehavior.CloseConnection);
        }
        catch
        {
            conn.Dispose();
            throw;
        }
    }

    private DataSet Fill(string text, CommandType type, SqlParameter[] parameters, SqlConnection conn)
    {
        DataSet ds = new DataSet();
        // The using disposes whatever connection it is given, the caller's too in the
        // three-argument overload; Fill opens a closed connection itself and closes it again.
        using (conn)
        using (SqlCommand cmd = new SqlCommand(text, conn))
        {
            cmd.CommandType = type;
            cmd.CommandTimeout = 0;
            if (parameters != null) cmd.Parameters.AddRange(parameters);
            new SqlDataAdapter(cmd).Fill(ds);
            cmd.Parameters.Clear();
        }
        return ds;
    }

    /// <summary>A procedure name, or SQL text when the string holds white space.</summary>
    public DataSet GetDataSet(string procOrSql)
    {
        // Only a space character after the first character of the trimmed string counts: "SELECT *
        // FROM Item" has one at index 6 and runs as text, "usp_GetItems" runs as a procedure, and
        // SQL split only by tabs or newlines would also be taken as a procedure name.
        CommandType type = procOrSql.Trim().IndexOf(' ') > 0 ? CommandType.Text : CommandType.StoredProcedure;
        return Fill(procOrSql, type, null, NewConnection());
    }

    public DataSet GetDataSet(string proc, SqlParameter[] parameters)
    {
        return Fill(proc, CommandType.StoredProcedure, parameters, NewConnection());
    }

    /// <summary>Fills from the caller's closed connection, which is closed and disposed after.</summary>
    public DataSet GetDataSet(string proc, SqlParameter[] parameters, SqlConnection conn)
    {
        return Fill(proc, CommandType.StoredProcedure, parameters, conn);
    }

    public DataSet GetDataSetSql(string sql)
    {
        return Fill(sql, CommandType.Text, null, NewConnection());
    }

    public DataTable GetDataTableSql(string sql)
    {
        // Throws when the SQL returns no result set, since Tables[0] then does not exist.
        return GetDataSetSql(sql).Tables[0];
    }
    #endregion

    #region Writes
    /// <summary>
    /// Runs through Run, so the statement joins an open transaction; ExecuteSql and
    /// ExecuteSqlNonQuery only forward here.
    /// </summary>
    public void ExcuteNonSQL(string sql)
    {
        Run(sql, CommandType.Text, null, cmd => cmd.ExecuteNonQuery());
    }

    public void ExecuteSql(string sql)
    {
        ExcuteNonSQL(sql);
    }

    public void ExecuteSqlNonQuery(string sql)
    {
        ExcuteNonSQL(sql);
    }

    /// <summary>
    /// Runs through Run as well, so it joins an open transaction.
    /// </summary>
    public void ExecuteNonQuery(string proc, SqlParameter[] parameters)
    {
        Run(proc, CommandType.StoredProcedure, parameters, cmd => cmd.ExecuteNonQuery());
    }

    /// <summary>Runs the procedure; the message is @ReturnMessage, the id @ReturnId or @ReturnCode.</summary>
    public void ExecuteSP(string proc, SqlParameter[] parameters, ref string returnMessage, ref long returnId)
    {
        ExecuteNonQuery(proc, parameters);
        // The message comes from the parameter named @ReturnMessage, matched ignoring case, or
        // else from the second-to-last parameter. The id comes from @ReturnId, else @ReturnCode,
        // else the last parameter. For [@Name, @ReturnMessage, @ReturnId] where the procedure sets
        // @ReturnId to 57, returnId is 57. A non-numeric or empty value gives 0, and an empty
        // array gives "" and 0.
        returnMessage = OutputValue(parameters, "@ReturnMessage", parameters.Length - 2);
        returnId = ToLong(OutputValue(parameters, "@ReturnId", -1, "@ReturnCode", parameters.Length - 1));
    }

    public void ExecuteSP(string proc, SqlParameter[] parameters, ref string returnMessage, ref int returnCode)
    {
        long code = 0;
        ExecuteSP(proc, parameters, ref returnMessage, ref code);
        // The cast keeps only the low 32 bits of an id outside the int range, as C# casts are
        // unchecked by default.
        returnCode = (int)code;
    }

    /// <summary>Runs the procedure and returns the values of parameters firstOut to lastOut, both included.</summary>
    public string[] ExecuteSPWithOutPut(string proc, int firstOut, int lastOut, SqlParameter[] parameters)
    {
        ExecuteNonQuery(proc, parameters);
        // Gives lastOut - firstOut + 1 values. With firstOut 3, lastOut 4 and four parameters,
        // values[0] is parameter 3 and values[1] is "" because index 4 is past the end. lastOut
        // below firstOut - 1 gives a negative length, and the array creation throws
        // OverflowException.
        string[] values = new string[lastOut - firstOut + 1];
        for (int i = 0; i < values.Length; i++)
        {
            values[i] = firstOut + i < parameters.Length ? Convert.ToString(parameters[firstOut + i].Value) : "";
        }
        return values;
    }

    /// <summary>Writes a dump of the live database into path, as DatabaseName.bak.</summary>
    public void DatabaseBackup(string path, ref string dbLocation)
    {
        string database = ConfigurationManager.AppSettings["DatabaseName"];
        dbLocation = Path.Combine(path, database + ".bak");
        // File.Exists and File.Delete run on the web server, while BACKUP writes the file on the
        // SQL Server machine. The two refer to the same file only when the path means the same
        // place on both; WITH INIT overwrites existing backup sets in any case.
        if (File.Exists(dbLocation)) File.Delete(dbLocation);
        using (SqlConnection conn = NewConnection())
        using (SqlCommand cmd = new SqlCommand("BACKUP DATABASE [" + database + "] TO DISK=@File WITH INIT", conn))
        {
            cmd.CommandTimeout = 0;
            cmd.Parameters.AddWithValue("@File", dbLocation);
            conn.Open();
            cmd.ExecuteNonQuery();
        }
    }
    #endregion

    #region Parameters from the procedure
    /// <summary>The procedure's declared parameters, read from INFORMATION_SCHEMA.PARAMETERS.</summary>
    private static SqlParameter[] ProcedureParameters(string proc)
    {
        // SPECIFIC_NAME holds the bare procedure name, so a schema-qualified name such as
        // "dbo.usp_X" matches no rows and yields an empty array. ORDINAL_POSITION > 0 drops the
        // row for a function's return value, and ordering by position keeps declaration order,
        // which GetSQLParameterFromProcedure relies on.
        DataTable dt;
        using (SqlConnection conn = NewConnection())
        using (SqlCommand cmd = new SqlCommand("SELECT PARAMETER_NAME, PARAMETER_MODE, DATA_TYPE, CHARACTER_MAXIMUM_LENGTH, NUMERIC_PRECISION, NUMERIC_SCALE FROM INFORMATION_SCHEMA.PARAMETERS WHERE SPECIFIC_NAME = @Proc AND (SPECIFIC_CATALOG = @Db OR SPECIFIC_SCHEMA = @Db) AND ORDINAL_POSITION > 0 ORDER BY ORDINAL_POSITION", conn))
        {
            cmd.Parameters.AddWithValue("@Proc", proc);
            cmd.Parameters.AddWithValue("@Db", conn.Database);
            dt = new DataTable();
            new SqlDataAdapter(cmd).Fill(dt);
        }
        SqlParameter[] parameters = new SqlParameter[dt.Rows.Count];
        for (int i = 0; i < parameters.Length; i++)
        {
            DataRow row = dt.Rows[i];
            string name = row["PARAMETER_NAME"].ToString();
            SqlParameter p = new SqlParameter(name.StartsWith("@") ? name : "@" + name, SqlType(row["DATA_TYPE"].ToString()));
            // nvarchar(50) gives Size 50. Lengths above 8000 become -1, and the -1 that
            // INFORMATION_SCHEMA reports for (max) types passes through unchanged, so both mean
            // unlimited size. Types with no length keep the default size.
            long size = row["CHARACTER_MAXIMUM_LENGTH"] == DBNull.Value ? 0 : Convert.ToInt64(row["CHARACTER_MAXIMUM_LENGTH"]);
            if (size != 0) p.Size = size > 8000 ? -1 : (int)size;
            if (row["NUMERIC_PRECISION"] != DBNull.Value) p.Precision = Convert.ToByte(row["NUMERIC_PRECISION"]);
            if (row["NUMERIC_SCALE"] != DBNull.Value) p.Scale = Convert.ToByte(row["NUMERIC_SCALE"]);
            // PARAMETER_MODE is IN, OUT or INOUT, so INOUT parameters also become output-only and
            // get no page value. Outputs still of size 0, numeric ones included, get 4000 so
            // variable-length results are not cut to nothing.
            if (row["PARAMETER_MODE"].ToString() != "IN")
            {
                p.Direction = ParameterDirection.Output;
                if (p.Size == 0) p.Size = 4000;
            }
            parameters[i] = p;
        }
        return parameters;
    }

    /// <summary>
    /// Matches DATA_TYPE ignoring case; any name not listed, such as char, varchar, text or
    /// uniqueidentifier, falls to VarChar, and date and datetime2 become DateTime.
    /// </summary>
    private static SqlDbType SqlType(string dataType)
    {
        switch (dataType.ToLower())
        {
            case "bigint": return SqlDbType.BigInt;
            case "int": return SqlDbType.Int;
            case "smallint": return SqlDbType.SmallInt;
            case "tinyint": return SqlDbType.TinyInt;
            case "bit": return SqlDbType.Bit;
            case "decimal":
            case "numeric": return SqlDbType.Decimal;
            case "float":
            case "double": return SqlDbType.Float;
            case "real": return SqlDbType.Real;
            case "date":
            case "datetime":
            case "datetime2":
            case "timestamp": return SqlDbType.DateTime;
            case "binary":
            case "varbinary":
            case "blob":
            case "longblob": return SqlDbType.VarBinary;
            case "nchar":
            case "nvarchar":
            case "ntext": return SqlDbType.NVarChar;
            default: return SqlDbType.VarChar;
        }
    }

    /// <summary>Converts a page value to the parameter's type: empty is 0 for numbers, NULL for dates.</summary>
    private static object ToParameterValue(SqlParameter p, object value)
    {
        // A missing value becomes DBNull whatever the parameter type.
        if (value == null || value == DBNull.Value) return DBNull.Value;
        string text = value.ToString();
        // A value that is only the HTML non-breaking-space entity counts as empty.
        if (text == "&nbsp;") text = "";
        switch (p.SqlDbType)
        {
            case SqlDbType.BigInt:
            case SqlDbType.Int:
            case SqlDbType.SmallInt:
            case SqlDbType.TinyInt:
            case SqlDbType.Bit:
            case SqlDbType.Decimal:
            case SqlDbType.Float:
            case SqlDbType.Real:
                // A bool, as from a CheckBox, becomes 1 or 0. Empty numeric text becomes "0".
                // Other text is passed on as a string, so text that is not a number fails only
                // when the command runs.
                if (value is bool) return (bool)value ? 1 : 0;
                return text.Trim() == "" ? "0" : text;
            case SqlDbType.DateTime:
                // Empty text becomes NULL. Other text is parsed with the current culture, so
                // unparsable text throws FormatException while the parameters are built.
                return text.Trim() == "" ? (object)DBNull.Value : Convert.ToDateTime(text);
            default:
                // Every other type gets the text, so a bool reaches a text parameter as "True" or
                // "False".
                return text;
        }
    }

    /// <summary>The value a parameter named after a control takes from that control.</summary>
    private static object ControlValue(Control control)
    {
        // The first matching type wins. HiddenField, TextBox, Label, CheckBox, list and HTML input
        // controls are read directly, and ITextControl catches other text controls. A control that
        // is not found or not matched gives null, which becomes DBNull.
        if (control is HiddenField) return ((HiddenField)control).Value;
        if (control is TextBox) return ((TextBox)control).Text;
        if (control is Label) return ((Label)control).Text;
        if (control is CheckBox) return ((CheckBox)control).Checked;
        if (control is ListControl) return ((ListControl)control).SelectedValue;
        if (control is System.Web.UI.HtmlControls.HtmlInputControl) return ((System.Web.UI.HtmlControls.HtmlInputControl)control).Value;
        if (control is ITextControl) return ((ITextControl)control).Text;
        return null;
    }

    /// <summary>The value for @sssX, @qsrX, @PageMode or a control's ID, found on the page.</summary>
    private static object PageValue(string name, Control page, string pageMode)
    {
        // Needs a live request, since it reads HttpContext.Current. @sssUserId reads
        // Session["UserId"] and @qsrId reads QueryString["Id"], with the prefixes matched
        // case-sensitively. Any other name looks up a control whose ID is the whole name, so
        // @txtQty reads control "txtQty".
        HttpContext context = HttpContext.Current;
        if (name.StartsWith("sss")) return context.Session[name.Substring(3)];
        if (name.StartsWith("qsr")) return context.Request.QueryString[name.Substring(3)];
        if (name == "PageMode") return pageMode;
        return ControlValue(new GeneralFunction().FindAllControl(page, name));
    }

    /// <summary>
    /// Only input parameters get values; outputs keep Value null. A row column named like the
    /// parameter wins over the page, even when it holds DBNull. With decode, string values have ^
    /// and | turned into apostrophes and ~ into commas: "O^Brien~Jr" becomes "O'Brien,Jr".
    /// </summary>
    private static SqlParameter[] PageParameters(string proc, Control page, string pageMode, bool decode, DataRow row)
    {
        SqlParameter[] parameters = ProcedureParameters(proc);
        foreach (SqlParameter p in parameters)
        {
            if (p.Direction != ParameterDirection.Input) continue;
            string name = p.ParameterName.Substring(1);
            object value = row != null && row.Table.Columns.Contains(name) ? row[name] : PageValue(name, page, pageMode);
            if (decode && value is string) value = ((string)value).Replace("^", "'").Replace("|", "'").Replace("~", ",");
            p.Value = ToParameterValue(p, value);
        }
        return parameters;
    }

    /// <summary>
    /// The first parameter whose name matches wins. If none matches, the search tries otherName
    /// with its own fallback position, then falls back to the position given, and a position
    /// outside the array gives "".
    /// </summary>
    private static string OutputValue(SqlParameter[] parameters, string name, int fallback, string otherName = null, int otherFallback = -1)
    {
        foreach (SqlParameter p in parameters)
        {
            if (string.Equals(p.ParameterName, name, StringComparison.OrdinalIgnoreCase)) return Convert.ToString(p.Value);
        }
        if (otherName != null) return OutputValue(parameters, otherName, otherFallback);
        return fallback >= 0 && fallback < parameters.Length ? Convert.ToString(parameters[fallback].Value) : "";
    }

    private static long ToLong(string value)
    {
        long result;
        // Empty or unparsable text gives 0, which the page-fed methods treat as failure.
        return long.TryParse(value, out result) ? result : 0;
    }

    /// <summary>The procedure's parameters with the given values by position; outputs get none.</summary>
    public SqlParameter[] GetSQLParameterFromProcedure(string proc, string[] values)
    {
        // values[i] goes to the i-th declared parameter. An output parameter at that position uses
        // up its slot rather than shifting later values. Extra values are ignored, and parameters
        // beyond values.Length keep Value null.
        SqlParameter[] parameters = ProcedureParameters(proc);
        for (int i = 0; i < parameters.Length && i < values.Length; i++)
        {
            if (parameters[i].Direction == ParameterDirection.Input) parameters[i].Value = ToParameterValue(parameters[i], values[i]);
        }
        return parameters;
    }

    public SqlParameter[] GetSQLParameterFromProcedure(string proc, Page page)
    {
        // @PageMode gets empty text here, and no row or decoding is applied.
        return PageParameters(proc, page, "", false, null);
    }
    #endregion

    #region Procedures fed by the page
    /// <summary>Runs proc on dl (and its transaction) with the page's values; returns @ReturnId, 0 on error.</summary>
    public long ExecuteUpdateData(iERP_DataLayer dl, Control page, bool promptMessage, string proc, string pageMode, ref string returnMessage)
    {
        // The parameter metadata is read on a connection of its own, outside dl's transaction,
        // while the procedure runs on dl and so joins that transaction. Any exception, from
        // metadata, conversion or SQL, returns 0 with the message passed through ReplaceASC;
        // rolling back is left to the caller.
        GeneralFunction genFunction = new GeneralFunction();
        try
        {
            SqlParameter[] parameters = PageParameters(proc, page, pageMode, false, null);
            long returnId = 0;
            dl.ExecuteSP(proc, parameters, ref returnMessage, ref returnId);
            if (promptMessage && returnMessage != "") genFunction.AlertUser(returnMessage, page.Page);
            return returnId;
        }
        catch (Exception ex)
        {
            returnMessage = genFunction.ReplaceASC(ex.Message);
            if (promptMessage) genFunction.AlertUser(returnMessage, page.Page);
            return 0;
        }
    }

    public long ExecuteDeleteData(iERP_DataLayer dl, Control page, bool promptMessage, string proc)
    {
        string returnMessage = "";
        // @PageMode receives "D", and the procedure's message is dropped.
        return ExecuteUpdateData(dl, page, promptMessage, proc, "D", ref returnMessage);
    }

    /// <summary>Runs proc once for each row of ds.Tables[0]; a parameter takes the row's column of its name, else the page's value.</summary>
    public long ExecuteUpdateDataSet(iERP_DataLayer dl, Control page, bool promptMessage, string proc, string pageMode, long returnKeyId, DataSet ds)
    {
        GeneralFunction genFunction = new GeneralFunction();
        // With three rows where the second returns id 0, the third is not run; the first stays
        // executed on dl unless the caller rolls back. An empty table runs nothing and returns 0
        // with no alert, since the message stays "". An alert shows only on failure.
        long returnId = 0;
        string returnMessage = "";
        try
        {
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                SqlParameter[] parameters = PageParameters(proc, page, pageMode, false, row);
                dl.ExecuteSP(proc, parameters, ref returnMessage, ref returnId);
                if (returnId == 0) break;
            }
        }
        catch (Exception ex)
        {
            returnMessage = genFunction.ReplaceASC(ex.Message);
            returnId = 0;
        }
        if (promptMessage && returnId == 0 && returnMessage != "") genFunction.AlertUser(returnMessage, page.Page);
        return returnId;
    }

    /// <summary>Runs a report procedure with the page's values, quotes sent as ^ or | and commas as ~.</summary>
    public DataSet ExecuteReportData(Page page, string proc)
    {
        // Runs through GetDataSet on a connection of its own, so it never joins an open
        // transaction; @PageMode gets empty text.
        return GetDataSet(proc, PageParameters(proc, page, "", true, null));
    }
    #endregion
}
