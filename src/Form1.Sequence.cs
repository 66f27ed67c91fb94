/*
 * Runs one step of a table-driven command sequence against the MG80 and holds the write and verify
 * handlers that a step can dispatch to. iMG80CmdFunctions picks the row for the current step from
 * the read, write or verify table according to iCmdSeqKind, copies its command id and four
 * arguments into g_stCmdControl, and calls the matching handler, which reads its axis or component
 * index back from iCmdSeqVal1 and iCmdSeqVal2. Write handlers encode a g_stWorks… value into the
 * shared bySendData buffer and exchange it through iSubSendRecvCmd; verify handlers compare
 * g_stParam… fields against g_stWorks… fields and log each mismatch through
 * backgroundWorker1.ReportProgress. Because the arguments travel through g_stCmdControl rather
 * than parameters, a handler only acts on the intended axis when called from the dispatcher after
 * its row has been loaded. Each call runs exactly one step and then moves the step counter on
 * until it reaches iCmdSeqStepMax.
 */
using System;
using System.Windows.Forms;

namespace MG80ParameterTransferTool
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Sends the master preset value of one axis. The value is held as a long but is narrowed
        /// with an int cast before MakeSetCmdMCV encodes it, so only values within int range reach
        /// the builder unchanged. The result is whatever iSubSendRecvCmd reports for the exchange.
        /// </summary>
        private int iCmdWriteMCV(string strInpBuf, ref string OutBuf)
        {
            int iErrCode = 0;
            int iSendDataSize;
            int wk_iAxisIdx;
            long wk_iMasterPresetVal;

            // The axis index is column 1 of the step row loaded by iMG80CmdFunctions; for example
            // a row with 1 in that column sends g_stWorksMPreset[1].
            wk_iAxisIdx = g_stCmdControl.iCmdSeqVal1;
            wk_iMasterPresetVal = g_stWorksMPreset[wk_iAxisIdx].MPresetVal;
            // bySendData is shared by every write handler, so it is zeroed before each build and
            // the builder starts from an empty buffer instead of the previous command's bytes.
            Array.Clear(bySendData, 0, bySendData.Length);
            // The builder fills the buffer by reference and returns the frame length, which is
            // passed on to iSubSendRecvCmd together with the buffer.
            iSendDataSize = MakeSetCmdMCV(wk_iAxisIdx, (int)wk_iMasterPresetVal, ref bySendData);
            iErrCode = iSubSendRecvCmd(bySendData, iSendDataSize);
            return iErrCode;
        }

        /// <summary>
        /// Sends the reference point value of the axis in iCmdSeqVal1, narrowed from long to int
        /// the same way as the master preset, and returns the exchange result.
        /// </summary>
        private int iCmdWriteDPT(string strInpBuf, ref string OutBuf)
        {
            int iErrCode = 0;
            int iSendDataSize;
            int wk_iAxisIdx;
            long wk_iRefPoint;

            wk_iAxisIdx = g_stCmdControl.iCmdSeqVal1;
            wk_iRefPoint = g_stWorksRefPoint[wk_iAxisIdx].RefPointVal;
            Array.Clear(bySendData, 0, bySendData.Length);
            iSendDataSize = MakeSetCmdDPT(wk_iAxisIdx, (int)wk_iRefPoint, ref bySendData);
            iErrCode = iSubSendRecvCmd(bySendData, iSendDataSize);
            return iErrCode;
        }

        /// <summary>
        /// Sends the compensation setting of one axis, built from two numbers stored as text in
        /// g_stWorksCompMde: strDan and strTarget.
        /// </summary>
        private int iCmdWriteCMM(string strInpBuf, ref string OutBuf)
        {
            int iErrCode = 0;
            int iSendDataSize;
            int wk_iAxisIdx;
            int wk_iDan;
            int wk_iTarget;

            wk_iAxisIdx = g_stCmdControl.iCmdSeqVal1;
            // Convert.ToInt32 throws a FormatException when the text is not an integer, and turns
            // a null string into 0, so a null field is sent as 0 rather than failing.
            wk_iDan = Convert.ToInt32(g_stWorksCompMde[wk_iAxisIdx].strDan);
            wk_iTarget = Convert.ToInt32(g_stWorksCompMde[wk_iAxisIdx].strTarget);

            Array.Clear(bySendData, 0, bySendData.Length);
            iSendDataSize = MakeSetCmdCMM(wk_iAxisIdx, wk_iDan, wk_iTarget, ref bySendData);
            iErrCode = iSubSendRecvCmd(bySendData, iSendDataSize);
            return iErrCode;
        }

        /// <summary>
        /// Sends the strKumi setting of g_stWorksCompMde for the axis in iCmdSeqVal1, converted to
        /// int with the same rules as in iCmdWriteCMM.
        /// </summary>
        private int iCmdWriteCMS(string strInpBuf, ref string OutBuf)
        {
            int iErrCode = 0;
            int iSendDataSize;
            int wk_iAxisIdx;
            int wk_iComKumi;

            wk_iAxisIdx = g_stCmdControl.iCmdSeqVal1;
            wk_iComKumi = Convert.ToInt32(g_stWorksCompMde[wk_iAxisIdx].strKumi);

            Array.Clear(bySendData, 0, bySendData.Length);
            iSendDataSize = MakeSetCmdCMS(wk_iAxisIdx, wk_iComKumi, ref bySendData);
            iErrCode = iSubSendRecvCmd(bySendData, iSendDataSize);
            return iErrCode;
        }

        /// <summary>
        /// Sends one compensation value. Unlike most writes it takes two indices from the step row:
        /// the axis from iCmdSeqVal1 and the component from iCmdSeqVal2, so one table row exists
        /// for each axis and component pair.
        /// </summary>
        private int iCmdWriteCMV(string strInpBuf, ref string OutBuf)
        {
            int iErrCode = 0;
            int iSendDataSize;
            long iWriteData = 0;
            int wk_iAxisIdx;
            int wk_iCompIdx;
            int wk_iDan;

            wk_iAxisIdx = g_stCmdControl.iCmdSeqVal1;
            wk_iCompIdx = g_stCmdControl.iCmdSeqVal2;
            // int.Parse throws on null as well as on non-numeric text, whereas Convert.ToInt32 in
            // iCmdWriteCMM maps null to 0, so a missing strDan stops this step with an exception.
            wk_iDan = int.Parse(g_stWorksCompMde[wk_iAxisIdx].strDan);
            // g_WorksCompVal is indexed [axis, component]; a row with 0 and 3 in columns 1 and 2
            // sends g_WorksCompVal[0, 3], narrowed to int for the builder.
            iWriteData = g_WorksCompVal[wk_iAxisIdx, wk_iCompIdx];

            Array.Clear(bySendData, 0, bySendData.Length);
            iSendDataSize = MakeSetCmdCMV(wk_iAxisIdx, wk_iDan, wk_iCompIdx, (int)iWriteData, ref bySendData);
            iErrCode = iSubSendRecvCmd(bySendData, iSendDataSize);
            return iErrCode;
        }

        /// <summary>
        /// Sends the data type setting from g_stWorksDatatype after converting it to int; the
        /// exchange result is returned unchanged.
        /// </summary>
        private int iCmdWriteHDR(string strInpBuf, ref string OutBuf)
        {
            int iErrCode = 0;
            int iSendDataSize;
            int wk_iDatatype;

            wk_iDatatype = Convert.ToInt32(g_stWorksDatatype.Datatype);

            Array.Clear(bySendData, 0, bySendData.Length);
            iSendDataSize = MakeSetCmdHDR(wk_iDatatype, ref bySendData);
            iErrCode = iSubSendRecvCmd(bySendData, iSendDataSize);
            return iErrCode;
        }

        /// <summary>
        /// Sends the data delimiter setting from g_stWorksDatadelimiter after converting it to int.
        /// </summary>
        private int iCmdWriteSEP(string strInpBuf, ref string OutBuf)
        {
            int iErrCode = 0;
            int iSendDataSize;
            int wk_iDatadel;

            wk_iDatadel = Convert.ToInt32(g_stWorksDatadelimiter.Datadel);

            Array.Clear(bySendData, 0, bySendData.Length);
            iSendDataSize = MakeSetCmdSEP(wk_iDatadel, ref bySendData);
            iErrCode = iSubSendRecvCmd(bySendData, iSendDataSize);
            return iErrCode;
        }

        /// <summary>
        /// Sends the IP address text from g_stWorksNetWork as it is; any parsing or formatting of
        /// the dotted text is left to MakeSetCmdNIP.
        /// </summary>
        private int iCmdWriteNIP(string strInpBuf, ref string OutBuf)
        {
            int iErrCode = 0;
            int iSendDataSize;
            string wk_strIpadr;

            wk_strIpadr = g_stWorksNetWork.strIpadr;

            Array.Clear(bySendData, 0, bySendData.Length);
            iSendDataSize = MakeSetCmdNIP(wk_strIpadr, ref bySendData);
            iErrCode = iSubSendRecvCmd(bySendData, iSendDataSize);
            return iErrCode;
        }

        /// <summary>
        /// Sends the default gateway text from g_stWorksNetWork without conversion.
        /// </summary>
        private int iCmdWriteNGW(string strInpBuf, ref string OutBuf)
        {
            int iErrCode = 0;
            int iSendDataSize;
            string wk_strGateway;

            wk_strGateway = g_stWorksNetWork.strGateway;

            Array.Clear(bySendData, 0, bySendData.Length);
            iSendDataSize = MakeSetCmdNGW(wk_strGateway, ref bySendData);
            iErrCode = iSubSendRecvCmd(bySendData, iSendDataSize);
            return iErrCode;
        }

        /// <summary>
        /// Sends the subnet mask text from g_stWorksNetWork without conversion.
        /// </summary>
        private int iCmdWriteNSM(string strInpBuf, ref string OutBuf)
        {
            int iErrCode = 0;
            int iSendDataSize;
            string wk_strSubnet;

            wk_strSubnet = g_stWorksNetWork.strSubnet;

            Array.Clear(bySendData, 0, bySendData.Length);
            iSendDataSize = MakeSetCmdNSM(wk_strSubnet, ref bySendData);
            iErrCode = iSubSendRecvCmd(bySendData, iSendDataSize);
            return iErrCode;
        }

        /// <summary>
        /// Sends the protocol setting from g_stWorksProtocol, converted to int.
        /// </summary>
        private int iCmdWriteNPC(string strInpBuf, ref string OutBuf)
        {
            int iErrCode = 0;
            int iSendDataSize;
            int wk_iProtocol;

            wk_iProtocol = Convert.ToInt32(g_stWorksProtocol.PTL);

            Array.Clear(bySendData, 0, bySendData.Length);
            iSendDataSize = MakeSetCmdNPC(wk_iProtocol, ref bySendData);
            iErrCode = iSubSendRecvCmd(bySendData, iSendDataSize);
            return iErrCode;
        }

        /// <summary>
        /// Sends the port number from g_stWorksPort, converted to int; the range check, if any,
        /// belongs to MakeSetCmdNPN.
        /// </summary>
        private int iCmdWriteNPN(string strInpBuf, ref string OutBuf)
        {
            int iErrCode = 0;
            int iSendDataSize;
            int wk_iPort;

            wk_iPort = Convert.ToInt32(g_stWorksPort.PORT);

            Array.Clear(bySendData, 0, bySendData.Length);
            iSendDataSize = MakeSetCmdNPN(wk_iPort, ref bySendData);
            iErrCode = iSubSendRecvCmd(bySendData, iSendDataSize);
            return iErrCode;
        }

        /// <summary>
        /// Sends the output control command, which carries two values in one frame: Output and
        /// Control from g_stWorksOutputControl, each converted to int.
        /// </summary>
        private int iCmdWriteNDT(string strInpBuf, ref string OutBuf)
        {
            int iErrCode = 0;
            int iSendDataSize;
            int wk_outputData;
            int wk_Control;

            wk_outputData = Convert.ToInt32(g_stWorksOutputControl.Output);
            wk_Control = Convert.ToInt32(g_stWorksOutputControl.Control);

            Array.Clear(bySendData, 0, bySendData.Length);
            iSendDataSize = MakeSetCmdNDT(wk_outputData, wk_Control, ref bySendData);
            iErrCode = iSubSendRecvCmd(bySendData, iSendDataSize);
            return iErrCode;
        }

        /// <summary>
        /// Sends the response setting taken from g_stWorksResponseSetting, the same family of
        /// structures the other write handlers read from.
        /// </summary>
        private int iCmdWriteCRP(string strInpBuf, ref string OutBuf)
        {
            int iErrCode = 0;
            int iSendDataSize;
            int wk_iResponse;

            wk_iResponse = Convert.ToInt32(g_stWorksResponseSetting.RES);

            Array.Clear(bySendData, 0, bySendData.Length);
            iSendDataSize = MakeSetCmdCRP(wk_iResponse, ref bySendData);
            iErrCode = iSubSendRecvCmd(bySendData, iSendDataSize);
            return iErrCode;
        }

        /// <summary>
        /// Sends the response setting with the constant 1, ignoring both the g_stWorks… and
        /// g_stParam… copies; the sequence can pair it with iCmdWriteCRP_BAK, which sends a stored
        /// value again.
        /// </summary>
        private int iCmdWriteCRP_ON(string strInpBuf, ref string OutBuf)
        {
            int iErrCode = 0;
            int iSendDataSize;

            Array.Clear(bySendData, 0, bySendData.Length);
            iSendDataSize = MakeSetCmdCRP(1, ref bySendData);
            iErrCode = iSubSendRecvCmd(bySendData, iSendDataSize);
            return iErrCode;
        }

        /// <summary>
        /// Sends the response setting from g_stParamResponseSetting instead of
        /// g_stWorksResponseSetting, so it puts back the g_stParam… value rather than the one the
        /// other write steps use.
        /// </summary>
        private int iCmdWriteCRP_BAK(string strInpBuf, ref string OutBuf)
        {
            int iErrCode = 0;
            int iSendDataSize;
            int wk_iResponse;

            wk_iResponse = Convert.ToInt32(g_stParamResponseSetting.RES);

            Array.Clear(bySendData, 0, bySendData.Length);
            iSendDataSize = MakeSetCmdCRP(wk_iResponse, ref bySendData);
            iErrCode = iSubSendRecvCmd(bySendData, iSendDataSize);
            return iErrCode;
        }

        /// <summary>
        /// Sends the save command; it takes no value from the parameter structures, so its frame
        /// depends only on MakeSetCmdSAV.
        /// </summary>
        private int iCmdWriteSAV(string strInpBuf, ref string OutBuf)
        {
            int iErrCode = 0;
            int iSendDataSize;

            Array.Clear(bySendData, 0, bySendData.Length);
            iSendDataSize = MakeSetCmdSAV(ref bySendData);
            iErrCode = iSubSendRecvCmd(bySendData, iSendDataSize);
            return iErrCode;
        }


        /// <summary>
        /// Compares the region setting in g_stParamRegionalsetting with g_stWorksRegionalsetting.
        /// Region is text (it is also passed to int.Parse), so != is an ordinal string test and "1"
        /// against "01" counts as a mismatch.
        /// </summary>
        private int iCmdVerifyCTR(string strInpBuf, ref string OutBuf)
        {
            int iErrCode = DEF_E_ID_OK;

            if (g_stParamRegionalsetting.Region != g_stWorksRegionalsetting.Region)
            {
                // Progress value -1 marks a log message; the text lists the g_stParam… value first
                // and the g_stWorks… value second, a layout every verify handler below follows.
                backgroundWorker1.ReportProgress(-1, "Verify Error![Region::" + g_stParamRegionalsetting.Region + "," + g_stWorksRegionalsetting.Region + "]");
                iErrCode = DEF_E_ID_VERIFYERR;
            }
            return iErrCode;

        }

        /// <summary>
        /// Compares the operation mode strings of the two structures and returns DEF_E_ID_VERIFYERR
        /// with one log line when they differ.
        /// </summary>
        private int iCmdVerifyMOD(string strInpBuf, ref string OutBuf)
        {
            int iErrCode = DEF_E_ID_OK;

            if (g_stParamOperationMode.MODE != g_stWorksOperationMode.MODE)
            {
                backgroundWorker1.ReportProgress(-1, "Verify Error![MODE::" + g_stParamOperationMode.MODE + "," + g_stWorksOperationMode.MODE + "]");
                iErrCode = DEF_E_ID_VERIFYERR;
            }
            return iErrCode;

        }

        /// <summary>
        /// Compares the input resolution of the axis in iCmdSeqVal1. Unlike most verify messages,
        /// this one labels the axis by its numeric index instead of strAxisLabelAscii.
        /// </summary>
        private int iCmdVerifyIPR(string strInpBuf, ref string OutBuf)
        {
            int iErrCode = DEF_E_ID_OK;
            int wk_iAxisIdx = 0;

            wk_iAxisIdx = g_stCmdControl.iCmdSeqVal1;

            if (g_stParamInpuresol[wk_iAxisIdx].strResol != g_stWorksInpuresol[wk_iAxisIdx].strResol)
            {
                backgroundWorker1.ReportProgress(-1, "Verify Error![InputResol::Resol::Axis=" + wk_iAxisIdx + "," + g_stParamInpuresol[wk_iAxisIdx].strResol + "," + g_stWorksInpuresol[wk_iAxisIdx].strResol + "]");
                iErrCode = DEF_E_ID_VERIFYERR;
            }
            return iErrCode;

        }

        /// <summary>
        /// Checks the output polarity first and compares the resolution only when the polarity
        /// matches, so at most one mismatch is logged per call even when both differ.
        /// </summary>
        private int iCmdVerifyOPR(string strInpBuf, ref string OutBuf)
        {
            int iErrCode = DEF_E_ID_OK;
            int wk_iAxisIdx = 0;

            wk_iAxisIdx = g_stCmdControl.iCmdSeqVal1;
            if (g_stParamOutresol[wk_iAxisIdx].strPOL != g_stWorksOutresol[wk_iAxisIdx].strPOL)
            {
                backgroundWorker1.ReportProgress(-1, "Verify Error![OutputResl::Pol::Axis=" + wk_iAxisIdx + "," + g_stParamOutresol[wk_iAxisIdx].strPOL + "," + g_stWorksOutresol[wk_iAxisIdx].strPOL + "]");
                iErrCode = DEF_E_ID_VERIFYERR;
            }
            else
            {
                if (g_stParamOutresol[wk_iAxisIdx].strResol != g_stWorksOutresol[wk_iAxisIdx].strResol)
                {
                    backgroundWorker1.ReportProgress(-1, "Verify Error![OutputResl::Resol::Axis=" + wk_iAxisIdx + "," + g_stParamOutresol[wk_iAxisIdx].strResol + "," + g_stWorksOutresol[wk_iAxisIdx].strResol + "]");
                    iErrCode = DEF_E_ID_VERIFYERR;
                }
            }
            return iErrCode;

        }

        /// <summary>
        /// Compares the output data setting of one axis; the message names the axis with
        /// strAxisLabelAscii, so the index must also be valid for that array.
        /// </summary>
        private int iCmdVerifyOPD(string strInpBuf, ref string OutBuf)
        {
            int iErrCode = DEF_E_ID_OK;
            int wk_iAxisIdx = 0;

            wk_iAxisIdx = g_stCmdControl.iCmdSeqVal1;

            if (g_stParamOutDat[wk_iAxisIdx].strOutDat != g_stWorksOutDat[wk_iAxisIdx].strOutDat)
            {
                backgroundWorker1.ReportProgress(-1, "Verify Error![OutDat::Axis=" + strAxisLabelAscii[wk_iAxisIdx] + "," + g_stParamOutDat[wk_iAxisIdx].strOutDat + "," + g_stWorksOutDat[wk_iAxisIdx].strOutDat + "]");
                iErrCode = DEF_E_ID_VERIFYERR;
            }
            return iErrCode;
        }

        /// <summary>
        /// Compares four fields of the axis addition setting in a fixed order: main sign, main
        /// axis, sub sign, sub axis. The else-if chain stops at the first difference, so only that
        /// field is reported; e.g. if both signs differ only MainSign is logged.
        /// </summary>
        private int iCmdVerifyADD(string strInpBuf, ref string OutBuf)
        {
            int iErrCode = DEF_E_ID_OK;
            int wk_iAxisIdx = 0;
            wk_iAxisIdx = g_stCmdControl.iCmdSeqVal1;

            if (g_stParamAxisAdd[wk_iAxisIdx].strMainSign != g_stWorksAxisAdd[wk_iAxisIdx].strMainSign)
            {
                backgroundWorker1.ReportProgress(-1, "Verify Error![AxisAdd::MainSign::Axis=" + strAxisLabelAscii[wk_iAxisIdx] + "," + g_stParamAxisAdd[wk_iAxisIdx].strMainSign + "," + g_stWorksAxisAdd[wk_iAxisIdx].strMainSign + "]");
                iErrCode = DEF_E_ID_VERIFYERR;
            }
            else if (g_stParamAxisAdd[wk_iAxisIdx].strMainAxis != g_stWorksAxisAdd[wk_iAxisIdx].strMainAxis)
            {
                backgroundWorker1.ReportProgress(-1, "Verify Error![AxisAdd::MainAxis::Axis=" + strAxisLabelAscii[wk_iAxisIdx] + "," + g_stParamAxisAdd[wk_iAxisIdx].strMainAxis + "," + g_stWorksAxisAdd[wk_iAxisIdx].strMainAxis + "]");
                iErrCode = DEF_E_ID_VERIFYERR;
            }
            else if (g_stParamAxisAdd[wk_iAxisIdx].strSubSign != g_stWorksAxisAdd[wk_iAxisIdx].strSubSign)
            {
                backgroundWorker1.ReportProgress(-1, "Verify Error![AxisAdd::SubSign::Axis=" + strAxisLabelAscii[wk_iAxisIdx] + "," + g_stParamAxisAdd[wk_iAxisIdx].strSubSign + "," + g_stWorksAxisAdd[wk_iAxisIdx].strSubSign + "]");
                iErrCode = DEF_E_ID_VERIFYERR;
            }
            else if (g_stParamAxisAdd[wk_iAxisIdx].strSubAxis != g_stWorksAxisAdd[wk_iAxisIdx].strSubAxis)
            {
                backgroundWorker1.ReportProgress(-1, "Verify Error![AxisAdd::SubAxis::Axis=" + strAxisLabelAscii[wk_iAxisIdx] + "," + g_stParamAxisAdd[wk_iAxisIdx].strSubAxis + "," + g_stWorksAxisAdd[wk_iAxisIdx].strSubAxis + "]");
                iErrCode = DEF_E_ID_VERIFYERR;
            }
            return iErrCode;
        }

        /// <summary>
        /// Compares the preset value of one axis as numbers, so no text formatting can make equal
        /// values differ.
        /// </summary>
        private int iCmdVerifyPSS(string strInpBuf, ref string OutBuf)
        {
            int iErrCode = DEF_E_ID_OK;
            int wk_iAxisIdx = 0;

            wk_iAxisIdx = g_stCmdControl.iCmdSeqVal1;

            if (g_stParamPreset[wk_iAxisIdx].PresetVal != g_stWorksPreset[wk_iAxisIdx].PresetVal)
            {
                backgroundWorker1.ReportProgress(-1, "Verify Error![PresetVal::Val::Axis=" + strAxisLabelAscii[wk_iAxisIdx] + "," + g_stParamPreset[wk_iAxisIdx].PresetVal + "," + g_stWorksPreset[wk_iAxisIdx].PresetVal + "]");
                iErrCode = DEF_E_ID_VERIFYERR;
            }
            return iErrCode;
        }

        /// <summary>
        /// Compares the master alignment setting, a text value; the dispatcher's write steps also
        /// compare it against the literal "1".
        /// </summary>
        private int iCmdVerifyMCM(string strInpBuf, ref string OutBuf)
        {
            int iErrCode = DEF_E_ID_OK;

            if (g_stParamMasterAlignment.Master != g_stWorksMasterAlignment.Master)
            {
                backgroundWorker1.ReportProgress(-1, "Verify Error![Master::" + g_stParamMasterAlignment.Master + "," + g_stWorksMasterAlignment.Master + "]");
                iErrCode = DEF_E_ID_VERIFYERR;
            }
            return iErrCode;
        }

        /// <summary>
        /// Compares the master preset value of the axis in iCmdSeqVal1 between the two structures.
        /// </summary>
        private int iCmdVerifyMCV(string strInpBuf, ref string OutBuf)
        {
            int iErrCode = DEF_E_ID_OK;
            int wk_iAxisIdx = 0;

            wk_iAxisIdx = g_stCmdControl.iCmdSeqVal1;

            if (g_stParamMPreset[wk_iAxisIdx].MPresetVal != g_stWorksMPreset[wk_iAxisIdx].MPresetVal)
            {
                backgroundWorker1.ReportProgress(-1, "Verify Error![MasterPresetVal::Val::Axis=" + strAxisLabelAscii[wk_iAxisIdx] + "," + g_stParamMPreset[wk_iAxisIdx].MPresetVal + "," + g_stWorksMPreset[wk_iAxisIdx].MPresetVal + "]");
                iErrCode = DEF_E_ID_VERIFYERR;
            }
            return iErrCode;
        }

        /// <summary>
        /// Compares the reference point value of the axis in iCmdSeqVal1 between the two
        /// structures.
        /// </summary>
        private int iCmdVerifyDPT(string strInpBuf, ref string OutBuf)
        {
            int iErrCode = DEF_E_ID_OK;
            int wk_iAxisIdx = 0;

            wk_iAxisIdx = g_stCmdControl.iCmdSeqVal1;

            if (g_stParamRefPoint[wk_iAxisIdx].RefPointVal != g_stWorksRefPoint[wk_iAxisIdx].RefPointVal)
            {
                backgroundWorker1.ReportProgress(-1, "Verify Error![RefPoint::Val::Axis=" + strAxisLabelAscii[wk_iAxisIdx] + "," + g_stParamRefPoint[wk_iAxisIdx].RefPointVal + "," + g_stWorksRefPoint[wk_iAxisIdx].RefPointVal + "]");
                iErrCode = DEF_E_ID_VERIFYERR;
            }
            return iErrCode;
        }

        /// <summary>
        /// Only strDan of the compensation mode is compared here; strTarget, which iCmdWriteCMM
        /// also sends, has no check in this method.
        /// </summary>
        private int iCmdVerifyCMM(string strInpBuf, ref string OutBuf)
        {
            int iErrCode = DEF_E_ID_OK;
            int wk_iAxisIdx = 0;

            wk_iAxisIdx = g_stCmdControl.iCmdSeqVal1;

            if (g_stParamCompMde[wk_iAxisIdx].strDan != g_stWorksCompMde[wk_iAxisIdx].strDan)
            {
                backgroundWorker1.ReportProgress(-1, "Verify Error![Comp::Dan::Axis=" + strAxisLabelAscii[wk_iAxisIdx] + "," + g_stParamCompMde[wk_iAxisIdx].strDan + "," + g_stWorksCompMde[wk_iAxisIdx].strDan + "]");
                iErrCode = DEF_E_ID_VERIFYERR;
            }
            return iErrCode;
        }

        /// <summary>
        /// Compares strKumi of the compensation mode for one axis; it is the value iCmdWriteCMS
        /// sends.
        /// </summary>
        private int iCmdVerifyCMS(string strInpBuf, ref string OutBuf)
        {
            int iErrCode = DEF_E_ID_OK;
            int wk_iAxisIdx = 0;

            wk_iAxisIdx = g_stCmdControl.iCmdSeqVal1;

            if (g_stParamCompMde[wk_iAxisIdx].strKumi != g_stWorksCompMde[wk_iAxisIdx].strKumi)
            {
                backgroundWorker1.ReportProgress(-1, "Verify Error![Comp::Kumi::Axis=" + strAxisLabelAscii[wk_iAxisIdx] + "," + g_stParamCompMde[wk_iAxisIdx].strKumi + "," + g_stWorksCompMde[wk_iAxisIdx].strKumi + "]");
                iErrCode = DEF_E_ID_VERIFYERR;
            }
            return iErrCode;
        }

        /// <summary>
        /// Compares one compensation value chosen by axis (iCmdSeqVal1) and component
        /// (iCmdSeqVal2). The strDan text is parsed only to pick the label printed in the error
        /// message.
        /// </summary>
        private int iCmdVerifyCMV(string strInpBuf, ref string OutBuf)
        {
            int iErrCode = DEF_E_ID_OK;
            int wk_iAxisIdx = 0;
            int wk_iCompIdx = 0;
            int wk_iDanKumi;
            long wk_iParamVal;
            long wk_iWorksVal;

            wk_iAxisIdx = g_stCmdControl.iCmdSeqVal1;
            wk_iCompIdx = g_stCmdControl.iCmdSeqVal2;

            // strDan is taken from the g_stParam… side and must parse as an integer even when the
            // values match, because the parse runs before the comparison; non-numeric text throws.
            wk_iDanKumi = int.Parse(g_stParamCompMde[wk_iAxisIdx].strDan);
            wk_iParamVal = g_ParamCompVal[wk_iAxisIdx, wk_iCompIdx];
            wk_iWorksVal = g_WorksCompVal[wk_iAxisIdx, wk_iCompIdx];

            if (wk_iParamVal != wk_iWorksVal)
            {
                // strCmpKumiDanAscii is indexed first by the parsed strDan and then by the
                // component index, so both must be in range for the message to be built.
                backgroundWorker1.ReportProgress(-1, "Verify Error![Comp::Val::Axis=" + strAxisLabelAscii[wk_iAxisIdx] + ",kumidan=" + strCmpKumiDanAscii[wk_iDanKumi][wk_iCompIdx] + "," + wk_iParamVal + "," + wk_iWorksVal + "]");
                iErrCode = DEF_E_ID_VERIFYERR;
            }
            return iErrCode;
        }

        /// <summary>
        /// Compares the data type setting of the two structures.
        /// </summary>
        private int iCmdVerifyHDR(string strInpBuf, ref string OutBuf)
        {
            int iErrCode = DEF_E_ID_OK;

            if (g_stParamDatatype.Datatype != g_stWorksDatatype.Datatype)
            {
                backgroundWorker1.ReportProgress(-1, "Verify Error![Datatype::" + g_stParamDatatype.Datatype + "," + g_stWorksDatatype.Datatype + "]");
                iErrCode = DEF_E_ID_VERIFYERR;
            }
            return iErrCode;
        }

        /// <summary>
        /// Compares the data delimiter setting of the two structures and returns DEF_E_ID_VERIFYERR
        /// when they differ.
        /// </summary>
        private int iCmdVerifySEP(string strInpBuf, ref string OutBuf)
        {
            int iErrCode = DEF_E_ID_OK;

            if (g_stParamDatadelimiter.Datadel != g_stWorksDatadelimiter.Datadel)
            {
                backgroundWorker1.ReportProgress(-1, "Verify Error![Datatype::" + g_stParamDatadelimiter.Datadel + "," + g_stWorksDatadelimiter.Datadel + "]");
                iErrCode = DEF_E_ID_VERIFYERR;
            }
            return iErrCode;
        }

        /// <summary>
        /// Compares the IP address as exact text, so the same address written with different
        /// spacing or leading zeros counts as a mismatch.
        /// </summary>
        private int iCmdVerifyNIP(string strInpBuf, ref string OutBuf)
        {
            int iErrCode = DEF_E_ID_OK;

            if (g_stParamNetWork.strIpadr != g_stWorksNetWork.strIpadr)
            {
                backgroundWorker1.ReportProgress(-1, "Verify Error![IP Addr::" + g_stParamNetWork.strIpadr + "," + g_stWorksNetWork.strIpadr + "]");
                iErrCode = DEF_E_ID_VERIFYERR;
            }
            return iErrCode;
        }

        /// <summary>
        /// Compares the default gateway as exact text.
        /// </summary>
        private int iCmdVerifyNGW(string strInpBuf, ref string OutBuf)
        {
            int iErrCode = DEF_E_ID_OK;

            if (g_stParamNetWork.strGateway != g_stWorksNetWork.strGateway)
            {
                backgroundWorker1.ReportProgress(-1, "Verify Error![DefaultGateWay::" + g_stParamNetWork.strGateway + "," + g_stWorksNetWork.strGateway + "]");
                iErrCode = DEF_E_ID_VERIFYERR;
            }
            return iErrCode;
        }

        /// <summary>
        /// Compares the subnet mask as exact text.
        /// </summary>
        private int iCmdVerifyNSM(string strInpBuf, ref string OutBuf)
        {
            int iErrCode = DEF_E_ID_OK;

            if (g_stParamNetWork.strSubnet != g_stWorksNetWork.strSubnet)
            {
                backgroundWorker1.ReportProgress(-1, "Verify Error![SubnetMask::" + g_stParamNetWork.strSubnet + "," + g_stWorksNetWork.strSubnet + "]");
                iErrCode = DEF_E_ID_VERIFYERR;
            }
            return iErrCode;
        }

        /// <summary>
        /// Compares the protocol setting of the two structures.
        /// </summary>
        private int iCmdVerifyNPC(string strInpBuf, ref string OutBuf)
        {
            int iErrCode = DEF_E_ID_OK;

            if (g_stParamProtocol.PTL != g_stWorksProtocol.PTL)
            {
                backgroundWorker1.ReportProgress(-1, "Verify Error![Protocol::" + g_stParamProtocol.PTL + "," + g_stWorksProtocol.PTL + "]");
                iErrCode = DEF_E_ID_VERIFYERR;
            }
            return iErrCode;
        }

        /// <summary>
        /// Compares the port setting of the two structures.
        /// </summary>
        private int iCmdVerifyNPN(string strInpBuf, ref string OutBuf)
        {
            int iErrCode = DEF_E_ID_OK;

            if (g_stParamPort.PORT != g_stWorksPort.PORT)
            {
                backgroundWorker1.ReportProgress(-1, "Verify Error![Port::" + g_stParamPort.PORT + "," + g_stWorksPort.PORT + "]");
                iErrCode = DEF_E_ID_VERIFYERR;
            }
            return iErrCode;
        }

        /// <summary>
        /// Only the Control field of the output control setting is compared; Output is sent by
        /// iCmdWriteNDT but is not part of this check.
        /// </summary>
        private int iCmdVerifyNDT(string strInpBuf, ref string OutBuf)
        {
            int iErrCode = DEF_E_ID_OK;

            if (g_stParamOutputControl.Control != g_stWorksOutputControl.Control)
            {
                backgroundWorker1.ReportProgress(-1, "Verify Error![NDT::Wait::" + g_stParamOutputControl.Control + "," + g_stWorksOutputControl.Control + "]");
                iErrCode = DEF_E_ID_VERIFYERR;
            }
            return iErrCode;
        }

        /// <summary>
        /// Compares the response setting held in g_stParamResponseSetting and
        /// g_stWorksResponseSetting.
        /// </summary>
        private int iCmdVerifyCRP(string strInpBuf, ref string OutBuf)
        {
            int iErrCode = DEF_E_ID_OK;

            if (g_stParamResponseSetting.RES != g_stWorksResponseSetting.RES)
            {
                backgroundWorker1.ReportProgress(-1, "Verify Error![Response::" + g_stParamResponseSetting.RES + "," + g_stWorksResponseSetting.RES + "]");
                iErrCode = DEF_E_ID_VERIFYERR;
            }
            return iErrCode;
        }



        /// <summary>
        /// Runs the current step of the active sequence and returns its error code. It first copies
        /// the row for iCmdSeqStep from the table of the current kind into g_stCmdControl, then
        /// dispatches on the row's command id, and finally advances the step counter whether the
        /// step succeeded or not, leaving the decision to stop to whatever examines the returned
        /// code.
        /// </summary>
        private int iMG80CmdFunctions()
        {
            int iErrCode = DEF_E_ID_OK;
            int wk_iStepIdx;
            string wk_InpBuf;
            string wk_OutBuf;

            wk_InpBuf = "";
            wk_OutBuf = "";

            // The step index is read once before the tables are consulted; the counter is only
            // changed at the end, so every handler sees the row of the step being run.
            wk_iStepIdx = g_stCmdControl.iCmdSeqStep;
            // Each table row has five columns: command id followed by four arguments. For example,
            // in a write run at step 4, tbl_CmdSeqWrite[4, 0] becomes the id and
            // tbl_CmdSeqWrite[4, 1] the axis index used by the handler.
            switch (g_stCmdControl.iCmdSeqKind)
            {
                case CMD_SEQ_KIND_READ:
                    g_stCmdControl.iCmdSeqId = tbl_CmdSeqRead[wk_iStepIdx, 0];
                    g_stCmdControl.iCmdSeqVal1 = tbl_CmdSeqRead[wk_iStepIdx, 1];
                    g_stCmdControl.iCmdSeqVal2 = tbl_CmdSeqRead[wk_iStepIdx, 2];
                    g_stCmdControl.iCmdSeqVal3 = tbl_CmdSeqRead[wk_iStepIdx, 3];
                    g_stCmdControl.iCmdSeqVal4 = tbl_CmdSeqRead[wk_iStepIdx, 4];
                    break;
                case CMD_SEQ_KIND_WRITE:
                    g_stCmdControl.iCmdSeqId = tbl_CmdSeqWrite[wk_iStepIdx, 0];
                    g_stCmdControl.iCmdSeqVal1 = tbl_CmdSeqWrite[wk_iStepIdx, 1];
                    g_stCmdControl.iCmdSeqVal2 = tbl_CmdSeqWrite[wk_iStepIdx, 2];
                    g_stCmdControl.iCmdSeqVal3 = tbl_CmdSeqWrite[wk_iStepIdx, 3];
                    g_stCmdControl.iCmdSeqVal4 = tbl_CmdSeqWrite[wk_iStepIdx, 4];
                    break;
                case CMD_SEQ_KIND_VERIFY:
                    g_stCmdControl.iCmdSeqId = tbl_CmdSeqVerify[wk_iStepIdx, 0];
                    g_stCmdControl.iCmdSeqVal1 = tbl_CmdSeqVerify[wk_iStepIdx, 1];
                    g_stCmdControl.iCmdSeqVal2 = tbl_CmdSeqVerify[wk_iStepIdx, 2];
                    g_stCmdControl.iCmdSeqVal3 = tbl_CmdSeqVerify[wk_iStepIdx, 3];
                    g_stCmdControl.iCmdSeqVal4 = tbl_CmdSeqVerify[wk_iStepIdx, 4];
                    break;
                // An unknown sequence kind falls through to CMD_ID_NON, which clears bWaitFlg
                // and reports success without touching the device.
                default:
                    g_stCmdControl.iCmdSeqId = CMD_ID_NON;
                    break;
            }

            // Handlers receive an empty input string and a scratch output string; the output is
            // not used after the call.
            switch (g_stCmdControl.iCmdSeqId)
            {
                //--Command STEP
                case CMD_ID_NON:
                    // CMD_ID_NON is the only step that clears bWaitFlg, and it sends nothing to
                    // the device.
                    g_stCmdControl.bWaitFlg = false;
                    iErrCode = DEF_E_ID_OK;
                    break;
                case CMD_ID_WAIT:
                    // The wait step only logs a message and returns success; any actual pause has
                    // to come from whoever calls this method.
                    backgroundWorker1.ReportProgress(-1, "Wait...\r\n");
                    iErrCode = DEF_E_ID_OK;
                    break;

                //--Read
                case CMD_ID_READ_CFG:
                    iErrCode = iCmdReadCFG(wk_InpBuf, ref wk_OutBuf);
                    break;
                case CMD_ID_READ_CTR:
                    iErrCode = iCmdReadCTR(wk_InpBuf, ref wk_OutBuf);
                    break;
                case CMD_ID_READ_CTR2:
                    iErrCode = iCmdReadCTR(wk_InpBuf, ref wk_OutBuf);
                    // Reads the region like CMD_ID_READ_CTR and then rejects the value
                    // eRegion_NON, turning a successful read into DEF_E_ID_PARAMERR.
                    if (DEF_E_ID_OK == iErrCode)
                    {
                        // int.Parse throws on non-numeric region text, so a malformed reply stops
                        // the step with an exception rather than an error code.
                        int wk_iRegion = int.Parse(g_stParamRegionalsetting.Region);
                        if (eRegion_NON == wk_iRegion)
                        {
                            // Progress value -3 is used here instead of the -1 that marks ordinary
                            // log messages.
                            backgroundWorker1.ReportProgress(-3, "CTR Error");
                            iErrCode = DEF_E_ID_PARAMERR;
                        }
                    }
                    break;
                case CMD_ID_READ_MOD:
                    iErrCode = iCmdReadMOD(wk_InpBuf, ref wk_OutBuf);
                    break;
                case CMD_ID_READ_IPR:
                    iErrCode = iCmdReadIPR(wk_InpBuf, ref wk_OutBuf);
                    break;
                case CMD_ID_READ_OPR:
                    iErrCode = iCmdReadOPR(wk_InpBuf, ref wk_OutBuf);
                    break;
                case CMD_ID_READ_OPD:
                    iErrCode = iCmdReadOPD(wk_InpBuf, ref wk_OutBuf);
                    break;
                case CMD_ID_READ_ADD:
                    iErrCode = iCmdReadADD(wk_InpBuf, ref wk_OutBuf);
                    break;
                case CMD_ID_READ_PSS:
                    iErrCode = iCmdReadPSS(wk_InpBuf, ref wk_OutBuf);
                    break;
                case CMD_ID_READ_MCM:
                    iErrCode = iCmdReadMCM(wk_InpBuf, ref wk_OutBuf);
                    break;
                case CMD_ID_READ_MCV:
                    iErrCode = iCmdReadMCV(wk_InpBuf, ref wk_OutBuf);
                    break;
                case CMD_ID_READ_DPT:
                    iErrCode = iCmdReadDPT(wk_InpBuf, ref wk_OutBuf);
                    break;
                case CMD_ID_READ_CMM:
                    iErrCode = iCmdReadCMM(wk_InpBuf, ref wk_OutBuf);
                    break;
                case CMD_ID_READ_CMS:
                    iErrCode = iCmdReadCMS(wk_InpBuf, ref wk_OutBuf);
                    break;
                case CMD_ID_READ_CMV:
                    iErrCode = iCmdReadCMV(wk_InpBuf, ref wk_OutBuf);
                    break;
                case CMD_ID_READ_HDR:
                    iErrCode = iCmdReadHDR(wk_InpBuf, ref wk_OutBuf);
                    break;
                case CMD_ID_READ_SEP:
                    iErrCode = iCmdReadSEP(wk_InpBuf, ref wk_OutBuf);
                    break;
                case CMD_ID_READ_NIP:
                    iErrCode = iCmdReadNIP(wk_InpBuf, ref wk_OutBuf);
                    break;
                case CMD_ID_READ_NGW:
                    iErrCode = iCmdReadNGW(wk_InpBuf, ref wk_OutBuf);
                    break;
                case CMD_ID_READ_NSM:
                    iErrCode = iCmdReadNSM(wk_InpBuf, ref wk_OutBuf);
                    break;
                case CMD_ID_READ_NPC:
                    iErrCode = iCmdReadNPC(wk_InpBuf, ref wk_OutBuf);
                    break;
                case CMD_ID_READ_NPN:
                    iErrCode = iCmdReadNPN(wk_InpBuf, ref wk_OutBuf);
                    break;
                case CMD_ID_READ_NDT:
                    iErrCode = iCmdReadNDT(wk_InpBuf, ref wk_OutBuf);
                    break;
                case CMD_ID_READ_CRP:
                    iErrCode = iCmdReadCRP(wk_InpBuf, ref wk_OutBuf);
                    break;
                case CMD_ID_READ_NMC:
                    iErrCode = iCmdReadNMC(wk_InpBuf, ref wk_OutBuf);
                    break;

                //--Write
                case CMD_ID_WRITE_CTR:
                    iErrCode = iCmdWriteCTR(wk_InpBuf, ref wk_OutBuf);
                    break;
                case CMD_ID_WRITE_CTR2:
                    // The region is written only when the two structures disagree; when they are
                    // equal the step succeeds without any exchange.
                    if (g_stParamRegionalsetting.Region != g_stWorksRegionalsetting.Region)
                    {
                        iErrCode = iCmdWriteCTR(wk_InpBuf, ref wk_OutBuf);
                    }
                    else
                    {
                        iErrCode = DEF_E_ID_OK;
                    }
                    break;
                case CMD_ID_WRITE_MOD:
                    iErrCode = iCmdWriteMOD(wk_InpBuf, ref wk_OutBuf);
                    break;
                // Forces the mode in g_stWorksOperationMode to "0" before writing it, so the value
                // loaded into that structure is overwritten for later steps too.
                case CMD_ID_WRITE_MOD_0:
                    g_stWorksOperationMode.MODE = "0";
                    iErrCode = iCmdWriteMOD(wk_InpBuf, ref wk_OutBuf);
                    break;
                // Forces the mode in g_stWorksOperationMode to "1" before writing it, again
                // changing the shared structure, not only the frame.
                case CMD_ID_WRITE_MOD_1:
                    g_stWorksOperationMode.MODE = "1";
                    iErrCode = iCmdWriteMOD(wk_InpBuf, ref wk_OutBuf);
                    break;
                // Sets the mode to "0" and sends it, but the exchange result is discarded and the
                // step always reports DEF_E_ID_OK.
                case CMD_ID_WRITE_MOD_2:
                    g_stWorksOperationMode.MODE = "0";
                    iErrCode = iCmdWriteMOD(wk_InpBuf, ref wk_OutBuf);
                    iErrCode = DEF_E_ID_OK;
                    break;
                case CMD_ID_WRITE_IPR:
                    // When both master alignment values are "1" no input resolution command is
                    // sent and iErrCode keeps its initial DEF_E_ID_OK, so the step counts as done.
                    if ((g_stParamMasterAlignment.Master == "1") &&
                        (g_stWorksMasterAlignment.Master == "1"))
                    {

                    }
                    else
                    {
                        iErrCode = iCmdWriteIPR(wk_InpBuf, ref wk_OutBuf);
                    }
                    break;
                case CMD_ID_WRITE_OPR:
                    // Same rule as the input resolution step: both master alignment values equal
                    // to "1" skip the output resolution write and report success.
                    if ((g_stParamMasterAlignment.Master == "1") &&
                        (g_stWorksMasterAlignment.Master == "1"))
                    {

                    }
                    else
                    {
                        iErrCode = iCmdWriteOPR(wk_InpBuf, ref wk_OutBuf);
                    }
                    break;
                case CMD_ID_WRITE_OPD:
                    iErrCode = iCmdWriteOPD(wk_InpBuf, ref wk_OutBuf);
                    break;
                case CMD_ID_WRITE_ADD:
                    iErrCode = iCmdWriteADD(wk_InpBuf, ref wk_OutBuf);
                    break;
                case CMD_ID_WRITE_PSS:
                    iErrCode = iCmdWritePSS(wk_InpBuf, ref wk_OutBuf);
                    break;
                case CMD_ID_WRITE_MCM:
                    iErrCode = iCmdWriteMCM(wk_InpBuf, ref wk_OutBuf);
                    break;
                case CMD_ID_WRITE_MCM2:
                    // Writes the master alignment only when the two structures disagree; a
                    // successful write sets bMasterChgFlg, which the following
                    // CMD_ID_WRITE_MCM_SAV step reads.
                    if (g_stParamMasterAlignment.Master != g_stWorksMasterAlignment.Master)
                    {
                        iErrCode = iCmdWriteMCM(wk_InpBuf, ref wk_OutBuf);
                        if (DEF_E_ID_OK == iErrCode)
                        {
                            g_stCmdControl.bMasterChgFlg = true;
                        }
                    }
                    else
                    {
                        iErrCode = DEF_E_ID_OK;
                    }
                    break;
                case CMD_ID_WRITE_MCM_SAV:
                    // Saves only if an earlier step changed the master alignment; with no change
                    // the step reports success without touching the device.
                    if (g_stCmdControl.bMasterChgFlg == true)
                    {
                        iErrCode = iCmdWriteSAV(wk_InpBuf, ref wk_OutBuf);
                        if (iErrCode == DEF_E_ID_OK)
                        {
                            // A successful save returns DEF_E_ID_MCM_CHG_STOP instead of
                            // DEF_E_ID_OK, so the returned code tells the caller that a master
                            // change was saved.
                            iErrCode = DEF_E_ID_MCM_CHG_STOP;
                        }
                    }
                    else
                    {
                        iErrCode = DEF_E_ID_OK;
                    }
                    break;
                case CMD_ID_WRITE_MCV:
                    iErrCode = iCmdWriteMCV(wk_InpBuf, ref wk_OutBuf);
                    break;
                case CMD_ID_WRITE_DPT:
                    iErrCode = iCmdWriteDPT(wk_InpBuf, ref wk_OutBuf);
                    break;
                case CMD_ID_WRITE_CMM:
                    iErrCode = iCmdWriteCMM(wk_InpBuf, ref wk_OutBuf);
                    break;
                case CMD_ID_WRITE_CMS:
                    iErrCode = iCmdWriteCMS(wk_InpBuf, ref wk_OutBuf);
                    break;
                case CMD_ID_WRITE_CMV:
                    iErrCode = iCmdWriteCMV(wk_InpBuf, ref wk_OutBuf);
                    break;
                case CMD_ID_WRITE_HDR:
                    iErrCode = iCmdWriteHDR(wk_InpBuf, ref wk_OutBuf);
                    break;
                case CMD_ID_WRITE_SEP:
                    iErrCode = iCmdWriteSEP(wk_InpBuf, ref wk_OutBuf);
                    break;
                case CMD_ID_WRITE_NIP:
                    iErrCode = iCmdWriteNIP(wk_InpBuf, ref wk_OutBuf);
                    break;
                case CMD_ID_WRITE_NGW:
                    iErrCode = iCmdWriteNGW(wk_InpBuf, ref wk_OutBuf);
                    break;
                case CMD_ID_WRITE_NSM:
                    iErrCode = iCmdWriteNSM(wk_InpBuf, ref wk_OutBuf);
                    break;
                case CMD_ID_WRITE_NPC:
                    iErrCode = iCmdWriteNPC(wk_InpBuf, ref wk_OutBuf);
                    break;
                case CMD_ID_WRITE_NPN:
                    iErrCode = iCmdWriteNPN(wk_InpBuf, ref wk_OutBuf);
                    break;
                case CMD_ID_WRITE_NDT:
                    iErrCode = iCmdWriteNDT(wk_InpBuf, ref wk_OutBuf);
                    break;
                case CMD_ID_WRITE_CRP:
                    iErrCode = iCmdWriteCRP(wk_InpBuf, ref wk_OutBuf);
                    break;
                case CMD_ID_WRITE_CRP_ON:
                    // Sends the constant response setting 1 regardless of the loaded values.
                    iErrCode = iCmdWriteCRP_ON(wk_InpBuf, ref wk_OutBuf);
                    break;
                case CMD_ID_WRITE_CRP_BAK:
                    // Sends the response setting from g_stParamResponseSetting, the value kept
                    // from the structure filled before the write sequence.
                    iErrCode = iCmdWriteCRP_BAK(wk_InpBuf, ref wk_OutBuf);
                    break;
                case CMD_ID_WRITE_SAV:
                    iErrCode = iCmdWriteSAV(wk_InpBuf, ref wk_OutBuf);
                    break;
                case CMD_ID_WRITE_SAV_RESNO:
                    // Sends the save command but overwrites its result with DEF_E_ID_OK, so a
                    // failed save at this step does not show in the return value.
                    iErrCode = iCmdWriteSAV(wk_InpBuf, ref wk_OutBuf);
                    iErrCode = DEF_E_ID_OK;
                    break;

                //--Verify
                case CMD_ID_VERIFY_CTR:
                    // Every verify step follows this pattern: read the setting from the device
                    // first and compare only when the read succeeded, so a read error is returned
                    // as is and no verify message is logged for that step.
                    iErrCode = iCmdReadCTR(wk_InpBuf, ref wk_OutBuf);
                    if (DEF_E_ID_OK == iErrCode)
                    {
                        iErrCode = iCmdVerifyCTR(wk_InpBuf, ref wk_OutBuf);
                    }
                    break;
                case CMD_ID_VERIFY_MOD:
                    iErrCode = iCmdReadMOD(wk_InpBuf, ref wk_OutBuf);
                    if (DEF_E_ID_OK == iErrCode)
                    {
                        iErrCode = iCmdVerifyMOD(wk_InpBuf, ref wk_OutBuf);
                    }
                    break;
                case CMD_ID_VERIFY_IPR:
                    iErrCode = iCmdReadIPR(wk_InpBuf, ref wk_OutBuf);
                    if (DEF_E_ID_OK == iErrCode)
                    {
                        iErrCode = iCmdVerifyIPR(wk_InpBuf, ref wk_OutBuf);
                    }
                    break;
                case CMD_ID_VERIFY_OPR:
                    iErrCode = iCmdReadOPR(wk_InpBuf, ref wk_OutBuf);
                    if (DEF_E_ID_OK == iErrCode)
                    {
                        iErrCode = iCmdVerifyOPR(wk_InpBuf, ref wk_OutBuf);
                    }
                    break;
                case CMD_ID_VERIFY_OPD:
                    iErrCode = iCmdReadOPD(wk_InpBuf, ref wk_OutBuf);
                    if (DEF_E_ID_OK == iErrCode)
                    {
                        iErrCode = iCmdVerifyOPD(wk_InpBuf, ref wk_OutBuf);
                    }
                    break;
                case CMD_ID_VERIFY_ADD:
                    iErrCode = iCmdReadADD(wk_InpBuf, ref wk_OutBuf);
                    if (DEF_E_ID_OK == iErrCode)
                    {
                        iErrCode = iCmdVerifyADD(wk_InpBuf, ref wk_OutBuf);
                    }
                    break;
                case CMD_ID_VERIFY_PSS:
                    iErrCode = iCmdReadPSS(wk_InpBuf, ref wk_OutBuf);
                    if (DEF_E_ID_OK == iErrCode)
                    {
                        iErrCode = iCmdVerifyPSS(wk_InpBuf, ref wk_OutBuf);
                    }
                    break;
                case CMD_ID_VERIFY_MCM:
                    iErrCode = iCmdReadMCM(wk_InpBuf, ref wk_OutBuf);
                    if (DEF_E_ID_OK == iErrCode)
                    {
                        iErrCode = iCmdVerifyMCM(wk_InpBuf, ref wk_OutBuf);
                    }
                    break;
                case CMD_ID_VERIFY_MCV:
                    iErrCode = iCmdReadMCV(wk_InpBuf, ref wk_OutBuf);
                    if (DEF_E_ID_OK == iErrCode)
                    {
                        iErrCode = iCmdVerifyMCV(wk_InpBuf, ref wk_OutBuf);
                    }
                    break;
                case CMD_ID_VERIFY_DPT:
                    iErrCode = iCmdReadDPT(wk_InpBuf, ref wk_OutBuf);
                    if (DEF_E_ID_OK == iErrCode)
                    {
                        iErrCode = iCmdVerifyDPT(wk_InpBuf, ref wk_OutBuf);
                    }
                    break;
                case CMD_ID_VERIFY_CMM:
                    iErrCode = iCmdReadCMM(wk_InpBuf, ref wk_OutBuf);
                    if (DEF_E_ID_OK == iErrCode)
                    {
                        iErrCode = iCmdVerifyCMM(wk_InpBuf, ref wk_OutBuf);
                    }
                    break;
                case CMD_ID_VERIFY_CMS:
                    iErrCode = iCmdReadCMS(wk_InpBuf, ref wk_OutBuf);
                    if (DEF_E_ID_OK == iErrCode)
                    {
                        iErrCode = iCmdVerifyCMS(wk_InpBuf, ref wk_OutBuf);
                    }
                    break;
                case CMD_ID_VERIFY_CMV:
                    iErrCode = iCmdReadCMV(wk_InpBuf, ref wk_OutBuf);
                    if (DEF_E_ID_OK == iErrCode)
                    {
                        iErrCode = iCmdVerifyCMV(wk_InpBuf, ref wk_OutBuf);
                    }
                    break;
                case CMD_ID_VERIFY_HDR:
                    iErrCode = iCmdReadHDR(wk_InpBuf, ref wk_OutBuf);
                    if (DEF_E_ID_OK == iErrCode)
                    {
                        iErrCode = iCmdVerifyHDR(wk_InpBuf, ref wk_OutBuf);
                    }
                    break;
                case CMD_ID_VERIFY_SEP:
                    iErrCode = iCmdReadSEP(wk_InpBuf, ref wk_OutBuf);
                    if (DEF_E_ID_OK == iErrCode)
                    {
                        iErrCode = iCmdVerifySEP(wk_InpBuf, ref wk_OutBuf);
                    }
                    break;
                case CMD_ID_VERIFY_NIP:
                    iErrCode = iCmdReadNIP(wk_InpBuf, ref wk_OutBuf);
                    if (DEF_E_ID_OK == iErrCode)
                    {
                        iErrCode = iCmdVerifyNIP(wk_InpBuf, ref wk_OutBuf);
                    }
                    break;
                case CMD_ID_VERIFY_NGW:
                    iErrCode = iCmdReadNGW(wk_InpBuf, ref wk_OutBuf);
                    if (DEF_E_ID_OK == iErrCode)
                    {
                        iErrCode = iCmdVerifyNGW(wk_InpBuf, ref wk_OutBuf);
                    }
                    break;
                case CMD_ID_VERIFY_NSM:
                    iErrCode = iCmdReadNSM(wk_InpBuf, ref wk_OutBuf);
                    if (DEF_E_ID_OK == iErrCode)
                    {
                        iErrCode = iCmdVerifyNSM(wk_InpBuf, ref wk_OutBuf);
                    }
                    break;
                case CMD_ID_VERIFY_NPC:
                    iErrCode = iCmdReadNPC(wk_InpBuf, ref wk_OutBuf);
                    if (DEF_E_ID_OK == iErrCode)
                    {
                        iErrCode = iCmdVerifyNPC(wk_InpBuf, ref wk_OutBuf);
                    }
                    break;
                case CMD_ID_VERIFY_NPN:
                    iErrCode = iCmdReadNPN(wk_InpBuf, ref wk_OutBuf);
                    if (DEF_E_ID_OK == iErrCode)
                    {
                        iErrCode = iCmdVerifyNPN(wk_InpBuf, ref wk_OutBuf);
                    }
                    break;
                case CMD_ID_VERIFY_NDT:
                    iErrCode = iCmdReadNDT(wk_InpBuf, ref wk_OutBuf);
                    if (DEF_E_ID_OK == iErrCode)
                    {
                        iErrCode = iCmdVerifyNDT(wk_InpBuf, ref wk_OutBuf);
                    }
                    break;
                case CMD_ID_VERIFY_CRP:
                    iErrCode = iCmdReadCRP(wk_InpBuf, ref wk_OutBuf);
                    if (DEF_E_ID_OK == iErrCode)
                    {
                        iErrCode = iCmdVerifyCRP(wk_InpBuf, ref wk_OutBuf);
                    }
                    break;
                default:
                    // A command id with no case here returns DEF_E_ID_IRREG; the step counter
                    // still advances below.
                    iErrCode = DEF_E_ID_IRREG;
                    break;
            }


            // The counter stops at iCmdSeqStepMax: with a maximum of 3, step 2 moves to 3, and
            // step 3 stays at 3, so calling again after the last step repeats that step's row.
            if (g_stCmdControl.iCmdSeqStepMax > g_stCmdControl.iCmdSeqStep)
            {
                g_stCmdControl.iCmdSeqStep++;
            }
            else
            {
                //当該コマンドシーケンス処理完了

            }

            return iErrCode;
        }
    }
}
