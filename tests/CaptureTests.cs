using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BrameVoHdr;
using BrameVoMain;
using Xunit;
using Stat = RawWaves.AdditionalInfo.WaveStatus;

namespace BrameVoScope.Tests
{
    /// <summary>The capture loop: Run/Stop, triggers while running, Single, ends of a run, equivalent sampling.</summary>
    public class CaptureTests
    {
        MainForm main;
        MainView view;
        AppSetting appSet;

        /// <summary>Opens the program with a wave window, puts the simulated device back to plain
        /// settings (external input 1 as given) and connects through Hardware > LAN connect, which
        /// starts an AUTO run.</summary>
        void Connect(BrameVo.EXTTRIGTYPE ext1 = BrameVo.EXTTRIGTYPE.EXTTRIGTYPE_OFF)
        {
            main = TestUi.OpenMainForm();
            view = main.GetActiveView();
            appSet = TestUi.Field<AppSetting>(main, "appSet");
            var csz = TestUi.Field<BrameVoWrapper>(main, "csz");
            csz.adc_freq((int)(appSet.SamplingFreq / 1000000));
            csz.adc_reset();
            csz.pretrig_set(0);
            for (int ch = 1; ch <= 8; ch++)
                csz.trig_set(ch, BrameVo.TRIGTYPE.TRIGTYPE_OFF, 0);
            for (int ext = 1; ext <= 4; ext++)
                csz.exttrig_set(ext, ext == 1 ? ext1 : BrameVo.EXTTRIGTYPE.EXTTRIGTYPE_OFF);
            TestUi.Connect(main);
            Assert.True(appSet.Connected);
        }

        void Finish()
        {
            if (main == null)
                return;
            TestUi.StopRun(main);
            TestUi.Call(main, "Disconnect_Click", null, EventArgs.Empty);
            TestUi.Close(main);
        }

        bool ThreadAlive
        {
            get { var t = TestUi.Field<Thread>(main, "tCapture"); return t != null && t.IsAlive; }
        }

        RawWaves.RawWaves Wave { get { return view.GetRawWaves(); } }

        /// <summary>Waits for a wave other than old with the given status in the capture window.</summary>
        RawWaves.RawWaves NewWave(RawWaves.RawWaves old, Stat stat)
        {
            Assert.True(TestUi.WaitFor(() => Wave != null && Wave != old && Wave.additionalInfo.waveStat == stat), "no new " + stat + " wave");
            return Wave;
        }

        void Click(string handler)
        {
            TestUi.Call(main, handler, null, EventArgs.Empty);
        }

        /// <summary>Run again (Stop) and wait for the capture thread to end.</summary>
        void Stop()
        {
            Click("ButtonRun_Click");
            Assert.True(TestUi.WaitFor(() => !ThreadAlive), "capture thread still running");
        }

        /// <summary>A channel dial of the bottom panel, which reaches the active window's ZScope.</summary>
        void Dial(BrameVo.VCONTROL_TYPE type, BrameVo.VCONTROL_ACTION action, int ch, int delta)
        {
            TestUi.Call(main, "VControl", type, action, ch, delta);
        }

        [Fact]
        public void RunShowsChangingWavesOnAllChannelsAndRunAgainStops()
        {
            try
            {
                Connect();
                Stop();
                Assert.False(appSet.Run);
                Assert.Equal(Color.Pink, TestUi.Field<Button>(main, "ButtonRun").BackColor);

                Click("ButtonRun_Click");
                Assert.Equal(Color.LightGreen, TestUi.Field<Button>(main, "ButtonRun").BackColor);
                var w1 = NewWave(Wave, Stat.TRIGGERED);
                var w2 = NewWave(w1, Stat.TRIGGERED);
                for (int ch = 0; ch < 8; ch++)
                {
                    Assert.Equal(appSet.Length, w2.ch[ch].length);
                    Assert.InRange(w2.ch[ch].data[0].Take(appSet.Length).Max(), (ushort)100, (ushort)4095);
                }
                Assert.False(w1.ch[0].data[0].Take(appSet.Length).SequenceEqual(w2.ch[0].data[0].Take(appSet.Length)));
                Assert.Equal(appSet.Pretrig, w2.trigpos);

                Stop();
                Assert.False(appSet.Run);
                Assert.Equal(Color.Pink, TestUi.Field<Button>(main, "ButtonRun").BackColor);
            }
            finally { Finish(); }
        }

