// Stand-in for Microsoft SQL Server: the TDS 7.4 wire format (packets, tokens, data types) as
// System.Data.SqlClient reads and writes it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace SqlServer
{
    /// <summary>TDS data type codes used on the wire.</summary>
    internal static class TdsType
    {
        public const byte Null = 0x1F, Int1 = 0x30, Bit = 0x32, Int2 = 0x34, Int4 = 0x38, Int8 = 0x7F,
            DateTim4 = 0x3A, Flt4 = 0x3B, Money = 0x3C, DateTime = 0x3D, Flt8 = 0x3E, Money4 = 0x7A,
            Guid = 0x24, IntN = 0x26, Decimal = 0x37, Numeric = 0x3F, BitN = 0x68, DecimalN = 0x6A, NumericN = 0x6C,
            FltN = 0x6D, MoneyN = 0x6E, DateTimN = 0x6F, DateN = 0x28, TimeN = 0x29, DateTime2N = 0x2A,
            DateTimeOffsetN = 0x2B, Char = 0x2F, VarChar = 0x27, Binary = 0x2D, VarBinary = 0x25,
            BigVarBin = 0xA5, BigVarChar = 0xA7, BigBinary = 0xAD, BigChar = 0xAF, NVarChar = 0xE7,
            NChar = 0xEF, Xml = 0xF1, Text = 0x23, Image = 0x22, NText = 0x63, Variant = 0x62;
    }

    /// <summary>A column of a result set, or the type of a parameter.</summary>
    internal class TdsColumn
    {
        public string Name = "";
        public byte Type;
        public int Size;
        public byte Precision, Scale;
        public byte[] Collation;

        public TdsColumn Clone()
        {
            return (TdsColumn)MemberwiseClone();
        }
    }

    /// <summary>Reads and writes TDS messages (one or more packets) on a socket.</summary>
    internal class TdsStream
    {
        // Chinese_PRC_CI_AS (LCID 0x0804, Windows sort): varchar travels in its code page, 936.
        public static readonly byte[] DefaultCollation = { 0x04, 0x08, 0xD0, 0x00, 0x00 };
        public static readonly Encoding VarcharEncoding = Encoding.GetEncoding(936);
        private readonly Stream stream;
        public int PacketSize = 4096;

        public TdsStream(Stream s)
        {
            stream = s;
        }

        private bool ReadFully(byte[] buf, int count)
        {
            int off = 0;
            while (off < count)
            {
                int n = stream.Read(buf, off, count - off);
                if (n <= 0) return false;
                off += n;
            }
            return true;
        }

        /// <summary>Reads one whole message; false when the client has gone.</summary>
        public bool ReadMessage(out byte type, out byte status, out byte[] data)
        {
            var ms = new MemoryStream();
            var header = new byte[8];
            type = 0;
            status = 0;
            data = null;
            byte first = 0;
            bool started = false;
            while (true)
            {
                if (!ReadFully(header, 8)) return false;
                int len = (header[2] << 8) | header[3];
                var body = new byte[len - 8];
                if (!ReadFully(body, body.Length)) return false;
                if (!started)
                {
                    type = header[0];
                    first = header[1];
                    started = true;
                }
                ms.Write(body, 0, body.Length);
                if ((header[1] & 0x01) != 0) break;
            }
            status = first;
            data = ms.ToArray();
            return true;
        }

        /// <summary>Sends a message as packets of type 4 (tabular result).</summary>
        public void WriteMessage(byte[] payload, byte type = 0x04)
        {
            int max = PacketSize - 8;
            int off = 0;
            byte id = 1;
            do
            {
                int n = Math.Min(max, payload.Length - off);
                var pkt = new byte[n + 8];
                pkt[0] = type;
                pkt[1] = (byte)(off + n >= payload.Length ? 0x01 : 0x00);
                pkt[2] = (byte)((n + 8) >> 8);
                pkt[3] = (byte)((n + 8) & 0xFF);
                // Bytes 4 and 5 hold the SPID, and here it is the same for every message and
                // session, unlike SQL Server, which sends the session's own SPID.
                pkt[4] = 0;
                pkt[5] = 0x33;
                pkt[6] = id++;
                Buffer.BlockCopy(payload, off, pkt, 8, n);
                stream.Write(pkt, 0, pkt.Length);
                off += n;
            } while (off < payload.Length);
            stream.Flush();
        }
    }

    /// <summary>Builds the token stream of one answer.</summary>
    internal class TdsWriter
    {
        private static readonly DateTime Base1900 = new DateTime(1900, 1, 1);
        public readonly MemoryStream Buffer = new MemoryStream();
        private readonly BinaryWriter w;

        public TdsWriter()
        {
            w = new BinaryWriter(Buffer);
        }

        public byte[] ToArray()
        {
            return Buffer.ToArray();
        }

        public void Byte(byte b) { w.Write(b); }
        public void UShort(int v) { w.Write((ushort)v); }
        public void Int(int v) { w.Write(v); }
        public void Long(long v) { w.Write(v); }
        public void Bytes(byte[] b) { w.Write(b); }

        public void BVarchar(string s)
        {
            s = s ?? "";
            w.Write((byte)s.Length);
            w.Write(Encoding.Unicode.GetBytes(s));
        }

        public void UsVarchar(string s)
        {
            s = s ?? "";
            w.Write((ushort)s.Length);
            w.Write(Encoding.Unicode.GetBytes(s));
        }

        private void Token(byte token, Action<TdsWriter> body)
        {
            var inner = new TdsWriter();
            body(inner);
            var b = inner.ToArray();
            w.Write(token);
            w.Write((ushort)b.Length);
            w.Write(b);
        }

        public void EnvChange(byte type, byte[] newValue, byte[] oldValue)
        {
            Token(0xE3, t =>
            {
                t.Byte(type);
                t.Byte((byte)newValue.Length); t.Bytes(newValue);
                t.Byte((byte)oldValue.Length); t.Bytes(oldValue);
            });
        }

        public void EnvChange(byte type, string newValue, string oldValue)
        {
            Token(0xE3, t => { t.Byte(type); t.BVarchar(newValue); t.BVarchar(oldValue); });
        }

        public void LoginAck()
        {
            Token(0xAD, t =>
            {
                t.Byte(1);
                t.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 });
                t.BVarchar("Microsoft SQL Server");
                t.Bytes(new byte[] { 10, 50, 0x06, 0x40 });
            });
        }

        public void Error(int number, byte cls, string message, string proc, int line)
        {
            Token(cls > 10 ? (byte)0xAA : (byte)0xAB, t =>
            {
                // The state byte is always 1 and the server name is always the fixed text
                // SqlServer, where SQL Server sends the error's own state and its instance name.
                t.Int(number); t.Byte(1); t.Byte(cls);
                t.UsVarchar(message); t.BVarchar("SqlServer"); t.BVarchar(proc ?? ""); t.Int(line);
            });
        }

        public const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttn = 0x20;

        /// <summary>DONE (0xFD), DONEPROC (0xFE) or DONEINPROC (0xFF).</summary>
        public void Done(byte token, ushort status, ushort curCmd, long count)
        {
            w.Write(token); w.Write(status); w.Write(curCmd); w.Write(count);
        }

        public void ReturnStatus(int value)
        {
            w.Write((byte)0x79); w.Write(value);
        }

        public void ReturnValue(int ordinal, TdsColumn type, object value)
        {
            w.Write((byte)0xAC);
            w.Write((ushort)ordinal);
            BVarchar(type.Name);
            w.Write((byte)0x01);
            w.Write(0); // user type
            w.Write((ushort)0x0001);
            TypeInfo(type, false);
            Value(type, value);
        }

        public void ColMetadata(IList<TdsColumn> cols)
        {
            w.Write((byte)0x81);
            w.Write((ushort)cols.Count);
            foreach (var c in cols)
            {
                w.Write(0);
                w.Write((ushort)0x0009);
                TypeInfo(c, true);
                BVarchar(c.Name);
            }
        }

        public void Row(IList<TdsColumn> cols, object[] values)
        {
            w.Write((byte)0xD1);
            for (int i = 0; i < cols.Count; i++) Value(cols[i], values[i]);
        }

        private void TypeInfo(TdsColumn c, bool inResult)
        {
            w.Write(c.Type);
            switch (c.Type)
            {
                case TdsType.DecimalN:
                case TdsType.NumericN:
                    // The maximum length is always 17 here, and Value writes 17 for every value,
                    // whatever the precision. SQL Server sends 5, 9, 13 or 17 according to the
                    // precision.
                    w.Write((byte)17); w.Write(c.Precision); w.Write(c.Scale);
                    break;
                case TdsType.NVarChar:
                case TdsType.NChar:
                case TdsType.BigVarChar:
                case TdsType.BigChar:
                    w.Write((ushort)c.Size); w.Write(c.Collation ?? TdsStream.DefaultCollation);
                    break;
                case TdsType.BigVarBin:
                case TdsType.BigBinary:
                    w.Write((ushort)c.Size);
                    break;
                case TdsType.NText:
                case TdsType.Text:
                case TdsType.Image:
                    w.Write(c.Type == TdsType.Image ? 0x7FFFFFFF : 0x7FFFFFFE);
                    if (c.Type != TdsType.Image) w.Write(c.Collation ?? TdsStream.DefaultCollation);
                    // The table name is always a single part, t, unlike SQL Server, which sends
                    // the real table name of a text, ntext or image column.
                    if (inResult) { w.Write((byte)1); UsVarchar("t"); }
                    break;
                case TdsType.DateN:
                    break;
                case TdsType.TimeN:
                case TdsType.DateTime2N:
                case TdsType.DateTimeOffsetN:
                    w.Write(c.Scale);
                    break;
                default:
                    w.Write((byte)c.Size);
                    break;
            }
        }

        private void Value(TdsColumn c, object v)
        {
            bool isNull = v == null || v is DBNull;
            switch (c.Type)
            {
                case TdsType.IntN:
                    if (isNull) { w.Write((byte)0); break; }
                    w.Write((byte)c.Size);
                    long l = Convert.ToInt64(v);
                    if (c.Size == 1) w.Write((byte)l);
                    else if (c.Size == 2) w.Write((short)l);
                    else if (c.Size == 4) w.Write((int)l);
                    else w.Write(l);
                    break;
                case TdsType.BitN:
                    if (isNull) { w.Write((byte)0); break; }
                    w.Write((byte)1); w.Write(Convert.ToBoolean(v) ? (byte)1 : (byte)0);
                    break;
                case TdsType.FltN:
                    if (isNull) { w.Write((byte)0); break; }
                    w.Write((byte)c.Size);
                    if (c.Size == 4) w.Write(Convert.ToSingle(v)); else w.Write(Convert.ToDouble(v));
                    break;
                case TdsType.MoneyN:
                    if (isNull) { w.Write((byte)0); break; }
                    long m = (long)Math.Round(Convert.ToDecimal(v) * 10000m);
                    w.Write((byte)8); w.Write((int)(m >> 32)); w.Write((uint)(m & 0xFFFFFFFF));
                    break;
                case TdsType.DecimalN:
                case TdsType.NumericN:
                    if (isNull) { w.Write((byte)0); break; }
                    decimal d = Math.Round(Convert.ToDecimal(v), Math.Min((int)c.Scale, 28), MidpointRounding.AwayFromZero);
                    for (int i = 0; i < c.Scale; i++) d *= 10;
                    d = decimal.Truncate(d);
                    int[] bits = decimal.GetBits(d);
                    w.Write((byte)17); w.Write(d < 0 ? (byte)0 : (byte)1);
                    w.Write(bits[0]); w.Write(bits[1]); w.Write(bits[2]); w.Write(0);
                    break;
                case TdsType.DateTimN:
                    if (isNull) { w.Write((byte)0); break; }
                    DateTime dt = (DateTime)v;
                    int days = (int)(dt.Date - Base1900).TotalDays;
                    w.Write((byte)8); w.Write(days); w.Write((uint)Math.Round((dt - dt.Date).TotalMilliseconds * 0.3));
                    break;
                case TdsType.Guid:
                    if (isNull) { w.Write((byte)0); break; }
                    w.Write((byte)16); w.Write(((Guid)v).ToByteArray());
                    break;
                case TdsType.NVarChar:
                case TdsType.NChar:
                    if (isNull) { w.Write((ushort)0xFFFF); break; }
                    var sb = Encoding.Unicode.GetBytes(Convert.ToString(v));
                    w.Write((ushort)sb.Length); w.Write(sb);
                    break;
                case TdsType.BigVarChar:
                case TdsType.BigChar:
                    if (isNull) { w.Write((ushort)0xFFFF); break; }
                    // Varchar values go out here as UTF-8, although the column carries the
                    // collation of code page 936. SQL Server encodes them in the code page of the
                    // column's collation.
                    var ab = Encoding.UTF8.GetBytes(Convert.ToString(v));
                    w.Write((ushort)ab.Length); w.Write(ab);
                    break;
                case TdsType.BigVarBin:
                case TdsType.BigBinary:
                    if (isNull) { w.Write((ushort)0xFFFF); break; }
                    var bb = (byte[])v;
                    w.Write((ushort)bb.Length); w.Write(bb);
                    break;
                case TdsType.NText:
                case TdsType.Text:
                case TdsType.Image:
                    if (isNull) { w.Write((byte)0); break; }
                    var tb = c.Type == TdsType.Image ? (byte[])v : c.Type == TdsType.NText
                        ? Encoding.Unicode.GetBytes(Convert.ToString(v)) : Encoding.UTF8.GetBytes(Convert.ToString(v));
                    // The text pointer and timestamp are all zero bytes here, where SQL Server
                    // sends the real text pointer and timestamp of the value.
                    w.Write((byte)16); w.Write(new byte[16]); w.Write(new byte[8]);
                    w.Write(tb.Length); w.Write(tb);
                    break;
                default:
                    throw new NotSupportedException("type " + c.Type);
            }
        }
    }

    /// <summary>Reads the parts of a client's request.</summary>
    internal class TdsReader
    {
        private static readonly DateTime Base1900 = new DateTime(1900, 1, 1);
        public readonly byte[] Data;
        public int Pos;

        public TdsReader(byte[] data)
        {
            Data = data;
        }

        public bool AtEnd { get { return Pos >= Data.Length; } }
        public byte Byte() { return Data[Pos++]; }
        public ushort UShort() { var v = BitConverter.ToUInt16(Data, Pos); Pos += 2; return v; }
        public int Int() { var v = BitConverter.ToInt32(Data, Pos); Pos += 4; return v; }
        public long Long() { var v = BitConverter.ToInt64(Data, Pos); Pos += 8; return v; }
        public byte[] Bytes(int n) { var b = new byte[n]; System.Buffer.BlockCopy(Data, Pos, b, 0, n); Pos += n; return b; }
        public string Unicode(int chars) { var s = Encoding.Unicode.GetString(Data, Pos, chars * 2); Pos += chars * 2; return s; }
        public string BVarchar() { return Unicode(Byte()); }

        /// <summary>Skips ALL_HEADERS (TDS 7.2 and later).</summary>
        public void SkipAllHeaders()
        {
            if (Data.Length >= 4)
            {
                int total = BitConverter.ToInt32(Data, 0);
                if (total >= 4 && total <= Data.Length) Pos = total;
            }
        }

        public TdsColumn TypeInfo()
        {
            var c = new TdsColumn { Type = Byte() };
            switch (c.Type)
            {
                case TdsType.Null: c.Size = 0; break;
                case TdsType.Int1: case TdsType.Bit: c.Size = 1; break;
                case TdsType.Int2: c.Size = 2; break;
                case TdsType.Int4: case TdsType.DateTim4: case TdsType.Flt4: case TdsType.Money4: c.Size = 4; break;
                case TdsType.Int8: case TdsType.Money: case TdsType.DateTime: case TdsType.Flt8: c.Size = 8; break;
                case TdsType.DecimalN: case TdsType.NumericN: case TdsType.Decimal: case TdsType.Numeric:
                    c.Size = Byte(); c.Precision = Byte(); c.Scale = Byte(); break;
                case TdsType.DateN: break;
                case TdsType.TimeN: case TdsType.DateTime2N: case TdsType.DateTimeOffsetN: c.Scale = Byte(); break;
                case TdsType.NVarChar: case TdsType.NChar: case TdsType.BigVarChar: case TdsType.BigChar:
                    c.Size = UShort(); c.Collation = Bytes(5); break;
                case TdsType.BigVarBin: case TdsType.BigBinary: c.Size = UShort(); break;
                case TdsType.NText: case TdsType.Text: c.Size = Int(); c.Collation = Bytes(5); break;
                case TdsType.Image: c.Size = Int(); break;
                case TdsType.Xml: if (Byte() != 0) { BVarchar(); BVarchar(); Unicode(UShort()); } c.Size = 0xFFFF; break;
                case TdsType.Variant: c.Size = Int(); break;
                default: c.Size = Byte(); break;
            }
            return c;
        }

        private byte[] Plp()
        {
            ulong total = (ulong)Long();
            if (total == ulong.MaxValue) return null;
            var ms = new MemoryStream();
            while (true)
            {
                int n = Int();
                if (n == 0) break;
                ms.Write(Data, Pos, n);
                Pos += n;
            }
            return ms.ToArray();
        }

        /// <summary>Reads a parameter value of the given type, as a .NET value (DBNull for NULL).</summary>
        public object Value(TdsColumn c)
        {
            int len;
            switch (c.Type)
            {
                case TdsType.Null: return DBNull.Value;
                case TdsType.Int1: case TdsType.Bit: case TdsType.Int2: case TdsType.Int4: case TdsType.Int8:
                case TdsType.DateTim4: case TdsType.Flt4: case TdsType.Money4: case TdsType.Money:
                case TdsType.DateTime: case TdsType.Flt8:
                    return Fixed(c.Type, c.Size);
                case TdsType.IntN: case TdsType.BitN: case TdsType.FltN: case TdsType.MoneyN: case TdsType.DateTimN:
                    len = Byte();
                    if (len == 0) return DBNull.Value;
                    byte t = c.Type == TdsType.IntN ? (len == 1 ? TdsType.Int1 : len == 2 ? TdsType.Int2 : len == 4 ? TdsType.Int4 : TdsType.Int8)
                        : c.Type == TdsType.BitN ? TdsType.Bit
                        : c.Type == TdsType.FltN ? (len == 4 ? TdsType.Flt4 : TdsType.Flt8)
                        : c.Type == TdsType.MoneyN ? (len == 4 ? TdsType.Money4 : TdsType.Money)
                        : (len == 4 ? TdsType.DateTim4 : TdsType.DateTime);
                    return Fixed(t, len);
                case TdsType.Guid:
                    len = Byte();
                    if (len == 0) return DBNull.Value;
                    return new Guid(Bytes(16));
                case TdsType.DecimalN: case TdsType.NumericN: case TdsType.Decimal: case TdsType.Numeric:
                    len = Byte();
                    if (len == 0) return DBNull.Value;
                    bool positive = Byte() == 1;
                    var mag = Bytes(len - 1);
                    var big = new System.Numerics.BigInteger(Concat(mag, new byte[] { 0 }));
                    decimal dv = (decimal)big;
                    for (int i = 0; i < c.Scale; i++) dv /= 10;
                    return positive ? dv : -dv;
                case TdsType.DateN:
                    len = Byte();
                    if (len == 0) return DBNull.Value;
                    return new DateTime(1, 1, 1).AddDays(Data[Pos++] | (Data[Pos++] << 8) | (Data[Pos++] << 16));
                case TdsType.TimeN: case TdsType.DateTime2N: case TdsType.DateTimeOffsetN:
                    len = Byte();
                    if (len == 0) return DBNull.Value;
                    var raw = Bytes(len);
                    int tlen = c.Scale <= 2 ? 3 : c.Scale <= 4 ? 4 : 5;
                    long ticks = 0;
                    for (int i = tlen - 1; i >= 0; i--) ticks = (ticks << 8) | raw[i];
                    for (int i = c.Scale; i < 7; i++) ticks *= 10;
                    if (c.Type == TdsType.TimeN) return new TimeSpan(ticks);
                    int dd = raw[tlen] | (raw[tlen + 1] << 8) | (raw[tlen + 2] << 16);
                    return new DateTime(1, 1, 1).AddDays(dd).AddTicks(ticks);
                case TdsType.NVarChar: case TdsType.NChar: case TdsType.BigVarChar: case TdsType.BigChar:
                case TdsType.BigVarBin: case TdsType.BigBinary: case TdsType.Xml:
                    byte[] b;
                    if (c.Size == 0xFFFF) b = Plp();
                    else
                    {
                        len = UShort();
                        b = len == 0xFFFF ? null : Bytes(len);
                    }
                    if (b == null) return DBNull.Value;
                    return Decode(c, b);
                case TdsType.NText: case TdsType.Text: case TdsType.Image: case TdsType.Variant:
                    len = Int();
                    if (len == -1) return DBNull.Value;
                    return Decode(c, Bytes(len));
                default:
                    throw new NotSupportedException("parameter type 0x" + c.Type.ToString("X2"));
            }
        }

        private static object Decode(TdsColumn c, byte[] b)
        {
            switch (c.Type)
            {
                case TdsType.NVarChar: case TdsType.NChar: case TdsType.NText: case TdsType.Xml:
                    return Encoding.Unicode.GetString(b);
                case TdsType.BigVarChar: case TdsType.BigChar: case TdsType.Text:
                    return TdsStream.VarcharEncoding.GetString(b);
                default:
                    return b;
            }
        }

        private static byte[] Concat(byte[] a, byte[] b)
        {
            var r = new byte[a.Length + b.Length];
            System.Buffer.BlockCopy(a, 0, r, 0, a.Length);
            System.Buffer.BlockCopy(b, 0, r, a.Length, b.Length);
            return r;
        }

        private object Fixed(byte type, int len)
        {
            switch (type)
            {
                case TdsType.Int1: return (int)Byte();
                case TdsType.Bit: return Byte() != 0;
                case TdsType.Int2: return (int)(short)UShort();
                case TdsType.Int4: return Int();
                case TdsType.Int8: return Long();
                case TdsType.Flt4: { var f = BitConverter.ToSingle(Data, Pos); Pos += 4; return (double)f; }
                case TdsType.Flt8: { var f = BitConverter.ToDouble(Data, Pos); Pos += 8; return f; }
                case TdsType.Money4: return Int() / 10000m;
                case TdsType.Money: { long hi = Int(); long lo = (uint)Int(); return ((hi << 32) | lo) / 10000m; }
                case TdsType.DateTim4: { int days = UShort(); int mins = UShort(); return Base1900.AddDays(days).AddMinutes(mins); }
                case TdsType.DateTime:
                    {
                        int days = Int(); uint t = (uint)Int();
                        return Base1900.AddDays(days).AddMilliseconds(Math.Round(t / 0.3));
                    }
            }
            throw new NotSupportedException();
        }
    }
}
