using System;
using System.IO;
using System.Text;

namespace Talnenia.Net
{
    /// <summary>
    /// The body of a message: fields one after another in call order, with no tags and no
    /// padding. Numbers are little-endian (byte 1, short 2, int 4, long 8, float 4 bytes); a
    /// string is a 16-bit byte count followed by that many UTF-8 bytes, and null is written as
    /// "". Built with () for writing, with (bytes) or (bytes, offset) for reading. A read past
    /// the end of the bytes throws EndOfStreamException, which makes the session drop the frame.
    /// </summary>
    public class FieldStream
    {
        private const int DEFAULT_CAPACITY = 64;

        private byte[] m_Buffer;
        private int m_Begin;
        private int m_Pos;
        private int m_End;
        private bool m_Writing;

        /// <summary>
        /// An empty stream for writing; toBytes returns what the write calls added.
        /// </summary>
        public FieldStream()
        {
            m_Buffer = new byte[DEFAULT_CAPACITY];
            m_Begin = 0;
            m_Pos = 0;
            m_End = 0;
            m_Writing = true;
        }

        /// <summary>
        /// Reads from the start of bytes.
        /// </summary>
        public FieldStream(byte[] bytes)
            : this(bytes, 0)
        {
        }

        /// <summary>
        /// Reads from bytes[offset] to the end of the array.
        /// </summary>
        public FieldStream(byte[] bytes, int offset)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException("bytes");
            }
            if (offset < 0 || offset > bytes.Length)
            {
                throw new ArgumentOutOfRangeException("offset");
            }
            m_Buffer = bytes;
            m_Begin = offset;
            m_Pos = offset;
            m_End = bytes.Length;
            m_Writing = false;
        }

        /// <summary>
        /// Bytes read or written so far, counted from where the stream began.
        /// </summary>
        public int currentPos()
        {
            return m_Pos - m_Begin;
        }

        /// <summary>
        /// Exactly the bytes written (or, for a reading stream, the bytes it was given from its
        /// offset on).
        /// </summary>
        public byte[] toBytes()
        {
            byte[] ret = new byte[m_End - m_Begin];
            Buffer.BlockCopy(m_Buffer, m_Begin, ret, 0, ret.Length);
            return ret;
        }

        #region read

        public byte readByte()
        {
            Need(1);
            return m_Buffer[m_Pos++];
        }

        public short readShort()
        {
            Need(2);
            short v = (short)(m_Buffer[m_Pos] | (m_Buffer[m_Pos + 1] << 8));
            m_Pos += 2;
            return v;
        }

        public int readInt()
        {
            Need(4);
            int v = m_Buffer[m_Pos]
                | (m_Buffer[m_Pos + 1] << 8)
                | (m_Buffer[m_Pos + 2] << 16)
                | (m_Buffer[m_Pos + 3] << 24);
            m_Pos += 4;
            return v;
        }

        public long readLong()
        {
            Need(8);
            uint lo = (uint)(m_Buffer[m_Pos]
                | (m_Buffer[m_Pos + 1] << 8)
                | (m_Buffer[m_Pos + 2] << 16)
                | (m_Buffer[m_Pos + 3] << 24));
            uint hi = (uint)(m_Buffer[m_Pos + 4]
                | (m_Buffer[m_Pos + 5] << 8)
                | (m_Buffer[m_Pos + 6] << 16)
                | (m_Buffer[m_Pos + 7] << 24));
            m_Pos += 8;
            return (long)(((ulong)hi << 32) | lo);
        }

        public float readFloat()
        {
            return BitConverter.Int32BitsToSingle(readInt());
        }

        /// <summary>
        /// A 16-bit byte count (0..65535), then that many UTF-8 bytes.
        /// </summary>
        public string readString()
        {
            int count = (ushort)readShort();
            Need(count);
            string s = Encoding.UTF8.GetString(m_Buffer, m_Pos, count);
            m_Pos += count;
            return s;
        }

        /// <summary>
        /// Reads a string in place of the caller's current value; the current value plays no
        /// part in the read.
        /// </summary>
        public string readString(string current)
        {
            return readString();
        }

        #endregion

        #region write

        public void writeByte(byte value)
        {
            Grow(1);
            m_Buffer[m_Pos++] = value;
            Wrote();
        }

        public void writeShort(short value)
        {
            Grow(2);
            m_Buffer[m_Pos] = (byte)value;
            m_Buffer[m_Pos + 1] = (byte)(value >> 8);
            m_Pos += 2;
            Wrote();
        }

        public void writeInt(int value)
        {
            Grow(4);
            m_Buffer[m_Pos] = (byte)value;
            m_Buffer[m_Pos + 1] = (byte)(value >> 8);
            m_Buffer[m_Pos + 2] = (byte)(value >> 16);
            m_Buffer[m_Pos + 3] = (byte)(value >> 24);
            m_Pos += 4;
            Wrote();
        }

        public void writeLong(long value)
        {
            writeInt((int)value);
            writeInt((int)(value >> 32));
        }

        public void writeFloat(float value)
        {
            writeInt(BitConverter.SingleToInt32Bits(value));
        }

        /// <summary>
        /// null is written as "". A string whose UTF-8 form is longer than 65535 bytes does not
        /// fit the count and throws.
        /// </summary>
        public void writeString(string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
            if (bytes.Length > ushort.MaxValue)
            {
                throw new ArgumentException("String of " + bytes.Length + " bytes is longer than 65535");
            }
            writeShort((short)(ushort)bytes.Length);
            Grow(bytes.Length);
            Buffer.BlockCopy(bytes, 0, m_Buffer, m_Pos, bytes.Length);
            m_Pos += bytes.Length;
            Wrote();
        }

        #endregion

        private void Need(int count)
        {
            if (m_Writing)
            {
                throw new InvalidOperationException("FieldStream was made for writing");
            }
            if (count > m_End - m_Pos)
            {
                throw new EndOfStreamException("FieldStream: " + count + " bytes wanted at " + currentPos() + ", " + (m_End - m_Pos) + " left");
            }
        }

        private void Grow(int count)
        {
            if (!m_Writing)
            {
                throw new InvalidOperationException("FieldStream was made for reading");
            }
            if (m_Pos + count > m_Buffer.Length)
            {
                int size = Math.Max(m_Buffer.Length * 2, m_Pos + count);
                byte[] buffer = new byte[size];
                Buffer.BlockCopy(m_Buffer, 0, buffer, 0, m_Pos);
                m_Buffer = buffer;
            }
        }

        private void Wrote()
        {
            if (m_Pos > m_End)
            {
                m_End = m_Pos;
            }
        }
    }
}