        [Fact]
        public void TriggerChangedWhileRunningTakesEffectOnNextCaptures()
        {
            try
            {
                Connect();
                NewWave(null, Stat.TRIGGERED);
                TestUi.Field<ToolStripMenuItem>(main, "normalToolStripMenuItem").PerformClick();   // Trigger > Normal
                Assert.True(TestUi.WaitFor(() => Wave.additionalInfo.waveStat == Stat.TRIGWAIT), "NORMAL without trigger did not time out");
                // CH1 to UPPER at level 0: every pulse triggers
                Dial(BrameVo.VCONTROL_TYPE.VCONTROL_TRIGTYPE, BrameVo.VCONTROL_ACTION.VCONTROL_TURN, 0, 120);
                NewWave(Wave, Stat.TRIGGERED);
                // level to mid-scale (2047), which no CH1 pulse reaches
                Dial(BrameVo.VCONTROL_TYPE.VCONTROL_TRIGLEVEL, BrameVo.VCONTROL_ACTION.VCONTROL_PRESS, 0, 0);
                Assert.True(TestUi.WaitFor(() => Wave.additionalInfo.waveStat == Stat.TRIGWAIT), "level change had no effect");
                Assert.True(appSet.Run);
                TestUi.Field<ToolStripMenuItem>(main, "autoToolStripMenuItem").PerformClick();     // Trigger > Auto
                NewWave(Wave, Stat.TRIGGERED);
            }
            finally { Finish(); }
        }

        [Fact]
        public void NormalWithUnreachableLevelShowsTimeoutAndKeepsLastWave()
        {
            try
            {
                Connect();
                NewWave(null, Stat.TRIGGERED);
                Stop();
                var last = Wave;
                var data = last.ch[0].data[0].ToArray();
                Dial(BrameVo.VCONTROL_TYPE.VCONTROL_TRIGTYPE, BrameVo.VCONTROL_ACTION.VCONTROL_TURN, 0, 120);
                Dial(BrameVo.VCONTROL_TYPE.VCONTROL_TRIGLEVEL, BrameVo.VCONTROL_ACTION.VCONTROL_PRESS, 0, 0);
                Click("ButtonNormal_Click");
                Click("ButtonRun_Click");

                Assert.True(TestUi.WaitFor(() => Wave.additionalInfo.waveStat == Stat.TRIGWAIT), "no timeout shown");
                Assert.Same(last, Wave);
                Assert.Equal(data, Wave.ch[0].data[0]);
                Assert.True(appSet.Run);
            }
            finally { Finish(); }
        }

