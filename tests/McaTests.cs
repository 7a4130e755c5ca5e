/*
 * Tests the MCA features end to end: live counting from the main form's MCA tab, comments, CSV and
 * Excel export, energy calibration, zoom, saving and reopening .mca files, reference subtraction
 * and histograms built from an imported pulse list. Most tests start with OpenConnected and end
 * with Close, which stops the run, clears the device MCA and disconnects; LiveSpectrum gives them
 * a stopped spectrum after a clear, a start with a 30 s goal and an end. Tab buttons go through
 * Click, which waits for the expected status text because status arrives asynchronously. Plotted
 * and Pixels count coloured pixels in a copy of the rendered image, and WritePulseList builds the
 * small binary file for the import test.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using BrameVoHdr;
using BrameVoMain;
using Xunit;
using Mca = FormMCA.FormMCA;

namespace BrameVoScope.Tests
{
    /// <summary>
    /// All tests but the pulse-list one pair OpenConnected with Close, so device counts never carry
    /// into the next test.
    /// </summary>
    public class McaTests
    {
        [Fact]
        public void LiveMcaStartCountsEndStopsClearEmpties()
        {
            var main = OpenConnected();
            try
            {
                // Opening the MCA window also switches the main form's tab control to its second
                // tab.
                TestUi.Call(main, "ToolStripMenuMCA_Click", null, EventArgs.Empty);
                var mca = main.MdiChildren.OfType<Mca>().Single();
                Assert.True(mca.Visible);
                Assert.Equal(1, TestUi.Field<TabControl>(main, "tabControl1").SelectedIndex);
                // Clearing before Start makes the counts begin at zero, so the rising-count check
                // below is meaningful.
                Click(main, "buttonMCAclear_Click", "消去済");

                // A goal of 30 in unit 0; the progress label ending in /30 shows that unit 0
                // counts seconds.
                TestUi.Field<TextBox>(main, "textBoxMCAgoaltime").Text = "30";
                TestUi.Field<ComboBox>(main, "comboBoxMCAtimeunit").SelectedIndex = 0;
                Click(main, "buttonMCAstart_Click", "計測中");
                Assert.EndsWith("/30", TestUi.Field<Label>(main, "label1MCAprogress").Text);
                // the main window's timer polls "mca info" once a second: counts and cps rise
                long first = -1;
                // The first nonzero count is remembered; success needs a later, larger count and a
                // positive cps within 5000 ms.
                Assert.True(TestUi.WaitFor(() =>
                {
                    long n = long.Parse(Text(main, "textBoxMCAcount"));
                    if (first < 0 && n > 0) first = n;
                    int cps;
                    return first > 0 && n > first && int.TryParse(Text(main, "textBoxMCAcps"), out cps) && cps > 0;
                }, 5000));
                Assert.True(Plotted(mca) > 0);

                // End stops counting but keeps the data; only the following Clear zeroes the count
                // box, every bin of prev and the plotted lines.
                Click(main, "buttonMCAend_Click", "計測停止");
                Click(main, "buttonMCAclear_Click", "消去済");
                Assert.Equal("0", Text(main, "textBoxMCAcount"));
                Assert.True(Prev(mca).data.All(x => x == 0));
                Assert.Equal(0, Plotted(mca));
            }
            finally
            {
                Close(main);
            }
        }

        /// <summary>
        /// A goal of 30 in units 1 to 3 is converted to seconds: 30 * 60 = 1800, 30 * 3600 = 108000
        /// and 30 * 86400 = 2592000.
        /// </summary>
        [Theory]
        [InlineData(1, 1800)]
        [InlineData(2, 108000)]
        [InlineData(3, 2592000)]
        public void StartGoalTimeUnitsAreConvertedToSeconds(int unit, int seconds)
        {
            var main = OpenConnected();
            try
            {
                TestUi.Call(main, "ToolStripMenuMCA_Click", null, EventArgs.Empty);
                Click(main, "buttonMCAclear_Click", "消去済");
                TestUi.Field<TextBox>(main, "textBoxMCAgoaltime").Text = "30";
                TestUi.Field<ComboBox>(main, "comboBoxMCAtimeunit").SelectedIndex = unit;
                Click(main, "buttonMCAstart_Click", "計測中");
                Assert.EndsWith("/" + seconds, TestUi.Field<Label>(main, "label1MCAprogress").Text);
            }
            finally
            {
                Close(main);
            }
        }

        [Fact]
        public void LabelCommentShowsInWindowAndCsvExport()
        {
            var main = OpenConnected();
            string csv = TempFile(".csv");
            try
            {
                var mca = LiveSpectrum(main, 300);
                // Counts SuccessRun-coloured pixels in the top 30 rows; the width of 10000 is
                // clipped to the image inside Pixels.
                int before = Pixels(mca, new Rectangle(0, 0, 10000, 30), BrameVo.CurrentPalette.SuccessRun);

                SetComment(mca, "Cs-137 run A");
                // drawn when the dialog closes, not only at the next poll: file views are not polled
                Assert.True(Pixels(mca, new Rectangle(0, 0, 10000, 30), BrameVo.CurrentPalette.SuccessRun) > before);

                // The save dialog is answered with the temporary path before the export handler
                // runs.
                TestUi.AnswerFileDialog(TestUi.Field<SaveFileDialog>(mca, "ExportFileDialog"), csv);
                TestUi.Call(mca, "ToolStripMenuItemExport_Click", null, EventArgs.Empty);
                // The CSV must hold the comment as a whole line beginning with #Comment.
                Assert.Contains("#Comment,Cs-137 run A", File.ReadAllLines(csv));
            }
            finally
            {
                File.Delete(csv);
                Close(main);
            }
        }

        [Fact]
        public void ExcelExportWritesFileInfoAndSpectrum()
        {
            var main = OpenConnected();
            string xlsx = TempFile(".xlsx");
            try
            {
                var mca = LiveSpectrum(main, 300);
                SetComment(mca, "excel run");
                TestUi.AnswerFileDialog(TestUi.Field<SaveFileDialog>(mca, "ExportFileDialog"), xlsx);
                TestUi.Call(mca, "ToolStripMenuItemExport_Click", null, EventArgs.Empty);

                var prev = Prev(mca);
                // Row 3 of the FileInfo sheet holds the resolution as a number and row 7 holds the
                // comment.
                var info = TestUi.Sheet(xlsx, "FileInfo");
                Assert.Equal(new object[] { "Resolution", (double)prev.resolution }, info[3].Values);
                Assert.Equal(new object[] { "Comment", "excel run" }, info[7].Values);
                var wave = TestUi.Sheet(xlsx, "Wave1");
                // One header row plus one row per bin: a resolution of 2048 gives 2049 rows.
                Assert.Equal((int)prev.resolution + 1, wave.Count);
                // Channel ch is value ch + 1 of each row, so CH8 lands in the ninth column, I.
                Assert.Equal("CH8", wave[0]["I"]);
                // prev.data is channel-major: channel ch occupies bins ch * resolution up to (ch +
                // 1) * resolution - 1, compared with the sheet as strings.
                for (int ch = 0; ch < 8; ch++)
                    Assert.Equal(prev.data.Skip(ch * (int)prev.resolution).Take((int)prev.resolution).Select(n => n.ToString()),
                        wave.Skip(1).Select(r => (string)r.Values.ElementAt(ch + 1)));
                // Guards against a trivially matching all-zero spectrum.
                Assert.True(prev.data.Any(n => n > 0));
            }
            finally
            {
                File.Delete(xlsx);
                Close(main);
            }
        }

        [Fact]
        public void TwoEnergyPointsGiveKeVAxis()
        {
            var main = OpenConnected();
            try
            {
                var mca = LiveSpectrum(main, 300);
                // Points at a quarter and three quarters of the plot width must give increasing
                // ADC values.
                int adc1 = AddEnergyPoint(mca, 0.25, "122", "Co-57");
                int adc2 = AddEnergyPoint(mca, 0.75, "662", "Cs-137");
                Assert.True(adc1 > 0 && adc2 > adc1);
                // dragged on into the right margin: the cursor stops at the last channel shown
                var pb = TestUi.Field<PictureBox>(mca, "pictureBox1");
                // x = width - 20 lies past the plot area, which ends 60 pixels before the right
                // edge as AddEnergyPoint's mapping shows.
                TestUi.Call(mca, "pictureBox1_MouseMove", pb, new MouseEventArgs(MouseButtons.Left, 0, pb.Image.Width - 20, 100, 0));
                Assert.Equal(TestUi.Field<int>(mca, "ViewEnd"), TestUi.Field<int>(mca, "Cursor1"));

                // Linear calibration through both points: slope = (662 - 122) / (adc2 - adc1); ADC
                // 500 and 1500 give 0.54 keV per channel and an intercept of 122 - 0.54 * 500 =
                // -148.
                double slope = 540.0 / (adc2 - adc1);
                Assert.Equal(slope, TestUi.Field<double>(mca, "Slope"), 9);
                Assert.Equal(122 - slope * adc1, TestUi.Field<double>(mca, "YIntercept"), 6);
            }
            finally
            {
                Close(main);
            }
        }

        [Fact]
        public void CtrlWheelOverSpectrumZoomsInAroundPointer()
        {
            var main = OpenConnected();
            try
            {
                var mca = LiveSpectrum(main, 300);
                var pb = TestUi.Field<PictureBox>(mca, "pictureBox1");
                int x = 60 + (pb.Image.Width - 120) / 2;   // ADC channel 1023 of 0..2047
                // real X input: Mono sends the wheel to the focused control
                TestUi.Xdo("mousemove " + TestUi.At(pb, x, 100));
                // X button 4 is wheel up; two clicks with Ctrl held give two zoom steps.
                TestUi.Xdo("keydown ctrl click 4 click 4 keyup ctrl");

                int start = TestUi.Field<int>(mca, "ViewStart"), end = TestUi.Field<int>(mca, "ViewEnd");
                // Two 10/11 steps over 2048 channels leave 2048 * 100 / 121 ≈ 1692; keeping
                // channel 1023 under the pointer puts the start near 1023 * 21 / 121 ≈ 178.
                Assert.InRange(end - start, 1600, 1750);      // two steps of 10/11
                Assert.InRange(start, 150, 250);
            }
            finally
            {
                Close(main);
            }
        }

        [Fact]
        public void SavedMcaFileOpensWithSameCountsCommentAndEnergyPoints()
        {
            var main = OpenConnected();
            string file = TempFile(".mca");
            try
            {
                var mca = LiveSpectrum(main, 300);
                SetComment(mca, "saved spectrum");
                // The two points also define a slope, which must survive the save and reload.
                AddEnergyPoint(mca, 0.2, "100", "A");
                AddEnergyPoint(mca, 0.6, "500", "B");
                TestUi.AnswerFileDialog(TestUi.Field<SaveFileDialog>(mca, "saveFileDialogMCA"), file);
                TestUi.Call(mca, "ToolStripMenuItemSave_Click", null, EventArgs.Empty);

                // The saved file is reopened through the main form's wave loader as a second MCA
                // window; FileMode tells it from the live one.
                TestUi.AnswerFileDialog(TestUi.Field<OpenFileDialog>(main, "openFileDialog1"), file);
                TestUi.Call(main, "toolStripLoadWave_Click", null, EventArgs.Empty);
                var opened = main.MdiChildren.OfType<Mca>().Single(f => f.FileMode);

                Assert.True(opened.Visible);
                Assert.Equal(Prev(mca).data, Prev(opened).data);
                Assert.Equal(Prev(mca).totalcount_l, Prev(opened).totalcount_l);
                Assert.Equal(Prev(mca).ElapsedTime, Prev(opened).ElapsedTime);
                Assert.Equal("saved spectrum", opened.Comment);
                // Points compares adc/keV/label strings, so the order and every field must match.
                Assert.Equal(Points(mca), Points(opened));
                Assert.Equal(TestUi.Field<double>(mca, "Slope"), TestUi.Field<double>(opened, "Slope"), 9);
                Assert.True(Plotted(opened) > 0);
            }
            finally
            {
                File.Delete(file);
                Close(main);
            }
        }

        [Fact]
        public void ReferenceFileIsViewedAndSubtracted()
        {
            var main = OpenConnected();
            string file = TempFile(".mca");
            try
            {
                var mca = LiveSpectrum(main, 1100);   // at least 1 s: the subtraction scales by elapsed seconds
                TestUi.AnswerFileDialog(TestUi.Field<SaveFileDialog>(mca, "saveFileDialogMCA"), file);
                // Save is called directly here and must report success before the file is used as
                // reference.
                Assert.True(mca.Save());
                Assert.True(Plotted(mca) > 0);

                TestUi.AnswerFileDialog(TestUi.Field<OpenFileDialog>(mca, "openFileDialog1"), file);
                // The file is loaded as reference into the same window it was saved from, so the
                // difference is the spectrum minus itself.
                TestUi.Call(mca, "ToolStripMenuItemLoadRef_Click", null, EventArgs.Empty);
                TestUi.Call(mca, "toolStripMenuItemDiffRef_Click", null, EventArgs.Empty);
                Assert.Equal(0, Plotted(mca));        // the spectrum minus itself
                TestUi.Call(mca, "toolStripMenuItemDiffRef_Click", null, EventArgs.Empty);

                // After Clear the live spectrum empties only once the window redraws, hence the
                // wait; viewing the reference then brings the saved counts back.
                Click(main, "buttonMCAclear_Click", "消去済");
                Assert.True(TestUi.WaitFor(() => Plotted(mca) == 0));
                TestUi.Call(mca, "toolStripMenuItemViewRef_Click", null, EventArgs.Empty);
                Assert.True(Plotted(mca) > 0);        // the saved spectrum again
            }
            finally
            {
                File.Delete(file);
                Close(main);
            }
        }

        [Fact]
        public void PulseListHistogramOpensMcaWindow()
        {
            // a time zone east of UTC: the file's start time comes back as the same unix time
            string tz = Environment.GetEnvironmentVariable("TZ");
            // The previous TZ is restored in finally; ClearCachedData makes TimeZoneInfo reread
            // the zone after each change.
            Environment.SetEnvironmentVariable("TZ", "Asia/Tokyo");
            TimeZoneInfo.ClearCachedData();
            var main = TestUi.OpenMainForm();
            string file = TempFile(".dat");
            try
            {
                // the empty wave window has no histogram receiver: nothing happens
                TestUi.Call(Zs(main.MdiChildren.OfType<MainView>().Single()), "toolStripMenuItemMCA_Click", null, EventArgs.Empty);
                Assert.Empty(main.MdiChildren.OfType<Mca>());

                // Four pulses: channel 0 heights 100 and 101 both fall in bin 50, 1000 in bin 500,
                // and channel 2 height 4000 in bin 2000 of channel 2, index 2 * 2048 + 2000.
                WritePulseList(file, new[] { 0, 0, 0, 2 }, new[] { 100, 101, 1000, 4000 });
                TestUi.AnswerFileDialog(TestUi.Field<OpenFileDialog>(main, "openFileDialogImport"), file);
                TestUi.Call(main, "ToolStripImportBrameVoDataFile_Click", null, EventArgs.Empty);
                // The import opens a wave window titled with the file name; its MCA menu builds
                // the histogram window.
                var view = main.MdiChildren.OfType<MainView>().Single(v => v.Text == Path.GetFileName(file));
                TestUi.Call(Zs(view), "toolStripMenuItemMCA_Click", null, EventArgs.Empty);

                var mca = main.MdiChildren.OfType<Mca>().Single();
                Assert.Equal("MCA from RawWaves", mca.Text);
                var info = Prev(mca);
                Assert.Equal(2048u, info.resolution);
                Assert.Equal(4u, info.totalcount_l);
                Assert.Equal(2u, info.data[50]);              // 12-bit full scale: 4096 / 2048 = 2 per bin
                Assert.Equal(1u, info.data[500]);
                Assert.Equal(1u, info.data[2 * 2048 + 2000]);
                Assert.Equal(4L, info.data.Sum(x => (long)x));
                // The start_unixtime written at header offset 8 must come back unchanged.
                Assert.Equal(1700000000u, info.StartTime);
            }
            finally
            {
                Environment.SetEnvironmentVariable("TZ", tz);
                TimeZoneInfo.ClearCachedData();
                File.Delete(file);
                TestUi.Close(main);
            }
        }

        // ---- helpers

        static MainForm OpenConnected()
        {
            var main = TestUi.OpenMainForm();
            TestUi.Connect(main, "mca-test");
            return main;
        }

        /// <summary>Stops the capture run that LAN connect started, clears the MCA, disconnects and closes.</summary>
        static void Close(MainForm main)
        {
            TestUi.StopRun(main);
            // Clearing the device MCA after the run stops keeps one test's counts out of the next.
            BrameVoWrapper.HardwareCommand("mca clear", null);
            TestUi.Call(main, "Disconnect_Click", null, EventArgs.Empty);
            TestUi.Close(main);
        }

        /// <summary>Clicks an MCA tab button; the capture loop runs the command and the next "mca info" shows status.</summary>
        static void Click(MainForm main, string handler, string status)
        {
            TestUi.Call(main, handler, null, EventArgs.Empty);
            // The failure message adds the status actually shown, to tell which step stalled.
            Assert.True(TestUi.WaitFor(() => Text(main, "textBoxMCAStatus") == status), handler + ": " + Text(main, "textBoxMCAStatus"));
        }

        /// <summary>MCA menu, Clear, Start 30 s, wait, End: the live window with a stopped spectrum.</summary>
        static Mca LiveSpectrum(MainForm main, int ms)
        {
            TestUi.Call(main, "ToolStripMenuMCA_Click", null, EventArgs.Empty);
            Click(main, "buttonMCAclear_Click", "消去済");
            TestUi.Field<TextBox>(main, "textBoxMCAgoaltime").Text = "30";
            Click(main, "buttonMCAstart_Click", "計測中");
            // Waits ms of wall-clock time; the WaitFor limit of ms + 1000 lets the condition, not
            // the timeout, end the wait.
            var end = DateTime.Now.AddMilliseconds(ms);
            TestUi.WaitFor(() => DateTime.Now > end, ms + 1000);
            Click(main, "buttonMCAend_Click", "計測停止");
            return main.MdiChildren.OfType<Mca>().Single();
        }

        static void SetComment(Mca mca, string text)
        {
            TestUi.WhenShown("FormMCAComment", f =>
            {
                TestUi.All(f).OfType<TextBox>().Single().Text = text;
                TestUi.All(f).OfType<Button>().Single(b => b.Text == "OK").PerformClick();
            });
            TestUi.Call(mca, "toolStripMenuItem2_Click", null, EventArgs.Empty);
        }

        /// <summary>Clicks the spectrum at a fraction of its width and adds an energy point there; returns its ADC value.</summary>
        static int AddEnergyPoint(Mca mca, double at, string keV, string label)
        {
            var pb = TestUi.Field<PictureBox>(mca, "pictureBox1");
            // The plot spans x = 60 to width - 60: a width of 1000 at 0.25 gives 60 + 220 = 280.
            int x = 60 + (int)((pb.Image.Width - 120) * at);
            // The left-button press places cursor 1, whose value is returned as the point's ADC
            // value.
            TestUi.Call(mca, "pictureBox1_MouseDown", pb, new MouseEventArgs(MouseButtons.Left, 1, x, 100, 0));
            TestUi.WhenShown("FormEnergyPoint", f =>
            {
                // The first text box takes the energy in keV and the second the label.
                var boxes = TestUi.All(f).OfType<TextBox>().ToArray();
                boxes[0].Text = keV;
                boxes[1].Text = label;
                TestUi.All(f).OfType<Button>().Single(b => b.Text == "OK").PerformClick();
            });
            TestUi.Call(mca, "toolStripMenuItemEnergy_Click", null, EventArgs.Empty);
            return TestUi.Field<int>(mca, "Cursor1");
        }

        static string[] Points(Mca mca)
        {
            return TestUi.Field<IList>(mca, "ListEP").Cast<object>()
                .Select(p => TestUi.Field<int>(p, "adc") + "/" + TestUi.Field<double>(p, "keV") + "/" + TestUi.Field<string>(p, "label")).ToArray();
        }

        static MCAInfo Prev(Mca mca)
        {
            return TestUi.Field<MCAInfo>(mca, "prev");
        }

        static string Text(MainForm main, string textBox)
        {
            return TestUi.Field<TextBox>(main, textBox).Text;
        }

        static object Zs(MainView view)
        {
            return TestUi.Field<object>(view, "zs");
        }

        static string TempFile(string ext)
        {
            // A Guid in N format adds 32 hex digits, so repeated runs never share a file.
            return Path.Combine(Path.GetTempPath(), "hmca-" + Guid.NewGuid().ToString("N") + ext);
        }

        /// <summary>Pixels of the spectrum lines above the plot's baseline (channel colours that are not grid colours).</summary>
        static int Plotted(Mca mca)
        {
            var cp = BrameVo.CurrentPalette;
            var pb = TestUi.Field<PictureBox>(mca, "pictureBox1");
            // Channel colours equal to the grid or axis colour are dropped so grid lines are not
            // counted as spectrum.
            var colors = cp.ChannelColor.Take(8).Where(c => c.ToArgb() != cp.SubAxis.ToArgb() && c.ToArgb() != cp.Axis.ToArgb()).ToArray();
            // Starts one pixel inside the 60-pixel left and 30-pixel top margins; width - 122 and
            // height - 83 keep the rectangle off the right margin and the bottom area.
            return Pixels(mca, new Rectangle(61, 31, pb.Image.Width - 122, pb.Image.Height - 83), colors);
        }

        static int Pixels(Mca mca, Rectangle r, params Color[] colors)
        {
            // a copy: libgdiplus writes a locked part back at the wrong place
            using (var bmp = new Bitmap(TestUi.Field<PictureBox>(mca, "pictureBox1").Image))
            {
                var d = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                // Each 32bpp pixel is one int, so a row holds Stride / 4 ints; rows may be padded,
                // so indexing uses the stride and not the width.
                var px = new int[d.Stride / 4 * bmp.Height];
                Marshal.Copy(d.Scan0, px, 0, px.Length);
                bmp.UnlockBits(d);
                // Clipping lets callers pass oversized rectangles such as the width 10000 above.
                r.Intersect(new Rectangle(0, 0, bmp.Width, bmp.Height));
                var argb = colors.Select(c => c.ToArgb()).ToArray();
                return Enumerable.Range(r.Top, r.Height).Sum(y => Enumerable.Range(r.Left, r.Width).Count(x => argb.Contains(px[y * d.Stride / 4 + x])));
            }
        }

        /// <summary>
        /// Writes a pulse-list file (CSZPLL) of one 8-channel board, 12-bit: the file header, one chunk
        /// header and one event per pulse (channel, pulse height) with 4 samples each.
        /// </summary>
        static void WritePulseList(string path, int[] chs, int[] heights)
        {
            // The header size follows the FILEHEAD_CSZRAW layout; bytes not written below stay
            // zero.
            var head = new byte[Marshal.SizeOf(typeof(RawWaves.RawWaves.FILEHEAD_CSZRAW))];
            BitConverter.GetBytes((ushort)0x21C5).CopyTo(head, 0);
            head[7] = 1;                                               // n_boards
            BitConverter.GetBytes(1700000000u).CopyTo(head, 8);        // start_unixtime
            BitConverter.GetBytes(0xffu).CopyTo(head, 16);             // chmask
            var chunk = new byte[128];
            BitConverter.GetBytes((ushort)0xC0C5).CopyTo(chunk, 0);
            // The eventcount offset is taken from the CHUNKHEAD_CSZPLS layout rather than written
            // as a fixed number.
            BitConverter.GetBytes((uint)heights.Length).CopyTo(chunk, (int)Marshal.OffsetOf(typeof(RawWaves.RawWaves.CHUNKHEAD_CSZPLS), "eventcount"));
            using (var w = new BinaryWriter(File.Create(path)))
            {
                w.Write(head);
                w.Write(chunk);
                for (int i = 0; i < heights.Length; i++)
                {
                    // Each event is 24 + 8 bytes, zero except for the fields written below.
                    var ev = new byte[24 + 8];
                    // Channel above bit 4, type in the low four bits: channel 2 gives 0x21.
                    BitConverter.GetBytes((ushort)(chs[i] << 4 | 1)).CopyTo(ev, 0);   // header: channel, event type 1
                    BitConverter.GetBytes((ushort)4).CopyTo(ev, 2);                 // samples
                    BitConverter.GetBytes((long)(i * 1000)).CopyTo(ev, 4);          // start time (48 bits)
                    // Written after the 8-byte time at offset 4, the height overwrites bytes 10
                    // and 11, the time's top two bytes, which are zero for times up to 3000.
                    BitConverter.GetBytes((ushort)heights[i]).CopyTo(ev, 10);       // pulse height
                    w.Write(ev);
                }
            }
        }
    }
}
