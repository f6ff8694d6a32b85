// Stands in for SQL Server: one TDS 7.4 client connection, whose statements all run on its own PostgreSQL connection.
using System.Globalization;
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;
using NpgsqlTypes;

sealed class TdsSession(TcpClient client, string postgres)
{
    const int PacketSize = 4096;
    static readonly byte[] Collation = [0x09, 0x04, 0xD0, 0x00, 0x34]; // SQL_Latin1_General_CP1_CI_AS
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    readonly NetworkStream net = client.GetStream();
    readonly MemoryStream buf = new();
    BinaryWriter w = null!;
    NpgsqlConnection? pg;
    int lastDone = -1; // position of the status of the last DONE written
    byte packetId;

    public void Run()
    {
        w = new BinaryWriter(buf, Encoding.Unicode);
        try
        {
            while (Receive() is (byte type, byte[] msg))
            {
                switch (type)
                {
                    case 0x12: Prelogin(); break;
                    case 0x10: Login(); break;
                    // The batch text goes to PostgreSQL unchanged, with no translation of T-SQL,
                    // so only statements that both dialects accept behave as they would on SQL
                    // Server.
                    case 0x01: Execute(Encoding.Unicode.GetString(msg, BitConverter.ToInt32(msg), msg.Length - BitConverter.ToInt32(msg)), [], 0xFD); break;
                    case 0x03: Rpc(msg); break;
                    case 0x06: Done(0xFD, 0x20, 0); break;
                    default: Error($"TDS packet type 0x{type:X2} is not supported"); Done(0xFD, 0x02, 0); break;
                }
                if (lastDone >= 0) buf.GetBuffer()[lastDone] &= 0xFE; // the last DONE of a reply has no DONE_MORE
                lastDone = -1;
                Send();
            }
        }
        catch (Exception e) when (e is IOException or SocketException or ObjectDisposedException) { }
        catch (Exception e) { Console.Error.WriteLine(e); }
        finally { pg?.Dispose(); client.Dispose(); }
    }

    // One client message, put together from its packets (the last has the EOM status bit); null when the client has gone.
    (byte, byte[])? Receive()
    {
        var msg = new MemoryStream();
        var head = new byte[8];
        do
        {
            if (net.ReadAtLeast(head, 8, false) < 8) return null;
            var body = new byte[(head[2] << 8 | head[3]) - 8];
            net.ReadExactly(body);
            msg.Write(body);
        } while ((head[1] & 1) == 0);
        return (head[0], msg.ToArray());
    }

    void Send()
    {
        var data = buf.ToArray();
        buf.SetLength(0);
        int off = 0;
        do
        {
            int n = Math.Min(PacketSize - 8, data.Length - off);
            var p = new byte[n + 8];
            p[0] = 0x04;
            p[1] = (byte)(off + n == data.Length ? 1 : 0);
            p[2] = (byte)((n + 8) >> 8);
            p[3] = (byte)(n + 8);
            p[6] = packetId++;
            Array.Copy(data, off, p, 8, n);
            net.Write(p);
            off += n;
        } while (off < data.Length);
    }

    void Prelogin()
    {
        byte[][] options = [[16, 0, 0x07, 0xD0, 0, 0], [0x02], [0], [], [0]]; // VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS
        int off = options.Length * 5 + 1;
        for (int i = 0; i < options.Length; off += options[i++].Length)
            w.Write([(byte)i, (byte)(off >> 8), (byte)off, 0, (byte)options[i].Length]);
        w.Write((byte)0xFF);
        foreach (var o in options) w.Write(o);
    }

