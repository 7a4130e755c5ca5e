/*
 * Builds a row of controls for each channel (a V/div dial, an offset dial, two trigger dials and
 * an enable toggle) and turns user actions on them into calls on the delegates that Initialize
 * receives. Initialize must run after the constructor, because the designer creates only the
 * collapse button and InitializeChannelControls makes everything else. Each handler finds its
 * action and channel from the control's Name, which is a four-letter prefix followed by the
 * channel number. The ChannelEnabled array is the shared state: the toggles and SetChMask write
 * it, GetChMask packs it into a bit mask, and each change is passed to ChangeChannelEnabled.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Dial;
using BrameVoHdr;

namespace BrameVoMain
{
    public partial class BottomPanel : UserControl
    {
        /// <summary>
        /// One flag per channel, all true after InitializeChannelControls; bit i of GetChMask
        /// mirrors entry i.
        /// </summary>
        private bool[] ChannelEnabled;
        private Dial.Dial[] dialVdiv;
        private Dial.Dial[] dialOffs;
        private Dial.Dial[] dialTrgT;
        private Dial.Dial[] dialTrgL;
        private CheckBox[] enableCh;

        private Label labelVdiv;
        private Label labelOffs;
        private Label labelTrig;

        private const int LeftMargin   =  40;
        private const int TopMargin    =  30;
        private const int BottomMargin = 150;
        private const int RightMargin  =  40;

        /// <summary>
        /// DrawWave is checked for null before use, but VControl and ChangeChannelEnabled are
        /// called directly, so Initialize must supply them before any dial or toggle event fires.
        /// </summary>
        MainForm.DelegateDrawWave DrawWave;
        MainForm.DelegateVControl VControl;
        MainForm.DelegateChangeChannelEnables ChangeChannelEnabled;

        /// <summary>
        /// True while the panel is at full height; button1_Click flips it and picks the button
        /// image to match.
        /// </summary>
        bool expanded = true;

        public BottomPanel()
        {
            InitializeComponent();
        }

        public void Initialize(MainForm.DelegateVControl VControl, MainForm.DelegateDrawWave DrawWave, MainForm.DelegateChangeChannelEnables ChangeChannelEnabled)
        {
            this.VControl = VControl;
            this.DrawWave = DrawWave;
            this.ChangeChannelEnabled = ChangeChannelEnabled;
            InitializeChannelControls();
        }

        private void InitializeChannelControls()
        {
            this.ChannelEnabled = new bool[BrameVo.MAX_CHANNELS];
            this.dialVdiv = new Dial.Dial[BrameVo.MAX_CHANNELS];
            this.dialOffs = new Dial.Dial[BrameVo.MAX_CHANNELS];
            this.dialTrgT = new Dial.Dial[BrameVo.MAX_CHANNELS];
            this.dialTrgL = new Dial.Dial[BrameVo.MAX_CHANNELS];
            this.enableCh = new CheckBox[BrameVo.MAX_CHANNELS];
           
           // Splits the width between the margins into ten columns, one per channel. At the
           // designer width of 1200 this is (1200 - 40 - 40) / 10 = 112 pixels, so channel 3 (i =
           // 2) starts at x = 40 + 224 = 264. The width is read only here, so later resizing does
           // not move these controls.
           int width = (this.Width - LeftMargin - RightMargin) / 10;

            BrameVo.ColorPalette cp = BrameVo.CurrentPalette;

            for (int i = 0; i < BrameVo.MAX_CHANNELS; i++)
            {
                this.ChannelEnabled[i] = true;
            }

            for ( int i = 0; i < BrameVo.MAX_CHANNELS; i++ )
            {
                this.dialVdiv[i] = new Dial.Dial();
                this.dialVdiv[i].Angle = 0;
                this.dialVdiv[i].Location = new System.Drawing.Point(LeftMargin + i * width, 0);
                // Names carry the channel number, e.g. "vdiv3" for index 2. The handlers take the
                // first four characters as the command and parse the rest as the channel, so every
                // prefix must stay four letters long.
                this.dialVdiv[i].Name = "vdiv" + (i + 1).ToString();
                this.dialVdiv[i].Size = new System.Drawing.Size(64, 64);
                this.dialVdiv[i].SmallStep = 15;
                this.dialVdiv[i].TabIndex = 1;
                this.dialVdiv[i].Click += new System.EventHandler(this.ChannelDialClicked);
                this.dialVdiv[i].AngleChanged += ChannelDialWheeled;
                this.Controls.Add(this.dialVdiv[i]);
                // Controls are created for every channel, but only the first eight are shown.
                if (i >= 8)
                    this.dialVdiv[i].Visible = false;

                this.dialOffs[i] = new Dial.Dial();
                this.dialOffs[i].Angle = 0;
                this.dialOffs[i].Location = new System.Drawing.Point(LeftMargin + 16 + i * width, 0 + 68);
                this.dialOffs[i].Name = "offs" + (i + 1).ToString();
                this.dialOffs[i].Size = new System.Drawing.Size(32, 32);
                this.dialOffs[i].SmallStep = 15;
                this.dialOffs[i].TabIndex = 1;
                this.dialOffs[i].Click += new System.EventHandler(this.ChannelDialClicked);
                this.dialOffs[i].AngleChanged += ChannelDialWheeled;
                this.Controls.Add(this.dialOffs[i]);
                if (i >= 8)
                    this.dialOffs[i].Visible = false;

                this.dialTrgT[i] = new Dial.Dial();
                this.dialTrgT[i].Angle = 0;
                this.dialTrgT[i].Location = new System.Drawing.Point(LeftMargin + 2 + i * width, 80 + 32);
                this.dialTrgT[i].Name = "trgt" + (i + 1).ToString();
                this.dialTrgT[i].Size = new System.Drawing.Size(16, 16);
                this.dialTrgT[i].SmallStep = 15;
                this.dialTrgT[i].TabIndex = 1;
                this.dialTrgT[i].Click += new System.EventHandler(this.ChannelDialClicked);
                this.dialTrgT[i].AngleChanged += ChannelDialWheeled;
                this.Controls.Add(this.dialTrgT[i]);
                if (i >= 8)
                    this.dialTrgT[i].Visible = false;

                this.dialTrgL[i] = new Dial.Dial();
                this.dialTrgL[i].Angle = 0;
                this.dialTrgL[i].Location = new System.Drawing.Point(LeftMargin + 26 + i * width, 72 + 32);
                this.dialTrgL[i].Name = "trgl" + (i + 1).ToString();
                this.dialTrgL[i].Size = new System.Drawing.Size(32, 32);
                this.dialTrgL[i].SmallStep = 15;
                this.dialTrgL[i].TabIndex = 1;
                this.dialTrgL[i].Click += new System.EventHandler(this.ChannelDialClicked);
                this.dialTrgL[i].AngleChanged += ChannelDialWheeled;
                this.Controls.Add(this.dialTrgL[i]);
                if (i >= 8)
                    this.dialTrgL[i].Visible = false;

                this.enableCh[i] = new CheckBox();
                this.enableCh[i].Name = "ench" + (i + 1).ToString();
                this.enableCh[i].AutoSize = false;
                this.enableCh[i].Size = new System.Drawing.Size(40, 20);
                this.enableCh[i].Checked = true;
                this.enableCh[i].Text = "CH" + (i + 1).ToString();
                this.enableCh[i].TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                this.enableCh[i].Appearance = Appearance.Button;
                this.enableCh[i].CheckedChanged += new System.EventHandler(this.ChannelEnableChanged);
                // When the palette defines channel colors, it is indexed up to MAX_CHANNELS - 1,
                // so it needs at least that many entries.
                if (cp.ChannelColor != null)
                    this.enableCh[i].BackColor = cp.ChannelColor[i];
                this.enableCh[i].FlatStyle = FlatStyle.Popup;
                this.enableCh[i].Location = new Point(LeftMargin + i * width + 12, 104 + 32+2);
                this.Controls.Add(this.enableCh[i]);
                if (i >= 8)
                    this.enableCh[i].Visible = false;
            }

            labelVdiv = new Label();
            labelVdiv.AutoSize = true;
            labelVdiv.Text = "V/div";
            labelVdiv.Location = new Point(0, 22);
            this.Controls.Add(labelVdiv);

            labelOffs = new Label();
            labelOffs.AutoSize = true;
            labelOffs.Text = "Offs";
            labelOffs.Location = new Point(0, 74);
            this.Controls.Add(labelOffs);

            labelTrig = new Label();
            labelTrig.AutoSize = true;
            labelTrig.Text = "Trig";
            labelTrig.Location = new Point(0, 110);
            this.Controls.Add(labelTrig);

            // Index 1 is the image keyed "down.png", shown while expanded; index 0, "up.png", is
            // shown while collapsed.
            this.button1.ImageIndex = expanded?1:0;
        }

        /// <summary>
        /// 指定したChのoffチェックボックスの値チェックによるチャンネルイネーブルを取得
        /// </summary>
        public uint GetChMask()
        {
            // Bit i is set when channel i + 1 is enabled; with only channels 1 and 3 enabled, the
            // result is 0b101 = 5.
            uint mask = 0;
            for (int i = 0; i < BrameVo.MAX_CHANNELS; i++)
            {
                if (ChannelEnabled[i])
                    mask |= 1u<<i;
            }
            return mask;
        }

        public void SetChMask(uint chmask)
        {
            int i;
            for (i = 0; i < BrameVo.MAX_CHANNELS; i++)
            {
                // Channel i + 1 is enabled exactly when bit i of the mask is set; chmask 0x5
                // enables channels 1 and 3 and disables the others.
                if ((((1 << i) & chmask)) == 0)
                {
                    ChannelEnabled[i] = false;
                }
                else
                {
                    ChannelEnabled[i] = true;
                }

                // Changing Checked raises CheckedChanged, so ChannelEnableChanged also runs for
                // each of channels 1 to 8 whose state actually changes. It recolors the toggle,
                // calls ChangeChannelEnabled and redraws before the final call below.
                if (this.enableCh[i] != null)
                    this.enableCh[i].Checked = ChannelEnabled[i];
            }

            // Reports the whole array once more after the loop, which also covers calls where no
            // toggle state changed.
            ChangeChannelEnabled(ChannelEnabled);
        }

        private void ChannelDialClicked(object sender, EventArgs e)
        {
            if (e == null)
                return;

            Debug.WriteLine("ChannelDialClicked");
            Dial.Dial dialsender = (Dial.Dial)sender;
            // For "offs5" the command is "offs" and chNo is 5, sent on as channel index 4; a
            // number outside 1..MAX_CHANNELS is dropped.
            string cmd = dialsender.Name.Substring(0, 4);
            int chNo = int.Parse(dialsender.Name.Substring(4));
            if (chNo <= 0 || chNo > BrameVo.MAX_CHANNELS)
                return;
            if (cmd == "vdiv")
            {
                // A press carries no amount, so the last argument is 0.
                VControl(BrameVo.VCONTROL_TYPE.VCONTROL_VDIV, BrameVo.VCONTROL_ACTION.VCONTROL_PRESS, chNo - 1, 0);
            }

            if (cmd == "offs")
            {
                VControl(BrameVo.VCONTROL_TYPE.VCONTROL_OFFSET, BrameVo.VCONTROL_ACTION.VCONTROL_PRESS, chNo - 1, 0);
            }

            if (cmd == "trgt")
            {
                VControl(BrameVo.VCONTROL_TYPE.VCONTROL_TRIGTYPE, BrameVo.VCONTROL_ACTION.VCONTROL_PRESS, chNo - 1, 0);
            }

            if (cmd == "trgl")
            {
                VControl(BrameVo.VCONTROL_TYPE.VCONTROL_TRIGLEVEL, BrameVo.VCONTROL_ACTION.VCONTROL_PRESS, chNo - 1, 0);
            }
        }

        /// <summary>
        /// 各ダイヤルのホイール操作に従って、V/div、Offs、トリガを変更する。
        /// </summary>
        /// <param name="sender">
        /// ChannelDialControlで管理しているDialのインスタンス。
        /// </param>
        /// <param name="e">
        /// マウスのホイールの回転量 e.Delta。
        /// </param>
        private void ChannelDialWheeled(object sender, MouseEventArgs e)
        {
            if (e == null)
                return;

            Debug.Write("ChannelDialWheeled");

            Dial.Dial dialsender = (Dial.Dial)sender;
            string cmd = dialsender.Name.Substring(0, 4);
            int chNo = int.Parse(dialsender.Name.Substring(4));
            if (chNo <= 0 || chNo > BrameVo.MAX_CHANNELS)
                return;
            if (cmd == "vdiv")
            {
                // The turn amount is the event's Delta, passed on unchanged.
                VControl(BrameVo.VCONTROL_TYPE.VCONTROL_VDIV, BrameVo.VCONTROL_ACTION.VCONTROL_TURN, chNo - 1, e.Delta);
            }

            if (cmd == "offs")
            {
                VControl(BrameVo.VCONTROL_TYPE.VCONTROL_OFFSET, BrameVo.VCONTROL_ACTION.VCONTROL_TURN, chNo - 1, e.Delta);
            }

            if (cmd == "trgt")
            {
                VControl(BrameVo.VCONTROL_TYPE.VCONTROL_TRIGTYPE, BrameVo.VCONTROL_ACTION.VCONTROL_TURN, chNo - 1, e.Delta);
            }

            if (cmd == "trgl")
            {
                VControl(BrameVo.VCONTROL_TYPE.VCONTROL_TRIGLEVEL, BrameVo.VCONTROL_ACTION.VCONTROL_TURN, chNo - 1, e.Delta);
            }
        }

        private void ChannelEnableChanged(object sender, EventArgs e)
        {
            if (e == null)
                return;
            Debug.WriteLine("EnableChanged");

            CheckBox checkBox = (CheckBox)sender;
            string cmd = checkBox.Name.Substring(0, 4);
            int chNo = int.Parse(checkBox.Name.Substring(4));
            // Only channels 1 to 8 are handled here, matching the eight toggles that are shown.
            if (chNo <= 0 || chNo > 8)
                return;

            if (checkBox.Checked)
            {
                BrameVo.ColorPalette cp = BrameVo.CurrentPalette;
                checkBox.ForeColor = System.Drawing.SystemColors.ControlText;
                if (cp.ChannelColor != null)
                    checkBox.BackColor = cp.ChannelColor[chNo - 1];
            }
            else
            {
                // Unchecking greys the toggle; checking restores the text color and, when the
                // palette defines one, the channel's color.
                checkBox.BackColor = System.Drawing.SystemColors.Control;
            }

            ChannelEnabled[chNo - 1] = checkBox.Checked;
            // Arrays are reference types, so the receiver gets this same array and sees later
            // changes to it.
            ChangeChannelEnabled(this.ChannelEnabled);

            if (DrawWave != null)
                DrawWave();
        }

        private void BottomPanel_Resize(object sender, EventArgs e)
        {
            // Keeps the collapse button in the top-right corner and caps the height at 160, the
            // expanded height.
            this.button1.Location = new Point(this.Width - this.button1.Width, 0);
            if (this.Height >= 160)
                this.Height = 160;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            if (this.expanded)
            {
                // Shrinks in 8-pixel steps, repainting after each one so the collapse is animated;
                // from 160 it stops at 24, the first value not above TopMargin (30).
                while (this.Height > TopMargin)
                {
                    this.Height -= 8;
                    this.Refresh();
                }

                // Only the V/div dials are hidden and the toggles moved to the top row; the offset
                // and trigger dials stay visible but sit at y 68 and below, outside the collapsed
                // height.
                for (int i = 0; i < 8; i++)
                {
                    this.dialVdiv[i].Visible = false;
                    this.enableCh[i].Top = 0;
                }

                this.button1.ImageIndex = 0;
                this.expanded = false;
            }
            else
            {
                // Dials and toggles are restored before growing, so they are in place as the panel
                // opens.
                for (int i = 0; i < 8; i++)
                {
                    this.dialVdiv[i].Visible = true;
                    this.enableCh[i].Top = 104 + 32 + 2;
                }
                // Grows in 16-pixel steps. From 24, the ninth step asks for 168, which MaximumSize
                // and the Resize handler clamp to 160, and that ends the loop.
                while (this.Height < 160)
                {
                    this.Height += 16;
                    this.Refresh();
                }
                this.button1.ImageIndex = 1;
                this.expanded = true;
            }
        }
    }
}
