/*
 * Covers writing parameter files to a Unit server. One test makes a full round trip: it writes the
 * file, reads the unit back into a second file and compares the XML text. Another checks that
 * files with out-of-range or missing values are refused before anything is sent. A third covers
 * master alignment, where a write stops after saving and must be run again.
 */
using System.IO;
using System.Xml.Linq;
using MG80UnitStub;
using Xunit;

namespace MG80ParameterTransferTool.Tests
{
    public class WriteTests
    {
        const string Mac = "00:03:44:89:02:AE";

        [Fact]
        public void WrittenFileIsReadBackWithItsValues()
        {
            string strFile = Tool.MakeFile(Mac, root =>
            {
                root.Element("Network").Element("IPaddress").Value = "192.168.1.120";
                root.Element("Network").Element("Port").Value = "50000";
                root.Element("Axis3").Element("PresetVal").Value = "12345";
                root.Element("Axis4").Element("OutputResolution").Value = "3";
                // Axis5 is unit axis [01A]; with sign "-" and SubAxis 12 the unit ends up holding
                // +[01A]-[03A], which it stores under ADD[01A] by taking characters 1 to 5 of the
                // value.
                root.Element("Axis5").Element("SubSign").Value = "-";
                root.Element("Axis5").Element("SubAxis").Value = "12";
                root.Element("Axis6").Element("DanMode").Value = "2";
                root.Element("Axis6").Element("KumiNo11").Element("CompVal").Value = "-31416";
                root.Element("Other").Element("Output").Value = "1";
                root.Element("Other").Element("Control").Value = "250";
            });
            // strBack receives what a second form reads back from the unit after the write.
            string strBack = Path.GetTempFileName();
            using (var unit = new Unit(Mac))
            {
                unit.Start();
                using (var tool = new Tool())
                {
                    tool.Click("btnConnect_Click");
                    Assert.Equal(0, tool.Open(strFile));
                    Assert.Equal(1, tool.Run("tbl_CmdSeqWrite", 1));
                }
                Assert.Equal("+[01A]-[03A]", unit.Store["ADD[01A]"]);
                using (var tool = new Tool())
                {
                    tool.Click("btnConnect_Click");
                    Assert.Equal(1, tool.Run("tbl_CmdSeqRead", 0));
                    tool["ParamFileName"] = strBack;
                    tool.Call("iSaveParamFile");
                }
            }
            // Comparing serialized text needs every element, edited or default, to come back with
            // the same value and in the same order.
            Assert.Equal(XDocument.Load(strFile).ToString(), XDocument.Load(strBack).ToString());
            File.Delete(strFile);
            File.Delete(strBack);
        }

        [Fact]
        public void FilesOutOfRangeOrIncompleteAreRefused()
        {
            string strPort = Tool.MakeFile(Mac, root => root.Element("Network").Element("Port").Value = "0");
            string strIp = Tool.MakeFile(Mac, root => root.Element("Network").Element("IPaddress").Value = "192.168.300.1");
            string strNoElement = Tool.MakeFile(Mac, root => root.Element("Axis9").Element("RefPoint").Remove());
            // No unit is started or connected, so these files must be refused by Open alone.
            using (var tool = new Tool())
            {
                // Open returns iReadParamFile's error when that is nonzero and otherwise
                // iChkParamFile's, so port 0 gives -8 while the bad address and the missing
                // RefPoint give -1.
                Assert.Equal(-8, tool.Open(strPort));
                Assert.Equal(-1, tool.Open(strIp));
                Assert.Equal(-1, tool.Open(strNoElement));
            }
            File.Delete(strPort);
            File.Delete(strIp);
            File.Delete(strNoElement);
        }

        [Fact]
        public void MasterAlignmentChangeStopsAfterSavingThenWritingAgainCompletes()
        {
            string strFile = Tool.MakeFile(Mac, root => root.Element("Other").Element("MasterAlignment").Value = "1");
            using (var unit = new Unit(Mac))
            using (var tool = new Tool())
            {
                unit.Start();
                tool.Click("btnConnect_Click");
                Assert.Equal(0, tool.Open(strFile));

                // With MasterAlignment 1 the write stops at -401 after setting MCM and sending
                // SAV, before any IPR command.
                Assert.Equal(-401, tool.Run("tbl_CmdSeqWrite", 1));
                Assert.Equal("1", unit.Store["MCM"]);
                Assert.Contains("[Send]SAV", tool.Log);
                Assert.DoesNotContain("[Send]IPR", tool.Log);

                // Run resets bMasterChgFlg, and the unit now already holds MCM 1; the same file
                // then writes through to the end with result 1.
                Assert.Equal(1, tool.Run("tbl_CmdSeqWrite", 1));
                Assert.Equal("1", unit.Store["MOD"]);
            }
            File.Delete(strFile);
        }
    }
}