    void Login()
    {
        try
        {
            // The login's name, password and database are never read. Every client gets the same
            // PostgreSQL connection string, and only a failure to open it is reported as a login
            // failure, where SQL Server checks the credentials.
            pg = new NpgsqlConnection(postgres);
            pg.Open();
        }
        catch (Exception e)
        {
            Error(e.Message, 18456, 14);
            Done(0xFD, 0x02, 0);
            return;
        }
        EnvChange(1, pg.Database, "master");
        w.Write((byte)0xE3); w.Write((ushort)8); w.Write((byte)7); w.Write((byte)5); w.Write(Collation); w.Write((byte)0);
        const string prog = "Microsoft SQL Server";
        w.Write((byte)0xAD); w.Write((ushort)(10 + prog.Length * 2)); w.Write((byte)1);
        w.Write([0x74, 0x00, 0x00, 0x04]); // TDS 7.4
        BVarChar(prog);
        w.Write([16, 0, 0x07, 0xD0]);
        // 4096 is sent whatever packet size the client asked for, where SQL Server takes the size
        // the client requests.
        EnvChange(4, PacketSize.ToString(Inv), PacketSize.ToString(Inv));
        Done(0xFD, 0, 0);
    }

    // RPC: a stored procedure by name becomes CALL name(param => $1, ...); sp_executesql (ProcID 10) runs its statement.
    void Rpc(byte[] msg)
    {
        var r = new BinaryReader(new MemoryStream(msg), Encoding.Unicode);
        r.ReadBytes(r.ReadInt32() - 4); // ALL_HEADERS
        int nameLength = r.ReadUInt16();
        int procId = nameLength == 0xFFFF ? r.ReadUInt16() : 0;
        string proc = nameLength == 0xFFFF ? "" : Encoding.Unicode.GetString(r.ReadBytes(nameLength * 2));
        r.ReadUInt16(); // option flags
        var names = new List<string>();
        var values = new List<string?>();
        bool ok;
        try
        {
            while (r.BaseStream.Position < msg.Length)
            {
                names.Add(Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2)).TrimStart('@').ToLowerInvariant());
                r.ReadByte(); // status flags
                values.Add(ReadValue(r));
            }
            if (procId == 10)
            {
                var index = names.Skip(2).Select((n, i) => (n, i)).ToDictionary(x => x.n, x => x.i + 1);
                var sql = Regex.Replace(values[0] ?? "", @"'(?:[^']|'')*'|@@?\w+",
                    m => m.Value[0] == '@' && index.TryGetValue(m.Value[1..].ToLowerInvariant(), out var i) ? "$" + i : m.Value);
                ok = Execute(sql, values.Skip(2).ToList(), 0xFF);
            }
            else if (procId != 0) throw new NotSupportedException($"RPC ProcID {procId} is not supported");
            else ok = Execute($"CALL {proc.Replace("[", "").Replace("]", "")}({string.Join(", ", names.Select((n, i) => $"{n} => ${i + 1}"))})", values, 0xFF);
        }
        catch (Exception e)
        {
            Error(e.Message);
            ok = false;
        }
        // The status is always 0 and no output parameter values come back, unlike SQL Server,
        // which returns the procedure's own status and its output parameters.
        w.Write((byte)0x79); w.Write(0); // RETURNSTATUS 0
        Done(0xFE, ok ? 0 : 0x02, 0);
    }

    // Runs SQL on PostgreSQL with the values bound untyped; writes its result sets (all NVARCHAR) and DONE tokens.
    bool Execute(string sql, List<string?> args, byte doneToken)
    {
        try
        {
            using var cmd = new NpgsqlCommand(sql, pg) { AllResultTypesAreUnknown = true }; // values come back as PostgreSQL's text
            foreach (var a in args) cmd.Parameters.Add(new NpgsqlParameter { NpgsqlDbType = NpgsqlDbType.Unknown, Value = (object?)a ?? DBNull.Value });
            using var r = cmd.ExecuteReader();
            bool results = false;
            do
            {
                if (r.FieldCount == 0) continue;
                results = true;
                w.Write((byte)0x81); w.Write((ushort)r.FieldCount);
                for (int i = 0; i < r.FieldCount; i++)
                {
                    w.Write(0); w.Write((ushort)1); // user type, flags (nullable)
                    // Every column is declared NVARCHAR(4000) and carries PostgreSQL's text form
                    // of the value, cut to 4000 characters, so clients read strings whatever the
                    // column's type. SQL Server describes each column with its own type.
                    w.Write((byte)0xE7); w.Write((ushort)8000); w.Write(Collation);
                    BVarChar(r.GetName(i));
                }
                long rows = 0;
                for (; r.Read(); rows++)
                {
                    w.Write((byte)0xD1);
                    for (int i = 0; i < r.FieldCount; i++)
                    {
                        if (r.IsDBNull(i)) { w.Write((ushort)0xFFFF); continue; }
                        var s = r.GetString(i);
                        if (s.Length > 4000) s = s[..4000];
                        w.Write((ushort)(s.Length * 2)); w.Write(Encoding.Unicode.GetBytes(s));
                    }
                }
                Done(doneToken, 0x11, rows);
            } while (r.NextResult());
            if (!results) Done(doneToken, r.RecordsAffected >= 0 ? 0x11 : 0x01, Math.Max(r.RecordsAffected, 0));
            return true;
        }
        catch (Exception e)
        {
            Error(e is PostgresException p ? p.MessageText : e.Message);
            Done(doneToken, 0x03, 0);
            return false;
        }
    }

    void Done(byte token, int status, long count)
    {
        w.Write(token);
        lastDone = (int)buf.Position;
        w.Write((ushort)status); w.Write((ushort)0); w.Write(count);
    }

    void Error(string message, int number = 50000, byte severity = 16)
    {
        const string server = "sqlserver-standin";
        if (message.Length > 4000) message = message[..4000];
        w.Write((byte)0xAA); w.Write((ushort)(14 + message.Length * 2 + server.Length * 2));
        w.Write(number); w.Write((byte)1); w.Write(severity);
        w.Write((ushort)message.Length); w.Write(Encoding.Unicode.GetBytes(message));
        // The server name is fixed and the line number is always 1, rather than the line of the
        // statement that failed.
        BVarChar(server); BVarChar(""); w.Write(1);
    }

    void EnvChange(byte type, string now, string old)
    {
        w.Write((byte)0xE3); w.Write((ushort)(3 + now.Length * 2 + old.Length * 2)); w.Write(type);
        BVarChar(now); BVarChar(old);
    }

    void BVarChar(string s) { w.Write((byte)s.Length); w.Write(Encoding.Unicode.GetBytes(s)); }

    // One RPC parameter value as text for PostgreSQL to read (null for NULL).
    static string? ReadValue(BinaryReader r)
    {
        byte t = r.ReadByte();
        int fixedLength = t switch { 0x30 or 0x32 => 1, 0x34 => 2, 0x38 or 0x3B or 0x3A or 0x7A => 4, 0x7F or 0x3E or 0x3C or 0x3D => 8, _ => 0 };
        if (fixedLength > 0) // fixed-length types read as their nullable (N) twins
            return Text(t switch { 0x32 => 0x68, 0x3B or 0x3E => 0x6D, 0x3C or 0x7A => 0x6E, 0x3D or 0x3A => 0x6F, _ => 0x26 }, r.ReadBytes(fixedLength), 0);
        int scale = 0;
        byte[]? data;
        switch (t)
        {
            case 0x24 or 0x26 or 0x68 or 0x6D or 0x6E or 0x6F: r.ReadByte(); data = ByteLen(r); break; // GUID INTN BITN FLTN MONEYN DATETIMN
            case 0x6A or 0x6C: r.ReadBytes(2); scale = r.ReadByte(); data = ByteLen(r); break; // DECIMALN NUMERICN
            case 0x28: data = ByteLen(r); break; // DATE
            case 0x29 or 0x2A or 0x2B: scale = r.ReadByte(); data = ByteLen(r); break; // TIME DATETIME2 DATETIMEOFFSET
            case 0xA5 or 0xAD or 0xA7 or 0xAF or 0xE7 or 0xEF: // (VAR)BINARY, (VAR)CHAR, NVARCHAR, NCHAR
                int max = r.ReadUInt16();
                if (t is 0xA7 or 0xAF or 0xE7 or 0xEF) r.ReadBytes(5);
                if (max != 0xFFFF) { int n = r.ReadUInt16(); data = n == 0xFFFF ? null : r.ReadBytes(n); break; }
                if (r.ReadUInt64() == ulong.MaxValue) { data = null; break; } // PLP (max): chunks until a 0 length
                var plp = new MemoryStream();
                for (int n; (n = r.ReadInt32()) != 0;) plp.Write(r.ReadBytes(n));
                data = plp.ToArray();
                break;
            default: throw new NotSupportedException($"parameter type 0x{t:X2} is not supported");
        }
        return data == null ? null : Text(t, data, scale);
    }

    static byte[]? ByteLen(BinaryReader r) { int n = r.ReadByte(); return n == 0 ? null : r.ReadBytes(n); }

    static string Text(byte t, byte[] d, int scale)
    {
        const string stamp = "yyyy-MM-dd HH:mm:ss.FFFFFFF";
        switch (t)
        {
            case 0x26: return (d.Length switch { 1 => d[0], 2 => BitConverter.ToInt16(d), 4 => BitConverter.ToInt32(d), _ => BitConverter.ToInt64(d) }).ToString(Inv);
            case 0x68: return d[0] != 0 ? "1" : "0";
            case 0x6D: return d.Length == 4 ? BitConverter.ToSingle(d).ToString(Inv) : BitConverter.ToDouble(d).ToString(Inv);
            case 0x6E: return ((d.Length == 4 ? BitConverter.ToInt32(d) : (long)BitConverter.ToInt32(d) << 32 | BitConverter.ToUInt32(d, 4)) / 10000m).ToString(Inv);
            case 0x6A or 0x6C:
                var digits = new BigInteger(d.AsSpan(1), isUnsigned: true).ToString(Inv).PadLeft(scale + 1, '0');
                return (d[0] == 0 ? "-" : "") + (scale > 0 ? digits.Insert(digits.Length - scale, ".") : digits);
            case 0x6F:
                var day0 = new DateTime(1900, 1, 1);
                return (d.Length == 4 ? day0.AddDays(BitConverter.ToUInt16(d)).AddMinutes(BitConverter.ToUInt16(d, 2))
                    : day0.AddDays(BitConverter.ToInt32(d)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(d, 4) * 10 / 3.0))).ToString(stamp, Inv);
            case 0x28: return Date(d, 0).ToString("yyyy-MM-dd", Inv);
            case 0x29: return new TimeSpan(Time(d, d.Length, scale)).ToString("c", Inv);
            case 0x2A: return Date(d, d.Length - 3).AddTicks(Time(d, d.Length - 3, scale)).ToString(stamp, Inv);
            case 0x2B: // UTC date and time, then the offset in minutes
                var utc = new DateTimeOffset(Date(d, d.Length - 5).AddTicks(Time(d, d.Length - 5, scale)), TimeSpan.Zero);
                return utc.ToOffset(TimeSpan.FromMinutes(BitConverter.ToInt16(d, d.Length - 2))).ToString(stamp + "zzz", Inv);
            case 0x24: return new Guid(d).ToString();
            case 0xA5 or 0xAD: return "\\x" + Convert.ToHexString(d);
            case 0xA7 or 0xAF: return Encoding.Latin1.GetString(d);
            default: return Encoding.Unicode.GetString(d);
        }
    }

    static DateTime Date(byte[] d, int at) => DateTime.MinValue.AddDays(d[at] | d[at + 1] << 8 | d[at + 2] << 16);

    static long Time(byte[] d, int length, int scale)
    {
        long v = 0;
        for (int i = length - 1; i >= 0; i--) v = v << 8 | d[i];
        for (; scale < 7; scale++) v *= 10;
        return v;
    }
}
