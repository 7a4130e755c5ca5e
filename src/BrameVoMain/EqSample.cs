/*
 * Records equivalent-time sampled waveforms from a capture device reached through the wrapper.
 * Call Enable first: it sets an 80 MHz ADC clock and an external rising-edge trigger, and turns
 * off the per-channel triggers. Both capture methods write the block length to register 21 and
 * program the control registers through SetControlRegs before a hard-triggered capture. They then
 * copy each enabled channel and interleave its Mag sub-blocks into one picosecond-timed trace. The
 * shared pulse struct is filled by the constructor and the capture methods, and SetControlRegs
 * writes it to the hardware.
 */
using BrameVoHdr;
using RawWaves;
using System.Collections.Generic;

namespace BrameVoMain {
    public class EqSample {
        //  クラスで引き回す
        PulseInfo pulse;    // float txf, rxf;
        BrameVoWrapper csz;
        bool Run;

        //************
        // 定数
        const uint INC_EN = 0b01;   // biderectional increment enable
        const uint INC_FLAG = 0b10; // increment one shot
        const uint AUTOPHASE_FLAG = 0b1000; // autophase enable
        const int REGOFS_EQSCONTROL = 61; // control register
        const int REGOFS_ADCCLKADJ = 62;    // ADC clock adjust/increment

        //_______________________
        //取得パルスの倍率
        public int Mag = 1;//1,2,4,6,12,24,48,96
        public double SamplingPeriod = 0.01;//0.008,0.01,0.012,0.02,0.04,
        public int PulseWidth = 4;
        public int TrigDelay;


        //プログレスコールバック
        public delegate void NotifyProgress(string text, int percent); // デリゲートの宣言
        NotifyProgress notifyProgress = null;

        private int MaxIter = 1;

        /// <summary>
        /// Sets defaults for pulse. SetControlRegs later replaces period and frameperiod from Mag
        /// and SamplingPeriod.
        /// </summary>
        public EqSample(BrameVoHdr.BrameVoWrapper csz) {
            this.csz = csz;
            pulse.delay = 4;                //パルスのプレトリガ_伝達マッチ調整　4
            pulse.frameperiod = 100; // (10ms) x 100 = 1 second
            pulse.period = 15000;
            pulse.txfreq = 150E6;
            pulse.rxfreq = 100E6;
            Run = true;
        }

        //_______________________
        //補集捜査の前にトリガのエクスターナルセット
        public void Enable() {
            //  sampling freaquency to 80M/Hz (11.2 us for record length 896)
            csz.adc_freq(80);
            System.Threading.Thread.Sleep(100); //  Data is  inferior right after the clock change without some delay
            csz.capture_abort();
            csz.capture_timeout(1000);

            //トリガのエクスターナル
            csz.exttrig_set(1, BrameVo.EXTTRIGTYPE.EXTTRIGTYPE_RISE);

            // Channels are numbered from 1 in the wrapper. Turning every level trigger off leaves
            // only the external trigger able to start a capture.
            for (int ch = 0; ch < csz.adc_maxch(); ch++) {
                csz.trig_set(ch + 1, BrameVo.TRIGTYPE.TRIGTYPE_OFF, 0);
            }

        }

        //_______________________
        public void SetCallbackProgress(NotifyProgress notifyProgress = null) {
            this.notifyProgress = notifyProgress;
        }

