using System;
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
    }
}
