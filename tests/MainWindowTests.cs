/*
 * Drives the main window end to end: each test opens a MainForm through TestUi, invokes private
 * click handlers by name, reads private fields such as appSet and csz, and checks both the form
 * state and what the device reports. Tests that need hardware call TestUi.Connect first and
 * disconnect in their finally block, stopping the capture run first where it may still be running.
 * Dialogs opened by a handler are answered through TestUi.WhenShown callbacks registered before
 * that handler is called. The static helpers at the end read the third channel's trigger from the
 * UPP block, capture the text of an info dialog and roll a named dial.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BrameVoHdr;
using BrameVoMain;
using Xunit;

namespace BrameVoScope.Tests
{
    /// <summary>
    /// The tests share process-wide state (the settings file, the static BrameVo.CurrentPalette and
    /// the connected device), so every test undoes its changes in a finally block.
    /// </summary>
    public class MainWindowTests
    {
        [Fact]
        public void LanConnectConnectsToTypedHost()
        {
            var main = TestUi.OpenMainForm();
            try
            {
                // The callback types the host into the dialog's only ComboBox and accepts with OK;
                // Single throws if the dialog holds no ComboBox or several.
                TestUi.WhenShown("InputBoxHostname", f =>
                {
                    TestUi.All(f).OfType<ComboBox>().Single().Text = "scope-test";
                    f.DialogResult = DialogResult.OK;
                });
                // Handlers are private event methods called by name with a null sender; a
                // successful connect must also put the typed host first in the host history.
                TestUi.Call(main, "ConnectLAN_Click", null, EventArgs.Empty);

                var appSet = TestUi.Field<AppSetting>(main, "appSet");
                Assert.True(appSet.Connected);
                Assert.Equal("scope-test", appSet.TargetHost);
                Assert.Equal("scope-test", appSet.Hosts[0]);
            }
            finally
            {
                // Disconnect runs even when an assertion fails, so the next test starts
                // unconnected.
                TestUi.Call(main, "Disconnect_Click", null, EventArgs.Empty);
                TestUi.Close(main);
            }
        }

        [Fact]
        public void LanConnectRefusesEmptyHostWithMessage()
        {
            var main = TestUi.OpenMainForm();
            try
            {
                // An empty host must leave the form unconnected and produce exactly one message,
                // which quotes the empty name.
                TestUi.Connect(main, "");

                Assert.False(TestUi.Field<AppSetting>(main, "appSet").Connected);
                Assert.Equal(new[] { "'' に接続できません" }, TestUi.Messages);
            }
            finally
            {
                TestUi.Close(main);
            }
        }

        [Fact]
        public void InfoDialogsShowValuesOfShownWaveAndDevice()
        {
            var main = TestUi.OpenMainForm();
            try
            {
                // The comment and the time range are set before the info dialog is read so the
                // text reflects them; 1050000 is shown as 1.05us, so these times count
                // picoseconds.
                var rw = main.GetActiveView().GetRawWaves();
                rw.additionalInfo.comment = "hwin wave";
                rw.SetTimeRange(0L, 1050000L);
                var text = InfoText(main, "toolStripWaveInfo_Click");
                // Eight channels of 1000 samples each; the labels are padded with spaces so the
                // values line up in one column.
                Assert.Contains("チャネル数 8\r\n波形長     1000\r\n", text);
                Assert.Contains("終了時刻   1.05us\r\n", text);
                Assert.Contains("コメント   hwin wave\r\n", text);
                Assert.Contains("長さ1000 , 時刻データなし\r\n", text);   // evenly sampled channels have no times
                Assert.DoesNotContain("時刻データあり", text);

                // Hardware info needs a connection; the expected values come from the same csz
                // wrapper the form holds and are formatted as 8 hex digits, so no fixed driver or
                // firmware is assumed.
                TestUi.Connect(main);
                var csz = TestUi.Field<BrameVoWrapper>(main, "csz");
                text = InfoText(main, "ToolStripHWInfo_Click");
                Assert.Contains(string.Format("Driver version {0:x8}\r\n", csz.driver_version()), text);
                Assert.Contains(string.Format("Firmware date {0:x8}\r\n", csz.firmware_date()), text);
                Assert.Contains("MAX ADC  8\r\nADC FREQ " + csz.adc_getfreq() + "\r\n", text);
            }
            finally
            {
                // The capture run is stopped before Disconnect_Click.
                TestUi.StopRun(main);
                TestUi.Call(main, "Disconnect_Click", null, EventArgs.Empty);
                TestUi.Close(main);
            }
        }

        [Fact]
        public void FloatWindowWithoutWaveWindowLeavesMainWindowAsItIs()
        {
            var main = TestUi.OpenMainForm();
            try
            {
                // With the only wave window closed, Window > Float has nothing to act on, so the
                // border style and the MDI child list must stay unchanged.
                main.GetActiveView().Close();
                var border = main.FormBorderStyle;
                TestUi.Field<ToolStripMenuItem>(main, "toolStripMenuItem26").PerformClick();   // Window > Float

                Assert.Equal(border, main.FormBorderStyle);
                Assert.Empty(main.MdiChildren);
            }
            finally
            {
                TestUi.Close(main);
            }
        }

        [Fact]
        public void ColourDialogSwitchesWaveWindowToLightAndBack()
        {
            var main = TestUi.OpenMainForm();
            try
            {
                // The palette is checked both on the object held in field zs and on the bitmap
                // shown in its pictureBox1.
                var zs = TestUi.Field<ZScope.ZScope>(main.GetActiveView(), "zs");
                var picture = TestUi.Field<PictureBox>(zs, "pictureBox1");
                // Light is applied first and dark second, so the loop tests both directions and
                // ends on the dark palette.
                foreach (var choice in new[] { "ライト", "ダーク" })
                {
                    TestUi.WhenShown("FormColorPalette", f =>
                    {
                        // Selects the radio button whose text equals the current choice and
                        // confirms with OK; Single throws if there is no such button or more than
                        // one.
                        TestUi.All(f).OfType<RadioButton>().Single(r => r.Text == choice).Checked = true;
                        TestUi.All(f).OfType<Button>().Single(b => b.Text == "OK").PerformClick();
                    });
                    TestUi.Call(main, "toolStripMenuItemSetColorPalette_Click", null, EventArgs.Empty);

                    var expected = choice == "ライト" ? BrameVo.LightPalette.BackGround : BrameVo.DarkPalette.BackGround;
                    Assert.Equal(expected.ToArgb(), zs.Palette.BackGround.ToArgb());
                    // Pixel (0,0) of the shown image must carry the background colour, proving
                    // that the window was redrawn and not only its palette object changed.
                    Assert.Equal(expected.ToArgb(), ((System.Drawing.Bitmap)picture.Image).GetPixel(0, 0).ToArgb());
                }
            }
            finally
            {
                // CurrentPalette is static, so it is put back to dark for later tests even if the
                // loop stopped midway.
                BrameVo.CurrentPalette = BrameVo.DarkPalette;
                TestUi.Close(main);
            }
        }

        [Fact]
        public void UppWindowShowsValuesReadThroughGetupp()
        {
            var main = TestUi.OpenMainForm();
            Form upp = null;
            try
            {
                TestUi.Connect(main);
                TestUi.Call(main, "ToolStripMenuItemUPP_Click", null, EventArgs.Empty);
                // The UPP window is found among all open forms by type name; Single fails if none
                // or more than one is open.
                upp = Application.OpenForms.Cast<Form>().Single(f => f.GetType().Name == "UPPControl");
                var list = TestUi.All(upp).OfType<ListView>().Single();
                // The list fills after the form appears, so the test waits until it holds one row
                // per parameter name.
                Assert.True(TestUi.WaitFor(() => list.Items.Count == UPPStatus2.ParamNames.Length));

                // The expected values come from a second get_upp_status call; they match only
                // while the device parameters stay the same between the two reads.
                var read = TestUi.Field<BrameVoWrapper>(main, "csz").get_upp_status();
                Assert.Contains(string.Format("Freq {0} MHz    Length {1}    Max channels 8", read.freq, read.length), upp.Controls.OfType<Label>().Single().Text);
                for (int p = 0; p < UPPStatus2.ParamNames.Length; p++)
                {
                    Assert.Equal(UPPStatus2.ParamNames[p], list.Items[p].Text);
                    // Column 0 holds the parameter name, so channel ch sits in subitem ch + 1;
                    // param is indexed [parameter, channel].
                    for (int ch = 0; ch < 8; ch++)
                        Assert.Equal(read.param[p, ch].ToString(), list.Items[p].SubItems[ch + 1].Text);
                }
            }
            finally
            {
                upp?.Close();
                TestUi.StopRun(main);
                TestUi.Call(main, "Disconnect_Click", null, EventArgs.Empty);
                TestUi.Close(main);
            }
        }

        [Fact]
        public void ScopeDialsChangeTimeScalePretriggerAndCursors()
        {
            var main = TestUi.OpenMainForm();
            try
            {
                TestUi.Connect(main);
                TestUi.StopRun(main);
                var appSet = TestUi.Field<AppSetting>(main, "appSet");
                var view = main.GetActiveView();
                var zs = TestUi.Field<ZScope.ZScope>(view, "zs");

                // One wheel notch up (delta 120) must lengthen the record and one notch down must
                // restore exactly the previous length.
                int length = appSet.Length;
                Wheel(main, "dialHScale", 120);
                Assert.True(appSet.Length > length);
                var rw = view.GetRawWaves();
                // The view spans Length samples at SamplingFreq: for example 1000 samples at
                // 100000000 Hz give 1000 * 1000000 / 100 = 10000000, i.e. 10 us in picoseconds.
                Assert.Equal((long)(appSet.Length * 1000000.0 / (appSet.SamplingFreq / 1000000)), rw.EndTime - rw.StartTime);
                Wheel(main, "dialHScale", -120);
                Assert.Equal(length, appSet.Length);

                // trigpos is read from the view's current wave data before the dial turns.
                int pre = view.GetRawWaves().trigpos;
                Wheel(main, "dialPretrig", -360);       // three notches at once: 2^(3+1) samples
                Assert.Equal(pre + 16, view.GetRawWaves().trigpos);
                Assert.Equal((uint)(pre + 16), TestUi.Field<BrameVoWrapper>(main, "csz").get_upp_status().param[12, 0]);    // trig_delay = device pretrigger

                // The cursor step is one twentieth of the current horizontal division XDivs[xdp];
                // a division of 1000000 gives a step of 50000.
                long step = TestUi.Field<long[]>(zs, "XDivs")[TestUi.Field<int>(zs, "xdp")] / 20;
                long x1 = zs.CursorX1.Value, x2 = zs.CursorX2.Value;
                // A positive delta moves cursor X1 left by one step and leaves X2 alone; the
                // negative delta on X2 then moves it right by one step.
                Wheel(main, "dialCursorX1", 120);
                Assert.Equal(x1 - step, zs.CursorX1.Value);
                Assert.Equal(x2, zs.CursorX2.Value);
                Wheel(main, "dialCursorX2", -120);
                Assert.Equal(x2 + step, zs.CursorX2.Value);
            }
            finally
            {
                TestUi.Call(main, "Disconnect_Click", null, EventArgs.Empty);
                TestUi.Close(main);
            }
        }

        [Fact]
        public void ChannelDialsStepAndResetTriggerTypeAndLevel()
        {
            var main = TestUi.OpenMainForm();
            try
            {
                TestUi.Connect(main);
                TestUi.StopRun(main);
                var panel = TestUi.Field<BottomPanel>(main, "bottomPanel1");
                // Index 2 selects the third channel's dials, CH3, the same channel DeviceTrigger
                // reads from the device.
                var trgT = TestUi.Field<Dial.Dial[]>(panel, "dialTrgT")[2];
                var trgL = TestUi.Field<Dial.Dial[]>(panel, "dialTrgL")[2];
                var status = TestUi.Field<ZScope.ZScope>(main.GetActiveView(), "zs").channelStatus[2];
                var csz = TestUi.Field<BrameVoWrapper>(main, "csz");

                // The type dial cycles through eight values: one notch up from value 7 wraps to 0.
                var type = (BrameVo.TRIGTYPE)(((int)status.trigtype + 1) % 8);
                TestUi.Wheel(trgT, 120);
                Assert.Equal(type, status.trigtype);
                // Each dial change must reach the device, so the UPP block is read again after
                // every step.
                Assert.Equal(type, DeviceTrigger(csz, out _));

                int level = status.triglevel;
                TestUi.Wheel(trgL, 120);
                Assert.True(status.triglevel > level);
                DeviceTrigger(csz, out int deviceLevel);
                Assert.Equal(status.triglevel, deviceLevel);

                // Clicking a dial resets it: the level to 4095 / 2 = 2047 by integer division and
                // the type to TRIGTYPE_OFF, on screen and on the device.
                TestUi.Call(trgL, "OnClick", EventArgs.Empty);
                Assert.Equal(4095 / 2, status.triglevel);
                DeviceTrigger(csz, out deviceLevel);
                Assert.Equal(4095 / 2, deviceLevel);
                TestUi.Call(trgT, "OnClick", EventArgs.Empty);
                Assert.Equal(BrameVo.TRIGTYPE.TRIGTYPE_OFF, status.trigtype);
                Assert.Equal(BrameVo.TRIGTYPE.TRIGTYPE_OFF, DeviceTrigger(csz, out _));
            }
            finally
            {
                TestUi.Call(main, "Disconnect_Click", null, EventArgs.Empty);
                TestUi.Close(main);
            }
        }

        [Fact]
        public void RestartRestoresSavedConnectionUnderProgressWindowAndKeepsHosts()
        {
            var main = TestUi.OpenMainForm();
            MainForm again = null;
            try
            {
                TestUi.Connect(main, "restart-host");
                TestUi.StopRun(main);
                main.Close();                   // saves the settings, still connected
                main.Dispose();
                // The saved settings record the connected state, which makes the next MainForm
                // reconnect on start.
                Assert.Contains("<Connected>true</Connected>", File.ReadAllText(TestUi.SettingsFile));

                again = new MainForm();
                string progress = null;
                // Subscribed before Show so the start-up reconnection is seen; whenever the
                // hardware-info item changes its enabled state, the text of the first control of a
                // visible progress dialog is taken, and ?? keeps only the first value found.
                TestUi.Field<ToolStripMenuItem>(again, "ToolStripHWInfo").EnabledChanged += (s, e) =>
                    progress = progress ?? Application.OpenForms.Cast<Form>()
                        .Where(f => f.GetType().Name == "ProgressDialog" && f.Visible).Select(f => f.Controls[0].Text).FirstOrDefault();
                again.Show();
                var appSet = TestUi.Field<AppSetting>(again, "appSet");

                // Reconnection happens after Show, so the test waits for Connected instead of
                // asserting at once.
                Assert.True(TestUi.WaitFor(() => appSet.Connected));
                Assert.Equal("前回の接続を復元しています restart-host", progress);
                Assert.Equal("restart-host", appSet.TargetHost);
                // The restored host stays first in the history, followed by the two other entries
                // in this order.
                Assert.Equal(new[] { "restart-host", "bramevo", "cszmini" }, appSet.Hosts);
            }
            finally
            {
                // If constructing the second form threw, again is null and the first form is
                // cleaned up instead.
                var open = again ?? main;
                TestUi.StopRun(open);
                TestUi.Call(open, "Disconnect_Click", null, EventArgs.Empty);
                TestUi.Close(open);
            }
        }

        // Trigger type and level of CH3 as the device reports them in its UPP block (ctrl, upper/lower discri).
        static BrameVo.TRIGTYPE DeviceTrigger(BrameVoWrapper csz, out int level)
        {
            // One UPP read serves both values, so type and level come from the same snapshot.
            var upp = csz.get_upp_status();
            // The level is the sum of rows 14 and 15 for channel index 2.
            level = (int)(upp.param[14, 2] + upp.param[15, 2]);
            // Only the low four bits of row 0 hold the type: a value of 0x23 gives 3.
            return (BrameVo.TRIGTYPE)(upp.param[0, 2] & 15);
        }

        static string InfoText(MainForm main, string handler)
        {
            // Set by the callback while the info dialog is shown; stays null if no DialogInfo form
            // appears.
            string text = null;
            TestUi.WhenShown("DialogInfo", f =>
            {
                text = TestUi.All(f).OfType<TextBox>().Single().Text;
                f.DialogResult = DialogResult.OK;
            });
            TestUi.Call(main, handler, null, EventArgs.Empty);
            return text;
        }

        static void Wheel(MainForm main, string dial, int delta)
        {
            // Rolls the main form's named dial by delta; 120 is one notch, as used in the tests
            // above.
            TestUi.Wheel(TestUi.Field<Dial.Dial>(main, dial), delta);
        }
    }
}
