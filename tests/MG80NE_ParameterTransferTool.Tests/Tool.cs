using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;

namespace MG80ParameterTransferTool.Tests
{
    /// <summary>
    /// Opens Form1 as the program does and reaches its private members by reflection.
    /// </summary>
    sealed class Tool : IDisposable
    {
        const BindingFlags Flags = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

        public readonly Form1 Form = new Form1();

        public Tool()
        {
            Form.Show();
        }

        public object this[string strName]
        {
            get { return typeof(Form1).GetField(strName, Flags).GetValue(Form); }
            set { typeof(Form1).GetField(strName, Flags).SetValue(Form, value); }
        }

        public object Call(string strName, params object[] args)
        {
            return typeof(Form1).GetMethod(strName, Flags).Invoke(Form, args);
        }

        public void Click(string strHandler)
        {
            Call(strHandler, null, EventArgs.Empty);
        }

        /// <summary>
        /// Runs a command table on the background worker's own loop, set up as the Read, Write
        /// and Verify buttons set it up, and returns the sequence result.
        /// </summary>
        public int Run(string strTable, int iKind)
        {
            object seq = this["g_stCmdControl"];
            Action<string, object> set = (n, v) => seq.GetType().GetField(n).SetValue(seq, v);
            this["form2Instance"] = new Form2();
            set("iCmdSeqStep", 0);
            set("iCmdSeqStepMax", ((int[,])this[strTable]).GetLength(0));
            set("iCmdSeqKind", iKind);
            set("iCmdSeqResult", 1);
            set("bWaitFlg", true);
            set("bMasterChgFlg", false);
            Call("backgroundWorker1_DoWork", null, new DoWorkEventArgs(100));
            ((Form)this["form2Instance"]).Close();
            return (int)seq.GetType().GetField("iCmdSeqResult").GetValue(seq);
        }

        /// <summary>
        /// Loads and checks a parameter file as the Write and Verify buttons do; 0 when accepted.
        /// </summary>
        public int Open(string strFile)
        {
            this["ParamFileName"] = strFile;
            Call("vSetDefaultWorks");
            int iRtn = (int)Call("iReadParamFile");
            return iRtn != 0 ? iRtn : (int)Call("iChkParamFile");
        }

        /// <summary>
        /// A parameter file of the program's defaults, saved by iSaveParamFile, that the unit
        /// stand-in as it starts matches; edit changes it before it is saved again.
        /// </summary>
        public static string MakeFile(string strMac, Action<XElement> edit)
        {
            string strFile = System.IO.Path.GetTempFileName();
            using (var tool = new Tool())
            {
                tool["ParamFileName"] = strFile;
                tool.Call("iSaveParamFile");
            }
            XDocument doc = XDocument.Load(strFile);
            doc.Root.Element("Other").Element("Region").Value = "1";
            doc.Root.Element("Other").Element("DataType").Value = "1";
            doc.Root.Element("DeviceInformation").Element("MACaddress").Value = strMac;
            foreach (XElement comp in doc.Root.Descendants("CompVal"))
            {
                comp.Value = "0";
            }
            edit(doc.Root);
            doc.Save(strFile);
            return strFile;
        }

        public string Log
        {
            get { return string.Join("", ((ListBox)this["lstLog"]).Items.Cast<object>()); }
        }

        public void Dispose()
        {
            Form.Close();
            // Under the test host the log file lies beside the host's executable.
            System.IO.File.Delete((string)this["LogFileName"]);
        }
    }
}
