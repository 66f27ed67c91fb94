/*
 * Tests Form1's Connect handler against a Unit server on loopback, and with nothing listening.
 * Both tests drive the handler through Tool and check the log, the buttons, the operation group
 * and the socket field by name.
 */
using System.IO;
using System.Windows.Forms;
using MG80UnitStub;
using Xunit;

namespace MG80ParameterTransferTool.Tests
{
    public class ConnectTests
    {
        [Fact]
        public void ConnectToUnitThenClosingTheWindowDisconnects()
        {
            using (var unit = new Unit("00:03:44:89:02:AE"))
            {
                unit.Start();
                var tool = new Tool();
                using (tool)
                {
                    tool.Click("btnConnect_Click");

                    Assert.Contains("Connect!", tool.Log);
                    Assert.Contains("Connect!", File.ReadAllText((string)tool["LogFileName"]));
                    Assert.True(((Button)tool["btnDisConnect"]).Visible);
                    Assert.True(((GroupBox)tool["grpBoxOpe"]).Enabled);
                    Assert.NotNull(tool["objSck"]);
                }
                // This is read after the using block: closing the form through Tool.Dispose must
                // leave objSck null.
                Assert.Null(tool["objSck"]);
            }
        }

        [Fact]
        public void RefusedConnectionIsLoggedAndConnectEnabledAgain()
        {
            // No Unit is started here, so the connect attempt is refused; the test relies on
            // nothing else listening on that port.
            using (var tool = new Tool())
            {
                tool.Click("btnConnect_Click");

                Assert.Contains("refused", tool.Log);
                Assert.True(((Button)tool["btnConnect"]).Enabled);
                Assert.False(((GroupBox)tool["grpBoxOpe"]).Enabled);
                Assert.Null(tool["objSck"]);
            }
        }
    }
}
