/*
 * Starts the program through its real entry point and checks its main window. An Application.Idle
 * handler, added before the entry point runs, fires once the message loop is up. It inspects or
 * closes the window, and that lets the blocking call return. The second test uses that start only
 * to set up the reporting of failed actions. It then opens its own main window, clicks File > Open
 * with real X input and expects the parse error in a message box while the window stays visible.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BrameVoMain;
using Xunit;

namespace BrameVoScope.Tests
{
    public class StartTests
    {
        [Fact]
        public void ProgramStartOpensMainWindowWithChannelPanel()
        {
            string[] found = null;
            EventHandler idle = null;
            // Removes itself first so it acts only once; closing the window ends the message loop,
            // which lets the entry point's Invoke return with found already set.
            idle = (s, e) =>
            {
                Application.Idle -= idle;
                var main = Application.OpenForms.OfType<MainForm>().Single();
                // Eight visible check boxes, CH1 to CH8, are expected, in the order the recursive
                // walk meets them.
                found = TestUi.All(main).OfType<CheckBox>().Where(c => c.Visible && c.Text.StartsWith("CH")).Select(c => c.Text).ToArray();
                main.Close();
            };
            Application.Idle += idle;
            typeof(MainForm).Assembly.EntryPoint.Invoke(null, null);

            Assert.Equal(new[] { "CH1", "CH2", "CH3", "CH4", "CH5", "CH6", "CH7", "CH8" }, found);
        }

        [Fact]
        public void FailedActionIsReportedAndProgramGoesOn()
        {
            // the program's start sets up the report of a failed action; its window closes at once
            EventHandler idle = null;
            idle = (s, e) =>
            {
                Application.Idle -= idle;
                Application.OpenForms.OfType<MainForm>().Last().Close();
            };
            Application.Idle += idle;
            typeof(MainForm).Assembly.EntryPoint.Invoke(null, null);

            string file = Path.Combine(Path.GetTempPath(), "not-a-wave-" + Guid.NewGuid().ToString("N") + ".csd");
            File.WriteAllText(file, "not a wave file");
            var main = TestUi.OpenMainForm();
            // File > Open of a file that is not XML, clicked as a user does: LoadFromFile throws in the
            // menu's click. The dialogs open inside DoEvents, which raises no Idle: a timer answers them.
            var open = TestUi.Field<ToolStripMenuItem>(main, "toolStripLoadWave");
            // Polls every 50 ms: each tick answers a visible file dialog with the temporary file
            // and closes any message box, recording its text.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                if (Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name == "DialogForm" && f.Visible))
                    TestUi.AnswerShownFileDialog(TestUi.Field<FileDialog>(main, "openFileDialog1"), file);
                TestUi.AnswerShownMessageBoxes();
            };
            timer.Start();
            try
            {
                // The first click opens the File menu at a point 10, 5 inside its item; the second
                // clicks Open inside the dropped menu.
                TestUi.Xdo("mousemove " + TestUi.At(open.OwnerItem.Owner, open.OwnerItem.Bounds.X + 10, open.OwnerItem.Bounds.Y + 5) + " click 1");
                TestUi.Xdo("mousemove " + TestUi.At(open.Owner, open.Bounds.X + 10, open.Bounds.Y + 5) + " click 1");
                Assert.True(TestUi.WaitFor(() => TestUi.Messages.Count > 0));

                Assert.True(main.Visible);
                Assert.Contains(TestUi.Messages, m => m.Contains("Data at the root level is invalid"));
            }
            finally
            {
                timer.Dispose();
                File.Delete(file);
                TestUi.Close(main);
            }
        }
    }
}
