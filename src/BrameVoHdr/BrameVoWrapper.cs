/*
 * Exposes the exported functions of the native library libcsz.dll as instance methods, and adds a
 * small text-command queue on top of them. Most wrappers pass their arguments straight through;
 * get_mcainfo, mem_read, mem_write, capture_datacopy and adc_getinfo also pin or allocate buffers
 * for the native side. HardwareCommand appends a command string and optional callback to a static
 * list. When BrameVo.IsRunning() is false and an opened instance is registered in the static self,
 * the list is drained at once through ExecuteLoop; otherwise it waits for FlushCommands.
 * ExecuteLoop splits each string on spaces and dispatches on the first word to the trigger, ADC,
 * register, lock, UPP and MCA wrappers. CommandList, Lock and self are static, so all instances
 * share them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using static BrameVoHdr.BrameVo;

namespace BrameVoHdr
{
    public partial class BrameVoWrapper
    {
        #region DELEGATE
        /// <summary>
        /// Both delegate types are handed to native code through disconnected_from_target and
        /// regist_process_thread, which register them as callbacks.
        /// </summary>
        public delegate void CallbackDisconnected();    //!< 切断された時のコールバック関数
        public delegate void CallbackProcessThread();   //!< 通信スレッドのコールバック
        #endregion

        #region STRUCTURE
        /// <summary>
        /// Sequential layout keeps field order as declared, so csz_get_upp_status can return the
        /// whole block by value; the fixed buffers are stored inline and need an unsafe context to
        /// index.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public unsafe struct UPPStatus
        {

            public int length;      //!< ユニゾトリガ 前処理データ長 (sample)
            public int maxch;       //!< ユニゾトリガ 最大チャンネル数
            public int freq;

            /// <summary>
            /// Each fixed buffer below holds 32 uint entries laid out back to back, in declaration
            /// order.
            /// </summary>
            public fixed uint ctrl[32];

            public fixed uint tfa_tau[32];
            public fixed uint tfa_pz[32];
            public fixed uint tfa_a[32];
            public fixed uint tfa_b[32];

            public fixed uint cfd_ratio[32];
            public fixed uint cfd_tau[32];

            public fixed uint trapezoid_m1[32];
            public fixed uint trapezoid_m2[32];
            public fixed uint trapezoid_l[32];
            public fixed uint trapezoid_k[32];
            public fixed uint trapezoid_ctrl[32];

            public fixed uint trig_delay[32];
            public fixed uint trig_width[32];

            public fixed uint upper_discri[32];
            public fixed uint lower_discri[32];
            public fixed uint coinc_matrix[32];
            public fixed uint veto_matrix[32];
        }

        #endregion

        #region REG_OFFSET_DEFINITION
        /// <summary>
        /// Register offsets as plain int constants; their meaning is given by the trailing
        /// comments.
        /// </summary>
        const int REGOFS_CAPTLEN = 16;  //!< This value plus one represents the number of waveform data samples.
        const int REGOFS_CAPTCH = 17;   //!< Bits specify capture channels corresponding to each bit
        const int REGOFS_CAPTADDR = 18; //!< RAM address for waveform storage
        const int REGOFS_CAPTTIME = 19; //!< Time count of the latest captured waveform
        const int REGOFS_CAPTCTRL = 20; //!< Control for waveform recording
        const int REGOFS_CAPTCOUNT = 21;//!< Trigger count during data accumulation
        const int REGOFS_CAPTDLY = 22;  //!< Post-trigger process (acquire remaining waveforms)
        const int REGOFS_CAPTITER = 23; //!< Measure trigger interval.
        const int REGOFS_CAPTBADDR = 24;//!< RAM Bank Index

        /// <summary>
        /// Each flag is a single distinct bit (1, 2, 4, 8), so several can be combined with | and
        /// tested with &amp;.
        /// </summary>
        const uint FLAG_CAPTURE_START = 0x0001;
        const uint FLAG_CAPTURE_AUTO = 0x0002;
        const uint FLAG_CAPTURE_RUN = 0x0004;
        const uint FLAG_CAPTURE_ERROR = 0x0008;

        #endregion

        #region STATIC
        /// <summary>
        /// Set and cleared only by the "lock" and "unlock" queued commands, and read only through
        /// IsHardwareLocked; ExecuteLoop itself does not consult it before running other commands.
        /// </summary>
        static bool Lock = false;
        /// <summary>
        /// Instance registered by a successful open and cleared by close or a failed open;
        /// HardwareCommand uses it to drain the queue immediately. Being static, the most recent
        /// open wins across instances.
        /// </summary>
        static BrameVoWrapper self = null;
        #endregion

        #region CSZ_WRAPPER_FUNCTION
        /// <summary>
        /// Default DllImport marshaling applies: string parameters are passed as ANSI text and bool
        /// as a 4-byte Win32 BOOL.
        /// </summary>
        [DllImport("libcsz.dll")] protected static extern bool csz_open(INTERFACE_PORT ifport, string target);
        [DllImport("libcsz.dll")] protected static extern INTERFACE_PORT csz_get_interface_type();
        [DllImport("libcsz.dll")] protected static extern uint csz_remote_version();
        [DllImport("libcsz.dll")] protected static extern uint csz_firmware_version();
        [DllImport("libcsz.dll")] protected static extern uint csz_firmware_date();
        [DllImport("libcsz.dll")] protected static extern uint csz_driver_version();
        [DllImport("libcsz.dll")] protected static extern uint csz_fpga_version();
        [DllImport("libcsz.dll")] protected static extern void csz_close();
        [DllImport("libcsz.dll")] protected static extern ulong csz_time48();
        [DllImport("libcsz.dll")] protected static extern double csz_xadc_tempe();
        [DllImport("libcsz.dll")] protected static extern float csz_xadc_vccint();
        [DllImport("libcsz.dll")] protected static extern float csz_xadc_vccaux();
        [DllImport("libcsz.dll")] protected static extern float csz_xadc_vccddro();

        [DllImport("libcsz.dll")] protected static extern uint csz_reg_read(int regnum);
        [DllImport("libcsz.dll")] protected static extern bool csz_reg_write(int regnum, uint val);
        [DllImport("libcsz.dll")] protected static extern int csz_mem_read(uint addr, int len, IntPtr buf);
        [DllImport("libcsz.dll")] protected static extern int csz_mem_write(uint addr, int len, IntPtr buf);

        [DllImport("libcsz.dll")] protected static extern uint csz_adc_val(int ch);
        [DllImport("libcsz.dll")] protected static extern void csz_adc_reset();
        [DllImport("libcsz.dll")] protected static extern bool csz_adc_freq(int freq);
        [DllImport("libcsz.dll")] protected static extern int csz_adc_getfreq();

        [DllImport("libcsz.dll")] protected static extern void csz_adc_testmode(bool on, int option);
        [DllImport("libcsz.dll")] protected static extern bool csz_adc_is_testmode();
        [DllImport("libcsz.dll")] protected static extern int csz_adc_maxch();
        [DllImport("libcsz.dll")] protected static extern void csz_adc_regdump();
        [DllImport("libcsz.dll")] protected static extern void csz_adc_regwr(UInt16 addr, byte data);
        [DllImport("libcsz.dll")] protected static extern UInt16 csz_adc_regrd(UInt16 addr);

        /// <summary>
        /// Capture entry points; the CAPTURE_INFO returned by csz_capture_execute is later passed
        /// back to csz_capture_datacopy to read one channel's samples.
        /// </summary>
        [DllImport("libcsz.dll")] protected static extern CAPTURE_INFO csz_capture_execute(uint chmask, int length, CAPTURE_TRIGGER type, int maxseq);
        [DllImport("libcsz.dll")] protected static extern void csz_capture_abort();
        [DllImport("libcsz.dll")] protected static extern CAPTURE_STATUS csz_capture_status();
        [DllImport("libcsz.dll")] protected static extern void csz_capture_timeout(int ms);
        [DllImport("libcsz.dll")] protected static extern int csz_capture_get_timeout();
        [DllImport("libcsz.dll")] protected static extern void csz_capture_datacopy(CAPTURE_INFO info, int ch, IntPtr result);
        /// <summary>
        /// The native side writes a pointer into cinfo; adc_getinfo reads the ADC_INFO structure
        /// from that pointer.
        /// </summary>
        [DllImport("libcsz.dll")] protected static extern void csz_adc_getinfo(out IntPtr cinfo);
        [DllImport("libcsz.dll")] protected static extern bool csz_pretrig_set(int pre);
        [DllImport("libcsz.dll")] protected static extern void csz_pretrig_type(bool extend);
        [DllImport("libcsz.dll")] protected static extern int csz_pretrig_get();
        [DllImport("libcsz.dll")] protected static extern int csz_pretrig_max();
        [DllImport("libcsz.dll")] protected static extern bool csz_posttrig_set(int post);
        [DllImport("libcsz.dll")] protected static extern int csz_posttrig_get();
        [DllImport("libcsz.dll")] protected static extern void csz_posttrig_fixed(bool fix);
        [DllImport("libcsz.dll")] protected static extern bool csz_posttrig_is_fixed();

        [DllImport("libcsz.dll")] protected static extern void csz_disconnected_from_target(CallbackDisconnected callback);
        [DllImport("libcsz.dll")] protected static extern void csz_regist_process_thread(CallbackProcessThread callback);

        [DllImport("libcsz.dll")] protected static extern void csz_trig_ortrig(bool ortrig);
        [DllImport("libcsz.dll")] protected static extern bool csz_trig_is_ortrig();
        [DllImport("libcsz.dll")] protected static extern bool csz_trig_set(int ch, TRIGTYPE type, int val);
        [DllImport("libcsz.dll")] protected static extern bool csz_trig_set_voltage(int ch, TRIGTYPE type, double voltage);
        [DllImport("libcsz.dll")] protected static extern TRIGTYPE csz_trig_gettype(int ch);
        [DllImport("libcsz.dll")] protected static extern int csz_trig_getadcval(int ch);
        [DllImport("libcsz.dll")] protected static extern double csz_trig_getvoltage(int ch);
        [DllImport("libcsz.dll")] protected static extern string csz_trig_tostr(TRIGTYPE type);
        [DllImport("libcsz.dll")] protected static extern int csz_trig_rate(int ch);
        [DllImport("libcsz.dll")] protected static extern int csz_trig_pulseheight(int ch);
        [DllImport("libcsz.dll")] protected static extern int csz_trig_pedestal(int ch);
        [DllImport("libcsz.dll")] protected static extern void csz_trig_set_gcap(int ch, bool enable);
        [DllImport("libcsz.dll")] protected static extern bool csz_trig_get_gcap(int ch);

        [DllImport("libcsz.dll")] protected static extern string csz_exttrig_tostr(EXTTRIGTYPE type);
        [DllImport("libcsz.dll")] protected static extern EXTTRIGTYPE csz_exttrig_get(int extch);
        [DllImport("libcsz.dll")] protected static extern bool csz_exttrig_set(int extch, EXTTRIGTYPE type);

        [DllImport("libcsz.dll")] protected static extern bool csz_gps_time(IntPtr gps_time, IntPtr gps_10ns, IntPtr gps_maxcount);
        [DllImport("libcsz.dll")] protected static extern void csz_gps_settime(uint time);

        [DllImport("libcsz.dll")] protected static extern int csz_remote_clkphase(int shift);

        /// <summary>
        /// Fills only the header; the data array of MCAInfo is allocated and filled separately by
        /// get_mcainfo through csz_get_mcadata.
        /// </summary>
        [DllImport("libcsz.dll")] protected static extern void csz_get_mcaheader(out MCAInfo mcainfo);
        [DllImport("libcsz.dll")] protected static extern void csz_get_mcadata(IntPtr buf, int len);
        [DllImport("libcsz.dll")] protected static extern void csz_mca_start(uint goaltime, bool elapsed_mode, bool use_upp);
        [DllImport("libcsz.dll")] protected static extern void csz_mca_stop();
        [DllImport("libcsz.dll")] protected static extern void csz_mca_clear();
        [DllImport("libcsz.dll")] protected static extern BrameVoStatus2 remote_get_status();
        [DllImport("libcsz.dll")] protected static extern UPPStatus csz_get_upp_status();
        #endregion

        #region CSZ_WRAPPER_HARDWARE_COMMAND
        /// <summary>
        /// Pairs a queued command string with an optional callback; only the "getupp" and "mca
        /// info" commands invoke the callback.
        /// </summary>
        class CszCommand
        {
            public string command;
            public CallbackDone callback;
        }
        #endregion

        /// <summary>
        /// FIFO shared by every instance: HardwareCommand appends at the end and ExecuteLoop
        /// removes from the front.
        /// </summary>
        static List<CszCommand> CommandList = new List<CszCommand>();

        public BrameVoWrapper()
        {
        }
        /// <summary>
        /// The finalizer does nothing, so the native connection is released only by an explicit
        /// close call.
        /// </summary>
        ~BrameVoWrapper()
        {
        }

        /// <summary>
        /// Reads the header first because its maxch and resolution decide how large the data buffer
        /// must be, then has the native side fill that buffer.
        /// </summary>
        public MCAInfo get_mcainfo()
        {
            MCAInfo mcainfo;
            csz_get_mcaheader(out mcainfo);

            // One UInt32 per bin per channel; for example maxch 4 and resolution 1024 give 4096
            // entries.
            int len = (int)(mcainfo.maxch * mcainfo.resolution);
            mcainfo.data = new UInt32[len];

            unsafe
            {
                // Pinning keeps the garbage collector from moving the array while native code
                // writes into it.
                fixed (UInt32* p = mcainfo.data)
                {
                    IntPtr obj = (IntPtr)p;
                    // The length argument is in bytes, four per UInt32, so 4096 entries are passed
                    // as 16384.
                    csz_get_mcadata(obj, len * 4);

                }
            }
            return mcainfo;
        }
        public void mca_start(uint goaltime, bool elapsed_mode, bool use_upp)
        {
            csz_mca_start(goaltime, elapsed_mode, use_upp);
        }
        public void mca_stop()
        {
            csz_mca_stop();
        }
        public void mca_clear()
        {
            csz_mca_clear();
        }
        /// <summary>
        /// Builds a status snapshot. The analog fields are fixed constants set here, not values
        /// read from hardware; trigger fields, timing and XADC readings come from native calls.
        /// </summary>
        public BrameVoStatus getStatus()
        {
            BrameVoStatus ret = new BrameVoStatus();

            ret.maxch = adc_maxch();
            ret.analogChInfo = new ANALOG_CH_INFO[ret.maxch];
            ret.channelTrigger = new ChannelTrigger[ret.maxch];
            // The array size comes from adc_maxch, so a count of zero yields empty arrays and
            // skips the loop.
            for (int i = 0; i < ret.maxch; ++i)
            {
                ret.analogChInfo[i] = new ANALOG_CH_INFO();
                ret.channelTrigger[i] = new ChannelTrigger();
                ret.analogChInfo[i].input_min_voltage = -0.5;
                ret.analogChInfo[i].input_max_voltage = 0.5;
                ret.analogChInfo[i].filter_fc = 50.0;
                ret.analogChInfo[i].gain = 1.0;

                // Native trigger functions take 1-based channel numbers, so array index i maps to
                // channel i + 1.
                ret.channelTrigger[i].trigType = csz_trig_gettype(i + 1);
                ret.channelTrigger[i].trigLevel = csz_trig_getadcval(i + 1);
                ret.channelTrigger[i].isGlobalCapture = csz_trig_get_gcap(i + 1);

                ret.channelTrigger[i].cps = csz_trig_rate(i + 1);

                ret.channelTrigger[i].pedestal = csz_trig_pedestal(i + 1);
                ret.channelTrigger[i].plsh = csz_trig_pulseheight(i + 1);
            }
            ret.OrTrig = trig_is_ortrig();
            ret.pretrig = pretrig_get();
            ret.posttrig = posttrig_get();
            ret.fixedPosttrig = posttrig_is_fixed();
            ret.FPGATime = csz_time48();
            // GPS time is not queried here and is always reported as 0.
            ret.GPSTime = 0;
            ret.Temperature = csz_xadc_tempe();
            ret.VccAux = csz_xadc_vccaux();
            ret.VccDdro = csz_xadc_vccddro();
            ret.VccInt = csz_xadc_vccint();

            return ret;
        }
        public BrameVoStatus2 remote_status()
        {
            return remote_get_status();
        }
        /// <summary>
        /// Derives a rate from two fields of adccmd: bits 8–9 select a base rate and bits 16–23
        /// hold an averaging count minus one. For example 0x00030100 selects 100 and an average of
        /// 4, giving 25; integer division truncates, so 125 with an average of 2 gives 62.
        /// </summary>
        private static int GetSamplingRateFromAdccmd(UInt32 adccmd)
        {
            // DECIMATE
            int rate;
            // Field value 3 is not listed and falls to the default of 100.
            switch ((int)((adccmd >> 8) & 3))
            {
                case 0: rate = 80; break;
                case 1: rate = 100; break;
                case 2: rate = 125; break;
                default: rate = 100; break;
            }

            int average = (int)((adccmd >> 16) & 0xff) + 1;
            return rate / average;
        }
        //! コマンドをリストにつめ込む
        /*!
         * @param cmd コマンド
         * @return リストに積んだらtrue
         * */
        public static bool HardwareCommand(string cmd, CallbackDone callback = null)
        {
            // An empty string is rejected without queuing; a null cmd throws
            // NullReferenceException on the Length access.
            if (cmd.Length <= 0)
                return false;


            CszCommand csz_cmd = new CszCommand();
            csz_cmd.command = cmd;
            csz_cmd.callback = callback;

            // The command is queued before the running check, so if it is not executed now it
            // stays queued for a later drain.
            CommandList.Add(csz_cmd);

            /*
             * ループ中 == ループ中に呼ばれた場合は自動でフラッシュされるので
             * ループ外なら新規にスレッドを起動
             * */
            if (BrameVo.IsRunning() == false)
            {
                // With no opened instance registered, the command waits until FlushCommands or a
                // later HardwareCommand drains the list.
                if (self != null)
                    self.ExecuteLoop();
            }

            return true;
        }
        /// <summary>
        /// Drains the shared queue on this instance, whether or not it is the one registered in
        /// self.
        /// </summary>
        public void FlushCommands()
        {
            if (CommandList.Count > 0)
            {
                ExecuteLoop();
            }
        }
        public static bool IsHardwareLocked()
        {
            return Lock;
        }
        /// <summary>
        /// Pops commands from the front until the list is empty. Because the count is rechecked on
        /// every pass, commands added by a callback during the loop run in the same drain. Every
        /// keyword test is an independent if, and an unrecognized first word is dropped silently.
        /// Commands missing required tokens throw IndexOutOfRangeException, which leaves the
        /// remaining entries queued.
        /// </summary>
        private void ExecuteLoop()
        {
            while (CommandList.Count != 0)
            {
                // The entry is removed before it runs, so a command that throws is not retried on
                // the next drain.
                CszCommand cmd = CommandList.First();
                CommandList.RemoveAt(0);

                // Splitting on a single space means consecutive spaces produce empty tokens, which
                // then fail the keyword matches.
                string[] args = cmd.command.Split(' ');

                /// コマンド実行 -------------------

                /*
                 * トリガー
                 * */
                if (args[0] == "settrig")
                {
                    // Expected form is "settrig <ch> <type> <level>"; the level is passed as a raw
                    // ADC value through trig_set.
                    int ch = BrameVo.atoi(args[1]);

                    // Initialized only to satisfy definite assignment; every switch branch
                    // overwrites it, and unknown names map to OFF.
                    BrameVo.TRIGTYPE type = 0;
                    switch (args[2])
                    {
                        case "UPPER": type = BrameVo.TRIGTYPE.TRIGTYPE_UPPER; break;
                        case "LOWER": type = BrameVo.TRIGTYPE.TRIGTYPE_LOWER; break;
                        case "CROSS": type = BrameVo.TRIGTYPE.TRIGTYPE_CROSS; break;
                        case "DISCRI": type = BrameVo.TRIGTYPE.TRIGTYPE_DISCRI; break;
                        case "FALL": type = BrameVo.TRIGTYPE.TRIGTYPE_FALL; break;
                        case "RISE": type = BrameVo.TRIGTYPE.TRIGTYPE_RISE; break;
                        case "OFF": type = BrameVo.TRIGTYPE.TRIGTYPE_OFF; break;
                        case "LINKAGE": type = BrameVo.TRIGTYPE.TRIGTYPE_LINKAGE; break;
                        case "USER": type = BrameVo.TRIGTYPE.TRIGTYPE_USER; break;
                        default: type = BrameVo.TRIGTYPE.TRIGTYPE_OFF; break;
                    }

                    int level = BrameVo.atoi(args[3]);
                    trig_set(ch, type, level);

                }
                /*
                 * 外部トリガー
                 * */
                if (args[0] == "exttrig")
                {
                    int extch = BrameVo.atoi(args[1]);
                    // Only external channels 1 to 4 are accepted; continue skips the rest of this
                    // command and moves to the next queued entry.
                    if (extch <= 0 || extch > 4)
                        continue;

                    switch (args[2])
                    {
                        case "OFF":
                            exttrig_set(extch, EXTTRIGTYPE.EXTTRIGTYPE_OFF);
                            break;
                        case "RISE":
                            exttrig_set(extch, EXTTRIGTYPE.EXTTRIGTYPE_RISE);
                            break;
                        case "FALL":
                            exttrig_set(extch, EXTTRIGTYPE.EXTTRIGTYPE_FALL);
                            break;
                        case "HIGH":
                            exttrig_set(extch, EXTTRIGTYPE.EXTTRIGTYPE_HIGH);
                            break;
                        // An unknown type name leaves the external trigger setting unchanged.
                        default:
                            break;
                    }
                }
                /*
                 * サンプリング周波数(ファームウェアver変更)
                 * */
                if (args[0] == "adc")
                {
                    // Only "adc freq <n>" is recognized; other "adc" subcommands do nothing.
                    if (args[1] == "freq")
                    {
                        adc_freq(BrameVo.atoi(args[2]));
                    }
                }
                /*
                 * ANDトリガーorORトリガーの選択
                 * */
                if (args[0] == "ortrig")
                {
                    int val = BrameVo.atoi(args[1]);
                    // Any nonzero value selects OR triggering and 0 selects AND.
                    trig_ortrig(val != 0);
                }
                /*
                 * プレトリガー
                 * */
                if (args[0] == "pretrig")
                {
                    int pre = BrameVo.atoi(args[1]);
                    pretrig_set(pre);
                }
                /*
                 * CLKFrase
                 * */
                if (args[0] == "clkphase")
                {
                    int val = BrameVo.atoi(args[1]);
                    remote_clkphase(val);
                }
                /*
                 * FPGAレジスタ操作
                 * */
                if (args[0] == "regwr")
                {
                    int regnum = BrameVo.atoi(args[1]);
                    // The register number is parsed with atoi while the value is parsed with htoi.
                    UInt32 val = BrameVo.htoi(args[2]);
                    reg_write(regnum, val);
                }
                /*
                 * LOCK UNLOCK
                 * */
                if (args[0] == "lock")
                {
                    // Only records the flag; callers query it through IsHardwareLocked.
                    Lock = true;
                }
                if (args[0] == "unlock")
                {
                    Lock = false;
                }
                /*
                 * UPP STATUS
                 * */
                if (args[0] == "getupp")
                {
                    // The result reaches the caller only through the callback; without one it is
                    // discarded.
                    UPPStatus2 upp = get_upp_status();
                    if (cmd.callback != null)
                        cmd.callback.Invoke(upp);
                }
                /*
                 * MCA
                 * */
                if (args[0] == "mca")
                {
                    // Unlike the other commands, "mca" checks the token count, so a bare "mca" is
                    // ignored.
                    if (args.Length >= 2)
                    {
                        if (args[1] == "info")
                        {
                            MCAInfo info = get_mcainfo();
                            // The status block is fetched after the MCA data read and attached to
                            // the same MCAInfo before the callback runs.
                            info.stat = remote_status();
                            if (cmd.callback != null)
                                cmd.callback.Invoke(info);
                        }
                        if (args[1] == "start")
                        {
                            // Defaults apply to missing tokens: "mca start 120 elapsed" gives time
                            // 120, elapsed true and use_upp false, while "mca start" gives 60,
                            // false, false. The flags match only the exact words "elapsed" and
                            // "upp".
                            int time = (args.Length >= 3) ? BrameVo.atoi(args[2]) : 60;
                            bool elapsed = (args.Length >= 4 && args[3] == "elapsed") ? true : false;
                            bool use_upp = (args.Length >= 5 && args[4] == "upp") ? true : false;

                            // In the default unchecked context a negative time wraps on the cast,
                            // so -1 becomes 4294967295.
                            mca_start((UInt32)time, elapsed, use_upp);
                        }
                        if (args[1] == "stop")
                        {
                            mca_stop();
                        }
                        if (args[1] == "clear")
                        {
                            mca_clear();
                        }
                    }
                }
            }
        }
        #region WRAPPER_FUNCTION

        /// <summary>
        /// A successful open registers this instance as self so queued commands can be executed
        /// immediately.
        /// </summary>
        public bool open(INTERFACE_PORT ifport, string target)
        {
            if (csz_open(ifport, target))
            {
                self = this;
                return true;
            }
            else
            {
                self = null;
                return false;
            }
        }
        /// <summary>
        /// Clears self whichever instance calls it, so queued commands then wait for FlushCommands.
        /// </summary>
        public void close()
        {
            csz_close();

            self = null;
        }
        public double xadc_tempe()
        {
            return csz_xadc_tempe();
        }

        public uint remote_version()
        {
            return csz_remote_version();
        }
        public uint firmware_version()
        {
            return csz_firmware_version();
        }
        public uint firmware_date()
        {
            return csz_firmware_date();
        }
        public uint driver_version()
        {
            return csz_driver_version();
        }
        public uint fpga_version()
        {
            return csz_fpga_version();
        }
        public ulong time48()
        {
            return csz_time48();
        }
        public uint reg_read(int regnum)
        {
            return csz_reg_read(regnum);
        }
        public bool reg_write(int regnum, uint val)
        {
            return csz_reg_write(regnum, val);
        }
        /// <summary>
        /// The transfer length is rounded up to a multiple of 8 bytes: len 13 gives (20 / 8) * 8 =
        /// 16, so 16 bytes are read and only the first 13 are copied out. The return value is
        /// whatever csz_mem_read reports.
        /// </summary>
        public int mem_read(uint addr, int len, byte[] data)
        {
            // 8byte align
            int adjust_len = (((len + 7) / 8) * 8);
            byte[] buf = new byte[adjust_len];
            int retval = 0;
            unsafe
            {
                fixed (byte* p = buf)
                {
                    IntPtr obj = (IntPtr)p;
                    retval = csz_mem_read(addr, adjust_len, obj);
                }
            }
            // Array.Copy throws if data holds fewer than len bytes.
            Array.Copy(buf, data, len);
            return retval;
        }
        /// <summary>
        /// The length is padded the same way as in mem_write's counterpart mem_read; since a new
        /// byte array starts zeroed, the padding is written as zeros. For example len 5 sends 8
        /// bytes, the last 3 being 0.
        /// </summary>
        public int mem_write(uint addr, int len, byte[] data)
        {
            // 8byte align
            int adjust_len = (((len + 7) / 8) * 8);
            byte[] buf = new byte[adjust_len];
            Array.Copy(data, buf, len);
            int retval;
            unsafe
            {
                fixed (byte* p = buf)
                {
                    IntPtr obj = (IntPtr)p;
                    retval = csz_mem_write(addr, adjust_len, obj);
                }
            }
            return retval;
        }
        public UInt32 adc_val(int ch)
        {
            return csz_adc_val(ch);
        }
        public void adc_reset()
        {
            csz_adc_reset();
        }
        public bool adc_freq(int freq)
        {
            return csz_adc_freq(freq);
        }
        public int adc_getfreq()
        {
            return csz_adc_getfreq();
        }
        public int adc_maxch()
        {
            return csz_adc_maxch();
        }
        public CAPTURE_INFO capture_execute(UInt32 chmask, int length, CAPTURE_TRIGGER type, int maxseq)
        {
            return csz_capture_execute(chmask, length, type, maxseq);
        }
        public void capture_abort()
        {
            csz_capture_abort();
        }
        public CAPTURE_STATUS capture_status()
        {
            return csz_capture_status();
        }
        public void capture_timeout(int ms)
        {
            csz_capture_timeout(ms);
        }
        public int capture_get_timeout()
        {
            return csz_capture_get_timeout();
        }
        /// <summary>
        /// Only a pointer is passed, not a length, so the caller must size result for the samples
        /// the native side writes for that channel.
        /// </summary>
        public void capture_datacopy(CAPTURE_INFO info, int ch, UInt16[] result)
        {
            unsafe
            {
                fixed (UInt16* p = result)
                {
                    IntPtr obj = (IntPtr)p;
                    csz_capture_datacopy(info, ch, obj);
                }
            }
        }
        /// <summary>
        /// Allocates an unmanaged block holding a default ADC_INFO and starts cinfo at it. After
        /// the call the structure is read from whatever pointer cinfo then holds, and only the
        /// block from AllocCoTaskMem is freed here.
        /// </summary>
        public void adc_getinfo(out ADC_INFO info)
        {
            ADC_INFO info2 = new ADC_INFO();
            IntPtr obj = Marshal.AllocCoTaskMem(Marshal.SizeOf<ADC_INFO>(info2));
            Marshal.StructureToPtr(info2, obj, false);

            IntPtr cinfo = obj;
            csz_adc_getinfo(out cinfo);
            info2 = Marshal.PtrToStructure<ADC_INFO>(cinfo);

            Marshal.FreeCoTaskMem(obj);

            info = info2;
        }
        public bool pretrig_set(int pre)
        {
            return csz_pretrig_set(pre);
        }
        public void pretrig_type(bool extend)
        {
            csz_pretrig_type(extend);
        }
        public int pretrig_get()
        {
            return csz_pretrig_get();
        }
        public int pretrig_max()
        {
            return csz_pretrig_max();
        }
        public bool posttrig_set(int post)
        {
            return csz_posttrig_set(post);
        }
        public int posttrig_get()
        {
            return csz_posttrig_get();
        }
        public void posttrig_fixed(bool fix)
        {
            csz_posttrig_fixed(fix);
        }
        public bool posttrig_is_fixed()
        {
            return csz_posttrig_is_fixed();
        }
        public void disconnected_from_target(CallbackDisconnected callback)
        {
            csz_disconnected_from_target(callback);
        }
        public void regist_process_thread(CallbackProcessThread callback)
        {
            csz_regist_process_thread(callback);
        }
        /// <summary>
        /// Both the queued "ortrig" command and direct callers select the trigger combination mode
        /// through this method.
        /// </summary>
        public void trig_ortrig(bool ortrig/* OR:1, AND:0 */)
        {
            csz_trig_ortrig(ortrig);
        }
        public bool trig_is_ortrig()
        {
            return csz_trig_is_ortrig();
        }
        /// <summary>
        /// Sets the level as a raw ADC value; trig_set_voltage takes the level in volts instead.
        /// </summary>
        public bool trig_set(int ch, TRIGTYPE type, int val)
        {
            return csz_trig_set(ch, type, val);
        }
        public bool trig_set_voltage(int ch, TRIGTYPE type, double voltage)
        {
            return csz_trig_set_voltage(ch, type, voltage);
        }
        public TRIGTYPE trig_gettype(int ch)
        {
            return csz_trig_gettype(ch);
        }
        public int trig_getadcval(int ch)
        {
            return csz_trig_getadcval(ch);
        }
        public double trig_getvoltage(int ch)
        {
            return csz_trig_getvoltage(ch);
        }
        public string trig_tostr(TRIGTYPE type)
        {
            return csz_trig_tostr(type);
        }
        public int trig_rate(int ch)
        {
            return csz_trig_rate(ch);
        }
        public int trig_pulseheight(int ch)
        {
            return csz_trig_pulseheight(ch);
        }
        public int trig_pedestal(int ch)
        {
            return csz_trig_pedestal(ch);
        }
        public void trig_set_gcap(int ch, bool enable)
        {
            csz_trig_set_gcap(ch, enable);
        }
        public bool trig_get_gcap(int ch)
        {
            return csz_trig_get_gcap(ch);
        }
        public string exttrig_tostr(EXTTRIGTYPE type)
        {
            return csz_exttrig_tostr(type);
        }
        public EXTTRIGTYPE exttrig_get(int extch)
        {
            return csz_exttrig_get(extch);
        }
        public bool exttrig_set(int extch, EXTTRIGTYPE type)
        {
            return csz_exttrig_set(extch, type);
        }
        /// <summary>
        /// Private, so GPS time can be set only from within this class.
        /// </summary>
        private void gps_settime(uint time)
        {
            csz_gps_settime(time);
        }
        /// <summary>
        /// Passes the shift through and returns the native int result unchanged; the "clkphase"
        /// queued command discards that result.
        /// </summary>
        public int remote_clkphase(int shift)
        {
            return csz_remote_clkphase(shift);
        }
        #endregion

    }
}
