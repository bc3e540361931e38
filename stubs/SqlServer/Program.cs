// Stand-in for SQL Server (not the real server): it speaks the part of the TDS protocol that
// System.Data.SqlClient uses for this project (PRELOGIN without encryption, LOGIN7 and RPC calls of
// stored procedures) on 127.0.0.1, and runs every procedure call on MariaDB through MySqlConnector.
// Usage: SqlServer <port> <MariaDB host:port>
using System.Data;
using System.Net;
using System.Net.Sockets;
using System.Text;
using MySqlConnector;

namespace SqlServerStandIn;

public static class Program
{
    static string mariaHost;
    static int mariaPort;

    public static async Task Main(string[] args)
    {
        int port = int.Parse(args[0]);
        string[] maria = args[1].Split(':');
        mariaHost = maria[0];
        mariaPort = int.Parse(maria[1]);
        // Listens on the loopback address only, while SQL Server can accept connections on any
        // configured interface.
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"SQL Server stand-in on 127.0.0.1:{port}, procedures run on MariaDB {args[1]}");
        while (true)
        {
            TcpClient client = await listener.AcceptTcpClientAsync();
            _ = Task.Run(() => Serve(client));
        }
    }

    static async Task Serve(TcpClient client)
    {
        using (client)
        {
            var session = new Session(client.GetStream());
            try { await session.Run(); }
            catch (EndOfStreamException) { }
            catch (IOException) { }
            catch (Exception ex) { Console.Error.WriteLine(ex); }
            finally { session.Db?.Dispose(); }
        }
    }

    sealed class Session
    {
        readonly Stream stream;
        public MySqlConnection Db;

        public Session(Stream stream) { this.stream = stream; }

        public async Task Run()
        {
            while (true)
            {
                var (type, payload) = await ReadMessage();
                var reply = new Tds();
                switch (type)
                {
                    case 0x12: // PRELOGIN: version 15.0.2000, encryption not supported
                        reply.Bytes(0x00, 0x00, 0x0B, 0x00, 0x06, 0x01, 0x00, 0x11, 0x00, 0x01, 0xFF,
                                    0x0F, 0x00, 0x07, 0xD0, 0x00, 0x00, 0x02);
                        break;
                    case 0x10:
                        await Login(payload, reply);
                        break;
                    case 0x03:
                        await Rpc(payload, reply);
                        break;
                    case 0x06: // attention: acknowledge the cancel
                        reply.Done(0xFD, 0x0020, 0);
                        break;
                    // Plain SQL batches and other message types get this error instead of being
                    // run, unlike SQL Server, which executes batches.
                    default:
                        reply.Error(40000, "The SQL Server stand-in runs stored procedure calls only.");
                        reply.Done(0xFD, 0x0002, 0);
                        break;
                }
                await Send(reply.ToArray());
            }
        }

        async Task Login(byte[] p, Tds reply)
        {
            string Field(int at, bool password = false)
            {
                int offset = BitConverter.ToUInt16(p, at), length = BitConverter.ToUInt16(p, at + 2) * 2;
                byte[] b = p.AsSpan(offset, length).ToArray();
                if (password)
                    for (int i = 0; i < b.Length; i++) { int x = b[i] ^ 0xA5; b[i] = (byte)(((x & 0x0F) << 4) | (x >> 4)); }
                return Encoding.Unicode.GetString(b);
            }
            // The login name, password and database are not checked here; they are passed on to
            // MariaDB, which does the authentication.
            var cs = new MySqlConnectionStringBuilder
            {
                Server = mariaHost, Port = (uint)mariaPort, UserID = Field(40), Password = Field(44, true),
                Database = Field(68), SslMode = MySqlSslMode.None
            };
            try
            {
                Db = new MySqlConnection(cs.ConnectionString);
                await Db.OpenAsync();
            }
            catch (MySqlException ex)
            {
                Db = null;
                reply.Error(18456, "Login failed for user '" + cs.UserID + "'. " + ex.Message, 14);
                reply.Done(0xFD, 0x0002, 0);
                return;
            }
            // Only a collation change is reported, while SQL Server also sends database, language
            // and packet size changes after login.
            reply.Bytes(0xE3, 0x08, 0x00, 0x07, 0x05, 0x09, 0x04, 0xD0, 0x00, 0x34, 0x00); // ENVCHANGE collation
            string name = "SQL Server stand-in";
            reply.Bytes(0xAD); reply.U16(1 + 4 + 1 + name.Length * 2 + 4);
            reply.Bytes(0x01, 0x74, 0x00, 0x00, 0x04); reply.BVarChar(name); reply.Bytes(0x0F, 0x00, 0x07, 0xD0);
            reply.Done(0xFD, 0, 0);
        }

        async Task Rpc(byte[] p, Tds reply)
        {
            var r = new Reader(p);
            r.Pos = (int)r.U32();
            int nameLength = r.U16();
            // Schema prefixes are removed, so every procedure name is resolved in the MariaDB
            // database, unlike SQL Server, which resolves names by schema.
            string proc = r.Text(nameLength * 2).Replace("[dbo].", "").Replace("dbo.", "").Replace("[", "").Replace("]", "");
            r.U16(); // option flags
            using var command = new MySqlCommand(proc, Db) { CommandType = CommandType.StoredProcedure };
            while (r.Pos < p.Length)
            {
                string name = r.Text(r.U8() * 2).TrimStart('@');
                byte status = r.U8();
                object value = r.Value();
                // Output parameters are passed in as plain inputs, and no values are ever sent
                // back for them, unlike SQL Server, which returns them in RETURNVALUE tokens.
                command.Parameters.AddWithValue(name, (status & 0x02) != 0 || value == null ? DBNull.Value : value);
            }
            var results = new Tds();
            try
            {
                using var reader = await command.ExecuteReaderAsync();
                do
                {
                    if (reader.FieldCount == 0) continue;
                    var columns = reader.GetColumnSchema();
                    var kinds = new Kind[reader.FieldCount];
                    results.Bytes(0x81); results.U16(reader.FieldCount);
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        kinds[i] = results.Column(reader.GetFieldType(i), columns[i].NumericScale ?? 0, reader.GetName(i));
                    }
                    long rows = 0;
                    while (await reader.ReadAsync())
                    {
                        results.Bytes(0xD1);
                        for (int i = 0; i < reader.FieldCount; i++)
                            results.Write(kinds[i], reader.IsDBNull(i) ? null : reader.GetValue(i), columns[i].NumericScale ?? 0);
                        rows++;
                    }
                    results.Done(0xFF, 0x0010, rows);
                } while (await reader.NextResultAsync());
            }
            catch (MySqlException ex)
            {
                // Error numbers are 50000 plus the MariaDB error number, not SQL Server's own
                // error numbers.
                reply.Error(50000 + ex.Number, ex.Message, 16, proc);
                reply.Done(0xFE, 0x0002, 0);
                return;
            }
            reply.Bytes(results.ToArray());
            // The return status is always 0, whereas SQL Server reports the value the procedure
            // gives to RETURN.
            reply.Bytes(0x79, 0, 0, 0, 0); // RETURNSTATUS 0
            reply.Done(0xFE, 0, 0);
        }

        async Task<(byte, byte[])> ReadMessage()
        {
            var data = new MemoryStream();
            var header = new byte[8];
            byte type;
            while (true)
            {
                await stream.ReadExactlyAsync(header);
                type = header[0];
                var body = new byte[((header[2] << 8) | header[3]) - 8];
                await stream.ReadExactlyAsync(body);
                data.Write(body);
                if ((header[1] & 0x01) != 0) return (type, data.ToArray());
            }
        }

        async Task Send(byte[] message)
        {
            // Packets are always 4096 bytes, whatever packet size the client requested at login,
            // unlike SQL Server, which negotiates the size.
            const int size = 4096 - 8;
            int id = 1;
            for (int at = 0; at == 0 || at < message.Length; at += size)
            {
                int length = Math.Min(size, message.Length - at);
                bool last = at + length >= message.Length;
                var packet = new byte[length + 8];
                packet[0] = 0x04; packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)((length + 8) >> 8); packet[3] = (byte)(length + 8);
                packet[6] = (byte)id++;
                Array.Copy(message, at, packet, 8, length);
                await stream.WriteAsync(packet);
            }
            await stream.FlushAsync();
        }
    }

    enum Kind { Int, Long, Bit, Float, Decimal, DateTime, Text }

    static readonly DateTime Epoch = new DateTime(1900, 1, 1);
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

    /// <summary>Reads the parameters of an RPC request.</summary>
    sealed class Reader
    {
        readonly byte[] p;
        public int Pos;
        public Reader(byte[] p) { this.p = p; }
        public byte U8() => p[Pos++];
        public int U16() { int v = BitConverter.ToUInt16(p, Pos); Pos += 2; return v; }
        public uint U32() { uint v = BitConverter.ToUInt32(p, Pos); Pos += 4; return v; }
        public string Text(int bytes) { string s = Encoding.Unicode.GetString(p, Pos, bytes); Pos += bytes; return s; }
        byte[] Take(int n) { var b = p.AsSpan(Pos, n).ToArray(); Pos += n; return b; }

        public object Value()
        {
            byte type = U8();
            switch (type)
            {
                case 0x26: // INTN
                case 0x68: // BITN
                case 0x6D: // FLTN
                case 0x6F: // DATETIMEN
                {
                    U8();
                    int n = U8();
                    if (n == 0) return null;
                    byte[] b = Take(n);
                    if (type == 0x68) return b[0] != 0;
                    if (type == 0x6D) return n == 8 ? BitConverter.ToDouble(b) : BitConverter.ToSingle(b);
                    if (type == 0x6F)
                        return n == 8
                            ? Epoch.AddDays(BitConverter.ToInt32(b)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(b, 4) * 10 / 3.0))
                            : Epoch.AddDays(BitConverter.ToUInt16(b)).AddMinutes(BitConverter.ToUInt16(b, 2));
                    return n switch { 1 => (int)b[0], 2 => (int)BitConverter.ToInt16(b), 4 => BitConverter.ToInt32(b), _ => BitConverter.ToInt64(b) };
                }
                case 0x6A: // DECIMALN
                case 0x6C: // NUMERICN
                {
                    U8(); U8();
                    byte scale = U8();
                    int n = U8();
                    if (n == 0) return null;
                    byte[] b = Take(n);
                    var m = new byte[16];
                    Array.Copy(b, 1, m, 0, n - 1);
                    return new decimal(BitConverter.ToInt32(m, 0), BitConverter.ToInt32(m, 4), BitConverter.ToInt32(m, 8), b[0] == 0, scale);
                }
                case 0xE7: case 0xA7: case 0xEF: case 0xAF: // NVARCHAR, VARCHAR, NCHAR, CHAR
                {
                    int max = U16();
                    Take(5);
                    Encoding encoding = type == 0xE7 || type == 0xEF ? Encoding.Unicode : Encoding.Latin1;
                    if (max != 0xFFFF)
                    {
                        int n = U16();
                        return n == 0xFFFF ? null : encoding.GetString(Take(n));
                    }
                    ulong total = BitConverter.ToUInt64(Take(8));
                    if (total == ulong.MaxValue) return null;
                    var data = new MemoryStream();
                    for (uint chunk = U32(); chunk != 0; chunk = U32()) data.Write(Take((int)chunk));
                    return encoding.GetString(data.ToArray());
                }
                default:
                    // Any other parameter type throws, and the connection is dropped, while SQL
                    // Server accepts types such as varbinary and uniqueidentifier.
                    throw new NotSupportedException($"TDS parameter type 0x{type:X2}");
            }
        }
    }

    /// <summary>Builds the tokens of a reply.</summary>
    sealed class Tds
    {
        readonly MemoryStream m = new MemoryStream();
        public byte[] ToArray() => m.ToArray();
        public void Bytes(params byte[] b) => m.Write(b);
        public void U16(int v) => Bytes((byte)v, (byte)(v >> 8));
        public void I32(int v) => Bytes(BitConverter.GetBytes(v));
        public void BVarChar(string s) { Bytes((byte)s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
        public void UsVarChar(string s) { U16(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }

        public void Done(byte token, int status, long rows)
        {
            Bytes(token); U16(status); U16(token == 0xFF ? 0x00C1 : 0); Bytes(BitConverter.GetBytes(rows));
        }

        public void Error(int number, string message, byte severity = 16, string proc = "")
        {
            var body = new Tds();
            body.I32(number); body.Bytes(1, severity); body.UsVarChar(message);
            body.BVarChar("SqlServerStandIn"); body.BVarChar(proc); body.I32(1);
            byte[] b = body.ToArray();
            Bytes(0xAA); U16(b.Length); Bytes(b);
        }

        /// <summary>Writes one column's metadata (nullable) and says how its values are written.</summary>
        public Kind Column(Type type, int scale, string name)
        {
            Bytes(0, 0, 0, 0, 0x01, 0x00);
            Kind kind;
            if (type == typeof(int) || type == typeof(short) || type == typeof(sbyte) || type == typeof(byte) || type == typeof(ushort))
            { kind = Kind.Int; Bytes(0x26, 4); }
            else if (type == typeof(long) || type == typeof(uint) || type == typeof(ulong))
            { kind = Kind.Long; Bytes(0x26, 8); }
            else if (type == typeof(bool)) { kind = Kind.Bit; Bytes(0x68, 1); }
            else if (type == typeof(double) || type == typeof(float)) { kind = Kind.Float; Bytes(0x6D, 8); }
            else if (type == typeof(decimal)) { kind = Kind.Decimal; Bytes(0x6A, 0x11, 38, (byte)scale); }
            else if (type == typeof(DateTime)) { kind = Kind.DateTime; Bytes(0x6F, 8); }
            else { kind = Kind.Text; Bytes(0xE7, 0xFF, 0xFF); Bytes(Collation); }
            BVarChar(name);
            return kind;
        }

        public void Write(Kind kind, object value, int scale)
        {
            if (value == null)
            {
                if (kind == Kind.Text) Bytes(BitConverter.GetBytes(ulong.MaxValue)); else Bytes(0);
                return;
            }
            switch (kind)
            {
                case Kind.Int: Bytes(4); I32(Convert.ToInt32(value)); break;
                case Kind.Long: Bytes(8); Bytes(BitConverter.GetBytes(Convert.ToInt64(value))); break;
                case Kind.Bit: Bytes(1, (byte)(Convert.ToBoolean(value) ? 1 : 0)); break;
                case Kind.Float: Bytes(8); Bytes(BitConverter.GetBytes(Convert.ToDouble(value))); break;
                case Kind.Decimal:
                {
                    decimal d = Convert.ToDecimal(value);
                    int[] bits = decimal.GetBits(decimal.Truncate(Math.Abs(d) * (decimal)Math.Pow(10, scale)));
                    Bytes(0x11, (byte)(d < 0 ? 0 : 1));
                    for (int i = 0; i < 3; i++) I32(bits[i]);
                    I32(0);
                    break;
                }
                case Kind.DateTime:
                {
                    var t = (DateTime)value;
                    Bytes(8); I32((t.Date - Epoch).Days);
                    Bytes(BitConverter.GetBytes((uint)Math.Round(t.TimeOfDay.TotalMilliseconds * 0.3)));
                    break;
                }
                default:
                {
                    // Binary column values are sent as Base64 text in an nvarchar column, not as
                    // varbinary data as SQL Server would send them.
                    byte[] b = Encoding.Unicode.GetBytes(value is byte[] raw ? Convert.ToBase64String(raw) : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
                    Bytes(BitConverter.GetBytes((ulong)b.Length));
                    if (b.Length > 0) { Bytes(BitConverter.GetBytes(b.Length)); Bytes(b); }
                    I32(0);
                    break;
                }
            }
        }
    }
}
