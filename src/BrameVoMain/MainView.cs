/*
 * Wraps a ZScope waveform control in a form, forwarding most calls straight to it, and keeps a
 * horizontal scroll bar in step with the scope's visible time window. The constructor registers
 * NotifyXViewChange with the scope, which stores the data and view ranges and then uses Invoke to
 * update the bar on the form's thread. Moving the bar maps its position back into a time and sets
 * the scope's view start, so both directions share the four time fields. Save asks for file
 * options and writes the current waveform.
 */
using System.Windows.Forms;
using RawWaves;
using ZScope;
using BrameVoHdr;
using TalmeVo;


namespace BrameVoMain
{
    public partial class MainView : DataForm
    {
        /// <summary>
        /// Data and view ranges last reported by the scope; they stay zero until the first
        /// NotifyXViewChange and are read by both scroll bar handlers.
        /// </summary>
        long DataStartTime;
        long DataEndTime;
        long ViewStartTime;
        long ViewEndTime;
        int maxch;

        public MainView()
        {
            InitializeComponent();
            // Hooking the callback here lets every later view change in the scope reach the scroll
            // bar.
            zs.notifyXViewChange = NotifyXViewChange;
            zs.Owner = this;
        }
        public RawWaves.RawWaves GetRawWaves()
        {
            return zs.GetRawWaves();
        }
        public void SetRawWaves(RawWaves.RawWaves rw)
        {
            zs.SetRawWaves(rw);
            maxch = rw.maxch;
        }
        /// <summary>
        /// Does nothing when no waveform has been set yet.
        /// </summary>
        public void SetTimeRange(long StartTime, long EndTime)
        {
            RawWaves.RawWaves rw = zs.GetRawWaves();
            if (rw == null) return;
            rw.SetTimeRange(StartTime, EndTime);
        }
        public void MagAutoX()
        {
            zs.MagAutoX();
        }
        public override void SetChannelEnabled(bool[] enabled)
        {
            zs.SetChannelEnabled(enabled);
        }
        public bool[] GetChannelEnabled()
        {
            return zs.GetChannelEnabled();
        }
        public void DrawWave()
        {
            zs.DrawWave();
        }
        public void SetPersistence(bool on)
        {
            zs.SetPersistence(on);
        }
        public override void CopyToClipboard()
        {
            zs.CopyToClipboard();
        }
        public void SetDelegateMCAInfoGenerated(ZScope.ZScope.DelegateMCAInfoGenerated func)
        {
            zs.delegateMCAInfoGenerated = func;
        }
        /// <summary>
        /// Returns 0 when no waveform is loaded.
        /// </summary>
        public int GetPretrig()
        {
            RawWaves.RawWaves rw = zs.GetRawWaves();
            if (rw == null) return 0;
            return rw.trigpos;
        }
        public void SetPretrig(int trigpos)
        {
            RawWaves.RawWaves rw = zs.GetRawWaves();
            if (rw == null) return;
            rw.trigpos = trigpos;
        }
        public void NotifyXViewChange(long DataStartTime, long DataEndTime, long ViewStartTime, long ViewEndTime)
        {
            // The bar runs from 0 to 1,000,000,000, so lrg is the view width as a share of the
            // data width on that scale; data 0 to 1000 with view 250 to 500 gives 250,000,000. val
            // is the view start mapped onto the same scale.
            int lrg = (int)(1000.0 * 1000 * 1000 * (ViewEndTime - ViewStartTime) / (DataEndTime - DataStartTime));
            int val = (int)(BrameVoHdr.BrameVo.Map(ViewStartTime, DataStartTime, DataEndTime, 0, 1000 * 1000 * 1000));
            // A negative width or start rejects the notification before the stored ranges are
            // touched.
            if (lrg < 0) return;
            if (val < 0) return;

            this.DataStartTime = DataStartTime;
            this.DataEndTime = DataEndTime;
            this.ViewStartTime = ViewStartTime;
            this.ViewEndTime = ViewEndTime;
            // Invoke blocks until the update has run on the thread that owns the form's handle.
            Invoke(new DelegateScrollBar(ScrollBarChangeFromOtherThread));
        }
        public void SetWaveStat(RawWaves.AdditionalInfo.WaveStatus status)
        {
            zs.GetRawWaves().additionalInfo.waveStat = status;
        }
        public void VControl(BrameVo.VCONTROL_TYPE ct, BrameVo.VCONTROL_ACTION ca, int ch, int val)
        {
            zs.VControl(ct, ca, ch, val);
        }
        public ZScope.ChannelStatus[] GetChannelStatus()
        {
            return zs.channelStatus;
        }
        public void ToggleCursor(int num)
        {
            zs.ToggleCursor(num);
        }
        public void MoveCursor(int num, int step)
        {
            zs.MoveCursor(num, step);
        }

