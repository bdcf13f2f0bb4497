/*
 * A fixed 12-byte message header that is serialised and parsed with BinaryWriter and BinaryReader,
 * which use little-endian order. It holds type (2 bytes), length (4), magicode (4), version (1)
 * and option (1), written and read in that order. encodeHeader overwrites magicode with the next
 * value of a process-wide counter. decodeHeader takes a buffer of at least 12 bytes and reads the
 * fields back in the same order.
 */
using System.IO;

namespace Talnenia.Net
{
    /// <summary>
    /// 包头
    /// uint16 type;
    /// uint32 length;
    /// uint32 magicode;
    /// uint8 version;
    /// uint8 option;
    /// </summary>
    public class ProtocolHeader
    {
        /// <summary>
        /// 2 + 4 + 4 + 1 + 1 = 12; this must match the fields written in encodeHeader.
        /// </summary>
        public const uint FIXED_HEADER_SIZE = 12;

        public ushort type;
        public uint length;

        public uint magicode;   
        public byte version;//协议版本
        public byte option;//可选头

        /// <summary>
        /// A process-wide counter shared by every header.
        /// </summary>
        static uint S_MAGICODE = 1;
        public byte[] encodeHeader()
        {
            // Each call takes the next counter value, so the first header encoded gets 1 and the
            // second gets 2.
            magicode = S_MAGICODE++;

            byte[] buffer = new byte[FIXED_HEADER_SIZE];
            using (BinaryWriter bw = new BinaryWriter(new MemoryStream(buffer)))
            {
                bw.Write(type);
                bw.Write(length);
                bw.Write(magicode);
                bw.Write(version);
                bw.Write(option);
            }
            return buffer;
        }

        public void decodeHeader(byte[] buffer)
        {
            using (BinaryReader br = new BinaryReader(new MemoryStream(buffer,false)))
            {
                type = br.ReadUInt16();
                length = br.ReadUInt32();
                magicode = br.ReadUInt32();
                version = br.ReadByte();
                option = br.ReadByte();
            }
        }
    }
}
