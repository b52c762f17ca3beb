// Stand-in for Microsoft SQL Server: a TDS server that hands each statement on to MariaDB.
// Tds.cs: TDS packets (MS-TDS), the token writer, and TYPE_INFO / value encoding both ways.
using System.Globalization;
using System.Net.Sockets;
using System.Numerics;
using System.Text;

namespace SqlServerStub;

/// <summary>A TDS TYPE_INFO: type byte, max length, precision/scale and collation.</summary>
sealed class TypeInfo
{
    public byte Type; public int Len; public byte Prec, Scale; public byte[] Coll = Tds.Collation;
    public bool Plp => Len == 0xFFFF && Tds.ShortLen(Type);
    public static TypeInfo Of(byte t, int len, byte prec = 0, byte scale = 0) => new() { Type = t, Len = len, Prec = prec, Scale = scale };
}

static class Tds
{
    // SQL_Latin1_General_CP1_CI_AS
    public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    public const byte INTN = 0x26, BITN = 0x68, FLTN = 0x6D, DECN = 0x6A, NUMN = 0x6C, MONEYN = 0x6E, DTN = 0x6F,
        DATEN = 0x28, TIMEN = 0x29, DT2N = 0x2A, DTON = 0x2B, GUID = 0x24, NVARCHAR = 0xE7, VARCHAR = 0xA7,
        NCHAR = 0xEF, CHAR = 0xAF, VARBIN = 0xA5, BIN = 0xAD, TEXT = 0x23, NTEXT = 0x63, IMAGE = 0x22;
    static readonly DateTime Base1900 = new(1900, 1, 1);

    public static int FixedLen(byte t) => t switch
    {
        0x1F => 0, 0x30 => 1, 0x32 => 1, 0x34 => 2, 0x38 => 4, 0x7F => 8, 0x3B => 4, 0x3E => 8,
        0x3C => 8, 0x7A => 4, 0x3D => 8, 0x3A => 4, _ => -1
    };
    public static bool ByteLen(byte t) => t is INTN or BITN or FLTN or DECN or NUMN or MONEYN or DTN or GUID or DATEN or TIMEN or DT2N or DTON;
    public static bool ShortLen(byte t) => t is NVARCHAR or VARCHAR or NCHAR or CHAR or VARBIN or BIN;
    static bool HasColl(byte t) => t is NVARCHAR or VARCHAR or NCHAR or CHAR or TEXT or NTEXT;
    static bool Unicode(byte t) => t is NVARCHAR or NCHAR or NTEXT;
    static bool Ansi(byte t) => t is VARCHAR or CHAR or TEXT;
    static bool Binary(byte t) => t is VARBIN or BIN or IMAGE;

    public static TypeInfo ReadType(Rd r)
    {
        var ti = new TypeInfo { Type = r.U8() };
        byte t = ti.Type;
        int f = FixedLen(t);
        if (f >= 0) { ti.Len = f; return ti; }
        if (t is DECN or NUMN) { ti.Len = r.U8(); ti.Prec = r.U8(); ti.Scale = r.U8(); }
        else if (t == DATEN) ti.Len = 3;
        else if (t is TIMEN or DT2N or DTON) ti.Scale = r.U8();
        else if (t is TEXT or NTEXT or IMAGE) ti.Len = r.I32();
        else if (ByteLen(t)) ti.Len = r.U8();
        else if (ShortLen(t)) ti.Len = r.U16();
        else throw new NotSupportedException($"TDS type 0x{t:X2} is not supported by this SQL Server stand-in");
        if (HasColl(t)) ti.Coll = r.Bytes(5);
        return ti;
    }

    /// <summary>Reads one parameter value of the given type; DBNull.Value for NULL.</summary>
    public static object ReadValue(Rd r, TypeInfo ti)
    {
        byte t = ti.Type; int n;
        if (FixedLen(t) >= 0) n = ti.Len;
        else if (ti.Plp) { var b = r.Plp(); return b == null ? DBNull.Value : Decode(ti, b); }
        else if (ByteLen(t)) { n = r.U8(); if (n == 0) return DBNull.Value; }
        else if (ShortLen(t)) { n = r.U16(); if (n == 0xFFFF) return DBNull.Value; }
        else
        {   // TEXT/NTEXT/IMAGE parameter: 4-byte length, -1 = NULL
            n = r.I32(); if (n == -1) return DBNull.Value;
        }
        return Decode(ti, r.Bytes(n));
    }

