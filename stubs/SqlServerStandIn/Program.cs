// SqlServerStandIn: a small stand-in for SQL Server, for this project's tests and example only.
// It is NOT SQL Server. It listens on 127.0.0.1, speaks just enough of the TDS protocol for
// System.Data.SqlClient (pre-login, login, SQL batches, sp_executesql calls), and runs each batch
// on one in-memory SQLite database (Mono.Data.Sqlite), loaded at start from the schema script.
// SqlRewriter turns the T-SQL into SQLite SQL; Database runs it and types the results.
//
//   mono SqlServerStandIn.exe --port 14330 --schema path/to/DotBBS.sql
//
// Once ready it prints "listening on 127.0.0.1:PORT".
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SqlServerStandIn
{
    public class Program
    {
        public static int Main(string[] args)
        {
            int port = 14330;
            string schema = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--port" && i + 1 < args.Length) port = int.Parse(args[++i]);
                else if (args[i] == "--schema" && i + 1 < args.Length) schema = args[++i];
                else
                {
                    Console.Error.WriteLine("usage: SqlServerStandIn.exe [--port N] [--schema FILE.sql]");
                    return 2;
                }
            }

            Database db = new Database();
            if (schema != null)
            {
                Outcome outcome = db.Execute(File.ReadAllText(schema), null);
                if (outcome.Error != null)
                {
                    Console.Error.WriteLine("schema " + schema + ": " + outcome.Error);
                    return 1;
                }
            }

            // Accepts connections on the loopback address only, whereas SQL Server can listen on
            // any address it is configured for.
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("listening on 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            Console.Out.Flush();
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Session session = new Session(client, db);
                Thread thread = new Thread(session.Run);
                thread.IsBackground = true;
                thread.Start();
            }
        }
    }

    /// <summary>One client connection: reads TDS messages and answers each in turn.</summary>
    public class Session
    {
        /// <summary>
        /// The size is fixed: the packet size a client asks for at login is ignored and this value
        /// is announced instead, whereas SQL Server normally accepts the client's request.
        /// </summary>
        private const int PacketSize = 4096;
        // SQL_Latin1_General_CP1_CI_AS
        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        private readonly TcpClient client;
        private readonly Database db;
        private NetworkStream stream;
        private byte packetId;

        public Session(TcpClient client, Database db)
        {
            this.client = client;
            this.db = db;
        }

        public void Run()
        {
            try
            {
                client.NoDelay = true;
                stream = client.GetStream();
                while (true)
                {
                    byte type;
                    byte[] msg = ReadMessage(out type);
                    if (msg == null)
                        break;
                    byte[] reply;
                    try
                    {
                        switch (type)
                        {
                            case 0x12: reply = PreLogin(); break;
                            // The login message is not read, so any user name, password and
                            // database name are accepted, unlike SQL Server, which authenticates
                            // the login and opens the requested database.
                            case 0x10: reply = Login(); break;
                            case 0x01: reply = Batch(msg); break;
                            case 0x03: reply = Rpc(msg); break;
                            // Messages are handled one at a time, so by the time an attention
                            // arrives nothing is running to cancel; SQL Server would stop the
                            // running request.
                            case 0x06: reply = Done(0xFD, 0x20, 0, 0); break;   // attention: acknowledged
                            // Other message types, such as bulk load (0x07) and transaction
                            // manager requests (0x0E), are answered with an error, while SQL
                            // Server handles them.
                            default: reply = Failure("The stand-in does not handle TDS message type 0x" + type.ToString("X2") + "."); break;
                        }
                    }
                    catch (Exception e)
                    {
                        reply = Failure(e.Message);
                    }
                    Send(0x04, reply);
                }
            }
            catch (IOException) { }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
            finally
            {
                client.Close();
            }
        }

        // ---- packets ----

        private byte[] ReadMessage(out byte type)
        {
            type = 0;
            MemoryStream body = new MemoryStream();
            byte[] header = new byte[8];
            while (true)
            {
                if (!ReadFully(header, 8))
                    return null;
                type = header[0];
                int length = (header[2] << 8) | header[3];
                byte[] data = new byte[Math.Max(0, length - 8)];
                if (!ReadFully(data, data.Length))
                    return null;
                body.Write(data, 0, data.Length);
                if ((header[1] & 0x01) != 0)
                    return body.ToArray();
            }
        }

        private bool ReadFully(byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0)
                    return false;
                read += n;
            }
            return true;
        }

        private void Send(byte type, byte[] payload)
        {
            int max = PacketSize - 8;
            int offset = 0;
            do
            {
                int n = Math.Min(max, payload.Length - offset);
                bool last = offset + n >= payload.Length;
                byte[] packet = new byte[n + 8];
                packet[0] = type;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)((n + 8) >> 8);
                packet[3] = (byte)(n + 8);
                // The SPID bytes of the header stay zero, whereas SQL Server puts the session's
                // process id there.
                packet[6] = ++packetId;
                Buffer.BlockCopy(payload, offset, packet, 8, n);
                stream.Write(packet, 0, packet.Length);
                offset += n;
            } while (offset < payload.Length);
            stream.Flush();
        }

        // ---- pre-login and login ----

        private static byte[] PreLogin()
        {
            // option table (token, offset, length; big-endian), 0xFF, then the option data
            byte[][] data =
            {
                new byte[] { 11, 0, 0, 0, 0, 0 },   // VERSION 11.0.0.0
                new byte[] { 0x02 },                // ENCRYPTION: not supported
                new byte[] { 0x00 },                // INSTOPT
                new byte[] { 0, 0, 0, 0 },          // THREADID
                new byte[] { 0x00 },                // MARS off
            };
            MemoryStream ms = new MemoryStream();
            int offset = data.Length * 5 + 1;
            for (int i = 0; i < data.Length; i++)
            {
                ms.WriteByte((byte)i);
                ms.WriteByte((byte)(offset >> 8));
                ms.WriteByte((byte)offset);
                ms.WriteByte((byte)(data[i].Length >> 8));
                ms.WriteByte((byte)data[i].Length);
                offset += data[i].Length;
            }
            ms.WriteByte(0xFF);
            foreach (byte[] d in data)
                ms.Write(d, 0, d.Length);
            return ms.ToArray();
        }

        private static byte[] Login()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            string program = "SqlServerStandIn";
            w.Write((byte)0xAD);                              // LOGINACK
            // TDS 7.4 is acknowledged whatever version the client asked for, whereas SQL Server
            // negotiates the version.
            w.Write((ushort)(1 + 4 + 1 + program.Length * 2 + 4));
            w.Write((byte)1);                                 // interface: SQL
            w.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });   // TDS 7.4
            WriteBVarChar(w, program);
            w.Write(new byte[] { 11, 0, 0, 0 });              // program version
            w.Write((byte)0xE3);                              // ENVCHANGE: the collation (SqlClient needs it for string parameters)
            w.Write((ushort)(1 + 1 + Collation.Length + 1));
            w.Write((byte)7);
            w.Write((byte)Collation.Length);
            w.Write(Collation);
            w.Write((byte)0);
            string size = PacketSize.ToString();
            w.Write((byte)0xE3);                              // ENVCHANGE: the packet size
            w.Write((ushort)(1 + 1 + size.Length * 2 * 2 + 1));
            w.Write((byte)4);
            WriteBVarChar(w, size);
            WriteBVarChar(w, size);
            WriteDone(w, 0xFD, 0, 0, 0);
            return ms.ToArray();
        }

        // ---- SQL batch and RPC ----

        private byte[] Batch(byte[] msg)
        {
            int pos = SkipHeaders(msg);
            string sql = Encoding.Unicode.GetString(msg, pos, msg.Length - pos);
            return Answer(db.Execute(sql, null), false);
        }

        /// <summary>An RPC call: only sp_executesql (statement, parameter declarations, then the parameters).</summary>
        private byte[] Rpc(byte[] msg)
        {
            int pos = SkipHeaders(msg);
            ushort nameLength = BitConverter.ToUInt16(msg, pos);
            pos += 2;
            string proc;
            if (nameLength == 0xFFFF)
            {
                ushort id = BitConverter.ToUInt16(msg, pos);
                pos += 2;
                proc = id == 10 ? "sp_executesql" : "procedure #" + id;
            }
            else
            {
                proc = Encoding.Unicode.GetString(msg, pos, nameLength * 2);
                pos += nameLength * 2;
            }
            pos += 2;   // option flags
            if (!string.Equals(proc, "sp_executesql", StringComparison.OrdinalIgnoreCase))
                return Failure("Could not find stored procedure '" + proc + "'.");

            List<KeyValuePair<string, object>> values = new List<KeyValuePair<string, object>>();
            while (pos < msg.Length && msg[pos] != 0x80 && msg[pos] != 0xFF)
            {
                int nameChars = msg[pos++];
                string name = Encoding.Unicode.GetString(msg, pos, nameChars * 2);
                pos += nameChars * 2;
                // The status flags are skipped, so an output parameter is read as an input and its
                // value is never returned; SQL Server sends a RETURNVALUE token for each output
                // parameter.
                pos++;   // status flags
                values.Add(new KeyValuePair<string, object>(name, ReadValue(msg, ref pos)));
            }
            if (values.Count == 0 || !(values[0].Value is string))
                return Failure("sp_executesql expects a statement.");
            string sql = (string)values[0].Value;
            // The declarations are dropped, so values are bound with the types they arrived in and
            // are not converted to the declared types as SQL Server does.
            values.RemoveRange(0, Math.Min(2, values.Count));   // the statement and the parameter declarations
            return Answer(db.Execute(sql, values), true);
        }

        private static int SkipHeaders(byte[] msg)
        {
            if (msg.Length < 4) return 0;
            int total = BitConverter.ToInt32(msg, 0);
            return total >= 4 && total <= msg.Length ? total : 0;
        }

        /// <summary>A parameter value (TYPE_INFO then the value) as the SQLite binding wants it.</summary>
        private static object ReadValue(byte[] m, ref int pos)
        {
            byte type = m[pos++];
            switch (type)
            {
                case 0x30: return (long)m[pos++];                                                  // tinyint
                case 0x32: return (long)m[pos++];                                                  // bit
                case 0x34: pos += 2; return (long)BitConverter.ToInt16(m, pos - 2);                // smallint
                case 0x38: pos += 4; return (long)BitConverter.ToInt32(m, pos - 4);                // int
                case 0x7F: pos += 8; return BitConverter.ToInt64(m, pos - 8);                      // bigint
                case 0x3E: pos += 8; return BitConverter.ToDouble(m, pos - 8);                     // float
                case 0x3D: pos += 8; return DateValue(m, pos - 8, 8);                              // datetime
                case 0x26: case 0x68: case 0x6D: case 0x6F:                                        // intn, bitn, floatn, datetimen
                    {
                        pos++;   // max length
                        int len = m[pos++];
                        int at = pos;
                        pos += len;
                        if (len == 0) return null;
                        if (type == 0x6F) return DateValue(m, at, len);
                        if (type == 0x6D) return len == 4 ? BitConverter.ToSingle(m, at) : BitConverter.ToDouble(m, at);
                        if (type == 0x68) return m[at] != 0 ? 1L : 0L;
                        if (len == 1) return (long)m[at];
                        if (len == 2) return (long)BitConverter.ToInt16(m, at);
                        if (len == 4) return (long)BitConverter.ToInt32(m, at);
                        return BitConverter.ToInt64(m, at);
                    }
                case 0xE7: case 0xEF: case 0xA7: case 0xAF:                                        // nvarchar, nchar, varchar, char
                    {
                        ushort max = BitConverter.ToUInt16(m, pos);
                        pos += 2 + 5;   // max length, collation
                        // The collation bytes were skipped, so varchar text is decoded with the
                        // platform's default encoding rather than with the code page of the sent
                        // collation, as SQL Server would.
                        Encoding enc = type == 0xE7 || type == 0xEF ? Encoding.Unicode : Encoding.Default;
                        byte[] bytes;
                        if (max == 0xFFFF)
                            bytes = ReadPlp(m, ref pos);
                        else
                        {
                            ushort len = BitConverter.ToUInt16(m, pos);
                            pos += 2;
                            if (len == 0xFFFF) return null;
                            bytes = new byte[len];
                            Buffer.BlockCopy(m, pos, bytes, 0, len);
                            pos += len;
                        }
                        return bytes == null ? null : enc.GetString(bytes);
                    }
                case 0x63: case 0x23:                                                              // ntext, text
                    {
                        pos += 4 + 5;   // max length, collation
                        int len = BitConverter.ToInt32(m, pos);
                        pos += 4;
                        if (len < 0) return null;
                        string s = (type == 0x63 ? Encoding.Unicode : Encoding.Default).GetString(m, pos, len);
                        pos += len;
                        return s;
                    }
                // Decimal, money, uniqueidentifier, binary and other types fail here, though SQL
                // Server accepts them as parameters.
                default:
                    throw new NotSupportedException("The stand-in does not handle parameters of TDS type 0x" + type.ToString("X2") + ".");
            }
        }

        private static byte[] ReadPlp(byte[] m, ref int pos)
        {
            ulong total = BitConverter.ToUInt64(m, pos);
            pos += 8;
            if (total == ulong.MaxValue) return null;
            MemoryStream ms = new MemoryStream();
            while (true)
            {
                int chunk = BitConverter.ToInt32(m, pos);
                pos += 4;
                if (chunk == 0) break;
                ms.Write(m, pos, chunk);
                pos += chunk;
            }
            return ms.ToArray();
        }

        private static readonly DateTime Epoch = new DateTime(1900, 1, 1);

        /// <summary>A datetime (days since 1900, then 1/300 s) or smalldatetime (days, minutes) as the stored text form.</summary>
        private static string DateValue(byte[] m, int at, int len)
        {
            DateTime d = len == 4
                ? Epoch.AddDays(BitConverter.ToUInt16(m, at)).AddMinutes(BitConverter.ToUInt16(m, at + 2))
                : Epoch.AddDays(BitConverter.ToInt32(m, at)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(m, at + 4) * 10 / 3.0));
            return d.ToString(Database.DateFormat, System.Globalization.CultureInfo.InvariantCulture);
        }

        // ---- answers ----

        /// <summary>The tokens for a batch's results: per statement COLMETADATA, ROWs, DONE (DONEINPROC in an RPC).</summary>
        private static byte[] Answer(Outcome outcome, bool rpc)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            byte done = (byte)(rpc ? 0xFF : 0xFD);
            for (int i = 0; i < outcome.Results.Count; i++)
            {
                Result r = outcome.Results[i];
                bool more = rpc || i < outcome.Results.Count - 1 || outcome.Error != null;
                if (r.Columns != null)
                    WriteResultSet(w, r);
                WriteDone(w, done, (ushort)((more ? 0x01 : 0) | (r.HasCount ? 0x10 : 0)), r.Command, r.Count);
            }
            if (outcome.Error != null)
            {
                WriteError(w, outcome.Error);
                if (!rpc) WriteDone(w, 0xFD, 0x02, 0, 0);
            }
            else if (outcome.Results.Count == 0 && !rpc)
                WriteDone(w, 0xFD, 0, 0, 0);
            if (rpc)
            {
                w.Write((byte)0x79);    // RETURNSTATUS
                w.Write(outcome.Error != null ? 1 : 0);
                WriteDone(w, 0xFE, (ushort)(outcome.Error != null ? 0x02 : 0), 0, 0);
            }
            return ms.ToArray();
        }

        private static void WriteResultSet(BinaryWriter w, Result r)
        {
            w.Write((byte)0x81);    // COLMETADATA
            w.Write((ushort)r.Columns.Count);
            foreach (Column c in r.Columns)
            {
                w.Write(0);              // user type
                // Every column is reported as nullable and mapped to one of a few wire types,
                // while SQL Server describes each column with its declared type and nullability.
                w.Write((ushort)0x0001); // flags: nullable
                switch (c.Type)
                {
                    case ColType.Int: w.Write((byte)0x26); w.Write((byte)4); break;
                    case ColType.BigInt: w.Write((byte)0x26); w.Write((byte)8); break;
                    case ColType.Bit: w.Write((byte)0x68); w.Write((byte)1); break;
                    case ColType.DateTime: w.Write((byte)0x6F); w.Write((byte)8); break;
                    case ColType.Float: w.Write((byte)0x6D); w.Write((byte)8); break;
                    default:
                        w.Write((byte)0xE7);
                        // Non-max strings always claim 8000 bytes rather than the column's
                        // declared length.
                        w.Write((ushort)(c.Type == ColType.NVarCharMax ? 0xFFFF : 8000));
                        w.Write(Collation);
                        break;
                }
                WriteBVarChar(w, ColumnName(c.Name));
            }
            foreach (object[] row in r.Rows)
            {
                w.Write((byte)0xD1);    // ROW
                for (int i = 0; i < row.Length; i++)
                    WriteValue(w, r.Columns[i].Type, row[i]);
            }
        }

        /// <summary>As SQL Server: an unnamed expression (count(1), 1, ...) has no column name.</summary>
        private static string ColumnName(string name)
        {
            if (name.Length == 0 || name.Length > 128 || !(char.IsLetter(name[0]) || name[0] == '_' || name[0] == '@' || name[0] == '#'))
                return "";
            foreach (char ch in name)
                if (!(char.IsLetterOrDigit(ch) || ch == '_' || ch == '@' || ch == '#' || ch == '$' || ch == ' '))
                    return "";
            return name;
        }

        private static void WriteValue(BinaryWriter w, ColType type, object v)
        {
            if (v == null)
            {
                if (type == ColType.NVarChar) w.Write((ushort)0xFFFF);
                else if (type == ColType.NVarCharMax) w.Write(ulong.MaxValue);
                else w.Write((byte)0);
                return;
            }
            switch (type)
            {
                case ColType.Int: w.Write((byte)4); w.Write((int)v); break;
                case ColType.BigInt: w.Write((byte)8); w.Write((long)v); break;
                case ColType.Bit: w.Write((byte)1); w.Write((byte)((bool)v ? 1 : 0)); break;
                case ColType.Float: w.Write((byte)8); w.Write((double)v); break;
                case ColType.DateTime:
                    {
                        DateTime d = (DateTime)v;
                        int days = (int)(d.Date - Epoch).TotalDays;
                        long ticks = (long)Math.Round(d.TimeOfDay.Ticks / (TimeSpan.TicksPerSecond / 300.0));
                        if (ticks >= 300L * 86400) { days++; ticks = 0; }
                        w.Write((byte)8);
                        w.Write(days);
                        w.Write((uint)ticks);
                        break;
                    }
                case ColType.NVarChar:
                    {
                        byte[] bytes = Encoding.Unicode.GetBytes((string)v);
                        w.Write((ushort)bytes.Length);
                        w.Write(bytes);
                        break;
                    }
                default:
                    {
                        byte[] bytes = Encoding.Unicode.GetBytes((string)v);
                        w.Write((ulong)bytes.Length);
                        if (bytes.Length > 0)
                        {
                            w.Write(bytes.Length);
                            w.Write(bytes);
                        }
                        w.Write(0);   // PLP terminator
                        break;
                    }
            }
        }

        private static byte[] Failure(string message)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            WriteError(w, message);
            WriteDone(w, 0xFD, 0x02, 0, 0);
            return ms.ToArray();
        }

        private static void WriteError(BinaryWriter w, string message)
        {
            string server = "SqlServerStandIn";
            if (message.Length > 2000) message = message.Substring(0, 2000);
            w.Write((byte)0xAA);    // ERROR
            w.Write((ushort)(4 + 1 + 1 + 2 + message.Length * 2 + 1 + server.Length * 2 + 1 + 4));
            // Every error carries number 50000, state 1 and class 16, so SqlException.Number never
            // shows SQL Server's own error numbers, such as 208.
            w.Write(50000);         // number
            w.Write((byte)1);       // state
            w.Write((byte)16);      // class: an error in the statement
            w.Write((ushort)message.Length);
            w.Write(Encoding.Unicode.GetBytes(message));
            WriteBVarChar(w, server);
            WriteBVarChar(w, "");
            w.Write(1);             // line
        }

        private static void WriteDone(BinaryWriter w, byte token, ushort status, ushort command, long count)
        {
            w.Write(token);
            w.Write(status);
            w.Write(command);
            w.Write(count);
        }

        private static byte[] Done(byte token, ushort status, ushort command, long count)
        {
            MemoryStream ms = new MemoryStream();
            WriteDone(new BinaryWriter(ms), token, status, command, count);
            return ms.ToArray();
        }

        private static void WriteBVarChar(BinaryWriter w, string s)
        {
            w.Write((byte)s.Length);
            w.Write(Encoding.Unicode.GetBytes(s));
        }
    }
}
