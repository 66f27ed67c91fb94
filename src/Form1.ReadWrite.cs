/*
 * Talks to a device over a stream connection using short ASCII commands. The MakeGetCmd and
 * MakeSetCmd helpers write a command into a caller's byte buffer and return its length.
 * iSubSendRecvCmd sends that many bytes, reads one reply into the shared byRecvData and classifies
 * it. Each iCmdRead handler clears the shared bySendData, builds a query and runs the exchange;
 * only on an OK result does it cut fields from byRecvData at fixed offsets, check them and store
 * them in the g_stParam structures. Each iCmdWrite handler sends values taken from the g_stWorks
 * structures. Because the send and receive buffers are shared, only one exchange may run at a
 * time.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Globalization;

namespace MG80ParameterTransferTool
{
public partial class Form1 : Form
    {
        //--[MG80NE_ParameterTransferTool]－[NPN：ポート番号]－[Get]－[NPN?]－[CR]
        private int MakeGetCmdNPN(ref byte[] byOutBuf)
        {
            // The query is the four ASCII bytes "NPN?", with no terminator added here, so the
            // method returns 4.
            byte[] byCmdSend = System.Text.Encoding.ASCII.GetBytes("NPN?");

            // The command always starts at index 0 of the caller's buffer. Array.Copy throws if
            // that buffer is shorter than the command.
            Array.Copy(byCmdSend, 0, byOutBuf, 0, byCmdSend.Length);

            // The return value tells iSubSendRecvCmd how many leading bytes to write, so anything
            // after them in the buffer is never sent.
            return byCmdSend.Length;
        }

        //--[MG80NE_ParameterTransferTool]－[NDT：回信間隔]－[Set]－[NDT=][ウェイト時間]－[CR]
        //--#ウェイト時間が0-の場合：絶対値で送信
        private int MakeSetCmdNDT(int a_iSendMode, int a_iWaitTime, ref byte[] byOutBuf)
        {
            // iSendLen is both the running write position in byOutBuf and the length finally
            // returned.
            int iSendLen;
            // The prefix carries the mode digit and a space, and the wait digits follow, so mode 1
            // with a wait of 120 gives "NDT=1 120".
            byte[] byCmdSend = System.Text.Encoding.ASCII.GetBytes("NDT=" + a_iSendMode.ToString() + " ");

            // The prefix goes to the start of the buffer, and the wait digits are appended after
            // it at offset iSendLen.
            Array.Copy(byCmdSend, 0, byOutBuf, 0, byCmdSend.Length);
            // With mode 1 the prefix "NDT=1 " is 6 bytes, so the wait digits start at index 6.
            iSendLen = byCmdSend.Length;

            // A negative wait is sent as its magnitude, so -250 and 250 both produce the digits
            // "250". A zero wait produces the single digit "0".
            int tmpVal = (0 > a_iWaitTime) ? a_iWaitTime * -1 : a_iWaitTime;
            string strTmpVal = tmpVal.ToString();
            byte[] byCmdData = System.Text.Encoding.ASCII.GetBytes(strTmpVal);
            // The digits follow the prefix directly, with no padding or fixed width, so the
            // command length varies with the number of digits.
            Array.Copy(byCmdData, 0, byOutBuf, iSendLen, byCmdData.Length);
            iSendLen += byCmdData.Length;

            // For mode 1 and wait 120 this returns 6 + 3 = 9, the length of "NDT=1 120".
            return iSendLen;
        }

        //--[MG80NE_ParameterTransferTool]－[NDT：回信間隔]－[Get]－[NDT?]－[CR]
        private int MakeGetCmdNDT(ref byte[] byOutBuf)
        {
            byte[] byCmdSend = System.Text.Encoding.ASCII.GetBytes("NDT?");

            Array.Copy(byCmdSend, 0, byOutBuf, 0, byCmdSend.Length);

            return byCmdSend.Length;
        }

        //--[MG80NE_ParameterTransferTool]－[CRP：回信モード]－[Set]－[CRP=][#]－[CR]
        private int MakeSetCmdCRP(int a_iRes, ref byte[] byOutBuf)
        {
            // The template "CRP=0" is 5 bytes, and its last byte, at index 4, is the digit slot
            // that gets overwritten next.
            byte[] byCmdSend = System.Text.Encoding.ASCII.GetBytes("CRP=0");
            // Adding 48, the ASCII code of '0', turns a value from 0 to 9 into its digit
            // character. For example, 1 gives '1' and the command "CRP=1". Values outside 0 to 9
            // give a non-digit byte.
            byCmdSend[4] = (byte)(a_iRes + 48);

            Array.Copy(byCmdSend, 0, byOutBuf, 0, byCmdSend.Length);

            // The length is always 5, whatever a_iRes was.
            return byCmdSend.Length;
        }

        //--[MG80NE_ParameterTransferTool]－[CRP：回信モード]－[Get]－[CRP?]－[CR]
        private int MakeGetCmdCRP(ref byte[] byOutBuf)
        {
            // Same pattern as the other fixed queries: four ASCII bytes copied to the start of the
            // buffer, with 4 returned.
            byte[] byCmdSend = System.Text.Encoding.ASCII.GetBytes("CRP?");

            Array.Copy(byCmdSend, 0, byOutBuf, 0, byCmdSend.Length);

            return byCmdSend.Length;
        }

        //--[MG80NE_ParameterTransferTool]－[NMC：MACアドレス]－[Get]－[NMC?]－[CR]
        private int MakeGetCmdNMC(ref byte[] byOutBuf)
        {
            // Fixed four-byte query; the reply is read later by iCmdReadNMC starting at offset 4.
            byte[] byCmdSend = System.Text.Encoding.ASCII.GetBytes("NMC?");

            Array.Copy(byCmdSend, 0, byOutBuf, 0, byCmdSend.Length);

            return byCmdSend.Length;
        }

        //--[MG80NE_ParameterTransferTool]－[save]－[Set]－[SAV]－[CR]
        private int MakeSetCmdSAV(ref byte[] byOutBuf)
        {
            // The save command is three bytes with no argument, so the method returns 3.
            byte[] byCmdSend = System.Text.Encoding.ASCII.GetBytes("SAV");

            Array.Copy(byCmdSend, 0, byOutBuf, 0, byCmdSend.Length);

            return byCmdSend.Length;
        }

        //----コマンド送受信処理
        private int iSubSendRecvCmd(byte[] bySendBuf, int iSendLen)
        {
            // The result is one of the DEF_E_ID codes. Each path below assigns it exactly once.
            int iRes = 0;

            try
            {
                // Only the first iSendLen bytes go out; the rest of the buffer, cleared by the
                // caller, is ignored.
                objStm.Write(bySendBuf, 0, iSendLen);
                // The log line decodes the whole send array, not just iSendLen bytes, so it may
                // carry the cleared trailing bytes as NUL characters. ReportProgress with -1
                // passes the text to the worker's progress handler.
                backgroundWorker1.ReportProgress(-1, "[Send]" + Encoding.GetEncoding("SHIFT-JIS").GetString(bySendBuf) + "\r\n");
                // The one-second receive timeout is set before every read. If no reply arrives in
                // time, the read throws and the catch below turns that into DEF_E_ID_IRREG.
                objSck.ReceiveTimeout = 1000;
                // Clearing first matters because the parsers read fixed offsets: bytes left over
                // from a longer earlier reply would otherwise look like fields of this one.
                Array.Clear(byRecvData, 0, byRecvData.Length);
                // A single Read is done, so the reply is whatever arrived in that call, up to the
                // buffer length. Nothing here loops to gather more.
                int iLength = objStm.Read(byRecvData, 0, byRecvData.Length);
                // A reply shorter than 5 bytes is treated as a length error and is not logged. For
                // example, a 4-byte reply gives DEF_E_ID_RESLENERR.
                if (5 <= iLength)
                {
                    // The whole receive buffer is decoded, not just iLength bytes, so the string
                    // carries trailing NUL characters.
                    string strRecvCmd = Encoding.GetEncoding("SHIFT-JIS").GetString(byRecvData);
                    // The reply is an error if the text "ER" appears anywhere in it, not only at
                    // the start. Otherwise it counts as OK.
                    if (0 <= strRecvCmd.IndexOf("ER"))
                    {
                        iRes = DEF_E_ID_RESERR;
                    }
                    else
                    {
                        iRes = DEF_E_ID_OK;
                    }
                    // Both error and OK replies are logged, but only after the result has been
                    // decided.
                    backgroundWorker1.ReportProgress(-1, "[Recv]" + strRecvCmd + "\r\n");
                }
                else
                {
                    iRes = DEF_E_ID_RESLENERR;
                }
            }
            catch
            {
                // Any exception from the write, the timed-out read or the decoding ends up as
                // DEF_E_ID_IRREG. The exception itself is dropped.
                iRes = DEF_E_ID_IRREG;
            }

            // Callers test this against DEF_E_ID_OK before touching byRecvData.
            return iRes;
        }

        /// <summary>
        /// Reads the unit count and total axis count from the configuration reply into g_iUnitNum
        /// and g_iAxisNum. Both are left unchanged unless the exchange returns OK.
        /// </summary>
        private int iCmdReadCFG(string strInpBuf, ref string OutBuf)
        {
            int iRes = 0;
            int iSendLen;
            byte[] byAxis = new byte[32];

            //--送信パケットの編集処理
            Array.Clear(bySendData, 0, bySendData.Length);
                // MakeGetCmdCFG writes the query into the shared send buffer and returns its
                // length for the exchange.
                iSendLen = MakeGetCmdCFG(ref bySendData);
                //--送受信処理
                iRes = iSubSendRecvCmd(bySendData, iSendLen);
                // Parsing happens only on an OK result, so an error or timeout leaves the previous
                // counts in place.
                if (DEF_E_ID_OK == iRes)
                {
                    Array.Clear(byAxis, 0, byAxis.Length);
                    // Copying 32 bytes from offset 9 requires byRecvData to hold at least 41
                    // bytes; Array.Copy throws otherwise.
                    Array.Copy(byRecvData, 9, byAxis, 0, byAxis.Length);
                    // Only 7 characters are used. Characters 0–1 are the unit field, character 2
                    // is skipped as a separator, and characters 3–5 are the axis field.
                    string strAxis = Encoding.GetEncoding("SHIFT-JIS").GetString(byAxis, 0, 7);
                    // For example, if the decoded text were "02,008x", strUnit would be "02" and
                    // strAllAxis "008", giving g_iUnitNum 2 and g_iAxisNum 8.
                    string strUnit = strAxis.Substring(0, 2);
                    string strAllAxis = strAxis.Substring(3, 3);
                
//--測定器設定番号-ユニット数/総軸。
                g_iUnitNum = int.Parse(strUnit);

                // int.Parse throws on a non-numeric field, and nothing in this method catches it.
                // A unit count may already have been stored by then.
                g_iAxisNum = int.Parse (strAllAxis);
                }
            return iRes;
        }

        /// <summary>
        /// Reads the region digit from offset 4 of the reply into g_stParamRegionalsetting.Region.
        /// </summary>
        private int iCmdReadCTR(string strInpBuf, ref string OutBuf)
        {
            int iRes = 0;
            int iSendLen;
            byte[] byBuf = new byte[32];

            //--送信パケットの編集処理
            Array.Clear(bySendData, 0, bySendData.Length);
            iSendLen = MakeGetCmdCTR(ref bySendData);
            //--送受信処理
            iRes = iSubSendRecvCmd(bySendData, iSendLen);
            if (DEF_E_ID_OK == iRes)
            {
                Array.Clear(byBuf, 0, byBuf.Length);
                Array.Copy(byRecvData, 4, byBuf, 0, byBuf.Length);
                // Only the single character at offset 4 is checked; anything after it is ignored.
                string strData = Encoding.GetEncoding("SHIFT-JIS").GetString(byBuf, 0, 1);
                // Only the digits 0 to 3 are accepted, and they are stored as text. Any other
                // character leaves Region unchanged and returns DEF_E_ID_PARAMERR.
                if (strData == "0" ||
                    strData == "1" ||
                    strData == "2" ||
                    strData == "3")
                {
                    g_stParamRegionalsetting.Region = strData;
                }
                else
                {
                    iRes = DEF_E_ID_PARAMERR;
                }
            }
            return iRes;
        }

        /// <summary>
        /// Stores the text after the 4-character reply prefix as the operation mode, without any
        /// range check.
        /// </summary>
        private int iCmdReadMOD(string strInpBuf, ref string OutBuf)
        {
            int iRes = 0;
            int iSendLen;
            byte[] byBuf = new byte[32];

            //--送信パケットの編集処理
            Array.Clear(bySendData, 0, bySendData.Length);
            iSendLen = MakeGetCmdMOD(ref bySendData);
            //--送受信処理
            iRes = iSubSendRecvCmd(bySendData, iSendLen);
            if (DEF_E_ID_OK == iRes)
            {
                Array.Clear(byBuf, 0, byBuf.Length);
                Array.Copy(byRecvData, 4, byBuf, 0, byBuf.Length);
                // All 32 copied bytes are decoded, so any bytes the device sent after the value
                // are kept.
                string strData = Encoding.GetEncoding("SHIFT-JIS").GetString(byBuf);
                // TrimEnd removes only the trailing NULs left by clearing the buffers. Any other
                // trailing characters stay in the stored mode text.
                strData = strData.TrimEnd('\0');
                g_stParamOperationMode.MODE = strData;
            }
            return iRes;
        }

        /// <summary>
        /// Reads one axis's input resolution code, a single character at reply offset 9, into
        /// g_stParamInpuresol.
        /// </summary>
        private int iCmdReadIPR(string strInpBuf, ref string OutBuf)
        {
            int iRes = 0;
            int iSendLen;
            byte[] byBuf = new byte[32];

            //--送信パケットの編集処理
            Array.Clear(bySendData, 0, bySendData.Length);
            // The axis index comes from the command sequence state, so the caller must set it
            // before this runs; it indexes the parameter array directly.
            int iAxisIdx = g_stCmdControl.iCmdSeqVal1;
            iSendLen = MakeGetCmdIPR(iAxisIdx, ref bySendData);
            //--送受信処理
            iRes = iSubSendRecvCmd(bySendData, iSendLen);
            if (DEF_E_ID_OK == iRes)
            {
                Array.Clear(byBuf, 0, byBuf.Length);
                // Only one byte is copied, so the code must be a single character. For example,
                // "3" parses to 3.
                Array.Copy(byRecvData, 9, byBuf, 0, 1);
                string strResol = Encoding.GetEncoding("SHIFT-JIS").GetString(byBuf, 0, 1);
                // int.Parse throws on a non-digit character, and this method does not catch it.
                int iRes1 = int.Parse(strResol);
                // Codes from eResol_0_1 to eResol10_0 inclusive are accepted, and the original
                // one-character text is stored.
                if ((eResol_0_1 <= iRes1) && (eResol10_0 >= iRes1))
                {
                    g_stParamInpuresol[iAxisIdx].strResol = strResol;
                }
                else
                {
                    iRes = DEF_E_ID_PARAMERR;
                }
            }
            return iRes;
        }

        /// <summary>
        /// Reads an axis's output polarity, a sign at reply offset 9, and its resolution, starting
        /// at offset 10. The two checks are independent, so one field can be stored while the other
        /// is rejected.
        /// </summary>
        private int iCmdReadOPR(string strInpBuf, ref string OutBuf)
        {
            int iRes = 0;
            int iSendLen;
            byte[] byBuf = new byte[32];

            //--送信パケットの編集処理
            Array.Clear(bySendData, 0, bySendData.Length);
            int iAxisIdx = g_stCmdControl.iCmdSeqVal1;
            iSendLen = MakeGetCmdOPR(iAxisIdx, ref bySendData);
            //--送受信処理
            iRes = iSubSendRecvCmd(bySendData, iSendLen);
            if (DEF_E_ID_OK == iRes)
            {
                Array.Clear(byBuf, 0, byBuf.Length);
                Array.Copy(byRecvData, 9, byBuf, 0, byBuf.Length);
                // The polarity is the single character at offset 9; only "+" and "-" are valid.
                string strPolar = Encoding.GetEncoding("SHIFT-JIS").GetString(byBuf, 0, 1);
                Array.Clear(byBuf, 0, byBuf.Length);
                Array.Copy(byRecvData, 10, byBuf, 0, byBuf.Length);
                // The resolution text runs from offset 10 to the end of the 32-byte copy, so it
                // can be more than one digit.
                string strResol = Encoding.GetEncoding("SHIFT-JIS").GetString(byBuf);

                if (("+" == strPolar) || ("-" == strPolar))
                {
                    g_stParamOutresol[iAxisIdx].strPOL = strPolar;
                }
                else
                {
                    // The error is recorded, but parsing continues, so a valid resolution is still
                    // stored after a bad sign.
                    iRes = DEF_E_ID_PARAMERR;
                }

                // int.Parse throws on non-numeric text here, and nothing in this method catches
                // it.
                int iRes1 = int.Parse(strResol);
                if ((eResol_0_1 <= iRes1) && (eResol10_0 >= iRes1))
                {
                    // The parsed number is stored, not the raw text, so any leading zeros are
                    // dropped; for example, "03" is stored as "3".
                    g_stParamOutresol[iAxisIdx].strResol = iRes1.ToString();
                }
                else
                {
                    iRes = DEF_E_ID_PARAMERR;
                }
            }
            return iRes;
        }

        /// <summary>
        /// Reads an axis's output data selection, a single digit at reply offset 9, into
        /// g_stParamOutDat.
        /// </summary>
        private int iCmdReadOPD(string strInpBuf, ref string OutBuf)
        {
            int iRes = 0;
            int iSendLen;
            byte[] byBuf = new byte[32];

            //--送信パケットの編集処理
            Array.Clear(bySendData, 0, bySendData.Length);
            int iAxisIdx = g_stCmdControl.iCmdSeqVal1;
            iSendLen = MakeGetCmdOPD(iAxisIdx, ref bySendData);
            //--送受信処理
            iRes = iSubSendRecvCmd(bySendData, iSendLen);
            if (DEF_E_ID_OK == iRes)
            {
                Array.Clear(byBuf, 0, byBuf.Length);
                Array.Copy(byRecvData, 9, byBuf, 0, byBuf.Length);
                string strOutDat = Encoding.GetEncoding("SHIFT-JIS").GetString(byBuf, 0, 1);
                // A single character parses to 0–9 or makes int.Parse throw, so the check below
                // limits the value to 0–4.
                int iTmpDat = int.Parse(strOutDat);
                // For example, "4" is stored, while "5" returns DEF_E_ID_PARAMERR and leaves the
                // stored value unchanged.
                if (5 > iTmpDat)
                {
                    g_stParamOutDat[iAxisIdx].strOutDat = strOutDat;
                }
                else
                {
                    iRes = DEF_E_ID_PARAMERR;
                }
            }
            return iRes;
        }

        /// <summary>
        /// Reads an axis's addition setting: a main sign at offset 4, a sub sign at offset 10, and
        /// a three-character sub-axis label at offset 12. Each sign must be "+" or "-" to be
        /// stored.
        /// </summary>
        private int iCmdReadADD(string strInpBuf, ref string OutBuf)
        {
            int iRes = 0;
            int iSendLen;
            byte[] byBuf = new byte[32];

            //--送信パケットの編集処理
            Array.Clear(bySendData, 0, bySendData.Length);
            int iAxisIdx = g_stCmdControl.iCmdSeqVal1;
            iSendLen = MakeGetCmdADD(iAxisIdx, ref bySendData);
            //--送受信処理
            iRes = iSubSendRecvCmd(bySendData, iSendLen);
            if (DEF_E_ID_OK == iRes)
            {
                Array.Clear(byBuf, 0, byBuf.Length);
                Array.Copy(byRecvData, 4, byBuf, 0, byBuf.Length);
                // The main sign is the first character after the 4-character reply prefix.
                string strMainSign = Encoding.GetEncoding("SHIFT-JIS").GetString(byBuf, 0, 1);
                if (("+" == strMainSign) || ("-" == strMainSign))
                {
                    // The main axis code at offset 6 is not read; the stored main axis is always
                    // the axis index itself.
                    // Index 16 or more is rejected before the array is written; both sign errors
                    // return at once without going on to the sub-axis fields.
                    if (DEF_AXIS_MAX > iAxisIdx)
                    {
                        g_stParamAxisAdd[iAxisIdx].strMainSign = strMainSign;

                        g_stParamAxisAdd[iAxisIdx].strMainAxis = iAxisIdx.ToString();
                    }
                    else
                    {
                        // Returning here skips the sub-axis fields, so they keep whatever values
                        // they had before.
                        return DEF_E_ID_PARAMERR;
                    }
                }
                else
                {
                    return DEF_E_ID_PARAMERR;
                }

                Array.Clear(byBuf, 0, byBuf.Length);
                // Only the one sign byte is copied, so the check below sees just that character.
                Array.Copy(byRecvData, 10, byBuf, 0, 1);
                string strSubSign = Encoding.GetEncoding("SHIFT-JIS").GetString(byBuf, 0, 1);
                if (("+" == strSubSign) || ("-" == strSubSign))
                {
                    Array.Clear(byBuf, 0, byBuf.Length);
                    Array.Copy(byRecvData, 12, byBuf, 0, byBuf.Length);
                    // The three-character code is matched exactly against strAxisLabelAscii, and
                    // its position in that array becomes the stored sub-axis number.
                    string strCD2 = Encoding.GetEncoding("SHIFT-JIS").GetString(byBuf, 0, 3);
                    // AXIS_NO_NON marks "not found", so an unknown label is rejected by the check that
                    // limits the index.
                    int iTmpVal = AXIS_NO_NON;
                    // The first matching entry wins, so if a label appeared twice, the lower index
                    // would be used.
                    for (int i = 0; i < strAxisLabelAscii.Length; ++i)
                    {
                        if (strCD2 == strAxisLabelAscii[i])
                        {
                            iTmpVal = i;
                            break;
                        }
                    }
                    if (DEF_AXIS_MAX > iTmpVal)
                    {
                        g_stParamAxisAdd[iAxisIdx].strSubSign = strSubSign;

                        // The sub axis is stored as its index in the label table, written as
                        // decimal text.
                        g_stParamAxisAdd[iAxisIdx].strSubAxis = iTmpVal.ToString();
                    }
                    else
                    {
                        return DEF_E_ID_PARAMERR;
                    }
                }
                else
                {
                    // A sub sign other than "+" or "-" means there is no sub axis. The fields are
                    // reset to a space and "0", which iCmdWriteADD treats as no sub axis when it
                    // sends the setting back.
                    g_stParamAxisAdd[iAxisIdx].strSubSign = " ";
                    g_stParamAxisAdd[iAxisIdx].strSubAxis = "0";
                }
            }
            return iRes;
        }

        /// <summary>
        /// Reads an axis's preset value as a decimal number from reply offset 9 and stores it as a
        /// fixed-point integer scaled by 10000.
        /// </summary>
        private int iCmdReadPSS(string strInpBuf, ref string OutBuf)
        {
            int iRes = 0;
            int iSendLen;
            byte[] byBuf = new byte[32];

            //--送信パケットの編集処理
            Array.Clear(bySendData, 0, bySendData.Length);
            int iAxisIdx = g_stCmdControl.iCmdSeqVal1;
            iSendLen = MakeGetCmdPSS(iAxisIdx, ref bySendData);
            //--送受信処理
            iRes = iSubSendRecvCmd(bySendData, iSendLen);
            if (DEF_E_ID_OK == iRes)
            {
                Array.Clear(byBuf, 0, byBuf.Length);
                Array.Copy(byRecvData, 9, byBuf, 0, byBuf.Length);
                // All 32 bytes from offset 9 are decoded. The number is parsed from that text
                // using NumberStyles.Any and the ci culture.
                string strPreset = Encoding.GetEncoding("SHIFT-JIS").GetString(byBuf);
                double dbPreset = 0.0;
                // TryParse does not throw; a failed parse only sets DEF_E_ID_PARAMERR and leaves
                // the stored preset unchanged.
                bool isSucc = double.TryParse(strPreset, NumberStyles.Any, ci, out dbPreset);
                if (isSucc)
                {
                    // Scaling by 10000 keeps four decimal places. For example, "12.3456" becomes
                    // 123456. Math.Round rounds any extra digits, so "1.23456" gives 12345.6,
                    // which becomes 12346.
                    g_stParamPreset[iAxisIdx].PresetVal = (long)Math.Round(dbPreset * 10000.0);
                }
                else
                {
                    iRes = DEF_E_ID_PARAMERR;
                }
            }
            return iRes;
        }

        /// <summary>
        /// Reads the master alignment flag, a single character at offset 4 that must be 0 or 1,
        /// into g_stParamMasterAlignment.
        /// </summary>
        private int iCmdReadMCM(string strInpBuf, ref string OutBuf)
        {
            int iRes = 0;
            int iSendLen;
            byte[] byBuf = new byte[32];

            //--送信パケットの編集処理
            Array.Clear(bySendData, 0, bySendData.Length);
            iSendLen = MakeGetCmdMCM(ref bySendData);
            //--送受信処理
            iRes = iSubSendRecvCmd(bySendData, iSendLen);
            if (DEF_E_ID_OK == iRes)
            {
                Array.Clear(byBuf, 0, byBuf.Length);
                Array.Copy(byRecvData, 4, byBuf, 0, byBuf.Length);
                string strMaster = Encoding.GetEncoding("SHIFT-JIS").GetString(byBuf, 0, 1);
                // int.Parse throws on a non-digit, and this method does not catch it. A digit from
                // 2 to 9 gives DEF_E_ID_PARAMERR.
                int iRes1 = int.Parse(strMaster);
                if ((0 <= iRes1) && (1 >= iRes1))
                {
                    g_stParamMasterAlignment.Master = strMaster;
                }
                else
                {
                    iRes = DEF_E_ID_PARAMERR;
                }
            }
            return iRes;
        }

        /// <summary>
        /// Reads an axis's second preset value from offset 9 in the same way as iCmdReadPSS, scaled
        /// by 10000, for example "0.5" to 5000.
        /// </summary>
        private int iCmdReadMCV(string strInpBuf, ref string OutBuf)
        {
            int iRes = 0;
            int iSendLen;
            byte[] byBuf = new byte[32];

            //--送信パケットの編集処理
            Array.Clear(bySendData, 0, bySendData.Length);
            int iAxisIdx = g_stCmdControl.iCmdSeqVal1;
            iSendLen = MakeGetCmdMCV(iAxisIdx, ref bySendData);
            //--送受信処理
            iRes = iSubSendRecvCmd(bySendData, iSendLen);
            if (DEF_E_ID_OK == iRes)
            {
                Array.Clear(byBuf, 0, byBuf.Length);
                Array.Copy(byRecvData, 9, byBuf, 0, byBuf.Length);
                string strMPreset = Encoding.GetEncoding("SHIFT-JIS").GetString(byBuf);
                double dbMPreset = 0.0;
                bool isSucc = double.TryParse(strMPreset, NumberStyles.Any, ci, out dbMPreset);
                if (isSucc)
                {
                    // The value is rounded to the nearest whole count after scaling, so only four
                    // decimal places survive.
                    g_stParamMPreset[iAxisIdx].MPresetVal = (long)Math.Round(dbMPreset * 10000.0);
                }
                else
                {
                    iRes = DEF_E_ID_PARAMERR;
                }
            }
            return iRes;
        }

        /// <summary>
        /// Reads an axis's reference point from offset 9 as a decimal number and stores it scaled
        /// by 10000.
        /// </summary>
        private int iCmdReadDPT(string strInpBuf, ref string OutBuf)
        {
            int iRes = 0;
            int iSendLen;
            byte[] byBuf = new byte[32];

            //--送信パケットの編集処理
            Array.Clear(bySendData, 0, bySendData.Length);
            int iAxisIdx = g_stCmdControl.iCmdSeqVal1;
            iSendLen = MakeGetCmdDPT(iAxisIdx, ref bySendData);
            //--送受信処理
            iRes = iSubSendRecvCmd(bySendData, iSendLen);
            if (DEF_E_ID_OK == iRes)
            {
                Array.Clear(byBuf, 0, byBuf.Length);
                Array.Copy(byRecvData, 9, byBuf, 0, byBuf.Length);
                string strBasePoint = Encoding.GetEncoding("SHIFT-JIS").GetString(byBuf);
                double dbBasePoint = 0.0;
                bool isSucc = double.TryParse(strBasePoint, NumberStyles.Any, ci, out dbBasePoint);
                if (isSucc)
                {
                    // For example, "-2.5" is stored as -25000. An unparsable reply leaves the
                    // stored value unchanged and returns DEF_E_ID_PARAMERR.
                    g_stParamRefPoint[iAxisIdx].RefPointVal = (long)Math.Round(dbBasePoint * 10000.0);
                }
                else
                {
                    iRes = DEF_E_ID_PARAMERR;
                }
            }
            return iRes;
        }

        /// <summary>
        /// Reads an axis's compensation mode: a step digit at offset 9 and a target digit at offset
        /// 11. Both values are stored together, and only if both pass their range checks.
        /// </summary>
        private int iCmdReadCMM(string strInpBuf, ref string OutBuf)
        {
            int iRes = 0;
            int iSendLen;
            byte[] byBuf = new byte[32];

            //--送信パケットの編集処理
            Array.Clear(bySendData, 0, bySendData.Length);
            int iAxisIdx = g_stCmdControl.iCmdSeqVal1;
            iSendLen = MakeGetCmdCMM(iAxisIdx, ref bySendData);
            //--送受信処理
            iRes = iSubSendRecvCmd(bySendData, iSendLen);
            if (DEF_E_ID_OK == iRes)
            {
                Array.Clear(byBuf, 0, byBuf.Length);
                Array.Copy(byRecvData, 9, byBuf, 0, byBuf.Length);
                string strDan = Encoding.GetEncoding("SHIFT-JIS").GetString(byBuf, 0, 1);
                // The step value is a single character, so only the digits 0–9 can reach the range
                // check. int.Parse throws on anything else.
                int iRes1 = int.Parse(strDan);
                if ((eCOMP_Dan2 <= iRes1) && (eCOMP_Dan16 >= iRes1))
                {
                    Array.Clear(byBuf, 0, byBuf.Length);
                    Array.Copy(byRecvData, 11, byBuf, 0, byBuf.Length);
                    string strTarget = Encoding.GetEncoding("SHIFT-JIS").GetString(byBuf, 0, 1);
                    // The same rule applies to the target digit at offset 11. A bad target also
                    // discards an otherwise valid step value.
                    iRes1 = int.Parse(strTarget);
                    if ((eCOMP_SEL_REAL <= iRes1) && (eCOMP_SEL_P_P >= iRes1))
                    {
                        // iCmdReadCMV later parses strDan to build its query, so CMM must have
                        // succeeded for an axis before CMV runs for it.
                        g_stParamCompMde[iAxisIdx].strDan = strDan;
                        g_stParamCompMde[iAxisIdx].strTarget = strTarget;
                    }
                    else
                    {
                        iRes = DEF_E_ID_PARAMERR;
                    }
                }
                else
                {
                    iRes = DEF_E_ID_PARAMERR;
                }
            }
            return iRes;
        }

        /// <summary>
        /// Reads an axis's compensation count, a two-character number at offset 9, into
        /// g_stParamCompMde.
        /// </summary>
        private int iCmdReadCMS(string strInpBuf, ref string OutBuf)
        {
            int iRes = 0;
            int iSendLen;
            byte[] byBuf = new byte[32];

            //--送信パケットの編集処理
            Array.Clear(bySendData, 0, bySendData.Length);
            int iAxisIdx = g_stCmdControl.iCmdSeqVal1;
            iSendLen = MakeGetCmdCMS(iAxisIdx, ref bySendData);
            //--送受信処理
            iRes = iSubSendRecvCmd(bySendData, iSendLen);
            if (DEF_E_ID_OK == iRes)
            {
                Array.Clear(byBuf, 0, byBuf.Length);
                Array.Copy(byRecvData, 9, byBuf, 0, byBuf.Length);
                // Exactly two characters are taken. A value such as "08" parses to 8.
                string strKumi = Encoding.GetEncoding("SHIFT-JIS").GetString(byBuf, 0, 2);
                int iRes1 = int.Parse(strKumi);
                if ((eCOMP_Kumi1 <= iRes1) && (eCOMP_Kumi16 >= iRes1))
                {
                        // The two-character text is stored as received, so a leading zero is kept,
                        // as in "08".
                        g_stParamCompMde[iAxisIdx].strKumi = strKumi;
                }
                else
                {
                    iRes = DEF_E_ID_PARAMERR;
                }
            }
            return iRes;
        }

        /// <summary>
        /// Reads one compensation value for the axis in iCmdSeqVal1 and the entry in iCmdSeqVal2.
        /// The value is stored in g_ParamCompVal, scaled by 10000.
        /// </summary>
        private int iCmdReadCMV(string strInpBuf, ref string OutBuf)
        {
            int iRes = 0;
            int iSendLen;
            byte[] byBuf = new byte[32];

            //--送信パケットの編集処理
            Array.Clear(bySendData, 0, bySendData.Length);
            int iAxisIdx = g_stCmdControl.iCmdSeqVal1;
            int iKumiIdx = g_stCmdControl.iCmdSeqVal2;
            // The step count comes from a previous CMM read for this axis. int.Parse throws if it
            // is null or non-numeric.
            int iDan = int.Parse(g_stParamCompMde[iAxisIdx].strDan);
            iSendLen = MakeGetCmdCMV(iAxisIdx, iDan, iKumiIdx, ref bySendData);
            //--送受信処理
            iRes = iSubSendRecvCmd(bySendData, iSendLen);
            if (DEF_E_ID_OK == iRes)
            {
                Array.Clear(byBuf, 0, byBuf.Length);
                // This reply is decoded from offset 0, unlike the other readers, because the value
                // position is counted from the start of the reply.
                Array.Copy(byRecvData, 0, byBuf, 0, byBuf.Length);
                string strCMVRes = Encoding.GetEncoding("SHIFT-JIS").GetString(byBuf);
                strCMVRes = strCMVRes.TrimEnd('\0');

                int iStrCmvLen = strCMVRes.Length;
                // The reply needs more than 13 characters after NUL trimming. A shorter reply
                // stores nothing, but the result stays OK.
                if (13 < iStrCmvLen)
                {
                    // Everything from index 13 onward is the value. For example, a 20-character
                    // reply yields 7 characters of value text.
                    string strRes = strCMVRes.Substring(13, iStrCmvLen - 13); //--結果部分を切りだし

                    // double.Parse throws on text it cannot read, and this method does not catch
                    // it.
                    double dbRes = double.Parse(strRes, NumberStyles.Any, ci);
                    // For example, "0.0012" becomes 12 in the [axis, entry] cell.
                    g_ParamCompVal[iAxisIdx, iKumiIdx] = (long)Math.Round(dbRes * 10000.0);
                }
            }
            return iRes;
        }

        /// <summary>
        /// Reads the header type, two characters at offset 4, into g_stParamDatatype.
        /// </summary>
        private int iCmdReadHDR(string strInpBuf, ref string OutBuf)
        {
            int iRes = 0;
            int iSendLen;
            byte[] byBuf = new byte[32];

            //--送信パケットの編集処理
            Array.Clear(bySendData, 0, bySendData.Length);
            iSendLen = MakeGetCmdHDR(ref bySendData);
            //--送受信処理
            iRes = iSubSendRecvCmd(bySendData, iSendLen);
            if (DEF_E_ID_OK == iRes)
            {
                Array.Clear(byBuf, 0, byBuf.Length);
                Array.Copy(byRecvData, 4, byBuf, 0, byBuf.Length);
                // Exactly two characters are taken, so "01" parses to 1. int.Parse throws on
                // non-numeric text.
                string strHDR = Encoding.GetEncoding("SHIFT-JIS").GetString(byBuf, 0, 2);
                int iRes1 = int.Parse(strHDR);
                if ((eHEAD_TYPE_NON <= iRes1) && (eHEAD_TYPE2 >= iRes1))
                {
                    // The parsed number is stored, so "01" is kept as "1".
                    g_stParamDatatype.Datatype = iRes1.ToString();
                }
                else
                {
                    iRes = DEF_E_ID_PARAMERR;
                }
            }
            return iRes;
        }

        /// <summary>
        /// Reads the data delimiter code, one digit at offset 4, and accepts it only between
        /// eSEP_SPACE and eSEP_CRLF.
        /// </summary>
        private int iCmdReadSEP(string strInpBuf, ref string OutBuf)
        {
            int iRes = 0;
            int iSendLen;
            byte[] byBuf = new byte[32];

            //--送信パケットの編集処理
            Array.Clear(bySendData, 0, bySendData.Length);
            iSendLen = MakeGetCmdSEP(ref bySendData);
            //--送受信処理
            iRes = iSubSendRecvCmd(bySendData, iSendLen);
            if (DEF_E_ID_OK == iRes)
            {
                Array.Clear(byBuf, 0, byBuf.Length);
                Array.Copy(byRecvData, 4, byBuf, 0, byBuf.Length);
                string strSep = Encoding.GetEncoding("SHIFT-JIS").GetString(byBuf, 0, 1);
                // int.Parse throws on a non-digit character, and this method does not catch it.
                int iRes1 = int.Parse(strSep);
                if ((eSEP_SPACE <= iRes1) && (eSEP_CRLF >= iRes1))
                {
                    g_stParamDatadelimiter.Datadel = strSep;
                }
                else
                {
                    iRes = DEF_E_ID_PARAMERR;
                }
            }
            return iRes;
        }

        /// <summary>
        /// Stores the text after the reply prefix as the IP address, with no format check.
        /// </summary>
        private int iCmdReadNIP(string strInpBuf, ref string OutBuf)
        {
            int iRes = 0;
            int iSendLen;
            byte[] byBuf = new byte[32];

            //--送信パケットの編集処理
            Array.Clear(bySendData, 0, bySendData.Length);
            iSendLen = MakeGetCmdNIP(ref bySendData);
            //--送受信処理
            iRes = iSubSendRecvCmd(bySendData, iSendLen);
            if (DEF_E_ID_OK == iRes)
            {
                Array.Clear(byBuf, 0, byBuf.Length);
                Array.Copy(byRecvData, 4, byBuf, 0, byBuf.Length);
                string strIPAdd = Encoding.GetEncoding("SHIFT-JIS").GetString(byBuf);
                // Only NUL characters are trimmed, so the stored address keeps any other
                // characters sent after it.
                strIPAdd = strIPAdd.TrimEnd('\0');
                g_stParamNetWork.strIpadr = strIPAdd;
            }
            return iRes;
        }

        /// <summary>
        /// Same handling as iCmdReadNIP, but the text is stored as the gateway address.
        /// </summary>
        private int iCmdReadNGW(string strInpBuf, ref string OutBuf)
        {
            int iRes = 0;
            int iSendLen;
            byte[] byBuf = new byte[32];

            //--送信パケットの編集処理
            Array.Clear(bySendData, 0, bySendData.Length);
            iSendLen = MakeGetCmdNGW(ref bySendData);
            //--送受信処理
            iRes = iSubSendRecvCmd(bySendData, iSendLen);
            if (DEF_E_ID_OK == iRes)
            {
                Array.Clear(byBuf, 0, byBuf.Length);
                Array.Copy(byRecvData, 4, byBuf, 0, byBuf.Length);
                string strGateAdd = Encoding.GetEncoding("SHIFT-JIS").GetString(byBuf);
                strGateAdd = strGateAdd.TrimEnd('\0');
                g_stParamNetWork.strGateway = strGateAdd;
            }
            return iRes;
        }

        /// <summary>
        /// Same handling as iCmdReadNIP, but the text is stored as the subnet mask.
        /// </summary>
        private int iCmdReadNSM(string strInpBuf, ref string OutBuf)
        {
            int iRes = 0;
            int iSendLen;
            byte[] byBuf = new byte[32];

            //--送信パケットの編集処理
            Array.Clear(bySendData, 0, bySendData.Length);
            iSendLen = MakeGetCmdNSM(ref bySendData);
            //--送受信処理
            iRes = iSubSendRecvCmd(bySendData, iSendLen);
            if (DEF_E_ID_OK == iRes)
            {
                Array.Clear(byBuf, 0, byBuf.Length);
                Array.Copy(byRecvData, 4, byBuf, 0, byBuf.Length);
                string strSubMak = Encoding.GetEncoding("SHIFT-JIS").GetString(byBuf);
                strSubMak = strSubMak.TrimEnd('\0');
                g_stParamNetWork.strSubnet = strSubMak;
            }
            return iRes;
        }

        /// <summary>
        /// Reads the protocol code, one digit at offset 4, and accepts it only between ePROTCOL_TCP
        /// and ePROTCOL_UDP.
        /// </summary>
        private int iCmdReadNPC(string strInpBuf, ref string OutBuf)
        {
            int iRes = 0;
            int iSendLen;
            byte[] byBuf = new byte[32];

            //--送信パケットの編集処理
            Array.Clear(bySendData, 0, bySendData.Length);
            iSendLen = MakeGetCmdNPC(ref bySendData);
            //--送受信処理
            iRes = iSubSendRecvCmd(bySendData, iSendLen);
            if (DEF_E_ID_OK == iRes)
            {
                Array.Clear(byBuf, 0, byBuf.Length);
                Array.Copy(byRecvData, 4, byBuf, 0, byBuf.Length);
                string strProtocol = Encoding.GetEncoding("SHIFT-JIS").GetString(byBuf, 0, 1);
                // int.Parse throws on a non-digit character, and this method does not catch it.
                int iRes1 = int.Parse(strProtocol);
                if ((ePROTCOL_TCP <= iRes1) && (ePROTCOL_UDP >= iRes1))
                {
                    g_stParamProtocol.PTL = strProtocol;
                }
                else
                {
                    iRes = DEF_E_ID_PARAMERR;
                }
            }
            return iRes;
        }

        /// <summary>
        /// Reads the port number from offset 4. It must parse as an integer and lie between
        /// ePROT_VAL_LO and ePROT_VAL_HI inclusive.
        /// </summary>
        private int iCmdReadNPN(string strInpBuf, ref string OutBuf)
        {
            int iRes = 0;
            int iSendLen;
            byte[] byBuf = new byte[32];

            //--送信パケットの編集処理
            Array.Clear(bySendData, 0, bySendData.Length);
            iSendLen = MakeGetCmdNPN(ref bySendData);
            //--送受信処理
            iRes = iSubSendRecvCmd(bySendData, iSendLen);
            if (DEF_E_ID_OK == iRes)
            {
                Array.Clear(byBuf, 0, byBuf.Length);
                Array.Copy(byRecvData, 4, byBuf, 0, byBuf.Length);
                string strTmpPort = Encoding.GetEncoding("SHIFT-JIS").GetString(byBuf);
                int tmpPort = 0;
                // TryParse does not throw, so non-numeric text only sets DEF_E_ID_PARAMERR.
                bool isSucc = int.TryParse(strTmpPort, NumberStyles.Any, ci, out tmpPort);
                if (isSucc)
                {
                    if ((ePROT_VAL_LO <= tmpPort) && (ePROT_VAL_HI >= tmpPort))
                    {
                        // The parsed number is stored, not the raw text, so the stored port
                        // carries no padding or leading zeros.
                        g_stParamPort.PORT = tmpPort.ToString();
                    }
                    else
                    {
                        iRes = DEF_E_ID_PARAMERR;
                    }
                }
                else
                {
                    iRes = DEF_E_ID_PARAMERR;
                }
            }
            return iRes;
        }

        /// <summary>
        /// Reads the reply mode and wait time using the layout that MakeSetCmdNDT builds: mode
        /// digit at offset 4, a space at 5, and wait digits from 6.
        /// </summary>
        private int iCmdReadNDT(string strInpBuf, ref string OutBuf)
        {
            int iRes = 0;
            int iSendLen;
            byte[] byBuf = new byte[32];

            //--送信パケットの編集処理
            Array.Clear(bySendData, 0, bySendData.Length);
            iSendLen = MakeGetCmdNDT(ref bySendData);
            //--送受信処理
            iRes = iSubSendRecvCmd(bySendData, iSendLen);
            if (DEF_E_ID_OK == iRes)
            {
                Array.Clear(byBuf, 0, byBuf.Length);
                Array.Copy(byRecvData, 4, byBuf, 0, byBuf.Length);
                // Only "0" or "1" is accepted as the mode. A bad mode does not stop the wait time
                // from being parsed and stored.
                string strOutMode = Encoding.GetEncoding("SHIFT-JIS").GetString(byBuf, 0, 1);
                if (strOutMode == "0" ||
                    strOutMode == "1")
                {
                    g_stParamOutputControl.Output = strOutMode;
                }
                else
                {
                    iRes = DEF_E_ID_PARAMERR;
                }
                
                Array.Clear(byBuf, 0, byBuf.Length);
                Array.Copy(byRecvData, 6, byBuf, 0, byBuf.Length);
                string strWaitTime = Encoding.GetEncoding("SHIFT-JIS").GetString(byBuf);
                int iTmpTime = 0;
                // The wait text runs to the end of the 32-byte copy. For example, "120" is stored
                // as "120", and text that fails TryParse sets DEF_E_ID_PARAMERR.
                bool isSucc = int.TryParse(strWaitTime, NumberStyles.Any, ci, out iTmpTime);
                if (isSucc)
                {
                    g_stParamOutputControl.Control = iTmpTime.ToString();
                }
                else
                {
                    iRes = DEF_E_ID_PARAMERR;
                }
            }
            return iRes;
        }

        /// <summary>
        /// Reads the reply mode flag, one digit at offset 4, and accepts it only between eRES_OFF
        /// and eRES_ON.
        /// </summary>
        private int iCmdReadCRP(string strInpBuf, ref string OutBuf)
        {
            int iRes = 0;
            int iSendLen;
            byte[] byBuf = new byte[32];

            //--送信パケットの編集処理
            Array.Clear(bySendData, 0, bySendData.Length);
            iSendLen = MakeGetCmdCRP(ref bySendData);
            //--送受信処理
            iRes = iSubSendRecvCmd(bySendData, iSendLen);
            if (DEF_E_ID_OK == iRes)
            {
                Array.Clear(byBuf, 0, byBuf.Length);
                Array.Copy(byRecvData, 4, byBuf, 0, byBuf.Length);
                string strRes = Encoding.GetEncoding("SHIFT-JIS").GetString(byBuf, 0, 1);
                // int.Parse throws on a non-digit character, and this method does not catch it.
                int iRes1 = int.Parse(strRes);
                if ((eRES_OFF <= iRes1) && (eRES_ON >= iRes1))
                {
                    g_stParamResponseSetting.RES = strRes;
                }
                else
                {
                    iRes = DEF_E_ID_PARAMERR;
                }
            }
            return iRes;
        }

        /// <summary>
        /// Stores the text after the reply prefix as the MAC address, with no format check.
        /// </summary>
        private int iCmdReadNMC(string strInpBuf, ref string OutBuf)
        {
            int iRes = 0;
            int iSendLen;
            byte[] byBuf = new byte[32];

            //--送信パケットの編集処理
            Array.Clear(bySendData, 0, bySendData.Length);
            iSendLen = MakeGetCmdNMC(ref bySendData);
            //--送受信処理
            iRes = iSubSendRecvCmd(bySendData, iSendLen);
            if (DEF_E_ID_OK == iRes)
            {
                Array.Clear(byBuf, 0, byBuf.Length);
                Array.Copy(byRecvData, 4, byBuf, 0, byBuf.Length);
                string strMA = Encoding.GetEncoding("SHIFT-JIS").GetString(byBuf);
                // Only NUL characters are trimmed. A 17-character text such as "00-11-22-33-44-55"
                // is stored as it arrives.
                strMA = strMA.TrimEnd('\0');
                g_stParamMachineInfo.MAC = strMA;
            }
            return iRes;
        }

        /// <summary>
        /// Sends the region taken from g_stWorksRegionalsetting. The reply is only classified, not
        /// parsed.
        /// </summary>
        private int iCmdWriteCTR(string strInpBuf, ref string OutBuf)
        {
            int iRes = 0;
            int iSendLen;

            //--送信パケットの編集処理
            int iRegion = Convert.ToInt32(g_stWorksRegionalsetting.Region);
            Array.Clear(bySendData, 0, bySendData.Length);
            iSendLen = MakeSetCmdCTR(iRegion, ref bySendData);
            //--送受信処理
            iRes = iSubSendRecvCmd(bySendData, iSendLen);

            return iRes;
        }

        /// <summary>
        /// Sends the operation mode from g_stWorksOperationMode as an integer. Non-numeric text
        /// makes Convert.ToInt32 throw.
        /// </summary>
        private int iCmdWriteMOD(string strInpBuf, ref string OutBuf)
        {
            int iRes = 0;
            int iSendLen;

            //--送信パケットの編集処理
            int iMode = Convert.ToInt32(g_stWorksOperationMode.MODE);
            Array.Clear(bySendData, 0, bySendData.Length);
            iSendLen = MakeSetCmdMOD(iMode, ref bySendData);
            //--送受信処理
            iRes = iSubSendRecvCmd(bySendData, iSendLen);

            return iRes;
        }

        /// <summary>
        /// Sends an axis's input resolution from g_stWorksInpuresol, using the axis in iCmdSeqVal1.
        /// </summary>
        private int iCmdWriteIPR(string strInpBuf, ref string OutBuf)
        {
            int iRes = 0;
            int iSendLen;

            //--送信パケットの編集処理
            int iAxisIdx = g_stCmdControl.iCmdSeqVal1;
            int iResol = Convert.ToInt32(g_stWorksInpuresol[iAxisIdx].strResol);
            Array.Clear(bySendData, 0, bySendData.Length);
            iSendLen = MakeSetCmdIPR(iAxisIdx, iResol, ref bySendData);
            //--送受信処理
            iRes = iSubSendRecvCmd(bySendData, iSendLen);

            return iRes;
        }

        /// <summary>
        /// Sends an axis's output polarity and resolution from g_stWorksOutresol.
        /// </summary>
        private int iCmdWriteOPR(string strInpBuf, ref string OutBuf)
        {
            int iRes = 0;
            int iSendLen;

            //--送信パケットの編集処理
            int iAxisIdx = g_stCmdControl.iCmdSeqVal1;
            // Polarity is encoded as 0 for "+" and 1 for any other text, including "-" or an empty
            // value.
            int iPol = ("+" == g_stWorksOutresol[iAxisIdx].strPOL) ? 0 : 1;
            int iResol = Convert.ToInt32(g_stWorksOutresol[iAxisIdx].strResol);
            Array.Clear(bySendData, 0, bySendData.Length);
            iSendLen = MakeSetCmdOPR(iAxisIdx, iPol, iResol, ref bySendData);
            //--送受信処理
            iRes = iSubSendRecvCmd(bySendData, iSendLen);

            return iRes;
        }

        /// <summary>
        /// Sends an axis's output data selection from g_stWorksOutDat as an integer.
        /// </summary>
        private int iCmdWriteOPD(string strInpBuf, ref string OutBuf)
        {
            int iRes = 0;
            int iSendLen;

            //--送信パケットの編集処理
            int iAxisIdx = g_stCmdControl.iCmdSeqVal1;
            int iDat = Convert.ToInt32(g_stWorksOutDat[iAxisIdx].strOutDat);
            Array.Clear(bySendData, 0, bySendData.Length);
            iSendLen = MakeSetCmdOPD(iAxisIdx, iDat, ref bySendData);
            //--送受信処理
            iRes = iSubSendRecvCmd(bySendData, iSendLen);

            return iRes;
        }

        /// <summary>
        /// Sends an axis's addition setting. The main address is always the axis index itself,
        /// matching how iCmdReadADD stores it.
        /// </summary>
        private int iCmdWriteADD(string strInpBuf, ref string OutBuf)
        {
            int iRes = 0;
            int iSendLen;

            //--送信パケットの編集処理
            int iAxisIdx = g_stCmdControl.iCmdSeqVal1;
            int iSigna = ("+" == g_stWorksAxisAdd[iAxisIdx].strMainSign) ? 0 : 1;
            int iAddr = iAxisIdx;
            // -1 in both sub-axis values means there is no sub axis. They stay -1 unless the sub
            // sign is "+" or "-".
            int iSignb = -1;
            int iAddrb = -1;

            if (("+" == g_stWorksAxisAdd[iAxisIdx].strSubSign)
                || ("-" == g_stWorksAxisAdd[iAxisIdx].strSubSign))
            {
                // As with the main sign, "+" maps to 0 and "-" to 1.
                iSignb = ("+" == g_stWorksAxisAdd[iAxisIdx].strSubSign) ? 0 : 1;
                // The sub axis is the label-table index that iCmdReadADD stored as decimal text.
                iAddrb = Convert.ToInt32(g_stWorksAxisAdd[iAxisIdx].strSubAxis);
            }
            Array.Clear(bySendData, 0, bySendData.Length);
            iSendLen = MakeSetCmdADD(iSigna, iAddr, iSignb, iAddrb, ref bySendData);
            //--送受信処理
            iRes = iSubSendRecvCmd(bySendData, iSendLen);

            return iRes;
        }

        /// <summary>
        /// Sends an axis's preset from g_stWorksPreset. The value is the fixed-point integer scaled
        /// by 10000, as stored by the readers.
        /// </summary>
        private int iCmdWritePSS(string strInpBuf, ref string OutBuf)
        {
            int iRes = 0;
            int iSendLen;

            //--送信パケットの編集処理
            int iAxisIdx = g_stCmdControl.iCmdSeqVal1;
            long lcPreset = g_stWorksPreset[iAxisIdx].PresetVal;
            Array.Clear(bySendData, 0, bySendData.Length);
            // The preset is narrowed from long to int for MakeSetCmdPSS.
            iSendLen = MakeSetCmdPSS(iAxisIdx, (int)lcPreset, ref bySendData);
            //--送受信処理
            iRes = iSubSendRecvCmd(bySendData, iSendLen);

            return iRes;
        }

        /// <summary>
        /// Sends the master alignment flag from g_stWorksMasterAlignment. Convert.ToInt32 throws if
        /// the text is not numeric.
        /// </summary>
        private int iCmdWriteMCM(string strInpBuf, ref string OutBuf)
        {
            int iRes = 0;
            int iSendLen;

            //--送信パケットの編集処理
            int iMaster = Convert.ToInt32(g_stWorksMasterAlignment.Master);
            Array.Clear(bySendData, 0, bySendData.Length);
            iSendLen = MakeSetCmdMCM(iMaster, ref bySendData);
            //--送受信処理
            iRes = iSubSendRecvCmd(bySendData, iSendLen);

            return iRes;
        }

    }
}