    static object Decode(TypeInfo ti, byte[] b)
    {
        switch (ti.Type)
        {
            case 0x1F: return DBNull.Value;
            case 0x30: case 0x34: case 0x38: case 0x7F: case INTN:
                return b.Length switch { 1 => b[0], 2 => BitConverter.ToInt16(b), 4 => BitConverter.ToInt32(b), _ => (object)BitConverter.ToInt64(b) };
            case 0x32: case BITN: return b[0] != 0;
            case 0x3B: case 0x3E: case FLTN: return b.Length == 4 ? BitConverter.ToSingle(b) : (object)BitConverter.ToDouble(b);
            case 0x3C: case 0x7A: case MONEYN:
                return (b.Length == 4 ? BitConverter.ToInt32(b) : ((long)BitConverter.ToInt32(b, 0) << 32) | BitConverter.ToUInt32(b, 4)) / 10000m;
            case 0x3D: case 0x3A: case DTN:
                if (b.Length == 4) return Base1900.AddDays(BitConverter.ToUInt16(b, 0)).AddMinutes(BitConverter.ToUInt16(b, 2));
                return Base1900.AddDays(BitConverter.ToInt32(b, 0)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(b, 4) / 0.3));
            case DECN: case NUMN:
                {
                    var m = new BigInteger(b.AsSpan(1), isUnsigned: true);
                    string s = m.ToString().PadLeft(ti.Scale + 1, '0');
                    if (ti.Scale > 0) s = s.Insert(s.Length - ti.Scale, ".");
                    if (b[0] == 0) s = "-" + s;
                    try { return decimal.Parse(s, CultureInfo.InvariantCulture); }
                    catch (OverflowException) { return double.Parse(s, CultureInfo.InvariantCulture); }
                }
            case DATEN: return DateTime.MinValue.AddDays(Int24(b, 0));
            case TIMEN: return TimeSpan.FromTicks(TimeTicks(b, b.Length, ti.Scale));
            case DT2N: return DateTime.MinValue.AddDays(Int24(b, b.Length - 3)).AddTicks(TimeTicks(b, b.Length - 3, ti.Scale));
            case DTON: // stored as UTC; hand on the local wall-clock time
                {
                    var utc = DateTime.MinValue.AddDays(Int24(b, b.Length - 5)).AddTicks(TimeTicks(b, b.Length - 5, ti.Scale));
                    return utc.AddMinutes(BitConverter.ToInt16(b, b.Length - 2));
                }
            case GUID: return new Guid(b).ToString();
        }
        if (Unicode(ti.Type)) return Encoding.Unicode.GetString(b);
        // ANSI text is decoded as Latin-1 whatever collation the TYPE_INFO carries, whereas SQL
        // Server uses the code page of the column's collation (1252 for the default Latin1_General
        // one), so bytes 0x80 to 0x9F come out differently.
        if (Ansi(ti.Type)) return Encoding.Latin1.GetString(b);
        return b;
    }

    static int Int24(byte[] b, int o) => b[o] | b[o + 1] << 8 | b[o + 2] << 16;
    static long TimeTicks(byte[] b, int n, int scale)
    {
        long v = 0;
        for (int i = n - 1; i >= 0; i--) v = v << 8 | b[i];
        for (int i = scale; i < 7; i++) v *= 10;
        return v;
    }
    static int TimeBytes(int scale) => scale <= 2 ? 3 : scale <= 4 ? 4 : 5;

    // ---------------------------------------------------------------- writing
    public static void WriteType(Wr w, TypeInfo ti)
    {
        byte t = ti.Type;
        w.U8(t);
        if (FixedLen(t) >= 0 || t == DATEN) return;
        if (t is DECN or NUMN) { w.U8((byte)ti.Len); w.U8(ti.Prec); w.U8(ti.Scale); }
        else if (t is TIMEN or DT2N or DTON) w.U8(ti.Scale);
        else if (t is TEXT or NTEXT or IMAGE) w.I32(ti.Len);
        else if (ByteLen(t)) w.U8((byte)ti.Len);
        else w.U16((ushort)ti.Len);
        if (HasColl(t)) w.Bytes(ti.Coll);
    }

    /// <summary>Writes a value (null or DBNull for NULL) in the given type, converting as needed.</summary>
    public static void WriteValue(Wr w, TypeInfo ti, object v)
    {
        byte t = ti.Type;
        if (v is DBNull) v = null;
        // Dates before 1753 in a datetime or smalldatetime column go out as NULL here, while SQL
        // Server itself cannot hold such a value in these types and raises an out-of-range error
        // instead.
        if (v is DateTime dt0 && dt0.Year < 1753 && t is DTN or 0x3D) v = null; // zero dates, out of range
        int fixedLen = FixedLen(t);
        if (v == null)
        {
            if (ti.Plp) w.I64(-1);
            else if (ShortLen(t)) w.U16(0xFFFF);
            else if (t is TEXT or NTEXT or IMAGE) w.I32(-1);
            else if (fixedLen < 0) w.U8(0);
            else w.Bytes(new byte[fixedLen]); // fixed-length types cannot carry NULL
            return;
        }
        int len = fixedLen >= 0 ? fixedLen : ti.Len;
        void L() { if (fixedLen < 0) w.U8((byte)len); }
        switch (t)
        {
            case 0x30: case 0x34: case 0x38: case 0x7F: case INTN:
                {
                    long n = ToLong(v); L();
                    if (len == 1) w.U8((byte)n); else if (len == 2) w.U16((ushort)n); else if (len == 4) w.I32((int)n); else w.I64(n);
                    return;
                }
            case 0x32: case BITN: L(); w.U8((byte)(ToLong(v) != 0 ? 1 : 0)); return;
            case 0x3B: case 0x3E: case FLTN:
                L(); if (len == 4) w.Bytes(BitConverter.GetBytes(Convert.ToSingle(v, CultureInfo.InvariantCulture)));
                else w.Bytes(BitConverter.GetBytes(Convert.ToDouble(v, CultureInfo.InvariantCulture)));
                return;
            case 0x3C: case 0x7A: case MONEYN:
                {
                    long m = (long)Math.Round(ToDecimal(v) * 10000m); L();
                    if (len == 4) w.I32((int)m); else { w.I32((int)(m >> 32)); w.I32((int)m); }
                    return;
                }
            case 0x3D: case 0x3A: case DTN:
                {
                    var d = ToDate(v); L();
                    if (len == 4) { w.U16((ushort)(d.Date - Base1900).Days); w.U16((ushort)d.TimeOfDay.TotalMinutes); return; }
                    int days = (d.Date - Base1900).Days;
                    long ticks = (long)Math.Round(d.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond);
                    if (ticks >= 25920000) { days++; ticks = 0; }
                    w.I32(days); w.I32((int)ticks);
                    return;
                }
            case DECN: case NUMN:
                {
                    decimal d = ToDecimal(v);
                    var bits = decimal.GetBits(Math.Round(d, Math.Min((int)ti.Scale, 28), MidpointRounding.AwayFromZero));
                    int sc = (bits[3] >> 16) & 0xFF;
                    var m = new BigInteger((uint)bits[0]) | new BigInteger((uint)bits[1]) << 32 | new BigInteger((uint)bits[2]) << 64;
                    if (sc < ti.Scale) m *= BigInteger.Pow(10, ti.Scale - sc); else if (sc > ti.Scale) m /= BigInteger.Pow(10, sc - ti.Scale);
                    var mb = new byte[len - 1];
                    m.ToByteArray(isUnsigned: true).AsSpan(0, Math.Min(len - 1, m.GetByteCount(true))).CopyTo(mb);
                    L(); w.U8((byte)(d < 0 ? 0 : 1)); w.Bytes(mb);
                    return;
                }
            case DATEN: w.U8(3); Int24W(w, (ToDate(v).Date - DateTime.MinValue).Days); return;
            case TIMEN:
                {
                    var ts = v is TimeSpan s ? s : ToDate(v).TimeOfDay;
                    int nb = TimeBytes(ti.Scale); w.U8((byte)nb); TimeW(w, ts.Ticks, ti.Scale, nb); return;
                }
            case DT2N: case DTON:
                {
                    var d = ToDate(v); int nb = TimeBytes(ti.Scale);
                    w.U8((byte)(nb + (t == DTON ? 5 : 3))); TimeW(w, d.TimeOfDay.Ticks, ti.Scale, nb);
                    Int24W(w, (d.Date - DateTime.MinValue).Days);
                    // The datetimeoffset offset is always written as zero minutes, unlike SQL
                    // Server, which sends the offset each value was stored with.
                    if (t == DTON) w.U16(0);
                    return;
                }
            case GUID: w.U8(16); w.Bytes((v is Guid g ? g : Guid.Parse(ToStr(v))).ToByteArray()); return;
        }
        byte[] data = Binary(t) ? (v is byte[] bb ? bb : Encoding.UTF8.GetBytes(ToStr(v)))
                    : Unicode(t) ? Encoding.Unicode.GetBytes(ToStr(v)) : Encoding.Latin1.GetBytes(ToStr(v));
        if (ti.Plp)
        {
            w.I64(data.Length);
            if (data.Length > 0) { w.I32(data.Length); w.Bytes(data); }
            w.I32(0);
        }
        else if (t is TEXT or NTEXT or IMAGE) { w.I32(data.Length); w.Bytes(data); }
        else { w.U16((ushort)data.Length); w.Bytes(data); }
    }

    static void Int24W(Wr w, int v) { w.U8((byte)v); w.U8((byte)(v >> 8)); w.U8((byte)(v >> 16)); }
    static void TimeW(Wr w, long ticks, int scale, int nb)
    {
        for (int i = scale; i < 7; i++) ticks /= 10;
        for (int i = 0; i < nb; i++) { w.U8((byte)ticks); ticks >>= 8; }
    }

    public static long ToLong(object v) => v switch
    {
        bool b => b ? 1 : 0,
        ulong u => unchecked((long)u),
        byte[] a => a.Length == 0 ? 0 : long.Parse(Encoding.UTF8.GetString(a), CultureInfo.InvariantCulture),
        string s => (long)decimal.Parse(s, CultureInfo.InvariantCulture),
        _ => Convert.ToInt64(v, CultureInfo.InvariantCulture)
    };
    static decimal ToDecimal(object v) => v is string or byte[] ? decimal.Parse(ToStr(v), NumberStyles.Float, CultureInfo.InvariantCulture)
        : v is bool b ? (b ? 1 : 0) : Convert.ToDecimal(v, CultureInfo.InvariantCulture);
    static DateTime ToDate(object v) => v is DateTime d ? d : v is DateTimeOffset o ? o.DateTime
        : DateTime.Parse(ToStr(v), CultureInfo.InvariantCulture);
    public static string ToStr(object v) => v switch
    {
        string s => s,
        byte[] b => Encoding.UTF8.GetString(b),
        DateTime d => d.TimeOfDay.Ticks == 0 && d.Hour == 0 ? d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)
                                                            : d.ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture),
        bool b => b ? "1" : "0",
        _ => Convert.ToString(v, CultureInfo.InvariantCulture)
    };
}

