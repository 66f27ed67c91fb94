// Stand-in for the MG80 unit, the measuring controller that the tool talks to and that is not on
// this machine. A TCP server on 127.0.0.1, port 10023, that keeps one parameter store and answers
// the commands that Form1's MakeGetCmd* and MakeSetCmd* builders send, in the layout that the
// iCmdRead* parsers read: one command per read, no terminator either way.
//   query "XYZ?" / "XYZ[00A]?" / "CMV[00A]0101?"  -> the same text with "=" and the stored value
//   set   "XYZ=v" / "XYZ[00A]=v" / "CMV[00A]0101=v" -> stores v, answers "<command> OK"
//   "ADD=+[00A]-[01B]" is stored under its main axis and read back with "ADD[00A]?"
//   "SAV" answers "SAV OK"; anything else answers "<command> ER"
// Usage: mono MG80UnitStub.exe [MAC address, 00:03:44:89:02:AE by default]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace MG80UnitStub
{
    public class Unit : IDisposable
    {
        public const int Port = 10023;

        /// <summary>Parameter store: the command text before "?" or "=", and its value.</summary>
        public readonly Dictionary<string, string> Store = new Dictionary<string, string>();

        /// <summary>Where each exchange is printed (the console when run as a program).</summary>
        public TextWriter Trace = TextWriter.Null;

        private TcpListener listener;

        public Unit(string strMac)
        {
            Store["CFG[***]"] = "02,016";
            Store["CTR"] = "1";
            Store["MOD"] = "1";
            Store["MCM"] = "0";
            for (int i = 0; i < 16; i++)
            {
                string strAxis = "[0" + (i / 4) + (char)('A' + i % 4) + "]";
                Store["IPR" + strAxis] = "1";
                Store["OPR" + strAxis] = "+1";
                Store["OPD" + strAxis] = "0";
                Store["ADD" + strAxis] = "+" + strAxis;
                Store["PSS" + strAxis] = "0.0000";
                Store["MCV" + strAxis] = "0.0000";
                Store["DPT" + strAxis] = "0.0000";
                Store["CMM" + strAxis] = "0 0";
                Store["CMS" + strAxis] = "01";
                // group 01-16, step 01-16
                for (int j = 0; j < 256; j++)
                {
                    Store["CMV" + strAxis + (j / 16 + 1).ToString("D2") + (j % 16 + 1).ToString("D2")] = "0.0000";
                }
            }
            Store["HDR"] = "00";
            Store["SEP"] = "0";
            Store["NIP"] = "192.168.1.100";
            Store["NGW"] = "192.168.1.1";
            Store["NSM"] = "255.255.255.0";
            Store["NPC"] = "0";
            Store["NPN"] = "49154";
            Store["NDT"] = "0 10";
            Store["CRP"] = "1";
            Store["NMC"] = strMac;
        }

        public string Answer(string strCmd)
        {
            lock (Store)
            {
                if (strCmd == "SAV")
                {
                    return "SAV OK";
                }
                if (strCmd.EndsWith("?"))
                {
                    string strKey = strCmd.Substring(0, strCmd.Length - 1);
                    if (Store.ContainsKey(strKey))
                    {
                        return (strKey.StartsWith("ADD") ? "ADD" : strKey) + "=" + Store[strKey];
                    }
                }
                int iEq = strCmd.IndexOf('=');
                if (iEq > 0)
                {
                    string strKey = strCmd.Substring(0, iEq);
                    string strVal = strCmd.Substring(iEq + 1);
                    if (strKey == "ADD" && strVal.Length >= 6)
                    {
                        strKey += strVal.Substring(1, 5);
                    }
                    if (Store.ContainsKey(strKey))
                    {
                        Store[strKey] = strVal;
                        return strCmd + " OK";
                    }
                }
                return strCmd + " ER";
            }
        }

        public void Start()
        {
            listener = new TcpListener(IPAddress.Loopback, Port);
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        TcpClient client = listener.AcceptTcpClient();
                        new Thread(() => Serve(client)) { IsBackground = true }.Start();
                    }
                }
                catch (SocketException)
                {
                    // listener stopped
                }
            }) { IsBackground = true }.Start();
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                NetworkStream stm = client.GetStream();
                byte[] byBuf = new byte[256];
                int iLen;
                try
                {
                    while ((iLen = stm.Read(byBuf, 0, byBuf.Length)) > 0)
                    {
                        string strCmd = Encoding.ASCII.GetString(byBuf, 0, iLen);
                        string strRes = Answer(strCmd);
                        Trace.WriteLine(strCmd + " -> " + strRes);
                        byte[] byRes = Encoding.ASCII.GetBytes(strRes);
                        stm.Write(byRes, 0, byRes.Length);
                    }
                }
                catch (Exception)
                {
                    // connection closed by the program
                }
            }
        }

        public void Dispose()
        {
            listener.Stop();
        }

        public static void Main(string[] args)
        {
            Unit unit = new Unit(args.Length > 0 ? args[0] : "00:03:44:89:02:AE");
            unit.Trace = Console.Out;
            unit.Start();
            Console.WriteLine("MG80 unit stand-in on 127.0.0.1:" + Port + ", MAC " + unit.Store["NMC"]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
