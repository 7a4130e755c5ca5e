/*
 * Declares a single-buffer waveform record and the encodings for saved sample data.
 */
namespace RawWaves
{
    public struct RawWavex
    {
        public int fullscale;
        public double maxvolt;
        public double minvolt;
        public ushort[] data;
        public int length;	//elements count
        public long[] time;

    }

    public enum SaveDataEncodeType
    {
        DECIMAL,
        HEX,
        BASE64,
        DEFLATE
    }
}