        [Fact]
        public void SingleCapturesOneWaveAndStops()
        {
            try
            {
                Connect();
                NewWave(null, Stat.TRIGGERED);
                Stop();
                var before = Wave;
                Dial(BrameVo.VCONTROL_TYPE.VCONTROL_TRIGTYPE, BrameVo.VCONTROL_ACTION.VCONTROL_TURN, 0, 120);

                Click("ButtonSingle_Click");
                // shown at once, before the capture thread ends the run
                Assert.Equal(Color.LightGreen, TestUi.Field<Button>(main, "ButtonRun").BackColor);
                Assert.Equal(Color.LightCyan, TestUi.Field<Button>(main, "ButtonSingle").BackColor);
                Assert.True(TestUi.WaitFor(() => !ThreadAlive), "single run did not end");
                Application.DoEvents();

                Assert.NotSame(before, Wave);
                Assert.Equal(Stat.TRIGGERED, Wave.additionalInfo.waveStat);
                Assert.False(appSet.Run);
                Assert.Equal(Color.Pink, TestUi.Field<Button>(main, "ButtonRun").BackColor);
                Assert.Equal(Color.LightCyan, TestUi.Field<Button>(main, "ButtonNormal").BackColor);
            }
            finally { Finish(); }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ClosingCaptureWindowOrDisconnectStopsRun(bool closeWindow)
        {
            try
            {
                Connect();
                NewWave(null, Stat.TRIGGERED);
                Assert.True(ThreadAlive);
                if (closeWindow)
                    view.Close();
                else
                    Click("Disconnect_Click");

                Assert.True(TestUi.WaitFor(() => !ThreadAlive), "capture thread still running");
                Application.DoEvents();
                Assert.False(appSet.Run);
                Assert.Equal(Color.Pink, TestUi.Field<Button>(main, "ButtonRun").BackColor);
            }
            finally { Finish(); }
        }

        [Fact]
        public void PretrigDialMovesMarkerAndDeviceTrigger()
        {
            try
            {
                // the device's external input 1 pulses once per ms, with a pulse on CH1 40 ns later
                Connect(BrameVo.EXTTRIGTYPE.EXTTRIGTYPE_RISE);
                Click("ButtonNormal_Click");
                var w = NewWave(null, Stat.TRIGGERED);
                // two wheel notches down at once: pretrig + 8
                TestUi.Call(TestUi.Field<Control>(main, "dialPretrig"), "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 0, 0, -240));
                Assert.Equal(8, appSet.Pretrig);
                w = NewWave(w, Stat.TRIGGERED);
                w = NewWave(w, Stat.TRIGGERED);

                Assert.Equal(8, w.trigpos);
                var d = w.ch[0].data[0];
                Assert.InRange(d[8 + 2], 0, d[0] + 100);        // pedestal until the pulse at +40 ns
                Assert.InRange(d[8 + 8], d[0] + 800, 4095);     // the pulse 64 ns after the trigger (125 MHz)
            }
            finally { Finish(); }
        }

        [Fact]
        public void TrackBarX4SwitchesToEquivalentSamplingAt320MHz()
        {
            TrackBar bar = null;
            try
            {
                // triggered by external input 1, the run started by connecting captures quickly
                Connect(BrameVo.EXTTRIGTYPE.EXTTRIGTYPE_RISE);
                // moved while that run is on: the run goes on in the new mode
                bar = TestUi.Field<TrackBar>(main, "trackBarMag");
                bar.Value = 2;
                TestUi.Call(bar, "OnScroll", EventArgs.Empty);      // as the user's drag does

                var w = NewWave(Wave, Stat.EQSAMPLE);
                Assert.True(appSet.Run && ThreadAlive);
                Assert.Equal(320, w.additionalInfo.samplingFreqMHz);
                int len = appSet.Length;
                Assert.Equal(4 * len, w.ch[0].length);
                var d = w.ch[0].data[0];
                // CH1's pulse, 1440 counts high, peaks about 76 ns (24 samples at 3.125 ns) after the trigger
                int peak = Array.IndexOf(d, d.Take(4 * len).Max());
                Assert.InRange(peak, 18, 30);
                Assert.InRange(d[peak] - d[0], 1200, 1700);
                // interleaved segments form one smooth pulse: no step larger than the 3.125 ns rise
                for (int i = 1; i < 4 * len; i++)
                    Assert.InRange(Math.Abs(d[i] - d[i - 1]), 0, 600);
            }
            finally
            {
                if (bar != null)
                {
                    appSet.Run = false;
                    TestUi.WaitFor(() => !ThreadAlive);
                    bar.Value = 0;
                    TestUi.Call(bar, "OnScroll", EventArgs.Empty);
                }
                Finish();
            }
        }
    }
}
