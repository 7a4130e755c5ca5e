/*
 * These tests drive BrameVoWrapper and its text commands against the shared simulated device and
 * check capture results and command replies. Each test calls Open, which resets triggers, the
 * trigger combination and pretrigger through HardwareCommand. The test then sets its own
 * condition, runs Capture and closes the wrapper in finally. Capture pre-fills the buffer with a
 * marker, so a test can tell whether any samples were copied. Reply reads the object that a
 * command hands to its callback. One test copies the program into a second AppDomain so that the
 * driver's static state starts fresh there.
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
    /// <summary>Device interface (BrameVoWrapper and its text commands) on top of the driver stand-in.</summary>
    public class DeviceTests
    {
        /// <summary>
        /// Written into every buffer slot before a capture. A slot that still holds it afterwards
        /// was never written by capture_datacopy.
        /// </summary>
        const ushort Untouched = 0xBEEF;

        // Opens as MainForm.ConnectLAN does and puts the shared simulated device into a known state
        // through the program's own commands: every trigger off, AND, no pretrigger.
        static BrameVoWrapper Open()
        {
            BrameVo.callbackIsRunning = null;   // no capture loop: commands run at once
            var csz = new BrameVoWrapper();
            Assert.True(csz.open(INTERFACE_PORT.IF_LAN, "device-test"));
            for (int ch = 1; ch <= 8; ch++)
                BrameVoWrapper.HardwareCommand("settrig " + ch + " OFF 0");
            for (int ch = 1; ch <= 4; ch++)
                BrameVoWrapper.HardwareCommand("exttrig " + ch + " OFF");
            BrameVoWrapper.HardwareCommand("regwr 21 0");
            BrameVoWrapper.HardwareCommand("ortrig 0");
            BrameVoWrapper.HardwareCommand("pretrig 0");
            // Sets the timeout that the TIMEOUT cases below run into.
            csz.capture_timeout(300);
            return csz;
        }

        /// <summary>
        /// Returns the capture info even when nothing was copied, so callers can check info.result
        /// and then inspect buf against Untouched.
        /// </summary>
        static CAPTURE_INFO Capture(BrameVoWrapper csz, CAPTURE_TRIGGER type, ushort[] buf)
        {
            for (int i = 0; i < buf.Length; i++)
                buf[i] = Untouched;
            var info = csz.capture_execute(1u, buf.Length, type, 1);
            csz.capture_datacopy(info, 1, buf);
            return info;
        }

        /// <summary>
        /// The callback stores the reply in got, and the NotNull check shows it ran before
        /// HardwareCommand returned. That holds because Open clears callbackIsRunning, so commands
        /// run at once. A reply of another type makes the cast throw.
        /// </summary>
        static T Reply<T>(string cmd)
        {
            object got = null;
            BrameVoWrapper.HardwareCommand(cmd, r => got = r);
            Assert.NotNull(got);
            return (T)got;
        }

        [Theory]
        [InlineData(CAPTURE_TRIGGER.AUTO, CAPTURE_RESULT.OK)]
        [InlineData(CAPTURE_TRIGGER.NORMAL, CAPTURE_RESULT.TIMEOUT)]
        public void CaptureOnUnreachableLevel(CAPTURE_TRIGGER type, CAPTURE_RESULT expected)
        {
            // An empty name fails to open. This is checked before Open, on a separate wrapper.
            Assert.False(new BrameVoWrapper().open(INTERFACE_PORT.IF_LAN, ""));
            var csz = Open();
            try
            {
                // Level 4000 is above anything the simulated CH1 signal reaches, because the AUTO
                // case shows every sample stays within 100..3000.
                BrameVoWrapper.HardwareCommand("settrig 1 RISE 4000");
                var buf = new ushort[1000];
                var info = Capture(csz, type, buf);

                // AUTO returns OK without a trigger, while NORMAL times out and leaves every slot
                // holding Untouched.
                Assert.Equal(expected, info.result);
                // 12 bits matches the 0..4095 sample range used throughout these tests.
                Assert.Equal(12, info.resolution);
                Assert.Equal(csz.adc_getfreq(), info.sampling_rate);
                if (expected == CAPTURE_RESULT.OK)
                    Assert.All(buf, v => Assert.InRange(v, 100, 3000));   // pedestal, pulses, noise: no trigger crossing
                else
                    Assert.All(buf, v => Assert.Equal(Untouched, v));
            }
            finally
            {
                csz.close();
            }
        }

        [Theory]
        [InlineData("RISE", 4000, CAPTURE_RESULT.TIMEOUT)]
        [InlineData("RISE", 1000, CAPTURE_RESULT.OK)]
        public void SettrigCommandSetsTypeAndLevel(string type, int level, CAPTURE_RESULT expected)
        {
            var csz = Open();
            try
            {
                BrameVoWrapper.HardwareCommand(string.Format("settrig 1 {0} {1}", type, level));
                // getupp echoes the channel settings back, so the command's parsing is checked
                // separately from the capture result.
                var upp = Reply<UPPStatus2>("getupp");
                Assert.Equal((uint)BrameVo.TRIGTYPE.TRIGTYPE_RISE, upp.param[0, 0] & 0xf);   // ctrl: type
                Assert.Equal((uint)level, upp.param[14, 0]);                                 // upper_discri

                var buf = new ushort[500];
                // Level 1000 is crossed by CH1's pulses and gives OK; 4000 never is and gives
                // TIMEOUT.
                Assert.Equal(expected, Capture(csz, CAPTURE_TRIGGER.NORMAL, buf).result);
            }
            finally
            {
                csz.close();
            }
        }

        [Theory]
        [InlineData("OFF", CAPTURE_RESULT.TIMEOUT)]
        [InlineData("RISE", CAPTURE_RESULT.OK)]
        public void ExttrigCommandGatesHardCapture(string ext, CAPTURE_RESULT expected)
        {
            var csz = Open();
            try
            {
                BrameVoWrapper.HardwareCommand("settrig 1 RISE 1000");    // a channel trigger must not fire a hard capture
                BrameVoWrapper.HardwareCommand("exttrig 1 " + ext);
                var buf = new ushort[500];
                // The hard capture answers only to the external input: with exttrig OFF it times
                // out even though CH1 keeps crossing 1000.
                Assert.Equal(expected, Capture(csz, CAPTURE_TRIGGER.CAPTURE_TRIGGER_HARD, buf).result);
            }
            finally
            {
                csz.close();
            }
        }

        [Theory]
        [InlineData(0, CAPTURE_RESULT.TIMEOUT)]
        [InlineData(1, CAPTURE_RESULT.OK)]
        public void OrtrigCommandChoosesAndOr(int or, CAPTURE_RESULT expected)
        {
            var csz = Open();
            try
            {
                BrameVoWrapper.HardwareCommand("settrig 1 RISE 1000");
                BrameVoWrapper.HardwareCommand("settrig 2 RISE 4000");
                // CH1 fires at 1000 and CH2 never reaches 4000. ANDing them (0) therefore times
                // out, while ORing them (1) lets CH1 alone trigger.
                BrameVoWrapper.HardwareCommand("ortrig " + or);
                var buf = new ushort[500];
                Assert.Equal(expected, Capture(csz, CAPTURE_TRIGGER.NORMAL, buf).result);
            }
            finally
            {
                csz.close();
            }
        }

        [Fact]
        public void DeviceAtPowerOnAndsChannelTriggersAsWaveWindowShows()
        {
            Assert.False(new global::ZScope.ZScope().OrTrig);   // what a new wave window shows: AND
            // The device keeps its settings while the driver is loaded. A copy of the program in a
            // second domain loads its own copy of the driver: a device just powered on.
            string dir = Path.Combine(Path.GetTempPath(), "poweron-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // Every file of the test directory is copied, so the new domain, whose ApplicationBase
            // is dir, loads its own copies of the assemblies.
            foreach (var f in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory))
                File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
            var domain = AppDomain.CreateDomain("power-on", null, new AppDomainSetup { ApplicationBase = dir });
            try
            {
                // DoCallBack runs CaptureAtPowerOn inside the other domain. The result comes back
                // through SetData/GetData, because static fields are not shared across domains.
                domain.DoCallBack(CaptureAtPowerOn);
                Assert.Equal(CAPTURE_RESULT.TIMEOUT, (CAPTURE_RESULT)domain.GetData("result"));
            }
            finally
            {
                // Runs in finally, so the domain is unloaded and the directory removed even when
                // the assertion fails.
                AppDomain.Unload(domain);
                Directory.Delete(dir, true);
            }
        }

        // CH1 fires, CH2 never does, and no ortrig is sent: a device that ANDs them times out.
        static void CaptureAtPowerOn()
        {
            // Repeated here because this domain's copy of BrameVo has its own static fields,
            // untouched by Open.
            BrameVo.callbackIsRunning = null;
            var csz = new BrameVoWrapper();
            csz.open(INTERFACE_PORT.IF_LAN, "power-on");
            BrameVoWrapper.HardwareCommand("settrig 1 RISE 1000");
            BrameVoWrapper.HardwareCommand("settrig 2 RISE 4000");
            csz.capture_timeout(300);
            // Stored under the key read back by the calling domain after DoCallBack returns.
            AppDomain.CurrentDomain.SetData("result", Capture(csz, CAPTURE_TRIGGER.NORMAL, new ushort[500]).result);
            csz.close();
        }

        [Fact]
        public void PretrigCommandPlacesTriggerCrossing()
        {
            // A pretrigger of 300 should put the rising edge through level 1000 just before sample
            // 300 of the 1024-sample buffer.
            const int level = 1000, pre = 300;
            var csz = Open();
            try
            {
                BrameVoWrapper.HardwareCommand("settrig 1 RISE " + level);
                BrameVoWrapper.HardwareCommand("pretrig " + pre);
                var buf = new ushort[1024];
                Assert.Equal(CAPTURE_RESULT.OK, Capture(csz, CAPTURE_TRIGGER.NORMAL, buf).result);

                // the trigger time lies between samples pre-1 and pre: the rising edge crosses there
                Assert.InRange(Array.FindIndex(buf, v => v >= level), pre - 1, pre);
                // Sample 298 is more than 200 below the level and sample 301 is above it. The
                // crossing found above therefore belongs to a steep rising edge, not to noise near
                // the level.
                Assert.True(buf[pre - 2] < level - 200 && buf[pre + 1] > level);
            }
            finally
            {
                csz.close();
            }
        }

        [Fact]
        public void McaCommandsRunStopAndClearSpectrum()
        {
            var csz = Open();
            try
            {
                // Starts from an erased spectrum, so the totals below count only this run.
                BrameVoWrapper.HardwareCommand("mca clear");
                var erased = Reply<MCAInfo>("mca info");
                Assert.Equal(MCAStatus.ERASED, erased.mcaStatus);
                Assert.Equal(0u, erased.totalcount_l);

                // Taken just before start, so StartTime is allowed ±1 second around it.
                uint before = BrameVo.ToUnixTime32(DateTime.UtcNow);
                BrameVoWrapper.HardwareCommand("mca start 60 elapsed ");   // as MainForm sends it
                // At least one second passes, so ElapsedTime is 1..3 and CurrentTime is 1..3
                // seconds after StartTime.
                Thread.Sleep(1200);
                var running = Reply<MCAInfo>("mca info");
                Assert.Equal(MCAStatus.RUNNING, running.mcaStatus);
                Assert.Equal(MCAStatus.RUNNING, running.stat.mca_status);
                Assert.Equal(1u, running.elapsed_mode);
                Assert.Equal(60u, running.EndTime);                  // goal in seconds in elapsed mode
                Assert.InRange(running.StartTime, before - 1, before + 1);
                Assert.InRange(running.ElapsedTime, 1u, 3u);
                Assert.InRange(running.CurrentTime, running.StartTime + 1, running.StartTime + 3);
                // The spectrum holds 8 × 2048 = 16384 counters.
                Assert.Equal(8u * 2048u, (uint)running.data.Length);
                Assert.True(running.totalcount_l > 1000);
                // The reported total must equal the sum of all counters; summing as ulong keeps
                // the sum from overflowing.
                Assert.Equal((ulong)running.totalcount_l, running.data.Aggregate(0UL, (s, v) => s + v));

                BrameVoWrapper.HardwareCommand("mca stop");
                // Read right after stop and again 300 ms later. Equal totals show that counting
                // halted, and a total no smaller than the running one shows nothing was lost.
                var stopped = Reply<MCAInfo>("mca info");
                Thread.Sleep(300);
                var later = Reply<MCAInfo>("mca info");
                Assert.Equal(MCAStatus.STOPPED, later.mcaStatus);
                Assert.Equal(stopped.totalcount_l, later.totalcount_l);
                Assert.True(later.totalcount_l >= running.totalcount_l);

                BrameVoWrapper.HardwareCommand("mca clear");
                var cleared = Reply<MCAInfo>("mca info");
                Assert.Equal(MCAStatus.ERASED, cleared.mcaStatus);
                // Clear zeroes every counter, not just the total.
                Assert.All(cleared.data, v => Assert.Equal(0u, v));
            }
            finally
            {
                // Clears again in finally, so the shared simulated device is left erased for other
                // tests.
                BrameVoWrapper.HardwareCommand("mca clear");
                csz.close();
            }
        }

        [Fact]
        public void BottomPanelDialsStepAndResetActiveWindow()
        {
            // Opens the form without connecting, so the dials act only on the active window's
            // channel settings.
            var main = TestUi.OpenMainForm();
            try
            {
                // Searches all controls below the bottom panel for dials; vdiv2 and offs2 belong
                // to the second channel, index 1 below.
                var dials = TestUi.All(TestUi.Field<BottomPanel>(main, "bottomPanel1")).OfType<Dial.Dial>().ToList();
                var vdiv = dials.Single(d => d.Name == "vdiv2");
                var offs = dials.Single(d => d.Name == "offs2");
                var cs = main.GetActiveView().GetChannelStatus()[1];
                Assert.Equal(100000, cs.voltdiv);                 // shown as 100mV/Div

                TestUi.Wheel(vdiv, 120);                                 // one table step from what is shown
                // One notch up goes one step down the table: 100000 to 50000. Two notches down
                // pass 100000 and reach 200000.
                Assert.Equal(50000, cs.voltdiv);
                TestUi.Wheel(vdiv, -120);
                TestUi.Wheel(vdiv, -120);
                Assert.Equal(200000, cs.voltdiv);

                TestUi.Wheel(offs, 120);
                TestUi.Wheel(offs, 120);
                // Each offset notch moves by a tenth of voltdiv: at 200000, two notches give 40000
                // and one back gives 20000.
                Assert.Equal(2 * (cs.voltdiv / 10), cs.offset);
                TestUi.Wheel(offs, -120);
                Assert.Equal(cs.voltdiv / 10, cs.offset);
                TestUi.Call(offs, "OnClick", EventArgs.Empty);
                // A click on the offset dial resets the offset to 0.
                Assert.Equal(0, cs.offset);
            }
            finally
            {
                // Closed in finally, so a failed assertion does not leave the form open for later
                // tests.
                TestUi.Close(main);
            }
        }
    }
}
