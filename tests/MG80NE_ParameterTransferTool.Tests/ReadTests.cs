/*
 * Reads every parameter from a Unit server through the read command table and saves it as XML. The
 * tests check that four-decimal unit values become whole counts in the file, and that a unit whose
 * region setting is zero is refused.
 */
using System.IO;
using System.Xml.Linq;
using MG80UnitStub;
using Xunit;

namespace MG80ParameterTransferTool.Tests
{
    public class ReadTests
    {
        [Fact]
        public void ReadFromUnitIsSavedWithItsValuesScaled()
        {
            string strFile = Path.GetTempFileName();
            using (var unit = new Unit("00:03:44:89:02:AE"))
            using (var tool = new Tool())
            {
                unit.Start();
                // PSS[01C] is axis index 1*4+2 = 6, so it lands in Axis7 of the file, and 1.2345
                // is saved as 12345, ten thousand counts per unit.
                unit.Store["PSS[01C]"] = "1.2345";
                // 0102 names group 01, step 02, expected under Axis1 KumiNo2 as 25, while the
                // untouched step 0101 stays 0.
                unit.Store["CMV[00A]0102"] = "0.0025";
                tool.Click("btnConnect_Click");

                Assert.Equal(1, tool.Run("tbl_CmdSeqRead", 0));

                tool["ParamFileName"] = strFile;
                Assert.Equal(0, tool.Call("iSaveParamFile"));
            }
            XElement root = XDocument.Load(strFile).Root;
            File.Delete(strFile);
            Assert.Equal("12345", root.Element("Axis7").Element("PresetVal").Value);
            Assert.Equal("25", root.Element("Axis1").Element("KumiNo2").Element("CompVal").Value);
            Assert.Equal("0", root.Element("Axis1").Element("KumiNo1").Element("CompVal").Value);
            Assert.Equal("49154", root.Element("Network").Element("Port").Value);
            Assert.Equal("1", root.Element("Other").Element("Region").Value);
            Assert.Equal("00:03:44:89:02:AE", root.Element("DeviceInformation").Element("MACaddress").Value);
        }

        [Fact]
        public void UnitWithRegionZeroIsRefused()
        {
            using (var unit = new Unit("00:03:44:89:02:AE"))
            using (var tool = new Tool())
            {
                unit.Start();
                // CTR is the unit value that the file saves as Other/Region, so 0 here makes the
                // read end with -21 instead of 1.
                unit.Store["CTR"] = "0";
                tool.Click("btnConnect_Click");

                Assert.Equal(-21, tool.Run("tbl_CmdSeqRead", 0));
                Assert.Contains("Regional settings are incorrect", tool.Log);
            }
        }
    }
}
