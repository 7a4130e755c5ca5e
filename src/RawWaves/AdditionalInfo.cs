/*
 * Holds metadata for one captured waveform: text labels, capture time, temperature, trigger and
 * horizontal positions, sampling rate and a status. The constructor fills in defaults, with status
 * NOWAVE.
 */
using System;

namespace RawWaves
{
    public class AdditionalInfo
    {
        public string title;
        public string comment;
        public DateTime capturedDateTime;


        public double temperature;

        public long trigPos;
        public long hPos;
        public int samplingFreqMHz;
        public enum WaveStatus { NOWAVE, FILEWAVE, TESTWAVE, RUN, STOP, TRIGGERED, TRIGWAIT, CAPTERR, ANOTHER, EQSAMPLE };
        public WaveStatus waveStat;
        public AdditionalInfo()
        {
            title = "BrameVo Scope";
            comment = "";
            // Local time at construction, so this matches capture time only if set again after
            // capturing.
            capturedDateTime = DateTime.Now;
            trigPos = 0;
            temperature = -273.0;
            hPos = 0;
            samplingFreqMHz = 0;
            waveStat = WaveStatus.NOWAVE;

        }
    }
}
