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
            idle = (s, e) =>
            {
                Application.Idle -= idle;
                var main = Application.OpenForms.OfType<MainForm>().Single();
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
            string file = Path.Combine(Path.GetTempPath(), "not-a-wave-" + Guid.NewGuid().ToString("N") + ".csd");
            File.WriteAllText(file, "not a wave file");
            bool goesOn = false;
            int step = 0;
            var end = DateTime.Now.AddSeconds(30);
            EventHandler idle = null;
            // File > Open of a file that is not XML, clicked as a user does: LoadFromFile throws in the
            // menu's click. Each step runs when the program's loop is idle.
            idle = (s, e) =>
            {
                var main = Application.OpenForms.OfType<MainForm>().Single();
                var open = TestUi.Field<ToolStripMenuItem>(main, "toolStripLoadWave");
                var item = step == 0 ? open.OwnerItem : open;
                if (step < 2 && item.Owner.Visible)
                {
                    if (step++ == 1)
                        TestUi.AnswerFileDialog(TestUi.Field<FileDialog>(main, "openFileDialog1"), file);
                    TestUi.XdoStart("mousemove " + TestUi.At(item.Owner, item.Bounds.X + 10, item.Bounds.Y + item.Bounds.Height / 2) + " click 1").Dispose();
                }
                else if (TestUi.Messages.Count > 0 || DateTime.Now > end)
                {
                    Application.Idle -= idle;
                    goesOn = main.Visible;
                    main.Close();
                }
            };
            Application.Idle += idle;
            TestUi.AnswerMessageBoxes();
            try
            {
                typeof(MainForm).Assembly.EntryPoint.Invoke(null, null);
            }
            finally
            {
                File.Delete(file);
            }

            Assert.True(goesOn);
            Assert.Contains(TestUi.Messages, m => m.Contains("Data at the root level is invalid"));
        }
    }
}
