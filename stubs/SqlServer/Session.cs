// Stand-in for Microsoft SQL Server: a TDS server that hands each statement on to MariaDB.
// Session.cs: one client connection: PRELOGIN, LOGIN7, SQL batches, RPC, transaction requests, reset, attention,
// each request run on this session's own MariaDB connection (MySqlConnector).
using System.Diagnostics;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace SqlServerStub;

sealed class Session
{
    sealed class Param { public string Name; public byte Status; public TypeInfo Type; public object Value; }

    const byte DONE = 0xFD, DONEPROC = 0xFE, DONEINPROC = 0xFF;
    static readonly Regex BackupRe = new(@"^\s*BACKUP\s+DATABASE\s+(?:\[([^\]]+)\]|`([^`]+)`|(\w+))\s+TO\s+DISK\s*=\s*(?:N?'((?:[^']|'')*)'|(@\w+))(?:\s+WITH\s+[\w\s,=]*)?;?\s*$",
        RegexOptions.IgnoreCase | RegexOptions.Singleline);
    static readonly Regex ExecRe = new(@"^\s*EXEC(?:UTE)?\s+([\w\.\[\]`]+)(.*?)\s*;?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);

    readonly TcpClient client; readonly NetworkStream ns; readonly Wr w; readonly string mysqlBase;
    MySqlConnection db; string user = "", pass = "", loginDb = "";
    bool inTxn; bool? noBackslash; long txnId;

    public Session(TcpClient c, string mysql, ushort spid) { client = c; ns = c.GetStream(); w = new Wr(ns, spid); mysqlBase = mysql; }

    public void Run()
    {
        try
        {
            while (ReadMessage() is var (type, status, data))
            {
                if (type == 18) { PreLogin(); continue; }
                if (type == 16) { if (!Login(data)) break; continue; }
                // An attention packet is only answered with a DONE carrying the attention flag.
                // SQL Server stops the running request, but here each request runs to its end on
                // this thread before the next packet is read, so nothing is cancelled.
                if (type == 6) { w.Done(DONE, Wr.ATTN, 0, 0); w.Send(); continue; }
                try
                {
                    if ((status & 0x18) != 0) Reset((status & 0x08) != 0);
                    if (type == 1) Batch(data);
                    else if (type == 3) Rpc(data);
                    else if (type == 14) TransactionRequest(data);
                    else throw new NotSupportedException($"TDS packet type {type} is not supported by this SQL Server stand-in");
                }
                catch (Exception e) when (e is not IOException and not SocketException)
                {
                    if (e is not MySqlException) Console.Error.WriteLine(e);
                    // Errors keep MariaDB's own error numbers instead of SQL Server's, and they
                    // are all sent with severity 16. MariaDB numbers 0 and 1644, and any error not
                    // raised by MariaDB, are reported as 50000.
                    int number = e is MySqlException me && me.Number is not (0 or 1644) ? me.Number : 50000;
                    w.Error(number, 16, e.Message);
                    w.Done(type == 3 ? DONEPROC : DONE, Wr.ERROR, 0, 0);
                }
                w.Send();
            }
        }
        catch (Exception e) when (e is IOException or SocketException or ObjectDisposedException) { }
        catch (Exception e) { Console.Error.WriteLine(e); }
        finally { db?.Dispose(); client.Dispose(); }
    }

    (byte, byte, byte[])? ReadMessage()
    {
        var ms = new MemoryStream(); var h = new byte[8]; byte type = 0, status = 0;
        for (bool first = true; ; first = false)
        {
            try { ns.ReadExactly(h); } catch (EndOfStreamException) { return null; }
            if (first) { type = h[0]; status = h[1]; }
            var body = new byte[((h[2] << 8) | h[3]) - 8];
            try { ns.ReadExactly(body); } catch (EndOfStreamException) { return null; }
            ms.Write(body);
            if ((h[1] & 1) != 0) return (type, status, ms.ToArray());
        }
    }

    // ------------------------------------------------------------------ PRELOGIN and LOGIN7
    void PreLogin()
    {   // VERSION 15.0.2000, ENCRYPTION = ENCRYPT_NOT_SUP, INSTOPT = 0 (instance matches), MARS off
        // Because encryption is answered as not supported, no TLS is offered, unlike SQL Server,
        // and a client that requires encryption cannot connect.
        byte[] ids = { 0, 1, 2, 4 };
        byte[][] vals = { new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[] { 0 } };
        int off = ids.Length * 5 + 1;
        for (int i = 0; i < ids.Length; i++)
        {
            w.U8(ids[i]); w.U8((byte)(off >> 8)); w.U8((byte)off); w.U8(0); w.U8((byte)vals[i].Length);
            off += vals[i].Length;
        }
        w.U8(0xFF);
        foreach (var v in vals) w.Bytes(v);
        w.Send();
    }

    bool Login(byte[] d)
    {
        string Field(int at) => Encoding.Unicode.GetString(d, BitConverter.ToUInt16(d, at), BitConverter.ToUInt16(d, at + 2) * 2);
        int packetSize = BitConverter.ToInt32(d, 8);
        user = Field(40); loginDb = Field(68);
        int po = BitConverter.ToUInt16(d, 44), pn = BitConverter.ToUInt16(d, 46) * 2;
        var pb = new byte[pn];
        for (int i = 0; i < pn; i++) { int x = d[po + i] ^ 0xA5; pb[i] = (byte)((x << 4) | (x >> 4)); }
        pass = Encoding.Unicode.GetString(pb);
        try
        {
            var b = new MySqlConnectionStringBuilder(mysqlBase)
            {
                UserID = user, Password = pass, Database = loginDb, AllowUserVariables = true, GuidFormat = MySqlGuidFormat.None,
                ConvertZeroDateTime = true, DefaultCommandTimeout = 0, AllowLoadLocalInfile = false,
            };
            db = new MySqlConnection(b.ConnectionString);
            db.Open();
            Mode(true);
        }
        catch (MySqlException e)
        {
            w.Error(18456, 14, e.Message); w.Done(DONE, Wr.ERROR, 0, 0); w.Send();
            return false;
        }
        if (packetSize < 512 || packetSize > 32767) packetSize = 4096;
        w.EnvChange(1, loginDb, "master");
        w.EnvChangeBin(7, Tds.Collation, Array.Empty<byte>());
        w.LoginAck();
        w.EnvChange(4, packetSize.ToString(), "4096");
        w.Done(DONE, 0, 0, 0);
        w.Send();
        w.PacketSize = packetSize;
        return true;
    }

    /// <summary>The reset the connection pool asks for: roll back, back to the login database.</summary>
    void Reset(bool rollback)
    {
        // Only an open transaction and the current database are reset. SQL Server's connection
        // reset also clears other session state, such as temporary tables and SET options.
        if (rollback && inTxn) { Exec("ROLLBACK"); inTxn = false; }
        if (loginDb != "") Exec($"USE `{loginDb.Replace("`", "``")}`");
        w.EnvChangeBin(18, Array.Empty<byte>(), Array.Empty<byte>());
    }

    // ------------------------------------------------------------------ running statements
    /// <summary>sql_mode MSSQL; with NO_BACKSLASH_ESCAPES (a backslash in a literal is just a backslash, as in
    /// SQL Server) for text without parameters, without it when MySqlConnector binds parameters (it escapes backslashes).</summary>
    void Mode(bool literalBackslash)
    {
        if (noBackslash == literalBackslash) return;
        Exec(literalBackslash ? "SET sql_mode='MSSQL,NO_BACKSLASH_ESCAPES'" : "SET sql_mode='MSSQL'");
        noBackslash = literalBackslash;
    }

    MySqlCommand Cmd(string sql) => new(sql, db) { CommandTimeout = 0 };
    void Exec(string sql) { using var c = Cmd(sql); c.ExecuteNonQuery(); }

    /// <summary>Runs the command and writes all its result sets (COLMETADATA, ROWs, DONE) plus a row count.</summary>
    void Results(MySqlCommand cmd, byte doneToken)
    {
        using var r = cmd.ExecuteReader();
        do
        {
            if (r.FieldCount == 0) continue;
            var cols = r.GetColumnSchema().Select(c => (c.ColumnName, Map((MySqlDbColumn)c))).ToList();
            w.ColMetadata(cols);
            var vals = new object[cols.Count]; long n = 0;
            while (r.Read())
            {
                for (int i = 0; i < vals.Length; i++) vals[i] = r.IsDBNull(i) ? null : r.GetValue(i);
                w.Row(cols, vals); n++;
                w.SendIfFull();
            }
            w.Done(doneToken, Wr.MORE | Wr.COUNT, 0xC1, n);
        } while (r.NextResult());
        if (r.RecordsAffected >= 0) w.Done(doneToken, Wr.MORE | Wr.COUNT, 0xC5, r.RecordsAffected);
    }

    /// <summary>Result column type: what .NET should read for this MariaDB type.</summary>
    static TypeInfo Map(MySqlDbColumn c)
    {
        int size = c.ColumnSize ?? 0;
        switch (c.ProviderType)
        {
            case MySqlDbType.Bool: return TypeInfo.Of(Tds.BITN, 1);
            case MySqlDbType.Bit: return size == 1 ? TypeInfo.Of(Tds.BITN, 1) : TypeInfo.Of(Tds.INTN, 8);
            case MySqlDbType.Byte: case MySqlDbType.UByte: return TypeInfo.Of(Tds.INTN, 1);
            case MySqlDbType.Int16: return TypeInfo.Of(Tds.INTN, 2);
            case MySqlDbType.UInt16: case MySqlDbType.Int24: case MySqlDbType.UInt24: case MySqlDbType.Int32: case MySqlDbType.Year:
            case MySqlDbType.Null: return TypeInfo.Of(Tds.INTN, 4);
            case MySqlDbType.UInt32: case MySqlDbType.Int64: case MySqlDbType.UInt64: return TypeInfo.Of(Tds.INTN, 8);
            case MySqlDbType.Float: return TypeInfo.Of(Tds.FLTN, 4);
            case MySqlDbType.Double: return TypeInfo.Of(Tds.FLTN, 8);
            case MySqlDbType.Decimal: case MySqlDbType.NewDecimal:
                {   // keep value * 10^scale within .NET decimal range for wide MariaDB decimals
                    int p = c.NumericPrecision ?? 38, s = c.NumericScale ?? 0;
                    if (p > 28) { p = Math.Min(p, 38); s = Math.Min(s, 18); }
                    return TypeInfo.Of(Tds.DECN, 17, (byte)Math.Max(p, Math.Max(s, 1)), (byte)s);
                }
            case MySqlDbType.Date: case MySqlDbType.Newdate: case MySqlDbType.DateTime: case MySqlDbType.Timestamp:
                return TypeInfo.Of(Tds.DTN, 8);
            case MySqlDbType.Binary: case MySqlDbType.VarBinary:
                return TypeInfo.Of(Tds.VARBIN, size > 0 && size <= 8000 ? size : 0xFFFF);
            case MySqlDbType.TinyBlob: case MySqlDbType.Blob: case MySqlDbType.MediumBlob: case MySqlDbType.LongBlob: case MySqlDbType.Geometry:
                return TypeInfo.Of(Tds.VARBIN, 0xFFFF);
            case MySqlDbType.TinyText: case MySqlDbType.Text: case MySqlDbType.MediumText: case MySqlDbType.LongText: case MySqlDbType.JSON:
                return TypeInfo.Of(Tds.NVARCHAR, 0xFFFF);
            default: // char, varchar, enum, set, time, guid ...
                return TypeInfo.Of(Tds.NVARCHAR, size > 0 && size <= 4000 ? size * 2 : size == 0 ? 2 : 0xFFFF);
        }
    }

    /// <summary>One statement text (batch or sp_executesql): BACKUP, EXEC → CALL, ISNULL → IFNULL, then MariaDB.</summary>
    void Statement(string sql, List<MySqlParameter> ps, byte doneToken)
    {
        var m = BackupRe.Match(sql);
        if (m.Success) { Backup(m, ps); return; }
        m = ExecRe.Match(sql);
        // Apart from BACKUP, EXEC and two-argument ISNULL, the text goes to MariaDB unchanged
        // under sql_mode MSSQL, so other T-SQL syntax is not translated.
        sql = m.Success ? ExecToCall(m.Groups[1].Value, m.Groups[2].Value) : RewriteIsNull(sql);
        Mode(ps == null || ps.Count == 0);
        using var cmd = Cmd(sql);
        if (ps != null) cmd.Parameters.AddRange(ps.ToArray());
        Results(cmd, doneToken);
    }

    void Batch(byte[] data)
    {
        var r = new Rd(data); r.AllHeaders();
        Statement(r.Ucs2((data.Length - r.P) / 2), null, DONE);
        w.Done(DONE, 0, 0, 0);
    }

    // ------------------------------------------------------------------ rewrites
    static (string Db, string Name) SplitName(string name)
    {
        var parts = name.Split('.').Select(p => p.Trim().Trim('[', ']', '`', '"')).Where(p => p != "").ToList();
        for (int i = parts.Count - 2; i >= 0; i--) if (parts[i].Equals("dbo", StringComparison.OrdinalIgnoreCase)) parts.RemoveAt(i);
        return (parts.Count > 1 ? parts[^2] : null, parts[^1]);
    }
    static string QuoteName(string dbn, string name) => (dbn != null ? $"`{dbn.Replace("`", "``")}`." : "") + $"`{name.Replace("`", "``")}`";

    /// <summary>The procedure's declared parameters (name, mode) in order, from INFORMATION_SCHEMA.PARAMETERS.</summary>
    List<(string Name, string Mode)> ProcParams(string dbn, string proc)
    {
        using var c = Cmd("SELECT PARAMETER_NAME, PARAMETER_MODE FROM INFORMATION_SCHEMA.PARAMETERS WHERE SPECIFIC_SCHEMA = COALESCE(@db, DATABASE()) " +
                          "AND SPECIFIC_NAME = @n AND ROUTINE_TYPE = 'PROCEDURE' AND ORDINAL_POSITION > 0 ORDER BY ORDINAL_POSITION");
        c.Parameters.AddWithValue("@db", (object)dbn ?? DBNull.Value);
        c.Parameters.AddWithValue("@n", proc);
        var list = new List<(string, string)>();
        using var r = c.ExecuteReader();
        while (r.Read()) list.Add((r.GetString(0), r.GetString(1)));
        return list;
    }

    string ExecToCall(string name, string args)
    {
        var (dbn, proc) = SplitName(name);
        var list = SplitTopLevel(args, 0, out _).Select(a => a.Length > 1 && (a[0] is 'N' or 'n') && a[1] == '\'' ? a[1..] : a).ToList();
        if (list.Count == 1 && list[0] == "") list.Clear();
        // Arguments that are not supplied become NULL, whereas SQL Server uses the parameter's
        // declared default or reports that the parameter is missing.
        for (int n = ProcParams(dbn, proc).Count; list.Count < n;) list.Add("NULL");
        return $"CALL {QuoteName(dbn, proc)}({string.Join(", ", list)})";
    }

    static int SkipQuoted(string s, int i)
    {
        char q = s[i];
        for (int j = i + 1; j < s.Length; j++)
            if (s[j] == q) { if (j + 1 < s.Length && s[j + 1] == q) j++; else return j + 1; }
        return s.Length;
    }

    /// <summary>Splits s from 'start' at top-level commas (outside quotes and parentheses) up to the closing
    /// parenthesis at depth 0 or the end; 'end' is the index of that parenthesis (or s.Length).</summary>
    static List<string> SplitTopLevel(string s, int start, out int end)
    {
        var parts = new List<string>(); int depth = 0, from = start;
        for (int i = start; i < s.Length;)
        {
            char ch = s[i];
            if (ch is '\'' or '"') { i = SkipQuoted(s, i); continue; }
            if (ch == '(') depth++;
            else if (ch == ')' && depth-- == 0) { parts.Add(s[from..i].Trim()); end = i; return parts; }
            else if (ch == ',' && depth == 0) { parts.Add(s[from..i].Trim()); from = i + 1; }
            i++;
        }
        parts.Add(s[from..].Trim()); end = s.Length;
        return parts;
    }

    /// <summary>ISNULL(a,b) with two arguments → IFNULL(a,b); one-argument ISNULL is MariaDB's own.</summary>
    static string RewriteIsNull(string sql)
    {
        var sb = new StringBuilder(sql.Length);
        for (int i = 0; i < sql.Length;)
        {
            char ch = sql[i];
            if (ch is '\'' or '"') { int j = SkipQuoted(sql, i); sb.Append(sql, i, j - i); i = j; continue; }
            if (ch is 'i' or 'I' && (i == 0 || !(char.IsLetterOrDigit(sql[i - 1]) || sql[i - 1] is '_' or '@' or '.'))
                && string.Compare(sql, i, "isnull", 0, 6, StringComparison.OrdinalIgnoreCase) == 0)
            {
                int j = i + 6;
                while (j < sql.Length && char.IsWhiteSpace(sql[j])) j++;
                if (j < sql.Length && sql[j] == '(' && SplitTopLevel(sql, j + 1, out _).Count == 2) { sb.Append("IFNULL"); i += 6; continue; }
            }
            sb.Append(ch); i++;
        }
        return sb.ToString();
    }

    /// <summary>BACKUP DATABASE [x] TO DISK='file': mariadb-dump of x into the file.</summary>
    void Backup(Match m, List<MySqlParameter> ps)
    {
        string dbn = m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Value;
        string file = m.Groups[4].Success ? m.Groups[4].Value.Replace("''", "'")
            : Tds.ToStr(ps?.FirstOrDefault(p => p.ParameterName.Equals(m.Groups[5].Value, StringComparison.OrdinalIgnoreCase))?.Value
                        ?? throw new InvalidOperationException($"Must declare the scalar variable \"{m.Groups[5].Value}\"."));
        file = file.Replace('\\', '/'); // a path in SQL Server's own (Windows) form
        // The file is a mariadb-dump SQL script, not a SQL Server backup set, and the dump logs in
        // with this session's user name and password.
        var b = new MySqlConnectionStringBuilder(mysqlBase);
        var psi = new ProcessStartInfo("mariadb-dump") { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true };
        foreach (var a in new[] { "--host=" + (b.Server == "" ? "127.0.0.1" : b.Server), "--port=" + b.Port, "--user=" + user,
                                  "--single-transaction", "--routines", "--triggers", "--result-file=" + file, dbn })
            psi.ArgumentList.Add(a);
        psi.Environment["MYSQL_PWD"] = pass;
        using var p = Process.Start(psi);
        var err = p.StandardError.ReadToEndAsync();
        p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        if (p.ExitCode != 0) throw new InvalidOperationException($"BACKUP DATABASE failed: {err.Result.Trim()}");
    }

    // ------------------------------------------------------------------ RPC
    void Rpc(byte[] data)
    {
        var r = new Rd(data); r.AllHeaders();
        int nameLen = r.U16(), procId = 0; string name = null;
        if (nameLen == 0xFFFF) procId = r.U16(); else name = r.Ucs2(nameLen);
        r.U16(); // option flags
        var ps = new List<Param>();
        while (r.More && r.Peek is not (0x80 or 0xFE or 0xFF))
        {
            var p = new Param { Name = r.BVarChar(), Status = r.U8() };
            p.Type = Tds.ReadType(r); p.Value = Tds.ReadValue(r, p.Type);
            ps.Add(p);
        }
        if (procId == 10 || name != null && SplitName(name).Name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
        {
            var mps = ps.Skip(2).Select(p => new MySqlParameter(p.Name, p.Value)).ToList();
            Statement(Tds.ToStr(ps[0].Value), mps, DONEINPROC);
            w.ReturnStatus(0);
        }
        else if (name == null) throw new NotSupportedException($"RPC procedure id {procId} is not supported by this SQL Server stand-in");
        else Proc(name, ps);
        w.Done(DONEPROC, 0, 0, 0);
    }

    /// <summary>A stored procedure called by name: CALL with the declared parameters matched by name,
    /// OUT/INOUT ones through user variables, then RETURNSTATUS and RETURNVALUE for every OUTPUT parameter.</summary>
    void Proc(string name, List<Param> ps)
    {
        var (dbn, proc) = SplitName(name);
        var decl = ProcParams(dbn, proc);
        using var cmd = Cmd("");
        var args = new List<string>(); var sets = new StringBuilder(); var outVar = new Dictionary<Param, string>();
        for (int i = 0; i < decl.Count; i++)
        {
            var req = ps.FirstOrDefault(p => p.Name.TrimStart('@').Equals(decl[i].Name, StringComparison.OrdinalIgnoreCase));
            // A declared parameter that the request does not name is passed as NULL, instead of
            // taking its declared default or failing as it would in SQL Server.
            cmd.Parameters.AddWithValue("@_p" + i, req?.Value ?? DBNull.Value);
            if (decl[i].Mode.Equals("IN", StringComparison.OrdinalIgnoreCase)) { args.Add("@_p" + i); continue; }
            sets.Append($"SET @_o{i} = @_p{i}; ");
            args.Add("@_o" + i);
            if (req != null) outVar[req] = "@_o" + i;
        }
        Mode(false);
        cmd.CommandText = $"{sets}CALL {QuoteName(dbn, proc)}({string.Join(", ", args)})";
        Results(cmd, DONEINPROC);
        var outVals = new Dictionary<Param, object>();
        if (outVar.Count > 0)
        {
            using var c = Cmd("SELECT " + string.Join(", ", outVar.Values));
            using var rr = c.ExecuteReader();
            rr.Read();
            int k = 0;
            foreach (var p in outVar.Keys) outVals[p] = rr.GetValue(k++);
        }
        // The return status is always 0 here, whereas SQL Server sends the value given by the
        // procedure's RETURN statement.
        w.ReturnStatus(0);
        for (int i = 0; i < ps.Count; i++)
        {
            var p = ps[i];
            if ((p.Status & 1) == 0) continue;
            object v = outVals.TryGetValue(p, out var x) ? x : p.Value;
            if (v is string or byte[] && Tds.ShortLen(p.Type.Type) && !p.Type.Plp)
            {   // an OUTPUT value longer than the declared size is cut to it, as SQL Server does
                if (v is byte[] bytes && p.Type.Type is Tds.VARBIN or Tds.BIN) v = bytes.Length > p.Type.Len ? bytes[..p.Type.Len] : bytes;
                else
                {
                    string s = Tds.ToStr(v); int max = p.Type.Type is Tds.NVARCHAR or Tds.NCHAR ? p.Type.Len / 2 : p.Type.Len;
                    v = s.Length > max ? s[..max] : s;
                }
            }
            w.ReturnValue((ushort)i, p.Name, p.Type, v);
        }
    }

    // ------------------------------------------------------------------ transaction manager requests
    void TransactionRequest(byte[] data)
    {
        var r = new Rd(data); r.AllHeaders();
        int type = r.U16();
        switch (type)
        {
            case 5: // TM_BEGIN_XACT
                {
                    string level = r.U8() switch
                    { 1 => "READ UNCOMMITTED", 2 => "READ COMMITTED", 3 or 5 => "REPEATABLE READ", 4 => "SERIALIZABLE", _ => null };
                    Exec((level != null ? $"SET TRANSACTION ISOLATION LEVEL {level}; " : "") + "START TRANSACTION");
                    inTxn = true;
                    w.EnvChangeBin(8, BitConverter.GetBytes(++txnId), Array.Empty<byte>());
                    break;
                }
            case 7: case 8: // TM_COMMIT_XACT, TM_ROLLBACK_XACT
                {
                    string savepoint = r.More ? r.BVarChar() : "";
                    if (type == 8 && savepoint != "") { Exec($"ROLLBACK TO SAVEPOINT `{savepoint.Replace("`", "``")}`"); break; }
                    Exec(type == 7 ? "COMMIT" : "ROLLBACK");
                    inTxn = false;
                    w.EnvChangeBin((byte)(type == 7 ? 9 : 10), Array.Empty<byte>(), BitConverter.GetBytes(txnId));
                    break;
                }
            case 9: Exec($"SAVEPOINT `{r.BVarChar().Replace("`", "``")}`"); break; // TM_SAVE_XACT
            default: throw new NotSupportedException($"transaction manager request {type} is not supported by this SQL Server stand-in");
        }
        w.Done(DONE, 0, 0, 0);
    }
}
