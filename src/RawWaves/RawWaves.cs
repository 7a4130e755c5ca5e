/*
 * Reads digitizer recordings in two layouts, keeps them as per-channel sample and time arrays, and
 * writes them out again as XML, CSV or an Excel workbook. A binary file is imported by reading a
 * fixed file header, then handing the stream to one of two chunk loaders picked by the header's
 * magic value; an XML file is parsed by a small state machine that fills the same fields. The
 * fields maxch, length, startTime/endTime and the ch array are shared state: every loader rebuilds
 * ch and sets the time range, and every exporter walks ch up to maxch and length. Time values are
 * stored in units of one thousandth of the exported Time[ns] column.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32;
using System.Xml;

namespace RawWaves
{
    /// <summary>
    /// Holds one capture: maxch channels of raw unsigned samples, an overall sample count, a
    /// start/end time and capture metadata in additionalInfo.
    /// </summary>
    public class RawWaves
    {
        // ※格納する配列は，Type:ushort , length を2付け
        //   length以降は保証されません．
        public int maxch;
        /// <summary>
        /// Row count used by the exporters and the tick width in SearchDatapointFromTime;
        /// individual channels may hold fewer samples in their own length.
        /// </summary>
        public int length;
        /// <summary>
        /// startTime and endTime are set only through SetTimeRange or while loading XML, and read
        /// through the StartTime and EndTime properties.
        /// </summary>
        long startTime;
        long endTime;
        /// <summary>
        /// Trigger position; it is only copied between files and exports here.
        /// </summary>
        public int trigpos;
        /// <summary>
        /// One RawWave per channel index; an entry whose data is null is treated as absent by
        /// SaveToFile and the exporters.
        /// </summary>
        public RawWave[] ch;
        /// <summary>
        /// Capture metadata (temperature, sampling frequency, comment, date, status) filled by the
        /// loaders and written by every exporter.
        /// </summary>
        public AdditionalInfo additionalInfo;
        public GetAdditionalInfo getAdditionalInfo;
        /// <summary>
        /// Derives the sampling rate in MHz from the ADC command word: bits 8-9 pick a base of 80,
        /// 100 or 125 (a value of 3 falls back to 100), and bits 16-23 plus one give a divisor.
        /// Example: base bits 2 and divider bits 4 give 125 / 5 = 25.
        /// </summary>
        static double GetSamplingRateFromAdccmd(uint adccmd)
        {
            double sam;
            switch ((int)((adccmd >> 8) & 0x3))
            {
                case 0: sam = 80; break;
                case 1: sam = 100; break;
                case 2: sam = 125; break;
                default: sam = 100; break; // 安全のためのエラー回避
            }
            // Adding one keeps the divisor at least 1, so a zero field means no division.
            int ds = ((int)(adccmd >> 16) & 0xff) + 1;
            sam = sam / ds;
            return sam;
        }

        /// <summary>
        /// Magic values checked against the first ushort of the file header and of each chunk
        /// header; in this file only CSZRAW, CSZPLL and CHUNKRAW are compared.
        /// </summary>
        enum MAGIC_NUMBER
        {
            CSZRAW = 0x20C5,
            CSZPLL = 0x21C5,
            CSZPLH = 0x22C5,
            CSZMCA = 0x23C5,
            CSZFFT = 0x2FC5,
            CHUNKRAW = 0xC0C5,
        }
        /// <summary>
        /// File header marshalled straight from the first bytes of a binary file; Pack = 4 sets
        /// field offsets, so the order and types must not change, and ImportFromBrameVoDataFile
        /// locates comment through Marshal.OffsetOf.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        public unsafe struct FILEHEAD_CSZRAW
        {
            public ushort magic_number;
            public fixed sbyte magic_word[3];
            public byte pad1;
            public byte pad2;
            public byte n_boards;
            public uint start_unixtime;
            public uint end_unixtime;
            public uint chmask;
            public uint iteration;
            public uint triginfo;
            public uint adccommand;

            public fixed byte original_name[32];

            public fixed byte comment[64];

            public fixed ushort adc_offset[32];

            public fixed ushort adc_mult[32];

            public fixed ushort adc_delay[32];

            public fixed uint adc_trig[32];

            public int extdecimation;
        };
        /// <summary>
        /// Chunk header for wave data; it sits in a 128-byte slot in the file, of which only the
        /// struct's own size is marshalled.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        public unsafe struct CHUNKHEAD_CSZRAW
        {
            public ushort magic_number;
            public ushort time48_low;
            public ushort time48_mid;
            public ushort time48_high;
            public uint length;
            public ushort xadc1;
            public ushort xadc2;
            public ushort xadc3;
            public ushort xadc4;
            public fixed ushort pedestal[32];
            public uint gps_time;
            public uint gps_10ns;
            public uint gps_maxcount;
            public uint captaddr;
        };

        /// <summary>
        /// Chunk header for pulse-list data, which shares the CHUNKRAW magic value and the 128-byte
        /// slot with CHUNKHEAD_CSZRAW.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        public unsafe struct CHUNKHEAD_CSZPLS
        {
            public ushort magic_number;
            public ushort time48_low;
            public ushort time48_mid;
            public ushort time48_high;
            public uint length;
            public ushort xadc1;
            public ushort xadc2;
            public ushort xadc3;
            public ushort xadc4;
            public fixed ushort pedestal[32];
            public ushort max_x;
            public ushort min_y;
            public ushort max_y;
            public uint eventcount;
        };
        /// <summary>
        /// Decoded form of a 24-byte event header in a pulse list; LoadBramevoPlsLow fills it byte
        /// by byte rather than by marshalling.
        /// </summary>
        public struct EVENTHEAD
        {
            public ushort header;
            public ushort datalen;
            public ulong start_time;
            public ushort pulse_high;
            public uint pulse_sum;
            public ushort pedestal;
            public ushort triglen;
        };
        /// <summary>
        /// Reads wave chunks until end of file, a short header or a foreign magic value. Each chunk
        /// reallocates ch, so after the loop only the samples of the last complete chunk remain.
        /// </summary>
        void LoadBramevoRaw(FileStream fs, FILEHEAD_CSZRAW fh)
        {
            CHUNKHEAD_CSZRAW chunkHead = new CHUNKHEAD_CSZRAW();
            // Only this many bytes of each 128-byte header slot are copied into the struct.
            int len = Marshal.SizeOf(chunkHead);
            double sam = GetSamplingRateFromAdccmd(fh.adccommand);
            int nch = 0;
            // Counts the selected channels in chmask; for example 0x05 gives 2. This count fixes
            // the size of each data block.
            for (int i = 0; i < 32; i++)
                if (((1 << i) & fh.chmask) != 0) nch++;
            for (; ; )
            {
                byte[] b = new byte[128];
                int r = fs.Read(b, 0, 128);
                // A zero read means a clean end of data; any other short read is also treated as
                // the end.
                if (r == 0) //EOF
                    return;
                else if (r != 128) //データ不良
                    return;
                IntPtr p = Marshal.AllocHGlobal(len);
                Marshal.Copy(b, 0, p, len);
                chunkHead = (CHUNKHEAD_CSZRAW)Marshal.PtrToStructure(p, typeof(CHUNKHEAD_CSZRAW));
                Marshal.FreeHGlobal(p);
                if (chunkHead.magic_number != (int)MAGIC_NUMBER.CHUNKRAW)
                {
                    break;
                }
                // Worked example of the conversion: xadc1 = 2436 gives 2436 * 503.975 / 4096 -
                // 273.15, about 26.6.
                additionalInfo.temperature = ((double)chunkHead.xadc1 * 503.975) / 4096.0 - 273.15;
                length = (int)chunkHead.length;
                // Eight channels per board, so 2 boards give 16 channels; chmask bits at or above
                // this count still take space in each block but are not stored.
                maxch = fh.n_boards * 8;
                //フルスケール設定
                int fullscale = 0xfff;
                // Bits 27-28 of the ADC command select the full-scale value; 0 keeps 0xfff, and 1,
                // 2 and 3 give 0x4000, 0x10000 and 0x40000.
                switch ((int)((fh.adccommand >> 27) & 0x03))
                {
                    case 0: //12bit sign
                        break;
                    case 1: //14bit sign
                        fullscale = 0x4000;
                        break;
                    case 2: //16bit sign
                        fullscale = 0x10000;
                        break;
                    case 3: //18bit sign
                        fullscale = 0x40000;
                        break;
                }
                //スペースを確保する
                this.ch = new RawWave[maxch];
                int ncb = 0;
                for (int i = 0; i < maxch; i++)
                {
                    // Every channel gets a RawWave, but only the ones selected in chmask get a
                    // sample array and a length.
                    this.ch[i] = new RawWave();
                    if (((1 << i) & fh.chmask) != 0)
                    {
                        this.ch[i].fullscale = fullscale;
                        this.ch[i].data[0] = new ushort[this.length];
                        this.ch[i].length = this.length;
                        // A null time array marks the channel as evenly sampled between StartTime
                        // and EndTime.
                        this.ch[i].time = null;
                        this.ch[i].minvolt = -0.5;
                        this.ch[i].maxvolt = 0.5;
                        ncb++;
                    }
                }
                // One block holds 128 samples of each selected channel, two bytes each; with 2
                // selected channels that is 512 bytes.
                int readlen = nch * 128 * 2; //nch * chunksize * bytesize
                byte[] bb = new byte[readlen];
                // Rounds the block count up: length 300 gives 3 blocks, and the samples past 300
                // in the last block are skipped by the check below.
                for (int i = 0; i < (length + 127) / 128; i++)
                {
                    int ret = fs.Read(bb, 0, readlen);
                    if (ret == 0) break;
                    ncb = 0;
                    for (int j = 0; j < 32; j++)
                    {
                        // Selected channels appear in the block in ascending bit order, so ncb
                        // counts the selected channels passed so far and picks the channel's run.
                        if (((1 << j) & fh.chmask) != 0)
                        {
                            for (int k = 0; k < 128; k++)
                            {
                                if (i * 128 + k >= this.length || j >= maxch)
                                    break;
                                // Sample k of run ncb sits at byte ncb * 256 + 2k, low byte first.
                                this.ch[j].data[0][i * 128 + k] =
                                    (ushort)(bb[ncb * 128 * 2 + k * 2] | bb[ncb * 128 * 2 + k * 2 + 1] << 8);
                            }
                            // Incremented even when the inner loop broke early, so the next
                            // selected channel still finds its own run.
                            ncb++;
                        }
                    }
                }
                //timeの再配置
                SetTimeRange(0, (long)(this.length * 1000000.0 / sam));
            }

        }

        /// <summary>
        /// Reads a pulse list: after one chunk header, eventcount events follow, each a 24-byte
        /// header and a padded sample payload. Samples, per-sample times and pulse heights are
        /// gathered per channel in memory streams, then copied into ch. Only the first chunk is
        /// processed.
        /// </summary>
        void LoadBramevoPlsLow(FileStream fs, FILEHEAD_CSZRAW fh)
        {
            CHUNKHEAD_CSZPLS chunkHead = new CHUNKHEAD_CSZPLS();
            int len = Marshal.SizeOf(chunkHead);
            double sam = GetSamplingRateFromAdccmd(fh.adccommand);
            maxch = fh.n_boards * 8;
            // Streams are used because the number of samples per channel is only known after all
            // events are read.
            MemoryStream[] msd = new MemoryStream[maxch];
            MemoryStream[] mst = new MemoryStream[maxch];
            MemoryStream[] msph = new MemoryStream[maxch];
            BinaryWriter[] bwd = new BinaryWriter[maxch];
            BinaryWriter[] bwt = new BinaryWriter[maxch];
            BinaryWriter[] bwph = new BinaryWriter[maxch];
            for (int i = 0; i < maxch; i++)
            {
                msd[i] = new MemoryStream();
                mst[i] = new MemoryStream();
                msph[i] = new MemoryStream();
                bwd[i] = new BinaryWriter(msd[i]);
                bwt[i] = new BinaryWriter(mst[i]);
                bwph[i] = new BinaryWriter(msph[i]);
            }
            while (true)
            {
                byte[] b = new byte[128];
                int r = fs.Read(b, 0, 128);
                if (r == 0)
                {
                    break;
                } //EOF
                else if (r != 0x80) //データ不良
                {
                    break;
                }
                IntPtr p = Marshal.AllocHGlobal(len);
                Marshal.Copy(b, 0, p, len);
                chunkHead = (CHUNKHEAD_CSZPLS)Marshal.PtrToStructure(p, typeof(CHUNKHEAD_CSZPLS));
                Marshal.FreeHGlobal(p);
                if (chunkHead.magic_number != (int)MAGIC_NUMBER.CHUNKRAW)
                {
                    break;
                }
                additionalInfo.temperature = ((double)chunkHead.xadc1 * 503.975) / 4096.0 - 273.15;
                length = (int)chunkHead.length;
                //フルスケール設定
                int fullscale = 0xfff;
                switch ((int)((fh.adccommand >> 27) & 0x03))
                {
                    case 0: //12bit sign
                        break;
                    case 1: //14bit sign
                        fullscale = 0x4000;
                        break;
                    case 2: //16bit sign
                        fullscale = 0x10000;
                        break;
                    case 3: //18bit sign
                        fullscale = 0x40000;
                        break;
                }
                //スペースを確保する
                this.ch = new RawWave[maxch];
                for (int i = 0; i < maxch; i++)
                {
                    this.ch[i] = new RawWave();
                }
                uint eventnumber = chunkHead.eventcount;
                byte[] head = new byte[24]; //Event Header
                ulong stime0 = 0;
                long lasttime = 0;
                // Events are read in file order; the time of the first event header becomes the
                // zero point for all later events.
                for (ulong i = 0; i < eventnumber; i++)
                {
                    //ヘッダー読み込み
                    r = fs.Read(head, 0, 24);
                    if (r == 0)
                    {
                        break;
                    }
                    EVENTHEAD eh;
                    // All header fields are little-endian; start_time uses 6 bytes, giving a
                    // 48-bit count, and bytes 20-23 are not decoded.
                    eh.header = (ushort)(head[0] | (head[1] << 8));
                    
                    eh.datalen = (ushort)(head[2] | (head[3] << 8));
                    eh.start_time = (ulong)head[4] | ((ulong)head[5] << 8)
                                  | ((ulong)head[6] << 16) | ((ulong)head[7] << 24)
                                  | ((ulong)head[8] << 32) | ((ulong)head[9] << 40);
                    eh.pulse_high = (ushort)(head[10] | (head[11] << 8));
                    
                    eh.pulse_sum = (uint)head[12] | ((uint)head[13] << 8)
                                 | ((uint)head[14] << 16) | ((uint)head[15] << 24);
                    eh.pedestal = (ushort)(head[16] | (head[17] << 8));
                    eh.triglen = (ushort)(head[18] | (head[19] << 8));

                    if (i == 0) stime0 = eh.start_time;
                    // The low nibble of header must be 1; any other value stops the event loop and
                    // keeps what was gathered so far.
                    if ((eh.header & 0x0f) != 0x01) //データ不良
                    {
                        break;
                    }
                    //明示的要求をしたとき以外はpedestalを引かない．
                    int chn = eh.header >> 4;
                    int ush = eh.datalen;
                    // Addition binds tighter than &, so the payload length is rounded up to a
                    // multiple of 4: datalen 5 reads 8 samples (16 bytes) but keeps 5.
                    int ustriglen = ush + 3 & ~0x03;
                    byte[] b2 = new byte[ustriglen * 2];
                    
                    // The payload is read before the channel check so that a skipped event still
                    // advances the stream to the next event header.
                    fs.Read(b2, 0, ustriglen * 2);
                    
                    if (chn >= maxch) continue;
                    // Each start_time count becomes 10,000 time units, which is 10 in the exported
                    // Time[ns] column.
                    long ti = (long)(eh.start_time - stime0) * 1000 * 10;
                    // Time between samples inside an event; at 100 MHz this is 10,000 units.
                    long timeWidth = (long)(1000000 / sam);
                    for (int j = 0; j < ush; j++)
                    {
                        bwd[chn].Write((ushort)(b2[j * 2] | (b2[j * 2 + 1] << 8)));
                        bwt[chn].Write(ti);
                        ti += timeWidth;
                    }
                    bwph[chn].Write(eh.pulse_high);
                    // After the loop ti points one sample past the event's end, so lasttime
                    // becomes the end of the latest event and later the EndTime.
                    if (ti > lasttime) lasttime = ti;
                }
                for (int i = 0; i < maxch; i++)
                {
                    // Times come from the events, so every channel is marked non-periodic and its
                    // own time array is used for lookups and exports.
                    this.ch[i].periodic = false;
                    long len2 = msd[i].Length / 2;
                    // A channel with no samples or outside chmask gets null data, which makes
                    // SaveToFile skip it and the exporters leave its cells empty.
                    if (len2 == 0 || (((1 << i) & fh.chmask) == 0)) //非選択
                    {
                        this.ch[i].data = null;
                        this.ch[i].time = null;
                        this.ch[i].length = 0;
                        this.ch[i].fullscale = fullscale;
                        this.ch[i].minvolt = -0.5;
                        this.ch[i].maxvolt = 0.5;
                        continue;
                    }
                    else
                    {
                        this.ch[i].data[0] = new ushort[len2];
                        this.ch[i].time = new long[len2];
                        this.ch[i].length = (int)len2;
                        this.ch[i].fullscale = fullscale;
                        this.ch[i].minvolt = -0.5;
                        this.ch[i].maxvolt = 0.5;
                        // The overall length starts at the chunk header's length and grows to the
                        // longest channel.
                        length = Math.Max(length, (int)len2);
                        // Pulse heights were written as ushort, so the stream length divided by 2
                        // is the number of events for the channel.
                        this.ch[i].plsh=new int[msph[i].Length/2];
                        // The streams are rewound before reading back what the writers stored.
                        msd[i].Position = 0;
                        mst[i].Position = 0;
                        msph[i].Position = 0;
                        BinaryReader brd = new BinaryReader(msd[i]);
                        BinaryReader brt = new BinaryReader(mst[i]);
                        BinaryReader brph=new BinaryReader(msph[i]);
                         for (long j = 0; j < len2; j++)
                        {
                            this.ch[i].data[0][j] = brd.ReadUInt16();
                            this.ch[i].time[j] = brt.ReadInt64();
                        }
                        for(long j=0;j<msph[i].Length/2;j++)
                        {
                            this.ch[i].plsh[j]=brph.ReadUInt16();
                        }
                    }
                }

                //timeの再配置
                SetTimeRange(0, lasttime);
                // Leaves the chunk loop after the first chunk.
                break;
            }
            //Cleanup
            for (int i = 0; i < maxch; i++)
            {
                msd[i].Dispose();
                mst[i].Dispose();
                bwd[i].Dispose();
                bwt[i].Dispose();
            }
        }

        /// <summary>
        /// Reads a digitizer data file: a CSZRAW wave file or a CSZPLL pulse list. Returns null when the
        /// file is not one of them.
        /// </summary>
        public static RawWaves ImportFromBrameVoDataFile(string fileName)
        {
            // Opened read-only and disposed when the method returns, including the null returns.
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                int len = Marshal.SizeOf(typeof(FILEHEAD_CSZRAW));
                byte[] b = new byte[len];
                // A file shorter than the header is rejected with null before any field is read.
                if (fs.Read(b, 0, len) != len)
                    return null;
                IntPtr p = Marshal.AllocHGlobal(len);
                Marshal.Copy(b, 0, p, len);
                FILEHEAD_CSZRAW fh = (FILEHEAD_CSZRAW)Marshal.PtrToStructure(p, typeof(FILEHEAD_CSZRAW));
                Marshal.FreeHGlobal(p);

                RawWaves rw = new RawWaves();
                // The rate is truncated to whole MHz here, for example 125 / 3 becomes 41, while
                // the loaders use the unrounded value for times.
                rw.additionalInfo.samplingFreqMHz = (int)GetSamplingRateFromAdccmd(fh.adccommand);
                rw.additionalInfo.capturedDateTime = DateTimeOffset.FromUnixTimeSeconds(fh.start_unixtime).LocalDateTime;
                // The comment is the 64 header bytes decoded as UTF-8 and cut at the first NUL
                // character.
                rw.additionalInfo.comment = Encoding.UTF8.GetString(b, (int)Marshal.OffsetOf(typeof(FILEHEAD_CSZRAW), "comment"), 64).Split('\0')[0];
                if (fh.magic_number == (int)MAGIC_NUMBER.CSZRAW)
                    rw.LoadBramevoRaw(fs, fh);
                else if (fh.magic_number == (int)MAGIC_NUMBER.CSZPLL)
                    rw.LoadBramevoPlsLow(fs, fh);
                else
                    return null;
                // Set after loading so the capture is marked as coming from a file.
                rw.additionalInfo.waveStat = AdditionalInfo.WaveStatus.FILEWAVE;
                return rw;
            }
        }

        /// <summary>
        /// Writes a CSV file: a block of lines of the form #Key,value, a column header row, then
        /// one row per sample index with the time and each channel's raw count. The eq arguments
        /// are written only when eqmode is true, and the method always returns true once the file
        /// is written.
        /// </summary>
        public bool ExportAsCSV(string filename, bool eqmode, int eqlen, int eqmag, int eqiter, double eqperiod)
        {
            StreamWriter sw = new StreamWriter(filename, false, Encoding.UTF8);
            // samplingFreqMHz is widened to long before scaling, so 125 MHz becomes 125000000
            // without int overflow.
            long sf = additionalInfo.samplingFreqMHz * 1000000L;

            sw.WriteLine("#BrameVoDataFile,Version 0.6");
            sw.WriteLine("#FileType,RawWaves");
            sw.WriteLine(string.Format("#MaxChannels,{0}", maxch));
            sw.WriteLine(string.Format("#Length,{0}", length));
            sw.WriteLine(string.Format("#StartTime,{0}", StartTime));
            sw.WriteLine(string.Format("#EndTime,{0}", EndTime));
            sw.WriteLine("#Comment," + additionalInfo.comment);
            sw.WriteLine(string.Format("#DateTime,{0}", additionalInfo.capturedDateTime));
            sw.WriteLine(string.Format("#Temperature,{0:f1}", additionalInfo.temperature));
            sw.WriteLine(string.Format("#SamplingFreq,{0}", sf));
            sw.WriteLine(string.Format("#hPos,{0}", additionalInfo.hPos));
            sw.WriteLine(string.Format("#TrigPos,{0}", trigpos));
            sw.WriteLine(string.Format("#WaveStatus,{0}", additionalInfo.waveStat));
            if (eqmode)
            {
                sw.WriteLine(string.Format("#EqLength,{0}", eqlen));
                sw.WriteLine(string.Format("#EqMag,{0}", eqmag));
                sw.WriteLine(string.Format("#EqPeriod,{0}", eqperiod));
                sw.WriteLine(string.Format("#EqIteration,{0}", eqiter));
            }

            string sl = "Time[ns]";
            // Tick width for evenly sampled data; StartTime 0, EndTime 10,240,000 and length 1024
            // give 10,000 per row.
            double dtime = (double)(EndTime - StartTime) / (double)length;
            for (int i = 0; i < maxch; i++)
            {
                sl += string.Format(",CH{0}", i + 1);
            }
            sw.WriteLine(sl);

            for (int i = 0; i < length; i++)
            {
                // Channel 0's own time array, when present and non-periodic, supplies the time
                // column for all channels, and the rows stop where it ends.
                if (ch[0].time != null && !ch[0].periodic)
                {
                    if (i >= ch[0].time.Length) break;
                    sl = string.Format("{0}", ch[0].time[i] / 1000.0);
                }
                else
                {
                    // Otherwise the time is interpolated from the range; dividing by 1000 converts
                    // to the ns shown in the header.
                    sl = string.Format("{0}", (StartTime + dtime * i) / 1000.0);
                }
                for (int j = 0; j < maxch; j++)
                {
                    // Missing channels and indexes past a channel's own length produce empty
                    // cells, so every row keeps maxch + 1 columns.
                    if (ch[j].data == null || i >= ch[j].length) //データ無い
                    {
                        sl += ",";
                        continue;
                    }
                    // Values are raw counts; unlike ExportAsExcel, no conversion to volts is done.
                    double data = ch[j].data[0][i];
                    sl += string.Format(",{0}", data);
                }
                sw.WriteLine(sl);
            }
            sw.Close();


            return true;
        }
        /// <summary>
        /// Builds an Excel workbook through COM interop: a FileInfo sheet of key/value rows and a
        /// Wave1 sheet with a time column and one column of voltages per channel. All COM objects
        /// obtained into locals are released in the finally block even if saving fails.
        /// </summary>
        public bool ExportAsExcel(string filename, bool eqmode, int eqlen, int eqmag, int eqiter, double eqperiod)
        {
            Microsoft.Office.Interop.Excel.Application app = null;
            Microsoft.Office.Interop.Excel.Workbooks wbs = null;
            Microsoft.Office.Interop.Excel.Workbook wb = null;
            Microsoft.Office.Interop.Excel.Sheets wss = null;
            Microsoft.Office.Interop.Excel.Worksheet ws = null;

            try
            {
                app = new Microsoft.Office.Interop.Excel.Application();
                wbs = app.Workbooks;
                wb = wbs.Add();
                wss = wb.Sheets;
                ws = wss[1];
                ws.Name = "FileInfo";
                ws.Select();

                // Excel is kept hidden while the workbook is built and saved.
                app.Visible = false;

                long sf = additionalInfo.samplingFreqMHz * 1000000L;

                // Keys go in column A and values in column B, one per row; rows 16-19 are filled
                // only in eqmode.
                SetCell(ws, 1, "BrameVoDataFile", "Version 0.7");
                SetCell(ws, 2, "FileType", "RawWaves");
                // 3-4は内容がよくわからないのでパス
                SetCell(ws, 5, "MaxChannels", maxch);
                SetCell(ws, 6, "Length", length);
                SetCell(ws, 7, "StartTime", StartTime);
                SetCell(ws, 8, "EndTime", EndTime);
                SetCell(ws, 9, "Comment", additionalInfo.comment);
                SetCell(ws, 10, "DateTime", string.Format("{0}", additionalInfo.capturedDateTime));
                SetCell(ws, 11, "Temperature", string.Format("{0:f1}", additionalInfo.temperature));
                SetCell(ws, 12, "SamplingFreq", string.Format("{0}", sf));
                SetCell(ws, 13, "hPos", additionalInfo.hPos);
                SetCell(ws, 14, "TrigPos", trigpos);
                SetCell(ws, 15, "WaveStatus", additionalInfo.waveStat);
                if (eqmode)
                {
                    SetCell(ws, 16, "EqLength", string.Format("{0}", eqlen));
                    SetCell(ws, 17, "EqMag", string.Format("{0}", eqmag));
                    SetCell(ws, 18, "EqPeriod", string.Format("{0}", eqperiod));
                    SetCell(ws, 19, "EqIteration", string.Format("{0}", eqiter));
                }

                // Adding after sheet 1 puts the new sheet at index 2, which the next line selects.
                wss.Add(Type.Missing, wss[1]);
                ws = wss[2];
                ws.Name = "Wave1";
                ws.Select();


                // The whole grid, with one header row and one time column, is built in memory so
                // it can be written by a single range assignment.
                object[,] datas = new object[length + 1, maxch + 1];
                datas[0, 0] = "Time[ns]";
                double dtime = (double)(EndTime - StartTime) / (double)length;
                for (int i = 0; i < maxch; i++)
                {
                    datas[0, i + 1] = string.Format("CH{0}", i + 1);
                }
                for (int i = 0; i < length; i++)
                {
                    // The time column follows the same rules as ExportAsCSV: channel 0's time
                    // array when it is non-periodic, otherwise an even spread.
                    if (ch[0].time != null && !ch[0].periodic)
                    {
                        if (i >= ch[0].time.Length) break;
                        datas[i + 1, 0] = string.Format("{0}", ch[0].time[i] / 1000.0);
                    }
                    else
                    {
                        datas[i + 1, 0] = string.Format("{0}", (StartTime + dtime * i) / 1000.0);
                    }
                    for (int j = 0; j < maxch; j++)
                    {
                        if (ch[j].data == null) //データ無い
                        {
                            continue;
                        }
                        else if (i >= ch[j].length) //超えてるとき
                        {
                            continue;
                        }
                        // Counts are scaled linearly into the channel's voltage range: 2048 with
                        // fullscale 4095 and range -0.5 to 0.5 gives 2048 / 4095 - 0.5, about
                        // 0.000122.
                        double data = (double)ch[j].data[0][i] / (double)ch[j].fullscale
                                    * (ch[j].maxvolt - ch[j].minvolt) + ch[j].minvolt;
                        datas[i + 1, j + 1] = string.Format("{0}", data);
                    }
                }
                try
                {
                    // The range spans rows 1 to length + 1 and columns 1 to maxch + 1, matching
                    // the array's dimensions.
                    Microsoft.Office.Interop.Excel.Range range = ws.Range[ws.Cells[1, 1], ws.Cells[length + 1, maxch + 1]];
                    range.set_Value(System.Type.Missing, datas);
                }
                finally
                {
                }
                // Saves under the given name with default format options, then closes without a
                // second save prompt and quits Excel.
                wb.SaveAs(filename, System.Type.Missing, System.Type.Missing, System.Type.Missing,
                    System.Type.Missing, System.Type.Missing, Microsoft.Office.Interop.Excel.XlSaveAsAccessMode.xlNoChange,
                    System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing);
                wb.Close(false, System.Type.Missing, System.Type.Missing);
                app.Quit();
            }
            finally
            {
                // Wrappers are released from the innermost object outward, then the locals are
                // cleared and a collection is forced, dropping the runtime's references to the
                // Excel objects.
                if (System.Runtime.InteropServices.Marshal.IsComObject(ws)) System.Runtime.InteropServices.Marshal.ReleaseComObject(ws);
                if (System.Runtime.InteropServices.Marshal.IsComObject(wss)) System.Runtime.InteropServices.Marshal.ReleaseComObject(wss);
                if (System.Runtime.InteropServices.Marshal.IsComObject(wb)) System.Runtime.InteropServices.Marshal.ReleaseComObject(wb);
                if (System.Runtime.InteropServices.Marshal.IsComObject(wbs)) System.Runtime.InteropServices.Marshal.ReleaseComObject(wbs);
                if (System.Runtime.InteropServices.Marshal.IsComObject(app)) System.Runtime.InteropServices.Marshal.ReleaseComObject(app);
                ws = null;
                wss = null;
                wb = null;
                wbs = null;
                app = null;
                GC.Collect();
            }

            return true;
        }

        /// <summary>
        /// Writes name into column A and value into column B of a 1-based row, releasing each cell
        /// and the Cells range wrapper after use.
        /// </summary>
        void SetCell(Microsoft.Office.Interop.Excel.Worksheet ws, int row, string name, object value)
        {
            Microsoft.Office.Interop.Excel.Range cells = ws.Cells;

            Microsoft.Office.Interop.Excel.Range cell = cells[row, 1];
            try
            {
                cell.Value2 = name;
            }
            finally
            {
                if (System.Runtime.InteropServices.Marshal.IsComObject(cell)) System.Runtime.InteropServices.Marshal.ReleaseComObject(cell);
                cell = null;
            }
            cell = cells[row, 2];
            try
            {
                cell.Value2 = value;
            }
            finally
            {
                if (System.Runtime.InteropServices.Marshal.IsComObject(cell)) System.Runtime.InteropServices.Marshal.ReleaseComObject(cell);
                cell = null;
            }
            if (System.Runtime.InteropServices.Marshal.IsComObject(cells)) System.Runtime.InteropServices.Marshal.ReleaseComObject(cells);
            cells = null;
        }

        /// <summary>
        /// The only setter for the time range outside LoadFromFile; the loaders call it once all
        /// samples are read.
        /// </summary>
        public void SetTimeRange(long StartTime, long EndTime)
        {
            startTime = StartTime;
            endTime = EndTime;
        }
        public long StartTime { get { return startTime; } }
        public long EndTime { get { return endTime; } }

        /// <summary>
        /// A one-channel, one-sample capture; LoadFromFile starts from this and replaces ch when it
        /// reads MaxChannels.
        /// </summary>
        public RawWaves()
        {
            maxch = 1;
            length = 1;
            ch = new RawWave[maxch];
            ch[0] = new RawWave();
            additionalInfo = new AdditionalInfo();
        }
        /// <summary>
        /// Creates maxch empty RawWave entries; no sample arrays are sized here.
        /// </summary>
        public RawWaves(int _maxch, int _length)
        {
            maxch = _maxch;
            length = _length;
            ch = new RawWave[maxch];
            this.additionalInfo = new AdditionalInfo();
            for (int i = 0; i < maxch; i++)
            {
                ch[i] = new RawWave();
            }
        }

        /// <summary>
        /// Writes a message to the console when the object is finalized.
        /// </summary>
        ~RawWaves()
        {
            System.Console.Write("Destroy RawWaves");
        }
        /// <summary>
        /// Maps a time to a sample index on channel ch. Evenly sampled channels use arithmetic;
        /// others search their time array, which must be in ascending order. Returns -1 for a
        /// channel outside 0..maxch-1 or a non-periodic channel with no times.
        /// </summary>
        public int SearchDatapointFromTime(int ch, long targetTime)
        {
            if (ch < 0) return -1;
            if (ch >= maxch) return -1;
            int point;
            double ticktime = (double)(EndTime - StartTime) / (double)length;


            if (this.ch[ch].periodic)
            {
                // With StartTime 0, EndTime 10,240,000 and length 1024 the tick is 10,000, so time
                // 55,000 gives index 5; the result is not clamped to the channel's length.
                point = (int)((targetTime - StartTime) / ticktime);
                return point;
            }
            if (this.ch[ch].time == null) return -1; //受け入れられない
            point = this.ch[ch].length / 2;
            // Times before the first sample clamp to 0 and times at or after the last clamp to the
            // last index, so the search below always has a time[point + 1].
            if (targetTime < this.ch[ch].time[0])
                point = 0;
            else if (targetTime >= this.ch[ch].time[this.ch[ch].length - 1])
                point = this.ch[ch].length - 1;
            else
            {
                // The step starts at half the length and halves before each move, so the first
                // move is a quarter of the length; once it reaches 1 it stays 1 until time[point]
                // <= target < time[point + 1].
                int oi = this.ch[ch].length / 2;
                for (; ; )
                {
                    if (targetTime >= this.ch[ch].time[point] &&
                        targetTime < this.ch[ch].time[point + 1]) break;
                    if (oi >= 2) oi /= 2;
                    if (targetTime < this.ch[ch].time[point])
                        point -= oi;
                    else
                        point += oi;
                }
            }
            return point;
        }
        #region LoadFromFile
        /// <summary>
        /// Returns 0 when the text is not a valid int, so absent or malformed fields read as zero.
        /// </summary>
        protected static int atoi(string s)
        {
            int i;
            if (int.TryParse(s, out i))
                return i;
            else
                return 0;
        }

        protected static float atof(string s)
        {
            float f;
            if (float.TryParse(s, out f))
                return f;
            else
                return 0;
        }

        /// <summary>
        /// Parses hexadecimal text; unlike the decimal helpers, Convert throws on invalid digits
        /// instead of returning 0.
        /// </summary>
        protected static ulong htoi64(string s)
        {
            //UInt64のstringからの変換
            return Convert.ToUInt64(s, 16);
        }

        protected static uint htoi(string s)
        {
            //UInt32のstringからの変換
            return Convert.ToUInt32(s, 16);
        }


        protected static Int64 atoi64(string s)
        {
            Int64 i;
            if (Int64.TryParse(s, out i))
                return i;
            else
                return 0;
        }

        /// <summary>
        /// Decodes the element text from Base64, inflates it into at most length * 2 bytes and
        /// pairs them low byte first into samples. If fewer bytes come out, the remaining samples
        /// stay 0.
        /// </summary>
        ushort[] LoadDataAsDeflate(XmlReader xr, int length)
        {
            byte[] charbuf = Convert.FromBase64String(xr.ReadString());
            byte[] buf = new byte[length * 2];
            int total = 0;

            using (MemoryStream ms = new MemoryStream(charbuf))
            {
                using (DeflateStream ds = new DeflateStream(ms, CompressionMode.Decompress))
                {
                    int n;
                    // Read may return fewer bytes than asked, so it loops until the buffer is full
                    // or the stream ends.
                    while (total < buf.Length && (n = ds.Read(buf, total, buf.Length - total)) > 0)
                        total += n;
                    ds.Close();
                    ms.Close();
                }
            }
            ushort[] data = new ushort[length];

            int len2 = Math.Min(total / 2, length);
            for (int i = 0; i < len2; i++)
            {
                data[i] = (ushort)(buf[i * 2] + (buf[i * 2 + 1] << 8));
            }
            return data;

        }

        /// <summary>
        /// Each sample is four hex digits, the form SaveArrayHex writes with "x4"; a shorter string
        /// leaves the tail samples at 0.
        /// </summary>
        ushort[] LoadDataAsHex(XmlReader xr, int length)
        {
            string ws = xr.ReadString();
            ushort[] data = new ushort[length];

            int len2 = Math.Min(ws.Length / 4, length);
            for (int i = 0; i < len2; i++)
            {
                data[i] = (ushort)htoi(ws.Substring(i * 4, 4));
            }
            return data;
        }

        /// <summary>
        /// Splits on commas; the trailing comma SaveArrayDecimal adds produces an empty last token,
        /// which only matters if it falls inside length. Values outside the ushort range wrap when
        /// cast.
        /// </summary>
        ushort[] LoadDataAsDecimal(XmlReader xr, int length)
        {
            string ws = xr.ReadString();
            char[] cr = { ',' };
            ushort[] data = new ushort[length];

            string[] str = ws.Split(cr);
            for (int i = 0; i < Math.Min(length, str.Length); i++)
            {
                data[i] = (ushort)atoi(str[i]);
            }
            return data;
        }
        /// <summary>
        /// Same steps as LoadDataAsDeflate with 8 bytes per value, assembled least significant byte
        /// first as SaveTimeArrayDeflate writes them.
        /// </summary>
        long[] LoadTimeAsDeflate(XmlReader xr, int length)
        {

            byte[] charbuf = Convert.FromBase64String(xr.ReadString());
            byte[] buf = new byte[length * 8];
            int total = 0;

            using (MemoryStream ms = new MemoryStream(charbuf))
            {
                using (DeflateStream ds = new DeflateStream(ms, CompressionMode.Decompress))
                {
                    int n;
                    while (total < buf.Length && (n = ds.Read(buf, total, buf.Length - total)) > 0)
                        total += n;
                    ds.Close();
                    ms.Close();
                }
            }



            long[] data = new long[length];
            int len2 = Math.Min(total / 8, length);
            for (int i = 0; i < len2; i++)
            {
                Int64 time = buf[i * 8 + 0]
                        + ((Int64)buf[i * 8 + 1] << 8)
                        + ((Int64)buf[i * 8 + 2] << 16)
                        + ((Int64)buf[i * 8 + 3] << 24)
                        + ((Int64)buf[i * 8 + 4] << 32)
                        + ((Int64)buf[i * 8 + 5] << 40)
                        + ((Int64)buf[i * 8 + 6] << 48)
                        + ((Int64)buf[i * 8 + 7] << 56);
                data[i] = time;
            }
            return data;
        }

        /// <summary>
        /// ReadElementContentAsBase64 is called once and fills at most length * 2 bytes; total / 2
        /// samples are set and the rest stay 0.
        /// </summary>
        ushort[] LoadDataAsBase64(XmlReader xr, int length)
        {
            byte[] buf = new byte[length * 2];
            int total = xr.ReadElementContentAsBase64(buf, 0, buf.Length);
            ushort[] data = new ushort[length];
            for (int i = 0; i < total / 2; i++)
            {
                data[i] = (ushort)(buf[i * 2] + (buf[i * 2 + 1] << 8));
            }
            return data;
        }

        /// <summary>
        /// BitConverter uses the machine's byte order, while SaveTimeArrayBase64 writes the least
        /// significant byte first, so the two agree on little-endian hosts.
        /// </summary>
        long[] LoadTimeAsBase64(XmlReader xr, int length)
        {
            byte[] buf = new byte[length * 8];
            int total = xr.ReadElementContentAsBase64(buf, 0, buf.Length);
            long[] data = new long[length];
            for (int i = 0; i < total / 8; i++)
            {
                data[i] = BitConverter.ToInt64(buf, i * 8);
            }
            return data;
        }

        /// <summary>
        /// Each time is 16 hex digits, the form "x16" produces; parsing as ulong and casting back
        /// restores negative values from their two's-complement text.
        /// </summary>
        long[] LoadTimeAsHex(XmlReader xr, int length)
        {
            string ws = xr.ReadString();
            long[] data = new long[length];
            int len2 = Math.Min(ws.Length / 16, length);
            for (int i = 0; i < len2; i++)
            {
                data[i] = (long)htoi64(ws.Substring(i * 16, 16));
            }
            return data;
        }

        /// <summary>
        /// Unparseable entries, including the empty token after a trailing comma, become 0.
        /// </summary>
        long[] LoadTimeAsDecimal(XmlReader xr, int length)
        {
            string ws = xr.ReadString();
            char[] cr = { ',' };
            long[] data = new long[length];

            string[] str = ws.Split(cr);
            for (int i = 0; i < Math.Min(length, str.Length); i++)
            {
                data[i] = atoi64(str[i]);
            }
            return data;
        }

        /// <summary>
        /// Nesting level reached in the XML: Root until the file element, FileInfo inside it, Whole
        /// inside RawWaves, Channel inside a ChannelData element.
        /// </summary>
        enum ReadingState
        {
            Root,
            FileInfo,
            Whole,
            Channel
        }
        /// <summary>
        /// Parses an XML capture written by SaveToFile. Scalar fields are accepted only in the
        /// Whole state, so they must come before the first ChannelData element, and MaxChannels
        /// must come before any channel because reading it replaces ch. Within a channel, length
        /// must come before Data and Time, since those arrays are sized by it.
        /// </summary>
        public static RawWaves LoadFromFile(string Filename)
        {
            RawWaves rw = new RawWaves();
            ReadingState state = ReadingState.Root;

            int nch = 0;
            using (XmlReader xr = XmlReader.Create(Filename))
            {
                while (xr.Read())
                {
                    if (xr.IsStartElement())
                    {
                        // Either root name is accepted; FileType and Version leave the state
                        // unchanged.
                        if (state == ReadingState.Root
                            && (xr.Name == "BrameVoDataFile" || xr.Name == "BrameVoFile"))
                        {
                            state = ReadingState.FileInfo;
                        }
                        if (state == ReadingState.FileInfo && xr.Name == "FileType")
                        {
                            state = ReadingState.FileInfo;
                        }
                        if (state == ReadingState.FileInfo && xr.Name == "Version")
                        {
                            state = ReadingState.FileInfo;
                        }

                        if (state == ReadingState.FileInfo && xr.Name == "RawWaves")
                        {
                            state = ReadingState.Whole;
                        }
                        if (state == ReadingState.Whole && xr.Name == "MaxChannels")
                        {
                            // Reading MaxChannels discards any channels created earlier and makes
                            // maxch fresh RawWave entries.
                            rw.maxch = atoi(xr.ReadString());
                            rw.ch = new RawWave[rw.maxch];
                            for (int i = 0; i < rw.maxch; i++)
                            {
                                rw.ch[i] = new RawWave();
                            }
                        }

                        if (state == ReadingState.Whole && xr.Name == "Length")
                        {
                            rw.length = atoi(xr.ReadString());
                        }
                        if (state == ReadingState.Whole && xr.Name == "StartTime")
                        {
                            rw.startTime = atoi64(xr.ReadString());
                        }

                        if (state == ReadingState.Whole && xr.Name == "EndTime")
                        {
                            rw.endTime = atoi64(xr.ReadString());
                        }


                        if (state == ReadingState.Whole && xr.Name == "Comment")
                        {
                            rw.additionalInfo.comment = xr.ReadString();
                        }
                        if (state == ReadingState.Whole && xr.Name == "Temperature")
                        {
                            rw.additionalInfo.temperature = atof(xr.ReadString());
                        }
                        if (state == ReadingState.Whole && xr.Name == "DateTime")
                        {
                            // DateTime.Parse uses the current culture, the same culture
                            // string.Format used when SaveToFile wrote the value.
                            rw.additionalInfo.capturedDateTime = DateTime.Parse(xr.ReadString());
                        }
                        if (state == ReadingState.Whole && xr.Name == "hPos")
                        {
                            rw.additionalInfo.hPos = atoi(xr.ReadString());
                        }
                        if (state == ReadingState.Whole && xr.Name == "TrigPos")
                        {
                            rw.trigpos = atoi(xr.ReadString());
                        }
                        if (state == ReadingState.Whole && xr.Name == "WaveStatus")
                        {
                            string ws = xr.ReadString();
                            // Unknown status names map to NOWAVE; the value is overwritten with
                            // FILEWAVE after loading anyway.
                            switch (ws)
                            {
                                case "ANOTHER": rw.additionalInfo.waveStat = AdditionalInfo.WaveStatus.ANOTHER; break;
                                case "CAPTERR": rw.additionalInfo.waveStat = AdditionalInfo.WaveStatus.CAPTERR; break;
                                case "EQSAMPLE": rw.additionalInfo.waveStat = AdditionalInfo.WaveStatus.EQSAMPLE; break;
                                case "FILEWAVE": rw.additionalInfo.waveStat = AdditionalInfo.WaveStatus.FILEWAVE; break;
                                case "NOWAVE": rw.additionalInfo.waveStat = AdditionalInfo.WaveStatus.NOWAVE; break;
                                case "RUN": rw.additionalInfo.waveStat = AdditionalInfo.WaveStatus.RUN; break;
                                case "STOP": rw.additionalInfo.waveStat = AdditionalInfo.WaveStatus.STOP; break;
                                case "TESTWAVE": rw.additionalInfo.waveStat = AdditionalInfo.WaveStatus.TESTWAVE; break;
                                case "TRIGWAIT": rw.additionalInfo.waveStat = AdditionalInfo.WaveStatus.TRIGWAIT; break;
                                default: rw.additionalInfo.waveStat = AdditionalInfo.WaveStatus.NOWAVE; break;
                            }
                        }


                        if (state == ReadingState.Whole && xr.Name == "SamplingFreq")
                        {
                            long freq = atoi64(xr.ReadString());
                            // Negative values are shifted up by 2^32: -1294967296 becomes
                            // 3000000000, stored as 3000 MHz.
                            if (freq < 0) freq += 0x0000000100000000;
                            rw.additionalInfo.samplingFreqMHz = (int)(freq / 1000000);
                        }

                        // The ch attribute is 1-based; a missing or non-positive attribute reads
                        // as 0 and the element is skipped.
                        if (xr.Name == "ChannelData")
                        {
                            int ch = atoi(xr.GetAttribute("ch"));
                            if (ch <= 0) continue;
                            ch--;
                            nch = ch;
                            // An index beyond maxch leaves the state unchanged, so that channel's
                            // child elements are not stored.
                            if (nch >= 0 && nch < rw.maxch)
                                state = ReadingState.Channel;
                        }
                        else if (state == ReadingState.Channel)
                        {
                            if (nch < 0 || nch >= rw.maxch) continue;

                            if (xr.Name == "fullscale")
                            {
                                rw.ch[nch].fullscale = atoi(xr.ReadString());
                            }
                            else if (xr.Name == "length")
                            {
                                rw.ch[nch].length = atoi(xr.ReadString());
                            }
                            else if (xr.Name == "maxvolt")
                            {
                                rw.ch[nch].maxvolt = atof(xr.ReadString());
                            }
                            else if (xr.Name == "minvolt")
                            {
                                rw.ch[nch].minvolt = atof(xr.ReadString());
                            }
                            else if (xr.Name == "Data")
                            {
                                // The encode attribute picks the decoder; any value other than
                                // deflate, base64 or hex, including none, is read as decimal.
                                string em = xr.GetAttribute("encode");
                                if (em == "deflate")
                                {
                                    rw.ch[nch].data[0] = rw.LoadDataAsDeflate(xr, rw.ch[nch].length);
                                }
                                else if (em == "base64")
                                {
                                    rw.ch[nch].data[0] = rw.LoadDataAsBase64(xr, rw.ch[nch].length);
                                }
                                else if (em == "hex")
                                {
                                    rw.ch[nch].data[0] = rw.LoadDataAsHex(xr, rw.ch[nch].length);
                                }
                                else
                                {
                                    rw.ch[nch].data[0] = rw.LoadDataAsDecimal(xr, rw.ch[nch].length);
                                }
                            }
                            else if (xr.Name == "Time")
                            {
                                // A Time element marks the channel as non-periodic; channels
                                // without one keep whatever periodic value RawWave starts with.
                                rw.ch[nch].periodic = false;
                                string em = xr.GetAttribute("encode");
                                if (em == "deflate")
                                {
                                    rw.ch[nch].time = rw.LoadTimeAsDeflate(xr, rw.ch[nch].length);
                                }
                                else if (em == "base64")
                                {
                                    rw.ch[nch].time = rw.LoadTimeAsBase64(xr, rw.ch[nch].length);
                                }
                                else if (em == "hex")
                                {
                                    rw.ch[nch].time = rw.LoadTimeAsHex(xr, rw.ch[nch].length);
                                }
                                else
                                {
                                    rw.ch[nch].time = rw.LoadTimeAsDecimal(xr, rw.ch[nch].length);
                                }
                            }
                        }

                    }
                }
                xr.Close();
            }
            // Any WaveStatus read from the file is replaced, marking the capture as loaded from a
            // file.
            rw.additionalInfo.waveStat = AdditionalInfo.WaveStatus.FILEWAVE;
            return rw;

        }
        #endregion

        #region SaveToFile

        /// <summary>
        /// Writes each sample followed by a comma, including after the last one, which
        /// LoadDataAsDecimal tolerates.
        /// </summary>
        void SaveArrayDecimal(XmlWriter xw, string element, ushort[] array)
        {
            xw.WriteStartElement(element);
            xw.WriteStartAttribute("encode");
            xw.WriteString("decimal");
            xw.WriteEndAttribute();
            for (int i = 0; i < array.Length; i++)
            {
                xw.WriteString(array[i].ToString() + ",");
            }
            xw.WriteEndElement();
            xw.WriteWhitespace("\n");
        }
        /// <summary>
        /// Four lowercase hex digits per sample with no separator, the fixed width LoadDataAsHex
        /// relies on.
        /// </summary>
        void SaveArrayHex(XmlWriter xw, string element, ushort[] array)
        {
            xw.WriteStartElement(element);
            xw.WriteStartAttribute("encode");
            xw.WriteString("hex");
            xw.WriteEndAttribute();
            for (int i = 0; i < array.Length; i++)
            {
                xw.WriteString(array[i].ToString("x4"));
            }
            xw.WriteEndElement();
            xw.WriteWhitespace("\n");
        }
        /// <summary>
        /// Packs samples low byte first, compresses them, and writes the compressed bytes as Base64
        /// text; a null array writes no element.
        /// </summary>
        void SaveArrayDeflate(XmlWriter xw, string element, ushort[] array)
        {
            if (array == null) return;

            byte[] xb = new byte[array.Length * 2];
            for (int i = 0; i < array.Length; i++)
            {
                ushort s = array[i];
                xb[i * 2] = (byte)(s & 0xFF);
                xb[i * 2 + 1] = (byte)(s >> 8);
            }
            using (MemoryStream ms = new MemoryStream())
            {
                // leaveOpen is true so that disposing the DeflateStream flushes the compressed
                // data without closing ms, which is read back below.
                using (DeflateStream ds = new DeflateStream(ms, CompressionMode.Compress, true))
                {
                    ds.Write(xb, 0, xb.Length);
                }
                ms.Position = 0;
                byte[] buf = new byte[ms.Length];
                ms.Read(buf, 0, buf.Length);

                xw.WriteStartElement(element);
                xw.WriteStartAttribute("encode");
                xw.WriteString("deflate");
                xw.WriteEndAttribute();
                xw.WriteBase64(buf, 0, buf.Length);
                xw.WriteEndElement();
                xw.WriteWhitespace("\n");
            }
        }
        /// <summary>
        /// Same packing as SaveArrayDeflate but written as Base64 without compression.
        /// </summary>
        void SaveArrayBase64(XmlWriter xw, string element, ushort[] array)
        {
            byte[] xb = new byte[array.Length * 2];
            for (int i = 0; i < array.Length; i++)
            {
                ushort s = array[i];
                xb[i * 2] = (byte)(s & 0xFF);
                xb[i * 2 + 1] = (byte)(s >> 8);
            }
            xw.WriteStartElement(element);
            xw.WriteStartAttribute("encode");
            xw.WriteString("base64");
            xw.WriteEndAttribute();
            xw.WriteBase64(xb, 0, xb.Length);
            xw.WriteEndElement();
            xw.WriteWhitespace("\n");
        }

        void SaveTimeArrayDecimal(XmlWriter xw, string element, long[] time)
        {
            xw.WriteStartElement(element);
            xw.WriteStartAttribute("encode");
            xw.WriteString("decimal");
            xw.WriteEndAttribute();
            for (int i = 0; i < time.Length; i++)
            {
                xw.WriteString(time[i].ToString() + ",");
            }
            xw.WriteEndElement();
            xw.WriteWhitespace("\n");
        }
        /// <summary>
        /// Sixteen hex digits per value; negative times appear in two's-complement form.
        /// </summary>
        void SaveTimeArrayHex(XmlWriter xw, string element, long[] time)
        {
            xw.WriteStartElement(element);
            xw.WriteStartAttribute("encode");
            xw.WriteString("hex");
            xw.WriteEndAttribute();
            for (int i = 0; i < time.Length; i++)
            {
                xw.WriteString(time[i].ToString("x16"));
            }
            xw.WriteEndElement();
            xw.WriteWhitespace("\n");
        }

        /// <summary>
        /// Each time is split into 8 bytes, least significant first, the order LoadTimeAsDeflate
        /// reassembles.
        /// </summary>
        void SaveTimeArrayDeflate(XmlWriter xw, string element, long[] time)
        {
            byte[] xb = new byte[time.Length * 8];
            for (int i = 0; i < time.Length; i++)
            {
                Int64 s = time[i];
                xb[i * 8 + 0] = (byte)(s & 0xFF);
                xb[i * 8 + 1] = (byte)(s >> 8);
                xb[i * 8 + 2] = (byte)(s >> 16);
                xb[i * 8 + 3] = (byte)(s >> 24);
                xb[i * 8 + 4] = (byte)(s >> 32);
                xb[i * 8 + 5] = (byte)(s >> 40);
                xb[i * 8 + 6] = (byte)(s >> 48);
                xb[i * 8 + 7] = (byte)(s >> 56);
            }
            using (MemoryStream ms = new MemoryStream())
            {
                using (DeflateStream ds = new DeflateStream(ms, CompressionMode.Compress, true))
                {
                    ds.Write(xb, 0, xb.Length);
                }
                ms.Position = 0;
                byte[] buf = new byte[ms.Length];
                ms.Read(buf, 0, buf.Length);

                xw.WriteStartElement(element);
                xw.WriteStartAttribute("encode");
                xw.WriteString("deflate");
                xw.WriteEndAttribute();
                xw.WriteBase64(buf, 0, buf.Length);
                xw.WriteEndElement();
                xw.WriteWhitespace("\n");
            }
        }
        void SaveTimeArrayBase64(XmlWriter xw, string element, long[] time)
        {
            byte[] xb = new byte[time.Length * 8];
            for (int i = 0; i < time.Length; i++)
            {
                Int64 s = time[i];
                xb[i * 8 + 0] = (byte)(s & 0xFF);
                xb[i * 8 + 1] = (byte)(s >> 8);
                xb[i * 8 + 2] = (byte)(s >> 16);
                xb[i * 8 + 3] = (byte)(s >> 24);
                xb[i * 8 + 4] = (byte)(s >> 32);
                xb[i * 8 + 5] = (byte)(s >> 40);
                xb[i * 8 + 6] = (byte)(s >> 48);
                xb[i * 8 + 7] = (byte)(s >> 56);
            }
            xw.WriteStartElement(element);
            xw.WriteStartAttribute("encode");
            xw.WriteString("base64");
            xw.WriteEndAttribute();
            xw.WriteBase64(xb, 0, xb.Length);
            xw.WriteEndElement();
            xw.WriteWhitespace("\n");
        }
        /// <summary>
        /// Writes the capture as XML in the order LoadFromFile needs: root, FileType, Version, then
        /// RawWaves with its scalar fields before any ChannelData. Within each channel, length
        /// comes before Data and Time. Channels with null data are left out, and a Time element is
        /// written only for non-periodic channels that have times.
        /// </summary>
        public void SaveToFile(string Filename, SaveDataEncodeType et)
        {
            XmlWriter xw = XmlWriter.Create(Filename);
            xw.WriteWhitespace("\n");
            xw.WriteStartElement("BrameVoDataFile");
            xw.WriteWhitespace("\n  ");
            xw.WriteElementString("FileType", "RawWaves");
            xw.WriteWhitespace("\n  ");
            xw.WriteElementString("Version", "0.6");
            xw.WriteWhitespace("\n  ");

            xw.WriteStartElement("RawWaves");
            xw.WriteWhitespace("\n    ");
            xw.WriteElementString("MaxChannels", string.Format("{0}", maxch));
            xw.WriteWhitespace("\n    ");
            xw.WriteElementString("Length", string.Format("{0}", length));
            xw.WriteWhitespace("\n    ");
            xw.WriteElementString("StartTime", string.Format("{0}", StartTime));
            xw.WriteWhitespace("\n    ");
            xw.WriteElementString("EndTime", string.Format("{0}", EndTime));
            xw.WriteWhitespace("\n    ");
            xw.WriteElementString("Comment", additionalInfo.comment ?? "");
            xw.WriteWhitespace("\n    ");
            xw.WriteElementString("DateTime", string.Format("{0}", additionalInfo.capturedDateTime));
            xw.WriteWhitespace("\n    ");
            xw.WriteElementString("Temperature", string.Format("{0:f1}", additionalInfo.temperature));
            xw.WriteWhitespace("\n    ");
            // The sampling frequency is stored in Hz, and LoadFromFile divides it by 1,000,000 to
            // get back MHz.
            xw.WriteElementString("SamplingFreq", string.Format("{0}", additionalInfo.samplingFreqMHz * 1000000L));
            xw.WriteWhitespace("\n    ");
            xw.WriteElementString("hPos", string.Format("{0}", additionalInfo.hPos));
            xw.WriteWhitespace("\n    ");
            xw.WriteElementString("TrigPos", string.Format("{0}", trigpos));
            xw.WriteWhitespace("\n    ");
            xw.WriteElementString("WaveStatus", string.Format("{0}", additionalInfo.waveStat));
            xw.WriteWhitespace("\n    ");
            for (int i = 0; i < maxch; i++)
            {
                if (ch[i].data == null) //出力対象外
                {
                    continue;
                }
                xw.WriteWhitespace("  ");
                xw.WriteStartElement("ChannelData");
                xw.WriteStartAttribute("ch");
                // Channel numbers are written 1-based, matching the decrement in LoadFromFile.
                xw.WriteString(string.Format("{0}", i + 1));
                xw.WriteEndAttribute();
                xw.WriteElementString("fullscale", string.Format("{0}", ch[i].fullscale));
                xw.WriteElementString("length", string.Format("{0}", ch[i].length));
                xw.WriteElementString("maxvolt", string.Format("{0}", ch[i].maxvolt));
                xw.WriteElementString("minvolt", string.Format("{0}", ch[i].minvolt));
                xw.WriteWhitespace("\n      ");
                // The same encoding is used for data and time; values outside the three named ones
                // fall back to decimal.
                switch (et)
                {
                    case SaveDataEncodeType.HEX: SaveArrayHex(xw, "Data", ch[i].data[0]); break;
                    case SaveDataEncodeType.BASE64: SaveArrayBase64(xw, "Data", ch[i].data[0]); break;
                    case SaveDataEncodeType.DEFLATE: SaveArrayDeflate(xw, "Data", ch[i].data[0]); break;
                    default: SaveArrayDecimal(xw, "Data", ch[i].data[0]); break;
                }
                if (ch[i].time != null && !ch[i].periodic)
                {
                    switch (et)
                    {
                        case SaveDataEncodeType.HEX: SaveTimeArrayHex(xw, "Time", ch[i].time); break;
                        case SaveDataEncodeType.BASE64: SaveTimeArrayBase64(xw, "Time", ch[i].time); break;
                        case SaveDataEncodeType.DEFLATE: SaveTimeArrayDeflate(xw, "Time", ch[i].time); break;
                        default: SaveTimeArrayDecimal(xw, "Time", ch[i].time); break;
                    }

                }

                xw.WriteEndElement();
                xw.WriteWhitespace("\n    ");

            }
            // The first WriteEndElement closes RawWaves and the second closes the root element
            // before the writer is closed.
            xw.WriteEndElement();
            xw.WriteWhitespace("\r\n");
            xw.WriteEndElement();
            xw.Close();

        }
        #endregion

        #region AdditionalInfo
        /// <summary>
        /// Delegate type of the getAdditionalInfo field, returning an AdditionalInfo.
        /// </summary>
        public delegate AdditionalInfo GetAdditionalInfo();
        #endregion
    }
}