/// <summary>Reads a message body (little-endian, as TDS tokens are).</summary>
sealed class Rd
{
    readonly byte[] b; public int P;
    public Rd(byte[] data, int pos = 0) { b = data; P = pos; }
    public bool More => P < b.Length;
    public byte Peek => b[P];
    public byte U8() => b[P++];
    public ushort U16() { var v = BitConverter.ToUInt16(b, P); P += 2; return v; }
    public int I32() { var v = BitConverter.ToInt32(b, P); P += 4; return v; }
    public long I64() { var v = BitConverter.ToInt64(b, P); P += 8; return v; }
    public byte[] Bytes(int n) { var r = b.AsSpan(P, n).ToArray(); P += n; return r; }
    public string Ucs2(int chars) { var s = Encoding.Unicode.GetString(b, P, chars * 2); P += chars * 2; return s; }
    public string BVarChar() => Ucs2(U8());
    public byte[] Plp()
    {
        if (I64() == -1) return null;
        var ms = new MemoryStream();
        for (int n; (n = I32()) != 0;) ms.Write(Bytes(n));
        return ms.ToArray();
    }
    /// <summary>Skips the ALL_HEADERS block; returns the transaction descriptor it carries (0 if none).</summary>
    public long AllHeaders()
    {
        int start = P, total = I32(); long desc = 0;
        while (P < start + total)
        {
            int hp = P, hlen = I32(); ushort type = U16();
            if (type == 2) desc = I64();
            P = hp + hlen;
        }
        P = start + total;
        return desc;
    }
}

