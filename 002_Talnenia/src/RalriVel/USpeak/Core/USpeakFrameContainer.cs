/*
 * Packs one encoded audio frame as a 4-byte length, a 2-byte sample count and then the encoded
 * bytes, and unpacks the same layout. BitConverter uses the machine's byte order for both numbers.
 */
using System;

namespace RalriVel.USpeak.Core
{
    public struct USpeakFrameContainer
    {
        public ushort Samples;
		
        public byte[] encodedData;

        public void LoadFrom(byte[] source)
        {
            int length = BitConverter.ToInt32(source, 0);
            Samples = BitConverter.ToUInt16(source, (sizeof(Int32)));
            // The length must fit in the bytes after the 6-byte header, so a 20-byte source allows
            // at most 14. A source shorter than 6 bytes already fails in BitConverter.
            if (length < 0 || length > source.Length - 6)
            {
                throw new ArgumentException("Encoded frame length does not match the source data.", "source");
            }
            encodedData = new byte[length];
            Array.Copy(source, 6, encodedData, 0, length);
        }

        public byte[] ToByteArray()
        {
            // The buffer is the 6-byte header plus the encoded bytes, so 10 encoded bytes produce
            // a 16-byte buffer.
            byte[] buffer = new byte[6 + encodedData.Length];
            byte[] lenByte = BitConverter.GetBytes(encodedData.Length);
            lenByte.CopyTo(buffer, 0);
			byte[] samplesByte = BitConverter.GetBytes(Samples);
			Array.Copy(samplesByte, 0, buffer, 4, 2);
            for (int i = 0; i < encodedData.Length; i++)
            {
                buffer[i + 6] = encodedData[i];
            }
            return buffer;
        }
    }
}
