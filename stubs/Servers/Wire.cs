// Stand-in for the game server's message body codec (the client's FieldStream layout); not the real server.
using System;
using System.IO;
using System.Text;

namespace Servers
{
    /// <summary>
    /// Writes message bodies in the client's FieldStream layout: little-endian, strings as an
    /// int16 byte count followed by UTF-8 bytes (null written as empty).
    /// </summary>
    public partial class FieldWriter
    {
        private readonly MemoryStream mStream = new MemoryStream();
        private readonly BinaryWriter mWriter;

        public FieldWriter()
        {
            mWriter = new BinaryWriter(mStream);
        }

        public FieldWriter Byte(byte v) { mWriter.Write(v); return this; }
        public FieldWriter Short(short v) { mWriter.Write(v); return this; }
        public FieldWriter Int(int v) { mWriter.Write(v); return this; }
        public FieldWriter Long(long v) { mWriter.Write(v); return this; }
        public FieldWriter Float(float v) { mWriter.Write(v); return this; }

        public FieldWriter String(string v)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(v ?? string.Empty);
            mWriter.Write((short)bytes.Length);
            mWriter.Write(bytes);
            return this;
        }

        /// <summary>The client's Message: int id, byte count, count strings.</summary>
        public FieldWriter Message(int id, params string[] args)
        {
            Int(id);
            Byte((byte)args.Length);
            foreach (string a in args)
            {
                String(a);
            }
            return this;
        }

        public byte[] ToBytes()
        {
            mWriter.Flush();
            return mStream.ToArray();
        }
    }

    /// <summary>
    /// Reads request bodies in the client's FieldStream layout. Reading past the end gives 0 or "".
    /// </summary>
    public partial class FieldReader
    {
        private readonly byte[] mBytes;
        private int mPos;

        public FieldReader(byte[] bytes)
        {
            mBytes = bytes ?? new byte[0];
        }

        public int Position { get { return mPos; } }

        private bool Has(int n)
        {
            return mPos + n <= mBytes.Length;
        }

        public byte Byte()
        {
            if (!Has(1)) { mPos = mBytes.Length; return 0; }
            return mBytes[mPos++];
        }

        public short Short()
        {
            if (!Has(2)) { mPos = mBytes.Length; return 0; }
            short v = BitConverter.ToInt16(mBytes, mPos);
            mPos += 2;
            return v;
        }

        public int Int()
        {
            if (!Has(4)) { mPos = mBytes.Length; return 0; }
            int v = BitConverter.ToInt32(mBytes, mPos);
            mPos += 4;
            return v;
        }

        public long Long()
        {
            if (!Has(8)) { mPos = mBytes.Length; return 0; }
            long v = BitConverter.ToInt64(mBytes, mPos);
            mPos += 8;
            return v;
        }

        public float Float()
        {
            if (!Has(4)) { mPos = mBytes.Length; return 0; }
            float v = BitConverter.ToSingle(mBytes, mPos);
            mPos += 4;
            return v;
        }

        public string String()
        {
            int n = (ushort)Short();
            if (!Has(n)) { mPos = mBytes.Length; return string.Empty; }
            string v = Encoding.UTF8.GetString(mBytes, mPos, n);
            mPos += n;
            return v;
        }
    }

    /// <summary>
    /// The 12-byte frame header of NetModuleSession (ProtocolHeader): uint16 type, uint32 body
    /// length, uint32 magicode, uint8 version, uint8 option; little-endian.
    /// </summary>
    public partial class Frame
    {
        public const int HeaderSize = 12;

        public ushort Type;
        public uint Magicode;
        public byte Version;
        public byte Option;
        public byte[] Body = new byte[0];

        public byte[] Encode()
        {
            byte[] body = Body ?? new byte[0];
            byte[] buffer = new byte[HeaderSize + body.Length];
            using (BinaryWriter bw = new BinaryWriter(new MemoryStream(buffer)))
            {
                bw.Write(Type);
                bw.Write((uint)body.Length);
                bw.Write(Magicode);
                bw.Write(Version);
                bw.Write(Option);
                bw.Write(body);
            }
            return buffer;
        }

        /// <summary>Reads one frame; returns null at the end of the stream.</summary>
        public static Frame Read(Stream input)
        {
            byte[] header = ReadExactly(input, HeaderSize);
            if (header == null)
            {
                return null;
            }
            Frame f = new Frame();
            f.Type = BitConverter.ToUInt16(header, 0);
            uint length = BitConverter.ToUInt32(header, 2);
            f.Magicode = BitConverter.ToUInt32(header, 6);
            f.Version = header[10];
            f.Option = header[11];
            if (length > 16 * 1024 * 1024)
            {
                throw new InvalidDataException("frame body too long: " + length);
            }
            f.Body = length == 0 ? new byte[0] : ReadExactly(input, (int)length);
            if (f.Body == null)
            {
                return null;
            }
            return f;
        }

        private static byte[] ReadExactly(Stream input, int count)
        {
            byte[] buffer = new byte[count];
            int off = 0;
            while (off < count)
            {
                int n = input.Read(buffer, off, count - off);
                if (n <= 0)
                {
                    return null;
                }
                off += n;
            }
            return buffer;
        }
    }
}