/// <summary>Builds token streams and sends them as TDS packets of type 4 (tabular result).</summary>
sealed class Wr
{
    readonly NetworkStream ns; readonly MemoryStream buf = new();
    public int PacketSize = 4096; byte packetId = 1; readonly ushort spid;
    public Wr(NetworkStream s, ushort spid) { ns = s; this.spid = spid; }

    public void U8(byte v) => buf.WriteByte(v);
    public void U16(ushort v) { buf.WriteByte((byte)v); buf.WriteByte((byte)(v >> 8)); }
    public void I32(int v) => buf.Write(BitConverter.GetBytes(v));
    public void I64(long v) => buf.Write(BitConverter.GetBytes(v));
    public void Bytes(byte[] v) => buf.Write(v);
    public void Ucs2(string s) => buf.Write(Encoding.Unicode.GetBytes(s));
    public void BVarChar(string s) { s ??= ""; if (s.Length > 255) s = s[..255]; U8((byte)s.Length); Ucs2(s); }
    public void UsVarChar(string s) { s ??= ""; U16((ushort)s.Length); Ucs2(s); }

    /// <summary>Sends the buffer: all full packets, and the rest too with end-of-message when final.</summary>
    public void Send(bool final = true, byte type = 4)
    {
        int body = PacketSize - 8, off = 0, len = (int)buf.Length;
        var data = buf.GetBuffer();
        while (true)
        {
            int n = Math.Min(body, len - off);
            bool last = final && off + n == len;
            if (!last && n < body) break; // keep a partial packet until more comes or the message ends
            var h = new byte[] { type, (byte)(last ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), (byte)(spid >> 8), (byte)spid, packetId++, 0 };
            ns.Write(h); ns.Write(data, off, n);
            off += n;
            if (last) break;
        }
        var rest = data.AsSpan(off, len - off).ToArray();
        buf.SetLength(0); buf.Write(rest);
        if (final) ns.Flush();
    }
    public void SendIfFull() { if (buf.Length >= PacketSize * 4) Send(false); }

