/*
 * Draws captured multichannel waveforms into one bitmap shown by pictureBox1, and turns mouse,
 * wheel, context-menu and VControl input into changes of view, scale and trigger. DrawWave is the
 * single redraw path: it reuses or creates the bitmap, then paints grid and header, status panel,
 * cursors and traces in that order, so later layers cover earlier ones. The visible time window is
 * held in ViewStart, ViewEnd, xDiv and xdp, which the zoom methods, the area drag and SetRawWaves
 * keep in step. Per-channel scale, offset and trigger settings live in channelStatus and
 * pVDivScale. MouseMove records which status field is under the pointer in met, mouseEventCh and
 * mouseEventExtCh, and the click, wheel and menu handlers act on that record. Trigger edits update
 * local state first, then send a text command through BrameVoWrapper.HardwareCommand, then redraw.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using RawWaves;
using BrameVoHdr;
using TalmeVo;

namespace ZScope
{
    public partial class ZScope : UserControl
    {
        /* 横軸情報 */
        private long ViewStart;                 //表示中の時刻範囲 開始 
        /// <summary>
        /// DrawGrid resets this to ViewStart + 10 * xDiv on every redraw that has data, so a
        /// ViewEnd set anywhere else lasts only until the next DrawWave. Cursor values, RawWaves
        /// StartTime/EndTime and the XDivs entries are all compared against it directly, so they
        /// share one time unit.
        /// </summary>
        private long ViewEnd;                   //表示中の時刻範囲 終了
        /// <summary>
        /// Time per horizontal division. It is usually XDivs[xdp], but the area zoom in
        /// pictureBox1_MouseUp sets it to the exact span divided by ten, which need not be a table
        /// entry.
        /// </summary>
        private long xDiv;
        /// <summary>
        /// Volts per division in microvolts, since DrawStatus divides voltdiv by 1000 twice to get
        /// volts: 1000 shows as 1mV/Div and 1000000 as 1.00V/Div. pVDivScale holds each channel's
        /// index into this table, and the entries must stay ascending for VDivUp, VDivDown and
        /// FixVDiv.
        /// </summary>
        private int[] VDivScale = { 1000, 2000, 5000, 10000, 20000, 50000, 100000, 200000, 500000, 1000000 };//電圧軸の可能な値
        /// <summary>
        /// Index i must equal the integer value of the matching BrameVo.TRIGTYPE member, because
        /// TrigTypeChange and the reset paths index this array with the cast enum. The entries are
        /// also sent verbatim in the settrig command, and the trigger-type menu items appear in the
        /// same order.
        /// </summary>
        private String[] TrigTypeStr = { "OFF", "UPPER", "LOWER", "CROSS", "DISCRI", "RISE", "FALL", "LINKAGE", "USER" };
        /// <summary>
        /// Indexed by the integer value of BrameVo.EXTTRIGTYPE in ExttrigChange, and kept in the
        /// same order as the items of contextMenuStripExtTrig, whose Opening handler checks the
        /// item at the enum's index.
        /// </summary>
        private String[] ExtTrigTypeStr = { "OFF", "RISE", "FALL", "HIGH" };
        /// <summary>
        /// Must stay strictly ascending. The zoom methods step xdp up or down one entry, MagAutoX
        /// searches for the first entry not below span/10, and the area zoom searches for the first
        /// entry above xDiv.
        /// </summary>
        private long[] XDivs = {
        1000L,2000L,5000L,                                                              // 1 2 5us
        10000L,20000L,50000L,                                                           // 10 20 50us
        100000L,200000L,500000L,                                                        // 100 200 500us
        1000000L,2000000L,5000000L,                                                     // 1 2 5ms
        10000000L,20000000L,50000000L,                                                  // 10 20 50ms
        100000000L,200000000L,500000000L,                                               // 100 200 500ms
        1000000000L,2000000000L,5000000000L,                                            // 1 2 5s
        10000000000L,20000000000L,50000000000L,                                         // 10 20 50s
        100000000000L,200000000000L,500000000000L,                                      // 100 200 500s
        1000000000000L,2000000000000L,5000000000000L,                                   // 1 2 5ks
        10000000000000L,                                                                // 10ks
        60000000000000L,                                                                // 1min
        120000000000000L,                                                               // 2min
        300000000000000L,                                                               // 5min
        600000000000000L,                                                               // 10min
        3600000000000000L,                                                              // 1hour
        7200000000000000L,                                                              // 2hours
        18000000000000000L,                                                             // 5hours
        36000000000000000L,                                                             // 10hours
        86400000000000000L,                                                             // 1day
        };                                                                              // Available DIVs [ns]
        /// <summary>
        /// Index into XDivs. MagUpX and MagDownX clamp it to 0..XDivs.Length-1, and MoveCursor
        /// reads XDivs[xdp] rather than xDiv.
        /// </summary>
        int xdp = 0;                            //X Div の位置
        /// <summary>
        /// When false, DrawStatus returns before painting, so the panel keeps whatever was drawn
        /// there before.
        /// </summary>
        public bool EnableStatus = true;        //ステータス表示の有効

        /* 描画オブジェクト */
        private bool isDrag = false;
        /// <summary>
        /// Sample index chosen by searchMostClosestPoint, or -1 when no trace lay within 10 pixels
        /// of the pointer. With -1, DrawWaveRaw starts with HitPdrawn true and draws no marker.
        /// </summary>
        private long hitdp = 0;                 //もっとも近い制御点
        /// <summary>
        /// Channel index that goes with hitdp. It is only meaningful while hitdp is not -1.
        /// </summary>
        private int hitch = 0;                  //もっとも近いチャネル
        /// <summary>
        /// Set true on a left press inside the plot and cleared on every MouseUp. The text label
        /// beside the nearest-point marker therefore appears only while the button is held.
        /// </summary>
        private bool toShowClosestPoint = false;//もっとも近くの制御点を表示するかどうか
        /// <summary>
        /// The plot rectangle is inset by these four margins. All drawing and hit testing compute
        /// positions from them at call time, so changing them moves both the picture and the mouse
        /// targets together.
        /// </summary>
        public int LeftMargin = 40;             //左マージン
        public int TopMargin = 30;              //上マージン
        public int BottomMargin = 150;          //下マージン
        public int RightMargin = 40;            //右マージン
        /// <summary>
        /// Distance below the plot's bottom edge where the status panel starts. With the defaults
        /// the panel covers the last 110 pixels (150 - 40). The 40-pixel strip above it holds the
        /// time-axis labels at +2 and the cursor readouts at +18.
        /// </summary>
        public int StatusBase = 40;             //ステータスエリアの上辺
        /// <summary>
        /// Signature for listeners told about the data range and the new view range. MagAutoX,
        /// MagUpX, MagDownX and the time-zero menu call it after a change. The area zoom and
        /// SetXView do not call it.
        /// </summary>
        public delegate void NotifyXViewChange(
        long DataStartTime,                     //Data開始時刻
        long DataEndTime,                       //Data終了時刻
        long ViewStartTime,                     //View開始時刻
        long ViewEndTime);                      //View終了時刻
        public delegate void DelegateMCAInfoGenerated(MCAInfo info);

        /// <summary>
        /// Single listener slot. Every call site checks it for null first, so leaving it null is
        /// allowed.
        /// </summary>
        public NotifyXViewChange notifyXViewChange;

        /* 各チャネル */
        const int MAX_ADC = 8;
        /// <summary>
        /// Sized 32 and filled with true by the constructor. DrawWaveRaw skips the trace of a
        /// channel whose flag is false, but DrawStatus still shows that channel's column.
        /// </summary>
        private bool[] ChannelEnabled = new bool[BrameVo.MAX_CHANNELS];
        /// <summary>
        /// One entry per channel, 32 in all. voltdiv and offset are in microvolts, while triglevel
        /// and pedlevel are ADC counts in 0..fullscale that are converted to volts with the
        /// channel's minvolt and maxvolt.
        /// </summary>
        public ChannelStatus[] channelStatus;
        /// <summary>
        /// Four entries, all OFF at construction. ExttrigChange and the external-trigger menu write
        /// them, and DrawStatus shows them.
        /// </summary>
        public BrameVo.EXTTRIGTYPE[] exttrigStatus;
        public bool OrTrig = false;
        /// <summary>
        /// Must be a TalmeVo.DataForm for the save menu item, which casts it and calls Save.
        /// </summary>
        public Form Owner;
        /// <summary>
        /// DrawWave reloads this from BrameVo.CurrentPalette on every redraw, so a palette switch
        /// shows up at the next redraw.
        /// </summary>
        public BrameVo.ColorPalette Palette;

        /// <summary>
        /// Current capture. While it is null, only the background and grid are drawn, and the
        /// trace, cursor and trigger-level drawing returns early.
        /// </summary>
        RawWaves.RawWaves viewdata;

        /// <summary>
        /// When true, DrawGrid clears only the top header strip and skips the plot fill and grid.
        /// New traces then land on top of the previous ones in the reused bitmap.
        /// </summary>
        private bool Persistence;

        /// <summary>
        /// Public struct fields, so code like CursorX1.Value = t changes the control's cursor in
        /// place. Value uses the view's time units.
        /// </summary>
        public OscilloCursor CursorX1, CursorX2;

        /// <summary>
        /// Last pointer position in pictureBox1 coordinates, written by MouseMove. MouseDown and
        /// searchMostClosestPoint read these instead of the event's own coordinates.
        /// </summary>
        private int CursorX, CursorY;

        /// <summary>
        /// Each channel starts at index 6, the 100000 entry (100 mV/div). VDivUp and VDivDown step
        /// from here, and FixVDiv re-syncs it to voltdiv after voltdiv is set directly.
        /// </summary>
        private int[] pVDivScale;

        public DelegateMCAInfoGenerated delegateMCAInfoGenerated=null;

        /// <summary>
        /// Hover flags sized MAX_ADC * 4 (32). MouseMove updates only the first MAX_ADC channel
        /// entries and the first four external entries, and DrawStatus draws a hovered field
        /// inverted.
        /// </summary>
        private bool[] mouseOnChNumber;
        private bool[] mouseOnVdiv;
        private bool[] mouseOnOffset;
        private bool[] mouseOnTrigType;
        private bool[] mouseOnTrigLevel;
        private bool[] mouseOnExtTrigCh;
        private bool[] mouseOnExtTrigType;
        private bool mouseOnOrTrig;

        private enum MouseEventInoutType { NONE, CHNUM, WAVEAREA, TRIGTYPE, TRIGLEVEL, VDIV, OFFSET, EXTCH, EXTRIG, ORTRIG };
        /// <summary>
        /// Field under the pointer. MouseMove changes it only when the pointer enters a new field,
        /// so it keeps its last value while the pointer rests in the gaps between fields.
        /// </summary>
        MouseEventInoutType met;
        /// <summary>
        /// One-based channel number, with 0 meaning none. The handlers reject anything outside
        /// 1..32 before subtracting one. Entering the plot area sets it to 0, which turns off the
        /// channel actions of click and wheel.
        /// </summary>
        private int mouseEventCh;
        /// <summary>
        /// One-based external trigger number, 1..4. It is checked before it is used as an index
        /// into exttrigStatus.
        /// </summary>
        private int mouseEventExtCh;

        /// <summary>
        /// MouseDownPos and MousePrevPos are opposite corners of the area-zoom rectangle. MouseMove
        /// updates MousePrevPos only while dragging in AREA mode.
        /// </summary>
        private Point MouseDownPos;
        private Point MousePrevPos;
        public enum MouseMode { NONE, CURSORX1, CURSORX2, MESTIME, AREA };
        /// <summary>
        /// Set by the context-menu items and forced back to NONE at the end of every MouseUp, so
        /// each menu choice applies to a single press and release.
        /// </summary>
        public MouseMode mouseMode;

        public ZScope()
        {
            // Must run first so that pictureBox1 exists before InitializeMouseControls attaches
            // the wheel handler and before any drawing.
            InitializeComponent();
            Palette = BrameVo.CurrentPalette;
            // All 32 channels start at index 6 of VDivScale (100000), matching the initial scale
            // ChannelStatus shows, so the wheel steps from it.
            pVDivScale = new int[BrameVo.MAX_CHANNELS];
            for (int i = 0; i < BrameVo.MAX_CHANNELS; i++)
            {
                pVDivScale[i] = 6;
            }
            ViewStart = 0;
            ViewEnd = 0;
            notifyXViewChange = null;
            channelStatus = new ChannelStatus[BrameVo.MAX_CHANNELS];
            for (int i = 0; i < BrameVo.MAX_CHANNELS; i++)
            {
                channelStatus[i] = new ChannelStatus();
            }
            exttrigStatus = new BrameVo.EXTTRIGTYPE[4];
            for (int i = 0; i < 4; i++)
            {
                exttrigStatus[i] = BrameVo.EXTTRIGTYPE.EXTTRIGTYPE_OFF;
            }
            OrTrig = false;
            // Allocates the hover arrays and hooks the wheel event. It must precede any MouseMove,
            // which indexes those arrays.
            InitializeMouseControls();
            for (int i = 0; i < ChannelEnabled.Length; i++)
            {
                ChannelEnabled[i] = true;
            }
        }

        /* 外部刺激 */
        public void VControl(BrameVo.VCONTROL_TYPE ct, BrameVo.VCONTROL_ACTION ca, int ch, int val)
        {
            // Only the sign of val matters. TURN with a positive value steps one way and a
            // negative value the other, one step per call whatever the size, and zero does
            // nothing. PRESS resets offset, trigger type or trigger level. VDIV has no PRESS
            // action.
            if (ct == BrameVo.VCONTROL_TYPE.VCONTROL_VDIV)
            {
                if (ca == BrameVo.VCONTROL_ACTION.VCONTROL_TURN)
                {
                    if (val > 0) VDivUp(ch);
                    if (val < 0) VDivDown(ch);

                }
            }
            if (ct == BrameVo.VCONTROL_TYPE.VCONTROL_OFFSET)
            {
                if (ca == BrameVo.VCONTROL_ACTION.VCONTROL_TURN)
                {
                    if (val > 0) VOffsetUp(ch);
                    if (val < 0) VOffsetDown(ch);
                }
                if (ca == BrameVo.VCONTROL_ACTION.VCONTROL_PRESS)
                {
                    VOffsetReset(ch);
                }
            }
            if (ct == BrameVo.VCONTROL_TYPE.VCONTROL_TRIGTYPE)
            {
                if (ca == BrameVo.VCONTROL_ACTION.VCONTROL_TURN)
                {
                    TrigTypeChange(ch, val);
                }
                if (ca == BrameVo.VCONTROL_ACTION.VCONTROL_PRESS)
                {
                    TrigTypeReset(ch);
                }
            }
            if (ct == BrameVo.VCONTROL_TYPE.VCONTROL_TRIGLEVEL)
            {
                if (ca == BrameVo.VCONTROL_ACTION.VCONTROL_TURN)
                {
                    TrigLevelChange(ch, val);
                }
                if (ca == BrameVo.VCONTROL_ACTION.VCONTROL_PRESS)
                {
                    TrigLevelReset(ch);
                }

            }
        }

        /* 外部からのステータス制御 */

        private void ExttrigChange(int ch, int dir)
        {
            // Steps the external trigger type by one with wraparound. Adding 3 modulo 4 is one
            // step back, so OFF (0) goes back to HIGH (3) and HIGH goes forward to OFF. A dir of 0
            // keeps the type but still sends the command and redraws.
            int et = (int)exttrigStatus[ch];
            if (dir > 0)
            {
                et = (et + 1) % 4;
            }
            else if (dir < 0)
            {
                et = (et + 3) % 4;
            }
            exttrigStatus[ch] = (BrameVo.EXTTRIGTYPE)et;
            string cmd = string.Format("exttrig {0} {1}", mouseEventExtCh, ExtTrigTypeStr[et]);
            BrameVoHdr.BrameVoWrapper.HardwareCommand(cmd, null);
            DrawWave();
        }
        /// <summary>
        /// A smaller index means fewer microvolts per division, so the trace grows. At index 0 the
        /// value stays 1000, yet voltdiv is still rewritten from the table and the screen redrawn.
        /// </summary>
        private void VDivUp(int ch)
        {
            if (pVDivScale[ch] > 0) pVDivScale[ch]--;
            channelStatus[ch].voltdiv = VDivScale[pVDivScale[ch]];
            DrawWave();
        }
        /// <summary>
        /// Moves to a larger volts-per-division value, stopping at the last entry (1000000).
        /// voltdiv is always reloaded from the table, so a voltdiv set off-table snaps onto it
        /// here.
        /// </summary>
        private void VDivDown(int ch)
        {
            if (pVDivScale[ch] < VDivScale.Length - 1) pVDivScale[ch]++;
            channelStatus[ch].voltdiv = VDivScale[pVDivScale[ch]];
            DrawWave();
        }
        /// <summary>
        /// Steps the offset by one tenth of a division using integer division. At 20000 µV/div each
        /// step adds 2000 µV, which moves the trace up a tenth of a grid line.
        /// </summary>
        private void VOffsetUp(int ch)
        {
            channelStatus[ch].offset += (channelStatus[ch].voltdiv / 10);
            DrawWave();
        }
        private void VOffsetDown(int ch)
        {
            channelStatus[ch].offset -= (channelStatus[ch].voltdiv / 10);
            DrawWave();
        }
        /// <summary>
        /// Puts the channel's zero back on the centre grid line. A left click on the offset field
        /// calls this, and so does a VControl PRESS.
        /// </summary>
        private void VOffsetReset(int ch)
        {
            channelStatus[ch].offset = 0;
            DrawWave();
        }
        /// <summary>
        /// Cycles modulo 8. Stepping up from index 7 returns to 0 (OFF), and stepping down from 0
        /// lands on 7. The tooltip shows the new name 12 pixels right of and 8 pixels above the
        /// pointer.
        /// </summary>
        private void TrigTypeChange(int ch, int dir)
        {
            int tt = (int)channelStatus[ch].trigtype;
            if (dir > 0)
            {
                tt = (tt + 1) % 8;
            }
            else if (dir < 0)
            {
                tt = (tt + 7) % 8;
            }
            toolTip1.Show(TrigTypeStr[tt], this, CursorX + 12, CursorY - 8);
            toolTip1.InitialDelay = 0;
            channelStatus[ch].trigtype = (BrameVo.TRIGTYPE)tt;
            // The settrig command takes a one-based channel, the type name and the level in ADC
            // counts. Channel index 2 at level 2048 with RISE gives "settrig 3 RISE 2048".
            String cmd = String.Format("settrig {0} {1} {2}", ch + 1, TrigTypeStr[tt], channelStatus[ch].triglevel);
            BrameVoHdr.BrameVoWrapper.HardwareCommand(cmd, null);
            DrawWave();

        }
        /// <summary>
        /// Switches triggering off for the channel but keeps triglevel, so picking a type again
        /// restores the previous level.
        /// </summary>
        private void TrigTypeReset(int ch)
        {
            channelStatus[ch].trigtype = BrameVo.TRIGTYPE.TRIGTYPE_OFF;
            int tt = (int)channelStatus[ch].trigtype;
            String cmd = String.Format("settrig {0} {1} {2}", ch + 1, TrigTypeStr[tt], channelStatus[ch].triglevel);
            BrameVoHdr.BrameVoWrapper.HardwareCommand(cmd, null);
            DrawWave();
        }
        /// <summary>
        /// The step is one tenth of a division converted to ADC counts. If that tenth is smaller
        /// than the voltage of one count ((maxvolt - minvolt) / fullscale), one count's voltage is
        /// used instead, so the step is never smaller than one count. The result is clamped to
        /// 0..fullscale. This needs viewdata to be loaded.
        /// </summary>
        private void TrigLevelChange(int ch, int delta)
        {
            if (viewdata == null) return;
            // voltdiv is in microvolts, so this is volts for a tenth of a division: 20000 µV/div
            // gives 0.002 V.
            double vdv = (double)channelStatus[ch].voltdiv / 1000.0 / 1000.0 / 10.0;
            int tt = (int)channelStatus[ch].trigtype;
            if (vdv < (viewdata.ch[ch].maxvolt - viewdata.ch[ch].minvolt) / viewdata.ch[ch].fullscale)
            {
                vdv = (viewdata.ch[ch].maxvolt - viewdata.ch[ch].minvolt) / viewdata.ch[ch].fullscale;
            }
            int de = (int)BrameVo.Map(vdv, 0, viewdata.ch[ch].maxvolt - viewdata.ch[ch].minvolt, 0, viewdata.ch[ch].fullscale);

            if (delta > 0)
            {
                channelStatus[ch].triglevel += de;
                if (channelStatus[ch].triglevel > viewdata.ch[ch].fullscale) channelStatus[ch].triglevel = viewdata.ch[ch].fullscale;
            }
            else if (delta < 0)
            {
                channelStatus[ch].triglevel -= de;
                if (channelStatus[ch].triglevel < 0) channelStatus[ch].triglevel = 0;
            }
            string cmd = string.Format("settrig {0} {1} {2}", ch + 1, TrigTypeStr[tt], channelStatus[ch].triglevel);
            BrameVoHdr.BrameVoWrapper.HardwareCommand(cmd, null);
            DrawWave();
        }
        /// <summary>
        /// Puts the level at mid-scale using integer division, so a fullscale of 4095 gives 2047.
        /// The current trigger type is sent along with it.
        /// </summary>
        private void TrigLevelReset(int ch)
        {
            channelStatus[ch].triglevel = viewdata.ch[ch].fullscale / 2;
            int tt = (int)channelStatus[ch].trigtype;
            string cmd = String.Format("settrig {0} {1} {2}", ch + 1, TrigTypeStr[tt], channelStatus[ch].triglevel);
            BrameVoHdr.BrameVoWrapper.HardwareCommand(cmd, null);
            DrawWave();
        }
        /// <summary>
        /// Only records the flag. The effect starts at the next DrawWave.
        /// </summary>
        public void SetPersistence(bool on)
        {
            this.Persistence = on;
        }
        /// <summary>
        /// Chooses units by size. Below 1e-5 V it uses µV with one decimal (0.0000042 gives
        /// "4.2uV"). Below 0.01 V it uses mV with three decimals (0.0042 gives "4.200mV").
        /// Otherwise it uses volts (0.042 gives "0.042V").
        /// </summary>
        private string engVoltage(double v)
        {
            if (Math.Abs(v) < 0.00001)
                return ((v * 1000.0 * 1000.0).ToString("0.0") + "uV");
            if (Math.Abs(v) < 0.01)
                return ((v * 1000.0).ToString("0.000") + "mV");
            return (v.ToString("0.000") + "V");

        }
        /// <summary>
        /// Draws onto the bitmap the PictureBox already shows and creates one at the control's size
        /// only when there is none. ZScope_Resize disposes it so that the next call builds one at
        /// the new size. DrawGrid must run first because it may call MagAutoX and resets ViewEnd,
        /// and the later layers map times with that view.
        /// </summary>
        public void DrawWave()
        {
            /* 背景 */
            Bitmap backBmp = (Bitmap)pictureBox1.Image;
            if (backBmp == null)
            {
                backBmp = new Bitmap(pictureBox1.Width, pictureBox1.Height, PixelFormat.Format32bppRgb);
            }
            // Reloaded here so that every layer drawn below uses the same palette.
            Palette = BrameVo.CurrentPalette;
            DrawGrid(backBmp);
            DrawStatus(backBmp);
            DrawCursor(backBmp);
            DrawWaveRaw(backBmp);
            pictureBox1.Image = backBmp;
            DrawGlobalMouseRectangle();
        }
        /// <summary>
        /// Paints the background, the plot box and 11 horizontal grid lines, then the header
        /// (title, capture time, clock, time per division, length, status word). It then fixes
        /// ViewEnd from xDiv and draws the vertical time grid with labels. Without data it stops
        /// after the grid.
        /// </summary>
        private void DrawGrid(Bitmap backBmp)
        {
            var g = Graphics.FromImage(backBmp);
            // Covers everything from the top down to the start of the status panel, including the
            // strip where the time labels and cursor readouts go, so those are cleared each
            // redraw.
            var rect = new Rectangle(
            0, 0,
            backBmp.Width, backBmp.Height - BottomMargin + StatusBase);
            var ForeGroundColor = new SolidBrush(Palette.ForeGround);
            var printfont2 = new System.Drawing.Font("Couriel", 10.0f);

            // In persistence mode only the header strip is cleared. The old traces and grid
            // remain, and new traces pile on top.
            if (!Persistence)
            {
                g.FillRectangle(new SolidBrush(Palette.BackGround), rect);
            }
            else
            {
                g.FillRectangle(
                new SolidBrush(Palette.BackGround),
                new Rectangle(
                0, 0,
                backBmp.Width, TopMargin));
            }
            if (!Persistence)
            {
                rect = new Rectangle(
                LeftMargin,
                TopMargin,
                backBmp.Width - LeftMargin - RightMargin,
                backBmp.Height - TopMargin - BottomMargin);
                g.FillRectangle(new SolidBrush(Palette.InnerBackGround), rect);
                g.DrawRectangle(new Pen(Palette.ForeGround), rect);
            }
            var p = new Pen(Palette.Axis);

            if (!Persistence)
            {
                for (int i = 0; i <= 10; i++)
                {
                    if (i == 0 || i == 10)
                    {
                        p.Color = Palette.Axis;
                        p.Width = 2.0f;
                        p.DashStyle = DashStyle.Solid;

                    }
                    else if (i == 5)
                    {
                        p.Color = Palette.Axis;
                        p.Width = 2.0f;
                        p.DashStyle = DashStyle.DashDotDot;

                    }
                    else
                    {
                        p.Color = Palette.SubAxis;
                        p.Width = 1.0f;
                        p.DashStyle = DashStyle.Dash;
                    }
                    g.DrawLine(
                    p,
                    new Point(
                    LeftMargin,
                    TopMargin + i * (backBmp.Height - TopMargin - BottomMargin) / 10),
                    new Point(
                    backBmp.Width - RightMargin,
                    TopMargin + i * (backBmp.Height - TopMargin - BottomMargin) / 10));
                }
            }
            g.DrawRectangle(new Pen(Palette.ForeGround), rect);
            // Without a capture nothing below applies. The header, the view recalculation and the
            // time axis all read viewdata.
            if (viewdata == null) return;

            var bigf = new System.Drawing.Font("Couriel", 12, FontStyle.Bold);

            var smallf = new System.Drawing.Font("Couriel", 12);
            int px = 0;

            var addInfo = viewdata.additionalInfo;

            // Each header item is drawn at px, which then advances by the measured text width plus
            // 10 pixels, so the items sit left to right without overlap.
            string msg = addInfo.title;
            g.DrawString(msg, bigf, ForeGroundColor, 0, 0);
            var sz = g.MeasureString(msg, bigf);
            px += (int)sz.Width + 10;

            msg = addInfo.capturedDateTime.ToString();
            g.DrawString(msg, smallf, ForeGroundColor, px, 0);
            sz = g.MeasureString(msg, smallf);
            px += (int)sz.Width + 10;

            // Blinking statuses alternate on the parity of the current second. Even seconds draw
            // coloured text, and odd seconds draw background-coloured text on a filled box. The
            // blink therefore only shows as long as redraws keep coming.
            var dt = System.DateTime.Now;

            msg = String.Format("Clk:{0}MHz    ", addInfo.samplingFreqMHz);

            msg += BrameVo.TimeString(xDiv, true) + "/div    ";

            msg += String.Format("Len:{0}    ", viewdata.length);
            g.DrawString(msg, bigf, ForeGroundColor, px, 0);
            sz = g.MeasureString(msg, bigf);
            px += (int)sz.Width + 10;

            // Values not listed, including any later additions to WaveStatus, fall to the grey
            // NOWAVE label.
            switch (addInfo.waveStat)
            {
                case AdditionalInfo.WaveStatus.CAPTERR:
                    msg = "CAPTERR";
                    if ((dt.Second & 1) == 0)
                    {
                        g.DrawString(msg, bigf, new SolidBrush(Palette.ErrorStop), px, 0);
                    }
                    else
                    {
                        sz = g.MeasureString(msg, bigf);
                        g.FillRectangle(new SolidBrush(Palette.ErrorStop), px, 0, sz.Width, sz.Height);
                        g.DrawString(msg, bigf, new SolidBrush(Palette.BackGround), px, 0);
                    }
                    break;
                case AdditionalInfo.WaveStatus.FILEWAVE:
                    msg = "FILEWAVE";
                    g.DrawString(msg, bigf, new SolidBrush(Color.SkyBlue), px, 0);
                    break;
                case AdditionalInfo.WaveStatus.RUN:
                    msg = "RUN";
                    g.DrawString(msg, bigf, new SolidBrush(Palette.SuccessRun), px, 0);
                    break;
                case AdditionalInfo.WaveStatus.TRIGGERED:
                    msg = "TRIGGERD";
                    g.DrawString(msg, bigf, new SolidBrush(Palette.SuccessRun), px, 0);
                    break;
                case AdditionalInfo.WaveStatus.STOP:
                    msg = "●STOP";
                    g.DrawString(msg, bigf, new SolidBrush(Palette.ErrorStop), px, 0);
                    sz = g.MeasureString(msg, bigf);
                    break;
                case AdditionalInfo.WaveStatus.TRIGWAIT:
                    msg = "TRIGWAIT";
                    if ((dt.Second & 1) == 0)
                    {
                        g.DrawString(msg, bigf, new SolidBrush(Palette.Warning), px, 0);
                    }
                    else
                    {
                        sz = g.MeasureString(msg, bigf);
                        g.FillRectangle(new SolidBrush(Palette.Warning), px, 0, sz.Width, sz.Height);
                        g.DrawString(msg, bigf, new SolidBrush(Palette.BackGround), px, 0);
                    }
                    break;
                case AdditionalInfo.WaveStatus.TESTWAVE:
                    msg = "TESTWAVE";
                    g.DrawString(msg,bigf, new SolidBrush(Color.SkyBlue), px, 0);
                    break;
                case AdditionalInfo.WaveStatus.EQSAMPLE:
                    msg = "EQSAMPLE";
                    g.DrawString(msg, bigf, new SolidBrush(Palette.SuccessRun), px, 0);
                    break;
                case AdditionalInfo.WaveStatus.ANOTHER:
                    msg = "ANOTHER RUN";
                    if ((dt.Second & 1) == 0)
                    {
                        g.DrawString(msg, bigf, new SolidBrush(Palette.ErrorStop), px, 0);
                    }
                    else
                    {
                        sz = g.MeasureString(msg, bigf);
                        g.FillRectangle(new SolidBrush(Palette.ErrorStop), px, 0, sz.Width, sz.Height);
                        g.DrawString(msg, bigf, new SolidBrush(Palette.BackGround), px, 0);
                    }
                    break;
                default:
                    msg = "NOWAVE";
                    g.DrawString(msg, bigf, new SolidBrush(Color.Gray), px, 0);
                    break;
            }
            sz = g.MeasureString(msg, bigf);
            px += (int)sz.Width + 10;

            /* 範囲の最大に近ければ自動拡大 */
            long diff = ViewEnd - ViewStart;
            // A zero-width view (a new control, or after SetRawWaves(null)) is first widened to
            // the whole capture. The next line then forces ViewEnd to exactly ten divisions after
            // ViewStart on every redraw.
            if (diff == 0) { MagAutoX(); }
            /* Div=0.1*ViewSpan */
            ViewEnd = ViewStart + xDiv * 10;
            int width = (backBmp.Width - RightMargin - LeftMargin);
            long cross;
            // The first candidate grid line is ViewStart rounded to a multiple of xDiv: ViewStart
            // 12345 with xDiv 5000 gives 10000. Because C# division truncates toward zero, a
            // negative ViewStart rounds up instead. Lines that map left of the plot are skipped by
            // the v >= 0 test below.
            if (xDiv == 0)
                cross = 0;
            else
                cross = (ViewStart / xDiv) * xDiv;
            p.Width = 1.0f;
            p.Color = Palette.Axis;
            p.DashStyle = DashStyle.Dot;

            /* 時間軸の描画 */
            while (true)
            {
                // The only exits are a NaN position and a position more than one pixel past the
                // right edge. Each line drawn gets its time label just below the plot at its left
                // side.
                double vt = BrameVo.Map(cross, ViewStart, ViewEnd, 0, width);
                if (double.IsNaN(vt))
                {
                    break;
                }
                if (vt > ((double)width + 1.0))
                {
                    break;
                }
                var v = (int)vt;
                if (v >= 0)
                {
                    g.DrawLine(p, new Point(LeftMargin + v, TopMargin), new Point(LeftMargin + v, backBmp.Height - BottomMargin));

                    string msg1 = BrameVo.TimeString(cross, true);
                    g.DrawString(msg1, printfont2, ForeGroundColor, LeftMargin + v, backBmp.Height - BottomMargin + 2);
                }
                cross += xDiv;
            }
            g.Dispose();

        }

        /// <summary>
        /// Draws the two time cursors as dashed vertical lines with boxed time labels 18 pixels
        /// below the plot. When both are enabled and pass the range test, it also draws a connector
        /// between them, small chevrons at the inner label edges, and the absolute time difference
        /// midway. The difference is drawn last so it sits on top of the connector.
        /// </summary>
        private void DrawCursor(Bitmap backBmp)
        {
            if (viewdata == null) return;
            int width = backBmp.Width - RightMargin - LeftMargin;
            var g = Graphics.FromImage(backBmp);

            var printfont2 = new System.Drawing.Font("Arial", 10.0f);

            // Cursor times are mapped into control x coordinates spanning the plot, and the tests
            // below compare those positions with the plot's span, LeftMargin..LeftMargin + width.
            var tx1 = (int)BrameVo.Map(CursorX1.Value, ViewStart, ViewEnd, LeftMargin, Width - RightMargin);
            var tx2 = (int)BrameVo.Map(CursorX2.Value, ViewStart, ViewEnd, LeftMargin, Width - RightMargin);

            var Pen = new Pen(Palette.Cursor);
            Pen.DashStyle = DashStyle.Dash;

            var InfoPanel = new SolidBrush(Palette.InfoPanel);
            var BackGround = new SolidBrush(Palette.BackGround);

            var border = new Pen(Color.Gray);
            var connector = new Pen(Color.LightGray);
            connector.Width = 2.0f;
            /* Cursor間時間 */
            if ((tx1 >= LeftMargin && tx1 <= LeftMargin + width && tx2 >= LeftMargin && tx2 <= LeftMargin + width) &&
            CursorX1.Enable && CursorX2.Enable)
            {
                // Math.Abs makes the readout the same whichever cursor is on the left: X1 = 3000
                // and X2 = 1000 both give 2000.
                string s = BrameVo.TimeString(Math.Abs(CursorX1.Value - CursorX2.Value), true);
                var sz = g.MeasureString(s, printfont2);

                g.DrawLine(connector, tx1, pictureBox1.Height - BottomMargin + 18 + (int)(sz.Height / 2),
                tx2, pictureBox1.Height - BottomMargin + 18 + (int)(sz.Height / 2));

            }
            if (tx1 >= LeftMargin && tx1 <= LeftMargin + width && CursorX1.Enable)
            {
                g.DrawLine(Pen, tx1, TopMargin, tx1, pictureBox1.Height - BottomMargin + 18);

                string msg = BrameVo.TimeString(CursorX1.Value, true);
                var sz = g.MeasureString(msg, printfont2);

                g.FillRectangle(InfoPanel, tx1 - sz.Width / 2, pictureBox1.Height - BottomMargin + 18, sz.Width, sz.Height);
                g.DrawRectangle(border, tx1 - sz.Width / 2, pictureBox1.Height - BottomMargin + 18, sz.Width, sz.Height);
                g.DrawString(msg, printfont2, BackGround, tx1 - sz.Width / 2, pictureBox1.Height - BottomMargin + 18);

                // The chevron on the right side of the X1 label points toward X2 only when X2 is
                // also in range. It is placed at the label's right edge, half the label height
                // down.
                if (tx2 >= LeftMargin && tx2 <= LeftMargin + width)
                {
                    /* 固定側 */
                    g.DrawLine(connector,
                    tx1 + sz.Width / 2, (pictureBox1.Height - BottomMargin + 18 + (int)(sz.Height / 2)),
                    tx1 + sz.Width / 2 + 4, (pictureBox1.Height - BottomMargin + 18 + (int)(sz.Height / 2) - 4));
                    g.DrawLine(connector,
                    tx1 + sz.Width / 2, (pictureBox1.Height - BottomMargin + 18 + (int)(sz.Height / 2)),
                    tx1 + sz.Width / 2 + 4, (pictureBox1.Height - BottomMargin + 18 + (int)(sz.Height / 2) + 4));
                }

            }
            if (tx2 >= LeftMargin && tx2 <= LeftMargin + width && CursorX2.Enable)
            {
                g.DrawLine(Pen, tx2, TopMargin, tx2, pictureBox1.Height - BottomMargin + 18);

                string msg = BrameVo.TimeString(CursorX2.Value, true);
                var sz = g.MeasureString(msg, printfont2);

                g.FillRectangle(InfoPanel, tx2 - sz.Width / 2, pictureBox1.Height - BottomMargin + 18, sz.Width, sz.Height);
                g.DrawRectangle(border, tx2 - sz.Width / 2, pictureBox1.Height - BottomMargin + 18, sz.Width, sz.Height);
                g.DrawString(msg, printfont2, BackGround, tx2 - sz.Width / 2, pictureBox1.Height - BottomMargin + 18);

                if (tx1 >= LeftMargin && tx1 <= LeftMargin + width)
                {
                    /* 固定側 */
                    g.DrawLine(connector,
                    tx2 - sz.Width / 2, (pictureBox1.Height - BottomMargin + 18 + (int)(sz.Height / 2)),
                    tx2 - sz.Width / 2 - 4, (pictureBox1.Height - BottomMargin + 18 + (int)(sz.Height / 2) - 4));
                    g.DrawLine(connector,
                    tx2 - sz.Width / 2, (pictureBox1.Height - BottomMargin + 18 + (int)(sz.Height / 2)),
                    tx2 - sz.Width / 2 - 4, (pictureBox1.Height - BottomMargin + 18 + (int)(sz.Height / 2) + 4));

                }

            }
            // The difference label is drawn after both cursor labels, so it is not hidden by them.
            // It is centred on the midpoint of the two cursor positions.
            if (tx1 >= LeftMargin && tx1 <= LeftMargin + width && tx2 >= LeftMargin && tx2 <= LeftMargin + width &&
            CursorX1.Enable && CursorX2.Enable)
            {
                string s = BrameVo.TimeString(Math.Abs(CursorX1.Value - CursorX2.Value), true);
                var sz = g.MeasureString(s, printfont2);

                // Midpoint of the two cursor x positions in integer pixels: 100 and 301 give 200.
                var cpx = (tx1 + tx2) / 2;

                g.FillRectangle(new SolidBrush(Color.FromArgb(255, 3, 24, 48)), cpx - sz.Width / 2, pictureBox1.Height - BottomMargin + 18, sz.Width, sz.Height);
                g.DrawString(s, printfont2, new SolidBrush(Palette.ForeGround), cpx - sz.Width / 2, pictureBox1.Height - BottomMargin + 20);

            }

            g.Dispose();
        }
        /// <summary>
        /// Repaints the status panel below the plot. It draws row labels, one column per channel
        /// (CH number, V/div, offset, trigger icon and level, rate, pedestal), four external
        /// trigger columns, the global AND/OR mode and the temperature. It also draws the
        /// trigger-position marker in the plot. MouseMove calls it alone to refresh hover
        /// highlights without redrawing traces.
        /// </summary>
        private void DrawStatus(Bitmap backBmp)
        {
            if (!EnableStatus) return;
            var g = Graphics.FromImage(backBmp);
            var rect = new Rectangle(
            0, backBmp.Height - BottomMargin + StatusBase,
            backBmp.Width, BottomMargin - StatusBase);
            var ForeGroundColor = new SolidBrush(Palette.ForeGround);
            var printfont2 = new System.Drawing.Font("Couriel", 10.0f);

            g.FillRectangle(new SolidBrush(Palette.BackGround), rect);

            /* V/div */
            string[] lb = { "V/div", "offset", "TRIG", "Rate", "Ped" };
            // Rows are 18 pixels apart starting 20 pixels below the panel top. MouseMove's hit
            // rows use the same spacing, so the two must change together.
            for (int j = 0; j < lb.Length; j++)
            {
                g.DrawString(
                lb[j], printfont2,
                ForeGroundColor,
                LeftMargin - 30,
                backBmp.Height - BottomMargin + StatusBase + 20 + j * 18);
            }
            // One tenth of the plot width per column. Channels 0..7 fill the first eight columns,
            // and the external triggers start at column 8. At the default 800-pixel width a column
            // is (800 - 80) / 10 = 72 pixels.
            int MCHSTEP = (backBmp.Width - LeftMargin - RightMargin) / 10;
            int GY = 18;


            String msg;
            Pen p = new Pen(Color.DarkGray);
            for (int i = 0; viewdata != null && i < viewdata.maxch; i++)
            {
                // Columns are drawn for viewdata.maxch channels. With no capture the loop does not
                // run and only the external and global fields appear.
                p.Color = Palette.ChannelColor[i];
                /* CH number */
                msg = string.Format("CH{0}", (i + 1));
                Brush bk = (i == 2 || i == 3 || i == 5 ? new SolidBrush(Palette.BackGround) : new SolidBrush(Palette.BackGround));

                if (mouseOnChNumber[i])
                {

                    var use = (int)g.MeasureString(
                     msg, printfont2).Width;
                    g.FillRectangle(new SolidBrush(Palette.ChannelColor[i]),
                    new Rectangle(LeftMargin + 25 + i * MCHSTEP,
                    backBmp.Height - BottomMargin + StatusBase + 5,
                    use,
                    GY));

                    g.DrawString(
                    msg, printfont2,
                    bk,
                    new Point(
                    LeftMargin + 25
                    + i * MCHSTEP,
                    backBmp.Height - BottomMargin + StatusBase + 5));
                }
                else
                {
                    g.DrawString(
                    msg, printfont2,
                    new SolidBrush(Palette.ChannelColor[i]),
                    new Point(
                    LeftMargin + 25
                    + i * MCHSTEP,
                    backBmp.Height - BottomMargin + StatusBase + 5));
                }

                if (viewdata == null) continue;

                /* ボルトスケール */
                int FY = backBmp.Height - BottomMargin + StatusBase + 20;
                // voltdiv in microvolts becomes volts. Below 1 V it is shown in whole millivolts
                // (20000 gives "20mV/Div"), otherwise in volts with two decimals (1000000 gives
                // "1.00V/Div").
                double voltscale = channelStatus[i].voltdiv / 1000.0 / 1000.0;
                if (voltscale < 1.0)
                {
                    msg = (voltscale * 1000.0).ToString("0") + "mV/Div";
                }
                else
                {
                    msg = voltscale.ToString("0.00") + "V/Div";
                }

                if (mouseOnVdiv[i])
                {
                    g.FillRectangle(new SolidBrush(Palette.ChannelColor[i]),
                    new Rectangle(LeftMargin + 5 + i * MCHSTEP, FY, MCHSTEP, GY));

                    g.DrawString(
                    msg, printfont2,
                    bk,
                    new Point(
                    LeftMargin + 5
                    + i * MCHSTEP,
                    FY));
                }
                else
                {
                    g.DrawString(
                    msg, printfont2,
                    new SolidBrush(Palette.ChannelColor[i]),
                    new Point(
                    LeftMargin + 5
                    + i * MCHSTEP,
                    FY));
                }


                /* オフセット */
                FY += 18;
                // Same microvolt units as voltdiv. Every value below 1 V, negatives included, goes
                // to the millivolt branch: 2000 gives "2.00mV" and -1500000 gives "-1500.00mV".
                double offset = channelStatus[i].offset / 1000.0 / 1000.0;
                if (offset < 1.0)
                {
                    msg = (offset * 1000.0).ToString("0.00") + "mV";
                }
                else
                {
                    msg = offset.ToString("0.00") + "V";
                }


                if (mouseOnOffset[i])
                {
                    g.FillRectangle(new SolidBrush(Palette.ChannelColor[i]),
                    new Rectangle(LeftMargin + 5 + i * MCHSTEP, FY, MCHSTEP, GY));

                    g.DrawString(
                    msg, printfont2,
                    bk,
                    new Point(
                    LeftMargin + 5
                    + i * MCHSTEP,
                    FY));
                }
                else
                {
                    g.DrawString(
                    msg, printfont2,
                    new SolidBrush(Palette.ChannelColor[i]),
                    new Point(
                    LeftMargin + 5
                    + i * MCHSTEP,
                    FY));
                }

                /* TRIGGER TYPE */
                FY += 18;
                // The trigger row has a 20-pixel-wide icon cell followed by the level text.
                // MouseMove splits its hit test at the same 20-pixel boundary, so the wheel edits
                // the type over the icon and the level over the text.
                BrameVo.TRIGTYPE trigtype = channelStatus[i].trigtype;


                if (mouseOnTrigType[i])
                {
                    g.FillRectangle(new SolidBrush(Palette.ChannelColor[i]),
                    new Rectangle(LeftMargin + 5 + i * MCHSTEP, FY, 20, GY));
                }

                int ix = LeftMargin + 5 + i * MCHSTEP;
                int iy = FY + 2;
                // The icon height is GY - 8 = 10 pixels. Most shapes add a horizontal line at
                // mid-height that stands for the level.
                int iz = GY - 8;
                if (mouseOnTrigType[i]) p.Color = Palette.BackGround; else p.Color = Palette.ChannelColor[i];

                switch (trigtype)
                {
                    case BrameVo.TRIGTYPE.TRIGTYPE_OFF:


                        g.DrawLine(p, ix + 8, iy + iz / 2, ix + 12, iy + iz / 2);
                        break;
                    case BrameVo.TRIGTYPE.TRIGTYPE_UPPER:

                        g.DrawLine(p, ix, iy + iz, ix + 4, iy + iz);
                        g.DrawLine(p, ix + 4, iy + iz, ix + 8, iy);
                        g.DrawLine(p, ix + 8, iy, ix + 12, iy);
                        g.DrawLine(p, ix + 12, iy, ix + 16, iy + iz);
                        g.DrawLine(p, ix + 16, iy + iz, ix + 20, iy + iz);

                        g.DrawLine(p, ix, iy + iz / 2, ix + 20, iy + iz / 2);
                        break;
                    case BrameVo.TRIGTYPE.TRIGTYPE_LOWER:

                        g.DrawLine(p, ix, iy, ix + 4, iy);
                        g.DrawLine(p, ix + 4, iy, ix + 8, iy + iz);
                        g.DrawLine(p, ix + 8, iy + iz, ix + 12, iy + iz);
                        g.DrawLine(p, ix + 12, iy + iz, ix + 16, iy);
                        g.DrawLine(p, ix + 16, iy, ix + 20, iy);

                        g.DrawLine(p, ix, iy + iz / 2, ix + 20, iy + iz / 2);
                        break;
                    case BrameVo.TRIGTYPE.TRIGTYPE_RISE:

                        g.DrawLine(p, ix, iy + iz, ix + 4, iy + iz);
                        g.DrawLine(p, ix + 4, iy + iz, ix + 16, iy);
                        g.DrawLine(p, ix + 16, iy, ix + 20, iy);

                        g.DrawLine(p, ix, iy + iz / 2, ix + 20, iy + iz / 2);
                        break;
                    case BrameVo.TRIGTYPE.TRIGTYPE_FALL:

                        g.DrawLine(p, ix, iy, ix + 4, iy);
                        g.DrawLine(p, ix + 4, iy, ix + 16, iy + iz);
                        g.DrawLine(p, ix + 16, iy + iz, ix + 20, iy + iz);

                        g.DrawLine(p, ix, iy + iz / 2, ix + 20, iy + iz / 2);
                        break;
                    case BrameVo.TRIGTYPE.TRIGTYPE_CROSS:

                        g.DrawLine(p, ix, iy + iz, ix + 4, iy + iz);
                        g.DrawLine(p, ix + 4, iy + iz, ix + 16, iy);
                        g.DrawLine(p, ix + 16, iy, ix + 20, iy);
                        g.DrawLine(p, ix, iy, ix + 4, iy);
                        g.DrawLine(p, ix + 4, iy, ix + 16, iy + iz);
                        g.DrawLine(p, ix + 16, iy + iz, ix + 20, iy + iz);

                        g.DrawLine(p, ix, iy + iz / 2, ix + 20, iy + iz / 2);
                        break;
                    case BrameVo.TRIGTYPE.TRIGTYPE_DISCRI:

                        g.DrawLine(p, ix, iy, ix + 4, iy);
                        g.DrawLine(p, ix + 4, iy, ix + 4, iy + iz);
                        g.DrawLine(p, ix + 4, iy + iz, ix + 6, iy + iz - 4);
                        g.DrawLine(p, ix + 6, iy + iz - 4, ix + 10, iy + iz - 8);
                        g.DrawLine(p, ix + 10, iy + iz - 8, ix + 14, iy + iz - 10);
                        g.DrawLine(p, ix + 14, iy + iz - 10, ix + 16, iy);
                        g.DrawLine(p, ix + 16, iy, ix + 20, iy);

                        g.DrawLine(p, ix, iy + iz / 2, ix + 20, iy + iz / 2);
                        break;
                    case BrameVo.TRIGTYPE.TRIGTYPE_LINKAGE:

                        g.DrawLine(p, ix + 4, iy + iz / 2, ix + 16, iy + iz / 2);
                        g.DrawLine(p, ix + 12, iy + iz / 2 - 4, ix + 16, iy + iz / 2);
                        g.DrawLine(p, ix + 12, iy + iz / 2 + 4, ix + 16, iy + iz / 2);
                        break;
                    case BrameVo.TRIGTYPE.TRIGTYPE_USER:

                        g.DrawLine(p, ix + 6, iy + 2, ix + 6, iy + iz - 4);
                        g.DrawLine(p, ix + 6, iy + iz - 4, ix + 8, iy + iz);
                        g.DrawLine(p, ix + 8, iy + iz, ix + 12, iy + iz);
                        g.DrawLine(p, ix + 12, iy + iz, ix + 14, iy + iz - 4);
                        g.DrawLine(p, ix + 14, iy + 2, ix + 14, iy + iz - 4);
                        break;
                }

                // OFF, LINKAGE and USER show no level. The other types show triglevel converted
                // from counts to volts over the channel's minvolt..maxvolt range.
                switch (trigtype)
                {
                    case BrameVo.TRIGTYPE.TRIGTYPE_OFF:
                    case BrameVo.TRIGTYPE.TRIGTYPE_LINKAGE:
                    case BrameVo.TRIGTYPE.TRIGTYPE_USER:
                        break;
                    default:
                        int lvl = channelStatus[i].triglevel;
                        msg = BrameVo.Map(lvl, 0, viewdata.ch[i].fullscale, viewdata.ch[i].minvolt, viewdata.ch[i].maxvolt).ToString("0.000") + "V";


                        if (mouseOnTrigLevel[i])
                        {
                            g.FillRectangle(new SolidBrush(Palette.ChannelColor[i]),
                            new Rectangle(LeftMargin + 5 + i * MCHSTEP + 20, FY, MCHSTEP - 20, GY));

                            g.DrawString(
                            msg, printfont2,
                            bk,
                            new Point(
                            LeftMargin + 5
                            + i * MCHSTEP + 20,
                            FY));
                        }
                        else
                        {
                            g.DrawString(
                            msg, printfont2,
                            new SolidBrush(Palette.ChannelColor[i]),
                            new Point(
                            LeftMargin + 5
                            + i * MCHSTEP + 20,
                            FY));
                        }

                        break;
                }
                FY += 18;
                // The rate and pedestal rows use the same column positions as above. The pedestal
                // is converted from ADC counts to volts like the trigger level.
                int cps = channelStatus[i].cps;
                msg = cps.ToString();
                g.DrawString(
                msg, printfont2,
                new SolidBrush(Palette.ChannelColor[i]),
                new Point(
                LeftMargin + 5
                + i * (backBmp.Width - LeftMargin - RightMargin) / 10,
                FY));

                FY += 18;
                int ped = channelStatus[i].pedlevel;
                double pedv = BrameVo.Map(ped, 0, viewdata.ch[i].fullscale,
                viewdata.ch[i].minvolt, viewdata.ch[i].maxvolt);
                msg = pedv.ToString("0.000") + "V";
                g.DrawString(
                msg, printfont2,
                new SolidBrush(Palette.ChannelColor[i]),
                new Point(
                LeftMargin + 5
                + i * (backBmp.Width - LeftMargin - RightMargin) / 10,
                FY));
            }
            /* 拡張トリガ 4ch */
            for (int i = 0; i < 4; i++)
            {
                // External trigger columns are 50 pixels apart starting at column 8, with the name
                // row at +5 and the type row at +20. These match the EXT hit boxes in MouseMove.
                p.Color = Palette.ForeGround;
                msg = string.Format("EXT{0}", (i + 1));
                Brush bk = new SolidBrush(Palette.BackGround);
                g.DrawString(
                msg, printfont2,
                new SolidBrush(Palette.ForeGround),
                new Point(
                LeftMargin + 5 + 8 * MCHSTEP + 50 * i,
                backBmp.Height - BottomMargin + StatusBase + 5));
                /* exttrig type */
                int FY = backBmp.Height - BottomMargin + StatusBase + 20;
                // Any value outside the four known members is shown as OFF.
                switch (exttrigStatus[i])
                {
                    case BrameVo.EXTTRIGTYPE.EXTTRIGTYPE_OFF:
                        msg = "OFF";
                        break;
                    case BrameVo.EXTTRIGTYPE.EXTTRIGTYPE_RISE:
                        msg = "RISE";
                        break;
                    case BrameVo.EXTTRIGTYPE.EXTTRIGTYPE_FALL:
                        msg = "FALL";
                        break;
                    case BrameVo.EXTTRIGTYPE.EXTTRIGTYPE_HIGH:
                        msg = "HIGH";
                        break;
                    default:
                        msg = "OFF";
                        break;
                }
                if (mouseOnExtTrigType[i])
                {
                    var use = (int)g.MeasureString(
                     msg, printfont2).Width;
                    g.FillRectangle(new SolidBrush(Palette.ForeGround),
                    new Rectangle(LeftMargin + 5 + 8 * MCHSTEP + 50 * i,
                    FY,
                    use,
                    GY));

                    g.DrawString(
                    msg, printfont2,
                    bk,
                    new Point(
                    LeftMargin + 5
                    + 8 * MCHSTEP + 50 * i,
                    FY));
                }
                else
                {
                    g.DrawString(
                    msg, printfont2,
                    new SolidBrush(Palette.ForeGround),
                    new Point(
                    LeftMargin + 5
                    + 8 * MCHSTEP + 50 * i,
                    FY));
                }
            }
            /* trigger statsu */
            int ypos = backBmp.Height - BottomMargin + StatusBase + 38;

            // This row sits at panel top + 38. MouseMove's OR/AND hit box uses the same row and
            // spans x = +100 to +150 from the column-8 origin, matching the 50-pixel highlight
            // drawn here.
            msg = "GlobalTrigger";
            g.DrawString(
            msg, printfont2,
            new SolidBrush(Palette.ForeGround),
            new Point(
            LeftMargin + 5
            + 8 * MCHSTEP, ypos));
            msg = OrTrig ? "OR" : "AND";

            if (mouseOnOrTrig)
            {
                int WI = 50;
                g.FillRectangle(new SolidBrush(Palette.ForeGround),
                new Rectangle(LeftMargin + 5 + 8 * MCHSTEP + 100,
                ypos,
                WI,
                GY));

                g.DrawString(
                msg, printfont2,
                new SolidBrush(Palette.BackGround),
                new Point(
                LeftMargin + 5
                + 8 * MCHSTEP + 100,
                ypos));
            }
            else
            {
                g.DrawString(
                msg, printfont2,
                new SolidBrush(Palette.ForeGround),
                new Point(
                LeftMargin + 5
                + 8 * MCHSTEP + 100,
                ypos));
            }

            ypos += GY;
            msg = "Temperature";
            g.DrawString(
            msg, printfont2,
            new SolidBrush(Palette.ForeGround),
            new Point(
            LeftMargin + 5
            + 8 * MCHSTEP, ypos));
            if (viewdata != null)
            {
                msg = String.Format("{0:f1}℃", viewdata.additionalInfo.temperature);
            }

            g.DrawString(
            msg, printfont2,
            new SolidBrush(Palette.ForeGround),
            new Point(
            LeftMargin + 5
            + 8 * MCHSTEP + 100, ypos));
            // Converts the trigger sample index trigpos to a time over the capture, then to a plot
            // pixel. The dashed vertical line and the boxed marker above the plot are drawn only
            // when the view is non-empty and the position lands in range.
            if (viewdata != null)
            {
                ulong tptime = (ulong)BrameVo.Map(viewdata.trigpos,
                0, viewdata.length,
                viewdata.StartTime, viewdata.EndTime);
                int sidepixel = backBmp.Width - RightMargin - LeftMargin;
                int tppos = (int)BrameVo.Map(tptime,
                ViewStart, ViewEnd,
                0, sidepixel);
                // The marker box sits 12 pixels above the plot top so that it stays clear of the
                // traces.
                if (ViewStart != ViewEnd && tppos >= 0 && tppos < pictureBox1.Width)
                {
                    p.DashStyle = DashStyle.Dash;
                    p.Color = Color.LightGray;
                    g.DrawLine(p, LeftMargin + tppos, TopMargin, LeftMargin + tppos, backBmp.Height - BottomMargin);

                    p.DashStyle = DashStyle.Solid;
                    g.DrawRectangle(p, LeftMargin + tppos - 6, TopMargin - 12, 11, 11);
                    p.Width = 2;
                    g.DrawLine(p, LeftMargin + tppos - 4, TopMargin - 10, LeftMargin + tppos + 4, TopMargin - 10);
                    g.DrawLine(p, LeftMargin + tppos, TopMargin - 2, LeftMargin + tppos, TopMargin - 10);
                }
            }
            g.Dispose();
        }
        /// <summary>
        /// For each channel that has data and is enabled, it draws the offset arrow at the left
        /// margin, the trigger-level marker and dashed line, and then the trace. Evenly sampled
        /// (periodic) channels turn each screen column into a sample index. Timestamped channels
        /// walk their time array. A column holding several samples becomes a vertical min-max bar.
        /// </summary>
        private void DrawWaveRaw(Bitmap backBmp)
        {
            if (viewdata == null) return;
            Graphics g = Graphics.FromImage(backBmp);
            Brush brush;
            System.Drawing.Font font = new System.Drawing.Font("Couriel", 10.0f);
            Pen ToC = new Pen(Color.Gray);
            ToC.Width = 1.0f;
            ToC.DashStyle = DashStyle.Solid;
            int sidepixel = backBmp.Width - RightMargin - LeftMargin;
            int pixelheight = backBmp.Height - BottomMargin - TopMargin;

            // Only one nearest-point marker is drawn across all channels. Starting with true when
            // hitdp is -1 suppresses it entirely, and the flag is set after the first marker.
            bool HitPdrawn = (hitdp == -1);
            for (int i = 0; i < viewdata.maxch; i++)
            {
                /* 取得されていなければ次へ */
                if (viewdata.ch[i].data == null)
                    continue;
                /* 表示flag */
                if (!ChannelEnabled[i])
                    continue;

                ToC.Color = Palette.ChannelColor[i];
                brush = new SolidBrush(Palette.ChannelColor[i]);

                /* 開始点 */
                int prevy = 0;
                int prevx = LeftMargin;
                int prevdp = -1;
                // When true, each plotted sample also gets a 3×3 dot. The periodic path turns it
                // on when samples are sparse on screen.
                bool pset = false;

                // The plot spans ±5 divisions around the centre line: vdv * -5 at the bottom edge
                // and vdv * 5 at the top. At 20 mV/div that is -0.1 V to +0.1 V.
                double vdv = (double)channelStatus[i].voltdiv / 1000.0 / 1000.0;
                int fscale = viewdata.ch[i].fullscale;

                // The arrow marks where 0 V plus the offset lands. It is clamped to the plot so an
                // offset off-screen still shows at the top or bottom edge.
                int oy = (int)BrameVo.Map(channelStatus[i].offset / 1000.0 / 1000.0, vdv * -5.0,
                vdv * 5.0, TopMargin + pixelheight, TopMargin);
                if (oy < TopMargin) oy = TopMargin;
                if (oy > TopMargin + pixelheight) oy = TopMargin + pixelheight;
                ToC.Width = 2.0f;
                g.DrawLine(ToC, new Point(LeftMargin - 6, oy), new Point(LeftMargin - 20, oy));
                g.DrawLine(ToC, new Point(LeftMargin - 6, oy), new Point(LeftMargin - 12, oy - 6));
                g.DrawLine(ToC, new Point(LeftMargin - 6, oy), new Point(LeftMargin - 12, oy + 6));
                ToC.Width = 1.0f;
                // The level is converted from counts to volts and then the offset is added, so the
                // marker moves with the trace. The boxed glyph sits just right of the plot and a
                // dashed line crosses it.
                if (channelStatus[i].trigtype != BrameVo.TRIGTYPE.TRIGTYPE_OFF &&
                channelStatus[i].trigtype != BrameVo.TRIGTYPE.TRIGTYPE_LINKAGE)
                {
                    double tl = BrameVo.Map(channelStatus[i].triglevel, 0, fscale,
                    viewdata.ch[i].minvolt, viewdata.ch[i].maxvolt);
                    tl += channelStatus[i].offset / 1000.0 / 1000.0;
                    int ty = (int)BrameVo.Map(tl, vdv * -5.0,
                    vdv * 5.0, TopMargin + pixelheight, TopMargin);
                    if (ty < TopMargin) ty = TopMargin;
                    if (ty > TopMargin + pixelheight) ty = TopMargin + pixelheight;
                    ToC.Width = 2.0f;
                    g.DrawLine(ToC, new Point(backBmp.Width - RightMargin + 3, ty - 4), new Point(backBmp.Width - RightMargin + 11, ty - 4));
                    g.DrawLine(ToC, new Point(backBmp.Width - RightMargin + 7, ty - 4), new Point(backBmp.Width - RightMargin + 7, ty + 4));
                    ToC.Width = 1.0f;
                    g.DrawRectangle(ToC, backBmp.Width - RightMargin + 1, ty - 6, 11, 11);
                    ToC.DashStyle = DashStyle.Dash;
                    g.DrawLine(ToC, new Point(LeftMargin, ty), new Point(backBmp.Width - RightMargin, ty));
                    ToC.DashStyle = DashStyle.Solid;
                }

                long STime = viewdata.StartTime;
                long ETime = viewdata.EndTime;

                bool phead = true;
                // Periodic channels are evenly sampled between StartTime and EndTime, so a sample
                // index follows from the time alone.
                if (viewdata.ch[i].periodic)
                {
                    /* 周期サンプルの場合
                    */
                    int samplesInView = (int)((double)(ViewEnd - ViewStart) / (double)(ETime - STime) * viewdata.length);
                    // samplesInView is the number of samples that fall in the view. A capture
                    // from 0 to 10000 with 1000 samples and a 2000-wide view gives 200. With a
                    // 720-pixel plot, 720 / 200 = 3 allows no dots, while 100 samples gives 7 > 5
                    // and turns dots on.
                    if (samplesInView != 0)
                    {
                        int pixelsPerSample = sidepixel / samplesInView;
                        if (pixelsPerSample > 5)
                        {
                            pset = true;
                        }
                    }
                    // Periodic channels keep every sample in data[0].
                    ushort[] indata = viewdata.ch[i].data[0];
                    // Each screen column is mapped to a time and then to a sample index, and the
                    // loop runs ten columns past the right edge. Columns outside the data or
                    // repeating the previous index are skipped, so each sample index is drawn at
                    // most once.
                    for (int pixel = 0; pixel <= sidepixel + 10; pixel++)
                    {
                        /* 算出 dp,tx */
                        var tm = BrameVo.Map(
                        pixel,
                        0, sidepixel,
                        ViewStart, ViewEnd);
                        int dp = (int)BrameVo.Map(tm, STime, ETime,
                        0, viewdata.length);
                        if (dp >= viewdata.length) continue;
                        if (dp < 0) continue;
                        if (dp == prevdp) continue;

                        // When the index jumps by more than two since the previous column, every
                        // sample in between is scanned and drawn as one vertical min-max bar.
                        // Short spikes then stay visible when many samples share a pixel. A bar of
                        // zero height is set as a single pixel.
                        bool isBarDrawn = false;
                        /* 最大値最小値のサーチ */
                        if ((dp - prevdp) > 2 && prevdp >= 0)
                        {
                            int mi, ma;
                            mi = ma = indata[prevdp];
                            for (int n = prevdp; n <= dp; n++)
                            {
                                if (n >= indata.Length) break;
                                ushort current = indata[n];
                                if (current < mi) mi = current;
                                if (current > ma) ma = current;
                            }
                            double minv =
                            BrameVo.Map(mi, 0.0, fscale,
                            viewdata.ch[i].minvolt, viewdata.ch[i].maxvolt) +
                            (double)channelStatus[i].offset / 1000.0 / 1000.0;
                            double maxv =
                            BrameVo.Map(ma, 0.0, fscale,
                            viewdata.ch[i].minvolt, viewdata.ch[i].maxvolt) +
                            (double)channelStatus[i].offset / 1000.0 / 1000.0;

                            int iminy = (int)BrameVo.Map(minv,
                            vdv * -5, vdv * 5.0,
                            TopMargin + pixelheight, TopMargin);
                            int imaxy = (int)BrameVo.Map(maxv,
                            vdv * -5, vdv * 5.0,
                            TopMargin + pixelheight, TopMargin);
                            if (iminy < TopMargin) iminy = TopMargin;
                            if (iminy > TopMargin + pixelheight) iminy = TopMargin + pixelheight;
                            if (imaxy < TopMargin) imaxy = TopMargin;
                            if (imaxy > TopMargin + pixelheight) imaxy = TopMargin + pixelheight;
                            if (iminy == imaxy)
                            {
                                if (iminy >= 0 & iminy < backBmp.Height)
                                {
                                    backBmp.SetPixel(pixel + LeftMargin, iminy, Palette.ChannelColor[i]);
                                }
                            }
                            else
                            {

                                g.DrawLine(ToC, new Point(pixel + LeftMargin, iminy),
                                new Point(pixel + LeftMargin, imaxy));
                            }
                            isBarDrawn = true;
                        }

                        // The column's own sample is then converted counts → volts (+offset) → y,
                        // and clamped inside the plot so out-of-range values stick to the edges.
                        if (dp < 0 || dp >= indata.Length) continue;
                        ushort data = indata[dp];
                        /*　Map :  255(ushort MAX) -> 100 mV */
                        double voltage =
                        BrameVo.Map(data, 0.0, fscale,
                        viewdata.ch[i].minvolt, viewdata.ch[i].maxvolt) +
                        (double)channelStatus[i].offset / 1000.0 / 1000.0;
                        /* Map : 100 mV -> 画面の高さ vdv * -5 -> vidv * 5 mV */
                        int y = (int)BrameVo.Map(voltage,
                        vdv * -5, vdv * 5.0,
                        TopMargin + pixelheight, TopMargin);
                        if (y < TopMargin) y = TopMargin;
                        if (y > TopMargin + pixelheight) y = TopMargin + pixelheight;

                        /* 描画 */
                        if (!phead)
                        {
                            // The line back to the previous column is drawn only when no bar was
                            // drawn for this column, because the bar already covers the span.
                            if (!isBarDrawn)
                            {
                                g.DrawLine(ToC, new Point(prevx, prevy),
                                new Point(pixel + LeftMargin, y));
                            }
                        }
                        // pset is decided once per channel above, so dots appear on every sample
                        // or on none.
                        if (pset)
                        {

                            g.FillRectangle(brush,
                            new Rectangle(
                            pixel - 1 + LeftMargin, y - 1,
                            3, 3));

                        }
                        // The marker goes on the first column whose sample index reaches hitdp on
                        // channel hitch. Its label lists the channel, time, index, the voltage
                        // (without offset) and the raw count.
                        if (dp >= hitdp && (hitch == i) && !HitPdrawn)
                        {
                            /* Close */
                            g.DrawEllipse(
                            new Pen(Palette.ForeGround),
                            pixel + LeftMargin - 4, y - 4,
                            8, 8);
                            HitPdrawn = true;
                            if (toShowClosestPoint)
                            {
                                double vmag = BrameVo.Map(data, 0.0, fscale, viewdata.ch[i].minvolt, viewdata.ch[i].maxvolt);
                                string label = String.Format("ch={0}\ntime={1} (dp={2})\nval={3} (ADC={4})", i + 1, BrameVo.TimeString((long)tm, true), dp, engVoltage(vmag), data);
                                var sz = g.MeasureString(label, font);
                                g.FillRectangle(new SolidBrush(Color.LightYellow), pixel + LeftMargin + 10, y, sz.Width, sz.Height);
                                g.DrawString(label, font, new SolidBrush(Palette.BackGround), pixel + LeftMargin + 10, y);

                            }

                        }

                        // These carry the last drawn point into the next column for the connecting
                        // line and the bar range.
                        phead = false;
                        prevx = pixel + LeftMargin;
                        prevy = y;
                        prevdp = dp;
                    }
                }
                else
                {
                    /* ポイント間描画*/
                    prevdp = -1;
                    // Non-periodic channels have one timestamp per sample in time[], with values
                    // taken from data[0].
                    int zz = viewdata.ch[i].time.Length;
                    ushort[] indata = viewdata.ch[i].data[0];

                    // STCU is the time at the plot's left edge. The loop below finds the first
                    // sample at or after it.
                    long STCU = (long)BrameVo.Map(
                    0,
                    0, sidepixel,
                    ViewStart, ViewEnd);
                    int dp = prevdp;
                    for (dp = prevdp; dp < zz; dp++)
                    {
                        if (dp < 0) continue;
                        if (viewdata.ch[i].time[dp] >= STCU)
                        {
                            break;
                        }
                    }

                    if (prevdp == dp) continue;
                    // If no sample lies at or after the left edge, the channel has nothing to
                    // draw.
                    if (dp == zz) continue;
                    // Starting one before the first visible sample lets the first column draw that
                    // sample itself. When the first sample is already visible, prevdp becomes -1.
                    prevdp = dp - 1;
                    bool fcp = true;
                    long intime = viewdata.ch[i].time[0];
                    long prvt = intime;
                    // Columns before the first timestamp are skipped, and so are columns whose
                    // time has not reached the next unused sample. Columns between sparse samples
                    // stay empty and get joined by the line drawn later.
                    for (int pixel = 0; pixel <= sidepixel; pixel++)
                    {
                        /* 算出 dp */
                        var tm = BrameVo.Map(
                        pixel,
                        0, sidepixel,
                        ViewStart, ViewEnd);
                        // mi and ma start at the sample after prevdp, so a bar always includes the
                        // first new sample in the column.
                        if (tm < viewdata.ch[i].time[0]) continue;
                        int mi, ma;
                        {
                            mi = ma = (prevdp < 0) ? indata[0] :
                            ((prevdp + 1 < indata.Length) ?
                            indata[prevdp + 1] :
                            indata[indata.Length - 1]);
                        }
                        ushort data = 0;

                        if (tm >= viewdata.ch[i].time[prevdp + 1])
                        {
                            fcp = true;
                        }
                        else
                        {
                            continue;
                        }
                        // Walks from prevdp to the first sample at or after the column time. nth
                        // becomes the last sample before it. For example, with prevdp 4 and
                        // samples 5 and 6 before the column time, nth is 6 and scn ends at 2,
                        // which gives a bar over samples 5 and 6.
                        int scn = 0;
                        int nth = prevdp;
                        long plc = prevdp + 1;
                        for (dp = prevdp; dp < zz; dp++)
                        {
                            if (dp < 0) continue;
                            var us = indata[dp];
                            if (viewdata.ch[i].time[dp] >= tm)
                            {

                                break;
                            }
                            if (dp != prevdp)
                            {
                                if (us < mi) mi = us;
                                if (us > ma) ma = us;
                            }
                            scn++;
                        }

                        // If the very first sample's time equals the column time, the walk breaks
                        // at index 0 and nth would be -1. It is then forced to 0 with scn 1, so
                        // sample 0 is drawn as a single point.
                        nth = dp - 1;
                        scn--;
                        if (nth < 0)
                        {
                            nth = 0;
                            scn = 1;
                        }

                        if (scn == 0)
                            continue;

                        bool isBarDrawn = false;
                        // A bar is drawn only when two or more new samples fall in this column.
                        // One sample is drawn as a plain point joined to the previous one.
                        if (scn >= 2)
                        {
                            double minv = BrameVo.Map(mi, 0.0, fscale,
                            viewdata.ch[i].minvolt, viewdata.ch[i].maxvolt) +
                            (double)channelStatus[i].offset / 1000.0 / 1000.0;
                            double maxv = BrameVo.Map(ma, 0.0, fscale,
                            viewdata.ch[i].minvolt, viewdata.ch[i].maxvolt) +
                            (double)channelStatus[i].offset / 1000.0 / 1000.0;

                            int iminy = (int)BrameVo.Map(minv, vdv * -5, vdv * 5.0,
                            TopMargin + pixelheight, TopMargin);
                            int imaxy = (int)BrameVo.Map(maxv, vdv * -5, vdv * 5.0,
                            TopMargin + pixelheight, TopMargin);

                            if (iminy < TopMargin) iminy = TopMargin;
                            if (iminy > TopMargin + pixelheight) iminy = TopMargin + pixelheight;
                            if (imaxy < TopMargin) imaxy = TopMargin;
                            if (imaxy > TopMargin + pixelheight) imaxy = TopMargin + pixelheight;
                            if (iminy == imaxy)
                            {
                                if (iminy >= 0 & iminy < backBmp.Height)
                                {
                                    backBmp.SetPixel(pixel + LeftMargin, iminy, Palette.ChannelColor[i]);
                                }
                            }
                            else
                            {
                                g.DrawLine(ToC, new Point(pixel + LeftMargin, iminy),
                                new Point(pixel + LeftMargin, imaxy));
                            }
                            isBarDrawn = true;
                        }

                        data = indata[nth];
                        /*　Map :  255(ushort MAX) -> 100 mV */
                        double voltage =
                        BrameVo.Map(data, 0.0, fscale, viewdata.ch[i].minvolt, viewdata.ch[i].maxvolt) +
                        (double)channelStatus[i].offset / 1000.0 / 1000.0;

                        /* Map : 100 mV -> 画面の高さ */
                        /* vdv * -5 -> vidv * 5 mV */
                        int y = (int)BrameVo.Map(voltage, vdv * -5, vdv * 5.0, TopMargin + pixelheight, TopMargin);
                        if (y < TopMargin) y = TopMargin;
                        if (y > TopMargin + pixelheight) y = TopMargin + pixelheight;

                        // plc is the sample following the previous point. If the gap after it is
                        // less than a tenth of the gap before it, a dense burst starts after a
                        // long pause, and the connecting line from the previous point is not
                        // drawn.
                        bool yslip = false;
                        if (!phead && plc >= 1 &&
                        plc < viewdata.ch[i].time.Length - 1)
                        {
                            if ((10 * (viewdata.ch[i].time[plc + 1] - viewdata.ch[i].time[plc])) <
                            (viewdata.ch[i].time[plc] - viewdata.ch[i].time[plc - 1]))
                            {
                                yslip = true;
                            }
                        }
                        /* 描画 */
                        if (!phead)
                        {
                            if (!yslip)
                            {
                                g.DrawLine(ToC, new Point(prevx, prevy),
                                new Point(pixel + LeftMargin, y));
                            }
                        }
                        // A dot is added when the point is more than 5 pixels from the previous
                        // one and no bar was drawn, so isolated samples stay visible.
                        if ((pixel + LeftMargin - prevx > 5) && !isBarDrawn)
                        {
                            g.FillRectangle(brush,
                            new Rectangle(
                            pixel - 1 + LeftMargin, y - 1,
                            3, 3));

                        }
                        // Same marker rule as the periodic path, but compared against nth and
                        // labelled with that sample's own timestamp.
                        if (nth >= hitdp && (hitch == i) && !HitPdrawn)
                        {
                            /* Close */
                            g.DrawEllipse(
                            new Pen(Palette.ForeGround),
                            pixel + LeftMargin - 4, y - 4,
                            8, 8);
                            HitPdrawn = true;
                            if (toShowClosestPoint)
                            {
                                double vmag = BrameVo.Map(data, 0.0, fscale, viewdata.ch[i].minvolt, viewdata.ch[i].maxvolt);
                                long timer = viewdata.ch[i].time[nth];
                                string label = String.Format("ch={0}\ntime={1} (dp={2})\nval={3} (ADC={4})", i + 1, BrameVo.TimeString(timer, true), nth, engVoltage(vmag), data);
                                var sz = g.MeasureString(label, font);
                                g.FillRectangle(new SolidBrush(Color.LightYellow), pixel + LeftMargin + 10, y, sz.Width, sz.Height);
                                g.DrawString(label, font, new SolidBrush(Palette.BackGround), pixel + LeftMargin + 10, y);

                            }
                        }
                        phead = false;
                        prvt = intime;
                        intime = viewdata.ch[i].time[nth];
                        prevx = pixel + LeftMargin;
                        prevy = y;
                        prevdp = nth;
                        fcp = false;
                        // Stops once the last sample is drawn, so nothing is plotted after the
                        // data ends.
                        if (nth == zz - 1)
                        {
                            break;
                        }
                    }
                }
            }
            g.Dispose();
        }

        /* カーソルX1, X2の表示切替 */
        public void ToggleCursor(int num)
        {
            // Only 1 and 2 are recognised. Nothing is redrawn here, so the caller must call
            // DrawWave to show the change.
            if (num == 1)
            {
                CursorX1.Enable = !CursorX1.Enable;
            }
            if (num == 2)
            {
                CursorX2.Enable = !CursorX2.Enable;
            }
        }
        /// <summary>
        /// Moves by one twentieth of the table division at xdp: with xdp 3 (10000) a step of 1
        /// moves 500 and -2 moves -1000. It does not redraw.
        /// </summary>
        public void MoveCursor(int num, int step)
        {
            if (num == 1)
            {
                CursorX1.Value += step * XDivs[xdp] / 20;
            }
            if (num == 2)
            {
                CursorX2.Value += step * XDivs[xdp] / 20;
            }
        }
        /// <summary>
        /// The designer does not hook MouseWheel, so it is attached here. The hover arrays are
        /// sized for 32 channels even though MouseMove tests only MAX_ADC of them.
        /// </summary>
        private void InitializeMouseControls()
        {
            // The wheel goes to ZScope: Windows hands the plot's wheel on to its parent, and Mono
            // to the focused control, so ZScope takes the focus when the pointer enters the plot.
            this.MouseWheel += new MouseEventHandler(onMouseWheel);
            pictureBox1.MouseEnter += (s, e) => Focus();
            this.mouseOnChNumber = new Boolean[MAX_ADC * 4];
            this.mouseOnVdiv = new Boolean[MAX_ADC * 4];
            this.mouseOnOffset = new Boolean[MAX_ADC * 4];
            this.mouseOnTrigType = new Boolean[MAX_ADC * 4];
            this.mouseOnTrigLevel = new Boolean[MAX_ADC * 4];
            this.mouseOnExtTrigCh = new Boolean[MAX_ADC * 4];
            this.mouseOnExtTrigType = new Boolean[MAX_ADC * 4];
            for (int i = 0; i < MAX_ADC * 4; i++)
            {
                this.mouseOnChNumber[i] = false;
                this.mouseOnVdiv[i] = false;
                this.mouseOnOffset[i] = false;
                this.mouseOnTrigType[i] = false;
                this.mouseOnTrigLevel[i] = false;
                this.mouseOnExtTrigCh[i] = false;
                this.mouseOnExtTrigType[i] = false;
            }
            this.mouseOnOrTrig = false;
            this.met = MouseEventInoutType.NONE;
            this.mouseEventCh = 0;
            this.mouseMode = MouseMode.NONE;
        }
        /// <summary>
        /// Acts only on a left press inside the plot area. In NONE mode it finds the nearest trace
        /// point for the marker. In CURSORX1 or MESTIME mode it moves X1 to the pointer, and in
        /// CURSORX2 mode it moves X2. The drag start is recorded and the point label stays on until
        /// release.
        /// </summary>
        private void pictureBox1_MouseDown(object sender, MouseEventArgs e)
        {
            var width = (pictureBox1.Width - RightMargin - LeftMargin);
            if ((e.X >= LeftMargin && e.X < pictureBox1.Width - RightMargin) &&
            (e.Y >= TopMargin && e.Y < pictureBox1.Height - TopMargin - BottomMargin))
            {
                if (e.Button == MouseButtons.Left)
                {
                    isDrag = true;
                    /* LEFT ON WAVE ⇒ CURSOR A MODE */

                    if (mouseMode == MouseMode.NONE)
                    {
                        searchMostClosestPoint();
                    }


                    // MESTIME anchors X1 at the press, and MouseUp later places X2 at the release.
                    // Together they measure the dragged interval.
                    if (mouseMode == MouseMode.CURSORX1 || mouseMode == MouseMode.MESTIME)
                    {
                        this.CursorX1.Value = (long)BrameVo.Map(
                        this.CursorX - LeftMargin,
                        0, width,
                        ViewStart, ViewEnd);
                        CursorX1.Enable = true;
                    }
                    if (mouseMode == MouseMode.CURSORX2)
                    {
                        this.CursorX2.Value = (long)BrameVo.Map(
                        this.CursorX - LeftMargin,
                        0, width,
                        ViewStart, ViewEnd);
                        CursorX2.Enable = true;
                    }

                    MouseDownPos = new Point(e.X, e.Y);
                    MousePrevPos = MouseDownPos;

                    if (mouseMode == MouseMode.AREA)
                    {
                    }
                    // The label turns on before the redraw, so the first frame already shows the
                    // nearest point's details.
                    toShowClosestPoint = true;
                    DrawWave();
                }
            }
        }
        /// <summary>
        /// Ends the current drag mode. In AREA mode it zooms to the dragged x-range, in MESTIME
        /// mode it places X2 at the release point, and in every case it returns to NONE and
        /// redraws.
        /// </summary>
        private void pictureBox1_MouseUp(object sender, MouseEventArgs e)
        {
            if (mouseMode == MouseMode.AREA)
            {
                // Both x and y must have changed. A drag that is purely horizontal or purely
                // vertical does not zoom, and the vertical extent is otherwise ignored.
                if (isDrag && MouseDownPos.X != MousePrevPos.X && MouseDownPos.Y != MousePrevPos.Y)
                {
                    DrawGlobalMouseRectangle();
                    var l = pictureBox1.Width - RightMargin - LeftMargin;
                    var left = Math.Min(MouseDownPos.X, MousePrevPos.X);
                    var right = Math.Max(MouseDownPos.X, MousePrevPos.X);
                    if (left == right) return;
                    var u = (long)BrameVo.Map(
                    left - LeftMargin,
                    0, l,
                    ViewStart, ViewEnd);
                    var v = (long)BrameVo.Map(
                    right - LeftMargin,
                    0, l,
                    ViewStart, ViewEnd);

                    this.ViewStart = u;
                    this.ViewEnd = v;
                    var diff = ViewEnd - ViewStart;
                    // xDiv is taken exactly from the selection, and xdp is moved to the first
                    // table entry larger than it so the next wheel step continues from there. For
                    // example, xDiv 2500 skips 1000 and 2000 and stops at 5000 (xdp 2).
                    xDiv = diff / 10;
                    xdp = 0;
                    while (XDivs[xdp] <= xDiv)
                        ++xdp;
                    if (notifyXViewChange != null) notifyXViewChange(viewdata.StartTime, viewdata.EndTime, ViewStart, ViewEnd);
                    DrawWave();
                }
            }
            /* 時間をはかる*/
            if (mouseMode == MouseMode.MESTIME)
            {
                // The release position sets X2, completing the interval started at MouseDown.
                var l = pictureBox1.Width - RightMargin - LeftMargin;
                this.CursorX2.Value = (long)BrameVo.Map(
                this.CursorX - LeftMargin,
                0, l,
                ViewStart, ViewEnd);
                CursorX2.Enable = true;
            }


            // Resetting here makes every mode last for one press and release, so the menu item
            // must be chosen again for the next use.
            mouseMode = MouseMode.NONE;

            isDrag = false;
            toShowClosestPoint = false;
            DrawWave();
        }
        /// <summary>
        /// Draws the dotted selection rectangle straight onto the current bitmap, only in AREA
        /// mode. DrawWave calls it after each redraw so the rectangle follows the drag.
        /// </summary>
        private void DrawGlobalMouseRectangle()
        {
            if (mouseMode != MouseMode.AREA) return;
            var backBmp = (Bitmap)pictureBox1.Image;
            Graphics g = Graphics.FromImage(backBmp);

            var p = new Pen(Color.LightGray);
            p.DashStyle = DashStyle.Dot;
            int x, y, w, h;
            x = Math.Min(MouseDownPos.X, MousePrevPos.X);
            y = Math.Min(MouseDownPos.Y, MousePrevPos.Y);
            w = Math.Abs(MouseDownPos.X - MousePrevPos.X);
            h = Math.Abs(MouseDownPos.Y - MousePrevPos.Y);

            g.DrawRectangle(p, x, y, w, h);
            g.Dispose();
            p.Dispose();
        }
        private ContextMenuStrip GetContextMenuStrip2()
        {
            return contextMenuStrip2;
        }
        /// <summary>
        /// Records the pointer, keeps updating the nearest point while the left button is held in
        /// NONE mode, and handles drags inside the plot. It then hit-tests the status panel with
        /// the same layout DrawStatus uses, picks the context menu for the field, and redraws only
        /// the status panel when a hover flag changed.
        /// </summary>
        private void pictureBox1_MouseMove(object sender, MouseEventArgs e)
        {
            /* Mouse Position Update */
            this.CursorX = e.X;
            this.CursorY = e.Y;

            /* control layout */
            int MCHSTEP = (pictureBox1.Width - LeftMargin - RightMargin) / 10;
            int GY = 18;
            int sx = LeftMargin + 5;
            int sy = pictureBox1.Height - BottomMargin + StatusBase + 5;
            // redraws repaints only the status panel. redrawWave runs the full DrawWave, which is
            // needed when cursors, the marker or the selection rectangle move.
            bool redraws = false;
            bool redrawWave = false;

            /* 近い点を調べる */
            if (viewdata != null && mouseMode == MouseMode.NONE && e.Button == MouseButtons.Left)
            {
                searchMostClosestPoint();
                redrawWave = true;
            }


            // Inside the plot the waveform menu is active. The first entry into the plot clears
            // both channel numbers so that click and wheel act only as zoom here.
            if (CursorX >= LeftMargin && CursorX < pictureBox1.Width - RightMargin &&
            CursorY >= TopMargin && CursorY < pictureBox1.Height - TopMargin - BottomMargin)

            {
                pictureBox1.ContextMenuStrip = contextMenuStrip2;
                if (met != MouseEventInoutType.WAVEAREA)
                {
                    met = MouseEventInoutType.WAVEAREA;
                    mouseEventCh = 0;
                    mouseEventExtCh = 0;
                    redraws = true;
                }
                // While dragging, X1 follows the pointer in CURSORX1 mode and X2 follows in
                // CURSORX2 or MESTIME mode. In AREA mode only the rectangle's moving corner is
                // stored.
                if (isDrag)
                {
                    /* onAreaMode */
                    if (mouseMode == MouseMode.AREA)
                    {
                        MousePrevPos = new Point(e.X, e.Y);
                        redrawWave = true;
                    }

                    /* on X1 Mode */
                    if (mouseMode == MouseMode.CURSORX1)
                    {
                        var width = pictureBox1.Width - RightMargin - LeftMargin;
                        this.CursorX1.Value = (long)BrameVo.Map(
                        CursorX - LeftMargin,
                        0, width,
                        ViewStart, ViewEnd);
                        CursorX1.Enable = true;
                        redrawWave = true;
                    }
                    /* on X2 cursor mode */
                    if (mouseMode == MouseMode.CURSORX2 || mouseMode == MouseMode.MESTIME)
                    {
                        var width = pictureBox1.Width - RightMargin - LeftMargin;
                        this.CursorX2.Value = (long)BrameVo.Map(
                        CursorX - LeftMargin,
                        0, width,
                        ViewStart, ViewEnd);
                        CursorX2.Enable = true;
                        redrawWave = true;
                    }
                }

            }
            /* スコープの下の領域 */
            /* CH number */
            for (int i = 0; i < MAX_ADC; i++)
            {
                // The hit rows start at panel top + 5: channel numbers 15 pixels tall, then V/div,
                // offset and trigger rows 18 pixels each. These line up with DrawStatus rows at
                // +20, +38 and +56.
                if (CursorX >= sx + MCHSTEP * i && CursorX < sx + MCHSTEP * (i + 1) &&
                CursorY >= sy && CursorY < sy + 15)
                {
                    if (!mouseOnChNumber[i])
                    {
                        met = MouseEventInoutType.CHNUM;
                        mouseEventCh = i + 1;
                        redraws = true;
                    }
                    mouseOnChNumber[i] = true;
                }
                else
                {
                    if (mouseOnChNumber[i])
                    {
                        redraws = true;
                    }
                    mouseOnChNumber[i] = false;
                }
            }
            /* EXT CH */
            for (int i = 0; i < 4; i++)
            {
                // Each external column is 50 pixels wide from column 8, matching where DrawStatus
                // prints EXT1..EXT4.
                if (CursorX >= sx + MCHSTEP * 8 + 50 * i && CursorX < sx + MCHSTEP * 8 + 50 * (i + 1) && CursorY >= sy && CursorY < sy + 15)
                {
                    if (!mouseOnExtTrigCh[i])
                    {
                        met = MouseEventInoutType.EXTCH;
                        mouseEventExtCh = i + 1;
                        redraws = true;
                    }
                    mouseOnExtTrigCh[i] = true;
                }
                else
                {
                    if (mouseOnExtTrigCh[i])
                    {
                        redraws = true;
                    }
                    mouseOnExtTrigCh[i] = false;
                }
            }


            // Moves the hit row down past the 15-pixel channel-number row to the V/div row.
            sy += 15;
            /* V Div */
            for (int i = 0; i < MAX_ADC; i++)
            {
                if (CursorX >= sx + MCHSTEP * i && CursorX < sx + MCHSTEP * (i + 1) && CursorY >= sy && CursorY < sy + GY)
                {
                    if (!mouseOnVdiv[i])
                    {
                        met = MouseEventInoutType.VDIV;
                        mouseEventCh = i + 1;
                        redraws = true;
                    }
                    mouseOnVdiv[i] = true;
                }
                else
                {
                    if (mouseOnVdiv[i])
                    {
                        redraws = true;
                    }
                    mouseOnVdiv[i] = false;
                }
            }
            /* exttrig type */
            for (int i = 0; i < 4; i++)
            {
                if (CursorX >= sx + MCHSTEP * 8 + 50 * i && CursorX < sx + MCHSTEP * 8 + 50 * (i + 1) && CursorY >= sy && CursorY < sy + GY)
                {
                    if (!mouseOnExtTrigType[i])
                    {
                        // The context menu is swapped only when the pointer enters the field, so
                        // the open menu always belongs to the field last entered.
                        pictureBox1.ContextMenuStrip = contextMenuStripExtTrig;
                        met = MouseEventInoutType.EXTRIG;
                        mouseEventExtCh = i + 1;
                        redraws = true;
                    }
                    mouseOnExtTrigType[i] = true;
                }
                else
                {
                    if (mouseOnExtTrigType[i])
                    {
                        redraws = true;
                    }
                    mouseOnExtTrigType[i] = false;
                }
            }
            // Moves to the offset row. The OR/AND toggle shares this row in the external area.
            sy += GY;

            /* offset */
            for (int i = 0; i < MAX_ADC; i++)
            {
                if (CursorX >= sx + MCHSTEP * i && CursorX < sx + MCHSTEP * (i + 1) && CursorY >= sy && CursorY < sy + GY)
                {
                    if (!mouseOnOffset[i])
                    {
                        met = MouseEventInoutType.OFFSET;
                        mouseEventCh = i + 1;
                        redraws = true;
                    }
                    mouseOnOffset[i] = true;
                }
                else
                {
                    if (mouseOnOffset[i])
                    {
                        redraws = true;
                    }
                    mouseOnOffset[i] = false;
                }

            }
            /* ortrig */
            if (CursorX >= sx + MCHSTEP * 8 + 100 && CursorX < sx + MCHSTEP * 8 + 150 && CursorY >= sy && CursorY < sy + GY)
            {
                if (!mouseOnOrTrig)
                {
                    pictureBox1.ContextMenuStrip = contextMenuStripOrTrig;
                    met = MouseEventInoutType.ORTRIG;
                    redraws = true;
                }
                mouseOnOrTrig = true;
            }
            else
            {
                if (mouseOnOrTrig)
                {
                    redraws = true;
                }
                mouseOnOrTrig = false;
            }


            sy += GY;

            for (int i = 0; i < MAX_ADC; i++)
            {
                // The first 20 pixels of each trigger cell select the type and the rest selects
                // the level, so the wheel changes type or level depending on where the pointer
                // sits.
                if (CursorX >= sx + MCHSTEP * i && CursorX < sx + MCHSTEP * i + 20 &&
                CursorY >= sy && CursorY < sy + GY)
                {
                    if (!mouseOnTrigType[i])
                    {
                        met = MouseEventInoutType.TRIGTYPE;
                        mouseEventCh = i + 1;
                        redraws = true;
                        pictureBox1.ContextMenuStrip = contextMenuStripTrigType;
                    }
                    mouseOnTrigType[i] = true;
                }
                else
                {
                    if (mouseOnTrigType[i])
                    {
                        redraws = true;
                    }
                    mouseOnTrigType[i] = false;
                }
                if (CursorX >= sx + MCHSTEP * i + 20 && CursorX < sx + MCHSTEP * (i + 1) && CursorY >= sy && CursorY < sy + GY)
                {
                    if (!mouseOnTrigLevel[i])
                    {
                        met = MouseEventInoutType.TRIGLEVEL;
                        mouseEventCh = i + 1;
                        redraws = true;
                    }
                    mouseOnTrigLevel[i] = true;
                }
                else
                {
                    if (mouseOnTrigLevel[i])
                    {
                        redraws = true;
                    }
                    mouseOnTrigLevel[i] = false;
                }
            }
            // Hover changes only repaint the status panel on the existing image, and do nothing
            // before the first DrawWave has created one.
            if (redraws && pictureBox1.Image != null)
            {
                Bitmap backBmp = (Bitmap)pictureBox1.Image;
                if (backBmp == null) return;
                DrawStatus(backBmp);
                pictureBox1.Image = backBmp;
            }
            // The tooltip stays only while the last entered field is a trigger type, the place
            // where TrigTypeChange shows it.
            if (met != MouseEventInoutType.TRIGTYPE)
            {
                toolTip1.Hide(pictureBox1);
            }
            // Fields without a menu of their own remove the context menu, so a right click there
            // opens nothing.
            if (met != MouseEventInoutType.TRIGTYPE && met != MouseEventInoutType.EXTRIG && met != MouseEventInoutType.WAVEAREA && met != MouseEventInoutType.ORTRIG)
            {
                pictureBox1.ContextMenuStrip = null;
            }
            if (redrawWave)
                DrawWave();
        }
        /// <summary>
        /// A left click on the offset, trigger-type or trigger-level field resets that value.
        /// Clicks in the plot do nothing here because entering the plot sets mouseEventCh to 0.
        /// </summary>
        private void onMouseClick(object sender, MouseEventArgs e)
        {
            if (this.mouseEventCh <= 0 || this.mouseEventCh > BrameVo.MAX_CHANNELS) return;
            int ch = this.mouseEventCh - 1;
            if (e.Button == MouseButtons.Left)
            {
                if (met == MouseEventInoutType.OFFSET)
                {
                    VOffsetReset(ch);
                }
                if (met == MouseEventInoutType.TRIGTYPE)
                {
                    TrigTypeReset(ch);
                }
                if (met == MouseEventInoutType.TRIGLEVEL)
                {
                    TrigLevelReset(ch);
                }
            }
        }
        /// <summary>
        /// The wheel over the plot zooms around the time under the pointer: forward zooms in and
        /// backward zooms out. Over the status fields it steps the hovered setting by the sign of
        /// Delta.
        /// </summary>
        private void onMouseWheel(object sender, MouseEventArgs e)
        {
            if (e.Delta == 0) return;
            if (met == MouseEventInoutType.WAVEAREA)
            {
                if (e.Delta > 0)
                {
                    MagUpX(GetCursorTime(e.X));
                    DrawWave();
                }
                else if (e.Delta < 0)
                {
                    MagDownX(GetCursorTime(e.X));
                    DrawWave();
                }
            }
            // The external trigger step is handled before the channel range check, because it uses
            // mouseEventExtCh rather than mouseEventCh.
            if (met == MouseEventInoutType.EXTRIG)
            {
                ExttrigChange(this.mouseEventExtCh - 1, e.Delta);
            }
            // Leaves here for the plot and external fields, where mouseEventCh is 0.
            if (this.mouseEventCh <= 0 || this.mouseEventCh > BrameVo.MAX_CHANNELS) return;
            int ch = this.mouseEventCh - 1;
            if (met == MouseEventInoutType.VDIV)
            {
                if (e.Delta > 0) VDivUp(ch);
                if (e.Delta < 0) VDivDown(ch);
            }
            if (met == MouseEventInoutType.OFFSET)
            {
                if (e.Delta > 0) VOffsetUp(ch);
                if (e.Delta < 0) VOffsetDown(ch);
            }
            if (met == MouseEventInoutType.TRIGTYPE)
            {
                TrigTypeChange(ch, e.Delta);
            }
            if (met == MouseEventInoutType.TRIGLEVEL)
            {
                TrigLevelChange(ch, e.Delta);
            }
        }


        /// <summary>
        /// A value type held in public fields. Reading CursorX1 into a local gives a copy, so
        /// changes must be written through the field itself.
        /// </summary>
        public struct OscilloCursor
        {
            public long Value;
            public bool Enable;
            public bool isHorizontal;
        }
        /// <summary>
        /// Finds, for each channel with data, the sample nearest in time to the pointer and
        /// converts it to a screen y with that channel's offset and scale. It keeps the channel
        /// whose y is closest to the pointer, within 10 pixels. hitdp stays -1 when none qualifies,
        /// and ties keep the earlier channel.
        /// </summary>
        private void searchMostClosestPoint()
        {
            var width = (pictureBox1.Width - RightMargin - LeftMargin);
            long tx = (long)BrameVo.Map(
                CursorX - LeftMargin,
                0, width,
                ViewStart, ViewEnd);

            /* ワークエリアにあるものの中で最も近いものを探す */
            if (viewdata == null) return;
            // dpw is the time per sample of an evenly sampled channel: a capture from 0 to 1000
            // with 100 samples gives 10.
            double dpw = (double)(viewdata.EndTime - viewdata.StartTime) / (double)viewdata.length;

            // A start value larger than any real distance, so the first channel that passes the
            // 10-pixel test always wins over it.
            int mindy = 99999;
            hitdp = -1;
            for (int i = 0; i < viewdata.maxch; i++)
            {
                /* 取得されていなければ次へ */
                if (viewdata.ch[i].data == null)
                    continue;

                if (viewdata.ch[i].periodic)
                {
                    /*　on grid */
                    long dpc = (long)((tx - viewdata.StartTime) / dpw);
                    // Picks the nearer of the two samples around tx. With dpw 10, tx 134 gives 13
                    // (4 < 6) and tx 136 gives 14. An exact tie goes to the later sample.
                    long utm = (long)(dpc * dpw + viewdata.StartTime);
                    long utp = (long)((dpc + 1) * dpw + viewdata.StartTime);
                    long udp;
                    if (Math.Abs(utm - tx) < Math.Abs(utp - tx))
                    {
                        udp = dpc;
                    }
                    else
                    {
                        udp = dpc + 1;
                    }
                    if (udp < 0) udp = 0;
                    if (udp >= viewdata.ch[i].data[0].Length) udp = viewdata.ch[i].data[0].Length - 1;
                    ushort adc = viewdata.ch[i].data[0][udp];

                    double fsmag = BrameVo.Map(adc, 0, viewdata.ch[i].fullscale,
                    viewdata.ch[i].minvolt, viewdata.ch[i].maxvolt) +
                    (double)channelStatus[i].offset / 1000.0 / 1000.0;
                    double vdv = (double)channelStatus[i].voltdiv / 1000.0 / 1000.0;

                    int pixelheight = pictureBox1.Height - BottomMargin - TopMargin;
                    int ylinepos = (int)BrameVo.Map(fsmag, vdv * -5.0,
                    vdv * 5.0, TopMargin + pixelheight, TopMargin);
                    if (ylinepos < TopMargin) ylinepos = TopMargin;
                    if (ylinepos > TopMargin + pixelheight) ylinepos = TopMargin + pixelheight;
                    // Traces more than 10 pixels above or below the pointer are ignored, so a
                    // click in empty space selects nothing.
                    if (Math.Abs(ylinepos - CursorY) > 10)
                        continue;
                    if (Math.Abs(ylinepos - CursorY) < mindy)
                    {
                        this.hitch = i;
                        mindy = Math.Abs(ylinepos - CursorY);
                        this.hitdp = udp;
                    }
                }
                else
                {
                    /* find dp ap bisect */
                    long dpc = viewdata.ch[i].length / 2;
                    // Times before the first sample or at or after the last are pinned to the
                    // ends, so the search below only runs when tx lies strictly inside the
                    // timestamps.
                    if (tx < viewdata.ch[i].time[0])
                        dpc = 0;
                    else if (tx >= viewdata.ch[i].time[viewdata.ch[i].length - 1])
                        dpc = viewdata.ch[i].length - 1;
                    else
                    {
                        long step = viewdata.ch[i].length / 2;
                        // The search stops when time[dpc] <= tx < time[dpc+1]. For times 0,10,…,70
                        // and tx 33 it goes 4 (40), then 2 (20), then 3 (30), where it stops.
                        while (true)
                        {
                            if (tx >= viewdata.ch[i].time[dpc] &&
                            tx < viewdata.ch[i].time[dpc + 1])
                                break;
                            // The step halves while it is at least 2 and then stays at 1, so the
                            // final approach moves one index at a time.
                            if (step >= 2) step /= 2;
                            if (tx < viewdata.ch[i].time[dpc]) dpc -= step;
                            else dpc += step;
                        }
                    }
                    long utm = viewdata.ch[i].time[dpc];
                    long utp = dpc + 1 < viewdata.ch[i].time.Length ? viewdata.ch[i].time[dpc + 1] : utm;
                    long udp;
                    // As in the periodic case, the nearer neighbour wins and an exact tie goes to
                    // dpc + 1.
                    if (Math.Abs(utm - tx) < Math.Abs(utp - tx))
                    {
                        udp = dpc;
                    }
                    else
                    {
                        udp = dpc + 1;
                    }
                    if (udp < 0) udp = 0;
                    if (udp >= viewdata.ch[i].data[0].Length) udp = viewdata.ch[i].data[0].Length - 1;
                    ushort adc = viewdata.ch[i].data[0][udp];

                    double fsmag = BrameVo.Map(adc, 0, viewdata.ch[i].fullscale,
                    viewdata.ch[i].minvolt, viewdata.ch[i].maxvolt) +
                    (double)channelStatus[i].offset / 1000.0 / 1000.0;
                    double vdv = (double)channelStatus[i].voltdiv / 1000.0 / 1000.0;

                    int pixelheight = pictureBox1.Height - BottomMargin - TopMargin;
                    int ylinepos = (int)BrameVo.Map(fsmag, vdv * -5.0,
                    vdv * 5.0, TopMargin + pixelheight, TopMargin);
                    if (ylinepos < TopMargin) ylinepos = TopMargin;
                    if (ylinepos > TopMargin + pixelheight) ylinepos = TopMargin + pixelheight;
                    if (Math.Abs(ylinepos - CursorY) > 10) continue;

                    if (Math.Abs(ylinepos - CursorY) < mindy)
                    {
                        this.hitch = i;
                        mindy = Math.Abs(ylinepos - CursorY);
                        this.hitdp = udp;
                    }
                }
            }
        }
        /// <summary>
        /// Places X1 at the last press and X2 at the last drag position, turns both on, leaves any
        /// mode and redraws.
        /// </summary>
        private void toolStripMenuItemTrigScope_Click(object sender, EventArgs e)
        {
            var width = pictureBox1.Width - RightMargin - LeftMargin;
            CursorX1.Value = (long)BrameVo.Map(
            this.MouseDownPos.X - LeftMargin,
            0, width,
            ViewStart, ViewEnd);
            CursorX2.Value = (long)BrameVo.Map(
            this.MousePrevPos.X - LeftMargin,
            0, width,
            ViewStart, ViewEnd);
            CursorX1.Enable = true;
            CursorX2.Enable = true;
            this.mouseMode = MouseMode.NONE;
            DrawWave();
        }

        /// <summary>
        /// Handler for toolStripMenuNone. It returns to NONE mode, where a left press shows the
        /// nearest point and its values.
        /// </summary>
        private void toolStripMenuItem1_Click_1(object sender, EventArgs e)
        {
            this.mouseMode = MouseMode.NONE;
        }

        /// <summary>
        /// These menu handlers only choose what the next left press and drag will do. The change
        /// takes effect at MouseDown and ends at MouseUp.
        /// </summary>
        private void toolStripMenuX1_Click(object sender, EventArgs e)
        {
            mouseMode = MouseMode.CURSORX1;
        }

        private void toolStripMenuItemX2_Click(object sender, EventArgs e)
        {
            mouseMode = MouseMode.CURSORX2;
        }

        private void toolStripMenuArea_Click(object sender, EventArgs e)
        {
            mouseMode = MouseMode.AREA;
        }

        private void toolStripMenuMeasureTime_Click(object sender, EventArgs e)
        {
            mouseMode = MouseMode.MESTIME;
        }
        /// <summary>
        /// Copies as many flags as both arrays hold. Extra input entries are ignored, and channels
        /// the input does not cover keep their old flag. It does not redraw.
        /// </summary>
        public void SetChannelEnabled(bool[] enabled)
        {
            for (int i = 0; i < Math.Min(enabled.Length, this.ChannelEnabled.Length); i++)
            {
                this.ChannelEnabled[i] = enabled[i];
            }
        }
        /// <summary>
        /// Returns a copy, so changes the caller makes to the array do not affect this control.
        /// </summary>
        public bool[] GetChannelEnabled()
        {
            bool[] bret = new bool[ChannelEnabled.Length];
            for (int i = 0; i < ChannelEnabled.Length; i++)
                bret[i] = this.ChannelEnabled[i];
            return bret;
        }


        /// <summary>
        /// Moves the window so its width stays ten divisions. It neither notifies listeners nor
        /// redraws.
        /// </summary>
        public void SetXView(long start)
        {
            ViewStart = start;
            ViewEnd = start + xDiv * 10;
        }
        /// <summary>
        /// Shows the whole capture using the smallest table division whose ten divisions cover it.
        /// A span of 73000 gives 73000 / 10 = 7300, which skips 1000, 2000 and 5000 and chooses
        /// 10000 (xdp 3). DrawGrid then sets ViewEnd to StartTime + 100000.
        /// </summary>
        public void MagAutoX()
        {
            if (viewdata == null) return;
            ViewStart = viewdata.StartTime;
            ViewEnd = viewdata.EndTime;
            long diff = ViewEnd - ViewStart;
            // A capture of zero duration gets a fixed 0..1000 window. xDiv is left unchanged and
            // listeners are not notified in that case.
            xdp = 0;
            if (diff == 0) { ViewStart = 0; ViewEnd = 1000; }
            else
            {
                while (XDivs[xdp] < diff / 10) xdp++;
                xDiv = XDivs[xdp];

                if (notifyXViewChange != null) notifyXViewChange(viewdata.StartTime, viewdata.EndTime, ViewStart, ViewEnd);
            }
        }
        /// <summary>
        /// Zooms in one table step and keeps the time under the pointer at the same screen
        /// position. Old 10000 and new 5000 give a ratio of 2. For view 0..100000 and pointer 70000
        /// the centre moves by 20000 / 2 to 60000, giving 35000..85000, where 70000 is still at 70
        /// % of the width.
        /// </summary>
        public void MagUpX(long CenterPos)
        {
            if (viewdata == null) return;
            double prev = XDivs[xdp];
            xdp--;
            if (xdp < 0) xdp = 0;
            xDiv = XDivs[xdp];
            prev /= xDiv;
            // At xdp 0 the ratio is 1 and n equals the full distance from the centre, so the view
            // stays where it was.
            var n = (long)((CenterPos - (ViewEnd + ViewStart) / 2) / prev);
            CenterPos -= n;
            ViewStart = CenterPos - xDiv * 5;
            ViewEnd = CenterPos + xDiv * 5;
            // A window that would start before the data is pinned to the data start.
            if (ViewStart < viewdata.StartTime)
            {
                ViewStart = viewdata.StartTime;
                ViewEnd = viewdata.StartTime + xDiv * 10;
            }

            if (notifyXViewChange != null) notifyXViewChange(viewdata.StartTime, viewdata.EndTime, ViewStart, ViewEnd);
        }
        /// <summary>
        /// Zooms out one table step with the same pointer-anchored centring as MagUpX. It then
        /// pushes the window back inside the capture: first against the end, then against the
        /// start. If fitting against the end would cross the start, it returns to the previous,
        /// finer step.
        /// </summary>
        public void MagDownX(long CenterPos)
        {
            if (viewdata == null) return;
            // When the view already reaches the data end, ViewStart is reset to ten divisions
            // before the end before the centre is computed.
            if (ViewEnd >= viewdata.EndTime)
            {
                ViewStart = viewdata.EndTime - xDiv * 10;
            }
            double prev = XDivs[xdp];
            xdp++;
            if (xdp >= XDivs.Length) xdp = XDivs.Length - 1;
            xDiv = XDivs[xdp];
            prev /= xDiv;
            // Here the ratio is below 1 (10000 to 20000 gives 0.5), so n is twice the pointer's
            // distance from the centre and the pointer time stays put.
            var n = (long)((CenterPos - (ViewEnd + ViewStart) / 2) / prev);
            CenterPos -= n;
            ViewStart = CenterPos - xDiv * 5;
            ViewEnd = CenterPos + xDiv * 5;
            // Pins the right edge to the data end. If that puts the start before the data start,
            // xdp goes back one step, and the check below then pins the start.
            if (ViewEnd > viewdata.EndTime)
            {
                ViewStart = viewdata.EndTime - xDiv * 10;
                ViewEnd = viewdata.EndTime;
                if (ViewStart < viewdata.StartTime)
                {
                    xdp--;
                    xDiv = XDivs[xdp];

                }
            }
            // Final guard: the window never starts before the data start and is always exactly ten
            // divisions wide.
            if (ViewStart < viewdata.StartTime)
            {
                ViewStart = viewdata.StartTime;
                ViewEnd = viewdata.StartTime + xDiv * 10;
            }

            if (notifyXViewChange != null) notifyXViewChange(viewdata.StartTime, viewdata.EndTime, ViewStart, ViewEnd);

        }
        public long GetCenterX()
        {
            return (ViewStart + ViewEnd) / 2;
        }

        /// <summary>
        /// Converts a control x coordinate to a time over the current view, using the plot's left
        /// edge as ViewStart.
        /// </summary>
        public long GetCursorTime(int x)
        {
            var width = (pictureBox1.Width - RightMargin - LeftMargin);
            return (long)BrameVo.Map(
                x - LeftMargin,
                0, width,
                ViewStart, ViewEnd);
        }
        /// <summary>
        /// Setting null clears the view to zero width. Loading data sets the view by MagAutoX only
        /// when the view is empty, so a new capture keeps the user's zoom. It does not redraw.
        /// </summary>
        public void SetRawWaves(RawWaves.RawWaves rw)
        {
            viewdata = rw;
            if (viewdata == null)
            {
                ViewEnd = 0;
                ViewStart = 0;
            }
            else
            {
                /* auto Mag X */
                long diff = ViewEnd - ViewStart;
                // An empty view means no earlier capture, or one that was cleared, so the whole
                // new capture is shown.
                if (diff == 0) { MagAutoX(); }
            }
        }
        public RawWaves.RawWaves GetRawWaves()
        {
            return this.viewdata;
        }

        /// <summary>
        /// The picture box follows the control's height, and the old bitmap is disposed so that
        /// DrawWave builds one at the new size. A zero size or a missing image skips the redraw.
        /// </summary>
        private void ZScope_Resize(object sender, EventArgs e)
        {
            pictureBox1.Height = Height;
            if (pictureBox1.Width == 0  || pictureBox1.Height == 0) return;
            if (pictureBox1.Image == null) return;
            // Releasing the old image and nulling it is what makes DrawWave allocate a new bitmap.
            // Otherwise it would keep drawing into the old size.
            pictureBox1.Image.Dispose();
            pictureBox1.Image = null;
            DrawWave();

        }
        /// <summary>
        /// Copies the bitmap as last drawn, including header, status panel and cursors.
        /// </summary>
        public void CopyToClipboard()
        {
            Clipboard.SetData(DataFormats.Bitmap, pictureBox1.Image);
        }

        /// <summary>
        /// Moves the window so it starts at time zero and keeps its width. It redraws before
        /// notifying listeners.
        /// </summary>
        private void toolStripShowHZero_Click(object sender, EventArgs e)
        {
            var SPAN = ViewEnd - ViewStart;
            ViewStart = 0;
            ViewEnd = ViewStart + SPAN;
            DrawWave();
            if (notifyXViewChange != null) notifyXViewChange(viewdata.StartTime, viewdata.EndTime, ViewStart, ViewEnd);
        }

        /// <summary>
        /// MagAutoX does not redraw, so the redraw happens here.
        /// </summary>
        private void toolStripShowAll_Click(object sender, EventArgs e)
        {
            MagAutoX();
            DrawWave();
        }

        /// <summary>
        /// For each channel it finds the minimum and maximum count among the samples in the view,
        /// then sets the offset to the negated midpoint voltage and the V/div to a tenth of the
        /// voltage span. For -0.05 V to 0.15 V that gives an offset of -50000 µV and 20000 µV/div.
        /// FixVDiv then moves V/div onto the table.
        /// </summary>
        private void AutoVDiv(object sender, EventArgs e)
        {
            for (int ch = 0; ch < viewdata.maxch; ch++)
            {
                // Sample indices at the view's start and end. The scan covers dp up to but not
                // including dp2.
                int dp = viewdata.SearchDatapointFromTime(ch, ViewStart);
                int dp2 = viewdata.SearchDatapointFromTime(ch, ViewEnd);
                int fs = viewdata.ch[ch].fullscale;

                int mi = fs;
                int mx = 0;
                for (int i = dp; i < dp2; i++)
                {
                    if (i >= viewdata.ch[ch].length) break;
                    if (viewdata.ch[ch].data == null) continue;
                    if (viewdata.ch[ch].data[0][i] > mx)
                        mx = viewdata.ch[ch].data[0][i];
                    if (viewdata.ch[ch].data[0][i] < mi)
                        mi = viewdata.ch[ch].data[0][i];

                }
                var minV = BrameVo.Map(mi, 0, fs, viewdata.ch[ch].minvolt, viewdata.ch[ch].maxvolt);
                var maxV = BrameVo.Map(mx, 0, fs, viewdata.ch[ch].minvolt, viewdata.ch[ch].maxvolt);
                // A negative midpoint offset pulls the trace's centre onto the middle grid line.
                // Both values are converted to the microvolt units of channelStatus.
                channelStatus[ch].offset = -(int)((maxV + minV) / 2 * 1000.0 * 1000.0);
                channelStatus[ch].voltdiv = (int)((maxV - minV) / 10 * 1000.0 * 1000.0);
                if (minV == double.NaN || maxV == double.NaN)
                {
                    channelStatus[ch].voltdiv = 100;
                    channelStatus[ch].offset = 0;
                }

            }
            // Runs after every channel is set, because AutoVDiv's values are generally not table
            // entries.
            FixVDiv();
            DrawWave();

        }
        /// <summary>
        /// For every channel, it takes the first table entry that equals voltdiv or exceeds voltdiv
        /// / 0.95, or the last entry. 20000 stays 20000, 12000 becomes 20000, 19500 becomes 50000,
        /// and anything above 950000 becomes 1000000. pVDivScale is updated to match.
        /// </summary>
        public void FixVDiv()
        {
            for (int ch = 0; ch < BrameVo.MAX_CHANNELS; ch++)
                for (int i = 0; i < VDivScale.Length; i++)
                {
                    // The 0.95 factor means a value within 5 % below an entry goes to the next
                    // entry up, so a scale from AutoVDiv keeps the trace slightly inside ten
                    // divisions.
                    if (channelStatus[ch].voltdiv == VDivScale[i] || channelStatus[ch].voltdiv < VDivScale[i] * 0.95 ||
                    i == VDivScale.Length - 1)
                    {
                        channelStatus[ch].voltdiv = VDivScale[i];
                        pVDivScale[ch] = i;
                        break;

                    }

                }
        }
        /// <summary>
        /// Checks the item whose position equals the channel's trigger-type value. This relies on
        /// the menu order matching BrameVo.TRIGTYPE.
        /// </summary>
        private void contextMenuStripTrigType_Opening(object sender, CancelEventArgs e)
        {
            if (this.mouseEventCh <= 0 || this.mouseEventCh > BrameVo.MAX_CHANNELS) return;
            BrameVo.TRIGTYPE triggertype = this.channelStatus[this.mouseEventCh - 1].trigtype;
            for (int i = 0; i < contextMenuStripTrigType.Items.Count; i++)
            {
                ToolStripMenuItem tmi = contextMenuStripTrigType.Items[i] as ToolStripMenuItem;
                // Every other item is unchecked, so exactly one item shows as checked when the
                // type is within the menu's range.
                if (i == (int)triggertype)
                {
                    tmi.Checked = true;
                }
                else
                {
                    tmi.Checked = false;
                }
            }
        }

        /// <summary>
        /// Sets the channel's trigger type from the clicked item's text, with unknown text treated
        /// as OFF. It then sends the item text with the current level to the hardware.
        /// </summary>
        private void toolStripMenuItemTrigType_Click(object sender, EventArgs e)
        {
            if (this.mouseEventCh <= 0 || this.mouseEventCh > BrameVo.MAX_CHANNELS) return;
            int ch = this.mouseEventCh - 1;
            ToolStripMenuItem tmi = sender as ToolStripMenuItem;
            if (tmi == null) return;
            switch (tmi.Text)
            {
                case "OFF":
                    this.channelStatus[ch].trigtype = BrameVo.TRIGTYPE.TRIGTYPE_OFF;
                    break;
                case "UPPER":
                    this.channelStatus[ch].trigtype = BrameVo.TRIGTYPE.TRIGTYPE_UPPER;
                    break;
                case "LOWER":
                    this.channelStatus[ch].trigtype = BrameVo.TRIGTYPE.TRIGTYPE_LOWER;
                    break;
                case "CROSS":
                    this.channelStatus[ch].trigtype = BrameVo.TRIGTYPE.TRIGTYPE_CROSS;
                    break;
                case "DISCRI":
                    this.channelStatus[ch].trigtype = BrameVo.TRIGTYPE.TRIGTYPE_DISCRI;
                    break;
                case "RISE":
                    this.channelStatus[ch].trigtype = BrameVo.TRIGTYPE.TRIGTYPE_RISE;
                    break;
                case "FALL":
                    this.channelStatus[ch].trigtype = BrameVo.TRIGTYPE.TRIGTYPE_FALL;
                    break;
                case "LINKAGE":
                    this.channelStatus[ch].trigtype = BrameVo.TRIGTYPE.TRIGTYPE_LINKAGE;
                    break;
                case "USER":
                    this.channelStatus[ch].trigtype = BrameVo.TRIGTYPE.TRIGTYPE_USER;
                    break;
                default:
                    this.channelStatus[ch].trigtype = BrameVo.TRIGTYPE.TRIGTYPE_OFF;
                    break;
            }
            // The hardware receives the menu text itself, which matches the TrigTypeStr spelling
            // used by the wheel path.
            string cmd = String.Format("settrig {0} {1} {2}", ch + 1, tmi.Text, channelStatus[ch].triglevel);
            BrameVoHdr.BrameVoWrapper.HardwareCommand(cmd, null);
            DrawWave();
        }

        /// <summary>
        /// Same pattern for the four external triggers. The target is chosen by mouseEventExtCh,
        /// which must be 1..4.
        /// </summary>
        private void toolStripMenuItemExt_Click(object sender, EventArgs e)
        {
            if (this.mouseEventExtCh <= 0 || this.mouseEventExtCh > 4) return;
            int ch = this.mouseEventExtCh - 1;
            ToolStripMenuItem tmi = sender as ToolStripMenuItem;
            if (tmi == null) return;
            switch (tmi.Text)
            {
                case "OFF":
                    this.exttrigStatus[ch] = BrameVo.EXTTRIGTYPE.EXTTRIGTYPE_OFF;
                    break;
                case "RISE":
                    this.exttrigStatus[ch] = BrameVo.EXTTRIGTYPE.EXTTRIGTYPE_RISE;
                    break;
                case "FALL":
                    this.exttrigStatus[ch] = BrameVo.EXTTRIGTYPE.EXTTRIGTYPE_FALL;
                    break;
                case "HIGH":
                    this.exttrigStatus[ch] = BrameVo.EXTTRIGTYPE.EXTTRIGTYPE_HIGH;
                    break;
                default:
                    this.exttrigStatus[ch] = BrameVo.EXTTRIGTYPE.EXTTRIGTYPE_OFF;
                    break;
            }
            // Here the external number is already one-based, so it goes into the command
            // unchanged.
            string cmd = String.Format("exttrig {0} {1}", mouseEventExtCh, tmi.Text);
            BrameVoHdr.BrameVoWrapper.HardwareCommand(cmd, null);
            DrawWave();
        }

        /// <summary>
        /// Checks the item at the current type's index, which relies on the menu order matching
        /// BrameVo.EXTTRIGTYPE.
        /// </summary>
        private void contextMenuStripExtTrig_Opening(object sender, CancelEventArgs e)
        {
            if (this.mouseEventExtCh <= 0 || this.mouseEventExtCh > 4) return;
            BrameVo.EXTTRIGTYPE triggertype = this.exttrigStatus[this.mouseEventExtCh - 1];
            for (int i = 0; i < contextMenuStripExtTrig.Items.Count; i++)
            {
                ToolStripMenuItem tmi = contextMenuStripExtTrig.Items[i] as ToolStripMenuItem;
                if (i == (int)triggertype)
                {
                    tmi.Checked = true;
                }
                else
                {
                    tmi.Checked = false;
                }
            }

        }

        /// <summary>
        /// Checks AND when OrTrig is false and OR when it is true, matching items by their text.
        /// </summary>
        private void contextMenuStripOrTrig_Opening(object sender, CancelEventArgs e)
        {
            /* and orを選択する */
            for (int i = 0; i < contextMenuStripOrTrig.Items.Count; i++)
            {
                ToolStripMenuItem tmi = contextMenuStripOrTrig.Items[i] as ToolStripMenuItem;
                if (tmi.Text == "AND")
                {
                    tmi.Checked = !OrTrig;
                }
                else
                {
                    tmi.Checked = OrTrig;
                }
            }
        }

        /// <summary>
        /// Sends "ortrig 1" when OR is chosen and "ortrig 0" for anything else, then redraws.
        /// </summary>
        private void toolStripMenuItemAndOr_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tmi = sender as ToolStripMenuItem;
            if (tmi == null) return;
            int n = tmi.Text == "OR" ? 1 : 0;
            OrTrig = n == 1;
            string cmd = String.Format("ortrig {0}", n);
            BrameVoHdr.BrameVoWrapper.HardwareCommand(cmd, null);
            DrawWave();


        }

        /// <summary>
        /// Builds a pulse-height histogram (2048 bins per channel) from the pulse heights of the
        /// shown waves (RawWave.plsh, filled by the pulse-list import) and hands it to
        /// delegateMCAInfoGenerated.
        /// </summary>
        private void toolStripMenuItemMCA_Click(object sender, EventArgs e)
        {
            if (viewdata == null || delegateMCAInfoGenerated == null) return;

            MCAInfo info = new MCAInfo();
            info.maxch = (uint)viewdata.maxch;
            info.resolution = 2048;
            info.data = new uint[info.maxch * info.resolution];
            ulong total = 0;
            for (int ch = 0; ch < viewdata.maxch; ch++)
            {
                if (viewdata.ch[ch].data == null || viewdata.ch[ch].plsh == null) continue;
                foreach (int h in viewdata.ch[ch].plsh)
                {
                    // the bins span the channel's full scale
                    long bin = (long)h * info.resolution / (viewdata.ch[ch].fullscale + 1);
                    if (bin < 0 || bin >= info.resolution) continue;
                    info.data[ch * info.resolution + bin]++;
                    total++;
                }
            }
            info.totalcount_h = (uint)(total >> 32);
            info.totalcount_l = (uint)total;
            info.StartTime = BrameVo.ToUnixTime32(viewdata.additionalInfo.capturedDateTime);
            info.ElapsedTime = (uint)Math.Max(1, (viewdata.EndTime - viewdata.StartTime) / 1000000000000L);
            info.elapsed_mode = 1;
            info.EndTime = info.ElapsedTime;
            info.CurrentTime = info.StartTime + info.ElapsedTime;
            info.mcaStatus = MCAStatus.COMPLETED;
            info.Comment = viewdata.additionalInfo.comment;
            delegateMCAInfoGenerated(info);
        }

        /// <summary>
        /// Saving is delegated to the owning form, so Owner must be set before this menu item is
        /// used.
        /// </summary>
        private void toolStripMenuItemSaveWave_Click(object sender, EventArgs e)
        {
            var mf = Owner as TalmeVo.DataForm;
            mf.Save();
        }

    }
}
