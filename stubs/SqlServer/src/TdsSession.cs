// Stand-in for Microsoft SQL Server: one TDS 7.4 connection as Mono's System.Data.SqlClient speaks it
// (packets, PRELOGIN, LOGIN7, SQL batch, RPC sp_executesql, attention, transaction manager).

using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace SqlServer
{
    /// <summary>
    /// One client connection, run on its own thread.
    /// </summary>
    internal class TdsSession
    {
        #region Constants

        private const byte PacketSqlBatch = 0x01;
        private const byte PacketRpc = 0x03;
        private const byte PacketReply = 0x04;
        private const byte PacketAttention = 0x06;
        private const byte PacketTransaction = 0x0E;
        private const byte PacketLogin7 = 0x10;
        private const byte PacketPrelogin = 0x12;

        private const byte StatusEndOfMessage = 0x01;
        private const byte StatusResetConnection = 0x08;
        private const byte StatusResetKeepTransaction = 0x10;

        private const int RpcExecuteSql = 10;

        private static readonly string[] procedureNames =
        {
            "", "sp_cursor", "sp_cursoropen", "sp_cursorprepare", "sp_cursorexecute", "sp_cursorprepexec", "sp_cursorunprepare",
            "sp_cursorfetch", "sp_cursoroption", "sp_cursorclose", "sp_executesql", "sp_prepare", "sp_execute", "sp_prepexec",
            "sp_prepexecrpc", "sp_unprepare"
        };

        #endregion

        #region Private Members

        private readonly TcpClient client;
        private readonly ServerSettings settings;
        private readonly DataFolder folder;
        private readonly int spid;
        private NetworkStream stream;
        private int packetSize = 4096;
        private byte packetId = 1;
        private SqlSession sql;

        #endregion

        #region Constructors

        public TdsSession(TcpClient client, ServerSettings settings, int spid)
        {
            this.client = client;
            this.settings = settings;
            this.spid = spid;
            folder = new DataFolder(settings.DataFolder);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Reads and answers messages until the client leaves or the login fails.
        /// </summary>
        public void Run()
        {
            try
            {
                stream = client.GetStream();
                byte type;
                byte status;
                byte[] payload;
                while (ReadMessage(out type, out status, out payload))
                {
                    if (!Dispatch(type, status, payload))
                    {
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                if (settings.Verbose || !(e is IOException || e is SocketException || e is ObjectDisposedException))
                {
                    Program.Log("session {0}: {1}", spid, e);
                }
            }
            finally
            {
                if (sql != null)
                {
                    sql.Dispose();
                }
                client.Close();
            }
        }

        #endregion

        #region Messages

        private bool Dispatch(byte type, byte status, byte[] payload)
        {
            TokenWriter writer = new TokenWriter();
            switch (type)
            {
                case PacketPrelogin:
                    Send(PreloginReply());
                    return true;

                case PacketLogin7:
                    return Login(payload);

                case PacketAttention:
                    writer.Done(TokenWriter.TokenDone, TokenWriter.DoneAttention, 0, 0);
                    Send(writer.ToArray());
                    return true;

                case PacketSqlBatch:
                case PacketRpc:
                case PacketTransaction:
                    if (sql == null)
                    {
                        return false;
                    }
                    if ((status & (StatusResetConnection | StatusResetKeepTransaction)) != 0)
                    {
                        sql.Reset((status & StatusResetConnection) != 0);
                    }
                    int start = HeadersLength(payload);
                    try
                    {
                        if (type == PacketSqlBatch)
                        {
                            sql.ExecuteBatch(Encoding.Unicode.GetString(payload, start, payload.Length - start), writer);
                        }
                        else if (type == PacketRpc)
                        {
                            Rpc(payload, start, writer);
                        }
                        else
                        {
                            sql.TransactionRequest(payload.Length >= start + 2 ? BitConverter.ToUInt16(payload, start) : -1, writer);
                        }
                    }
                    catch (Exception e)
                    {
                        if (!(e is ServerError) && settings.Verbose)
                        {
                            Program.Log("session {0}: {1}", spid, e);
                        }
                        ServerError error = e as ServerError ?? new ServerError(50000, 16, e.Message);
                        SqlSession.WriteError(writer, error);
                        writer.Done(TokenWriter.TokenDone, TokenWriter.DoneError, 0, 0);
                    }
                    writer.ClearMoreOnLastDone();
                    Send(writer.ToArray());
                    return true;

                default:
                    Program.Log("session {0}: unsupported message type 0x{1:X2}, closing", spid, type);
                    return false;
            }
        }

        /// <summary>
        /// ALL_HEADERS: its total length (U32, itself included) is skipped.
        /// </summary>
        private static int HeadersLength(byte[] payload)
        {
            if (payload.Length < 4)
            {
                return 0;
            }
            int length = BitConverter.ToInt32(payload, 0);
            return length >= 4 && length <= payload.Length ? length : 0;
        }

        #endregion

        #region PRELOGIN and LOGIN7

        /// <summary>
        /// VERSION 15.0.2000, ENCRYPTION NOT_SUP (the login then comes in clear), INSTOPT 0, THREADID, MARS 0.
        /// </summary>
        private static byte[] PreloginReply()
        {
            byte[][] options =
            {
                new byte[] { 0x0F, 0x00, 0x07, 0xD0, 0x00, 0x00 },
                new byte[] { 0x02 },
                new byte[] { 0x00 },
                new byte[0],
                new byte[] { 0x00 }
            };
            MemoryStream reply = new MemoryStream();
            int offset = options.Length * 5 + 1;
            for (int i = 0; i < options.Length; i++)
            {
                reply.WriteByte((byte)i);
                reply.WriteByte((byte)(offset >> 8));
                reply.WriteByte((byte)offset);
                reply.WriteByte((byte)(options[i].Length >> 8));
                reply.WriteByte((byte)options[i].Length);
                offset += options[i].Length;
            }
            reply.WriteByte(0xFF);
            foreach (byte[] option in options)
            {
                reply.Write(option, 0, option.Length);
            }
            return reply.ToArray();
        }

        /// <summary>
        /// Checks the login and opens the database; a failure is answered and closes the connection.
        /// </summary>
        private bool Login(byte[] payload)
        {
            TokenWriter writer = new TokenWriter();
            if (payload.Length < 94)
            {
                return false;
            }
            uint requestedSize = BitConverter.ToUInt32(payload, 8);
            bool integrated = (payload[25] & 0x80) != 0;
            string user = LoginString(payload, 40);
            string password = LoginPassword(payload, 44);
            string database = LoginString(payload, 68);
            if (database.Length == 0)
            {
                database = DataFolder.Master;
            }
            if (settings.Verbose)
            {
                Program.Log("session {0}: login '{1}' database '{2}'", spid, user, database);
            }

            if (integrated || !string.Equals(user, settings.User, StringComparison.OrdinalIgnoreCase) || password != settings.Password)
            {
                return LoginFailed(writer, user, null);
            }
            string stored = folder.Find(database);
            if (stored == null)
            {
                return LoginFailed(writer, user, database);
            }
            sql = new SqlSession(folder, stored, settings.Verbose);

            int newSize = requestedSize >= 512 && requestedSize <= 32767 ? (int)requestedSize : 4096;
            writer.EnvChange(1, stored, DataFolder.Master);
            writer.EnvChange(7, TokenWriter.Collation, null);
            writer.EnvChange(2, "us_english", "");
            writer.LoginAck();
            writer.EnvChange(4, newSize.ToString(), packetSize.ToString());
            writer.Done(TokenWriter.TokenDone, 0, 0, 0);
            Send(writer.ToArray());
            packetSize = newSize;
            return true;
        }

        private bool LoginFailed(TokenWriter writer, string user, string database)
        {
            if (database != null)
            {
                writer.Error(4060, 1, 11, string.Format("Cannot open database \"{0}\" requested by the login. The login failed.", database), "");
            }
            writer.Error(18456, 1, 14, string.Format("Login failed for user '{0}'.", user), "");
            writer.Done(TokenWriter.TokenDone, TokenWriter.DoneError, 0, 0);
            Send(writer.ToArray());
            return false;
        }

        /// <summary>
        /// A LOGIN7 string: offset and length (characters) at the given place, UTF-16LE.
        /// </summary>
        private static string LoginString(byte[] payload, int at)
        {
            int offset = BitConverter.ToUInt16(payload, at);
            int length = BitConverter.ToUInt16(payload, at + 2) * 2;
            if (length == 0 || offset + length > payload.Length)
            {
                return "";
            }
            return Encoding.Unicode.GetString(payload, offset, length);
        }

        /// <summary>
        /// The password: each byte XOR 0xA5, then its nibbles swapped.
        /// </summary>
        private static string LoginPassword(byte[] payload, int at)
        {
            int offset = BitConverter.ToUInt16(payload, at);
            int length = BitConverter.ToUInt16(payload, at + 2) * 2;
            if (length == 0 || offset + length > payload.Length)
            {
                return "";
            }
            byte[] data = new byte[length];
            for (int i = 0; i < length; i++)
            {
                int b = payload[offset + i] ^ 0xA5;
                data[i] = (byte)(((b & 0x0F) << 4) | (b >> 4));
            }
            return Encoding.Unicode.GetString(data);
        }

        #endregion

        #region RPC

        /// <summary>
        /// One or more RPCs (separated by 0xFF); only sp_executesql without output parameters is served.
        /// </summary>
        private void Rpc(byte[] payload, int start, TokenWriter writer)
        {
            PayloadReader reader = new PayloadReader(payload, start);
            while (!reader.AtEnd)
            {
                string name;
                int nameLength = reader.UInt16();
                if (nameLength == 0xFFFF)
                {
                    int id = reader.UInt16();
                    name = id == RpcExecuteSql ? "sp_executesql" : id < procedureNames.Length ? procedureNames[id] : id.ToString();
                }
                else
                {
                    name = reader.Unicode(nameLength);
                }
                reader.UInt16();

                List<object> values = new List<object>();
                List<string> names = new List<string>();
                bool output = false;
                while (!reader.AtEnd && reader.Peek() != 0xFF)
                {
                    names.Add(reader.Unicode(reader.Byte()));
                    output |= (reader.Byte() & 0x01) != 0;
                    values.Add(reader.Value());
                }
                if (!reader.AtEnd)
                {
                    reader.Byte();
                }

                string shortName = name.Substring(name.LastIndexOf('.') + 1);
                if (output || !string.Equals(shortName, "sp_executesql", StringComparison.OrdinalIgnoreCase) || values.Count == 0)
                {
                    SqlSession.WriteError(writer, new ServerError(2812, 16, string.Format("Could not find stored procedure '{0}'.", name)));
                    writer.Done(TokenWriter.TokenDoneProc, TokenWriter.DoneError, 0, 0);
                    return;
                }

                Dictionary<string, object> parameters = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                for (int i = 2; i < values.Count; i++)
                {
                    string parameter = names[i].StartsWith("@", StringComparison.Ordinal) ? names[i] : "@" + names[i];
                    parameters[parameter] = values[i];
                }
                sql.ExecuteSql(values[0] as string ?? "", parameters, writer);
            }
        }

        /// <summary>
        /// Reads an RPC's TYPE_INFO and value; values come back ready to bind (bool as 0/1, DateTime as text).
        /// </summary>
        private class PayloadReader
        {
            private readonly byte[] data;
            private int position;

            public PayloadReader(byte[] data, int position)
            {
                this.data = data;
                this.position = position;
            }

            public bool AtEnd
            {
                get { return position >= data.Length; }
            }

            public byte Peek()
            {
                return data[position];
            }

            public byte Byte()
            {
                Need(1);
                return data[position++];
            }

            public int UInt16()
            {
                Need(2);
                int value = BitConverter.ToUInt16(data, position);
                position += 2;
                return value;
            }

            public byte[] Bytes(int count)
            {
                Need(count);
                byte[] value = new byte[count];
                Buffer.BlockCopy(data, position, value, 0, count);
                position += count;
                return value;
            }

            public string Unicode(int characters)
            {
                return Encoding.Unicode.GetString(Bytes(characters * 2));
            }

            public object Value()
            {
                byte type = Byte();
                switch (type)
                {
                    case 0x26:
                        Byte();
                        return Integer(Byte());
                    case 0x30:
                        return Integer(1);
                    case 0x34:
                        return Integer(2);
                    case 0x38:
                        return Integer(4);
                    case 0x7F:
                        return Integer(8);
                    case 0x68:
                        Byte();
                        return Integer(Byte());
                    case 0x32:
                        return Integer(1);
                    case 0x6D:
                        Byte();
                        return Real(Byte());
                    case 0x3E:
                        return Real(8);
                    case 0x3B:
                        return Real(4);
                    case 0x6F:
                        Byte();
                        return Date(Byte());
                    case 0x3D:
                        return Date(8);
                    case 0x3A:
                        return Date(4);
                    case 0xE7:
                    case 0xEF:
                        int maxLength = UInt16();
                        Bytes(5);
                        if (maxLength == 0xFFFF)
                        {
                            return Plp();
                        }
                        int length = UInt16();
                        return length == 0xFFFF ? null : Encoding.Unicode.GetString(Bytes(length));
                    case 0x63:
                        Bytes(4);
                        Bytes(5);
                        int textLength = BitConverter.ToInt32(Bytes(4), 0);
                        return textLength < 0 ? null : Encoding.Unicode.GetString(Bytes(textLength));
                    default:
                        throw new ServerError(8016, 16, string.Format("The incoming tabular data stream (TDS) remote procedure call (RPC) protocol stream is incorrect. Type 0x{0:X2} is not supported by the stand-in.", type));
                }
            }

            private object Integer(int length)
            {
                byte[] value = Bytes(length);
                switch (length)
                {
                    case 0:
                        return null;
                    case 1:
                        return (long)value[0];
                    case 2:
                        return (long)BitConverter.ToInt16(value, 0);
                    case 4:
                        return (long)BitConverter.ToInt32(value, 0);
                    default:
                        return BitConverter.ToInt64(value, 0);
                }
            }

            private object Real(int length)
            {
                byte[] value = Bytes(length);
                if (length == 0)
                {
                    return null;
                }
                return length == 4 ? (double)BitConverter.ToSingle(value, 0) : BitConverter.ToDouble(value, 0);
            }

            private object Date(int length)
            {
                byte[] value = Bytes(length);
                DateTime date;
                if (length == 0)
                {
                    return null;
                }
                if (length == 4)
                {
                    date = new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(value, 0)).AddMinutes(BitConverter.ToUInt16(value, 2));
                }
                else
                {
                    long ticks300 = BitConverter.ToUInt32(value, 4);
                    date = new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(value, 0))
                        .AddTicks((long)Math.Round(ticks300 * (double)TimeSpan.TicksPerSecond / 300.0 / TimeSpan.TicksPerMillisecond) * TimeSpan.TicksPerMillisecond);
                }
                return date.ToString(SqlTranslator.DateTimeFormat, System.Globalization.CultureInfo.InvariantCulture);
            }

            private object Plp()
            {
                Need(8);
                ulong total = BitConverter.ToUInt64(data, position);
                position += 8;
                if (total == ulong.MaxValue)
                {
                    return null;
                }
                MemoryStream text = new MemoryStream();
                while (true)
                {
                    Need(4);
                    int chunk = BitConverter.ToInt32(data, position);
                    position += 4;
                    if (chunk == 0)
                    {
                        break;
                    }
                    byte[] part = Bytes(chunk);
                    text.Write(part, 0, part.Length);
                }
                return Encoding.Unicode.GetString(text.ToArray());
            }

            private void Need(int count)
            {
                if (count < 0 || position + count > data.Length)
                {
                    throw new ServerError(8016, 16, "The incoming tabular data stream (TDS) remote procedure call (RPC) protocol stream is incorrect.");
                }
            }
        }

        #endregion

        #region Packets

        /// <summary>
        /// One message: packets up to EOM; the type and status of its first packet.
        /// </summary>
        private bool ReadMessage(out byte type, out byte status, out byte[] payload)
        {
            type = 0;
            status = 0;
            payload = null;
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            bool first = true;
            while (true)
            {
                if (!ReadExactly(header, 8))
                {
                    return false;
                }
                int length = (header[2] << 8) | header[3];
                if (length < 8)
                {
                    return false;
                }
                byte[] data = new byte[length - 8];
                if (!ReadExactly(data, data.Length))
                {
                    return false;
                }
                if (first)
                {
                    type = header[0];
                    status = header[1];
                    first = false;
                }
                message.Write(data, 0, data.Length);
                if ((header[1] & StatusEndOfMessage) != 0)
                {
                    break;
                }
            }
            payload = message.ToArray();
            return true;
        }

        private bool ReadExactly(byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0)
                {
                    return false;
                }
                read += n;
            }
            return true;
        }

        /// <summary>
        /// A reply (type 0x04) split at the packet size, EOM on the last packet.
        /// </summary>
        private void Send(byte[] payload)
        {
            int chunk = packetSize - 8;
            int offset = 0;
            do
            {
                int count = Math.Min(chunk, payload.Length - offset);
                bool last = offset + count >= payload.Length;
                byte[] packet = new byte[count + 8];
                packet[0] = PacketReply;
                packet[1] = last ? StatusEndOfMessage : (byte)0;
                packet[2] = (byte)((count + 8) >> 8);
                packet[3] = (byte)(count + 8);
                packet[4] = (byte)(spid >> 8);
                packet[5] = (byte)spid;
                packet[6] = packetId++;
                packet[7] = 0;
                Buffer.BlockCopy(payload, offset, packet, 8, count);
                stream.Write(packet, 0, packet.Length);
                offset += count;
            }
            while (offset < payload.Length);
        }

        #endregion
    }
}