        //________________
        //SingleCapture 2バイト 1.904us
        //cosmoZ版
        public RawWaves.RawWaves CaptureEqSample(int maxch, int len, uint chmask) {

            int lMag = Mag;
            // Rounds len up to an even count. For example, 895 becomes 896, and 896 stays 896.
            len = ((len + 1) >> 1) << 1;
            BrameVoHdr.CAPTURE_INFO cap;
            RawWaves.RawWaves wave = new RawWaves.RawWaves(maxch, len * lMag);

            //検出用の配列を確保する
            ushort[][] data = new ushort[maxch][];
            for (int i = 0; i < maxch; i++) {
                data[i] = new ushort[(len * lMag)];
            }
            List<EqSamplingTime> EqSampling = new List<EqSamplingTime>();

            // Sampling times 672 equals basePeriod, 12500 ps at 80 MHz. So the step added after
            // each sub-block is basePeriod divided by lMag.
            double Sampling = 12500.0 / 672;//実デジタル丸めサンプリング周期　ps
            int basefreqMHz = 80;
            double basePeriod = 1000000 / (double)basefreqMHz; // ps
            double tEff = 0;//遅延調整


            //
            pulse.delay = (byte)(TrigDelay & 0xf);
            csz.reg_write(21, (uint)len);
            SetControlRegs();
            csz.pretrig_set(0);
            // Asks for lMag back-to-back blocks of len samples each, one block for each phase
            // offset.
            cap = csz.capture_execute(chmask, (len * lMag), BrameVoHdr.CAPTURE_TRIGGER.CAPTURE_TRIGGER_HARD, 1);

            for (int i = 0; i < maxch; i++) {
                // A resolution of 12 bits gives a fullscale of 4095.
                wave.ch[i].fullscale = (1 << cap.resolution) - 1;
            }

            //
            for (int i = 0; (i < maxch); i++) {
                // Bit i of chmask selects channel i+1. Channels whose bit is clear get no data or
                // time arrays here.
                if (0 != (chmask & (1 << i))) {
                    csz.capture_datacopy(cap, i + 1, data[i]);
                    wave.ch[i].data[0] = new ushort[(len * lMag)];
                    wave.ch[i].time = new long[(len * lMag)];
                    wave.ch[i].length = (len * lMag);
                    tEff = 0;
                    // Raw block k (samples j + len*k) goes to every lMag-th output slot starting
                    // at k. With lMag 4, block 1 fills slots 1, 5, 9 and so on, with times j*12500
                    // + 3125 ps.
                    for (int k = 0; k < lMag; k++) {
                        for (int j = 0; j < len; j++) {
                            wave.ch[i].time[j * lMag + k] = (long)(j * basePeriod + tEff);
                            wave.ch[i].data[0][j * lMag + k] = data[i][j + len * k];
                        }
                        tEff += Sampling * 672 / lMag;//拡大サンプリング取得*平均比倍率
                    }
                }
            }

            wave.additionalInfo.samplingFreqMHz = basefreqMHz * lMag;//サンプリングレートの更新
            // With Mag 4 the rate is 320 MHz, so one interleaved sample spans 3125 ps.
            double TrigbasePeriod = 1000000 / wave.additionalInfo.samplingFreqMHz;

            wave.SetTimeRange(0, (long)(TrigbasePeriod * (wave.length)));
            wave.trigpos = 0; //元の設定

            wave.additionalInfo.waveStat = RawWaves.AdditionalInfo.WaveStatus.EQSAMPLE; //waveStat

            return wave;
        }

        public int GetIter() {
            return MaxIter;
        }

        public double GetPeriod() {
            return SamplingPeriod;
        }

        //___新規作成___________
        // ビジブル展開の大容量ロングキャプチャー
        public RawWaves.RawWaves ContinuousCap(int maxch, int len, uint chmask, int maxiter, double separate) {

            int lMag = Mag;

            // GetIter reports this value. It stays 1 until ContinuousCap runs.
            MaxIter = maxiter;//LongCap

            len = ((len + 1) >> 1) << 1;
            BrameVoHdr.CAPTURE_INFO cap;
            RawWaves.RawWaves wave = new RawWaves.RawWaves(maxch, 1);
            List<EqSamplingTime> EqSampling = new List<EqSamplingTime>();

            double Sampling = 12500.0 / 672;//実デジタル丸めサンプリング周期　ps
            int basefreqMHz = 80;
            double basePeriod = 1000000 / (double)basefreqMHz; // ps
            double tEff = 0;//遅延調整

            pulse.delay = (byte)(TrigDelay & 0xf);
            csz.reg_write(21, (uint)len);
            SetControlRegs();
            csz.pretrig_set(0);
            // Sets the timeout to 0 for the long capture. Enable had set it to 1000.
            csz.capture_timeout(0);
            // The capture holds maxiter repeats, each made of lMag blocks of len samples.
            cap = csz.capture_execute(chmask, (len * lMag) * (maxiter), BrameVoHdr.CAPTURE_TRIGGER.CAPTURE_TRIGGER_HARD, 1);

            for (int i = 0; i < maxch; i++) {
                wave.ch[i].fullscale = (1 << cap.resolution) - 1;
            }

            // Converts separate from seconds to the picosecond time base. For example, 0.001 s
            // gives 1e9 ps between repeats.
            long jisa = (long)(separate * 1e12);


            //
            for (int i = 0; (i < maxch); i++) {
                if (0 != (chmask & (1 << i))) {

                    //検出用の配列を確保する
                    ushort[] data = new ushort[(len * lMag) * (maxiter)];
                    csz.capture_datacopy(cap, i + 1, data);
                    wave.ch[i].data[0] = new ushort[(len * lMag) * (maxiter)];
                    wave.ch[i].time = new long[(len * lMag) * (maxiter)];
                    wave.ch[i].length = (len * lMag) * (maxiter);


                    // Repeat n reads raw samples from offset len*lMag*n and writes output slots
                    // from n*lMag*len. Its times are shifted by n*jisa, and tEff restarts at 0 for
                    // each repeat.
                    for (int n = 0; n < (maxiter); n++) {
                        tEff = 0;
                        for (int k = 0; k < lMag; k++) {
                            for (int j = 0; j < len; j++) {
                                wave.ch[i].time[j * lMag + k + n * lMag * len] = (long)(j * basePeriod + tEff + n * jisa);

                                wave.ch[i].data[0][j * lMag + k + n * lMag * len] = data[j + len * k + len * lMag * n];
                            }
                            tEff += Sampling * 672 / lMag;//拡大サンプリング取得*平均比倍率

                        }
                    }
                }

                wave.additionalInfo.samplingFreqMHz = basefreqMHz * lMag;//サンプリングレートの更新
                double TrigbasePeriod = 1000000 / wave.additionalInfo.samplingFreqMHz;

                // The range covers the sample span of all repeats plus maxiter gaps of jisa.
                wave.SetTimeRange(0, (long)(TrigbasePeriod * (maxiter * lMag * len) + jisa * (maxiter)));
                wave.trigpos = 0; //元の設定

                wave.additionalInfo.waveStat = RawWaves.AdditionalInfo.WaveStatus.EQSAMPLE; //waveStat

            }
            // Set after the loop because the wave was constructed with length 1.
            wave.length = maxiter * lMag * len;
            return wave;
        }

