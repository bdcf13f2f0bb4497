/*
 * Converts 8-bit mu-law audio bytes to 16-bit PCM samples: the static constructor fills a
 * 256-entry lookup table by calling Decode, and MuLawDecode maps each input byte through that
 * table into a new array of the same length.
 */
namespace RalriVel.USpeak.Codec
{
    /// <summary>
    /// Never instantiated, acts as a public u-law decode provider
    /// </summary>
    public class MuLawDecoder
    {
        static readonly short[] muLawToPcmMap;

        static MuLawDecoder()
        {
            muLawToPcmMap = new short[256];
            for (byte i = 0; i < 255; i++)
                muLawToPcmMap[i] = Decode(i);
        }

        public static short[] MuLawDecode(byte[] data)
        {
            int len = data.Length;
            short[] output = new short[len];
            for (int i = 0; i < len; i++)
                output[i] = muLawToPcmMap[data[i]];
            return output;
        }

        private static short Decode(byte mulaw)
        {
			// Example: 0x80 inverts to 0x7F, giving sign 0, exponent 7 and data 0x0F; then 0x1F,
			// 0x3E, 0x3F, shifted left by 9 to 32256, minus 132 gives 32124.
			mulaw = (byte)~mulaw;
            int sign = (mulaw & 0x80);
            int exponent = (mulaw & 0x70) >> 4;
            int data = mulaw & 0x0f;

            data |= 0x10;
            data <<= 1;
            data += 1;
            data <<= exponent + 2;
            data -= 0x84;

            return (short)(sign == 0 ? data : -data);
        }
    }
}
