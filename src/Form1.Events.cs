/*
 * Handles the main window of a tool that moves MG80 parameters between this PC and a unit over
 * TCP. It connects and disconnects, reads the unit's parameters into an XML file, writes a chosen
 * XML file to the unit, and verifies a file against the unit. Each transfer button fills the
 * shared g_stCmdControl sequence state, opens the Form2 progress window and starts
 * backgroundWorker1. The worker calls iMG80CmdFunctions in a loop over the socket's stream and
 * reports progress. The completion handler then reports the outcome on the UI thread, saves read
 * data to XML and re-enables the controls. Parameter files load into the g_stWorks* set, which is
 * reset to defaults first, and every step is logged both to the list box and to LogFile.txt beside
 * the executable.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Runtime.InteropServices;

namespace MG80ParameterTransferTool
{
    public partial class Form1 : Form
    {
        #region"MyRegion Form Initialize)"
        /// <summary>
        /// Fills both parameter sets, g_stParam* and g_stWorks*, with defaults before Form1_Load
        /// runs, so every entry has a value even if no file is ever read. The address box shows
        /// strCmdIpAdr, and Form1_Load then disables it, so it only displays the address.
        /// </summary>
        public Form1()
        {
            InitializeComponent();
            txtIPAdr.Text = strCmdIpAdr;
            vAlldefaultParam();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            //多重起動チェック
            string strName = System.Diagnostics.Process.GetCurrentProcess().ProcessName;

            // Counts the processes that share this executable's process name. More than one means
            // another copy is already running, so this one shows an error and exits without
            // setting up paths or the log file.
            if (System.Diagnostics.Process.GetProcessesByName(strName).Length > 1)
            {
                MessageBox.Show(
                    LOG_MSG_DOUBLE_APP_ERR,
                    LOG_MSG_ERR_TITLE,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error
                    );
                Application.Exit();
            }
            else
            {
                AppPath = Application.ExecutablePath;
                // Removing the executable's file name leaves its folder with the trailing
                // backslash, to which LogFile.txt and the ini name are appended. Only that exact
                // file name is stripped, so under any other name AppPath keeps the whole
                // executable path.
                AppPath = AppPath.Replace("MG80NE_ParameterTransferTool.exe", "");

                LogFileName = (AppPath + "LogFile.txt");

                //LogFileが無ければ作成する
                if (File.Exists(LogFileName))
                {

                }
                else
                {
                    // The empty log file has to exist because Addlog only appends to an existing
                    // file and never creates one.
                    using (FileStream fs = File.Create(LogFileName))
                    {

                    }
                }
                // Starts in the disconnected layout: only Connect is usable, and the operation
                // group stays disabled until FormBtnConnect(true) runs.
                txtIPAdr.Enabled = false;
                btnConnect.Enabled = true;
                btnConnect.Visible = true;
                btnDisConnect.Visible = false;
                chkSetMacAdr.Checked = false;
                grpBoxOpe.Enabled = false;

                string strIni = (AppPath + "MG80NE_ParameterTransferTool.ini");
                // Only the presence of the ini file is checked, not its content. With it, the
                // window is widened to 950 and Verify is shown; without it, the 650-wide window
                // hides and disables Verify.
                if (File.Exists(strIni))
                {
                    Size = new System.Drawing.Size(950, 530);
                    btnVerifyParam.Enabled = true;
                    btnVerifyParam.Visible = true;
                }
                else
                {
                    Size = new System.Drawing.Size(650, 530);
                    btnVerifyParam.Enabled = false;
                    btnVerifyParam.Visible = false;
                }
            }
        }

        private void Form1_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing the window releases the stream and socket through the same teardown as the
            // Disconnect button.
            vSubDisconnect();
        }

        #endregion
        #region MyRegion Event [Button Connect / Disconnect]"
        /// <summary>
        /// Connects only when this PC has an address containing "192.168.1". The unit is reached at
        /// strCmdIpAdr (App.config UnitIPAddress, TCP_CMD_IP_ADR by default) and TCP_CMD_PORT.
        /// </summary>
        private void btnConnect_Click(object sender, EventArgs e)
        {
            try
            {
                // Disabled at once so a second click can't start another connect while this one
                // runs.
                btnConnect.Enabled = false;

                bool bFind = false;
                //自身のIP通知
                string hostName = Dns.GetHostName();
                IPAddress[] ipAdrList = Dns.GetHostAddresses(hostName);
                foreach (IPAddress ipAdr in ipAdrList)
                {
                    string strIP = ipAdr.ToString();
                    if (strIP.Contains("192.168.1"))
                    {
                        MyIpAdr = strIP;
                        bFind = true;
                    }
                }

                // With no matching local address the unit is never contacted, and the button is
                // re-enabled so the user can retry after changing the PC's network setup.
                if (bFind == false)
                {
                    btnConnect.Enabled = true;
                    Addlog(LOG_MSG_ERR_CONNECT);
                    MessageBox.Show(LOG_MSG_ERR_MY_IPADR, LOG_MSG_ERR_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                //TCPクライアント
                if (objSck == null)
                {
                    // This TcpClient constructor connects to strCmdIpAdr on TCP_CMD_PORT as it is
                    // created and throws if it cannot, which lands in the catch below. After it
                    // succeeds, Connected is true, so the else branch below switches the layout.
                    objSck = new TcpClient(strCmdIpAdr,TCP_CMD_PORT);
                }

                //Conneck
                if (objSck.Connected == false)
                {
                    // Reached only when a client object already exists but reports that it is not
                    // connected.
                    objSck.Connect(strCmdIpAdr, TCP_CMD_PORT);
                    if (objSck.Connected)
                    {
                        // UpdateBtnConnect passes control to FormBtnConnect, which sets
                        // bConnectFlg and enables the operation group.
                        UpdateBtnConnect(true);
                    }
                    else
                    {
                        Addlog(LOG_MSG_ERR_CONNECT);
                        MessageBox.Show(LOG_MSG_ERR_CONNECT, LOG_MSG_ERR_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                else
                {
                    UpdateBtnConnect(true);
                }
            }
            catch (Exception ex)
            {
                // Any exception here, from name lookup or from a refused or timed-out connection,
                // only re-enables Connect and logs the message; no dialog is shown.
                btnConnect.Enabled = true;
                Addlog(ex.Message);
            }
        }
        private void btnDisConnect_Click(object sender, EventArgs e)
        {
            try
            {
                // The connection is closed only after the user confirms with OK; Cancel leaves
                // everything as it was.
                DialogResult result = MessageBox.Show(LOG_MSG_CONFRM_DISCONNECT, LOG_MSG_CONFRM_TITLE, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);

                if (DialogResult.OK == result)
                {
                    vSubDisconnect();
                    Addlog(LOG_MSG_DISCONNECT);
                }
            }
            catch (Exception ex)
            {
                Addlog(ex.Message);
            }
        }

        /// <summary>
        /// Shared teardown used by the Disconnect button, window closing, the timer and the
        /// worker's completion handler. It closes the stream before the client that owns it and
        /// returns the UI to the disconnected layout. bConnectFlg is not changed here; only
        /// FormBtnConnect sets it.
        /// </summary>
        private void vSubDisconnect()
        {
            try
            {
                // objStm is the stream taken in backgroundWorker1_DoWork, so it is null when no
                // transfer has run on this connection.
                if (objStm != null)
                {
                    objStm.Close();
                    objStm = null;
                }

                if (objSck != null)
                {
                    // The socket is closed even when it was no longer connected, so its handle is
                    // released, and the field is nulled so a stale client is never reused.
                    objSck.Close();
                    objSck = null;
                }

                // Mirrors the layout of FormBtnConnect(false) but logs nothing, because callers
                // log their own message.
                btnConnect.Enabled = true;
                btnConnect.Visible = true;
                btnDisConnect.Visible = false;
                grpBoxOpe.Enabled = false;

            }
            catch (Exception ex)
            {
                Addlog(ex.Message);
            }
        }
        #endregion

        #region MyRegion Event [Button Read / Write]"
        private void btnGetParam_Click(object sender, EventArgs e)
        {
            try
            {
                //二重起動防止
                if (form2Instance == null || form2Instance.IsDisposed)
                {
                    // A live Form2 means a transfer is still running, since the completion handler
                    // closes it and nulls the field. This guard therefore allows only one worker
                    // run at a time.
                    form2Instance = new Form2();
                    form2Instance.Show();

                    // The operation group and Disconnect stay disabled while the worker uses the
                    // socket; backgroundWorker1_RunWorkerCompleted turns them back on.
                    grpBoxOpe.Enabled = false;
                    btnDisConnect.Enabled = false;

                    // The sequence state must be filled before RunWorkerAsync, because the worker
                    // reads it from another thread as soon as it starts. It is set to step 0, a
                    // step count equal to tbl_CmdSeqRead's first dimension, kind READ and result
                    // OK. bWaitFlg is set true so the worker's loop runs.
                    g_stCmdControl.iCmdSeqStep = 0;
                    g_stCmdControl.iCmdSeqStepMax = tbl_CmdSeqRead.GetLength(0);
                    g_stCmdControl.iCmdSeqKind = CMD_SEQ_KIND_READ;
                    g_stCmdControl.iCmdSeqResult = DEF_E_ID_OK;
                    g_stCmdControl.bWaitFlg = true;

                    Addlog(LOG_MSG_START_READ);

                    // The argument is not read by DoWork; the worker works from g_stCmdControl
                    // alone.
                    backgroundWorker1.RunWorkerAsync(100);

                }
                else
                {
                    // Reached when the progress window from another transfer is still open.
                    Addlog(LOG_MSG_FAILE_READ);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only logged, including the one RunWorkerAsync throws if the
                // worker is still busy.
                Addlog(LOG_MSG_FAILE_READ + ex.Message);
            }
        }

        private void btnSetParam_Click(object sender, EventArgs e)
        {
            int iRtn;

            try
            {
                // Cleared first so a cancelled dialog never leaves the previous file's name in
                // ParamFileName.
                ParamFileName = null;
                //ファイル取得位置
                OpenFileDialog dialog = new OpenFileDialog();
                dialog.InitialDirectory = "C:\\";
                dialog.FileName = OPEN_DLOG_FILENAME;
                dialog.Filter = "XML File(*.xml)|*.xml";//拡張子によるフィルタ指定
                dialog.Title = OPEN_DLOG_TITLE;     //ダイアログタイトル
                dialog.RestoreDirectory = true;

                if (dialog.ShowDialog()==DialogResult.OK)
                {
                    ParamFileName = dialog.FileName;
                }
                else
                {
                    // Cancelling the file choice ends the write before anything is reset or read.
                    MessageBox.Show(LOG_MSG_CANCEL, LOG_MSG_FINISH_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                //ファイル読み込み
                vSetDefaultWorks();

                // g_stWorks* was reset just above, so if reading stops partway, the fields not yet
                // read keep their defaults. Any failure inside iReadParamFile returns -1 and ends
                // the write here.
                iRtn = iReadParamFile();
                if (iRtn != 0)
                {
                    Addlog(LOG_MSG_OPEN_PARAMFILE_NG);
                    MessageBox.Show(LOG_MSG_OPEN_PARAMFILE_NG, LOG_MSG_ERR_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                //ファイル修正
                iRtn = iChkParamFile();
                // iChkParamFile checks the loaded values, and any non-zero result is reported with
                // the same message as a read failure.
                if (iRtn != 0)
                {
                    Addlog(LOG_MSG_OPEN_PARAMFILE_NG);
                    MessageBox.Show(LOG_MSG_OPEN_PARAMFILE_NG, LOG_MSG_ERR_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                Addlog(LOG_MSG_OPEN_PARAMFILE_OK);

                //MAC指定確認
                if (g_stCmdControl.bWriteMACFlg)
                {
                    // This extra confirmation appears only while bWriteMACFlg is set. Cancel here,
                    // or at the next dialog, ends the write before the progress window opens.
                    DialogResult result = MessageBox.Show(LOG_MSG_CONFRM_WRITE_MAC, LOG_MSG_CONFRM_TITLE, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                    if(DialogResult.OK != result)
                    {
                        MessageBox.Show(LOG_MSG_CANCEL, LOG_MSG_FINISH_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }
                //設定値
                DialogResult result2 = MessageBox.Show(LOG_MSG_CONFRM_WRITE_PARAM, LOG_MSG_CONFRM_TITLE, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                if(DialogResult.OK != result2)
                {
                    MessageBox.Show(LOG_MSG_CANCEL, LOG_MSG_FINISH_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                //二重起動防止
                if (form2Instance == null || form2Instance.IsDisposed)
                {
                    form2Instance = new Form2();
                    form2Instance.Show();
                    grpBoxOpe.Enabled = false;
                    btnDisConnect.Enabled = false;

                    g_stCmdControl.iCmdSeqStep = 0;
                    // The step count comes from tbl_CmdSeqWrite, so progress is measured against
                    // the write sequence.
                    g_stCmdControl.iCmdSeqStepMax = tbl_CmdSeqWrite.GetLength(0);
                    g_stCmdControl.iCmdSeqKind = CMD_SEQ_KIND_WRITE;
                    g_stCmdControl.iCmdSeqResult = DEF_E_ID_OK;
                    g_stCmdControl.bWaitFlg = true;
                    // Cleared for each write. For writes only, the completion handler treats
                    // DEF_E_ID_MCM_CHG_STOP as an outcome of its own.
                    g_stCmdControl.bMasterChgFlg = false;

                    Addlog(LOG_MSG_START_WRITE);

                    backgroundWorker1.RunWorkerAsync(100);
                }
                else
                {
                    Addlog("Failure to parameter File(PC->MG80).\r\n::Do not open progress bar");
                }
            }
            catch (Exception ex)
            {
                Addlog("Failure to parameter File(PC->MG80).\r\n::" + ex.Message);
            }
        }
        private void btnVerifyParam_Click( object sender, EventArgs e )
        {
            int iRtn;

            try
            {
                // Verify goes through the same file steps as a write but asks for no confirmation
                // before starting.
                ParamFileName = null;
                //ファイル取得位置
                OpenFileDialog dialog = new OpenFileDialog();
                dialog.InitialDirectory = "C:\\";
                dialog.FileName = OPEN_DLOG_FILENAME;
                dialog.Filter = "XML File(*.xml)|*.xml";//拡張子によるフィルタ指定
                dialog.Title = OPEN_DLOG_TITLE;     //ダイアログタイトル
                dialog.RestoreDirectory = true;

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    ParamFileName = dialog.FileName;
                }
                else
                {
                    MessageBox.Show(LOG_MSG_CANCEL, LOG_MSG_FINISH_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                //ファイル読み込み

                vSetDefaultWorks();

                iRtn = iReadParamFile();
                if (iRtn != 0)
                {
                    Addlog(LOG_MSG_OPEN_PARAMFILE_NG);
                    MessageBox.Show(LOG_MSG_OPEN_PARAMFILE_NG, LOG_MSG_ERR_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                //ファイル修正
                iRtn = iChkParamFile();
                if (iRtn != 0)
                {
                    Addlog(LOG_MSG_OPEN_PARAMFILE_NG);
                    MessageBox.Show(LOG_MSG_OPEN_PARAMFILE_NG, LOG_MSG_ERR_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                Addlog(LOG_MSG_OPEN_PARAMFILE_OK);

                //二重起動防止
                if (form2Instance == null || form2Instance.IsDisposed)
                {
                    // Unlike read and write, this path does not disable the Disconnect button
                    // before the worker starts.
                    form2Instance = new Form2();
                    form2Instance.Show();
                    grpBoxOpe.Enabled = false;

                    g_stCmdControl.iCmdSeqStep = 0;
                    // The step count comes from tbl_CmdSeqVerify, so progress is measured against
                    // the verify sequence.
                    g_stCmdControl.iCmdSeqStepMax = tbl_CmdSeqVerify.GetLength(0);
                    g_stCmdControl.iCmdSeqKind = CMD_SEQ_KIND_VERIFY;
                    g_stCmdControl.iCmdSeqResult = DEF_E_ID_OK;
                    g_stCmdControl.bWaitFlg = true;

                    Addlog(LOG_MSG_START_VERIFY);
                    backgroundWorker1.RunWorkerAsync(100);
                }
                else
                {
                    Addlog("Failure to verify parameter.\r\n::Do not open progress bar");
                }

            }
            catch (Exception ex)
            {
                Addlog("Failure to verify parameter.\r\n::" + ex.Message);
            }
        }
        private void chkSetMacAdr_CheckedChanged(object sender, EventArgs e)
        {
            // Each change of the box flips bWriteMACFlg instead of copying Checked.
            // btnSetParam_Click reads the flag to decide whether to show the
            // LOG_MSG_CONFRM_WRITE_MAC confirmation.
            g_stCmdControl.bWriteMACFlg = g_stCmdControl.bWriteMACFlg == true ? false : true;
        }
        #endregion

        #region MyRegion Method"

        //デリゲート作成（Close / Openコントロールのスレッドセーフな呼出し
        internal void FormBtnConnect(bool flg)
        {
            // Sets bConnectFlg and switches between the connected layout (Disconnect shown,
            // operation group enabled) and the disconnected one, logging in both cases. It touches
            // controls, so it must run on the UI thread.
            if (flg)
            {
                bConnectFlg = true;
                btnConnect.Enabled = false;
                btnConnect.Visible = false;
                btnDisConnect.Visible = true;
                grpBoxOpe.Enabled = true;
                Addlog(LOG_MSG_CONNECT);
            }
            else
            {
                bConnectFlg = false;
                btnConnect.Enabled = true;
                btnConnect.Visible = true;
                btnDisConnect.Visible = false;
                grpBoxOpe.Enabled = false;
                Addlog(LOG_MSG_DISCONNECT);
            }
        }
        private void UpdateBtnConnect(bool bFlg)
        {
            // Control.Invoke runs FormBtnConnect on the UI thread and waits for it to finish. When
            // called from the UI thread, as in btnConnect_Click, the delegate simply runs
            // directly.
            this.Invoke(new btnConnectDelegate(FormBtnConnect), new object[] { bFlg });
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // The timer stops itself on its first tick, so the check runs once each time the timer
            // is enabled. It disconnects only if no successful connect has set bConnectFlg.
            timer1.Enabled = false;
            if (bConnectFlg == false)
            {
                vSubDisconnect();
                Addlog(LOG_MSG_UDP_TIMOUT);
            }
        }

        #endregion

        #region MyRegion Event [backgroundWorker Event]"

        //時間が掛る処理
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // objSck is set only by btnConnect_Click; if it is null, this access throws and
                // the catch below records DEF_E_ID_IRREG. The stream is kept in objStm so
                // vSubDisconnect can close it later.
                if (objSck.Connected)
                {
                    objStm = objSck.GetStream();
                    // Each pass makes one call to iMG80CmdFunctions. The loop ends only once
                    // bWaitFlg is false, which in this method happens only when a call returns
                    // something other than DEF_E_ID_OK or DEF_E_ID_RESERR.
                    while (g_stCmdControl.bWaitFlg == true)
                    {
                        int iRtn = iMG80CmdFunctions();

                        if (iRtn!=DEF_E_ID_OK && iRtn!=DEF_E_ID_RESERR) //No reaction and reception incompleion
                        {
                            // That return code becomes the sequence result, which
                            // RunWorkerCompleted reports.
                            g_stCmdControl.iCmdSeqResult = iRtn;
                            g_stCmdControl.bWaitFlg = false;
                        }
                        // Progress is steps done divided by steps in the sequence. For example,
                        // step 3 of 12 gives 0.25, shown as 25%. The cast truncates, so 7 of 12
                        // gives 58, not 58.3.
                        double dRate = (double)g_stCmdControl.iCmdSeqStep / g_stCmdControl.iCmdSeqStepMax;

                        // The percent travels as a string in UserState under code -2, and
                        // ProgressChanged parses it back. Negative codes select a message kind
                        // rather than acting as progress values.
                        int iSendPer = (int)(dRate * 100);
                        //進捗状況通知
                        backgroundWorker1.ReportProgress(-2,iSendPer.ToString());

                        // The short sleep keeps the loop from spinning flat out between commands.
                        Thread.Sleep(10);
                    }
                    // Returning leaves e.Result unset, because the completion handler reads only
                    // g_stCmdControl.
                    return;
                }
                else
                {
                    // If the client is no longer connected, the run ends at once with
                    // DEF_E_ID_TCP_CONERR, and the socket is not touched here.
                    e.Result = null;
                    g_stCmdControl.iCmdSeqResult = DEF_E_ID_TCP_CONERR;
                    g_stCmdControl.bWaitFlg = false;
                }
            }
            catch
            {
                // Any exception ends the run with DEF_E_ID_IRREG and disposes the client. The
                // completion handler sees that result and calls vSubDisconnect, which closes the
                // stream and resets the UI.
                e.Result = null;
                g_stCmdControl.iCmdSeqResult = DEF_E_ID_IRREG;
                g_stCmdControl.bWaitFlg = false;
                if (objSck!=null)
                {
                    objSck.Dispose();
                    objSck = null;
                }
            }

        }
        //送信する状態に変わった
        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Runs on the UI thread, so it may touch lstLog and Form2. Code -1 carries free log
            // text, -2 a percent string, and -3 logs LOG_MSG_PARAM_CTR_NG.
            switch (e.ProgressPercentage)
            {
                case -1:
                    Addlog((string)e.UserState);  //ログ表示　自由記入を送信する
                    break;
                case -2:
                    int iPersent = int.Parse((string)e.UserState);
                    // Clamped so that a step count past the end never shows more than 100%.
                    if (100 <= iPersent)
                        iPersent = 100;
                    form2Instance.ProgressBarVal = iPersent;
                    form2Instance.lblProgressText = iPersent.ToString()+"%";
                    break;
                case -3:
                    Addlog(LOG_MSG_PARAM_CTR_NG);
                    break;
            }
        }
        //全部処理が終わった
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {

                // The progress window is closed and the field nulled first, and that null is what
                // lets the next button press start a new transfer.
                form2Instance.Close();
                form2Instance = null;   //バーを開いていない

                switch (g_stCmdControl.iCmdSeqKind)
                {
                    case CMD_SEQ_KIND_READ:
                        if (DEF_E_ID_OK == g_stCmdControl.iCmdSeqResult)
                        {
                            Addlog(LOG_MSG_SUCCESS_READ);

                            //MACアドレスを元にXMLファイル名作成
                            string[] list = g_stParamMachineInfo.MAC.Split(':');
                            // Colons are removed from the MAC to build the file name, so
                            // AA:BB:CC:DD:EE:FF becomes AABBCCDDEEFF. A MAC written with hyphens
                            // has no colon, so Split returns it whole and it passes through
                            // unchanged.
                            string strMacAdr = "";

                            for (int j=0;j<list.Length;j++)
                            {
                                strMacAdr += list[j];
                            }

                            //MACアドレスに日時追加
                            DateTime t = DateTime.Now;
                            // The timestamp makes each suggested name unique to the second, in the
                            // form AABBCCDDEEFF_yyyyMMdd_HHmmss.xml with the current date and time
                            // filled in.
                            strXMLFileName = strMacAdr + "_" + t.ToString("yyyyMMdd_HHmmss") + ".xml";

                            //名前を付けて保存
                            SaveFileDialog fDialog = new SaveFileDialog();
                            fDialog.InitialDirectory = "C:\\";              //初期位置を設定
                            fDialog.FileName = strXMLFileName;      //ファイル名初期値の設定
                            fDialog.Filter = "XML File(*.xml)|*.xml";       //拡張子によるフィルタ指定
                            fDialog.Title = SAVE_DLOG_TITLE;              //ダイアログタイトル
                            fDialog.RestoreDirectory = true;                //指定したパスに残す。
                            
                            if ( DialogResult.OK == fDialog.ShowDialog() ){
                                ParamFileName = fDialog.FileName;
                                // The result of iSaveParamFile for the chosen path picks the
                                // message, and only 0 counts as saved.
                                int iRtn = iSaveParamFile();
                                if (0 == iRtn)
                                {
                                    Addlog(LOG_MSG_PARAM_SAVE_OK);
                                    MessageBox.Show(LOG_MSG_FINISH_OK, LOG_MSG_FINISH_TITLE, MessageBoxButtons.OK,MessageBoxIcon.Information);
                                }
                                else
                                {
                                    Addlog(LOG_MSG_PARAM_SAVE_NG);
                                    MessageBox.Show(LOG_MSG_FINISH_NG, LOG_MSG_FINISH_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                            else
                            {
                                // Cancelling the save dialog still reports the completed read as
                                // finished OK, but no file is written.
                                MessageBox.Show(LOG_MSG_FINISH_OK, LOG_MSG_FINISH_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                        else
                        {
                            Addlog(LOG_MSG_FAILE_READ);
                            MessageBox.Show(LOG_MSG_FINISH_NG, LOG_MSG_FINISH_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        break;
                    case CMD_SEQ_KIND_WRITE:
                        if (DEF_E_ID_OK == g_stCmdControl.iCmdSeqResult)
                        {
                            Addlog(LOG_MSG_SUCCESS_WRITE);
                            MessageBox.Show(LOG_MSG_FINISH_OK, LOG_MSG_FINISH_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else if( DEF_E_ID_MCM_CHG_STOP == g_stCmdControl.iCmdSeqResult)
                        {
                            // DEF_E_ID_MCM_CHG_STOP is shown as an information message under the
                            // confirmation title, not as an error.
                            Addlog(LOG_MSG_MASTER_CHG);
                            MessageBox.Show(LOG_MSG_MASTER_CHG, LOG_MSG_CONFRM_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                        {
                            Addlog(LOG_MSG_FAILE_WRITE);
                            MessageBox.Show(LOG_MSG_FINISH_NG, LOG_MSG_FINISH_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        break;
                    case CMD_SEQ_KIND_VERIFY:
                        if (DEF_E_ID_OK == g_stCmdControl.iCmdSeqResult)
                        {
                            Addlog(LOG_MSG_SUCCESS_VERIFY);
                            MessageBox.Show(LOG_MSG_FINISH_OK, LOG_MSG_FINISH_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                        {
                            Addlog(LOG_MSG_FAILE_VERIFY);
                            MessageBox.Show(LOG_MSG_FINISH_NG, LOG_MSG_FINISH_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        break;
                }
                Addlog(LOG_MSG_END_PROC);

                // DEF_E_ID_IRREG comes from the worker's catch, which has already disposed objSck,
                // and vSubDisconnect then closes the stream and resets the UI. Any other result,
                // success or failure, keeps the connection and re-enables the operations.
                if (g_stCmdControl.iCmdSeqResult == DEF_E_ID_IRREG)
                {//Imegal ID
                    vSubDisconnect();
                }
                else
                {
                    grpBoxOpe.Enabled = true;
                    btnDisConnect.Enabled = true;
                }
            }
            catch
            {
                // A failure while reporting the outcome also drops the connection.
                Addlog(LOG_MSG_ERR_PROC);
                vSubDisconnect();
            }
        }
        #endregion

        #region MyRegion Log"
        //ログ表示 及びファイル出力
        private void Addlog(string strMsg )
        {
            // Every exception is swallowed, so a failed log write never reaches the caller. The
            // method adds items to lstLog, so it must be called on the UI thread.
            try
            {
                // One timestamp serves both the list line (time only) and the file line (date and
                // time), so both show the same moment.
                DateTime t = DateTime.Now;
                //タイムスタンプ
                string strAddMsg = t.ToString("HH:mm:ss") + " " + strMsg;
                ///一覧に表示する内容をAdd
                lstLog.Items.Add(strAddMsg);
                // Each message is followed by a ">>" row. Selecting the last row scrolls the list
                // to it, and Refresh repaints at once even inside a long-running handler.
                lstLog.Items.Add(">>");
                //最終行のインデックス取得
                lstLog.SelectedIndex = lstLog.Items.Count - 1;
                //ListBoxを再描き
                lstLog.Refresh();

                //ログファイル出力
                if (File.Exists(LogFileName))
                {
                    //書き込むファイルが存在している場合、ファイルを開く。ファイルが無い場合は新規に作成
                    using (FileStream fs = new FileStream(LogFileName, FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
                    {
                        // FileMode.Append writes at the end of the file, and FileShare.ReadWrite
                        // lets other programs keep it open meanwhile. Nothing is written when the
                        // file is missing.
                        string strTxt = t.ToString("yyyy/MM/dd HH:mm:ss") + " " + strMsg;

                        // Most messages end with a line break; one is added to those that don't,
                        // so that each entry stands on a line of its own.
                        if (!strTxt.EndsWith("\r\n"))
                        {
                            strTxt += "\r\n";
                        }
                        AddText(fs, strTxt);
                    }
                }
            }
            catch
            {
            }
        }
        private static void AddText(FileStream fs, string value)
        {
            // The true flag only affects GetPreamble; GetBytes never adds a byte order mark, so
            // each append is plain UTF-8 text.
            byte[] info = new UTF8Encoding(true).GetBytes(value);
            fs.Write(info, 0, info.Length);
        }
        #endregion

        #region "MyRegion Parameter Control"
        /// <summary>
        /// Fills g_stParam* with fixed defaults. Each of the DEF_AXIS_MAX axes gets zero presets
        /// and DEF_COMP_MAX compensation values of DEF_NDT_VAL_HI. strMainAxis is the axis index as
        /// text, starting at 0.
        /// </summary>
        private void vSetDefaultParam()
        {
            g_stParamNetWork.strIpadr  = TCP_CMD_IP_ADR;
            g_stParamNetWork.strSubnet = "255.255.255.0";
            g_stParamNetWork.strGateway= "192.168.1.1";

            g_stParamProtocol.PTL      = "0";

            g_stParamPort.PORT = "49154";

            for( int i=0; i < DEF_AXIS_MAX; i++ )
            {
                g_stParamPreset[i].PresetVal   = 0;
                g_stParamRefPoint[i].RefPointVal = 0;
                g_stParamMPreset[i].MPresetVal = 0;
                g_stParamMPreset[i].MOffsetVal = 0;
                g_stParamOutDat[i].strOutDat    = "0";
                g_stParamCompMde[i].strKumi     = "01";
                g_stParamCompMde[i].strDan      = "0";
                g_stParamCompMde[i].strTarget   = "0";
                for( int j=0; j < DEF_COMP_MAX; j++ )
                {
                    g_ParamCompVal[i,j] = DEF_NDT_VAL_HI;
                }
                g_stParamOutresol[i].strPOL    = "+";
                g_stParamOutresol[i].strResol  = "1";
                g_stParamInpuresol[i].strResol = "1";
                g_stParamAxisAdd[i].strMainSign = "+";
                g_stParamAxisAdd[i].strMainAxis = i.ToString();
                g_stParamAxisAdd[i].strSubSign  = " ";
                g_stParamAxisAdd[i].strSubAxis  = "0";
            }
            g_stParamRegionalsetting.Region  = "0";
            g_stParamMasterAlignment.Master  = "0";
            g_stParamOutputControl.Output  = "0";
            g_stParamOutputControl.Control = "10";
            g_stParamDatatype.Datatype = "01";
            g_stParamDatadelimiter.Datadel = "0";
            g_stParamResponseSetting.RES = "1";
            g_stParamMachineInfo.MAC = "00-03-44-89-02-AE";
        }

        /// <summary>
        /// Applies the same defaults as vSetDefaultParam, but to g_stWorks*, the set iReadParamFile
        /// fills. The file handlers call it before every read so that no value from an earlier file
        /// survives.
        /// </summary>
        private void vSetDefaultWorks()
        {
            g_stWorksNetWork.strIpadr  = TCP_CMD_IP_ADR;
            g_stWorksNetWork.strSubnet = "255.255.255.0";
            g_stWorksNetWork.strGateway= "192.168.1.1";

            g_stWorksProtocol.PTL      = "0";

            g_stWorksPort.PORT = "49154";

            for( int i=0; i < DEF_AXIS_MAX; i++ )
            {
                g_stWorksPreset[i].PresetVal = 0;
                g_stWorksRefPoint[i].RefPointVal = 0;
                g_stWorksMPreset[i].MPresetVal = 0;
                g_stWorksMPreset[i].MOffsetVal = 0;
                g_stWorksOutDat[i].strOutDat = "0";
                g_stWorksCompMde[i].strKumi = "01";
                g_stWorksCompMde[i].strDan = "0";
                g_stWorksCompMde[i].strTarget = "0";
                for( int j=0; j < DEF_COMP_MAX; j++ )
                {
                    g_WorksCompVal[i,j] = DEF_NDT_VAL_HI;
                }
                g_stWorksOutresol[i].strPOL = "+";
                g_stWorksOutresol[i].strResol = "1";
                g_stWorksInpuresol[i].strResol = "1";
                g_stWorksAxisAdd[i].strMainSign = "+";
                g_stWorksAxisAdd[i].strMainAxis = i.ToString();
                g_stWorksAxisAdd[i].strSubSign = " ";
                g_stWorksAxisAdd[i].strSubAxis = "0";
            }
            g_stWorksRegionalsetting.Region = "0";
            g_stWorksMasterAlignment.Master = "0";
            g_stWorksOutputControl.Output = "0";
            g_stWorksOutputControl.Control = "10";
            g_stWorksDatatype.Datatype = "01";
            g_stWorksDatadelimiter.Datadel = "0";
            g_stWorksResponseSetting.RES = "1";
            g_stWorksMachineInfo.MAC = "00-03-44-89-02-AE";
        }

        /**
        * @brief  全デフォルトパラメータを代入する
        * @fn     vAlldefaultParam
        * @param  void
        * @return none
        */
        private void vAlldefaultParam()
        {
            vSetDefaultParam();
            vSetDefaultWorks();
        }

        /*---------------------------------------------------------------------------*/
        /* 機能：                                                                    */
        /*       XMLファイル読込み                                                   */
        /* 返却値    0=正常　-1=異常                                                 */
        /*---------------------------------------------------------------------------*/
        private int iReadParamFile()
        {

            // Loads the file named by ParamFileName into g_stWorks*. A missing element makes
            // Element return null, so the .Value access throws. That, a load error, or a numeric
            // value Convert.ToInt64 rejects (bad format or overflow) all end in the catch with -1.
            // The fields read so far stay as they are.
            try
            {
                // Open Xml file.
                XDocument xDoc = XDocument.Load(ParamFileName);
                XElement root = xDoc.Root;

                //g_stWorksNetwork
                g_stWorksNetWork.strIpadr = root.Element("Network").Element("IPaddress").Value;
                g_stWorksNetWork.strSubnet = root.Element("Network").Element("SubnetMask").Value;
                g_stWorksNetWork.strGateway = root.Element("Network").Element("DefaultGateway").Value;

                g_stWorksProtocol.PTL = root.Element("Network").Element("Protocol").Value;

                g_stWorksPort.PORT = root.Element("Network").Element("Port").Value;

                string strParAxis;

                string strValue;

                for (int i = 0; i < DEF_AXIS_MAX; i++)
                {
                    // Axis elements are numbered from 1, so index 0 reads Axis1.
                    string strAxis = "Axis" + (i + 1).ToString();

                    strValue = root.Element(strAxis).Element("PresetVal").Value;
                    g_stWorksPreset[i].PresetVal = System.Convert.ToInt64(strValue);

                    strValue = root.Element(strAxis).Element("RefPoint").Value;
                    g_stWorksRefPoint[i].RefPointVal = System.Convert.ToInt64(strValue);

                    strValue = root.Element(strAxis).Element("MasterPresetVal").Value;
                    g_stWorksMPreset[i].MPresetVal = System.Convert.ToInt64(strValue);

                    g_stWorksOutDat[i].strOutDat = root.Element(strAxis).Element("OutData").Value;

                    g_stWorksCompMde[i].strKumi = root.Element(strAxis).Element("KumiNo").Value;
                    g_stWorksCompMde[i].strDan = root.Element(strAxis).Element("DanMode").Value;
                    g_stWorksCompMde[i].strTarget = root.Element(strAxis).Element("Target").Value;

                    for (int j = 0; j < DEF_COMP_MAX; j++)
                    {
                        // Each axis holds children KumiNo1 to KumiNoN, where N is DEF_COMP_MAX,
                        // and each has a CompVal. The plain KumiNo child read above is a separate
                        // element.
                        strValue = root.Element(strAxis).Element("KumiNo" + (j + 1).ToString()).Element("CompVal").Value;
                        g_WorksCompVal[i, j] = System.Convert.ToInt64(strValue);

                    }

                    g_stWorksOutresol[i].strPOL = root.Element(strAxis).Element("OutPolarity").Value;
                    g_stWorksOutresol[i].strResol = root.Element(strAxis).Element("OutputResolution").Value;
                    g_stWorksInpuresol[i].strResol = root.Element(strAxis).Element("InputResolution").Value;

                    g_stWorksMPreset[i].MOffsetVal = System.Convert.ToInt64(strValue);
                    g_stWorksAxisAdd[i].strMainSign = root.Element(strAxis).Element("MainSign").Value;
                    // strMainAxis comes from the loop index, not from the file, which matches
                    // vSetDefaultWorks.
                    g_stWorksAxisAdd[i].strMainAxis = i.ToString();

                    strParAxis = root.Element(strAxis).Element("SubSign").Value;
                    // Any SubSign other than "+" or "-", including an empty one, is stored as a
                    // single space, the same value the defaults use.
                    if (strParAxis == "+" || strParAxis == "-")
                    {
                        g_stWorksAxisAdd[i].strSubSign = strParAxis;
                    }
                    else
                    {
                        g_stWorksAxisAdd[i].strSubSign = " ";
                    }

                    g_stWorksAxisAdd[i].strSubAxis = root.Element(strAxis).Element("SubAxis").Value;
                }

                //g_stWorksRegionalsetting
                string strOther = "Other";
                g_stWorksRegionalsetting.Region = root.Element(strOther).Element("Region").Value;
                g_stWorksMasterAlignment.Master = root.Element(strOther).Element("MasterAlignment").Value;
                g_stWorksOutputControl.Output = root.Element(strOther).Element("Output").Value;
                g_stWorksOutputControl.Control = root.Element(strOther).Element("Control").Value;
                g_stWorksDatatype.Datatype = root.Element(strOther).Element("DataType").Value;
                g_stWorksDatadelimiter.Datadel = root.Element(strOther).Element("Datadel").Value;
                g_stWorksResponseSetting.RES = root.Element(strOther).Element("Res").Value;


                //g_MachineInfo
                g_stWorksMachineInfo.MAC = root.Element("DeviceInformation").Element("MACaddress").Value;

                return 0;
            }
            catch
            {
                return -1;
            }
        }

        #endregion
    }
}