        /// <summary>
        /// Maps Mag to a 3-bit code and a pulse period, then writes both hardware registers. Any
        /// Mag outside the listed values is reset to 1, which uses code 0 and period 19200.
        /// </summary>
        void SetControlRegs() {
            int mgcode = 0;
            switch (Mag) {
                case 1:
                    mgcode = 0;
                    pulse.period = 19200;
                    break;
                case 2:
                    mgcode = 1;
                    pulse.period = 38400;
                    break;
                case 4:
                    mgcode = 2;
                    pulse.period = 19200;
                    break;
                case 6:
                    mgcode = 3;
                    pulse.period = 12800;
                    break;
                case 12:
                    mgcode = 4;
                    pulse.period = 6400;
                    break;
                case 24:
                    mgcode = 5;
                    pulse.period = 3200;
                    break;
                case 48:
                    mgcode = 6;
                    pulse.period = 1600;
                    break;
                case 96:
                    mgcode = 7;
                    pulse.period = 800;
                    break;
                default:
                    mgcode = 0;
                    Mag = 1;
                    pulse.period = 19200;
                    break;
            }


            // Width keeps only 4 bits before being stored as a byte.
            pulse.width = (byte)(PulseWidth & 0xf);
            // Counts SamplingPeriod in 1 ms units, so 0.01 gives 10 before truncation to a byte.
            pulse.frameperiod = (byte)((SamplingPeriod / 0.001));

            // The register layout is mgcode in bits 28 and up, delay in bits 24 to 27, frameperiod
            // in bits 16 to 23 and period in the low 16 bits.
            csz.reg_write(REGOFS_EQSCONTROL, (uint)((mgcode << 28)) | (uint)(pulse.delay << 24) | (uint)((pulse.frameperiod) << 16) | (uint)(pulse.period));
            // The clock-adjust value 672/Mag is shifted left 6 bits and combined with the
            // autophase and one-shot increment flags. For Mag 4 that is 168 << 6 = 10752.
            csz.reg_write(REGOFS_ADCCLKADJ, (672 / (uint)(Mag) << 6) | AUTOPHASE_FLAG | INC_FLAG);
        }

        public void Cancel() {

            Run = false;

        }

        /// <summary>
        /// Aborts a capture in progress through the wrapper, for example a long ContinuousCap.
        /// </summary>
        public void LongCapAbort() {
            csz.capture_abort();
        }


        public void StopAutoshift() {
            // Writes the same clock-adjust value as SetControlRegs but without AUTOPHASE_FLAG.
            // This turns automatic phase adjustment off while keeping the one-shot increment.
            csz.reg_write(REGOFS_ADCCLKADJ, (672 / (uint)(Mag) << 6) | INC_FLAG);
        }

        /// <summary>
        /// Holds the pulse settings that SetControlRegs packs into the control register. txfreq and
        /// rxfreq are only set in the constructor.
        /// </summary>
        private struct PulseInfo {//WaveControlに見せない構造体の定義
            public byte width;
            public byte delay;
            public byte frameperiod;

            public ushort period;

            public double txfreq;
            public double rxfreq;
        };

    }
    /// <summary>
    /// Pairs a sample buffer with a start time. The capture methods create lists of it.
    /// </summary>
    public class EqSamplingTime {
        // 起動時間
        public long time;
        // データ
        public ushort[] data;
        //コンストラクタ
        public EqSamplingTime(ushort[] data, long time) {
            this.time = time;
            this.data = data;
        }
    };

}
