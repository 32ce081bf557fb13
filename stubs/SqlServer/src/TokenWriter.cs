// Stand-in for Microsoft SQL Server: the TDS token stream of the server's replies.

using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SqlServer
{
    /// <summary>
    /// SQL types the stand-in sends.
    /// </summary>
    internal enum ColumnKind
    {
        Int,
        BigInt,
        Bit,
        Float,
        DateTime,
        NVarChar
    }

    /// <summary>
    /// One column of a result set.
    /// </summary>
    internal class ResultColumn
    {
        public string Name;
        public ColumnKind Kind;
        /// <summary>
        /// Nvarchar: max bytes, 0xFFFF for nvarchar(max).
        /// </summary>
        public int MaxBytes;
    }

    /// <summary>
    /// Builds the payload of one reply message (little-endian tokens).
    /// </summary>
    internal class TokenWriter
    {
        #region Constants

        public const byte TokenDone = 0xFD;
        public const byte TokenDoneProc = 0xFE;
        public const byte TokenDoneInProc = 0xFF;

        public const ushort DoneMore = 0x01;
        public const ushort DoneError = 0x02;
        public const ushort DoneCount = 0x10;
        public const ushort DoneAttention = 0x20;

        /// <summary>
        /// SQL_Latin1_General_CP1_CI_AS.
        /// </summary>
        public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        private static readonly DateTime sqlEpoch = new DateTime(1900, 1, 1);
        private static readonly DateTime sqlMinDate = new DateTime(1753, 1, 1);

        #endregion

        #region Private Members

        private readonly MemoryStream stream = new MemoryStream();
        private long lastDoneStatus = -1;

        #endregion

        #region Properties

        public long Length
        {
            get { return stream.Length; }
        }

        #endregion

        #region Primitive Writers

        public void Byte(byte value)
        {
            stream.WriteByte(value);
        }

        public void Bytes(byte[] value)
        {
            stream.Write(value, 0, value.Length);
        }

        public void UInt16(int value)
        {
            Byte((byte)value);
            Byte((byte)(value >> 8));
        }

        public void Int32(int value)
        {
            Bytes(BitConverter.GetBytes(value));
        }

        public void Int64(long value)
        {
            Bytes(BitConverter.GetBytes(value));
        }

        /// <summary>
        /// B_VARCHAR: length in characters (byte), UTF-16LE.
        /// </summary>
        public void BVarChar(string value)
        {
            value = value ?? "";
            if (value.Length > 255)
            {
                value = value.Substring(0, 255);
            }
            Byte((byte)value.Length);
            Bytes(Encoding.Unicode.GetBytes(value));
        }

        /// <summary>
        /// US_VARCHAR: length in characters (U16), UTF-16LE.
        /// </summary>
        public void UsVarChar(string value)
        {
            value = value ?? "";
            UInt16(value.Length);
            Bytes(Encoding.Unicode.GetBytes(value));
        }

        public byte[] ToArray()
        {
            return stream.ToArray();
        }

        #endregion

        #region Tokens

        /// <summary>
        /// DONE, DONEPROC or DONEINPROC; remembers where its status is, so the MORE bit can be cleared.
        /// </summary>
        public void Done(byte token, ushort status, ushort curCmd, long rowCount)
        {
            Byte(token);
            lastDoneStatus = stream.Position;
            UInt16(status);
            UInt16(curCmd);
            Int64(rowCount);
        }

        /// <summary>
        /// The last DONE written becomes the final one of the message.
        /// </summary>
        public void ClearMoreOnLastDone()
        {
            if (lastDoneStatus < 0)
            {
                return;
            }
            byte[] buffer = stream.GetBuffer();
            buffer[lastDoneStatus] = (byte)(buffer[lastDoneStatus] & ~DoneMore);
        }

        /// <summary>
        /// ERROR (0xAA) or INFO (0xAB).
        /// </summary>
        public void Error(int number, byte state, byte errorClass, string message, string procedure)
        {
            string server = Environment.MachineName;
            message = message ?? "";
            if (message.Length > 4000)
            {
                message = message.Substring(0, 4000);
            }
            procedure = procedure ?? "";
            Byte(errorClass >= 11 ? (byte)0xAA : (byte)0xAB);
            UInt16(4 + 1 + 1 + 2 + message.Length * 2 + 1 + Math.Min(server.Length, 255) * 2 + 1 + Math.Min(procedure.Length, 255) * 2 + 4);
            Int32(number);
            Byte(state);
            Byte(errorClass);
            UsVarChar(message);
            BVarChar(server);
            BVarChar(procedure);
            Int32(1);
        }

        /// <summary>
        /// ENVCHANGE with B_VARCHAR values (types 1, 2, 4).
        /// </summary>
        public void EnvChange(byte type, string newValue, string oldValue)
        {
            newValue = newValue ?? "";
            oldValue = oldValue ?? "";
            Byte(0xE3);
            UInt16(1 + 1 + newValue.Length * 2 + 1 + oldValue.Length * 2);
            Byte(type);
            BVarChar(newValue);
            BVarChar(oldValue);
        }

        /// <summary>
        /// ENVCHANGE with B_VARBYTE values (types 7, 8, 9, 10).
        /// </summary>
        public void EnvChange(byte type, byte[] newValue, byte[] oldValue)
        {
            newValue = newValue ?? new byte[0];
            oldValue = oldValue ?? new byte[0];
            Byte(0xE3);
            UInt16(1 + 1 + newValue.Length + 1 + oldValue.Length);
            Byte(type);
            Byte((byte)newValue.Length);
            Bytes(newValue);
            Byte((byte)oldValue.Length);
            Bytes(oldValue);
        }

        /// <summary>
        /// LOGINACK: TDS 7.4, "Microsoft SQL Server" 15.0.2000.
        /// </summary>
        public void LoginAck()
        {
            const string program = "Microsoft SQL Server";
            Byte(0xAD);
            UInt16(1 + 4 + 1 + program.Length * 2 + 4);
            Byte(1);
            Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            BVarChar(program);
            Bytes(new byte[] { 15, 0, 0x07, 0xD0 });
        }

        public void ReturnStatus(int value)
        {
            Byte(0x79);
            Int32(value);
        }

        /// <summary>
        /// COLMETADATA.
        /// </summary>
        public void ColMetadata(IList<ResultColumn> columns)
        {
            Byte(0x81);
            UInt16(columns.Count);
            foreach (ResultColumn column in columns)
            {
                Int32(0);
                UInt16(0x0009);
                switch (column.Kind)
                {
                    case ColumnKind.Int:
                        Byte(0x26);
                        Byte(4);
                        break;
                    case ColumnKind.BigInt:
                        Byte(0x26);
                        Byte(8);
                        break;
                    case ColumnKind.Bit:
                        Byte(0x68);
                        Byte(1);
                        break;
                    case ColumnKind.Float:
                        Byte(0x6D);
                        Byte(8);
                        break;
                    case ColumnKind.DateTime:
                        Byte(0x6F);
                        Byte(8);
                        break;
                    default:
                        Byte(0xE7);
                        UInt16(column.MaxBytes);
                        Bytes(Collation);
                        break;
                }
                BVarChar(column.Name);
            }
        }

        /// <summary>
        /// ROW; the values are already of the column's .NET type or DBNull.
        /// </summary>
        public void Row(IList<ResultColumn> columns, object[] values)
        {
            Byte(0xD1);
            for (int i = 0; i < columns.Count; i++)
            {
                object value = values[i];
                bool isNull = value == null || value is DBNull;
                switch (columns[i].Kind)
                {
                    case ColumnKind.Int:
                        if (isNull)
                        {
                            Byte(0);
                        }
                        else
                        {
                            Byte(4);
                            Int32((int)value);
                        }
                        break;
                    case ColumnKind.BigInt:
                        if (isNull)
                        {
                            Byte(0);
                        }
                        else
                        {
                            Byte(8);
                            Int64((long)value);
                        }
                        break;
                    case ColumnKind.Bit:
                        if (isNull)
                        {
                            Byte(0);
                        }
                        else
                        {
                            Byte(1);
                            Byte((bool)value ? (byte)1 : (byte)0);
                        }
                        break;
                    case ColumnKind.Float:
                        if (isNull)
                        {
                            Byte(0);
                        }
                        else
                        {
                            Byte(8);
                            Bytes(BitConverter.GetBytes((double)value));
                        }
                        break;
                    case ColumnKind.DateTime:
                        if (isNull)
                        {
                            Byte(0);
                        }
                        else
                        {
                            Byte(8);
                            WriteDateTime((DateTime)value);
                        }
                        break;
                    default:
                        WriteNVarChar(columns[i].MaxBytes, isNull ? null : (string)value);
                        break;
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Datetime: days since 1900-01-01 and 1/300 s since midnight (rounded).
        /// </summary>
        private void WriteDateTime(DateTime value)
        {
            long ticks300 = (long)Math.Round(value.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond, MidpointRounding.AwayFromZero);
            DateTime day = value.Date;
            if (ticks300 >= 300L * 86400)
            {
                ticks300 = 0;
                day = day.AddDays(1);
            }
            Int32((int)(day - sqlEpoch).TotalDays);
            Int32((int)ticks300);
        }

        private void WriteNVarChar(int maxBytes, string value)
        {
            if (maxBytes != 0xFFFF)
            {
                if (value == null)
                {
                    UInt16(0xFFFF);
                    return;
                }
                byte[] data = Encoding.Unicode.GetBytes(value);
                UInt16(data.Length);
                Bytes(data);
                return;
            }

            // nvarchar(max): PLP
            if (value == null)
            {
                Int64(-1);
                return;
            }
            byte[] plp = Encoding.Unicode.GetBytes(value);
            Int64(plp.Length);
            if (plp.Length > 0)
            {
                Int32(plp.Length);
                Bytes(plp);
            }
            Int32(0);
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Whether a DateTime can go out as SQL Server datetime.
        /// </summary>
        internal static bool IsSendableDate(DateTime value)
        {
            return value >= sqlMinDate;
        }

        #endregion
    }
}
