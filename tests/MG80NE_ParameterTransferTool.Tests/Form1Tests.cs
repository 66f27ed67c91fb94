/*
 * Tests Form1's startup state: the log file, the connect buttons, and a window that widens from
 * 650 to 950 and shows Verify once an ini file sits beside the executable. Parallel runs are
 * turned off for the whole assembly because every test opens Form1 over the same log file, and
 * Unit servers bind one fixed port.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MG80ParameterTransferTool.Tests
{
    public class Form1Tests
    {
        [Fact]
        public void WindowLoadsNarrowAndWithIniWideWithVerify()
        {
            string strIni;
            using (var tool = new Tool())
            {
                // Load creates the log file beside the executable; Connect is offered and the
                // Read/Write group waits for a connection.
                Assert.True(File.Exists((string)tool["LogFileName"]));
                Assert.True(((Button)tool["btnConnect"]).Visible);
                Assert.False(((Button)tool["btnDisConnect"]).Visible);
                Assert.False(((GroupBox)tool["grpBoxOpe"]).Enabled);
                Assert.Equal(650, tool.Form.Width);
                Assert.False(((Button)tool["btnVerifyParam"]).Visible);
                strIni = (string)tool["AppPath"] + "MG80NE_ParameterTransferTool.ini";
            }
            // Only the ini's presence matters here; an empty file is enough to switch the form to
            // its wide layout.
            File.WriteAllText(strIni, "");
            try
            {
                using (var tool = new Tool())
                {
                    Assert.Equal(950, tool.Form.Width);
                    Assert.True(((Button)tool["btnVerifyParam"]).Visible);
                }
            }
            finally
            {
                // Deleting in finally keeps a failed assertion from leaving the ini behind to
                // widen the window in later tests.
                File.Delete(strIni);
            }
        }
    }
}
