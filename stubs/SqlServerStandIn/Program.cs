// A stand-in for SQL Server, for trying and testing CodeGenerator where no SQL Server can be had. It
// speaks enough TDS, on 127.0.0.1 and without encryption, for System.Data.SqlClient to log in (any
// user and password) and to run the schema queries of GetSchema for Tables, Columns, IndexColumns and
// ForeignKeys and selects on the key constraints, answered from the tables that a CREATE TABLE script
// makes (Schema.cs). It answers nothing else: every other request gets a TDS error.
// Start: SqlServerStandIn.exe PORT SCRIPT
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
            Schema schema;
            try
            {
                schema = new Schema(File.ReadAllText(args[1]));
            }
            catch (FormatException e)
            {
                Console.Error.WriteLine(e.Message);
                return 1;
            }
            TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1," + args[0]);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => new Session(client.GetStream(), schema).Run()) { IsBackground = true }.Start();
            }
        }
    }

    /// <summary>
    /// One client connection: reads its TDS messages and answers each.
    /// </summary>
    class Session
    {
        // PRELOGIN answer: VERSION 10.50.1600, ENCRYPTION not supported, INSTOPT, THREADID, MARS off.
        static readonly byte[] Prelogin = { 0, 0, 26, 0, 6, 1, 0, 32, 0, 1, 2, 0, 33, 0, 1, 3, 0, 34, 0, 4, 4, 0, 38, 0, 1, 0xFF,
            10, 50, 0x06, 0x40, 0, 0, 2, 0, 0, 0, 0, 0, 0 };
        static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        static readonly HashSet<string> IntColumns = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "ORDINAL_POSITION", "CHARACTER_MAXIMUM_LENGTH",
            "NUMERIC_PRECISION", "NUMERIC_SCALE" };

        readonly Stream stream;
        readonly Schema schema;
        string catalog = "";

        public Session(Stream stream, Schema schema)
        {
            this.stream = stream;
            this.schema = schema;
        }

        public void Run()
        {
            try
            {
                byte type;
                byte[] message;
                while ((message = Read(out type)) != null)
                {
                    // An attention (cancel) message falls to the error reply too, whereas SQL
                    // Server acknowledges it with a DONE token carrying the attention flag.
                    if (type == 0x12)
                        Send(Prelogin);
                    else if (type == 0x10)
                        Send(Login(message));
                    else if (type == 0x03)
                        Send(Rpc(message));
                    else
                        Send(Error("Only the schema queries of GetSchema are served here."));
                }
            }
            catch (IOException)
            {
            }
            finally
            {
                stream.Close();
            }
        }

        byte[] Read(out byte type)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            type = 0;
            do
            {
                if (!Fill(header))
                    return null;
                type = header[0];
                byte[] body = new byte[(header[2] << 8 | header[3]) - 8];
                if (!Fill(body))
                    return null;
                message.Write(body, 0, body.Length);
            } while ((header[1] & 1) == 0);
            return message.ToArray();
        }

        bool Fill(byte[] buffer)
        {
            for (int n = 0, r; n < buffer.Length; n += r)
                if ((r = stream.Read(buffer, n, buffer.Length - n)) == 0)
                    return false;
            return true;
        }

        void Send(byte[] payload)
        {
            int at = 0;
            byte id = 1;
            do
            {
                int n = Math.Min(4088, payload.Length - at);
                byte[] packet = new byte[n + 8];
                packet[0] = 4;
                packet[1] = (byte)(at + n == payload.Length ? 1 : 0);
                packet[2] = (byte)((n + 8) >> 8);
                packet[3] = (byte)(n + 8);
                packet[6] = id++;
                Array.Copy(payload, at, packet, 8, n);
                stream.Write(packet, 0, packet.Length);
                at += n;
            } while (at < payload.Length);
        }

        byte[] Login(byte[] login)
        {
            // The database of the connection string: offset and length in characters at 68 of LOGIN7.
            catalog = Encoding.Unicode.GetString(login, BitConverter.ToUInt16(login, 68), BitConverter.ToUInt16(login, 70) * 2);
            MemoryStream answer = new MemoryStream();
            BinaryWriter w = new BinaryWriter(answer);
            Token(w, 0xE3, b => { b.Write((byte)1); BVarChar(b, catalog); BVarChar(b, "master"); });
            // The packet size is always reported as 4096 whatever the client requested, matching
            // Send's packets, whereas SQL Server grants the requested size within its limits.
            Token(w, 0xE3, b => { b.Write((byte)4); BVarChar(b, "4096"); BVarChar(b, "4096"); });
            Token(w, 0xE3, b => { b.Write((byte)7); b.Write((byte)5); b.Write(Collation); b.Write((byte)0); });
            Token(w, 0xAD, b =>
            {
                b.Write((byte)1);
                b.Write(new byte[] { 0x73, 0x0B, 0x00, 0x03 });
                BVarChar(b, "SqlServerStandIn");
                b.Write(new byte[] { 0x0A, 0x32, 0x06, 0x40 });
            });
            Done(w, 0xFD, 0, 0, 0);
            return answer.ToArray();
        }

        byte[] Rpc(byte[] rpc)
        {
            BinaryReader r = new BinaryReader(new MemoryStream(rpc));
            r.ReadBytes(r.ReadInt32() - 4);
            if (r.ReadUInt16() != 0xFFFF || r.ReadUInt16() != 10)
                return Error("Only sp_executesql is served here.");
            r.ReadUInt16();
            List<string> values = new List<string>();
            Dictionary<string, string> parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            while (r.BaseStream.Position < rpc.Length)
            {
                string name = Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2));
                r.ReadByte();
                if (r.ReadByte() != 0xE7)
                    return Error("Only nvarchar parameters are served here.");
                r.ReadBytes(7);
                int length = r.ReadUInt16();
                string value = length == 0xFFFF ? null : Encoding.Unicode.GetString(r.ReadBytes(length));
                values.Add(value);
                if (name.Length > 0)
                    parameters[name] = value;
            }
            string[] columns;
            List<object[]> rows;
            try
            {
                rows = schema.Query(values[0], parameters, catalog, out columns);
            }
            catch (Exception e)
            {
                return Error(e.Message);
            }
            MemoryStream answer = new MemoryStream();
            BinaryWriter w = new BinaryWriter(answer);
            w.Write((byte)0x81);
            w.Write((ushort)columns.Length);
            foreach (string column in columns)
            {
                w.Write(0);
                w.Write((ushort)1);
                // Column types come from a fixed name list, not from the query: names in
                // IntColumns are sent as 4-byte ints and all other columns as nvarchar. SQL Server
                // sends each column's own type.
                if (IntColumns.Contains(column))
                    w.Write(new byte[] { 0x26, 4 });
                else
                {
                    w.Write((byte)0xE7);
                    w.Write((ushort)256);
                    w.Write(Collation);
                }
                BVarChar(w, column);
            }
            foreach (object[] row in rows)
            {
                w.Write((byte)0xD1);
                for (int i = 0; i < row.Length; i++)
                    if (IntColumns.Contains(columns[i]))
                    {
                        w.Write((byte)(row[i] == null ? 0 : 4));
                        if (row[i] != null)
                            w.Write((int)row[i]);
                    }
                    else if (row[i] == null)
                        w.Write((ushort)0xFFFF);
                    else
                    {
                        byte[] text = Encoding.Unicode.GetBytes((string)row[i]);
                        w.Write((ushort)text.Length);
                        w.Write(text);
                    }
            }
            Done(w, 0xFF, 0x10, 0xC1, rows.Count);
            w.Write((byte)0x79);
            w.Write(0);
            Done(w, 0xFE, 0, 0xE0, 0);
            return answer.ToArray();
        }

        static byte[] Error(string message)
        {
            MemoryStream answer = new MemoryStream();
            BinaryWriter w = new BinaryWriter(answer);
            Token(w, 0xAA, b =>
            {
                b.Write(50000);
                b.Write((byte)1);
                b.Write((byte)16);
                b.Write((ushort)message.Length);
                b.Write(Encoding.Unicode.GetBytes(message));
                BVarChar(b, "SqlServerStandIn");
                BVarChar(b, "");
                b.Write(1);
            });
            Done(w, 0xFD, 2, 0, 0);
            return answer.ToArray();
        }

        static void Token(BinaryWriter w, byte token, Action<BinaryWriter> write)
        {
            MemoryStream body = new MemoryStream();
            write(new BinaryWriter(body));
            w.Write(token);
            w.Write((ushort)body.Length);
            w.Write(body.ToArray());
        }

        static void Done(BinaryWriter w, byte token, ushort status, ushort command, long count)
        {
            w.Write(token);
            w.Write(status);
            w.Write(command);
            w.Write(count);
        }

        static void BVarChar(BinaryWriter w, string text)
        {
            w.Write((byte)text.Length);
            w.Write(Encoding.Unicode.GetBytes(text));
        }
    }
}
