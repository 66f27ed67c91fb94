/*
 * Tests the verify command table. A file written to a Unit server and then compared from a new
 * Form1 must pass. A unit that differs from the file in one axis value must fail with -101, and
 * the log message names the parameter and axis, then gives the unit's value scaled by ten
 * thousand, then the file's value.
 */
using System.IO;
using MG80UnitStub;
using Xunit;

namespace MG80ParameterTransferTool.Tests
{
    public class VerifyTests
    {
        const string Mac = "00:03:44:89:02:AE";

        [Fact]
        public void VerifyAfterWritePasses()
        {
            string strFile = Tool.MakeFile(Mac, root =>
            {
                root.Element("Axis2").Element("PresetVal").Value = "-54321";
                root.Element("Axis2").Element("RefPoint").Value = "100";
                root.Element("Axis9").Element("SubSign").Value = "+";
                root.Element("Axis9").Element("SubAxis").Value = "15";
                root.Element("Axis16").Element("KumiNo32").Element("CompVal").Value = "9999999";
                root.Element("Other").Element("Res").Value = "0";
            });
            using (var unit = new Unit(Mac))
            {
                unit.Start();
                // Write and verify use separate forms and connections, so the verify sees only
                // what the unit stored, not values kept in the writing form.
                using (var tool = new Tool())
                {
                    tool.Click("btnConnect_Click");
                    Assert.Equal(0, tool.Open(strFile));
                    Assert.Equal(1, tool.Run("tbl_CmdSeqWrite", 1));
                }
                using (var tool = new Tool())
                {
                    tool.Click("btnConnect_Click");
                    Assert.Equal(0, tool.Open(strFile));
                    Assert.Equal(1, tool.Run("tbl_CmdSeqVerify", 2));
                    Assert.DoesNotContain("Verify Error", tool.Log);
                }
                // The unit starts with CRP at 1, so finding 0 here shows that the file's Res of 0
                // reached the unit.
                Assert.Equal("0", unit.Store["CRP"]);
            }
            File.Delete(strFile);
        }

        [Theory]
        [InlineData("PSS[00B]", "0.0001", "Verify Error![PresetVal::Val::Axis=00B,1,0]")]
        [InlineData("MCV[00A]", "-0.5000", "Verify Error![MasterPresetVal::Val::Axis=00A,-5000,0]")]
        [InlineData("DPT[00A]", "0.0300", "Verify Error![RefPoint::Val::Axis=00A,300,0]")]
        [InlineData("CMV[00A]0102", "0.0025", "Verify Error![Comp::Val::Axis=00A,kumidan=0102,25,0]")]
        public void UnitThatDiffersInAnAxisValueFails(string strKey, string strUnitVal, string strError)
        {
            // The unedited file matches the unit as constructed, so the one store change below is
            // the only difference the verify can find.
            string strFile = Tool.MakeFile(Mac, root => { });
            using (var unit = new Unit(Mac))
            using (var tool = new Tool())
            {
                unit.Start();
                unit.Store[strKey] = strUnitVal;
                tool.Click("btnConnect_Click");
                Assert.Equal(0, tool.Open(strFile));

                Assert.Equal(-101, tool.Run("tbl_CmdSeqVerify", 2));
                // For example, PSS[00B] at 0.0001 is reported as 1 against the file's 0 for axis
                // 00B.
                Assert.Contains(strError, tool.Log);
            }
            File.Delete(strFile);
        }
    }
}
