/*
 * Packs voice settings into one byte. Bit 0x01 means 3D, bit 0x04 means narrow band and its
 * absence means wide band, and any other bits are ignored when reading.
 */
using RalriVel.USpeak.Codec;

namespace RalriVel.USpeak.Core
{

    public class USpeakSettingsData
    {
        public BandMode bandMode = BandMode.Narrow;
        public bool Is3D = false;

        public USpeakSettingsData() { }
        public USpeakSettingsData(byte src)
        {
            if ((src & 0x01) == 0x01)
            {
                Is3D = true;
            }
            else
            {
                Is3D = false;
            }
            if ((src & 0x04) == 0x04)
            {
                bandMode = BandMode.Narrow;
            }
            else
            {
                bandMode = BandMode.Wide;
            }
        }

        /// <summary>
        /// Example: 3D with narrow band gives 0x05, and new USpeakSettingsData(0x05) reads back the
        /// same settings; the defaults give 0x04.
        /// </summary>
        public byte ToByte()
        {
            byte des = 0;
            if (Is3D)
            {
                des |= 0x01;
            }
            if (bandMode == BandMode.Narrow)
            {
                des |= 0x04;
            }
            return des;
        }

    }
}
