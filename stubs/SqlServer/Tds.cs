// Stand-in for SQL Server: the TDS side of a session (packets, PRELOGIN, LOGIN7, RPC parameters and the
// tokens of a response), as far as System.Data.SqlClient uses it.
using System.Text;

namespace SqlServerStandIn;

public class TdsMessage
{
    public byte Type;
    public byte Status;
    public byte[] Data;
}

public class TdsColumn
{
    public string Name;
    public char Kind; // i: int, l: bigint, f: float, s: nvarchar(max), b: varbinary(max)
}

/// <summary>Reads TDS messages from the client and writes response packets to it.</summary>
public class TdsStream
{
    public const byte Batch = 0x01, Rpc = 0x03, Reply = 0x04, Attention = 0x06, Login7 = 0x10, PreLogin = 0x12;
    public const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10;
    private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

    private readonly Stream _stream;
    private readonly MemoryStream _out = new MemoryStream();
    private byte _packetId;
    public int PacketSize = 4096;
    public int Spid;

    public TdsStream(Stream stream)
    {
        _stream = stream;
    }

    public TdsMessage Read()
    {
        var message = new TdsMessage();
        var data = new MemoryStream();
        byte[] header = new byte[8];
        do
        {
            if (!Fill(header))
                return null;
            message.Type = header[0];
            message.Status |= header[1];
            byte[] body = new byte[((header[2] << 8) | header[3]) - 8];
            if (!Fill(body))
                return null;
            data.Write(body);
        } while ((header[1] & 0x01) == 0);
        message.Data = data.ToArray();
        return message;
    }

    private bool Fill(byte[] buffer)
    {
        int read = 0;
        while (read < buffer.Length)
        {
            int n = _stream.Read(buffer, read, buffer.Length - read);
            if (n == 0)
                return false;
            read += n;
        }
        return true;
    }

    #region Writing

    public void Byte(int value) => _out.WriteByte((byte)value);
    public void UShort(int value) { Byte(value); Byte(value >> 8); }
    public void Int(long value) { UShort((int)value); UShort((int)(value >> 16)); }
    public void Long(long value) { Int(value); Int(value >> 32); }
    public void Bytes(byte[] value) => _out.Write(value);
    public void BVarChar(string value) { Byte(value.Length); Bytes(Encoding.Unicode.GetBytes(value)); }
    public void UsVarChar(string value) { UShort(value.Length); Bytes(Encoding.Unicode.GetBytes(value)); }

    /// <summary>Sends what is written so far; the last packet of a response carries end of message.</summary>
    public void Flush(bool endOfMessage)
    {
        byte[] data = _out.ToArray();
        _out.SetLength(0);
        int offset = 0;
        do
        {
            int size = Math.Min(PacketSize - 8, data.Length - offset);
            bool last = offset + size == data.Length;
            byte status = (byte)(last && endOfMessage ? 1 : 0);
            _stream.Write(new byte[] { Reply, status, (byte)((size + 8) >> 8), (byte)(size + 8), (byte)(Spid >> 8), (byte)Spid, ++_packetId, 0 });
            _stream.Write(data, offset, size);
            offset += size;
        } while (offset < data.Length);
        _stream.Flush();
    }

    #endregion

    #region Tokens

