using System;
using System.Linq;
using System.Windows.Forms;
using BrameVoMain;
using Xunit;

namespace BrameVoScope.Tests
{
    public class MainWindowTests
    {
        [Fact]
        public void LanConnectConnectsToTypedHost()
        {
            var main = TestUi.OpenMainForm();
            try
            {
                TestUi.WhenShown("InputBoxHostname", f =>
                {
                    TestUi.All(f).OfType<ComboBox>().Single().Text = "scope-test";
                    f.DialogResult = DialogResult.OK;
                });
                TestUi.Call(main, "ConnectLAN_Click", null, EventArgs.Empty);

                var appSet = TestUi.Field<AppSetting>(main, "appSet");
                Assert.True(appSet.Connected);
                Assert.Equal("scope-test", appSet.TargetHost);
                Assert.Equal("scope-test", appSet.Hosts[0]);
            }
            finally
            {
                TestUi.Call(main, "Disconnect_Click", null, EventArgs.Empty);
                TestUi.Close(main);
            }
        }
    }
}
