/*
 * Stores a sampled waveform as chunks of ushort samples, each paired with a timestamp in time at
 * the same index. Callers fill the current chunk with SetData or read it through GetDataPtr, then
 * call AddChunk to move to the next slot, which grows the time and data arrays when needed.
 */
using System;

namespace RawWaves
{
    public class RawWave
    {
        public int fullscale;
        public double maxvolt;
        public double minvolt;
        public ushort[][] data;
        public long[] time;
        public int[] plsh;
        public long samplingfreq;
        public int length;
        int allocated_chunks;
        int lastChunk;

        public bool periodic;

        public RawWave()
        {
            fullscale = 4095;
            maxvolt = 0.5;
            minvolt = -0.5;
            data = new ushort[1][];
            data[0] = new ushort[1];
            time = new long[1];
            time[0] = 0;
            plsh = new int[1];
            plsh[0] = 0;
            samplingfreq = 100000000;
            length = 0;
            allocated_chunks = 1;
            lastChunk = 0;
            periodic = true;
        }
        /// <summary>
        /// Returns the current chunk index, which equals the number of AddChunk calls, so the first
        /// chunk gives 0.
        /// </summary>
        public int ChunksCount()
        {
            return lastChunk;
        }
        public ushort[] GetDataPtr()
        {
            return data[lastChunk];
        }
        public void SetData(ushort[] _data, long _time)
        {
            data[lastChunk] = _data;
            time[lastChunk] = _time;
            // length holds only the size of the most recent chunk, not a total across all chunks.
            length = _data.Length;
        }
        public void AddChunk()
        {
            // Growth runs 1 to 10, then times ten below 1000000 (10 to 100), then doubling.
            if (lastChunk + 1 >= allocated_chunks)
            {
                int new_count;
                if (allocated_chunks == 1)
                    new_count = 10;
                else
                if (allocated_chunks < 1000000)
                    new_count = allocated_chunks * 10;
                else
                    new_count = allocated_chunks * 2;

                System.Array.Resize(ref time, new_count);
                System.Array.Resize(ref data, new_count);
                allocated_chunks = new_count;
            }
            // The new data slot stays null until SetData fills it.
            lastChunk++;
        }
    }
}