    // ------------------------------------------------------------ tokens
    public const ushort MORE = 0x1, ERROR = 0x2, COUNT = 0x10, ATTN = 0x20;
    public void Done(byte token, ushort status, ushort curCmd, long rows) { U8(token); U16(status); U16(curCmd); I64(rows); }
    public void Error(int number, byte cls, string msg, byte token = 0xAA)
    {
        var body = new Wr(null, 0);
        // The server name is always "MariaDB", the procedure name empty and the line number 1,
        // where SQL Server reports its own instance name and the real procedure and line that
        // raised the error.
        body.I32(number); body.U8(1); body.U8(cls); body.UsVarChar(msg); body.BVarChar("MariaDB"); body.BVarChar(""); body.I32(1);
        U8(token); U16((ushort)body.buf.Length); Bytes(body.buf.ToArray());
    }
    public void EnvChange(byte type, string nv, string ov)
    {
        U8(0xE3); U16((ushort)(3 + 2 * (nv.Length + ov.Length))); U8(type); BVarChar(nv); BVarChar(ov);
    }
    public void EnvChangeBin(byte type, byte[] nv, byte[] ov)
    {
        U8(0xE3); U16((ushort)(3 + nv.Length + ov.Length)); U8(type); U8((byte)nv.Length); Bytes(nv); U8((byte)ov.Length); Bytes(ov);
    }
    public void LoginAck()
    {
        const string prog = "Microsoft SQL Server";
        U8(0xAD); U16((ushort)(1 + 4 + 1 + prog.Length * 2 + 4));
        // The TDS version and server version sent are fixed here, where SQL Server answers with
        // the TDS version it agreed with the client and its own build number.
        U8(1); Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 }); BVarChar(prog); Bytes(new byte[] { 15, 0, 0x07, 0xD0 });
    }
    public void ColMetadata(IReadOnlyList<(string Name, TypeInfo Type)> cols)
    {
        U8(0x81); U16((ushort)cols.Count);
        // Every column gets user type 0 and is flagged nullable whatever its definition, unlike
        // SQL Server, which reports each column's real nullability and user type.
        foreach (var (name, ti) in cols) { I32(0); U16(0x0001 | 0x0008); Tds.WriteType(this, ti); BVarChar(name); }
    }
    public void Row(IReadOnlyList<(string Name, TypeInfo Type)> cols, object[] values)
    {
        U8(0xD1);
        for (int i = 0; i < cols.Count; i++) Tds.WriteValue(this, cols[i].Type, values[i]);
    }
    public void ReturnStatus(int v) { U8(0x79); I32(v); }
    public void ReturnValue(ushort ordinal, string name, TypeInfo ti, object v)
    {
        U8(0xAC); U16(ordinal); BVarChar(name); U8(1); I32(0); U16(0x0001); Tds.WriteType(this, ti); Tds.WriteValue(this, ti, v);
    }
}
