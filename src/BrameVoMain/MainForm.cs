/*
 * Runs the main MDI window of a waveform capture tool. It connects to a device through
 * BrameVoWrapper, runs a background thread that captures repeatedly into one MainView, and opens
 * wave and MCA child windows. Handlers change the shared AppSetting, which the capture thread
 * reads on every pass, so Run, TrigNormal, SingleShot, Length and Pretrig are how the UI steers
 * the loop. Each wave reaches the UI thread through the capturedWave field and a synchronous
 * Invoke. Load restores settings from XML, Shown reconnects to the saved host, FormClosing stops
 * the thread and FormClosed saves the settings.
 */
using Dial;
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using TalmeVo;
using BrameVoHdr;
using FormMCA;
using RawWaves;
using ZScope;

namespace BrameVoMain
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Previous MCA snapshot, kept by UpdateMCAControlPanel so that the next call can compute a
        /// count rate from the difference between the two.
        /// </summary>
        MCAInfo MCAprev;
        /// <summary>
        /// Device connection shared by the capture thread, the dial handlers and the hardware menu.
        /// It is created once in the constructor, opened by ConnectLAN and closed on disconnect.
        /// </summary>
        private BrameVoWrapper csz;
        /// <summary>
        /// Settings shared between the UI thread and the capture thread. They are restored in
        /// Form1_Load and serialized to XML in Form1_FormClosed.
        /// </summary>
        private AppSetting appSet;
        /// <summary>
        /// ConnectLAN compares remote_version() with this value. When the server reports a smaller
        /// number, it refuses the connection and closes it again.
        /// </summary>
        private const uint REQUIRED_SERVER_VERSION = 0x080201;
        /// <summary>
        /// Window title prefix built from the assembly's product version; handlers append the
        /// current mode or file name to it.
        /// </summary>
        private string titleBase;
        FormInProgressCapture ic;
        uint EventModeReadAddr;

        /// <summary>
        /// The MainView that the capture thread draws into. StartRun sets it and subscribes
        /// MainViewClosing, so closing that view stops the run.
        /// </summary>
        MainView CaptureView;

        private static MainForm MainForm1;
        /// <summary>
        /// Background capture thread; a new one is created on each StartRun call that finds Run
        /// false.
        /// </summary>
        private Thread tCapture = null;
        private string StatusText = "";

        private Color[] ChannelColors = null;

        /// <summary>
        /// Selects the capture path in ThreadCapture, and whether
        /// AutoSetFreqAndCaptureLengthFromCapTimeNs may change the sampling rate.
        /// </summary>
        MeasMode measMode = MeasMode.Oscillo;

        int[] CaptureLengthStep = { 1000, 2500, 5000, 10000, 25000, 50000, 100000, 250000, 500000, 1000000, 2500000, 5000000, 10000000, 25000000, 50000000, 100000000, 250000000, 500000000 };
        int CaptureLengthIndex = 0;
        int[] FREQs = { 1, 2, 4, 5, 8, 10, 20, 25, 40, 80, 100, 125 };
        int pFreq = 5;
        int[] CAPTLENs = { 50, 100, 200, 500, 1000, 2000, 5000, 10000, 20000, 50000, 100000, 200000,
                           500000, 1000000, 2000000, 5000000, 10000000, 20000000, 50000000 };
        int pCaptLen = 3;


        class SamplefreqAndLength
        {
            private int freq;
            private int length;

            public SamplefreqAndLength(int freq , int length)
            {
                this.freq = freq;
                this.length = length;
            }
        }

        SamplefreqAndLength[] SaL = { new SamplefreqAndLength(125, 50) };

        /// <summary>
        /// Horizontal capture spans in nanoseconds, stepped through by the H Scale dial. pCAPTIMENS
        /// indexes this array and starts at 3, which is 200 ns.
        /// </summary>
        int[] CAPTIMENSs = { 20, 50, 100, 200, 500, 1000, 2000, 5000, 10000, 20000, 50000, 100000, 200000,
                            500000, 1000000, 2000000, 5000000, 10000000, 20000000, 50000000, 100000000, 200000000, 500000000 };
        int pCAPTIMENS = 3;

        /// <summary>
        /// EqsDelay moves with the Pretrig dial and is clamped to 0..15 there. EqMags maps each
        /// trackBarMag position to a magnification, so position 3 selects 6.
        /// </summary>
        public int EqsDelay = 0; int[] EqMags = { 1, 2, 4, 6, 12, 24, 48, 96 };
        int EqMag = 0 ;

        #region Delegates
        public delegate void DelegateActiveMdiChanged(Form f);
        public delegate void DelegateChangeChannelEnables(bool[] enables);
        public delegate void DelegateDrawWave();
        public delegate bool[] DelegateGetChannelEnabled();
        public delegate void DelegateVControl(BrameVoHdr.BrameVo.VCONTROL_TYPE ct, BrameVoHdr.BrameVo.VCONTROL_ACTION ca, int ch, int val);
        public delegate void DelegateDraw();
        #endregion

        /// <summary>
        /// ThreadCapture takes the equivalent-sampling path only for EqSample; every other value
        /// goes through CaptureOscillo.
        /// </summary>
        private enum MeasMode
        {
            Oscillo = 0,
            FFT = 1,
            Hist = 2,
            Lissa = 3,
            MCA = 4,
            Lockin = 5,
            EqSample = 6,
            Event = 7,
            Long = 8,
        }


        /// <summary>
        /// InitializeComponent runs first so the controls used below exist. csz is created before
        /// AutoSetFreqAndCaptureLengthFromCapTimeNs, so that call also pushes the derived rate to
        /// the device through adc_freq when it differs.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();

            InitializeColors();
            // The panel receives three callbacks that forward channel controls, redraws and
            // channel enables to whichever child window is active at the time of the call.
            bottomPanel1.Initialize(new DelegateVControl(VControl), new DelegateDrawWave(DrawWave), new DelegateChangeChannelEnables(ChangeChannelEnables));

            // The trackbar spans the EqMags indices 0..7 and starts at 0, which gives
            // magnification 1 and oscillo mode.
            trackBarMag.Maximum = EqMags.Length - 1;
            trackBarMag.Value = 0;
            EqMag = EqMags[trackBarMag.Value];

            labelMag.Text = EqMags[trackBarMag.Value].ToString();

            csz = new BrameVoWrapper();
            tCapture = null;
            appSet = new AppSetting();
            KeyPreview = true;

            System.Diagnostics.FileVersionInfo ver = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
            titleBase = "BrameVo Scope " + ver.ProductVersion + " | ";
            this.Text = titleBase + "nowave";

            // Derives the initial Length and SamplingFreq from CAPTIMENSs[3] = 200 ns. 200 × 125 /
            // 1000 gives 25 samples at 125 MHz, which the small-length step raises to 26.
            AutoSetFreqAndCaptureLengthFromCapTimeNs();

            // eq is built on the same csz connection, so equivalent sampling and plain captures
            // share one device session.
            eq = new EqSample(csz);

            comboBoxMCAtimeunit.SelectedIndex = 0;

            // Gives the BrameVo side a way to ask whether a capture run is active; the answer is
            // simply appSet.Run.
            BrameVo.callbackIsRunning = new BrameVoHdr.BrameVo.CallbackIsRunning(IsRunning);
        }

        public static MainForm Get()
        {
            return MainForm1;
        }

        /// <summary>
        /// Builds the dark and light palettes and makes the dark one current. Channels 0 to 7 get
        /// fixed colors. Any further channel up to MAX_CHANNELS gets a random color from one shared
        /// Random, so those colors differ between the two palettes and between program starts.
        /// random.Next(255) yields 0..254 for each component.
        /// </summary>
        void InitializeColors()
        {
            BrameVo.ColorPalette dark = new BrameVo.ColorPalette();
            dark.ChannelColor = new Color[BrameVo.MAX_CHANNELS];
            dark.ChannelColor[0] = Color.FromArgb(255, 181, 105, 79);
            dark.ChannelColor[1] = Color.Red;
            dark.ChannelColor[2] = Color.Orange;
            dark.ChannelColor[3] = Color.Yellow;
            dark.ChannelColor[4] = Color.Green;
            dark.ChannelColor[5] = Color.LightBlue;
            dark.ChannelColor[6] = Color.Violet;
            dark.ChannelColor[7] = Color.Gray;
            Random random = new Random();
            for (int i = 8; i < BrameVo.MAX_CHANNELS; i++)
            {
                dark.ChannelColor[i] = Color.FromArgb(255, random.Next(255), random.Next(255), random.Next(255));
            }
            dark.BackGround = Color.FromArgb(255, 3, 24, 48);
            dark.InnerBackGround = Color.FromArgb(255, 0, 0, 0);
            dark.FileBackGround = Color.FromArgb(255, 32, 32, 32);
            dark.FileInnerBackGround = Color.FromArgb(255, 48, 48, 48);
            dark.ForeGround = Color.White;
            dark.Axis = Color.FromArgb(255, 64, 64, 64);
            dark.SubAxis = Color.Gray;
            dark.Cursor = Color.Gray;
            dark.InfoPanel = Color.LightYellow;
            dark.ErrorStop = Color.Red;
            dark.Warning = Color.Orange;
            dark.SuccessRun = Color.LightGreen;
            BrameVo.DarkPalette = dark;

            BrameVo.ColorPalette light = new BrameVo.ColorPalette();
            light.ChannelColor = new Color[BrameVo.MAX_CHANNELS];
            light.ChannelColor[0] = Color.FromArgb(255, 170, 68, 68);
            light.ChannelColor[1] = Color.FromArgb(255, 255, 0, 51);
            light.ChannelColor[2] = Color.FromArgb(255, 255, 119, 0);
            light.ChannelColor[3] = Color.FromArgb(255, 204, 204, 17);
            light.ChannelColor[4] = Color.FromArgb(255, 0, 136, 0);
            light.ChannelColor[5] = Color.FromArgb(255, 0, 153, 255);
            light.ChannelColor[6] = Color.FromArgb(255, 238, 0, 238);
            light.ChannelColor[7] = Color.FromArgb(255, 136, 136, 136);
            for (int i = 8; i < BrameVo.MAX_CHANNELS; i++)
            {
                light.ChannelColor[i] = Color.FromArgb(255, random.Next(255), random.Next(255), random.Next(255));
            }
            light.BackGround = Color.FromArgb(255, 255, 255, 255);
            light.InnerBackGround = Color.FromArgb(255, 255, 255, 255);
            light.FileBackGround = Color.FromArgb(255, 224, 224, 224);
            light.FileInnerBackGround = Color.FromArgb(255, 240, 240, 240);
            light.ForeGround = Color.Black;
            light.Axis = Color.FromArgb(255, 192, 192, 192);
            light.SubAxis = Color.FromArgb(255, 160, 160, 160);
            light.Cursor = Color.FromArgb(255, 64, 64, 64);
            light.InfoPanel = Color.SkyBlue;
            light.ErrorStop = Color.Red;
            light.Warning = Color.DarkOrange;
            light.SuccessRun = Color.Green;
            BrameVo.LightPalette = light;

            BrameVo.CurrentPalette = dark;
        }

        private bool IsRunning()
        {
            return appSet.Run;
        }

        /// <summary>
        /// Stops a capture thread that is still alive or still marked running before the window
        /// goes away. Join blocks until the thread has ended, so no Invoke from it arrives after
        /// the form closes.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (tCapture != null)
            {
                if (appSet.Run || tCapture.IsAlive)
                {
                    tCapture.Abort();
                    tCapture.Join();
                }
            }
        }

        /// <summary>
        /// Keeps the host list most-recent-first. An existing entry is removed before the chosen
        /// host is inserted at index 0, so picking b from [a, b, c] leaves [b, a, c] without a
        /// duplicate. The list is updated even when the connection then fails.
        /// </summary>
        private void ConnectLAN_Click(object sender, EventArgs e)
        {
            if (appSet.Connected)
            {
            }
            else
            {
                var f = new InputBoxHostname(appSet.Hosts);
                var q = f.ShowDialog();
                if (q == DialogResult.OK)
                {
                    var s = f.GetHostnameAndPort();
                    var p = appSet.Hosts.IndexOf(s);
                    if (p >= 0)
                    {
                        appSet.Hosts.Remove(s);
                    }
                    appSet.Hosts.Insert(0, s);

                    if (!ConnectLAN(s))
                    {
                        MyMessage.Show("'" + s + "' に接続できません");
                    }
                }
            }
        }

        /// <summary>
        /// Prefers the active child when it is a MainView; otherwise returns the first MainView
        /// among the MDI children. Types are matched by exact type name, so derived classes are not
        /// found. With no active child at all, the result is null even if MainView windows exist.
        /// </summary>
        public MainView GetActiveView()
        {
            var f = ActiveMdiChild;
            if (f == null)
                return null;
            if (f.GetType().Name == "MainView")
                return (MainView)f;

            for (int i = 0; i < MdiChildren.Length; i++)
            {
                f = MdiChildren[i];
                if (f == null)
                    continue;
                if (f.GetType().Name == "MainView")
                    return (MainView)f;
            }

            return null;
        }

        /// <summary>
        /// Same search for FormMCA windows, except that windows with FileMode set are skipped in
        /// both the active check and the loop. As a result, UpdateInfo calls made through this
        /// method reach only windows not in file mode.
        /// </summary>
        public FormMCA.FormMCA GetActiveMCA()
        {
            var f = ActiveMdiChild;
            if (f == null)
                return null;

            if (f.GetType().Name == "FormMCA")
            {
                var q = f as FormMCA.FormMCA;
                if (!q.FileMode)                    
                    return (FormMCA.FormMCA)f;
            }

            for (int i = 0; i < MdiChildren.Length; i++)
            {
                f = MdiChildren[i];
                var q = f as FormMCA.FormMCA;
                if (q == null)
                    continue;
                if (q.FileMode)
                    continue;
                if (q.GetType().Name == "FormMCA")
                    return q;
            }

            return null;
        }

        /// <summary>
        /// Runs one capture of appSet.Length samples and copies each enabled channel into a new
        /// RawWaves. TIMEOUT maps to TRIGWAIT, ABORTED to STOP and any other non-OK result to
        /// CAPTERR. Only OK gives TRIGGERED and copies data. The sampling rate and time range are
        /// set even when the capture failed.
        /// </summary>
        private RawWaves.RawWaves CaptureOscillo(int maxch, int len, uint chmask)
        {
            bool success = true;
            RawWaves.RawWaves rw = new RawWaves.RawWaves(maxch, len);
            CAPTURE_TRIGGER trigger = appSet.TrigNormal ? CAPTURE_TRIGGER.NORMAL : CAPTURE_TRIGGER.AUTO;
            // Expected capture duration in ms: Length divided by samples per millisecond. 10000
            // samples at 10 MHz give 10000 / 10000 = 1, which is raised to the 100 floor; the
            // timeout passed on is twice that, 200.
            int timeout = (int)(appSet.Length / (appSet.SamplingFreq / 1000L));
            if (timeout < 100)
                timeout = 100;
            csz.capture_timeout(timeout * 2);
            CAPTURE_INFO info = csz.capture_execute(chmask, appSet.Length, trigger, 1);

            if (info.result == CAPTURE_RESULT.TIMEOUT)
            {
                rw.additionalInfo.waveStat = RawWaves.AdditionalInfo.WaveStatus.TRIGWAIT;
                success = false;
            }
            else if (info.result == CAPTURE_RESULT.ABORTED)
            {
                rw.additionalInfo.waveStat = RawWaves.AdditionalInfo.WaveStatus.STOP;
                success = false;
            }
            else if (info.result != CAPTURE_RESULT.OK)
            {
                rw.additionalInfo.waveStat = RawWaves.AdditionalInfo.WaveStatus.CAPTERR;
                success = false;
            }
            else
            {
                rw.additionalInfo.waveStat = RawWaves.AdditionalInfo.WaveStatus.TRIGGERED;
            }

            if (success)
            {
                for (int i = 0; i < maxch; i++)
                {
                    // Bit i of chmask enables channel i, while the device copy call counts
                    // channels from 1, hence i + 1.
                    if ((chmask & (1L << i)) != 0)
                    {
                        ushort[] buf = new ushort[len];
                        csz.capture_datacopy(info, i + 1, buf);
                        rw.ch[i].SetData(buf, 0L);
                        rw.ch[i].length = appSet.Length;
                        // Full scale follows the reported resolution; for example, 12 bits give (1
                        // << 12) − 1 = 4095.
                        rw.ch[i].fullscale = (1 << info.resolution) - 1;
                    }
                    else
                    {
                        rw.ch[i].data = null;
                        rw.ch[i].length = 0;
                    }
                }
            }

            rw.additionalInfo.samplingFreqMHz = info.sampling_rate;
            // The span is 1,000,000 / rate × length. With the rate in MHz this is the span in
            // picoseconds; for example, 1000 samples at 125 MHz give 8,000,000.
            rw.SetTimeRange(0L, (long)(1000000.0 / (double)info.sampling_rate * rw.length));
            return rw;
        }

        /// <summary>
        /// Same result mapping as CaptureOscillo, but with a fixed timeout of 100 and copying
        /// straight into each channel's existing first data buffer. It sets neither the sampling
        /// rate nor the time range.
        /// </summary>
        private RawWaves.RawWaves CaptureEqSample(int maxch, uint chmask)
        {
            bool success = true;
            RawWaves.RawWaves rw = new RawWaves.RawWaves(maxch, appSet.Length);
            CAPTURE_TRIGGER trigger = appSet.TrigNormal ? CAPTURE_TRIGGER.NORMAL : CAPTURE_TRIGGER.AUTO;
            csz.capture_timeout(100);
            CAPTURE_INFO info = csz.capture_execute(chmask, appSet.Length, trigger, 1);

            if (info.result == CAPTURE_RESULT.TIMEOUT)
            {
                rw.additionalInfo.waveStat = RawWaves.AdditionalInfo.WaveStatus.TRIGWAIT;
                success = false;
            }
            else if (info.result == CAPTURE_RESULT.ABORTED)
            {
                rw.additionalInfo.waveStat = RawWaves.AdditionalInfo.WaveStatus.STOP;
                success = false;
            }
            else if (info.result != CAPTURE_RESULT.OK)
            {
                rw.additionalInfo.waveStat = RawWaves.AdditionalInfo.WaveStatus.CAPTERR;
                success = false;
            }
            else
            {
                rw.additionalInfo.waveStat = RawWaves.AdditionalInfo.WaveStatus.TRIGGERED;
            }

            if (success)
            {
                for (int i = 0; i < maxch; i++)
                {
                    if ((chmask & (1L << i)) != 0)
                    {
                        csz.capture_datacopy(info, i + 1, rw.ch[i].data[0]);
                        rw.ch[i].length = appSet.Length;
                    }
                    else
                    {
                        rw.ch[i].data = null;
                        rw.ch[i].length = 0;
                    }
                }
            }

            return rw;
        }

        private delegate void DelegateDisconnectedFromTarget();

        /// <summary>
        /// Runs on the UI thread through the callback registered in ConnectLAN. It closes the
        /// connection, marks it down and switches the controls to their disconnected state.
        /// </summary>
        private void DisconnectedFromTarget()
        {
            csz.close();
            appSet.Connected = false;
            MyMessage.Show("接続先から切断されました");
            EnableDisableToolStrip();
        }

        BrameVoHdr.BrameVoWrapper.CallbackDisconnected callbackDisconnected;

        /// <summary>
        /// Connection order: open the LAN port, check the server version, register the disconnect
        /// callback, mark the state connected, then start a free-running capture if the device has
        /// no other capture pending. Any failure before registration leaves appSet.Connected false
        /// and the menus disconnected.
        /// </summary>
        private bool ConnectLAN(string host)
        {
            // TargetHost is recorded before the attempt, so it holds the last host tried, whether
            // the attempt succeeded or not.
            appSet.TargetHost = host;
            bool res = csz.open(INTERFACE_PORT.IF_LAN, host);
            if (res == false)
            {
                appSet.Connected = false;
                EnableDisableToolStrip();
                return false;
            }

            var version = csz.remote_version();
            if (version < REQUIRED_SERVER_VERSION)
            {
                MyMessage.Show(string.Format("Cosmo-Zサーバのバージョンが0x{0:x8}であるため接続できません。\n0x{1:x8}が必要です。", version, REQUIRED_SERVER_VERSION));
                csz.close();
                appSet.Connected = false;
                EnableDisableToolStrip();
                return false;
            }

            // The disconnect notice is marshalled with Invoke, so DisconnectedFromTarget touches
            // the controls on the UI thread. Keeping the delegate in a field keeps it reachable
            // after this method returns.
            callbackDisconnected = () => 
            {
                this.Invoke(new DelegateDisconnectedFromTarget(DisconnectedFromTarget));
            };
            csz.disconnected_from_target(callbackDisconnected);

            appSet.Connected = true;
            EnableDisableToolStrip();

            if (CanStartNewCapture())
            {
                if (appSet.Eqsample)
                {
                    EnableEqSample();
                }
                else
                {
                    MeasmodeOscillo();
                }

                // TrigNormal is cleared around StartRun and the saved value is written back right
                // after, so connecting leaves the stored trigger setting unchanged.
                bool trigNormal = appSet.TrigNormal;
                appSet.TrigNormal = false;
                StartRun(false);
                appSet.TrigNormal = trigNormal;
            }

            return true;
        }

        /// <summary>
        /// The capture loop checks Connected on each pass, so clearing it also ends a running
        /// capture after its current pass.
        /// </summary>
        private void Disconnect_Click(object sender, EventArgs e)
        {
            if (appSet.Connected)
            {
                csz.close();
                appSet.Connected = false;
                EnableDisableToolStrip();
            }
        }

        private void ToolStripADCReset_Click(object sender, EventArgs e)
        {
            csz.adc_reset();
        }

        /// <summary>
        /// Returns true when the device is EMPTY or in any status not listed here. A capture
        /// waiting for a trigger is aborted only if the user answers Yes. NOT_ALLOCATED always
        /// returns false.
        /// </summary>
        private bool CanStartNewCapture()
        {
            var status = csz.capture_status();
            if (status == CAPTURE_STATUS.EMPTY)
            {
                return true;
            }
            else if (status == CAPTURE_STATUS.WAIT_TRIGGER)
            {
                var message = "別のキャプチャが実行中でトリガ待ち状態です。\n中止して新しいキャプチャを開始しますか？";

                if (MessageBox.Show(message, "前のキャプチャを中止しますか？", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    csz.capture_abort();
                    return true;
                }
                else
                    return false;
            }
            else if (status == CAPTURE_STATUS.NOT_ALLOCATED)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Collects firmware, driver and FPGA versions, the 48-bit time, the temperature and ADC
        /// facts into text for a modal info dialog; versions and time are printed as hex.
        /// </summary>
        private void ToolStripHWInfo_Click(object sender, EventArgs e)
        {
            string s = "";
            s += string.Format("Firmware version {0:x8}\r\n", csz.firmware_version());
            s += string.Format("Firmware date {0:x8}\r\n", csz.firmware_date());
            s += string.Format("Driver version {0:x8}\r\n", csz.driver_version());
            s += string.Format("FPGA version {0:x8}\r\n", csz.fpga_version());
            s += string.Format("Time {0:x16}\r\n", csz.time48());
            s += string.Format("Temperature {0:f}\r\n", csz.xadc_tempe());
            s += string.Format("MAX ADC  {0}\r\n", csz.adc_maxch());
            s += string.Format("ADC FREQ {0}\r\n", csz.adc_getfreq());
            s += string.Format("ADC VAL  {0}\r\n", csz.adc_val(1));
            var f = new DialogInfo(s);
            f.ShowDialog();
            f.Dispose();
        }

        EqSample eq = null;
        /// <summary>
        /// Turns equivalent sampling on. eq.Enable runs only on the switch from another mode, while
        /// Mag and TrigDelay are copied from the settings on every call.
        /// </summary>
        private void EnableEqSample()
        {

            appSet.Eqsample = true;
            if (measMode != MeasMode.EqSample)
            {
                eq.Enable();
                measMode = MeasMode.EqSample;
            }
            eq.Mag = appSet.EqMag;
            eq.TrigDelay = appSet.EqTrigDelay;
            this.Text = titleBase + "EQSample";
        }
    
        private void ToolStripEqSample_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Lists the active wave's channel count, length, time range, capture time, temperature and
        /// comment, then one line per channel. Time data counts as present only when a channel has
        /// a time array and is not periodic.
        /// </summary>
        private void toolStripWaveInfo_Click(object sender, EventArgs e)
        {


            var view = GetActiveView();
            if (view == null)
                return;
            var rw = view.GetRawWaves();

            string s = "";
            if (rw == null)
            {
                s = "波形なし";
            }
            else
            {
                s += string.Format("チャネル数 {0}\r\n", rw.maxch);
                s += string.Format("波形長     {0}\r\n", rw.length);
                string t;
                t = BrameVoHdr.BrameVo.TimeString(rw.StartTime , true);
                s += "開始時刻   " + t + "\r\n";
                t = BrameVo.TimeString(rw.EndTime , true);
                s += "終了時刻   " + t + "\r\n";
                s += string.Format("取得時刻   {0}\r\n", rw.additionalInfo.capturedDateTime);
                s += string.Format("FPGA温度   {0:f1}\r\n", rw.additionalInfo.temperature);
                s += "コメント   " + rw.additionalInfo.comment + "\r\n";
                for (int i = 0; i < rw.maxch; i++)
                {
                    string timeData = (rw.ch[i].time != null && !rw.ch[i].periodic) ? ("あり") : ("なし");
                    s += string.Format("チャネル{0} , ", i + 1);
                    s += string.Format("フルスケール{0} , ", rw.ch[i].fullscale);
                    s += string.Format("電圧範囲({0} ～ {1}) , ", rw.ch[i].minvolt, rw.ch[i].maxvolt);
                    s += string.Format("長さ{0} , ", rw.ch[i].length);
                    s += "時刻データ" + timeData + "\r\n";
                }
            }
            var f = new DialogInfo(s);
            f.ShowDialog();
        }

        /// <summary>
        /// Opens a .csd wave into a new maximized MainView, or an .mca file into a new FormMCA. The
        /// default folder is CSZScope under the user's documents, created if missing. The extension
        /// test is an exact, case-sensitive string match, so any other name falls through both
        /// branches and nothing opens.
        /// </summary>
        private void toolStripLoadWave_Click(object sender, EventArgs e)
        {
            openFileDialog1.FileName = "*.csd;*.mca";
            if (openFileDialog1.InitialDirectory == "")
            {
                string path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                path = System.IO.Path.Combine(path, "CSZScope");
                if (!System.IO.Directory.Exists(path))
                {
                    System.IO.Directory.CreateDirectory(path);
                }
                openFileDialog1.InitialDirectory = path;
            }

            // While FileName holds the relative pattern set above, combining it with the folder
            // and taking the directory again yields the folder itself.
            openFileDialog1.InitialDirectory = System.IO.Path.GetDirectoryName(System.IO.Path.Combine(openFileDialog1.InitialDirectory, openFileDialog1.FileName));
            DialogResult dlr = openFileDialog1.ShowDialog();
            if (dlr != DialogResult.OK)
                return;
            string fn = openFileDialog1.FileName;
            if ( System.IO.Path.GetExtension(fn) == ".csd" )
            {
                var rw = RawWaves.RawWaves.LoadFromFile(fn);
                this.Text = titleBase + fn;

                MainView f = new MainView();
                // Hooking MCAInfoGenerated lets this view later open a file-mode MCA window built
                // from its data.
                f.SetDelegateMCAInfoGenerated(MCAInfoGenerated);
                f.Text = System.IO.Path.GetFileName(fn);
                f.MdiParent = this;
                f.WindowState = FormWindowState.Maximized;
                f.Show();

                f.SetRawWaves(rw);
                f.DrawWave();
            }
            if ( System.IO.Path.GetExtension(fn) == ".mca" )
            {
                // The MCA window is given UpdateMCAControlPanel, the method that fills the MCA
                // tab's status, times and buttons.
                FormMCA.FormMCA f = new FormMCA.FormMCA(UpdateMCAControlPanel);
                f.MdiParent = this;
                f.LoadFromFile(fn);
                f.Show();
                f.ResizeWindow();
                f.Draw();
            }
        }

        /// <summary>
        /// Saves the active child if it is a DataForm; any other child is ignored.
        /// </summary>
        private void toolStripSaveWave_Click(object sender, EventArgs e)
        {
            DataForm f = ActiveMdiChild as DataForm;
            if (f != null)
                f.Save();
        }

        /// <summary>
        /// Points the capture at the active MainView and starts a thread if none is running. When
        /// Run is already true, only SingleShot and the target view change, and the running loop
        /// picks up both on its next pass. The closing handler moves from the old view to the new
        /// one, so only the view being captured into stops the run when closed.
        /// </summary>
        private void StartRun(bool SingleShot)
        {

            appSet.SingleShot = SingleShot;

            var view = GetActiveView();

            if (view == null)
            {
                MyMessage.Show("波形ウィンドウを選択してからRUNを押してください");
            }
            else
            {
                if (CaptureView != null)
                    CaptureView.FormClosing -= MainViewClosing;
                CaptureView = view;
                CaptureView.FormClosing += MainViewClosing;
                if (appSet.Run == false)
                {
                    appSet.Run = true;
                    tCapture = new Thread(ThreadCapture);

                    this.Text = titleBase + "Capture";
                    tCapture.Start();
                }
            }

        }

        /// <summary>
        /// Closing the capture view clears Run. The thread sees this after its current capture,
        /// drops that wave and exits.
        /// </summary>
        void MainViewClosing(object sender, FormClosingEventArgs e)
        {
            appSet.Run = false;
            UpdateButtonRunStatus();
        }

        RawWaves.RawWaves capturedWave;

        /// <summary>
        /// キャプチャスレッド: captures into CaptureView while appSet.Run is set. The text commands
        /// queued meanwhile run between the captures.
        /// </summary>
        private void ThreadCapture()
        {
            // Both flags are rechecked on each pass, so Stop, a disconnect or closing the capture
            // view ends the loop after the current capture.
            while (appSet.Run && appSet.Connected)
            {
                csz.FlushCommands();
                int pretrig = appSet.Pretrig;   // what the device now has

                int maxch = csz.adc_maxch();
                uint chmask = bottomPanel1.GetChMask();
                // Keeps only the channel bits the device has; maxch 8 gives mask 0xFF. The guard
                // is needed because C# takes uint shift counts modulo 32, so 1u << 32 would equal
                // 1 and the mask would become 0.
                if (maxch < 32)
                    chmask &= (1u << maxch) - 1;

                RawWaves.RawWaves rw;
                if (measMode == MeasMode.EqSample)
                {
                    rw = eq.CaptureEqSample(maxch, appSet.Length, chmask);
                }
                else
                {
                    rw = CaptureOscillo(maxch, appSet.Length, chmask);
                    // trigpos uses the pretrigger read before the capture, not the current
                    // setting, so a dial change during a capture affects only the next wave.
                    rw.trigpos = pretrig;
                }

                // A stop during the capture discards that wave instead of drawing it.
                if (!appSet.Run)
                    break;
                capturedWave = rw;
                // Invoke waits until DrawCapturedWave has finished on the UI thread, so
                // capturedWave is not replaced before it has been drawn.
                Invoke(new DelegateDraw(DrawCapturedWave));

                var stat = rw.additionalInfo.waveStat;
                // In single-shot mode the run ends after the first wave that triggered or came
                // back as EQSAMPLE. Timeouts and errors keep it running.
                if (appSet.SingleShot && (stat == RawWaves.AdditionalInfo.WaveStatus.TRIGGERED || stat == RawWaves.AdditionalInfo.WaveStatus.EQSAMPLE))
                    appSet.Run = false;
            }
            // Run is cleared here too because the loop can also end through a lost connection. The
            // buttons are then refreshed on the UI thread.
            appSet.Run = false;
            csz.FlushCommands();
            Invoke(new DelegateUpdateButton(UpdateButtonRunStatus));
        }

        /// <summary>
        /// Shows the captured wave in the capture window; a capture that failed keeps the last wave and
        /// shows its status.
        /// </summary>
        private void DrawCapturedWave()
        {
            // The capture view may have closed while the capture ran; in that case the wave is
            // dropped.
            if (CaptureView == null || CaptureView.IsDisposed)
                return;
            var stat = capturedWave.additionalInfo.waveStat;
            // A failed capture only updates the status shown over the previous wave. Its data
            // replaces the wave only when the view has none yet.
            if (stat == RawWaves.AdditionalInfo.WaveStatus.TRIGGERED || stat == RawWaves.AdditionalInfo.WaveStatus.EQSAMPLE
                || CaptureView.GetRawWaves() == null)
                CaptureView.SetRawWaves(capturedWave);
            else
                CaptureView.SetWaveStat(stat);
            CaptureView.DrawWave();
        }

        /// <summary>
        /// Start asks CanStartNewCapture first, so a pending capture on the device is either
        /// aborted or the start is cancelled. Stop only clears Run and lets the thread finish its
        /// current capture.
        /// </summary>
        private void ButtonRun_Click(object sender, EventArgs e)
        {
            if (appSet.Run == false)
            {

                if (!CanStartNewCapture())
                {
                    return;
                }

                StartRun(false);
            }
            else
            {
                appSet.Run = false;
            }

            UpdateButtonRunStatus();
        }

        

        /// <summary>
        /// Colors mirror appSet. Run is pink when stopped and green when running, SINGLE is
        /// highlighted in single-shot mode, and exactly one of AUTO and NORMAL is highlighted
        /// according to TrigNormal.
        /// </summary>
        void UpdateButtonRunStatus()
        {

            if (appSet.Run == false)
            {
                ButtonRun.BackColor = Color.Pink;
            }
            else
            {
                ButtonRun.BackColor = Color.LightGreen;
            }

            if (appSet.SingleShot == true)
            {
                ButtonSingle.BackColor = Color.LightCyan;
            }
            else
            {
                ButtonSingle.BackColor = SystemColors.Control;
            }

            if (appSet.TrigNormal == true)
            {
                ButtonAuto.BackColor = SystemColors.Control;
                ButtonNormal.BackColor = Color.LightCyan;
            }
            else
            {
                ButtonAuto.BackColor = Color.LightCyan;
                ButtonNormal.BackColor = SystemColors.Control;
            }
        }

        /// <summary>
        /// SINGLE forces normal triggering and starts or retargets a run that stops after the first
        /// triggered wave. Unlike Run, it does not call CanStartNewCapture first.
        /// </summary>
        private void ButtonSingle_Click(object sender, EventArgs e)
        {
            appSet.TrigNormal = true;
            StartRun(true);
            UpdateButtonRunStatus();
        }

        private void ButtonReset_Click(object sender, EventArgs e)
        {
            csz.adc_reset();
        }

        /// <summary>
        /// Called once a second, since the designer sets Interval to 1000. While connected, it
        /// updates the connection label, refreshes the live MCA window when one exists, and
        /// re-enables Run unless the device reports NOT_ALLOCATED.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (appSet.Connected )
            {
                toolStripStatusLabel1.Text = "Connected";

                if (tabControl1.SelectedIndex == 1 || GetActiveMCA() != null)
                {
                    var f = GetActiveMCA();
                    if (f != null)
                        f.UpdateInfo();
                }

                if (csz.capture_status() == CAPTURE_STATUS.NOT_ALLOCATED)
                {
                    return;
                }
                ButtonRun.Enabled = true;
            }
            else
            {
                toolStripStatusLabel1.Text = "Disconnected";
            }
        }

        /// <summary>
        /// Switches the controls between the connected and disconnected sets; the PCIe and USB3
        /// items stay disabled in both.
        /// </summary>
        void EnableDisableToolStrip()
        {
            if (appSet.Connected)
            {
                ToolStripConnectLAN.Enabled = false;
                ToolStripConnectPcie.Enabled = false;
                ToolStripConnectUSB3.Enabled = false;
                ToolStripADCReset.Enabled = true;
                ToolStripHWInfo.Enabled = true;
                ToolStripDisconnect.Enabled = true;
                ButtonAuto.Enabled = true;
                ButtonReset.Enabled = true;
                ButtonNormal.Enabled = true;
                ButtonSingle.Enabled = true;
                ButtonRun.Enabled = true;
            }
            else
            {
                ToolStripConnectLAN.Enabled = true;
                ToolStripConnectPcie.Enabled = false;
                ToolStripConnectUSB3.Enabled = false;
                ToolStripADCReset.Enabled = false;
                ToolStripHWInfo.Enabled = false;
                ToolStripDisconnect.Enabled = false;
                ButtonAuto.Enabled = false;
                ButtonReset.Enabled = false;
                ButtonNormal.Enabled = false;
                ButtonSingle.Enabled = false;
                ButtonRun.Enabled = false;
            }
        }

        

        /// <summary>
        /// Records the active view's time range and channel state, then writes appSet to
        /// CSZScope\cszscope.xml in the user's documents as UTF-8 without a byte order mark.
        /// Connected is saved too, which is what lets Form1_Shown reconnect on the next start.
        /// </summary>
        private void Form1_FormClosed(object sender, FormClosedEventArgs e)
        {
            var view = GetActiveView();
            if (view != null)
            {
                RawWaves.RawWaves rw = view.GetRawWaves();

                appSet.ViewStartTime = rw.StartTime;
                appSet.ViewEndTime = rw.EndTime;

                appSet.channelStatus  = view.GetChannelStatus();
                appSet.chmask  = bottomPanel1.GetChMask();
            }

            string folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            folder = System.IO.Path.Combine(folder, "CSZScope");
            if (!System.IO.Directory.Exists(folder))
            {
                System.IO.Directory.CreateDirectory(folder);
            }
            var s = System.IO.Path.Combine(folder, "cszscope.xml");
            var xs = new System.Xml.Serialization.XmlSerializer(appSet.GetType());
            var sw = new System.IO.StreamWriter(s, false, new System.Text.UTF8Encoding(false));
            xs.Serialize(sw, appSet);      //シリアル化し、XMLファイルに保存する
            sw.Close();
        }

        /// <summary>
        /// Reads the same XML file into a separate AppSetting and copies its values field by field.
        /// If the file cannot be opened or parsed, the method returns early with the constructor's
        /// defaults and without creating the empty wave window.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            folder = System.IO.Path.Combine(folder, "CSZScope");
            if (!System.IO.Directory.Exists(folder))
            {
                System.IO.Directory.CreateDirectory(folder);
            }
            var s = System.IO.Path.Combine(folder, "cszscope.xml");

            var xs = new System.Xml.Serialization.XmlSerializer(appSet.GetType());
            System.IO.StreamReader sr;

            try {
                 sr = new System.IO.StreamReader(s, new System.Text.UTF8Encoding(false));
            }
            catch (Exception)
            {
                return;
            }
            AppSetting saved;

            try {
                saved = (AppSetting)xs.Deserialize(sr);
            }
            catch(Exception)
            {
                sr.Close();
                return;
            }
            sr.Close();

            // XmlSerializer adds the saved hosts after the default hosts of AppSetting's constructor
            appSet.Hosts = saved.Hosts.GetRange(appSet.Hosts.Count, saved.Hosts.Count - appSet.Hosts.Count);

            // Run always comes back false, so no capture starts from saved state. For the host
            // range above: with two constructor defaults and three saved hosts, the five
            // deserialized entries yield items 2..4.
            appSet.Run = false;
            appSet.SingleShot = saved.SingleShot;
            appSet.Connected = saved.Connected;
            appSet.TargetHost = saved.TargetHost;
            appSet.TrigNormal = saved.TrigNormal;
            appSet.TrigOr = saved.TrigOr;
            appSet.chmask = saved.chmask;
            appSet.Length = saved.Length;
            appSet.SamplingFreq = saved.SamplingFreq;
            appSet.Eqsample = saved.Eqsample;
             // Recomputes pCAPTIMENS from the restored rate and length, and pushes the rate to the
             // device when csz reports a different one.
             SetFreqAndCaptureLength( appSet.SamplingFreq, appSet.Length);
            appSet.EqMag = saved.EqMag;
            // Maps the saved magnification back to its EqMags index; any value not in the table
            // resets the slider to position 0.
            switch( saved.EqMag)
            {
                case 1: trackBarMag.Value = 0; break;
                case 2: trackBarMag.Value = 1; break;
                case 4: trackBarMag.Value = 2; break;
                case 6: trackBarMag.Value = 3; break;
                case 12: trackBarMag.Value = 4; break;
                case 24: trackBarMag.Value = 5; break;
                case 48: trackBarMag.Value = 6; break;
                case 96: trackBarMag.Value = 7; break;
                default: trackBarMag.Value =0 ; break;
            }

            labelMag.Text = appSet.EqMag.ToString();

            appSet.EqTrigDelay = saved.EqTrigDelay;
            appSet.Pretrig = saved.Pretrig;
            appSet.ViewStartTime = saved.ViewStartTime;
            appSet.ViewEndTime = saved.ViewEndTime;

            // Restores which channels the bottom panel has enabled.
            bottomPanel1.SetChMask(saved.chmask);

            CreateEmptyWave(null, null);
        }

        

        /// <summary>
        /// Each dial step moves one entry through CAPTIMENSs, clamped at both ends, then rederives
        /// rate and length. Without an active view the dial does nothing.
        /// </summary>
        private void dialHScale_AngleChanged(object sender, MouseEventArgs e)
        {
            var view = GetActiveView();
            if (view == null)
                return;

            if (dialHScale.ChangeType == Dial.Dial.DialChangeType.Plus)
            {
                if (pCAPTIMENS < CAPTIMENSs.Length-1)
                    pCAPTIMENS++;
            }
            if (dialHScale.ChangeType == Dial.Dial.DialChangeType.Minus)
            {
                if (pCAPTIMENS > 0)
                    pCAPTIMENS--;
            }
           
            AutoSetFreqAndCaptureLengthFromCapTimeNs();
        }

        /// <summary>
        /// Finds the first CAPTIMENSs entry at least as long as the capture. 10000 samples at
        /// 10,000,000 Hz give 1,000,000 ns, which is index 14. A span longer than every entry stops
        /// at the last index. The rate goes to the device in MHz.
        /// </summary>
        void SetFreqAndCaptureLength(long SamplingFreq , int CaptureLength)
        {
            int captimens = (int)((CaptureLength * 1000000000L / SamplingFreq));
            int freq = (int)(SamplingFreq / 1000000);

            pCAPTIMENS = 0;
            while (pCAPTIMENS < CAPTIMENSs.Length - 1)
            {
                if (CAPTIMENSs[pCAPTIMENS] >= captimens)
                {
                    break;
                }
                pCAPTIMENS++;
            }

            if (csz != null)
            {
                if (csz.adc_getfreq() != freq)
                {
                    csz.adc_freq(freq);
                }
            }

            var dv = GetActiveView();
            if (dv == null)
                return;

            // Uses appSet.Length, which Form1_Load sets to the same value as CaptureLength before
            // calling.
            dv.SetTimeRange(0L, (long)(appSet.Length * 1000000.0 / freq));
            dv.MagAutoX();
            dv.DrawWave();
        }

        /// <summary>
        /// Picks the highest rate in freqArr (MHz) that keeps the sample count at or below 10000
        /// for the chosen span. For 1,000,000 ns it steps down from 125 until 10 MHz gives exactly
        /// 10000. If even 1 MHz exceeds the limit, the index runs off the end, is stepped back, and
        /// 1 MHz is used, so 500,000,000 ns gives 500000 samples.
        /// </summary>
        void AutoSetFreqAndCaptureLengthFromCapTimeNs()
        {
            long captimens = CAPTIMENSs[pCAPTIMENS];

            double[] freqArr = { 125, 100, 80, 50, 40, 25, 20, 16, 10, 8, 5, 4, 2, 1 };
            // Equ mode は変えられない
            int j = 0;
            double f = freqArr[j];
            // In EqSample mode the rate is fixed at 80 MHz, and only the length follows the span.
            if (measMode != MeasMode.EqSample)
            {
                while (((captimens * freqArr[j]) / 1000.0) > 10000.0)
                {
                    j++;
                    if (j >= freqArr.Length)
                    {
                        j--;
                        break;
                    }
                }
                f = freqArr[j];
            }
            else
            { f = 80.0; }

            // The sample count is span × MHz / 1000, truncated; 200 ns at 125 MHz gives 25.
            appSet.Length = (int)((captimens * f) / 1000.0);

            if (csz != null)
            {
                if (csz.adc_getfreq() != (int)f)
                {
                    csz.adc_freq((int)f);
                }
            }
            appSet.SamplingFreq = (long)f * 1000000;
            // A length below 100 gains only one sample, so 25 becomes 26.
            if (appSet.Length < 100)
                appSet.Length++;

            var dv = GetActiveView();
            if (dv == null)
                return;

            dv.SetTimeRange(0L, (long) (appSet.Length * 1000000.0 / f));
            dv.MagAutoX();
            dv.DrawWave();
        }

        /// <summary>
        /// Opens a new maximized view with eight channels of 1000 zero samples over 0..1,000,000.
        /// Form1_Load calls it with null arguments, which it does not use.
        /// </summary>
        void CreateEmptyWave(object sender, EventArgs e)
        {
            MainView f = new MainView();
            f.Text = "EmptyWave";
            f.MdiParent = this;
            f.WindowState = FormWindowState.Maximized;
            f.Show();

            RawWaves.RawWaves rw = new RawWaves.RawWaves(8, 1000);
            for (int i = 0; i < 8; i++)
            {
                rw.ch[i].data[0] = new ushort[1000];
                rw.ch[i].length = 1000;
            }
            rw.SetTimeRange(0L, 1000000L);
            f.SetRawWaves(rw);
            f.DrawWave();
        }

        #region TestWave
        private void ToolStripNewSampleWave1_Click(object sender, EventArgs e)
        {
            MainView f = new MainView();
            f.Text = "Test wave";
            f.MdiParent = this;
            f.WindowState = FormWindowState.Maximized;
            f.Show();

            // Eight channels of 1,200,000 samples each, spread over −1,000,000,000..1,000,000,000.
            RawWaves.RawWaves rw = new RawWaves.RawWaves(8, 1200000);
            CreateTestWave(rw);
            rw.SetTimeRange(-1000000000L, 1000000000L);
            f.SetRawWaves(rw);
            f.DrawWave();
        }

        private void ToolStripNewSampleWave2_Click(object sender, EventArgs e)
        {
            MainView f = new MainView();
            f.Text = "Test wave";
            f.MdiParent = this;
            f.WindowState = FormWindowState.Maximized;
            f.Show();

            RawWaves.RawWaves rw = new RawWaves.RawWaves(8, 10000);
            CreateTestWave2(rw);
            rw.SetTimeRange(-1000000000L, 1000000000L);
            f.SetRawWaves(rw);
            f.DrawWave();
        }

        private void ToolStripNewSampleWave3_Click(object sender, EventArgs e)
        {
            MainView f = new MainView();
            f.Text = "Test wave";
            f.MdiParent = this;
            f.WindowState = FormWindowState.Maximized;
            f.Show();

            RawWaves.RawWaves rw = new RawWaves.RawWaves(8, 20);
            CreateTestWave3(rw);
            rw.SetTimeRange(0L, 1000000000L);
            f.SetRawWaves(rw);
            f.DrawWave();
        }

        /// <summary>
        /// Each channel holds sin(100 / x / 2π / (c + 1)), with x running from −1 to just under 1
        /// across the samples. Higher channels therefore oscillate more slowly, and every channel
        /// swings faster near the centre. At the centre sample x is 0, and the value is set to 1,
        /// which maps to 4095.
        /// </summary>
        void CreateTestWave(RawWaves.RawWaves rw)
        {
            int stretch = 0;
            for (int c = 0; c < rw.maxch; c++)
            {
                rw.ch[c].fullscale = 4095;
                rw.ch[c].length = rw.length;
                rw.ch[c].data[0] = new ushort[rw.length];
                for (int i = 0; i < rw.length; i++)
                {
                    double x = (double)(i - rw.length / 2) / (double)rw.length * 2.0 * (1.0 + stretch / 100.0);
                    double v;
                    if (x == 0.0)
                        v = 1.0;
                    else
                        v = Math.Sin(100.0 / x / 2.0 / Math.PI / (c + 1));

                    if (v < -1.0)
                        v = -1.0;
                    if (v > 1.0)
                        v = 1.0;

                    ushort value = (ushort)BrameVo.Map(v, -1.0, 1.0, 0.0, (double)rw.ch[c].fullscale);
                    // Puts the top value at exactly fullscale rather than relying on the mapped
                    // double surviving the cast.
                    if (v >= 1.0)
                        value = (ushort)rw.ch[c].fullscale;
                    rw.ch[c].data[0][i] = value;
                }
            }
        }

        /// <summary>
        /// Only channel 0 gets data: a sawtooth from 2048 to 2063 repeating every 16 samples, with
        /// spikes to 3000 at sample 1, 1000 at sample 8 and 4000 at sample 5000. Its explicit time
        /// array steps 1000 per sample, except that samples 16 and 17 sit at 16400 and 16600. The
        /// other channels have null data and time.
        /// </summary>
        void CreateTestWave2(RawWaves.RawWaves rw)
        {
            rw.additionalInfo.samplingFreqMHz = 10;
            for (int c = 0; c < rw.maxch; c++)
            {
                rw.ch[c].fullscale = 4095;
                rw.ch[c].maxvolt = 1.0;
                rw.ch[c].minvolt = -1.0;
                rw.ch[c].length = rw.length;
                if (c == 0)
                {
                    rw.ch[c].data[0] = new ushort[rw.length];
                    rw.ch[c].time = new long[rw.length];
                    rw.ch[c].periodic = false;
                    for (int i = 0; i < rw.length; i++)
                    {
                        rw.ch[c].data[0][i] = (ushort)((i & 15) + 2048);
                        rw.ch[c].time[i] = i * 1000;
                        if (i == 1)
                            rw.ch[c].data[0][i] = 3000;
                        if (i == 8)
                            rw.ch[c].data[0][i] = 1000;
                        if (i == 16)
                            rw.ch[c].time[i] = 16400L;
                        if (i == 17)
                            rw.ch[c].time[i] = 16600L;
                        if (i == 5000)
                            rw.ch[c].data[0][i] = 4000;
                    }
                }
                else
                {
                    rw.ch[c].data = null;
                    rw.ch[c].time = null;
                }
            }
            rw.additionalInfo.waveStat = RawWaves.AdditionalInfo.WaveStatus.TESTWAVE;
        }

        /// <summary>
        /// Twenty irregularly timed samples on channel 0, with long gaps between 40,000 and
        /// 50,000,000 and between 50,120,000 and 70,130,000, giving a non-periodic channel.
        /// </summary>
        void CreateTestWave3(RawWaves.RawWaves rw)
        {
            ushort[] samples = { 3048, 3050, 3049, 3051, 3048, 2050, 1800, 1700, 1650, 1270,
                                 1280, 1285, 1288, 1300, 1350, 1400, 1600, 1800, 3200, 3050 };
            long[] times = { 0L, 10000L, 20000L, 30000L, 40000L, 50000000L, 50010000L, 50020000L, 50030000L, 50040000L,
                             50050000L, 50060000L, 50070000L, 50080000L, 50090000L, 50100000L, 50110000L, 50120000L, 70130000L, 70140000L };

            rw.additionalInfo.samplingFreqMHz = 10;
            for (int c = 0; c < rw.maxch; c++)
            {
                rw.ch[c].fullscale = 4095;
                rw.ch[c].maxvolt = 1.0;
                rw.ch[c].minvolt = -1.0;
                rw.ch[c].length = rw.length;
                if (c == 0)
                {
                    rw.ch[c].data[0] = new ushort[rw.length];
                    rw.ch[c].time = new long[rw.length];
                    rw.ch[c].periodic = false;
                    for (int i = 0; i < samples.Length; i++)
                    {
                        rw.ch[c].data[0][i] = samples[i];
                        rw.ch[c].time[i] = times[i];
                    }
                }
                else
                {
                    rw.ch[c].data = null;
                    rw.ch[c].time = null;
                }
            }
            rw.additionalInfo.waveStat = RawWaves.AdditionalInfo.WaveStatus.TESTWAVE;
        }
        #endregion

        /// <summary>
        /// Reconnects to the saved host when the last session ended connected. The Refresh and
        /// DoEvents calls paint the form and the progress dialog before ConnectLAN blocks the UI
        /// thread.
        /// </summary>
        private void Form1_Shown(object sender, EventArgs e)
        {
            if (appSet.Connected)
            {
                Refresh();
                var pd = new ProgressDialog.ProgressDialog("前回の接続を復元しています " + appSet.TargetHost , null);
                Application.DoEvents();
                pd.Show();
                Refresh();
                Application.DoEvents();
                ConnectLAN(appSet.TargetHost);
                pd.Dispose();

                MainView mv = GetActiveView();
                if (mv != null)
                {
                    mv.MagAutoX();
                }
            }
        }

        private void ToolStripImportBrameVoDataFile_Click(object sender, EventArgs e)
        {
            if (openFileDialogImport.ShowDialog() != DialogResult.OK)
                return;
            var rawWaves = RawWaves.RawWaves.ImportFromBrameVoDataFile(openFileDialogImport.FileName);
            // Only a non-null import opens a new view and changes the title and status text.
            if (rawWaves != null)
            {
                toolStripStatusLabel3.Text = openFileDialogImport.FileName + "をインポートしました";
                this.Text = titleBase + openFileDialogImport.FileName;

                MainView f = new MainView();
                f.SetDelegateMCAInfoGenerated(MCAInfoGenerated);
                f.Text = System.IO.Path.GetFileName(openFileDialogImport.FileName);
                f.MdiParent = this;
                f.WindowState = FormWindowState.Maximized;
                f.Show();

                f.SetRawWaves(rawWaves);
                f.DrawWave();

            }

        }

        /// <summary>
        /// The step depends on wheel notches: |Delta| / 120. One notch moves by 1; two or more jump
        /// to 2^(notches+1), so 2 notches give 8 and 3 give 16. Turning down raises the pretrigger
        /// and lowers EqsDelay, floored at 0. Turning up lowers the pretrigger, floored at 0, and
        /// raises EqsDelay, capped at 15. With a null event nothing changes.
        /// </summary>
        private void dialPretrig_AngleChanged(object sender, MouseEventArgs e)
        {
            var view = GetActiveView();
            if (view == null)
                return;

            if (e == null)
                return;

            int p = view.GetPretrig();
            int step = System.Math.Abs(e.Delta) / 120;

            if (step >= 2)
            {
                step = (int)System.Math.Pow(2, step+1);
            }
            if (dialPretrig.ChangeType == Dial.Dial.DialChangeType.Minus)
            {
                p += step;
                EqsDelay--;
                if (EqsDelay < 0)
                    EqsDelay = 0;
                if( eq != null) 
                    eq.TrigDelay = EqsDelay;
            }
            if (dialPretrig.ChangeType == Dial.Dial.DialChangeType.Plus)
            {
                p -= step;
                if (p <= 0)
                    p = 0;
                EqsDelay++;
                if (EqsDelay >= 16)
                    EqsDelay = 15;
                if( eq != null) 
                    eq.TrigDelay = EqsDelay;
            }
            appSet.Pretrig = p;
            if (eq != null)
            {
                appSet.EqTrigDelay = eq.TrigDelay;
            }

            // The device receives the new value as a text command; captured waves show it as their
            // trigger position from the next capture on.
            BrameVoWrapper.HardwareCommand(string.Format("pretrig {0}", p), null);

            view.SetPretrig(p);
            view.DrawWave();
        }

        /// <summary>
        /// AUTO and NORMAL both leave single-shot mode; the capture thread reads TrigNormal before
        /// every capture.
        /// </summary>
        private void ButtonAuto_Click(object sender, EventArgs e)
        {
            appSet.TrigNormal = false;
            appSet.SingleShot = false;
            UpdateButtonRunStatus();
        }

        private void ButtonNormal_Click(object sender, EventArgs e)
        {
            appSet.TrigNormal = true;
            appSet.SingleShot = false;
            UpdateButtonRunStatus();
        }

        /// <summary>
        /// KeyPreview, set in the constructor, routes keys here first, so Ctrl+C copies from the
        /// active DataForm whichever control has focus.
        /// </summary>
        private void Form1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == (Keys.C | Keys.Control))
            {
                DataForm f = ActiveMdiChild as DataForm;
                if (f == null)
                    return;

                f.CopyToClipboard();
            }
        }

        private void ToggleCursor1_Click(object sender, EventArgs e)
        {
            var view = GetActiveView();
            if (view == null)
                return;

            view.ToggleCursor(1);
            view.DrawWave();
        }

        private void ToggleCursor2_Click(object sender, EventArgs e)
        {
            var view = GetActiveView();
            if (view == null)
                return;
            view.ToggleCursor(2);
            view.DrawWave();
        }

        private void dialCursorX1_AngleChanged(object sender, MouseEventArgs e)
        {
            var view = GetActiveView();
            if (view == null)
                return;
            // The cursor dials are inverted: a Minus turn moves the cursor by +1 and a Plus turn
            // by −1.
            view.MoveCursor(1, dialCursorX1.ChangeType == Dial.Dial.DialChangeType.Minus ? 1 : -1);
            view.DrawWave();
        }

        private void dialCursorX2_AngleChanged(object sender, MouseEventArgs e)
        {
            var view = GetActiveView();
            if (view == null)
                return;
            view.MoveCursor(2, dialCursorX2.ChangeType == Dial.Dial.DialChangeType.Minus ? 1 : -1);
            view.DrawWave();
        }

        /// <summary>
        /// An MCA child exports its own data. Otherwise the active wave goes to an .xlsx file named
        /// after its capture time with an mca- prefix. The export also receives the
        /// equivalent-sampling flag, the length, eq.Mag, eq.GetIter() and eq.GetPeriod().
        /// </summary>
        private void exportExcel_Click(object sender, EventArgs e)
        {
            var f = ActiveMdiChild;

            // The test compares the window's Name property, not its type.
            if (f != null && f.Name == "FormMCA")
            {
                var bf = f as FormMCA.FormMCA;
                bf.Export("EXCEL");
                return;
            }

            var view = GetActiveView();
            if (view == null)
                return;
            RawWaves.RawWaves rw = view.GetRawWaves();
            if (rw == null)
            {
                MyMessage.Show("保存する波形がありません");
                return;
            }

            string path = BrameVo.GetDataFolderPath();

            if (ExportFileDialog.InitialDirectory == "")
            {
                ExportFileDialog.InitialDirectory = path;
            }

            var v = rw.additionalInfo.capturedDateTime.ToString("'mca-'yyyyMMdd-HHmmss");
            ExportFileDialog.FileName = v + ".xlsx";

            ExportFileDialog.Filter = "Excel File(*.xlsx)| *.xlsx";
            ExportFileDialog.DefaultExt = "xlsx";

   
            if (ExportFileDialog.ShowDialog() == DialogResult.OK)
            {
                rw.ExportAsExcel(ExportFileDialog.FileName,appSet.Eqsample,appSet.Length,eq.Mag,eq.GetIter(),eq.GetPeriod());
                toolStripStatusLabel3.Text = "Export to " + ExportFileDialog.FileName;
            }

        }

        /// <summary>
        /// Same flow as the .xlsx export, but it writes CSV to a file named only by the capture
        /// time and creates the CSZScope folder when missing.
        /// </summary>
        private void exportCSV_Click(object sender, EventArgs e)
        {
            var f = ActiveMdiChild;

            if (f != null && f.Name == "FormMCA")
            {
                var bf = f as FormMCA.FormMCA;
                bf.Export("CSV");
                return;
            }

            var view = GetActiveView();
            if (view == null)
                return;
            RawWaves.RawWaves rw = view.GetRawWaves();
            if (rw == null)
            {
                MyMessage.Show("保存する波形がありません");
                return;
            }

            string path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            path = System.IO.Path.Combine(path, "CSZScope");
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            if (ExportFileDialog.InitialDirectory == "")
            {
                ExportFileDialog.InitialDirectory = path;
            }

            var v = rw.additionalInfo.capturedDateTime.ToString("yyyyMMdd-HHmmss");
            ExportFileDialog.FileName = v + ".csv";

            ExportFileDialog.Filter = "CSV File(*.csv)| *.csv";
            ExportFileDialog.DefaultExt = "csv";

            if (ExportFileDialog.ShowDialog() == DialogResult.OK)
            {
                rw.ExportAsCSV(ExportFileDialog.FileName , appSet.Eqsample , appSet.Length , eq.Mag , eq.GetIter(), eq.GetPeriod());
                toolStripStatusLabel3.Text = "Export to " + ExportFileDialog.FileName;
            }
        }

        /// <summary>
        /// Calls eq.StopAutoshift when leaving equivalent sampling, then puts the capture thread
        /// back on plain oscillo captures.
        /// </summary>
        void MeasmodeOscillo()
        {
            appSet.Eqsample = false;
            if (eq != null)
                eq.StopAutoshift();
            measMode = MeasMode.Oscillo;
        }

        /// <summary>
        /// Position 0 means plain oscillo capture. Any other position switches to equivalent
        /// sampling with EqMags[position], so position 3 gives 6, and the value is stored in
        /// appSet.EqMag for the next start.
        /// </summary>
        private void trackBarMag_Scroll(object sender, EventArgs e)
        {
            if (trackBarMag.Value != 0)
            {
                EnableEqSample();
            }
            if (trackBarMag.Value == 0)
                MeasmodeOscillo();

            EqMag = EqMags[trackBarMag.Value];
            eq.Mag = EqMag;
            appSet.EqMag = eq.Mag;
            labelMag.Text = EqMags[trackBarMag.Value].ToString();

            if (eq != null)
                eq.Mag = EqMag;
        }

        /// <summary>
        /// Sends a relative clock phase shift, with the step worked out as on the Pretrig dial: one
        /// notch gives 1 and two give 8. A Minus turn sends a positive value and a Plus turn a
        /// negative one.
        /// </summary>
        private void dialClkPhase_AngleChanged(object sender, MouseEventArgs e)
        {
           
            if (e == null)
                return;

            int step = System.Math.Abs(e.Delta) / 120;

            if (step >= 2)
            {
                step = (int)System.Math.Pow(2, step+1);
            }
            if (dialClkPhase.ChangeType == Dial.Dial.DialChangeType.Minus)
            {
                BrameVoWrapper.HardwareCommand(string.Format("clkphase {0}" , step),null);
            }
            if (dialClkPhase.ChangeType == Dial.Dial.DialChangeType.Plus)
            {
                BrameVoWrapper.HardwareCommand(string.Format("clkphase -{0}" , step ), null);
            }
        }

        


        /// <summary>
        /// Menu Tags hold the length as text, for example "5000".
        /// </summary>
        private void CaptureLength_Click(object sender, EventArgs e)
        {
            var f = sender as ToolStripMenuItem;
            if (f == null)
                return;

            int length = BrameVo.atoi(f.Tag.ToString());

            ChangeCaptureLength(length);
        }

        /// <summary>
        /// Leaving the box and pressing Enter both apply the typed length.
        /// </summary>
        private void toolStripTextBoxCaptureLen_Leave(object sender, EventArgs e)
        {
            int length = BrameVo.atoi(toolStripTextBoxCaptureLen.Text);
            ChangeCaptureLength(length);
        }

        private void toolStripTextBoxCaptureLen_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Enter)
            {
                int length = BrameVo.atoi(toolStripTextBoxCaptureLen.Text);
                ChangeCaptureLength(length);
            }
        }

        /// <summary>
        /// A length of 0 is ignored. The device rate stays as it is and only the view's time range
        /// changes: 10000 samples at 10 MHz span 1,000,000,000. The length is stored even without a
        /// view, but the redraw needs one.
        /// </summary>
        void ChangeCaptureLength(int length)
        {
            if (length == 0)
                return;
            appSet.Length = length;

            int freq = csz.adc_getfreq();

            var dv = GetActiveView();
            if (dv == null)
                return;
            dv.SetTimeRange(0L, (long)(appSet.Length * 1000000.0 / freq));
            dv.MagAutoX();
            dv.DrawWave();

        }

        /// <summary>
        /// Checks the length item whose Tag equals appSet.Length and the clock item matching the
        /// device rate. Items without a Tag, such as the clock submenu, and the text box are
        /// skipped. A length not in the list, such as 26, leaves every length item unchecked and
        /// shows only in the text box.
        /// </summary>
        private void contextMenuStripFreqAndLength_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            int f = 0;
            if (csz != null)
            {
                f = csz.adc_getfreq();
            }

            for (int i = 0; i < contextMenuStripFreqAndLength.Items.Count; i++)
            {
                var c = contextMenuStripFreqAndLength.Items[i] as ToolStripMenuItem;

                if (c == null)
                    continue;
                if( c.Tag==null )
                    continue;

                if (BrameVo.atoi(c.Tag.ToString()) == appSet.Length)
                {
                    c.Checked = true;
                }
                else
                {
                    c.Checked = false;
                }
            }

            toolStripTextBoxCaptureLen.Text = appSet.Length.ToString();

            for (int i = 0; i < SamplingClock.DropDownItems.Count; i++)
            {
                var c = SamplingClock.DropDownItems[i] as ToolStripMenuItem;

                if (c == null)
                    continue;
                if (c.Tag == null)
                    continue;

                // Clock Tags are in kHz, so 125 MHz matches 125000, and the 250, 500 and 1000 MHz
                // entries above 125000 are disabled.
                if (BrameVo.atoi(c.Tag.ToString()) > 125000)
                {
                    c.Enabled = false;
                }

                if (BrameVo.atoi(c.Tag.ToString()) == (f * 1000))
                {
                    c.Checked = true;
                }
                else
                {
                    c.Checked = false;
                }
            }


        }

        /// <summary>
        /// Tags are in kHz: 80000 sets 80 MHz on the device and SamplingFreq to 80,000,000 Hz.
        /// Length is kept, so the captured time span scales inversely with the new rate.
        /// </summary>
        private void SamplingClock_Click(object sender, EventArgs e)
        {
            var f = sender as ToolStripMenuItem;
            if (f == null)
                return;

            int freq = BrameVo.atoi(f.Tag.ToString());

            if (csz != null)
            {
                if (csz.adc_getfreq() != (freq/1000))
                {
                    csz.adc_freq(freq/1000);
                }
            }

            var dv = GetActiveView();
            if (dv == null)
                return;

            dv.SetTimeRange(0L, (long)(appSet.Length * 1000000.0 / (freq/1000)));

            appSet.SamplingFreq = freq * 1000L;

            dv.MagAutoX();
            dv.DrawWave();
        }

        private void ButtonSingle_Paint(object sender, PaintEventArgs e)
        {
        }

        private void ButtonRun_Paint(object sender, PaintEventArgs e)
        {
        }

        private void toolStripExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }
      
        private void MeasmodeOsc_Click(object sender, EventArgs e)
        {
            MeasmodeOscillo();
        }

        private void buttonEqSetting_Click(object sender, EventArgs e)
        {
            ToolStripEqSample.PerformClick();
        }

        private delegate void DelegateUpdateButton();

        private void buttonEqsLongCap_Click(object sender, EventArgs e)
        {
        }

        LongcapProgress fLcp;
        int EqLongcapTotalTimeMs;
        int EqLongcapElapsedMs;
        int EqLongcapTotalMem;
        int EqLongcapCurrentMem;
        bool EqLongcapRun;

        void EqLongCapProgressOtherThread()
        {
            // この表示はスレッドセーフの為別スレッドから呼ばれたらここを呼ぶ
            fLcp.ShowProgress(EqLongcapElapsedMs, EqLongcapTotalTimeMs);
            fLcp.Refresh();
        }

        /// <summary>
        /// Forwards the abort request to eq.
        /// </summary>
        public void EqLongCapAbort()
        {
            eq.LongCapAbort();
        }

        private delegate void DelegateEqLong();

        /// <summary>
        /// Counts elapsed time in 100 ms steps while EqLongcapRun is set, and hands each step to
        /// the progress window through Invoke, since fLcp belongs to the UI thread.
        /// </summary>
        private void ThreadEqLongcap()
        {
            EqLongcapElapsedMs = 0;

            while (EqLongcapRun)
            {
                Thread.Sleep(100);
                EqLongcapElapsedMs += 100;
                Invoke(new DelegateEqLong(EqLongCapProgressOtherThread));
            }
        }

        private void ToolStripWindowAlignHorizontal_Click(object sender, EventArgs e)
        {
            this.LayoutMdi(MdiLayout.TileHorizontal);
        }

        private void ToolStripWindowAlignVertical_Click(object sender, EventArgs e)
        {
            this.LayoutMdi(MdiLayout.TileVertical);
        }

        private void ToolStripWindowArrange_Click(object sender, EventArgs e)
        {
            this.LayoutMdi(MdiLayout.ArrangeIcons);
        }


        #region Callback
        /// <summary>
        /// The three callbacks below are handed to bottomPanel1 in the constructor. Each forwards
        /// to the window active at call time and does nothing when there is none.
        /// </summary>
        void VControl(BrameVoHdr.BrameVo.VCONTROL_TYPE ct, BrameVoHdr.BrameVo.VCONTROL_ACTION ca, int ch, int val)
        {
            var f = GetActiveView();
            if (f == null)
                return;

            f.VControl(ct, ca, ch, val);
        }

        void DrawWave()
        {
            var f = GetActiveView();
            if (f == null)
                return;

            f.DrawWave();
        }

        /// <summary>
        /// Channel enables go to any active DataForm child, not only to MainView windows.
        /// </summary>
        void ChangeChannelEnables(bool[] enables)
        {
            if (ActiveMdiChild == null)
                return;

            var f = ActiveMdiChild as DataForm;
            if (f == null)
                return;

            f.SetChannelEnabled(enables);
        }
        #endregion

        #region UPP
        /// <summary>
        /// Keeps a single processing window: an open one, found by type name, is activated;
        /// otherwise a new owned, non-MDI window is shown.
        /// </summary>
        private void ToolStripMenuItemUPP_Click(object sender, EventArgs e)
        {
            if (Application.OpenForms != null)
            {
                for (int i = 0; i < Application.OpenForms.Count; i++)
                {
                    var q = Application.OpenForms[i];
                    if (q.GetType().Name == "UPPControl")
                    {
                        q.Activate();
                        return;
                    }
                }
            }
            
            UPPControl f = new UPPControl();
            f.Text = "放射線信号処理";
            f.Owner = this;
            f.Show();
        }
        /// <summary>
        /// Persistence is applied only to the currently active view.
        /// </summary>
        private void checkBoxPersistent_CheckedChanged(object sender, EventArgs e)
        {
            var f = GetActiveView();
            if (f != null)
                f.SetPersistence(checkBoxPersistent.Checked);
        }
        #endregion
        #region MCA
        private void buttonMCA_Click(object sender, EventArgs e)
        {
            ToolStripMenuMCA_Click(sender, e);
        }

        /// <summary>
        /// Turns each chmask bit into a channel enable flag (bit 2 set enables index 2) before
        /// showing the window, then switches the side panel to the MCA tab at index 1.
        /// </summary>
        private void ToolStripMenuMCA_Click(object sender, EventArgs e)
        {
            FormMCA.FormMCA f = new FormMCA.FormMCA(UpdateMCAControlPanel);
            f.Text = "MCA";
            f.MdiParent = this;
            bool[] enables = new bool[BrameVo.MAX_CHANNELS];
            uint mask = bottomPanel1.GetChMask();
            for (int i = 0; i < BrameVo.MAX_CHANNELS; i++)
            {
                if ((mask & (1L << i)) != 0)
                    enables[i] = true;
                else
                    enables[i] = false;
            }
            f.SetChannelEnabled(enables);
            f.Show();
            f.ResizeWindow();
            tabControl1.SelectedIndex = 1;
        }


        /// <summary>
        /// Windows built from a view's RawWaves get no control panel callback and are marked
        /// FileMode. This keeps GetActiveMCA, and therefore the timer's live updates, away from
        /// them.
        /// </summary>
        private void MCAInfoGenerated(MCAInfo info)
        {
            FormMCA.FormMCA f = new FormMCA.FormMCA(null);
            f.Text = "MCA from RawWaves";
            f.MdiParent = this;
            f.Show();
            f.FileMode = true; // 呼び出したMCAウィンドウはファイルから作られていないのでファイルモードとする
            bool[] enables = new bool[BrameVo.MAX_CHANNELS];
            uint mask = bottomPanel1.GetChMask();
            for (int i = 0; i < BrameVo.MAX_CHANNELS; i++)
            {
                if ((mask & (1L << i)) != 0)
                    enables[i] = true;
                else
                    enables[i] = false;
            }
            f.SetChannelEnabled(enables);
            f.ResizeWindow();
            f.Draw(info);
        }
        #endregion

        #region dockingfloat
        /// <summary>
        /// Clearing MdiParent turns the active child into a top-level window with a sizable border.
        /// </summary>
        private void toolStripMenuItem26_Click(object sender, EventArgs e)
        {
            var f = ActiveMdiChild;
            if (f == null)
                return;

            f.FormBorderStyle = FormBorderStyle.Sizable;
            f.MdiParent = null;

        }
        #endregion

        /// <summary>
        /// Switching to the MCA tab refreshes the live MCA window at once instead of waiting for
        /// the next timer tick.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabControl1.SelectedIndex == 1)
            {
                var f = GetActiveMCA();
                if (f != null)
                    f.UpdateInfo();
            }
        }

        #region MCA
        /// <summary>
        /// Each status enables only the buttons valid in it: start when erased or stopped, end
        /// while running, clear when completed or stopped.
        /// </summary>
        public void UpdateMCAControlPanel(MCAInfo info)
        {
            if (info.mcaStatus == MCAStatus.ERASED)
            {
                textBoxMCAStatus.BackColor = Color.LightBlue;
                textBoxMCAStatus.Text = "消去済";
                buttonMCAstart.Enabled = true;
                buttonMCAend.Enabled = false;
                buttonMCAclear.Enabled = false;
            }
            else if (info.mcaStatus == MCAStatus.COMPLETED)
            {
                textBoxMCAStatus.BackColor = Color.LightGreen;
                textBoxMCAStatus.Text = "計測完了";
                buttonMCAstart.Enabled = false;
                buttonMCAend.Enabled = false;
                buttonMCAclear.Enabled = true;
            }
            else if (info.mcaStatus == MCAStatus.RUNNING)
            {
                textBoxMCAStatus.BackColor = Color.LightPink;
                textBoxMCAStatus.Text = "計測中";
                buttonMCAstart.Enabled = false;
                buttonMCAend.Enabled = true;
                buttonMCAclear.Enabled = false;
            }
            else if (info.mcaStatus == MCAStatus.STOPPED)
            {
                textBoxMCAStatus.BackColor = Color.DeepPink;
                textBoxMCAStatus.Text = "計測停止";
                buttonMCAstart.Enabled = true;
                buttonMCAend.Enabled = false;
                buttonMCAclear.Enabled = true;
            }
            textBoxMCAstarttime.Text = String.Format("{0:yyyy/M/d H:mm:ss}",BrameVo.FromUnixTime32(info.StartTime));
            textBoxMCAcurrent.Text = String.Format("{0:yyyy/M/d H:mm:ss}", BrameVo.FromUnixTime32(info.CurrentTime));
            // Example: StartTime S, EndTime S + 600 and ElapsedTime 150 give a bar of 0..600 at
            // 150 and the label "150/600". The bar is left unchanged once the elapsed time reaches
            // the total, since a ProgressBar throws when Value exceeds Maximum.
            if(info.elapsed_mode == 0)
            { /* Count Timeの場合は、設定もEND TIME,現在も1970年から起算であるため、
                   その差を表示の為、調整している。 */
                int diff_end_start_time = (int)(info.EndTime - info.StartTime);
                int elapsed_time = (int)info.ElapsedTime;
                textBoxMCAendtime.Text = String.Format("{0:yyyy/M/d H:mm:ss}", BrameVo.FromUnixTime32(info.EndTime));
                progressBarMCA.Minimum = 0;
                if (elapsed_time < diff_end_start_time)
                {
                    progressBarMCA.Maximum = diff_end_start_time;
                    progressBarMCA.Value = elapsed_time;
                }

                label1MCAprogress.Text = string.Format("{0}/{1}",elapsed_time,diff_end_start_time);
            }
            else
            { /* Real Timeの場合は、設定はEND TIME=measureNowなのでenglapse timeにそのままMCAで入っている。
                     この場合は、elapse time/end timeそのままの結果が予測表示になる。 */
                textBoxMCAendtime.Text = String.Format("{0:yyyy/M/d H:mm:ss}", BrameVo.FromUnixTime32(info.EndTime + info.StartTime));
                progressBarMCA.Minimum = 0;
                // Here EndTime is a duration: 600 with StartTime S shows S + 600 as the end time
                // and a bar of 0..600. Value is only set while ElapsedTime stays within that
                // range.
                progressBarMCA.Maximum = (int) info.EndTime;
                if (info.ElapsedTime <= info.EndTime)
                {
                    progressBarMCA.Value = (int) info.ElapsedTime;
                }
                label1MCAprogress.Text = string.Format("{0}/{1}",info.ElapsedTime, info.EndTime);
            }
            // The 64-bit total is rebuilt from two 32-bit halves; high 1 and low 5 give
            // 4,294,967,301.
            ulong count = (((ulong)info.totalcount_h) << 32) + info.totalcount_l;
            textBoxMCAcount.Text = string.Format("{0}", count);
            var diff_time = (int)(info.CurrentTime - MCAprev.CurrentTime);
            // A drop in the count wraps the unsigned difference, and the int cast turns it
            // negative: 1000 followed by 900 gives −100, which the check below shows as "-".
            var diff_count = (int)(count - ((((ulong)MCAprev.totalcount_h) << 32) + MCAprev.totalcount_l));
            if (diff_time == 0 || diff_count < 0)
            { // カウント数が前回より減った時はカウント機能が開始したので、計数率計算もそれに合わせる
                textBoxMCAcps.Text = "-";
            }
            else
            {
                // Integer rate over the interval between two updates; 500 new counts in 2 seconds
                // gives 250.
                textBoxMCAcps.Text = (diff_count / diff_time).ToString();
            }



            MCAprev = info;
        }

        /// <summary>
        /// Converts the goal to seconds by unit index (1 minutes, 2 hours, 3 days). For example, 10
        /// with index 1 sends "mca start 600 elapsed ", then the live MCA window is refreshed.
        /// </summary>
        private void buttonMCAstart_Click(object sender, EventArgs e)
        {
            Int32 time = BrameVo.atoi(textBoxMCAgoaltime.Text);
            if (comboBoxMCAtimeunit.SelectedIndex == 1)
                time *= 60;
            if (comboBoxMCAtimeunit.SelectedIndex == 2)
                time *= (60 * 60);
            if (comboBoxMCAtimeunit.SelectedIndex == 3)
                time *= (60 * 60 * 24);

            BrameVoWrapper.HardwareCommand(string.Format("mca start {0} elapsed ", time), null);
            var f = GetActiveMCA();
            if (f != null)
                f.UpdateInfo();
        }

        private void buttonMCAend_Click(object sender, EventArgs e)
        {
            // Stop and clear are plain text commands, each followed by a refresh of the live MCA
            // window.
            BrameVoWrapper.HardwareCommand("mca stop", null);
            var f = GetActiveMCA();
            if (f != null)
                f.UpdateInfo();
        }

        private void buttonMCAclear_Click(object sender, EventArgs e)
        {
            BrameVoWrapper.HardwareCommand("mca clear", null);
            var f = GetActiveMCA();
            if (f != null)
                f.UpdateInfo();
        }

        #endregion

        private void toolStripMenuItemSetColorPalette_Click(object sender, EventArgs e)
        {
            FormColorPalette f = new FormColorPalette();
            f.ShowDialog();
        }
    }
}
