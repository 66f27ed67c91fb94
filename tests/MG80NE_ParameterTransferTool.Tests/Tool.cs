using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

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