    /// <summary>
    /// The reply ignores whatever the client sent in PRELOGIN and always declines encryption, where
    /// SQL Server weighs the client's request against its own settings and can go on to TLS.
    /// </summary>
    public void PreLoginResponse()
    {
        // VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS, then their data.
        byte[][] options = { new byte[] { 16, 0, 0, 0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[0], new byte[] { 0 } };
        int offset = options.Length * 5 + 1;
        for (int i = 0; i < options.Length; i++)
        {
            Bytes(new byte[] { (byte)i, (byte)(offset >> 8), (byte)offset, 0, (byte)options[i].Length });
            offset += options[i].Length;
        }
        Byte(0xFF);
        foreach (byte[] option in options)
            Bytes(option);
        Flush(true);
    }

    public void LoginAck()
    {
        const string program = "SQL Server stand-in";
        Byte(0xAD);
        UShort(1 + 4 + 1 + program.Length * 2 + 4);
        Byte(1);
        // The interface byte and TDS version sent back are fixed whatever version the client asked
        // for, while SQL Server answers with a version it and the client both support.
        Bytes(new byte[] { 0x74, 0, 0, 4 });
        BVarChar(program);
        Bytes(new byte[] { 16, 0, 0, 1 });
    }

    public void EnvChange(int type, string newValue, string oldValue)
    {
        Byte(0xE3);
        UShort(1 + 1 + newValue.Length * 2 + 1 + oldValue.Length * 2);
        Byte(type);
        BVarChar(newValue);
        BVarChar(oldValue);
    }

    public void CollationChange()
    {
        Byte(0xE3);
        UShort(1 + 1 + Collation.Length + 1);
        Byte(7);
        Byte(Collation.Length);
        Bytes(Collation);
        Byte(0);
    }

    /// <summary>An ERROR token (class 11 and above) or an INFO token.</summary>
    public void Message(int number, int severity, string text)
    {
        // State is always 1, the server and procedure names are empty and the line number is
        // always 1, whereas SQL Server fills these from the error that was raised and from its
        // instance.
        Byte(severity > 10 ? 0xAA : 0xAB);
        UShort(4 + 1 + 1 + 2 + text.Length * 2 + 1 + 1 + 1 + 4);
        Int(number);
        Byte(1);
        Byte(severity);
        UsVarChar(text);
        BVarChar("");
        BVarChar("");
        Int(1);
    }

    public void Done(int token, int status, long rowCount)
    {
        Byte(token);
        UShort(status);
        // The current-command field carries one fixed value in every DONE token, where SQL Server
        // reports the command that actually ran.
        UShort(0xC1);
        Long(rowCount);
    }

    public void ReturnStatus(int value)
    {
        Byte(0x79);
        Int(value);
    }

    public void ColumnMetadata(List<TdsColumn> columns)
    {
        Byte(0x81);
        UShort(columns.Count);
        foreach (TdsColumn column in columns)
        {
            Int(0);
            UShort(0x0009);
            switch (column.Kind)
            {
                case 'i': Byte(0x26); Byte(4); break;
                case 'l': Byte(0x26); Byte(8); break;
                case 'f': Byte(0x6D); Byte(8); break;
                case 'b': Byte(0xA5); UShort(0xFFFF); break;
                default: Byte(0xE7); UShort(0xFFFF); Bytes(Collation); break;
            }
            BVarChar(column.Name);
        }
    }

    public void Row(List<TdsColumn> columns, object[] values)
    {
        Byte(0xD1);
        for (int i = 0; i < columns.Count; i++)
        {
            object value = values[i];
            switch (columns[i].Kind)
            {
                case 'i':
                    if (value == null) Byte(0); else { Byte(4); Int(Convert.ToInt32(value)); }
                    break;
                case 'l':
                    if (value == null) Byte(0); else { Byte(8); Long(Convert.ToInt64(value)); }
                    break;
                case 'f':
                    if (value == null) Byte(0); else { Byte(8); Bytes(BitConverter.GetBytes(Convert.ToDouble(value))); }
                    break;
                default:
                    if (value == null)
                    {
                        Long(-1);
                        break;
                    }
                    byte[] data = value as byte[] ?? Encoding.Unicode.GetBytes(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
                    Long(data.Length);
                    if (data.Length > 0)
                    {
                        Int(data.Length);
                        Bytes(data);
                    }
                    Int(0);
                    break;
            }
        }
    }

    #endregion
}

/// <summary>Reads the fields of a client message.</summary>
public class TdsReader
{
    private readonly byte[] _data;
    public int Position;

    public TdsReader(byte[] data, int position = 0)
    {
        _data = data;
        Position = position;
    }

    public bool AtEnd => Position >= _data.Length;
    public int Byte() => _data[Position++];
    public int UShort() => Byte() | (Byte() << 8);
    public int Int() => UShort() | (UShort() << 16);
    public long Long() => (uint)Int() | ((long)Int() << 32);
    public byte[] Bytes(int count) { byte[] value = _data.AsSpan(Position, count).ToArray(); Position += count; return value; }
    public string Unicode(int chars) => Encoding.Unicode.GetString(Bytes(chars * 2));

    /// <summary>Skips ALL_HEADERS at the start of a batch or an RPC.</summary>
    public void SkipHeaders()
    {
        int start = Position;
        Position = start + Int();
    }

    /// <summary>A string of LOGIN7 at the offset and length stored at the given place.</summary>
    public string LoginField(int place)
    {
        int offset = _data[place] | (_data[place + 1] << 8);
        int length = _data[place + 2] | (_data[place + 3] << 8);
        return Encoding.Unicode.GetString(_data, offset, length * 2);
    }

    /// <summary>LOGIN7 obfuscates the password: nibbles swapped, then XOR 0xA5.</summary>
    public string LoginPassword(int place)
    {
        int offset = _data[place] | (_data[place + 1] << 8);
        int length = _data[place + 2] | (_data[place + 3] << 8);
        byte[] bytes = _data.AsSpan(offset, length * 2).ToArray();
        for (int i = 0; i < bytes.Length; i++)
        {
            int b = bytes[i] ^ 0xA5;
            bytes[i] = (byte)(((b << 4) & 0xF0) | ((b >> 4) & 0x0F));
        }
        return Encoding.Unicode.GetString(bytes);
    }

    /// <summary>Reads TYPE_INFO and the value of an RPC parameter.</summary>
    public object Value()
    {
        int type = Byte();
        switch (type)
        {
            case 0x26: case 0x68: case 0x6D: case 0x6F:
                {
                    Byte();
                    int length = Byte();
                    if (length == 0)
                        return null;
                    byte[] b = Bytes(length);
                    if (type == 0x68)
                        return (long)b[0];
                    if (type == 0x6D)
                        return length == 4 ? BitConverter.ToSingle(b) : BitConverter.ToDouble(b);
                    // datetime and smalldatetime parameters come back as formatted strings rather
                    // than date values.
                    if (type == 0x6F)
                        return length == 8
                            ? new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(b)).AddMilliseconds(BitConverter.ToUInt32(b, 4) * 10 / 3.0).ToString("yyyy-MM-dd HH:mm:ss.fff")
                            : new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(b)).AddMinutes(BitConverter.ToUInt16(b, 2)).ToString("yyyy-MM-dd HH:mm:ss");
                    return length == 1 ? b[0] : length == 2 ? BitConverter.ToInt16(b) : length == 4 ? BitConverter.ToInt32(b) : BitConverter.ToInt64(b);
                }
            case 0xE7: case 0xA7: case 0xEF: case 0xAF: case 0xA5: case 0xAD:
                {
                    bool text = type != 0xA5 && type != 0xAD;
                    int max = UShort();
                    if (text)
                        Bytes(5);
                    byte[] data = max == 0xFFFF ? Plp() : VarBytes();
                    if (data == null)
                        return null;
                    return !text ? data : type == 0xE7 || type == 0xEF ? Encoding.Unicode.GetString(data) : Encoding.Latin1.GetString(data);
                }
            case 0x63: case 0x23: case 0x22:
                {
                    Int();
                    if (type != 0x22)
                        Bytes(5);
                    int length = Int();
                    if (length == -1)
                        return null;
                    byte[] data = Bytes(length);
                    return type == 0x63 ? Encoding.Unicode.GetString(data) : type == 0x23 ? Encoding.Latin1.GetString(data) : data;
                }
            default:
                // Any other type, such as decimal or uniqueidentifier, throws here, whereas SQL
                // Server accepts these as RPC parameters.
                throw new NotSupportedException("Parameter type 0x" + type.ToString("X2") + " is not supported.");
        }
    }

    private byte[] VarBytes()
    {
        int length = UShort();
        return length == 0xFFFF ? null : Bytes(length);
    }

    private byte[] Plp()
    {
        long total = Long();
        if (total == -1)
            return null;
        var data = new MemoryStream();
        for (int chunk = Int(); chunk != 0; chunk = Int())
            data.Write(Bytes(chunk));
        return data.ToArray();
    }
}
