/*
 * Drives the wave window through its ZScope plot. Run opens a main window, creates a test wave by
 * calling a menu handler, and passes the main window, the MainView and its ZScope to each test.
 * Input comes from reflection calls of the plot's mouse and wheel handlers or, where routing
 * matters, from real X events through xdotool. Results are read from ZScope's private view fields
 * (ViewStart, ViewEnd, xDiv) and from pixels of the PictureBox image. XOf turns a time into a plot
 * column by the same linear scale, and Count tallies a colour in the plot area.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BrameVoHdr;
using BrameVoMain;
using Xunit;
using Scope = global::ZScope.ZScope;

namespace BrameVoScope.Tests
{
    /// <summary>The wave window (MainView hosting ZScope) on the main window's test waves.</summary>
    public class WaveWindowTests
    {
        [Fact]
        public void ChannelButtonHidesAndShowsTrace()
        {
            Run("ToolStripNewSampleWave1_Click", (main, view, zs) =>
            {
                var ch2 = TestUi.All(main).OfType<CheckBox>().Single(c => c.Name == "ench2");
                // Palette entry 1 is the trace colour of CH2, the channel that ench2 switches.
                Color red = BrameVo.CurrentPalette.ChannelColor[1];
                Assert.True(Count(zs, red) > 0);

                ch2.Checked = false;
                Assert.Equal(0, Count(zs, red));

                ch2.Checked = true;
                Assert.True(Count(zs, red) > 0);
            });
        }

        [Fact]
        public void ScrollBarPansZoomedWave()
        {
            Run("ToolStripNewSampleWave1_Click", (main, view, zs) =>
            {
                var pb = Pb(zs);
                // Delta 120 is one notch; at the centre column the span halves around the middle.
                Wheel(zs, pb.Width / 2, 100, 120);   // -1..1 s shown as -0.5..0.5 s
                var bar = TestUi.Field<HScrollBar>(view, "hScrollBar1");

                bar.Value = bar.Maximum / 2;
                // Setting Value raises no Scroll event, so the handler is called as a thumb drag
                // would call it; the thumb at half the range shows the second half of the data.
                TestUi.Call(bar, "OnScroll", new ScrollEventArgs(ScrollEventType.ThumbTrack, bar.Value));

                Assert.Equal(0L, TestUi.Field<long>(zs, "ViewStart"));
                Assert.Equal(1000000000L, TestUi.Field<long>(zs, "ViewEnd"));
            });
        }

        [Fact]
        public void OrAndMenuSetsShownGlobalTrigger()
        {
            Run("ToolStripNewSampleWave1_Click", (main, view, zs) =>
            {
                var menu = TestUi.Field<ContextMenuStrip>(zs, "contextMenuStripOrTrig");
                var and = TestUi.Field<ToolStripMenuItem>(zs, "aNDToolStripMenuItem");
                var or = TestUi.Field<ToolStripMenuItem>(zs, "oRToolStripMenuItem");
                var pb = Pb(zs);
                // the AND/OR field of the status panel, as DrawStatus lays it out
                var field = new Rectangle(zs.LeftMargin + 5 + 8 * ((pb.Width - zs.LeftMargin - zs.RightMargin) / 10) + 100,
                    pb.Height - zs.BottomMargin + zs.StatusBase + 38, 50, 18);
                // Snapshot of every pixel of the field as ARGB values joined into one string, so
                // two states can be compared as text.
                Func<string> shown = () => string.Join(",", Enumerable.Range(field.X, field.Width)
                    .SelectMany(x => Enumerable.Range(field.Y, field.Height).Select(y => ((Bitmap)pb.Image).GetPixel(x, y).ToArgb())));
                string andShown = shown();

                or.PerformClick();
                // The Opening handler sets the menu's check marks from OrTrig, as it does when the
                // menu is opened.
                TestUi.Call(zs, "contextMenuStripOrTrig_Opening", menu, new CancelEventArgs());
                Assert.True(zs.OrTrig);
                Assert.True(or.Checked && !and.Checked);
                // The drawn field changes for OR and returns to the same pixels for AND.
                Assert.NotEqual(andShown, shown());

                and.PerformClick();
                TestUi.Call(zs, "contextMenuStripOrTrig_Opening", menu, new CancelEventArgs());
                Assert.False(zs.OrTrig);
                Assert.True(and.Checked && !or.Checked);
                Assert.Equal(andShown, shown());
            });
        }

        [Fact]
        public void TimestampedTraceShowsGap()
        {
            // CH1 of test wave 3: samples 0..4 at 0..40000, then the next at 50000000 (0..1e9 shown)
            Run("ToolStripNewSampleWave3_Click", (main, view, zs) =>
            {
                Color ch1 = BrameVo.CurrentPalette.ChannelColor[0];
                // Columns of the last sample before the gap and the first after it; the 3-column
                // margins keep line ends out of the stretch that must stay empty.
                int before = XOf(zs, 40000), after = XOf(zs, 50000000);
                Assert.True(after - before > 20);
                Assert.True(Count(zs, ch1, before - 1, before + 1) > 0);
                Assert.Equal(0, Count(zs, ch1, before + 3, after - 3));
                Assert.True(Count(zs, ch1, after - 1, after + 1) > 0);
                // No CH1 pixels from just after time 70140000 to the right edge of the plot.
                Assert.Equal(0, Count(zs, ch1, XOf(zs, 70140000) + 3, Pb(zs).Width - zs.RightMargin));
            });
        }

        [Fact]
        public void PressOnTimestampedPointShowsItsValue()
        {
            // CH1 of test wave 2: sample 5000 at time 5000000 has 4000 counts (0.95 V, drawn at the top edge)
            Run("ToolStripNewSampleWave2_Click", (main, view, zs) =>
            {
                // Each notch at the sample's column zooms in around it, until one division is at
                // most 50000 and the point stands apart.
                while (TestUi.Field<long>(zs, "xDiv") > 50000)
                    Wheel(zs, XOf(zs, 5000000), 100, 120);
                int x = XOf(zs, 5000000), y = zs.TopMargin + 2;
                var pb = Pb(zs);
                // The move comes first so the press is handled at a known pointer position.
                TestUi.Call(zs, "pictureBox1_MouseMove", pb, new MouseEventArgs(MouseButtons.None, 0, x, y, 0));
                TestUi.Call(zs, "pictureBox1_MouseDown", pb, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));

                // hitch 0 is CH1 and hitdp is the sample index 5000; the yellow label is drawn to
                // the right of the point.
                Assert.Equal(0, TestUi.Field<int>(zs, "hitch"));
                Assert.Equal(5000L, TestUi.Field<long>(zs, "hitdp"));
                Assert.True(Count(zs, Color.LightYellow, x, x + 40) > 0);   // the readout label
            });
        }

        [Fact]
        public void WheelZoomAtDataStartKeepsThumbLeftOverShownPart()
        {
            // test wave 1 spans -1..1 s; the wheel over the plot's left margin zooms in pinned at the start
            Run("ToolStripNewSampleWave1_Click", (main, view, zs) =>
            {
                // The pointer is first moved inside the plot, and the wheel is then turned in the
                // left margin.
                TestUi.Call(zs, "pictureBox1_MouseMove", Pb(zs), new MouseEventArgs(MouseButtons.None, 0, zs.LeftMargin + 10, 100, 0));
                Wheel(zs, zs.LeftMargin - 10, 100, 120);

                var bar = TestUi.Field<HScrollBar>(view, "hScrollBar1");
                // The view stays at the data start, so the thumb is at 0, and LargeChange equals
                // the shown span of 500000000, half of the 2e9 total.
                Assert.Equal(-1000000000L, TestUi.Field<long>(zs, "ViewStart"));
                Assert.Equal(0, bar.Value);
                Assert.Equal(500000000, bar.LargeChange);
            });
        }

        [Fact]
        public void WheelZoomFarFromCentreOfLongWaveKeepsTimeUnderPointer()
        {
            // test wave 1 over -100..100 ms: the pointer at 90 ms is 9e10 ps from the centre
            Run("ToolStripNewSampleWave1_Click", (main, view, zs) =>
            {
                var rw = view.GetRawWaves();
                rw.SetTimeRange(-100000000000L, 100000000000L);
                // Clearing the scope first makes the next SetRawWaves take the new time range
                // whole.
                zs.SetRawWaves(null);       // shown anew over its whole span
                view.SetRawWaves(rw);
                int x = XOf(zs, 90000000000L);
                Wheel(zs, x, 100, 120);

                // One notch sets xDiv to 10000000000; the column of the time under the pointer may
                // move only by the 2 pixels that rounding allows.
                Assert.Equal(10000000000L, TestUi.Field<long>(zs, "xDiv"));
                Assert.InRange(XOf(zs, 90000000000L), x - 2, x + 2);
            });
        }

        [Fact]
        public void CursorInRightPartOfPlotIsDrawn()
        {
            // test wave 1 spans -1..1 ms: X1 at 0.97 ms is within the plot's last margin width
            Run("ToolStripNewSampleWave1_Click", (main, view, zs) =>
            {
                int x = XOf(zs, 970000000L);
                // Checks that the column lies past the plot width minus both margins, the region
                // under test.
                Assert.True(x > Pb(zs).Width - zs.RightMargin - zs.LeftMargin);
                zs.CursorX1.Value = 970000000L;
                // Cursor-coloured pixels in that column before the toggle; turning Cursor1 on must
                // add some.
                int before = Count(zs, zs.Palette.Cursor, x, x);
                TestUi.Call(main, "ToggleCursor1_Click", null, EventArgs.Empty);   // Cursor1 button

                Assert.True(Count(zs, zs.Palette.Cursor, x, x) > before);
            });
        }

        [Fact]
        public void AreaZoomMovesScrollBarToShownPart()
        {
            // test wave 1 spans -1..1 s; Zoom area, then a drag over the middle half of the plot
            Run("ToolStripNewSampleWave1_Click", (main, view, zs) =>
            {
                TestUi.Field<ToolStripMenuItem>(zs, "toolStripMenuArea").PerformClick();
                var pb = Pb(zs);
                int w = pb.Width - zs.LeftMargin - zs.RightMargin;
                // The PictureBox's own mouse methods are called over a quarter to three quarters
                // of the plot width, so about the middle half, -0.5..0.5 s, gets shown; the ranges
                // allow for pixel rounding.
                TestUi.Call(pb, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, zs.LeftMargin + w / 4, 100, 0));
                TestUi.Call(pb, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, zs.LeftMargin + w * 3 / 4, 200, 0));
                TestUi.Call(pb, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, zs.LeftMargin + w * 3 / 4, 200, 0));

                var bar = TestUi.Field<HScrollBar>(view, "hScrollBar1");
                Assert.InRange(TestUi.Field<long>(zs, "ViewStart"), -510000000L, -490000000L);
                Assert.InRange(bar.Value, 245000000, 255000000);
                Assert.InRange(bar.LargeChange, 490000000, 510000000);
            });
        }

        [Fact]
        public void WheelOverPlotZoomsAfterPointerPassedADial()
        {
            Run("ToolStripNewSampleWave2_Click", (main, view, zs) =>
            {
                // Mono sends the wheel to the focused control, and a dial takes the focus when the pointer enters it
                var dial = TestUi.All(main).OfType<Dial.Dial>().OrderBy(d => d.PointToScreen(Point.Empty).X).First();
                var pb = Pb(zs);
                TestUi.Xdo("mousemove " + TestUi.At(dial, dial.Width / 2, dial.Height / 2));
                TestUi.Xdo("mousemove " + TestUi.At(pb, XOf(zs, 500000000), 100));
                // X button 4 is one wheel step up.
                TestUi.Xdo("click 4");

                // A Dial.Angle still at 0 shows the dial did not take the wheel step.
                Assert.Equal(100000000L, TestUi.Field<long>(zs, "xDiv"));   // one step in from 200 ms/div
                Assert.InRange(TestUi.Field<long>(zs, "ViewStart"), -260000000L, -240000000L);
                Assert.Equal(0, dial.Angle);
            });
        }

        /// <summary>
        /// Each test gets a fresh main window with the test wave active, checked by its title, and
        /// the window is closed even when an assertion fails.
        /// </summary>
        static void Run(string newWave, Action<MainForm, MainView, Scope> test)
        {
            var main = TestUi.OpenMainForm();
            try
            {
                TestUi.Call(main, newWave, null, EventArgs.Empty);
                Application.DoEvents();
                var view = (MainView)main.ActiveMdiChild;
                Assert.Equal("Test wave", view.Text);
                test(main, view, TestUi.Field<Scope>(view, "zs"));
            }
            finally
            {
                TestUi.Close(main);
            }
        }

        static PictureBox Pb(Scope zs)
        {
            return TestUi.Field<PictureBox>(zs, "pictureBox1");
        }

        /// <summary>Moves the pointer to (x, y) and turns the wheel there.</summary>
        static void Wheel(Scope zs, int x, int y, int delta)
        {
            TestUi.Call(zs, "pictureBox1_MouseMove", Pb(zs), new MouseEventArgs(MouseButtons.None, 0, x, y, 0));
            // The move comes first so the wheel handler zooms at (x, y).
            TestUi.Call(zs, "onMouseWheel", Pb(zs), new MouseEventArgs(MouseButtons.None, 0, x, y, delta));
        }

        /// <summary>Plot column of time t in the current view.</summary>
        static int XOf(Scope zs, long t)
        {
            long vs = TestUi.Field<long>(zs, "ViewStart"), ve = TestUi.Field<long>(zs, "ViewEnd");
            int w = Pb(zs).Width - zs.LeftMargin - zs.RightMargin;
            // Linear map of t from ViewStart..ViewEnd onto the plot width: for a view of 0..1e9
            // and 1000 columns, t = 5e8 lands 500 columns right of LeftMargin.
            return zs.LeftMargin + (int)Math.Round((double)(t - vs) * w / (ve - vs));
        }

        /// <summary>Pixels of color c drawn in the plot area, within columns x0..x1 (default all).</summary>
        static int Count(Scope zs, Color c, int x0 = 0, int x1 = int.MaxValue)
        {
            var pb = Pb(zs);
            var bmp = (Bitmap)pb.Image;
            // Clamped to the plot's columns; rows run from TopMargin down to the bottom margin's
            // edge inclusive, and colours match on RGB with alpha ignored.
            x0 = Math.Max(x0, zs.LeftMargin);
            x1 = Math.Min(x1, pb.Width - zs.RightMargin - 1);
            int n = 0;
            for (int x = x0; x <= x1; x++)
                for (int y = zs.TopMargin; y <= pb.Height - zs.BottomMargin; y++)
                    if ((bmp.GetPixel(x, y).ToArgb() & 0xffffff) == (c.ToArgb() & 0xffffff))
                        n++;
            return n;
        }
    }
}
