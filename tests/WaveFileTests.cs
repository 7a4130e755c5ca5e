/*
 * Checks wave files end to end. Each test opens a fresh main window and calls a menu handler by
 * reflection. The file and option dialogs it shows are answered by Application.Idle handlers
 * registered before the call. The test then compares the RawWaves of the resulting wave window
 * with what was saved or written. WriteDataFile builds import files byte by byte from the
 * program's own marshalled header structs, with values from Samples, so expected data and file
 * agree.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using BrameVoMain;
using Xunit;
using Waves = RawWaves.RawWaves;

namespace BrameVoScope.Tests
{
    /// <summary>Wave files: .csd save and open, import of digitizer data files, CSV and Excel export.</summary>
    public class WaveFileTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test case and disposes it afterwards, so every
        /// case gets its own directory, removed with its files by Dispose.
        /// </summary>
        readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "wavefiletests-" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// encoding is the index chosen in the save dialog's encoding list; a null newWave keeps
        /// the empty wave that OpenMainForm creates.
        /// </summary>
        [Theory]
        [InlineData(0, "ToolStripNewSampleWave2_Click")]  // test wave 2 (timestamped CH1), decimal
        [InlineData(1, "ToolStripNewSampleWave2_Click")]  // hex
        [InlineData(2, "ToolStripNewSampleWave2_Click")]  // base64
        [InlineData(3, "ToolStripNewSampleWave2_Click")]  // deflate
        [InlineData(3, "ToolStripNewSampleWave3_Click")]  // deflate of 20 noisy samples: packed larger than plain
        [InlineData(3, null)]                             // empty wave (periodic), deflate
        public void SavedWaveReopensWithSamplesTimesAndTriggerMarker(int encoding, string newWave)
        {
            var main = TestUi.OpenMainForm();
            try
            {
                string file = Path.Combine(dir, "wave.csd");
                if (newWave != null)
                    TestUi.Call(main, newWave, null, EventArgs.Empty);
                var saved = (MainView)main.ActiveMdiChild;
                // The pretrigger position is saved with the wave and must come back as trigpos of
                // the reopened one.
                saved.SetPretrig(1234); // as the pretrigger dial does
                // Registered before the save call because the option dialog is modal: the handler
                // runs from the dialog's message loop, fills in path and encoding and ends it with
                // OK while toolStripSaveWave_Click waits.
                TestUi.WhenShown("SaveOption", f =>
                {
                    TestUi.Field<TextBox>(f, "textBoxFile").Text = file;
                    TestUi.Field<ComboBox>(f, "comboBoxEncode").SelectedIndex = encoding;
                    f.DialogResult = DialogResult.OK;
                });
                TestUi.Call(main, "toolStripSaveWave_Click", null, EventArgs.Empty);
                // The open dialog is answered the same way; the reopened wave gets its own window
                // titled with the file name, which ViewOf looks up.
                TestUi.AnswerFileDialog(TestUi.Field<FileDialog>(main, "openFileDialog1"), file);
                TestUi.Call(main, "toolStripLoadWave_Click", null, EventArgs.Empty);

                Waves a = saved.GetRawWaves(), b = ViewOf(main, "wave.csd").GetRawWaves();
                // Only CH1 is compared: its samples, whether it is periodic, and its sample times.
                Assert.Equal(a.ch[0].data[0], b.ch[0].data[0]);
                Assert.Equal(a.ch[0].periodic, b.ch[0].periodic);
                Assert.Equal(a.ch[0].time, b.ch[0].time);
                Assert.Equal(1234, b.trigpos);
            }
            finally
            {
                TestUi.Close(main);
            }
        }

        [Theory]
        [InlineData(0x20C5, 4)]   // raw wave file: 200 samples of CH1 and CH3, 125 MHz / 5
        [InlineData(0x21C5, 4)]   // pulse list: one pulse of CH1 (5 samples) and one of CH3 (6 samples)
        [InlineData(0x21C5, 255)] // pulse list at 125 MHz / 256, below 1 MHz
        public void ImportShowsChannelsSamplingFrequencyAndTemperature(int magic, uint decimation)
        {
            var main = TestUi.OpenMainForm();
            try
            {
                // Keys are channel indexes, 0 and 2 being CH1 and CH3; the raw file holds 200
                // samples per channel, the pulse list one pulse of 5 and one of 6.
                var expected = new Dictionary<int, ushort[]>
                {
                    { 0, Samples(0, magic == 0x20C5 ? 200 : 5) },
                    { 2, Samples(2, magic == 0x20C5 ? 200 : 6) },
                };
                string file = WriteDataFile(magic, expected, decimation);
                TestUi.AnswerFileDialog(TestUi.Field<FileDialog>(main, "openFileDialogImport"), file);
                TestUi.Call(main, "ToolStripImportBrameVoDataFile_Click", null, EventArgs.Empty);

                Waves rw = ViewOf(main, Path.GetFileName(file)).GetRawWaves();
                Assert.Equal(8, rw.maxch);
                Assert.Equal(expected[0], rw.ch[0].data[0]);
                Assert.Equal(expected[2], rw.ch[2].data[0]);
                // CH2 is not in chmask and so stays empty.
                Assert.Equal(0, rw.ch[1].length);
                Assert.Equal(magic == 0x20C5 ? 200 : 6, rw.length);        // the longest channel
                // Whole MHz: decimation 4 gives 125 / 5 = 25, decimation 255 gives 125 / 256 ≈
                // 0.49, truncated to 0.
                Assert.Equal((int)(125.0 / (decimation + 1)), rw.additionalInfo.samplingFreqMHz);
                Assert.InRange(rw.additionalInfo.temperature, 35.0, 35.2); // xadc1 2505
                if (magic == 0x21C5)
                {
                    // sample times from the event times (10 ns) and 8 ns per sample times the decimation
                    long w = 8000L * (decimation + 1);
                    Assert.Equal(new[] { 2000000L, 2000000L + w, 2000000L + 2 * w }, rw.ch[2].time.Take(3));
                    // Excel export: one row per time of CH1, which has fewer samples than CH3
                    string xlsx = Path.Combine(dir, "pulses.xlsx");
                    TestUi.AnswerFileDialog(TestUi.Field<FileDialog>(main, "ExportFileDialog"), xlsx);
                    TestUi.Call(main, "exportExcel_Click", null, EventArgs.Empty);
                    // Row 0 is the header, so row 5 holds CH1's fifth and last time, divided by
                    // 1000 and compared as the text the sheet gives back.
                    Assert.Equal(string.Format("{0}", rw.ch[0].time[4] / 1000.0), TestUi.Sheet(xlsx, "Wave1")[5]["A"]);
                }
            }
            finally
            {
                TestUi.Close(main);
            }
        }

        [Fact]
        public void ImportOfOtherFileTypeOpensNoWindow()
        {
            var main = TestUi.OpenMainForm();
            try
            {
                // Same raw layout as 0x20C5 with another magic number; the import must add no
                // window for it.
                string file = WriteDataFile(0x23C5, new Dictionary<int, ushort[]> { { 0, Samples(0, 200) } }); // an MCA file
                int windows = main.MdiChildren.Length;
                TestUi.AnswerFileDialog(TestUi.Field<FileDialog>(main, "openFileDialogImport"), file);
                TestUi.Call(main, "ToolStripImportBrameVoDataFile_Click", null, EventArgs.Empty);

                Assert.Equal(windows, main.MdiChildren.Length);
            }
            finally
            {
                TestUi.Close(main);
            }
        }

        [Theory]
        [InlineData(false)] // test wave 3 (20 timestamped samples)
        [InlineData(true)]  // captured (periodic): connect (starts a run), then stop
        public void ExportCsvAndExcelHaveOneRowPerSample(bool captured)
        {
            var main = TestUi.OpenMainForm();
            try
            {
                if (!captured)
                    TestUi.Call(main, "ToolStripNewSampleWave3_Click", null, EventArgs.Empty);
                MainView view = main.GetActiveView();
                if (captured)
                {
                    // Connect starts a run; once the capture reports TRIGGERED, Run/Stop ends the
                    // run and the capture thread must stop before the export.
                    TestUi.Connect(main);
                    Assert.True(TestUi.WaitFor(() => view.GetRawWaves() != null
                        && view.GetRawWaves().additionalInfo.waveStat == RawWaves.AdditionalInfo.WaveStatus.TRIGGERED));
                    TestUi.Call(main, "ButtonRun_Click", null, EventArgs.Empty);
                    Assert.True(TestUi.WaitFor(() => !TestUi.Field<Thread>(main, "tCapture").IsAlive));
                }
                Waves rw = view.GetRawWaves();
                string file = Path.Combine(dir, "wave.csv");
                TestUi.AnswerFileDialog(TestUi.Field<FileDialog>(main, "ExportFileDialog"), file);
                TestUi.Call(main, "exportCSV_Click", null, EventArgs.Empty);

                var lines = File.ReadAllLines(file);
                // Lines before the Time[ns] header hold file information; each sample gives one
                // line after it.
                int head = Array.FindIndex(lines, l => l.StartsWith("Time[ns]"));
                Assert.Equal(rw.length, lines.Length - head - 1);
                string[] first = lines[head + 1].Split(','), second = lines[head + 2].Split(','), last = lines[lines.Length - 1].Split(',');
                Assert.True(double.Parse(first[0]) < double.Parse(second[0]));
                // The last line's second column is CH1's raw count of the last sample.
                Assert.Equal(rw.ch[0].data[0][rw.length - 1].ToString(), last[1]);

                file = Path.Combine(dir, "wave.xlsx");
                TestUi.AnswerFileDialog(TestUi.Field<FileDialog>(main, "ExportFileDialog"), file);
                TestUi.Call(main, "exportExcel_Click", null, EventArgs.Empty);

                // DefaultName is the name the export dialog proposed before it was answered, built
                // from the capture time.
                Assert.Equal("mca-" + rw.additionalInfo.capturedDateTime.ToString("yyyyMMdd-HHmmss") + ".xlsx", TestUi.DefaultName);
                var info = TestUi.Sheet(file, "FileInfo");
                // Numbers come back from the sheet as double; row 5 holds the length and row 14
                // the wave status as text.
                Assert.Equal(new object[] { "Length", (double)rw.length }, info[5].Values);
                Assert.Equal(new object[] { "WaveStatus", rw.additionalInfo.waveStat.ToString() }, info[14].Values);
                var wave = TestUi.Sheet(file, "Wave1");
                // A header row plus one row per sample; the last row's time matches the CSV's last
                // line.
                Assert.Equal(rw.length + 1, wave.Count);
                Assert.Equal(new object[] { "Time[ns]", "CH1", "CH2", "CH3", "CH4", "CH5", "CH6", "CH7", "CH8" }, wave[0].Values);
                Assert.Equal(last[0], wave[rw.length]["A"]);
                var c = rw.ch[0];
                // Excel holds CH1 in volts, count / fullscale × (maxvolt − minvolt) + minvolt,
                // formatted as text for the comparison.
                Assert.Equal(string.Format("{0}", (double)c.data[0][rw.length - 1] / c.fullscale * (c.maxvolt - c.minvolt) + c.minvolt), wave[rw.length]["B"]);
            }
            finally
            {
                // Called in both cases, before the window is closed.
                TestUi.Call(main, "Disconnect_Click", null, EventArgs.Empty);
                TestUi.Close(main);
            }
        }

        static MainView ViewOf(MainForm main, string title)
        {
            return main.MdiChildren.OfType<MainView>().Single(v => v.Text == title);
        }

        /// <summary>
        /// Values are 1000 + 100 × ch + i mod 50, so channels differ: CH3 sample 53 is 1000 + 200 +
        /// 3 = 1203.
        /// </summary>
        static ushort[] Samples(int ch, int n)
        {
            return Enumerable.Range(0, n).Select(i => (ushort)(1000 + 100 * ch + i % 50)).ToArray();
        }

        /// <summary>
        /// A digitizer data file of one board (CH1..8) at 125 MHz / (decimation + 1), channels of samples set in
        /// chmask: the file header, one 128-byte chunk header and the data as the readers take them.
        /// </summary>
        string WriteDataFile(int magic, Dictionary<int, ushort[]> samples, uint decimation = 4)
        {
            // Named after the magic number in hex, e.g. data20c5; the imported window takes this
            // name as its title.
            string file = Path.Combine(dir, "data" + magic.ToString("x"));
            var fh = new Waves.FILEHEAD_CSZRAW
            {
                magic_number = (ushort)magic,
                n_boards = 1,
                start_unixtime = 1700000000,
                chmask = (uint)samples.Keys.Sum(c => 1 << c),
                adccommand = (2u << 8) | (decimation << 16), // 125 MHz, decimation + 1
            };
            using (var w = new BinaryWriter(File.Create(file)))
            {
                w.Write(Bytes(fh, Marshal.SizeOf(fh)));
                // Raw layout, used for 0x20C5 and 0x23C5: a chunk header zero-padded to 128 bytes,
                // then blocks of 128 samples per channel in dictionary order, the last block
                // padded with zeros; len is taken from the first channel, and the callers give
                // every channel the same length here.
                if (magic != 0x21C5)
                {
                    int len = samples.Values.First().Length;
                    w.Write(Bytes(new Waves.CHUNKHEAD_CSZRAW { magic_number = 0xC0C5, length = (uint)len, xadc1 = 2505 }, 128));
                    // 200 samples take (200 + 127) / 128 = 2 blocks, so two channels write 2 × 2 ×
                    // 128 = 512 values.
                    for (int block = 0; block < (len + 127) / 128; block++)
                        foreach (var s in samples.Values)
                            for (int k = block * 128; k < block * 128 + 128; k++)
                                w.Write(k < len ? s[k] : (ushort)0);
                }
                else
                {
                    // Pulse list: the chunk header counts one event per channel.
                    w.Write(Bytes(new Waves.CHUNKHEAD_CSZPLS { magic_number = 0xC0C5, xadc1 = 2505, eventcount = (uint)samples.Count }, 128));
                    ulong start = 100; // 10 ns units
                    foreach (var kv in samples)
                    {
                        // Event header: channel index shifted by 4 with the low bit set (CH3: 2 <<
                        // 4 | 1 = 33), sample count, a 48-bit start split into low 32 and high 16
                        // bits, the peak value and 12 zero bytes.
                        w.Write((ushort)(kv.Key << 4 | 1));
                        w.Write((ushort)kv.Value.Length);
                        w.Write((uint)start);
                        w.Write((ushort)(start >> 32));
                        w.Write(kv.Value.Max());
                        w.Write(new byte[12]);
                        foreach (var v in kv.Value)
                            w.Write(v);
                        // Pads the samples to a multiple of four: 5 samples round up to 8, adding
                        // 3 zero values (6 bytes); 6 samples add 2 (4 bytes).
                        w.Write(new byte[((kv.Value.Length + 3 & ~3) - kv.Value.Length) * 2]);
                        // The next event starts 200 ticks, 2 µs, later.
                        start += 200;
                    }
                }
            }
            return file;
        }

        /// <summary>
        /// Marshals the struct into unmanaged memory and copies its bytes into a zeroed array of
        /// size bytes, so a larger size leaves the tail as zero padding, as the 128-byte chunk
        /// headers need.
        /// </summary>
        static byte[] Bytes(object s, int size)
        {
            var b = new byte[size];
            IntPtr p = Marshal.AllocHGlobal(size);
            Marshal.StructureToPtr(s, p, false);
            Marshal.Copy(p, b, 0, Marshal.SizeOf(s));
            Marshal.FreeHGlobal(p);
            return b;
        }
    }
}
