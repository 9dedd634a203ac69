// Stand-in for Microsoft SQL Server, which these machines can't run. It listens on 127.0.0.1
// (port 1433, or the PDKS_SQL_PORT setting) and speaks the part of TDS that System.Data.SqlClient
// uses in this project: PRELOGIN (encryption not supported), LOGIN7 (any login is accepted), SQL
// batches answered with COLMETADATA, ROW and DONE tokens, and an ERROR token where SQLite refuses
// the statement. The data lives in a SQLite file (Microsoft.Data.Sqlite); the scripts given at
// start run when that file is new. Only these T-SQL forms are rewritten: TOP n (LIMIT n),
// with (index=NAME) (INDEXED BY NAME) and INT IDENTITY(1,1) in the schema.
// Usage: dotnet run --project stubs/SqlServer -- DBFILE [SCRIPT...]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Data.Sqlite;

namespace SqlServer
{
    public class TdsServer
    {
        public int Port;

        private const int PacketSize = 4096;
        private static readonly DateTime SqlEpoch = new DateTime(1900, 1, 1);
        private static readonly string[] DateFormats = { "yyyyMMdd HH:mm:ss", "yyyyMMdd HH:mm", "yyyyMMdd" };

        private TcpListener listener;
        private SqliteConnection db;
        private readonly object dbLock = new object();

        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: SqlServer DBFILE [SCRIPT...]");
                return 2;
            }
            int port = int.Parse(Environment.GetEnvironmentVariable("PDKS_SQL_PORT") ?? "1433");
            TdsServer server = Start(args[0], port, args[1..]);
            Console.WriteLine("SQL Server stand-in on 127.0.0.1," + server.Port + ", data in " + args[0]);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        /// <summary>Opens DBFILE (running the scripts when it is new) and serves it on 127.0.0.1:port (0: a free port).</summary>
        public static TdsServer Start(string dbFile, int port, params string[] scripts)
        {
            TdsServer s = new TdsServer();
            bool isNew = !File.Exists(dbFile);
            s.db = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = dbFile }.ToString());
            s.db.Open();
            if (isNew)
            {
                foreach (string script in scripts)
                {
                    SqliteCommand cmd = s.db.CreateCommand();
                    cmd.CommandText = Rewrite(File.ReadAllText(script));
                    cmd.ExecuteNonQuery();
                }
            }
            s.listener = new TcpListener(IPAddress.Loopback, port);
            s.listener.Start();
            s.Port = ((IPEndPoint)s.listener.LocalEndpoint).Port;
            new Thread(s.Accept) { IsBackground = true }.Start();
            return s;
        }

        private static string Rewrite(string sql)
        {
            sql = Regex.Replace(sql, @"\bINT\s+IDENTITY\s*\(\s*1\s*,\s*1\s*\)", "INTEGER", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bwith\s*\(\s*index\s*=\s*(\w+)\s*\)", "INDEXED BY $1", RegexOptions.IgnoreCase);
            Match top = Regex.Match(sql, @"^\s*SELECT\s+TOP\s+(\d+)\s+", RegexOptions.IgnoreCase);
            if (top.Success)
                sql = "SELECT " + sql.Substring(top.Length) + " LIMIT " + top.Groups[1].Value;
            return sql;
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                NetworkStream ns = client.GetStream();
                try
                {
                    byte type;
                    byte[] message;
                    while ((message = ReadMessage(ns, out type)) != null)
                    {
                        if (type == 0x12)
                            Send(ns, PreLoginReply());
                        else if (type == 0x10)
                            Send(ns, LoginReply());
                        else if (type == 0x01)
                            Send(ns, Batch(message));
                        else if (type == 0x06)
                            Send(ns, Done(0x0020, 0, 0));
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        private static byte[] ReadMessage(Stream ns, out byte type)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            type = 0;
            while (true)
            {
                if (!ReadFull(ns, header, 8))
                    return null;
                type = header[0];
                byte[] body = new byte[((header[2] << 8) | header[3]) - 8];
                if (!ReadFull(ns, body, body.Length))
                    return null;
                message.Write(body, 0, body.Length);
                if ((header[1] & 0x01) != 0)
                    return message.ToArray();
            }
        }

        private static bool ReadFull(Stream ns, byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = ns.Read(buffer, read, count - read);
                if (n == 0)
                    return false;
                read += n;
            }
            return true;
        }

        private static void Send(Stream ns, byte[] payload)
        {
            int offset = 0;
            byte packetId = 1;
            do
            {
                int size = Math.Min(PacketSize - 8, payload.Length - offset);
                bool last = offset + size == payload.Length;
                int length = size + 8;
                byte[] packet = new byte[length];
                packet[0] = 0x04;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)(length >> 8);
                packet[3] = (byte)length;
                packet[6] = packetId++;
                Array.Copy(payload, offset, packet, 8, size);
                ns.Write(packet, 0, length);
                offset += size;
            } while (offset < payload.Length);
            ns.Flush();
        }

        private static byte[] PreLoginReply()
        {
            // VERSION, ENCRYPTION (2: not supported), INSTOPT, MARS; then the terminator and the data
            byte[][] options = { new byte[] { 16, 0, 0, 0, 0, 0 }, new byte[] { 0x02 }, new byte[] { 0x00 }, new byte[] { 0x00 } };
            byte[] optionTypes = { 0x00, 0x01, 0x02, 0x04 };
            MemoryStream ms = new MemoryStream();
            int offset = options.Length * 5 + 1;
            for (int i = 0; i < options.Length; i++)
            {
                ms.Write(new byte[] { optionTypes[i], (byte)(offset >> 8), (byte)offset, 0, (byte)options[i].Length });
                offset += options[i].Length;
            }
            ms.WriteByte(0xFF);
            foreach (byte[] option in options)
                ms.Write(option);
            return ms.ToArray();
        }

        private static byte[] LoginReply()
        {
            MemoryStream ack = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ack);
            w.Write((byte)1);                                 // SQL interface
            w.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });   // TDS 7.4
            BVarChar(w, "Microsoft SQL Server");
            w.Write(new byte[] { 16, 0, 0, 0 });              // server version

            MemoryStream env = new MemoryStream();
            BinaryWriter e = new BinaryWriter(env);
            e.Write((byte)4);                                 // packet size
            BVarChar(e, PacketSize.ToString(CultureInfo.InvariantCulture));
            BVarChar(e, PacketSize.ToString(CultureInfo.InvariantCulture));

            MemoryStream ms = new MemoryStream();
            Token(ms, 0xAD, ack.ToArray());
            Token(ms, 0xE3, env.ToArray());
            ms.Write(Done(0, 0, 0));
            return ms.ToArray();
        }

        private byte[] Batch(byte[] message)
        {
            int headersLength = BitConverter.ToInt32(message, 0);
            string sql = Encoding.Unicode.GetString(message, headersLength, message.Length - headersLength);
            lock (dbLock)
            {
                try
                {
                    SqliteCommand cmd = db.CreateCommand();
                    cmd.CommandText = Rewrite(sql);
                    using (SqliteDataReader r = cmd.ExecuteReader())
                    {
                        if (r.FieldCount == 0)
                            return r.RecordsAffected < 0 ? Done(0, 0, 0) : Done(0x0010, 0xC3, r.RecordsAffected);
                        return ResultSet(r);
                    }
                }
                catch (SqliteException ex)
                {
                    MemoryStream ms = new MemoryStream();
                    Error(ms, ex.Message);
                    ms.Write(Done(0x0002, 0, 0));
                    return ms.ToArray();
                }
            }
        }

        private static byte[] ResultSet(SqliteDataReader r)
        {
            int n = r.FieldCount;
            string[] declared = new string[n];
            for (int i = 0; i < n; i++)
                declared[i] = (r.GetDataTypeName(i) ?? "").ToUpperInvariant();
            List<object[]> rows = new List<object[]>();
            while (r.Read())
            {
                object[] row = new object[n];
                r.GetValues(row);
                rows.Add(row);
            }

            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            char[] types = new char[n];
            w.Write((byte)0x81);
            w.Write((ushort)n);
            for (int i = 0; i < n; i++)
            {
                types[i] = ColumnType(declared[i], rows, i);
                w.Write(0);                 // user type
                w.Write((ushort)0x0001);    // nullable
                if (types[i] == 'i')
                    w.Write(new byte[] { 0x26, 4 });
                else if (types[i] == 'd')
                    w.Write(new byte[] { 0x6F, 8 });
                else if (types[i] == 'f')
                    w.Write(new byte[] { 0x6D, 8 });
                else
                {
                    w.Write((byte)0xE7);
                    w.Write((ushort)8000);
                    w.Write(new byte[] { 0x09, 0x04, 0xD0, 0x00, 0x34 });   // Latin1_General_CI_AS
                }
                BVarChar(w, r.GetName(i));
            }

            foreach (object[] row in rows)
            {
                w.Write((byte)0xD1);
                for (int i = 0; i < n; i++)
                    WriteValue(w, types[i], row[i]);
            }
            w.Write(Done(0x0010, 0xC1, rows.Count));
            return ms.ToArray();
        }

        /// <summary>i: int, d: datetime, f: float, s: nvarchar; from the declared type, else from the values.</summary>
        private static char ColumnType(string declared, List<object[]> rows, int column)
        {
            if (declared.Contains("INT"))
                return 'i';
            if (declared.Contains("DATE"))
                return 'd';
            if (declared.Contains("REAL") || declared.Contains("FLOA") || declared.Contains("DOUB"))
                return 'f';
            if (declared.Contains("CHAR") || declared.Contains("TEXT"))
                return 's';
            // A column with no declared type, such as an expression, takes its type from the first
            // non-null value in the result and is nvarchar when all are null. SQL Server instead
            // fixes each column's type from the query itself.
            foreach (object[] row in rows)
            {
                if (row[column] is long)
                    return 'i';
                if (row[column] is double)
                    return 'f';
                if (!(row[column] is DBNull))
                    return 's';
            }
            return 's';
        }

        private static void WriteValue(BinaryWriter w, char type, object value)
        {
            string text = value is DBNull ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
            int i;
            double f;
            DateTime d;
            if (type == 'i')
            {
                // Every column whose declared type contains INT is sent as a 4-byte int, so a
                // value outside the int range goes out as NULL, whereas SQL Server sends bigint
                // columns as 8 bytes.
                if (text != null && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
                {
                    w.Write((byte)4);
                    w.Write(i);
                }
                else
                    w.Write((byte)0);
            }
            else if (type == 'd')
            {
                // A date stored in SQLite in any other text form, for example with dashes, reaches
                // the client as NULL, while a SQL Server datetime column returns its stored value.
                if (text != null && DateTime.TryParseExact(text, DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                {
                    w.Write((byte)8);
                    w.Write((d.Date - SqlEpoch).Days);
                    w.Write((uint)Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3));
                }
                else
                    w.Write((byte)0);
            }
            else if (type == 'f')
            {
                if (text != null && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
                {
                    w.Write((byte)8);
                    w.Write(f);
                }
                else
                    w.Write((byte)0);
            }
            else if (text == null)
                w.Write((ushort)0xFFFF);
            else
            {
                byte[] bytes = Encoding.Unicode.GetBytes(text);
                w.Write((ushort)bytes.Length);
                w.Write(bytes);
            }
        }

        private static byte[] Done(ushort status, ushort command, long count)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write((byte)0xFD);
            w.Write(status);
            w.Write(command);
            w.Write(count);
            return ms.ToArray();
        }

        private static void Error(MemoryStream ms, string message)
        {
            MemoryStream body = new MemoryStream();
            BinaryWriter w = new BinaryWriter(body);
            w.Write(50000);             // number
            w.Write((byte)1);           // state
            w.Write((byte)16);          // class: the client throws SqlException
            w.Write((ushort)message.Length);
            w.Write(Encoding.Unicode.GetBytes(message));
            BVarChar(w, "SqlServer");
            BVarChar(w, "");
            w.Write(1);                 // line number
            Token(ms, 0xAA, body.ToArray());
        }

        private static void Token(MemoryStream ms, byte token, byte[] body)
        {
            ms.WriteByte(token);
            ms.WriteByte((byte)body.Length);
            ms.WriteByte((byte)(body.Length >> 8));
            ms.Write(body);
        }

        private static void BVarChar(BinaryWriter w, string s)
        {
            w.Write((byte)s.Length);
            w.Write(Encoding.Unicode.GetBytes(s));
        }
    }
}
