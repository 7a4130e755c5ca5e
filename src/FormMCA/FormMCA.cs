/*
 * Renders multi-channel MCA histograms (counts per ADC bin for each channel) into a bitmap on the
 * picture box, with axes in mV, ADC bin and keV, and handles zooming, a readout cursor, an ROI
 * band and energy calibration points fitted by least squares. Data comes either from the hardware
 * (UpdateInfo, then MCAReceived, then MCAReceivedCore on the UI thread, then Draw) or from an XML
 * file through LoadFromFile and LoadMCAInfoCore. The last data handed to Draw is kept in prev, and
 * redraws, cursor readouts, saving and exporting all read it. Draw paints the full plot into
 * backBMP and shows a copy with overlays, so mouse moves can redraw just the overlay. A loaded
 * reference spectrum can be shown instead of the current data, or subtracted from it after scaling
 * by elapsed time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using TalmeVo;
using BrameVoHdr;

namespace FormMCA
{
    /// <summary>
    /// MCA波形を表示する
    /// </summary>
    public partial class FormMCA : DataForm
    {
        /// <summary>
        /// Viewの左のマージン
        /// </summary>
        private const int LeftMargin = 60;

        /// <summary>
        /// Viewの上のマージン
        /// </summary>
        private const int TopMargin = 30;

        /// <summary>
        /// Viewの右のマージン
        /// </summary>
        private const int RightMargin = 60;

        /// <summary>
        /// Viewの下のマージン
        /// </summary>
        private const int BottomMargin = 50;
        /// <summary>
        /// List of ADC and keV
        /// </summary>
        class EnergyPoint
        {
            /// <summary>
            /// ADC bin the calibration point sits at. It is the x value in fitlsm, and Draw places
            /// a vertical marker for it whenever it lies inside the current view.
            /// </summary>
            public int adc;
            /// <summary>
            /// Energy assigned to the adc bin. It is the y value of the least-squares fit.
            /// </summary>
            public double keV;
            /// <summary>
            /// Text drawn above the keV value on the marker. SaveMCA writes it as the label
            /// element, writing an empty string when it is null.
            /// </summary>
            public string label;

            /// <summary>
            /// let the values
            /// </summary>
            /// <param name="adc"></param>
            /// <param name="keV"></param>
            /// <param name="label"></param>
            public EnergyPoint(int adc, double keV, string label)
            {
                this.adc = adc;
                this.keV = keV;
                this.label = label;
            }
        };

        /// <summary>
        /// マウスの動作モード
        /// </summary>
        private enum MouseMode
        {
            /// <summary>
            /// Default mode: pressing or dragging the left button moves Cursor1, and DrawCounts
            /// shows the counts and energy at that bin.
            /// </summary>
            INFO,
            CURSOR,
            /// <summary>
            /// Zoom mode: the press sets Cursor1, the drag sets Cursor2, and releasing the button
            /// narrows ViewStart..ViewEnd to the range between them.
            /// </summary>
            MAG,
            /// <summary>
            /// ROI mode: the press sets Cursor1, and each drag step copies Cursor1 and Cursor2 into
            /// ROI1 and ROI2 and redraws.
            /// </summary>
            ROI
        }

        /*
         * primitive data members; storage items.
         */
        private int Cursor1 = -1, Cursor2 = -1;
        /// <summary>
        /// Inclusive bin range that the plot shades with bars. At -1/-1 no bin index of 0 or more
        /// passes the test ROI1 &lt;= i &lt;= ROI2, so nothing is shaded.
        /// </summary>
        private int ROI1 = -1, ROI2 = -1;
        /// <summary>
        /// Starts true to match the menu item, which the designer creates already checked.
        /// contextMenuStrip1_Opening copies it back onto that item each time the menu opens.
        /// </summary>
        private bool LogMode = true;
        /// <summary>
        /// When set, the y axis is counts divided by ElapsedTime. In log mode the plot then uses a
        /// cps decade range instead of a counts decade range.
        /// </summary>
        private bool CPSMode = false;
        /// <summary>
        /// When set, Draw plots Reference in place of the data it was given and labels the header
        /// with ReferenceFileName.
        /// </summary>
        private bool RefMode = false;
        /// <summary>
        /// When set, each bin shows the current count minus the reference count scaled to the
        /// current elapsed time, floored at zero.
        /// </summary>
        private bool DiffMode = false;
        /// <summary>
        /// Set by LoadFromFile. It selects the file background colours and the file-name header in
        /// place of the live status badge.
        /// </summary>
        public bool FileMode = false;
        /// <summary>
        /// Path shown in the file-mode header. SaveMCA replaces it with the path just written.
        /// </summary>
        public string FileName = "";
        public string ReferenceFileName = "";
        /// <summary>
        /// Last data passed to Draw, loaded from file or received from hardware. Every redraw
        /// triggered by menus, mouse and resize passes this back to Draw.
        /// </summary>
        private MCAInfo prev;
        /// <summary>
        /// Starts as an empty instance and is replaced when the user loads a reference file.
        /// </summary>
        private MCAInfo Reference = new MCAInfo();

        /// <summary>
        /// Calibration points. The menu appends to it, a reference load merges into it,
        /// LoadFromFile replaces it, and the delete menu clears it. fitlsm reads it whenever it
        /// holds two or more points.
        /// </summary>
        private List<EnergyPoint> ListEP = new List<EnergyPoint>();

        /// <summary>
        /// First and last bins shown, both inclusive. The constructor sets them to 0..2047, and
        /// zoom, mouse wheel and full view change them.
        /// </summary>
        private int ViewStart;
        private int ViewEnd;

        private MouseMode mouseMode = MouseMode.INFO;

        /// <summary>
        /// Finished plot without cursor overlays. MouseMove copies it and draws the overlay on the
        /// copy, so dragging avoids a full Draw.
        /// </summary>
        private Bitmap backBMP;

        /// <summary>
        /// Shown under the header line in every display mode, and written out by save and export.
        /// </summary>
        public string Comment;

        /// <summary>
        /// Number of decades on the log-count axis from the last Draw. DrawCounts uses it to place
        /// its horizontal value lines at matching heights.
        /// </summary>
        private int MaxDigitY;

        /// <summary>
        /// Optional callback that hands freshly received data to the owning main form. It may be
        /// null.
        /// </summary>
        private DelegateMainFormSetMCAInfo mainFormSetMCAInfo;

        /// <summary>
        /// Calibration line, keV = adc * Slope + YIntercept. Both stay 0 until fitlsm or
        /// SetLinearInterpolation runs, so every keV label then reads 0.
        /// </summary>
        private double Slope;
        private double YIntercept;

        /// <summary>
        /// Cached delegate that MCAReceived passes to Invoke so that MCAReceivedCore runs on the UI
        /// thread.
        /// </summary>
        private CallbackMCAReceived callbackMCAReceived;

        /// <summary>
        /// Per-channel visibility. Entries start false, so no channel is plotted until
        /// SetChannelEnabled or LoadFromFile sets some of them.
        /// </summary>
        private bool[] ChannelEnabled = new bool[BrameVo.MAX_CHANNELS];


        // Constructor
        /// <summary>
        /// constructor
        /// </summary>
        public FormMCA( DelegateMainFormSetMCAInfo mainFormSetMCAInfo )
        {
            // InitializeComponent must run before the handlers below because they hook events on
            // pictureBox1, which it creates.
            this.mainFormSetMCAInfo = mainFormSetMCAInfo;
            InitializeComponent();

            callbackMCAReceived = new CallbackMCAReceived(MCAReceivedCore);

            // set up to receive wheel events: Windows hands the plot's wheel on to the form, and Mono
            // to the focused control, so the form takes the focus when the pointer enters the plot

            this.MouseWheel += new MouseEventHandler(onMouseWheel);
            pictureBox1.MouseEnter += (s, e) => Focus();
            // Lets FormMCA_KeyDown see Escape even while the picture box has focus.
            KeyPreview = true;
            // Initial view covers 2048 bins, the same default resolution that LoadMCAInfoCore
            // assumes. Full view later uses prev.resolution instead.
            ViewStart = 0;
            ViewEnd = 2048 - 1;
        }

        /// <summary>
        /// チャンネルの選択設定
        /// </summary>
        /// <param name="enabled"></param>
        public override void SetChannelEnabled(bool[] enabled)
        {
            // Copies only the overlapping length. For example, a 4-element array changes channels
            // 0-3 and leaves the rest as they were, and entries beyond MAX_CHANNELS are ignored.
            for (int i = 0; i < Math.Min(enabled.Length, ChannelEnabled.Length); i++)
            {
                ChannelEnabled[i] = enabled[i];
            }
            Draw(prev);
        }
        /// <summary>
        /// チャンネルの選択情報
        /// </summary>
        /// <returns></returns>
        public bool[] GetChannelEnabled()
        {
            // Returns a fresh copy, so callers cannot change the form's visibility flags through
            // the result.
            bool[] enabled = new bool[ChannelEnabled.Length];
            for (int i = 0; i < ChannelEnabled.Length; i++)
            {
                enabled[i] = ChannelEnabled[i];
            }
            return enabled;
        }
        /// <summary>
        /// 外側のドローが呼ばれたとき再描画(オーバーライド)
        /// </summary>
        public override void Draw()
        {
            // Redraws from the stored data, for callers outside the form.
            Draw(prev);
        }
        /// <summary>
        /// hnage and view かな
        /// </summary>
        /// <param name="info"></param>
        public void Draw(MCAInfo info)
        {
            // 現在のパレットを取る
            BrameVo.ColorPalette cp = BrameVo.CurrentPalette;

            // 今受取ったステータスを覚えておく
            this.prev = info;

            //draw test  -- copy from prev info
            MCAInfo drawInfo = info;
            // Only the data that is drawn switches to Reference. prev still holds the live data,
            // so turning RefMode off restores it, and DiffMode scales by info.ElapsedTime.
            if (this.RefMode)
            {
                drawInfo = this.Reference;
            }

            // ビットマップをもらう
            Bitmap bmp = (Bitmap)pictureBox1.Image;

            // ビットマップがなければ新規にビットマップを作る
            if (bmp == null)
            {
                // A new bitmap is made only when the picture box has none, which happens on the
                // first draw or after ResizeWindow discards the image. Otherwise the shown image
                // is reused and painted over completely.
                bmp = new Bitmap(
                    pictureBox1.Width, pictureBox1.Height,
                    System.Drawing.Imaging.PixelFormat.Format32bppRgb);
            }

            // ビットマップの幅と高さ
            int w = bmp.Width - LeftMargin - RightMargin;
            // The plot area is the bitmap minus the four margins. Every x and y mapping below is
            // relative to this rectangle.
            int h = bmp.Height - TopMargin - BottomMargin;

            // ビットマップを描画操作可能にする。
            Graphics g = System.Drawing.Graphics.FromImage(bmp);
            // 背景を指定色にする
            Rectangle rectInner = new Rectangle(LeftMargin, TopMargin, w, h);

            // This brush, this font and the grid pen are disposed at the end of Draw.
            Brush brush = new SolidBrush(cp.ForeGround);
            Font font = new Font("Couriel", 10);
            // File and reference views get their own background colours so they can be told apart
            // from the live monitor.
            if (FileMode || RefMode)
            {
                // 外側背景塗りつぶし
                g.FillRectangle(
                    new SolidBrush(cp.FileBackGround),
                    new Rectangle(0, 0, bmp.Width, bmp.Height));
                // 内側背景塗りつぶし
                g.FillRectangle(
                    new SolidBrush(cp.FileInnerBackGround),
                    rectInner);
            }
            else
            {
                // 外側背景塗りつぶし
                g.FillRectangle(
                    new SolidBrush(cp.BackGround),
                    new Rectangle(0, 0, bmp.Width, bmp.Height));
                // 内側背景塗りつぶし
                g.FillRectangle(
                    new SolidBrush(cp.InnerBackGround),
                    rectInner);
            }

            //calc voltage range
            double startvolt = BrameVo.Map(ViewStart, 0, drawInfo.resolution, 0, 0.5);
            // Bins map onto 0-0.5 V across the full resolution. The x-axis voltage labels
            // interpolate between the voltages of ViewStart and ViewEnd.
            double endvolt = BrameVo.Map(ViewEnd, 0, drawInfo.resolution, 0, 0.5);

            // グリッドを書く
            int ytextHeight = 0;
            // Pen for the vertical grid lines and their labels.
            System.Drawing.Pen pen = new Pen(cp.Axis);
            //toriaezu 10 bunkatsu
            for (int i = 0; i <= 10; i++)
            {
                // Eleven lines, i = 0..10, so both edges of the plot get a line and a label.
                g.DrawLine(
                    pen,
                    new Point(LeftMargin + w * i / 10, TopMargin),
                    new Point(LeftMargin + w * i / 10, bmp.Height - BottomMargin));
                //draw voltage(X axis)
                double volt = BrameVo.Map(i, 0, 10, startvolt, endvolt);
                // The voltage is in volts, so multiplying by 1000 gives mV, drawn with no
                // decimals.
                string s = string.Format("{0:F0}", volt * 1000);
                SizeF sf = g.MeasureString(s, font);
                g.DrawString(s, font, brush,
                    new Point(LeftMargin + w * i / 10 - (int)sf.Width / 2, bmp.Height - BottomMargin));
                // The label height minus 4 becomes the row pitch used to stack the mV, ADC and keV
                // rows under the axis.
                ytextHeight = (int)sf.Height - 4;
                //draw ADC value(X Axis)
                int AdcValue = (int)BrameVo.Map(i, 0, 10, ViewStart, ViewEnd);
                // The ADC value at each grid line is truncated to an integer before it is printed
                // and converted to keV.
                s = string.Format("{0}", AdcValue);
                sf = g.MeasureString(s, font);
                g.DrawString(s, font, Brushes.Gray,
                    new Point(
                        LeftMargin + w * i / 10 - (int)sf.Width / 2,
                        bmp.Height - BottomMargin + ytextHeight));
                //calculate keV for each voltage point
                //keV = linearInterpolation
                //result
                double keV = AdcValue * this.Slope + this.YIntercept;

                // keV comes from the calibration line. With Slope and YIntercept still 0, every
                // label prints 0.
                s = string.Format("{0:F0}", keV);
                sf = g.MeasureString(s, font);
                g.DrawString(s, font, new SolidBrush(cp.InfoPanel),
                    new Point(
                        LeftMargin + w * i / 10 - (int)sf.Width / 2,
                        bmp.Height - BottomMargin + ytextHeight * 2)
                );

            }
            // Unit captions for the three label rows sit in the right margin, level with their
            // rows.
            g.DrawString("[mV]", font, brush,
                new Point(bmp.Width - LeftMargin + 20, bmp.Height - BottomMargin)
            );
            g.DrawString("[ADC]", font, new SolidBrush(cp.Axis),
                new Point(bmp.Width - LeftMargin + 20, bmp.Height - BottomMargin + ytextHeight)
            );
            g.DrawString("[keV]", font, new SolidBrush(cp.InfoPanel),
                new Point(bmp.Width - LeftMargin + 20, bmp.Height - BottomMargin + ytextHeight * 2)
            );

            // 最大カウント値を計算
            uint maxcounts = 0;
            // maxcounts is the largest value over enabled channels and visible bins only. It sets
            // the y scale, so zooming in rescales the y axis to what is visible.
            if (DiffMode)
            {
                //draw mode Ref Diff
                for (int ch = 0; ch < drawInfo.maxch; ch++) //ch loop 0 to maxch
                {
                    // Hidden channels do not affect the y scale.
                    if (ChannelEnabled[ch] == false) continue;
                    for (int i = ViewStart; i <= ViewEnd; i++)
                    {
                        // Data is channel-major: bin i of channel ch sits at index ch * resolution
                        // + i.
                        uint v = drawInfo.data[ch * drawInfo.resolution + i];
                        // Reference counts are scaled by current elapsed time over reference
                        // elapsed time. For example, 300 counts in 600 s against a 120 s run gives
                        // 60, and the cast truncates.
                        uint r = (uint)((double)Reference.data[ch * Reference.resolution + i] / (double)Reference.ElapsedTime * info.ElapsedTime);
                        uint d = 0;
                        // Floors the difference at zero, because subtracting a larger uint would
                        // wrap around to a huge value.
                        if (v > r) d = v - r;
                        if (d > maxcounts) maxcounts = d;
                    }
                }

            }
            else
            {
                //draw normal mode
                for (int ch = 0; ch < drawInfo.maxch; ch++)
                {
                    if (ChannelEnabled[ch] == false) continue;
                    for (int i = ViewStart; i <= ViewEnd; i++)
                    {
                        // Plain maximum of raw counts when no reference is subtracted.
                        if (drawInfo.data[ch * drawInfo.resolution + i] > maxcounts)
                            maxcounts = drawInfo.data[ch * drawInfo.resolution + i];
                    }
                }
            }

            // 対数縦軸で表示する場合
            // 10^digit で 1~9.99999... をカバー
            long maxcounts2 = 100;
            int digit = 2;
            // Finds the smallest power of ten above maxcounts, never less than 100. For example,
            // maxcounts 4500 steps 100, 1000, 10000 and ends with digit 4, while maxcounts 50
            // stays at 100 with digit 2.
            while (maxcounts2 <= maxcounts)
            {
                maxcounts2 *= 10;
                digit++;
            }
            // 経過時間は0になることはないですよね・・。
            if (drawInfo.ElapsedTime == 0) drawInfo.ElapsedTime = 1;

            // CPS
            int mincps = (int)Math.Floor(Math.Log10((double)1 / drawInfo.ElapsedTime));
            // Decade bounds for the cps axis. With ElapsedTime 100, mincps = floor(log10 0.01) =
            // -2, and maxcounts 4500 gives ceil(log10 45) = 2, so the axis spans 10^-2 to 10^2
            // cps.
            int maxcps = (int)Math.Ceiling(Math.Log10((double)maxcounts / drawInfo.ElapsedTime));

            // グリッドを書く(yは対数尺)
            if (!CPSMode)
            {
                // Log counts axis: one major line per decade from 10^0 to 10^digit.
                if (LogMode)
                {
                    // Dotted pen for the minor lines inside each decade.
                    Pen pen2 = new Pen(cp.Axis);
                    pen2.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;

                    long maxcnt = 1;
                    for (int i = 0; i <= digit; i++, maxcnt *= 10)
                    {
                        string s = maxcnt.ToString();
                        // From 10^6 upward the labels switch to 10^i form to keep them narrow.
                        if (maxcnt >= 1000000) s = string.Format("10^{0}", i);

                        // Decade i is placed at position i out of digit between the bottom and top
                        // of the plot. The plot loop maps log10(counts) the same way, so points
                        // line up with this grid.
                        int y = (int)BrameVo.Map(i, 0, digit, bmp.Height - BottomMargin, TopMargin);

                        g.DrawLine(
                            new Pen(cp.SubAxis),
                            new Point(LeftMargin, y),
                            new Point(pictureBox1.Width - LeftMargin, y));
                        SizeF sf = g.MeasureString(s, font);
                        g.DrawString(s, font, brush, LeftMargin - (int)sf.Width - 2, y - (int)(sf.Height / 2));

                        // Minor lines sit at 1..9 times each decade value. j = 1 repeats the major
                        // line in dotted style.
                        for (int j = 1; j < 10; j++)
                        {
                            double x = Math.Log10(maxcnt * j);
                            int y2 = (int)BrameVo.Map(x, 0, digit, bmp.Height - BottomMargin, TopMargin);
                            g.DrawLine(
                                pen2,
                                new Point(LeftMargin, y2),
                                new Point(pictureBox1.Width - LeftMargin, y2));
                        }
                    }
                }
                else
                {
                    // 最大値が切りのいい数字になるように調整
                    double n = (double)maxcounts * 10 / maxcounts2;
                    // Rounds the axis top up to a multiple of a tenth of maxcounts2. For example,
                    // maxcounts 4500 with maxcounts2 10000 gives n = 4.5, rounded up to 5, so the
                    // top becomes 5000 and the labels step by 500.
                    n = Math.Ceiling(n);
                    maxcounts2 = (int)(n * maxcounts2 / 10);	// 目盛ずれを解消

                    for (int i = 0; i <= 10; i++)
                    {
                        int y = (int)BrameVo.Map(i, 0, 10, bmp.Height - BottomMargin, TopMargin);
                        g.DrawLine(
                            new Pen(cp.SubAxis),
                            new Point(LeftMargin, y),
                            new Point(pictureBox1.Width - LeftMargin, y));
                        // Labels use integer division, so they are whole counts.
                        string s = string.Format("{0}", maxcounts2 * i / 10);
                        SizeF sf = g.MeasureString(s, font);
                        g.DrawString(s, font, brush, LeftMargin - (int)sf.Width - 2, y - (int)(sf.Height / 2));
                    }
                }
                // Unit caption for the counts axis, drawn at the left edge.
                g.DrawString("[counts]", font, brush, 0, 42f);
            }
            else
            {
                // cps測定時
                if (LogMode)
                {
                    // Log cps axis: one major line per decade from mincps to maxcps.
                    Pen pen2 = new Pen(cp.Axis);
                    pen2.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;

                    // Starts at the lowest decade, for example 0.01 when mincps is -2, and
                    // multiplies by ten each step. The labels print these double values as they
                    // are.
                    double maxcnt = Math.Pow(10, mincps);
                    for (int i = mincps; i <= maxcps; i++, maxcnt *= 10)
                    {
                        // Uses the same mincps..maxcps mapping as the cps points in the plot loop.
                        int y = (int)BrameVo.Map(i, mincps, maxcps, bmp.Height - BottomMargin, TopMargin);

                        g.DrawLine(
                            new Pen(cp.SubAxis),
                            new Point(LeftMargin, y),
                            new Point(pictureBox1.Width - LeftMargin, y));
                        SizeF sf = g.MeasureString(maxcnt.ToString(), font);
                        g.DrawString(maxcnt.ToString(), font, brush,
                            LeftMargin - (int)sf.Width - 2, y - (int)(sf.Height / 2));

                        for (int j = 1; j < 10; j++)
                        {
                            double x = Math.Log10(maxcnt * j);
                            int y2 = (int)BrameVo.Map(x, mincps, maxcps, bmp.Height - BottomMargin, TopMargin);
                            g.DrawLine(
                                pen2,
                                new Point(LeftMargin, y2),
                                new Point(pictureBox1.Width - LeftMargin, y2));
                        }
                    }
                }
                else
                {
                    // 最大値が切りのいい数字になるように調整
                    double n = (double)maxcounts * 10 / maxcounts2;
                    // Linear cps axis: this grid is built from raw counts, and the plot loop's
                    // linear branch also places points against maxcounts2 in counts, so only the
                    // unit caption changes.
                    n = Math.Ceiling(n);
                    maxcounts2 = (int)(n * maxcounts2 / 10);	// 目盛ずれを解消

                    for (int i = 0; i <= 10; i++)
                    {
                        int y = (int)BrameVo.Map(i, 0, 10, bmp.Height - BottomMargin, TopMargin);
                        g.DrawLine(
                            new Pen(cp.SubAxis),
                            new Point(LeftMargin, y),
                            new Point(pictureBox1.Width - LeftMargin, y));
                        string s = string.Format("{0}", maxcounts2 * i / 10);
                        SizeF sf = g.MeasureString(s, font);
                        g.DrawString(s, font, brush, LeftMargin - (int)sf.Width - 2, y - (int)(sf.Height / 2));
                    }
                }
                // Unit caption for the cps axis.
                g.DrawString("[cps]", font, brush, 0, 42f);
            }

            // Stores the counts-decade count even in cps mode. DrawCounts always places its lines
            // on the log-count scale.
            MaxDigitY = digit;

            /*
             * contents of lablels
             */
            if (RefMode) //do not care CPSMode
            {
                DateTime from =
                    DateTimeOffset.FromUnixTimeSeconds(drawInfo.StartTime).LocalDateTime;
                DateTime to =
                    DateTimeOffset.FromUnixTimeSeconds(drawInfo.StartTime).LocalDateTime;

                // Bold badge reading 参照ファイル, in inverted colours at the top-left corner. The
                // header text starts 20 px to its right.
                Font font2 = new Font("Couriel", 10f, FontStyle.Bold);
                SizeF sf2 = g.MeasureString("参照ファイル", font2);
                g.FillRectangle(new SolidBrush(cp.ForeGround), new Rectangle(0, 0, (int)sf2.Width, (int)sf2.Height));
                g.DrawString("参照ファイル",
                    font2, new SolidBrush(cp.BackGround), 0, 0);

                string label = String.Format(" {0:yyyy/M/d H:mm:ss} - End:{1:yyyy/M/d H:mm:ss}", from, to);
                // Rebuilds the 64-bit total from two 32-bit halves. For example, high 1 and low 5
                // gives 4294967301.
                ulong totalcount = ((ulong)drawInfo.totalcount_h << 32 | drawInfo.totalcount_l);

                // When elapsed_mode is nonzero, EndTime is printed as the second time figure as it
                // stands; otherwise the figure is EndTime - StartTime. The live branch below
                // follows the same rule.
                if (drawInfo.elapsed_mode != 0)
                {
                    label = String.Format("{0}    開始時刻:{1:yyyy/M/d H:mm:ss}    経過時間:{2}/{3}[秒]     総カウント数:{4}",
                        this.ReferenceFileName,
                        from,
                        drawInfo.ElapsedTime, drawInfo.EndTime, totalcount);
                }
                else
                {
                    label = String.Format("{0}    開始時刻:{1:yyyy/M/d H:mm:ss}    経過時間:{2}/{3}[秒]    総カウント数:{4}",
                    this.ReferenceFileName,
                    from,
                    drawInfo.ElapsedTime, drawInfo.EndTime - drawInfo.StartTime, totalcount);
                }
                g.DrawString(label, font, brush, (int)(sf2.Width + 20), 0);

                g.DrawString(label, font, brush, (int)(sf2.Width + 20), 0);
                // The comment text goes on a second line, just under the header.
                g.DrawString(this.Comment, font,
                    new SolidBrush(cp.SuccessRun), (int)(sf2.Width + 20), sf2.Height - 4);
            }
            else if (FileMode == false)
            {
                //Monitor表示
                Font font2 = new Font("Couriel", 10f, FontStyle.Bold);
                // Live monitor: the badge text and colour follow the device status, and unknown
                // values fall to the default case.
                Brush b;
                string buf;
                switch (drawInfo.mcaStatus)
                {
                    case MCAStatus.ERASED:
                        b = new SolidBrush(cp.ChannelColor[5]);
                        buf = "MCA 消去済";
                        break;
                    case MCAStatus.COMPLETED:
                        b = new SolidBrush(cp.SuccessRun);
                        buf = "MCA 計測完了";
                        break;
                    case MCAStatus.RUNNING:
                        b = new SolidBrush(cp.ErrorStop);
                        buf = "MCA 計測中";
                        break;
                    case MCAStatus.STOPPED:
                        b = new SolidBrush(cp.Warning);
                        buf = "MCA 停止中";
                        break;
                    default:
                        b = new SolidBrush(cp.ForeGround);
                        buf = "MCA ???";
                        break;
                }
                // テキストのサイズ
                SizeF sf = g.MeasureString(buf, font2);
                // On even seconds the badge is filled with the status colour; on odd seconds the
                // colours are swapped. Repeated redraws therefore make it blink.
                if ((System.DateTime.Now.Second & 0x01) == 0)
                {
                    g.FillRectangle(b, new Rectangle(0, 0, (int)sf.Width, (int)sf.Height));
                    g.DrawString(buf, font2, new SolidBrush(cp.BackGround), 0, 0);
                }
                else
                {
                    g.FillRectangle(new SolidBrush(cp.ForeGround),
                        new Rectangle(0, 0, (int)sf.Width, (int)sf.Height));
                    g.DrawString(buf, font2, b, 0, 0);
                }
                // StartTime and EndTime are Unix seconds, converted to local time.
                DateTime from =
                    DateTimeOffset.FromUnixTimeSeconds(drawInfo.StartTime).LocalDateTime;
                DateTime to =
                    DateTimeOffset.FromUnixTimeSeconds(drawInfo.EndTime).LocalDateTime;
                ulong totalcount = ((ulong)drawInfo.totalcount_h << 32 | drawInfo.totalcount_l);

                // With a positive elapsed_mode, the header shows EndTime as a target duration in
                // seconds rather than as an end time.
                if (drawInfo.elapsed_mode > 0)
                {
                    buf = String.Format("開始時刻:{0:yyyy/M/d H:mm:ss}    目標時間:{1}秒    経過時間:{2}/{3}[秒]     総カウント数:{4}",
                        from,
                        drawInfo.EndTime,
                        drawInfo.ElapsedTime, drawInfo.EndTime, totalcount);
                }
                else
                {
                    buf = String.Format("開始時刻:{0:yyyy/M/d H:mm:ss}    終了時刻:{1:yyyy/M/d H:mm:ss}    経過時間:{2}/{3}[秒]    総カウント数:{4}",
                        from, to, drawInfo.ElapsedTime, drawInfo.EndTime - drawInfo.StartTime, totalcount);
                }
                // The header text starts 20 px right of the badge, and the comment sits one line
                // below it.
                g.DrawString(buf, font, brush, (int)(sf.Width + 20), 0);
                g.DrawString(this.Comment, font,
                    new SolidBrush(cp.SuccessRun), (int)(sf.Width + 20), sf.Height - 4);

            }
            else
            {
                //FILE表示
                DateTime from =
                    DateTimeOffset.FromUnixTimeSeconds(drawInfo.StartTime).LocalDateTime;
                DateTime to =
                    DateTimeOffset.FromUnixTimeSeconds(drawInfo.StartTime).LocalDateTime;

                Font font2 = new Font("Couriel", 10f, FontStyle.Bold);
                // File view: the badge reads ファイルモード, and the header uses FileName.
                SizeF sf2 = g.MeasureString("ファイルモード", font2);
                g.FillRectangle(new SolidBrush(cp.ForeGround), new Rectangle(0, 0, (int)sf2.Width, (int)sf2.Height));
                g.DrawString("ファイルモード",
                    font2, new SolidBrush(cp.BackGround), 0, 0);

                string label = String.Format(" {0:yyyy/M/d H:mm:ss} - End:{1:yyyy/M/d H:mm:ss}", from, to);
                ulong totalcount = ((ulong)drawInfo.totalcount_h << 32 | drawInfo.totalcount_l);

                if (drawInfo.elapsed_mode != 0)
                {
                    label = String.Format("{0}    開始時刻:{1:yyyy/M/d H:mm:ss}    経過時間:{2}/{3}[秒]     総カウント数:{4}",
                        FileName,
                        from,
                        drawInfo.ElapsedTime, drawInfo.EndTime, totalcount);
                }
                else
                {
                    label = String.Format("{0}    開始時刻:{1:yyyy/M/d H:mm:ss}    経過時間:{2}/{3}[秒]    総カウント数:{4}",
                    FileName,
                    from,
                    drawInfo.ElapsedTime, drawInfo.EndTime - drawInfo.StartTime, totalcount);
                }
                g.DrawString(label, font, brush, (int)(sf2.Width + 20), 0);

                g.DrawString(label, font, brush, (int)(sf2.Width + 20), 0);
                // The comment is drawn under the file header, in the same place as in the other
                // modes.
                g.DrawString(this.Comment, font,
                    new SolidBrush(cp.SuccessRun), (int)(sf2.Width + 20), sf2.Height - 4);
            }

            // 枠
            g.DrawRectangle(new System.Drawing.Pen(cp.Frame), rectInner);

            // データをプロットする
            for (int ch = 0; ch < drawInfo.maxch; ch++)
            {
                // Channels are plotted in index order, so higher channels overdraw lower ones.
                if (ChannelEnabled[ch] == false) continue;
                // Channels beyond the palette's colour count are not drawn.
                if (ch >= cp.ChannelColor.Length) break;

                // データを折れ線で表示する
                Pen pen2 = new Pen(cp.ChannelColor[ch], 1.0f);
                // lx and ly hold the previous point, so each bin is drawn as a segment from its
                // predecessor.
                int lx = 0, ly = bmp.Height - BottomMargin;
                for (long i = ViewStart; i < ViewEnd; i++)
                {
                    // 今のXY
                    uint cnts = drawInfo.data[ch * drawInfo.resolution + i];
                    // x is measured from the left edge of the plot area. LeftMargin is added when
                    // drawing.
                    int x = (int)BrameVo.Map(i, ViewStart, ViewEnd, 0, w);
                    // 参照波形を引く
                    if (DiffMode)
                    {
                        // Same elapsed-time scaling and zero floor as in the maxcounts pass, so
                        // the subtracted curve fits the scale computed there.
                        uint rs = (uint)((double)Reference.data[ch * Reference.resolution + i] / (double)Reference.ElapsedTime * info.ElapsedTime);
                        if (cnts > rs) cnts -= rs;
                        else cnts = 0;
                    }

                    // Y軸が対数表示かどうか
                    int y;
                    if (LogMode)
                    {
                        // Zero counts have no logarithm, so they are pinned to the bottom edge.
                        if (cnts == 0)
                        {
                            y = bmp.Height - BottomMargin;
                        }
                        else
                        {
                            if (CPSMode)
                            {
                                // CPS表示
                                double cps = Math.Log10((double)cnts / (double)drawInfo.ElapsedTime);
                                // A cps value is placed on the mincps..maxcps scale. For example,
                                // 50 counts in 100 s gives log10 0.5, about -0.30.
                                y = (int)BrameVo.Map(cps, mincps, maxcps, bmp.Height - BottomMargin, TopMargin);

                            }
                            else
                            {
                                // For example, 1000 counts gives z = 3 and lands exactly on the
                                // 10^3 grid line.
                                double z = Math.Log10(cnts);
                                y = (int)BrameVo.Map(z, 0, digit, bmp.Height - BottomMargin, TopMargin);
                            }
                        }
                    }
                    else
                    {
                        // Linear mode scales raw counts from 0 up to the rounded maxcounts2.
                        y = (int)BrameVo.Map(cnts, 0, maxcounts2, bmp.Height - BottomMargin, TopMargin);
                    }

                    // The first bin starts the line at itself, so no segment is drawn from the
                    // left edge.
                    if (i == ViewStart)
                    {
                        lx = x;
                        ly = y;
                    }
                    // プロット
                    // ROIの部分は四角
                    if (i >= ROI1 && i <= ROI2)
                    {
                        // Bins inside the ROI get the normal segment plus a half-transparent bar
                        // down to the baseline.
                        g.DrawLine(pen2,
                            new Point(lx + LeftMargin, ly),
                            new Point(x + LeftMargin, y));

                        // When bins are one pixel apart or closer the bar is 1 px wide; otherwise
                        // it is as wide as the step and centred on the bin.
                        if (x - lx <= 1)
                        {
                            // An alpha of 128 lets the grid and the other channels show through
                            // the bar.
                            Brush b = new SolidBrush(Color.FromArgb(128, cp.ChannelColor[ch]));
                            g.FillRectangle(b, x + LeftMargin, y, 1, bmp.Height - BottomMargin - y);
                        }
                        else
                        {
                            Brush b = new SolidBrush(Color.FromArgb(128, cp.ChannelColor[ch]));
                            int dx = x - lx;
                            g.FillRectangle(b, x - dx / 2 + LeftMargin, y, dx, bmp.Height - BottomMargin - y);
                        }
                    }
                    else
                    {
                        // ROI以外はライン
                        g.DrawLine(pen2,
                            new Point(lx + LeftMargin, ly),
                            new Point(x + LeftMargin, y));
                    }
                    // Carries this point forward as the start of the next segment.
                    lx = x;
                    ly = y;
                }
            }


            for (int k = 0; k < ListEP.Count; k++)
            {
                // Each calibration point's bin is mapped into the current view.
                int x = (int)BrameVo.Map(ListEP[k].adc, ViewStart, ViewEnd, 0, w);
                Pen pen2 = new Pen(Color.FromArgb(128, 0, 255, 255));
                pen2.Width = 2.0f;
                pen2.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot;
                // Points outside the current view are skipped entirely.
                if (x >= 0 && x < w)
                {
                    // Two-line caption: the label, then the energy in keV.
                    string s = string.Format("{0}\n{1}keV", ListEP[k].label, ListEP[k].keV);
                    g.DrawString(s, System.Drawing.SystemFonts.DefaultFont, Brushes.LightGray,
                        new Point(x + LeftMargin, TopMargin + 5));

                    if (drawInfo.data == null) continue;
                    uint cnts = drawInfo.data[k];
                    double z = Math.Log10(cnts);
                    double y = (int)BrameVo.Map(z, 0, digit, bmp.Height - BottomMargin, TopMargin);
                    if (cnts == 0) y = bmp.Height - BottomMargin;
                    // Dash-dot vertical line across the full plot height at the point's bin.
                    g.DrawLine(pen2,
                        new Point(x + LeftMargin, TopMargin),
                        new Point(x + LeftMargin, bmp.Height - BottomMargin)
                    );
                }
            }

            // linear interpolation result
            if (ListEP.Count >= 2)
            {
                // Prints the fitted line once at least two points exist, in the bottom-right
                // corner.
                string s = string.Format("kev = {0:F2} * adc + {1:F2}", this.Slope, this.YIntercept);
                SizeF sf = g.MeasureString(s, System.Drawing.SystemFonts.DefaultFont);
                g.DrawString(s, SystemFonts.DefaultFont, new SolidBrush(cp.InfoPanel),
                    bmp.Width - LeftMargin - (int)sf.Width, bmp.Height - BottomMargin);
            }
            // Disposes the objects created at the top of Draw. The Graphics must be released
            // before the bitmap is handed on.
            g.Dispose();
            font.Dispose();
            brush.Dispose();
            pen.Dispose();
            // 入れ物にコピー
            this.backBMP = bmp;
            // Overlays go on a copy so that backBMP stays clean. The copy becomes the shown image,
            // which the next Draw reuses as its canvas.
            Bitmap bmp2 = new Bitmap(this.backBMP);
            // カーソルを描く
            if (mouseMode == MouseMode.INFO)
            {
                // Only INFO and MAG modes get an overlay; ROI mode shows its shading from the main
                // plot.
                DrawCounts(bmp2);
            }
            if (mouseMode == MouseMode.MAG)
            {
                DrawCursors(bmp2);
            }

            // ビットマップをPictureBoxにセットする
            pictureBox1.Image = bmp2;
        }

        /// <summary>
        /// カウント数、keVを描く
        /// </summary>
        /// <param name="bmp"></param>
        private void DrawCounts(Bitmap bmp)
        {
            // Overlay for INFO mode: a dashed line at Cursor1, a box with mV, bin and keV, and one
            // value line and label per enabled channel.
            BrameVo.ColorPalette cp = BrameVo.CurrentPalette;
            if (bmp == null) return;
            // Nothing is drawn until a bin has been chosen, because Cursor1 starts at -1 and is
            // reset to -1.
            if (Cursor1 < 0) return;
            Graphics g = Graphics.FromImage(bmp);

            //draw for beta
            int w = bmp.Width - LeftMargin - RightMargin;
            // カーソルXY
            int x1 = (int)BrameVo.Map(Cursor1, ViewStart, ViewEnd, 0, w);
            // Same voltage span as the axis labels, interpolated at the cursor's pixel column.
            double v1 = BrameVo.Map(ViewStart, 0, this.prev.resolution, 0, 0.5);
            double v2 = BrameVo.Map(ViewEnd, 0, this.prev.resolution, 0, 0.5);
            double v = BrameVo.Map(x1, 0, w, v1, v2);

            Pen p = new Pen(cp.Axis);
            p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            g.DrawLine(p, x1 + LeftMargin, TopMargin, x1 + LeftMargin, bmp.Height - BottomMargin);	// カーソル

            // 表示文字
            string s = string.Format("{0:F0}mV", v * 1000);
            // Small voltages get more decimals. For example, 0.0053 V prints as 5.30mV and 0.05 V
            // as 50.0mV.
            if (v < 0.1) s = string.Format("{0:F1}mV", v * 1000);
            if (v < 0.01) s = string.Format("{0:F2}mV", v * 1000);
            SizeF szf1 = g.MeasureString(s, SystemFonts.DefaultFont);
            SizeF szf2 = g.MeasureString(string.Format("{0}", Cursor1), SystemFonts.DefaultFont);
            // The box is as wide as the wider of the voltage and bin texts.
            int labelWidth = (int)Math.Max(szf1.Width, szf2.Width);

            // The box is three text rows tall, matching the mV, bin and keV rows below the axis.
            g.FillRectangle(Brushes.Black, new Rectangle(x1 - labelWidth / 2 + LeftMargin - 4, bmp.Height - BottomMargin - 4,
                labelWidth + 8, (int)szf1.Height * 3 + 8));
            g.DrawString(s, System.Drawing.SystemFonts.DefaultFont, Brushes.White,
                new Point(x1 - labelWidth / 2 + LeftMargin, bmp.Height - BottomMargin));	// 電圧
            g.DrawString(string.Format("{0}", Cursor1), System.Drawing.SystemFonts.DefaultFont, Brushes.Gray,
                new Point(x1 - labelWidth / 2 + LeftMargin, bmp.Height - BottomMargin + (int)szf1.Height));	// ADCカウント

            // display value calculated from linear interpolation
            double keV = Cursor1 * this.Slope + this.YIntercept;
            // Energy at the cursor from the calibration line, with no decimals.
            g.DrawString(string.Format("{0:F0}keV", keV), System.Drawing.SystemFonts.DefaultFont, new SolidBrush(cp.InfoPanel),
                new Point(x1 - labelWidth / 2 + LeftMargin, bmp.Height - BottomMargin + (int)szf1.Height * 2));	// 補正後keV
            g.DrawRectangle(Pens.LightGray, new Rectangle(x1 - labelWidth / 2 + LeftMargin - 4, bmp.Height - BottomMargin - 4,
                labelWidth + 8, (int)szf1.Height * 3 + 8));

            // 値
            for (int ch = 0; ch < prev.maxch; ch++)
            {
                if (ChannelEnabled[ch] == false) continue;

                // Reads the cursor bin from prev, the data given to the last Draw, not from the
                // reference.
                uint d = prev.data[ch * prev.resolution + Cursor1];
                // log10 of 0 is negative infinity and log10 of 1 is 0. Neither passes vald > 0, so
                // those counts get no line and their label sits at the bottom edge.
                double vald = Math.Log10(d);	// 常に対数表示
                int yln = bmp.Height - BottomMargin;
                if (vald > 0)
                {
                    // Uses the decade count from the last Draw, so the line matches the log-count
                    // axis.
                    yln = (int)BrameVo.Map(vald, 0, MaxDigitY, bmp.Height - BottomMargin, TopMargin);
                    p = new Pen(cp.ChannelColor[ch]);
                    p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                    g.DrawLine(p, LeftMargin, yln, bmp.Width - RightMargin, yln);
                }

                // Counts per second are shown with four decimals. For example, 37 counts in 100 s
                // prints 0.3700.
                if (CPSMode)
                {
                    // CPS
                    double cps = (double)d / prev.ElapsedTime;
                    szf1 = g.MeasureString(string.Format("CH{0} {1:F4}", ch + 1, cps),
                        System.Drawing.SystemFonts.DefaultFont);

                    // The label box sits 100 px from the right edge and 20 px above the channel's
                    // line.
                    g.FillRectangle(Brushes.Black,
                        new Rectangle(bmp.Width - 100 - 2, yln - 20 - 2,
                        (int)szf1.Width + 4, (int)szf1.Height + 4));
                    g.DrawRectangle(Pens.White, new Rectangle(bmp.Width - 100 - 2, yln - 20 - 2,
                        (int)szf1.Width + 4, (int)szf1.Height + 4));
                    g.DrawString(string.Format("CH{0} {1:F4}", ch + 1, cps),
                        System.Drawing.SystemFonts.DefaultFont, new SolidBrush(cp.ChannelColor[ch]), bmp.Width - 100, yln - 20);
                }
                else
                {
                    // count
                    szf1 = g.MeasureString(string.Format("CH{0} {1}", ch + 1, d), System.Drawing.SystemFonts.DefaultFont);

                    // Raw count label, placed like the cps label.
                    g.FillRectangle(Brushes.Black,
                        new Rectangle(bmp.Width - 100 - 2, yln - 20 - 2,
                        (int)szf1.Width + 4, (int)szf1.Height + 4));
                    g.DrawRectangle(Pens.White, new Rectangle(bmp.Width - 100 - 2, yln - 20 - 2,
                        (int)szf1.Width + 4, (int)szf1.Height + 4));
                    g.DrawString(string.Format("CH{0} {1}", ch + 1, d),
                        System.Drawing.SystemFonts.DefaultFont, new SolidBrush(cp.ChannelColor[ch]), bmp.Width - 100, yln - 20);
                }
            }
        }

        /// <summary>
        /// オーバーレイカーソルを描く
        /// </summary>
        /// <param name="bmp"></param>
        private void DrawCursors(Bitmap bmp)
        {
            // Overlay for MAG mode: two vertical lines marking the zoom range being dragged.
            BrameVo.ColorPalette cp = BrameVo.CurrentPalette;
            if (bmp == null) return;
            // bitmapをGraphicsで得る
            Graphics g = Graphics.FromImage(bmp);

            // The two cursors use different dash styles so they can be told apart.
            Pen p = new Pen(cp.ForeGround, 1.0f);
            p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            Pen p2 = new Pen(cp.ForeGround, 1.0f);
            p2.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDotDot;
            int w = bmp.Width - LeftMargin - RightMargin;
            // カーソルXY
            int x1 = (int)BrameVo.Map(Cursor1, ViewStart, ViewEnd, 0, w);
            // Both cursors are mapped through the current view, like the plot points.
            int x2 = (int)BrameVo.Map(Cursor2, ViewStart, ViewEnd, 0, w);
            g.DrawLine(p, x1 + LeftMargin, TopMargin, x1 + LeftMargin, bmp.Height - BottomMargin);	// カーソル1
            g.DrawLine(p2, x2 + LeftMargin, TopMargin, x2 + LeftMargin, bmp.Height - BottomMargin);	// カーソル2
        }


        /// <summary>
        /// ウィンドウサイズイベント
        /// </summary>
        private void FormMCA_Resize(object sender, System.EventArgs e)
        {
            // The old image is dropped first so that Draw allocates a bitmap at the new size.
            ResizeWindow();
            Draw(prev);
        }

        /// <summary>
        /// 画面サイズ変更
        /// </summary>
        public void ResizeWindow()
        {
            // The picture box height follows the form's height.
            pictureBox1.Height = this.Height;

            // 広さが０だと画像は作れない・・。
            if (pictureBox1.Width == 0 || pictureBox1.Height == 0) return;

            // 今の画像は捨てちゃいます
            if (pictureBox1.Image == null) return;

            // Disposing and clearing the image makes the next Draw create a bitmap that matches
            // the new size; otherwise Draw would keep painting into the old one.
            pictureBox1.Image.Dispose();
            pictureBox1.Image = null;
        }


        /// <summary>
        /// 保存する
        /// </summary>
        private void ToolStripMenuItemSave_Click(object sender, System.EventArgs e)
        {
            // Same routine as Save, which the owner can call.
            SaveMCA();
        }


        /// <summary>
        /// ラベルやコメントを編集する
        /// </summary>
        private void toolStripMenuItem2_Click(object sender, System.EventArgs e)
        {
            // Comment and prev change only when the dialog returns OK. Cancelling leaves both as
            // they were.
            FormMCAComment frm = new FormMCAComment();
            frm.SetComment(Comment);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                Comment = frm.GetComment();
                Draw(prev);
            }
        }

        /// <summary>
        /// カーソルAをセットする
        /// </summary>
        private void pictureBox1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Clicks before the first Draw do nothing.
            Bitmap bmp = (Bitmap)pictureBox1.Image;
            if (bmp == null) return;

            // 左ボタンじゃなければ何もしない
            if (e.Button != MouseButtons.Left) return;

            // カーソルの文字をテストするためにFontのサイズが必要だ。
            Font font = System.Drawing.SystemFonts.DefaultFont;

            // 描画部分の幅はPictureBoxの幅 - (左と右のマージン)
            int w = bmp.Width - LeftMargin - RightMargin;
            // 描画範囲の高さはPictureBoxの高さ - (上と下のマージン)
            int h = bmp.Height - TopMargin - BottomMargin;
            // カーソルX，Y
            int x = e.X - LeftMargin;
            int y = e.Y - TopMargin;

            // 描画範囲に収まってなければ何もしない
            if (x > w) return;
            // Only clicks right of or below the plot are ignored. A click left of the plot maps
            // below ViewStart and is clamped only at bin 0.
            if (y > h) return;

            // カーソル位置変更
            Cursor1 = (int)BrameVo.Map(x, 0, w, ViewStart, ViewEnd);
            // Runs in every mode, so in MAG and ROI modes the press fixes the first end of the
            // range before the drag moves Cursor2.
            if (Cursor1 < 0) Cursor1 = 0;	// Y軸のカーソルは作ってないから0にしとくか

            // 再描画
            Draw(prev);
        }

        /// <summary>
        /// マウスカーソルを動かした
        /// </summary>
        private void pictureBox1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Only left-button drags act; plain hovering returns early.
            Bitmap bmp = (Bitmap)pictureBox1.Image;
            if (bmp == null) return;

            int x = e.X - LeftMargin;
            int y = e.Y - TopMargin;
            int w = bmp.Width - LeftMargin - RightMargin;
            int h = bmp.Height - TopMargin - BottomMargin;
            // マウスが押されてないときは何もしない
            if (e.Button != System.Windows.Forms.MouseButtons.Left) return;

            // InfoモードだったらカーソルA動かす
            if (mouseMode == MouseMode.INFO)
            {
                // Dragging in INFO mode moves the readout cursor, clamped to bin 0..ViewEnd.
                Cursor1 = (int)BrameVo.Map(x, 0, w, ViewStart, ViewEnd);

                if (Cursor1 < 0) Cursor1 = 0;
                if (Cursor1 > ViewEnd) Cursor1 = ViewEnd;

                // リアルタイム表示するときは再描画なしで・・。
                Bitmap bmp2 = new Bitmap(backBMP);
                // Redraws only the overlay on a copy of backBMP, then disposes the bitmap that was
                // being shown.
                DrawCounts(bmp2);
                pictureBox1.Image = bmp2;
                bmp.Dispose();
            }
            // MAGモードだったらカーソルBを動かす
            else if (mouseMode == MouseMode.MAG)
            {
                // In MAG mode, the second end of the zoom range follows the mouse, clamped like
                // Cursor1.
                Cursor2 = (int)BrameVo.Map(x, 0, w, ViewStart, ViewEnd);

                if (Cursor2 < 0) Cursor2 = 0;
                if (Cursor2 > ViewEnd) Cursor2 = ViewEnd;
                // リアルタイム表示するときは再描画なしで・・。
                Bitmap bmp2 = new Bitmap(backBMP);
                // Shows the two range lines on a fresh copy of backBMP, with the same swap and
                // dispose as the INFO branch.
                DrawCursors(bmp2);
                pictureBox1.Image = bmp2;
                bmp.Dispose();
            }
            else if (mouseMode == MouseMode.ROI)
            {
                // ROIモード
                Cursor2 = (int)BrameVo.Map(x, 0, w, ViewStart, ViewEnd);

                if (Cursor2 < 0) Cursor2 = 0;

                // Cursor1 comes from the press and Cursor2 from the current drag position.
                ROI1 = Cursor1;
                ROI2 = Cursor2;

                // A full Draw on every move, because the ROI shading is part of the main plot.
                Draw(prev);
            }
        }

        /// <summary>
        /// マウスのボタンを放した
        /// </summary>
        private void pictureBox1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // MAGモードだったら拡大する
            if (mouseMode == MouseMode.MAG)
            {
                // カーソルが不正なら戻る
                if (Cursor1 < 0 || Cursor2 < 0) return;
                // カーソルが同じなら戻る
                if (Cursor1 == Cursor2) return;
                // 表示範囲設定
                ViewStart = Math.Min(Cursor1, Cursor2);
                // min and max make the drag direction irrelevant. For example, cursors at 900 and
                // 300 give a view of 300..900.
                ViewEnd = Math.Max(Cursor1, Cursor2);
                // モードをInfoに戻す
                mouseMode = MouseMode.INFO;
                // カーソルはリセットしちゃうよ
                Cursor1 = Cursor2 = -1;
                Draw(prev);	// 再描画
            }
        }


        /// <summary>
        /// マウスカーソルを拡大モードにする
        /// </summary>
        private void toolStripMenuItemMag_Click(object sender, System.EventArgs e)
        {
            // Takes effect on the next left press, which sets Cursor1.
            mouseMode = MouseMode.MAG;
        }

        /// <summary>
        /// 全体表示
        /// </summary>
        private void toolStripMenuItem4_Click(object sender, System.EventArgs e)
        {
            // Full view covers bins 0 to resolution - 1 of prev and drops both cursors.
            Cursor1 = Cursor2 = -1;
            ViewStart = 0;
            ViewEnd = (int)prev.resolution - 1;
            Draw(prev);
        }

        /// <summary>
        /// 拡大モードをやめる
        /// </summary>
        private void FormMCA_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Escape leaves MAG or ROI mode and hides the cursor overlay. The ROI range itself is
            // kept.
            if (e.KeyData == System.Windows.Forms.Keys.Escape)
            {
                mouseMode = MouseMode.INFO;
                Cursor1 = Cursor2 = -1;
                Draw(prev);
            }
        }

        //ROIモード
        private void toolStripMenuItemROI_Click(object sender, System.EventArgs e)
        {
            // ROI mode stays active after the button is released; Escape returns to INFO mode.
            this.mouseMode = MouseMode.ROI;
        }
        //ROI削除
        private void toolStripMenuItemROIremove_Click(object sender, System.EventArgs e)
        {
            // Clears the range without redrawing, so the shading remains until the next Draw.
            this.ROI1 = -1;
            this.ROI2 = -1;
        }
        /// <summary>
        /// 縦軸の対数/リニア切り替え
        /// </summary>
        private void toolStripMenuItemLoga_Click(object sender, System.EventArgs e)
        {
            // Switches between the log and linear y-axis branches in Draw.
            LogMode = !LogMode;
            Draw(prev);
        }
        private void onMouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // e.Delta == 0 --> nop
            if (e.Delta == 0) return;

            double k = 1.0;
            // Scrolling up scales the visible width by 10/11 to zoom in; scrolling down scales it
            // by 1.1 to zoom out.
            if (e.Delta > 0) k = 10.0 / 11.0;
            if (e.Delta < 0) k = 1.1;

            // ターゲットBitmap
            Bitmap bmp = (Bitmap)pictureBox1.Image;

            if (bmp == null) return;
            // マウスのカーソル位置計算
            int x = e.X - LeftMargin;
            int y = e.Y - TopMargin;
            int w = bmp.Width - LeftMargin - RightMargin;
            int h = bmp.Height - TopMargin - BottomMargin;

            // CTRLキーが押されていたら拡大
            if (Control.ModifierKeys == Keys.Control)
            {
                int lastViewS = ViewStart;
                int lastViewE = ViewEnd;

                /* ズームした幅の変更分反映 */
                int CursorBin = (int)BrameVo.Map(x, 0, w, lastViewS, lastViewE);

                /* ズームした幅の分反映 */
                ViewStart = CursorBin - (int)((CursorBin - lastViewS) * k);
                // The bin under the mouse stays fixed. For example, view 0..2047 with the mouse at
                // bin 1024, scrolling up, gives 1024 - 930 = 94 and 930 + 1024 = 1954.
                ViewEnd = (int)((lastViewE - CursorBin) * k) + CursorBin;

                // 範囲制限
                if (ViewStart < 0) ViewStart = 0;
                // Clamps the view to the data's bin range.
                if (ViewEnd >= prev.resolution) ViewEnd = (int)prev.resolution - 1;
                // A view that has collapsed or inverted is discarded in favour of the previous
                // one.
                if (ViewEnd <= ViewStart) { ViewStart = lastViewS; ViewEnd = lastViewE; }
                Draw(prev);
            }
        }
        /// <summary>
        /// クリップボードにコピー
        /// </summary>
        public override void CopyToClipboard()
        {
            // Copies the image as shown, overlays included.
            Clipboard.SetData(
                System.Windows.Forms.DataFormats.Bitmap,
                pictureBox1.Image);
        }

        /// <summary>
        /// 直線補間の結果。
        /// </summary>
        /// <param name="slope">傾き</param>
        /// <param name="yintercept">切片</param>
        public void SetLinearInterpolation(double slope, double yintercept)
        {
            // Sets the calibration line from outside. The next fitlsm, after a point is added or
            // loaded, replaces these values.
            this.Slope = slope;
            this.YIntercept = yintercept;
            Draw(prev);
        }

        /// <summary>
        /// エネルギーポイントの追加
        /// </summary>
        private void toolStripMenuItemEnergy_Click(object sender, System.EventArgs e)
        {
            // The dialog opens at the mouse position, and its title shows the bin the point will
            // use.
            FormEnergyPoint frm = new FormEnergyPoint();
            frm.Left = Control.MousePosition.X;
            frm.Top = Control.MousePosition.Y;
            frm.Text = string.Format("adc={0}", Cursor1);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                // The point uses Cursor1 as it stands, and only an OK result adds it.
                ListEP.Add(new EnergyPoint(Cursor1, frm.keV, frm.comment));
            }
            frm.Close();
            if (ListEP.Count >= 2)
            {
                // The line is refitted after each point from the second one on. A single point
                // leaves Slope and YIntercept unchanged.
                fitlsm();
            }
            Draw(prev);
        }

        /// <summary>
        /// 最小二乗法で校正直線を計算
        /// </summary>
        private void fitlsm()
        {
            // Ordinary least squares through the closed-form normal equations. For example, points
            // (100, 50) and (300, 150) give n 2, sums 400 and 200, x2 100000 and xy 50000, so
            // Slope = 20000/40000 = 0.5 and YIntercept = 0.
            double n, x, y, x2, xy;
            n = 0;
            x = 0;
            y = 0;
            x2 = 0;
            xy = 0;

            int i;
            for (i = 0; i < ListEP.Count; i++)
            {
                n += 1;
                x += ListEP[i].adc;
                y += ListEP[i].keV;
                x2 += ListEP[i].adc * ListEP[i].adc;
                xy += ListEP[i].adc * ListEP[i].keV;
            }

            // If every point has the same adc, the denominator n*x2 - x*x is zero, and the double
            // division gives infinity or NaN rather than throwing.
            YIntercept = (y * x2 - x * xy) / (n * x2 - x * x);
            Slope = (n * xy - x * y) / (n * x2 - x * x);

        }

        /// <summary>
        /// Syncs the four check marks with the mode flags each time the menu opens.
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // CPS?
            toolStripMenuItemLoga.Checked = LogMode;
            toolStripMenuItemCPS.Checked = CPSMode;
            toolStripMenuItemViewRef.Checked = RefMode;
            toolStripMenuItemDiffRef.Checked = DiffMode;

        }

        private void toolStripMenuItemCPS_Click(object sender, System.EventArgs e)
        {
            // CPSモードに切り替え
            CPSMode = !CPSMode;
            // Switches the y axis between counts and counts per second.
            Draw(prev);
        }

        private void ToolStripMenuItemLoadRef_Click(object sender, System.EventArgs e)
        {
            openFileDialog1.FileName = "*.mca";
            // On first use the dialog starts in a subfolder of the user's Documents folder.
            if (openFileDialog1.InitialDirectory == "")
            {
                string path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                path = System.IO.Path.Combine(path, "CSZScope");
                openFileDialog1.InitialDirectory = path;
            }
            openFileDialog1.InitialDirectory = System.IO.Path.GetDirectoryName(System.IO.Path.Combine(openFileDialog1.InitialDirectory, openFileDialog1.FileName));

            DialogResult dr = openFileDialog1.ShowDialog();
            if (dr != DialogResult.OK) return;
            List<EnergyPoint> TmpListEP;
            // Replaces Reference completely. Its calibration points come back separately in
            // TmpListEP.
            Reference = LoadMCAInfoCore(openFileDialog1.FileName, out TmpListEP);
            this.ReferenceFileName = openFileDialog1.FileName;

            // エネルギーポイントの追加
            for (int pt = 0; pt < TmpListEP.Count; pt++)
            {
                bool listed = false;
                for (int k = 0; k < ListEP.Count; k++)
                {
                    // A point counts as already present only when both adc and keV match. Labels
                    // are not compared.
                    if (ListEP[k].adc == TmpListEP[pt].adc
                     && ListEP[k].keV == TmpListEP[pt].keV)
                    {
                        listed = true; //load_pointer ->has_loaded
                    }
                }
                if (listed == false)
                {
                    // New points are appended with their label from the reference file.
                    ListEP.Add(new EnergyPoint(TmpListEP[pt].adc, TmpListEP[pt].keV, TmpListEP[pt].label));
                }
            }
            //最小二乗法で校正直線を計算
            //もしエネルギーポイントが追加されていたら実行
            if (ListEP.Count >= 2)
            {
                // Refits once the merge has left two or more points.
                fitlsm();
            }
        }

        /// <summary>
        /// ファイルから読み込み
        /// </summary>
        public void LoadFromFile(string filename)
        {
            List<EnergyPoint> TmpListEP;
            // Replaces the shown data and the whole calibration list with the file's contents.
            // Nothing is drawn here.
            this.prev = LoadMCAInfoCore(filename, out TmpListEP);
            this.ListEP = TmpListEP;
            if (this.ListEP.Count >= 2)
            {
                // Fits only when the file held two or more points. Otherwise the previous Slope
                // and YIntercept stay in place.
                this.fitlsm();
            }
            this.Comment = prev.Comment;
            this.Text = "MCA File View  " + filename;
            this.FileName = filename;
            // Switches the header and colours to file view.
            this.FileMode = true;

            // チャンネルは全部Enabledでスタートしちゃう
            for (int i = 0; i < BrameVo.MAX_CHANNELS; i++) ChannelEnabled[i] = true;
        }

        /// <summary>
        /// MCAファイルを開く
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        static private MCAInfo LoadMCAInfoCore(string filename, out List<EnergyPoint> TmpListEP)
        {
            // Reads the XML written by SaveMCA, one start element at a time, with a small state
            // machine.
            MCAInfo mcaInfo = new MCAInfo();

            MCAReadingState state = MCAReadingState.Root;
            int ch = 0;
            // Defaults are used when the file omits MaxChannels. resolution is never read from the
            // file, so every channel is read as 2048 bins.
            mcaInfo.maxch = 8;
            mcaInfo.resolution = 2048;
            mcaInfo.data = null;

            int adc = 0;
            double keV = 0;
            string label = "";
            List<EnergyPoint> list = new List<EnergyPoint>();

            using (XmlReader xmlr = XmlReader.Create(filename))
            {
                while (xmlr.Read())
                {
                    if (xmlr.IsStartElement())
                    {
                        // The root element may carry either of two names. Anything before it is
                        // ignored.
                        if (state == MCAReadingState.Root
                            && (xmlr.Name == "BrameVoDataFile" || xmlr.Name == "BrameVoFile"))
                        {
                            state = MCAReadingState.FileInfo;
                        }
                        // FileType and Version leave the state unchanged, and their values are not
                        // read.
                        if (state == MCAReadingState.FileInfo
                            && xmlr.Name == "FileType")
                        {
                            state = MCAReadingState.FileInfo;
                        }
                        if (state == MCAReadingState.FileInfo
                            && xmlr.Name == "Version")
                        {
                            state = MCAReadingState.FileInfo;
                        }
                        // The MCA element enables reading of the header fields that follow it.
                        if (state == MCAReadingState.FileInfo && xmlr.Name == "MCA")
                        {
                            state = MCAReadingState.MCA;
                        }

                        if (state == MCAReadingState.MCA && xmlr.Name == "MaxChannels")
                        {
                            // ReadString consumes the element's text, and the parsed number is
                            // cast to uint.
                            mcaInfo.maxch = (uint)(BrameVo.atoi(xmlr.ReadString()));
                        }
                        if (state == MCAReadingState.MCA && xmlr.Name == "Length")
                        {
                            mcaInfo.length = (uint)(BrameVo.atoi(xmlr.ReadString()));
                        }
                        if (state == MCAReadingState.MCA && xmlr.Name == "StartTime")
                        {
                            mcaInfo.StartTime = (uint)(BrameVo.atoi(xmlr.ReadString()));
                        }
                        if (state == MCAReadingState.MCA && xmlr.Name == "EndTime")
                        {
                            mcaInfo.EndTime = (uint)(BrameVo.atoi(xmlr.ReadString()));
                        }
                        if (state == MCAReadingState.MCA && xmlr.Name == "ElapsedTime")
                        {
                            mcaInfo.ElapsedTime = (uint)(BrameVo.atoi(xmlr.ReadString()));
                        }
                        if (state == MCAReadingState.MCA && xmlr.Name == "ElapsedMode")
                        {
                            mcaInfo.elapsed_mode = (uint)(BrameVo.atoi(xmlr.ReadString()));
                        }
                        if (state == MCAReadingState.MCA && xmlr.Name == "UppMode")
                        {
                            mcaInfo.upp_mode = (uint)(BrameVo.atoi(xmlr.ReadString()));
                        }
                        if (state == MCAReadingState.MCA && xmlr.Name == "Comment")
                        {
                            mcaInfo.Comment = xmlr.ReadString();
                        }

                        if (state == MCAReadingState.MCA && xmlr.Name == "TotalCount")
                        {
                            // Splits the 64-bit total into the two 32-bit fields the rest of the
                            // code recombines. For example, 4294967301 gives high 1 and low 5.
                            ulong tc = (ulong)(BrameVo.atoi64(xmlr.ReadString()));
                            mcaInfo.totalcount_h = (uint)(tc >> 32);
                            mcaInfo.totalcount_l = (uint)(tc & 0xffffffff);
                        }

                        // それぞれのチャンネルのデータ
                        if (xmlr.Name == "ChannelData")
                        {
                            // The channel attribute is 1-based. Values of 0 or less, and channels
                            // beyond maxch, are skipped.
                            int ch1 = BrameVo.atoi(xmlr.GetAttribute("ch"));
                            if (ch1 <= 0) continue;
                            ch1--;
                            ch = ch1;
                            if (ch < 0 || ch >= mcaInfo.maxch)
                                continue;
                            // After the first channel block the state leaves MCA, so header fields
                            // that appear after channel data are not read.
                            state = MCAReadingState.Data;

                            // 初回はメモリを確保.. 最大チャンネル数が不明なので初回に確保じゃだめ?
                            if (mcaInfo.data == null)
                            {
                                // The buffer is sized from maxch when the first channel block
                                // arrives, so MaxChannels must come before any ChannelData, which
                                // is the order SaveMCA writes.
                                mcaInfo.data = new uint[mcaInfo.resolution * mcaInfo.maxch];
                                // Zero-fills the buffer so that channels with no block read as
                                // empty.
                                for (int j = 0; j < mcaInfo.resolution * mcaInfo.maxch; j++) mcaInfo.data[j] = 0;
                            }

                            // encodeを取る
                            string encode = xmlr.GetAttribute("encode");	// 今は未実装
                            // Values are comma separated. A short list fills only its leading
                            // bins, and items past resolution, such as the empty one after
                            // SaveMCA's trailing comma, are never read.
                            string s = xmlr.ReadString();
                            string[] d = s.Split(',');
                            for (int i = 0; i < mcaInfo.resolution; i++)
                            {
                                if (i >= d.Length) break;
                                mcaInfo.data[ch * mcaInfo.resolution + i] = (uint)BrameVo.atoi(d[i]);
                            }
                        }

                        // Energy Point のデータ
                        if (xmlr.Name == "EnergyPoint")
                        {
                            // An EnergyPoint element switches to point parsing for its child
                            // elements.
                            state = MCAReadingState.EnergyPoint;
                        }
                        if (state == MCAReadingState.EnergyPoint && xmlr.Name == "adc")
                        {
                            // adc and keV are held until a label element arrives. A point whose
                            // adc or keV is missing takes the previous point's value.
                            adc = BrameVo.atoi(xmlr.ReadString());
                        }
                        if (state == MCAReadingState.EnergyPoint && xmlr.Name == "keV")
                        {
                            keV = BrameVo.atof(xmlr.ReadString());
                        }
                        if (state == MCAReadingState.EnergyPoint && xmlr.Name == "label")
                        {
                            label = xmlr.ReadString();
                            // The label element completes a point, so it must come after adc and
                            // keV, as SaveMCA writes them.
                            list.Add(new EnergyPoint(adc, keV, label));
                        }
                    }
                }
                xmlr.Close();
            }
            // The out list carries the file's calibration points; the caller decides whether to
            // replace or merge.
            TmpListEP = list;
            return mcaInfo;
        }

        /// <summary>
        /// XMLのデータ読み込み用ステート
        /// </summary>
        private enum MCAReadingState
        {
            /// <summary>
            /// Parser states in reading order. Root and FileInfo only gate entry into the MCA
            /// state.
            /// </summary>
            Root,
            FileInfo,
            MCA,
            Data,
            EnergyPoint
        }

        /// <summary>
        /// 32ビットUnixTimeを変換
        /// </summary>
        static private DateTime FromUnixTime32(uint UnixTime32)
        {
            // Seconds since the Unix epoch, converted to local time.
            return DateTimeOffset.FromUnixTimeSeconds(UnixTime32).LocalDateTime;
        }

        /// <summary>
        /// 保存
        /// </summary>
        public override bool Save()
        {
            // Entry point for the owning form. It returns false when nothing was written.
            return SaveMCA();
        }

        /// <summary>
        /// ファイルに保存 (LoadMCAInfoCoreが読む形式)
        /// </summary>
        private bool SaveMCA()
        {
            // There is nothing to save before any channel data exists. A cancelled dialog also
            // returns false.
            if (prev.data == null) return false;
            if (saveFileDialogMCA.ShowDialog() != DialogResult.OK) return false;

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            // Writes an indented element tree: root, FileType, Version, then an MCA element
            // holding the header fields, one ChannelData per channel and one EnergyPoint per
            // calibration point.
            using (XmlWriter xw = XmlWriter.Create(saveFileDialogMCA.FileName, settings))
            {
                xw.WriteStartElement("BrameVoDataFile");
                xw.WriteElementString("FileType", "MCA");
                xw.WriteElementString("Version", "0.1");
                xw.WriteStartElement("MCA");
                xw.WriteElementString("MaxChannels", prev.maxch.ToString());
                xw.WriteElementString("Length", prev.length.ToString());
                xw.WriteElementString("StartTime", prev.StartTime.ToString());
                xw.WriteElementString("EndTime", prev.EndTime.ToString());
                xw.WriteElementString("ElapsedTime", prev.ElapsedTime.ToString());
                xw.WriteElementString("ElapsedMode", prev.elapsed_mode.ToString());
                xw.WriteElementString("UppMode", prev.upp_mode.ToString());
                // The form's Comment is saved, not prev.Comment, so edits made in the dialog are
                // included.
                xw.WriteElementString("Comment", Comment ?? "");
                // Joins the two halves of the total count into one decimal value.
                xw.WriteElementString("TotalCount", (((ulong)prev.totalcount_h << 32) | prev.totalcount_l).ToString());
                for (int ch = 0; ch < prev.maxch; ch++)
                {
                    xw.WriteStartElement("ChannelData");
                    // The 1-based channel number matches the decrement the loader applies.
                    xw.WriteAttributeString("ch", (ch + 1).ToString());
                    xw.WriteAttributeString("encode", "decimal");
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < prev.resolution; i++)
                    {
                        // Every value, the last included, is followed by a comma.
                        sb.Append(prev.data[ch * prev.resolution + i]).Append(',');
                    }
                    xw.WriteString(sb.ToString());
                    xw.WriteEndElement();
                }
                foreach (EnergyPoint ep in ListEP)
                {
                    xw.WriteStartElement("EnergyPoint");
                    xw.WriteElementString("adc", ep.adc.ToString());
                    xw.WriteElementString("keV", ep.keV.ToString());
                    xw.WriteElementString("label", ep.label ?? "");
                    xw.WriteEndElement();
                }
                xw.WriteEndElement();
                xw.WriteEndElement();
            }
            // The file view header shows the new path after saving.
            FileName = saveFileDialogMCA.FileName;
            return true;
        }

        private void toolStripMenuItemViewRef_Click(object sender, EventArgs e)
        {
            // Toggles between plotting the reference and plotting the current data.
            RefMode = !RefMode;
            Draw(prev);
        }

        private void toolStripMenuItemDiffRef_Click(object sender, EventArgs e)
        {
            // Toggles subtraction of the time-scaled reference.
            DiffMode = !DiffMode;
            Draw(prev);
        }

        private void toolStripMenuItem5_Click(object sender, EventArgs e)
        {
            // Removes every calibration point. Slope and YIntercept keep their last values.
            this.ListEP.Clear();
            Draw(prev);
        }

        /// <summary>
        /// 情報
        /// </summary>
        public void UpdateInfo()
        {
            // Sends the mca info command. MCAReceived is called with the result.
            BrameVoWrapper.HardwareCommand("mca info", new CallbackDone(MCAReceived));
        }


        private void MCAReceived(object info)
        {
            MCAInfo mcaInfo;
            try
            {
                // A result that cannot be cast to MCAInfo is dropped silently.
                mcaInfo = (MCAInfo)info;
                this.prev = mcaInfo;
            }
            catch
            {
                // prev is updated even when the form is hidden, but only a visible form is
                // redrawn, through Invoke onto the UI thread.
                return;
            }

            //ウィンドウがちゃんと存在するかinformationに問い合わせ
            //(generic program to check)
            if (Visible)
                Invoke(this.callbackMCAReceived);
        }

        /// <summary>
        /// メインフォームにセットして再描画
        /// </summary>
        private void MCAReceivedCore()
        {
            // メインフォームにセット
            if (mainFormSetMCAInfo != null)
                mainFormSetMCAInfo(prev);

            // 再描画
            Draw();
        }

        /// <summary>
        /// 委譲
        /// </summary>
        /// <param name="info"></param>
        public delegate void DelegateMainFormSetMCAInfo(MCAInfo info);

        /// <summary>
        /// Matches MCAReceivedCore so it can be passed to Invoke.
        /// </summary>
        private delegate void CallbackMCAReceived();

        /// <summary>
        /// エクスポート
        /// </summary>
        public override bool Export()
        {
            // The owner's Export always offers CSV first.
            return Export("CSV");
        }




        private void ToolStripMenuItemExport_Click(object sender, EventArgs e)
        {
            // The menu also starts the dialog with the CSV filter.
            Export("CSV");
        }

        /// <summary>
        /// CSVまたはExcelでエクスポート
        /// </summary>
        /// <param name="type">CSV or EXCEL</param>
        /// <returns></returns>
        public bool Export(string type)
        {
            // The dialog starts in the data folder only on first use; after that it keeps its own
            // last folder.
            string root = BrameVo.GetDataFolderPath();
            if (ExportFileDialog.InitialDirectory == "")
            {
                ExportFileDialog.InitialDirectory = root;
            }
            DateTime dt = FromUnixTime32(prev.StartTime);
            // The default name is built from the measurement start time, as mca-yyyyMMdd-HHmmss.
            ExportFileDialog.FileName = "mca-" + dt.ToString("yyyyMMdd-HHmmss");
            // CSV selects filter 1 and EXCEL filter 2. Any other type leaves the name without an
            // extension.
            if (type == "CSV")
            {
                ExportFileDialog.FilterIndex = 1;
                ExportFileDialog.DefaultExt = "csv";
                ExportFileDialog.FileName += ".csv";
            }
            if (type == "EXCEL")
            {
                ExportFileDialog.FilterIndex = 2;
                ExportFileDialog.DefaultExt = "xlsx";
                ExportFileDialog.FileName += ".xlsx";
            }
            DialogResult ret = ExportFileDialog.ShowDialog();
            if (ret != DialogResult.OK) return false;
            string filename = ExportFileDialog.FileName;
            // The chosen file's extension decides the format, whatever type was requested. Other
            // extensions return false.
            if (Path.GetExtension(filename) == ".csv")
            {
                return ExportCSV(filename);
            }
            if (Path.GetExtension(filename) == ".xlsx")
            {
                return ExportExcel(filename);
            }
            return false;
        }

        /// <summary>
        /// CSVフォーマットでのエクスポート
        /// 縦軸には
        /// </summary>
        /// <returns></returns>
        private bool ExportCSV(string filename)
        {
            // Overwrites any existing file and writes UTF-8.
            StreamWriter sw = new StreamWriter(filename, false, Encoding.UTF8);
            DateTime dt = FromUnixTime32(prev.StartTime);
            string StartTime = dt.ToString("yyyy/MM/dd HH:mm:ss");
            // Header lines are #name,value pairs, followed by one table row per bin.
            sw.WriteLine("#CosmoZMCAFile,Version 0.1");
            sw.WriteLine("#FileType,MCA");
            sw.WriteLine(String.Format("#MaxChannels,{0}", prev.maxch));
            sw.WriteLine(String.Format("#Resolution,{0}", prev.resolution));
            sw.WriteLine("#StartTime," + StartTime);
            sw.WriteLine(String.Format("#ElapsedTime[s],{0}", prev.ElapsedTime));
            sw.WriteLine("#Comment," + Comment);
            string s;
            s = "";
            // The header row is ADCVAL, then CH1..CHn. Each row, header included, ends with a
            // trailing comma.
            s += "ADCVAL,";
            for (int j = 0; j < prev.maxch; j++)
            {
                s += string.Format("CH{0},", j + 1);
            }
            sw.WriteLine(s);
            for (int i = 0; i < prev.resolution; i++)
            {
                s = "";
                s += string.Format("{0},", i);
                for (int j = 0; j < prev.maxch; j++)
                {
                    // Same channel-major indexing as Draw, giving one column per channel.
                    s += string.Format("{0},", prev.data[j * prev.resolution + i]);
                }
                sw.WriteLine(s);
            }
            sw.Close();
            return true;
        }


        /// <summary>
        /// Excel形式でのエクスポート
        /// Worksheet = "MCAFile"
        /// </summary>
        /// <returns></returns>
        public bool ExportExcel(string filename)
        {
            // Every COM object is held in a variable so the finally block can release it.
            Microsoft.Office.Interop.Excel.Application app = null;
            Microsoft.Office.Interop.Excel.Workbooks books = null;
            Microsoft.Office.Interop.Excel.Workbook book = null;
            Microsoft.Office.Interop.Excel.Sheets sheets = null;
            Microsoft.Office.Interop.Excel.Worksheet ws = null;

            DateTime dt = FromUnixTime32(prev.StartTime);
            string StartTime = dt.ToString("yyyy/MM/dd HH:mm:ss");

            try
            {
                //  Excelアプリケーション起動
                app = new Microsoft.Office.Interop.Excel.Application();
                books = app.Workbooks;
                book = books.Add(Type.Missing);
                sheets = book.Sheets;

                // ワークシート(ファイル情報)を準備
                ws = sheets[1];
                // The first sheet receives the header name/value pairs in columns A and B.
                ws.Name = "FileInfo";
                ((Microsoft.Office.Interop.Excel._Worksheet)ws).Select();

                // Excel runs without a window.
                app.Visible = false;

                // ファイル情報を書き込む
                SetCell(ws, 1, "CosmoZMCAFile", "Version 0.1");
                SetCell(ws, 2, "FileType", "MCA");
                SetCell(ws, 3, "MaxChannels", prev.maxch);
                SetCell(ws, 4, "Resolution", prev.resolution);
                SetCell(ws, 5, "StartTime", StartTime);
                SetCell(ws, 6, "ElapsedTime[s]", prev.ElapsedTime);
                // Row 7 is left empty before the comment.
                SetCell(ws, 8, "Comment", Comment);

                // Sheetを追加
                sheets.Add(After: sheets[1]);

                // 波形データのワークシートを準備
                ws = sheets[2];
                // The added second sheet receives the bin table.
                ws.Name = "Wave1";
                ((Microsoft.Office.Interop.Excel._Worksheet)ws).Select();

                // 波形データをセルに作成(配列の設定を1回でやる方式)
                object[,] data = new object[prev.resolution + 1, prev.maxch + 1];
                // The table goes into one array and is written with a single Range.Value
                // assignment instead of cell by cell. Row 0 holds headers and column 0 holds bin
                // numbers, with values stored as strings.
                data[0, 0] = string.Format("ADCVAL");
                for (int j = 0; j < prev.maxch; j++)
                {
                    data[0, j + 1] = string.Format("CH{0}", j + 1);
                }
                for (int i = 0; i < prev.resolution; i++)
                {
                    data[i + 1, 0] = string.Format("{0}", i);
                    for (int j = 0; j < prev.maxch; j++)
                    {
                        data[i + 1, j + 1] = string.Format("{0}", prev.data[j * prev.resolution + i]);
                    }
                }
                try
                {
                    // The range is 1-based and has the same shape as the array. For example, 2048
                    // bins and 8 channels give A1:I2049.
                    Microsoft.Office.Interop.Excel.Range range = ws.Range[ws.Cells[1, 1], ws.Cells[prev.resolution + 1, prev.maxch + 1]];
                    range.Value = data;

                }
                finally
                {

                }

                // 保存
                book.SaveAs(filename);
                // Closes without saving again, since SaveAs has already written the file.
                book.Close(false);
                // Quits the Excel instance started above.
                app.Quit();
            }
            finally
            {
                // リリース
                if (Marshal.IsComObject(ws)) Marshal.ReleaseComObject(ws);
                // Each COM wrapper is released whether or not the export succeeded.
                if (Marshal.IsComObject(sheets)) Marshal.ReleaseComObject(sheets);
                if (Marshal.IsComObject(book)) Marshal.ReleaseComObject(book);
                if (Marshal.IsComObject(books)) Marshal.ReleaseComObject(books);
                if (Marshal.IsComObject(app)) Marshal.ReleaseComObject(app);
                ws = null; // HACK: Excelのフリーズ対策
                sheets = null; // HACK: Excelのフリーズ対策
                book = null; // HACK: Excelのフリーズ対策
                books = null; // HACK: Excelのフリーズ対策
                app = null; // HACK: Excelのフリーズ対策
                // Clearing the references and forcing a collection lets the runtime release any
                // remaining COM wrappers.
                GC.Collect();
            }
            return true;
        }



        /// <summary>
        /// Excelの指定セルに値を書き込む
        /// </summary>
        /// <param name="ws">Worksheetインスタンス</param>
        /// <param name="row">行</param>
        /// <param name="name">Nameの値</param>
        /// <param name="value">Valueの値</param>
        private void SetCell(Microsoft.Office.Interop.Excel.Worksheet ws, int row, string name, object value)
        {
            // Writes one name/value pair: the name in column A and the value in column B of the
            // given row.
            Microsoft.Office.Interop.Excel.Range cells = ws.Cells;
            Microsoft.Office.Interop.Excel.Range cell;
            cell = cells[row, 1];
            try
            {
                cell.Value2 = name;
            }
            finally
            {
                // Each cell wrapper is released in finally, even if the assignment throws.
                if (Marshal.IsComObject(cell)) Marshal.ReleaseComObject(cell);
                cell = null;
            }
            cell = cells[row, 2];
            try
            {
                cell.Value2 = value;
            }
            finally
            {
                if (Marshal.IsComObject(cell)) Marshal.ReleaseComObject(cell);
                cell = null;
            }
            // The Cells collection is released last, after both cells.
            if (Marshal.IsComObject(cells)) Marshal.ReleaseComObject(cells);
            cells = null;
        }
    }
}
