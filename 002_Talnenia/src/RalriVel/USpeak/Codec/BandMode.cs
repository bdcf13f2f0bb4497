namespace RalriVel.USpeak.Codec
{
    /// <summary>
    /// Sampling band of the voice codec: narrow (8 kHz), wide (16 kHz) or ultra-wide (32 kHz).
    /// </summary>
    public enum BandMode
    {
        Narrow = 0,
        Wide = 1,
        UltraWide = 2,
    }
}