        private void ScrollBarChangeFromOtherThread()
        {
            // The delegate takes no arguments, so the values are recomputed from the fields stored
            // just before Invoke.
            int lrg = (int)(1000.0 * 1000 * 1000 * (ViewEndTime - ViewStartTime) / (DataEndTime - DataStartTime));
            int val = (int)(BrameVoHdr.BrameVo.Map(ViewStartTime, DataStartTime, DataEndTime, 0, 1000 * 1000 * 1000));

            hScrollBar1.LargeChange = lrg;
            RawWaves.RawWaves rw = zs.GetRawWaves();
            if (rw != null)
                hScrollBar1.SmallChange = (int)(1000.0 * 1000 * 1000 / rw.length);
            // Setting Value outside Minimum to Maximum throws, so val is clamped first.
            if (val < 0) val = 0;
            if (val > hScrollBar1.Maximum) val = hScrollBar1.Maximum;
            hScrollBar1.Value = val;
        }
        private void hScrollBar1_Scroll(object sender, ScrollEventArgs e)
        {
            // Maps the new bar position from the bar's range back into data time and makes it the
            // view start, then redraws.
            zs.SetXView((long)BrameVoHdr.BrameVo.Map(e.NewValue, hScrollBar1.Minimum, hScrollBar1.Maximum, DataStartTime, DataEndTime));

            zs.DrawWave();
        }
        public override void Draw()
        {
            MyStopWatch sw = new MyStopWatch();
            sw.Start();

            zs.DrawWave();
        }

        /// <summary>
        /// Returns false with a message when there is no waveform, and false when the dialog is
        /// cancelled.
        /// </summary>
        public override bool Save()
        {
            RawWaves.RawWaves rw = zs.GetRawWaves();
            if (rw == null)
            {
                MessageBox.Show("保存する波形がありません");
                return false;
            }

            string fpath = BrameVo.GetDataFolderPath();
            // The suggested name comes from the capture time as year, month, day, a hyphen, then
            // hour, minute and second.
            string fname = rw.additionalInfo.capturedDateTime.ToString("yyyyMMdd-HHmmss") + ".csd";
            SaveOption so = new SaveOption(fpath, fname);
            so.Comment = rw.additionalInfo.comment;
            RawWaves.SaveDataEncodeType encType = SaveDataEncodeType.DEFLATE;
            if (so.ShowDialog() != DialogResult.OK) { so.Dispose(); return false; }

            // The edited comment is written back only after the user confirms.
            rw.additionalInfo.comment = so.Comment;
            string filename = so.GetFileName();
            // Dialog indexes 0 to 3 select an encoding; any other index falls back to DEFLATE.
            switch (so.GetEncodeType())
            {
                case 0:
                    encType = SaveDataEncodeType.DECIMAL;
                    break;
                case 1:
                    encType = SaveDataEncodeType.HEX;
                    break;
                case 2:
                    encType = SaveDataEncodeType.BASE64;
                    break;
                case 3:
                    encType = SaveDataEncodeType.DEFLATE;
                    break;
                default:
                    encType = SaveDataEncodeType.DEFLATE;
                    break;
            }
            // File name and encoding are read before the dialog is disposed.
            so.Dispose();
            rw.SaveToFile(filename, encType);
            return true;
        }
    }
}
