/*
 * Declares the shared state of the parameter transfer form: message texts, command IDs,
 * int-constant enumerations with their ranges, nested parameter types, connection fields and form
 * controls. Most setting groups are held twice, as a g_stParam… and a g_stWorks… field of one
 * type, and per-axis settings as 16-element arrays indexed by axis number. The read, write and
 * verify command sequences are built once, during field initialization, by the static
 * MakeCmdSeqTable. Each sequence is a five-column int table whose rows give a command ID with its
 * axis and comparator numbers. Two lookup tables turn an axis number or a comparator number into
 * the code text used inside a command.
 */
using System.ComponentModel;
using System.Configuration;
using System.Globalization;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using System.Xml.XPath;
using System.Windows.Forms;
using System.IO;

namespace MG80ParameterTransferTool
{
    public partial class Form1 : Form
    {
        //ログ
        //タイトル
        private const string LOG_MSG_ERR_TITLE                      = "Error";
        /// <summary>
        /// Titles are bare captions, while most message texts end in \r\n so that the next appended
        /// text starts on a new line. LOG_MSG_ERR_MY_IPADR and LOG_MSG_CONFRM_WRITE_MAC span
        /// several lines through embedded \r\n but end without one, so text appended after them
        /// continues on their last line.
        /// </summary>
        private const string LOG_MSG_FINISH_TITLE                   = "Finish";
        private const string LOG_MSG_CONFRM_TITLE                   = "Comfirmation";
        private const string LOG_MSG_DOUBLE_APP_ERR                 = "No double activation!\r\n";
        private const string LOG_MSG_CONNECT                        = "Connect!\r\n";
        private const string LOG_MSG_DISCONNECT                     = "Disconnect!\r\n";
        private const string LOG_MSG_ERR_CONNECT                    = "Connection error!\r\n";
        private const string LOG_MSG_ERR_MY_IPADR                   = "Check your PC's IP address!!\r\nPlease Set your PC's IP address\r\n(192.168.1.101 to 192.168.1.254)";
        private const string LOG_MSG_UDP_SND_ERR                    = "UDP Cmd Send error\r\n";
        private const string LOG_MSG_UDP_RCV_ERR                    = "UDP Cmd Recv error\r\n";
        private const string LOG_MSG_UDP_CLOSED                     = "UDP Socket Closed\r\n";
        private const string LOG_MSG_UDP_TIMOUT                     = "UDP Cmd TimeOut\r\n";
        private const string LOG_MSG_CONFRM_DISCONNECT              = "Do you want to disconnect?!\r\n";
        private const string LOG_MSG_START_READ                     = "Start reading!\r\n";
        private const string LOG_MSG_SUCCESS_READ                   = "Success to read parameter(MG80->PC).\r\n";
        private const string LOG_MSG_FAILE_READ                     = "Failure to read parameter(MG80->PC).\r\n";
        private const string LOG_MSG_PARAM_SAVE_OK                  = "Success to save parameter file.\r\n";
        private const string LOG_MSG_PARAM_SAVE_NG                  = "Failure to save parameter file.\r\n";
        private const string LOG_MSG_PARAM_CTR_NG                   = "Regional settings are incorrect\r\n";
        private const string LOG_MSG_OPEN_PARAMFILE_OK              = "Success to open parameter file.\r\n";
        private const string LOG_MSG_OPEN_PARAMFILE_NG              = "Failure to open parameter file.\r\n";
        private const string LOG_MSG_RANGE_OVER_PARAM               = "Out of parameter setting range.\r\n";
        private const string LOG_MSG_CONFRM_WRITE_MAC               = "The MAC address is also written. Is it OK?\r\nThe copied MG80 cannot be used anymore.";
        private const string LOG_MSG_CONFRM_WRITE_PARAM             = "Do you want to write parameters?!\r\n";
        private const string LOG_MSG_START_WRITE                    = "Start writing!\r\n";
        private const string LOG_MSG_SUCCESS_WRITE                  = "Success to parameter File(PC->MG80).\r\n";
        private const string LOG_MSG_FAILE_WRITE                    = "Failure to parameter File(PC->MG80).\r\n";
        private const string LOG_MSG_MASTER_CHG                     = "Changed value of Master alignment function.\r\nPlease Power-OFF and Restart MG80.\r\nThen write parameter again.\r\n";
        private const string LOG_MSG_START_VERIFY                   = "Start verify!\r\n";
        private const string LOG_MSG_SUCCESS_VERIFY                 = "Success to verify parameter.\r\n";
        private const string LOG_MSG_FAILE_VERIFY                   = "Failure to verify parameter.\r\n";
        private const string LOG_MSG_END_PROC                       = "End of process\r\n";
        private const string LOG_MSG_ERR_PROC                       = "Unexpected error\r\n";
        private const string LOG_MSG_CANCEL                         = "Canceled\r\n";
        private const string LOG_MSG_FINISH_OK                      = "Success!\r\n";
        private const string LOG_MSG_FINISH_NG                      = "Error!\r\n";

        //コマンド用
        private const int CMD_ID_NON                            = 0;
        /// <summary>
        /// Command IDs fall into three bands: reads below 100, writes from 110 and verifies from
        /// 210. For the mnemonics CTR through CRP, the write ID is the read ID plus 100 and the
        /// verify ID is the read ID plus 200; for example, MCM is 17, 117 and 217. CFG and CTR2 sit
        /// below CTR at 5 and 6.
        /// </summary>
        private const int CMD_ID_WAIT                           = 1;
        private const int CMD_ID_READ_CFG                       = 5;
        private const int CMD_ID_READ_CTR2                      = 6;
        private const int CMD_ID_READ_CTR                       = 10;
        private const int CMD_ID_READ_MOD                       = 11;
        private const int CMD_ID_READ_IPR                       = 12;
        private const int CMD_ID_READ_OPR                       = 13;
        private const int CMD_ID_READ_OPD                       = 14;
        private const int CMD_ID_READ_ADD                       = 15;
        private const int CMD_ID_READ_PSS                       = 16;
        private const int CMD_ID_READ_MCM                       = 17;
        private const int CMD_ID_READ_MCV                       = 18;
        private const int CMD_ID_READ_DPT                       = 19;
        private const int CMD_ID_READ_CMM                       = 20;
        private const int CMD_ID_READ_CMS                       = 21;
        private const int CMD_ID_READ_CMV                       = 22;
        private const int CMD_ID_READ_HDR                       = 23;
        private const int CMD_ID_READ_SEP                       = 24;
        private const int CMD_ID_READ_NIP                       = 25;
        private const int CMD_ID_READ_NGW                       = 26;
        private const int CMD_ID_READ_NSM                       = 27;
        private const int CMD_ID_READ_NPC                       = 28;
        private const int CMD_ID_READ_NPN                       = 29;
        private const int CMD_ID_READ_NDT                       = 30;
        private const int CMD_ID_READ_CRP                       = 31;
        private const int CMD_ID_READ_NMC                       = 32;
        private const int CMD_ID_WRITE_CTR                      = 110;
        private const int CMD_ID_WRITE_MOD                      = 111;
        private const int CMD_ID_WRITE_IPR                      = 112;
        private const int CMD_ID_WRITE_OPR                      = 113;
        private const int CMD_ID_WRITE_OPD                      = 114;
        private const int CMD_ID_WRITE_ADD                      = 115;
        private const int CMD_ID_WRITE_PSS                      = 116;
        private const int CMD_ID_WRITE_MCM                      = 117;
        private const int CMD_ID_WRITE_MCV                      = 118;
        private const int CMD_ID_WRITE_DPT                      = 119;
        private const int CMD_ID_WRITE_CMM                      = 120;
        private const int CMD_ID_WRITE_CMS                      = 121;
        private const int CMD_ID_WRITE_CMV                      = 122;
        private const int CMD_ID_WRITE_HDR                      = 123;
        private const int CMD_ID_WRITE_SEP                      = 124;
        private const int CMD_ID_WRITE_NIP                      = 125;
        private const int CMD_ID_WRITE_NGW                      = 126;
        private const int CMD_ID_WRITE_NSM                      = 127;
        private const int CMD_ID_WRITE_NPC                      = 128;
        private const int CMD_ID_WRITE_NPN                      = 129;
        private const int CMD_ID_WRITE_NDT                      = 130;
        private const int CMD_ID_WRITE_CRP                      = 131;
        /// <summary>
        /// IDs 132 to 141 are write-only variants. CMD_ID_WRITE_SAV (132) shares its last two
        /// digits with CMD_ID_READ_NMC (32), and CMD_ID_WRITE_CTR2 (133) has no read ID 100 below
        /// it. The +100/+200 pattern therefore holds only for CTR through CRP and must not be
        /// applied to these.
        /// </summary>
        private const int CMD_ID_WRITE_SAV                      = 132;
        private const int CMD_ID_WRITE_CTR2                     = 133;
        private const int CMD_ID_WRITE_MOD_0                    = 134;
        private const int CMD_ID_WRITE_MOD_1                    = 135;
        private const int CMD_ID_WRITE_MOD_2                    = 136;
        private const int CMD_ID_WRITE_MCM2                     = 137;
        private const int CMD_ID_WRITE_MCM_SAV                  = 138;
        private const int CMD_ID_WRITE_CRP_ON                   = 139;
        private const int CMD_ID_WRITE_SAV_RESNO                = 140;
        private const int CMD_ID_WRITE_CRP_BAK                  = 141;
        private const int CMD_ID_VERIFY_CTR                     = 210;
        private const int CMD_ID_VERIFY_MOD                     = 211;
        private const int CMD_ID_VERIFY_IPR                     = 212;
        private const int CMD_ID_VERIFY_OPR                     = 213;
        private const int CMD_ID_VERIFY_OPD                     = 214;
        private const int CMD_ID_VERIFY_ADD                     = 215;
        private const int CMD_ID_VERIFY_PSS                     = 216;
        private const int CMD_ID_VERIFY_MCM                     = 217;
        private const int CMD_ID_VERIFY_MCV                     = 218;
        private const int CMD_ID_VERIFY_DPT                     = 219;
        private const int CMD_ID_VERIFY_CMM                     = 220;
        private const int CMD_ID_VERIFY_CMS                     = 221;
        private const int CMD_ID_VERIFY_CMV                     = 222;
        private const int CMD_ID_VERIFY_HDR                     = 223;
        private const int CMD_ID_VERIFY_SEP                     = 224;
        private const int CMD_ID_VERIFY_NIP                     = 225;
        private const int CMD_ID_VERIFY_NGW                     = 226;
        private const int CMD_ID_VERIFY_NSM                     = 227;
        private const int CMD_ID_VERIFY_NPC                     = 228;
        private const int CMD_ID_VERIFY_NPN                     = 229;
        private const int CMD_ID_VERIFY_NDT                     = 230;
        private const int CMD_ID_VERIFY_CRP                     = 231;
        //処理種別
        private const int CMD_SEQ_KIND_READ                     = 0;
        /// <summary>
        /// There are three kinds, one for each sequence table below: read, write and verify,
        /// numbered 0, 1 and 2 in that order.
        /// </summary>
        private const int CMD_SEQ_KIND_WRITE                    = 1;
        private const int CMD_SEQ_KIND_VERIFY                   = 2;
        //軸ナンバー
        private const int AXIS_NO_01                            = 0;
        /// <summary>
        /// Axis numbers are zero-based indices 0 to 15 into the per-axis arrays and into
        /// strAxisLabelAscii. Axis i maps to two digits i / 4 followed by a letter A to D from i %
        /// 4, so axis 13 gives "03B". AXIS_NO_NON is 16, equal to DEF_AXIS_MAX and one past the
        /// last valid index, so using it as an index throws IndexOutOfRangeException.
        /// </summary>
        private const int AXIS_NO_02                            = 1;
        private const int AXIS_NO_03                            = 2;
        private const int AXIS_NO_04                            = 3;
        private const int AXIS_NO_05                            = 4;
        private const int AXIS_NO_06                            = 5;
        private const int AXIS_NO_07                            = 6;
        private const int AXIS_NO_08                            = 7;
        private const int AXIS_NO_09                            = 8;
        private const int AXIS_NO_10                            = 9;
        private const int AXIS_NO_11                            = 10;
        private const int AXIS_NO_12                            = 11;
        private const int AXIS_NO_13                            = 12;
        private const int AXIS_NO_14                            = 13;
        private const int AXIS_NO_15                            = 14;
        private const int AXIS_NO_16                            = 15;
        private const int AXIS_NO_NON                           = 16;
        //エラーID
        private const int DEF_E_ID_OK                           = 1;
        /// <summary>
        /// Only DEF_E_ID_OK is positive and every error code is negative, so a sign test alone
        /// separates success from failure. The error codes are spaced apart by kind rather than
        /// numbered consecutively.
        /// </summary>
        private const int DEF_E_ID_RESERR                       = -1;
        private const int DEF_E_ID_RESLENERR                    = -11;
        private const int DEF_E_ID_PARAMERR                     = -21;
        private const int DEF_E_ID_VERIFYERR                    = -101;
        private const int DEF_E_ID_TCP_CONERR                   = -301;
        private const int DEF_E_ID_MCM_CHG_STOP                 = -401;
        private const int DEF_E_ID_IRREG                        = -999;

        //動作モード
        //eOpeModeKind
        private const int eMOD_SETUP                            = 0;
        /// <summary>
        /// eMOD_MAX is the count of modes (2), one past the last value, so a mode v is in range
        /// when 0 &lt;= v &lt; eMOD_MAX. Most groups below follow this pattern. The exceptions are
        /// eResol and eCOMP_Kumi, which start at 1, and eDISP and eCOMP_SEL, where …_MAX names a
        /// mode.
        /// </summary>
        private const int eMOD_MEAS                             = 1;
        private const int eMOD_MAX                              = 2;

        //PC通信に使うプロトコル
        //eMG80Protocol
        private const int ePROTCOL_TCP                          = 0;
        private const int ePROTCOL_UDP                          = 1;
        private const int ePROTCOL_MAX                          = 2;
        /// <summary>
        /// ePROT_VAL_LO and ePROT_VAL_HI are not protocol selectors but an inclusive numeric range,
        /// 1 to 65535. These are the nonzero values of an unsigned 16-bit number, which is the span
        /// of TCP and UDP port numbers.
        /// </summary>
        private const int ePROT_VAL_LO                          = 1;
        private const int ePROT_VAL_HI                          = 65535;


        //プリセット値設定。範囲
        private const long DEF_PRESET_VAL_LO                    = -9999999;
        /// <summary>
        /// The preset, point, master-alignment and comparator bounds are all ±9999999, the largest
        /// magnitude that fits in seven decimal digits. They are long to match the long fields they
        /// bound: PresetVal, RefPointVal, MPresetVal, MOffsetVal, MSTRAL_PresetVal, MSTRAL_Offset
        /// and the g_…CompVal arrays.
        /// </summary>
        private const long DEF_PRESET_VAL_HI                    = 9999999;
        //ポイント設定。範囲
        private const long DEF_POINT_VAL_LO                     = -9999999;
        private const long DEF_POINT_VAL_HI                     = 9999999;
        //マスターアライメント値設定。範囲
        private const long DEF_MPRESET_VAL_LO                   = -9999999;
        private const long DEF_MPRESET_VAL_HI                   = 9999999;
        private const long DEF_MPRESET_OFF_LO                   = -9999999;
        private const long DEF_MPRESET_OFF_HI                   = 9999999;

        //Displayモード。
        //eDISP_Kind
        private const int eDISP_REAL                            = 0;
        /// <summary>
        /// In this group eDISP_MAX (1) is a display mode, not a count. The number of display kinds
        /// is eDISPKind_MAX (5), so a range check must use eDISPKind_MAX.
        /// </summary>
        private const int eDISP_MAX                             = 1;
        private const int eDISP_MIN                             = 2;
        private const int eDISP_PP                              = 3;
        private const int eDISP_ABS                             = 4;
        private const int eDISPKind_MAX                         = 5;     

        //クミ
        //eCOMP_Kumi
        private const int eCOMP_Kumi1                           = 01;
        /// <summary>
        /// The leading zeros in 01 to 09 do not make these octal. C# has no octal literals, so 08
        /// and 09 compile as 8 and 9. Groups are numbered from 1, so valid values are 1 to 16, and
        /// eCOMP_Kumi_MAX (17) is one past the end rather than a count.
        /// </summary>
        private const int eCOMP_Kumi2                           = 02;
        private const int eCOMP_Kumi3                           = 03;
        private const int eCOMP_Kumi4                           = 04;
        private const int eCOMP_Kumi5                           = 05;
        private const int eCOMP_Kumi6                           = 06;
        private const int eCOMP_Kumi7                           = 07;
        private const int eCOMP_Kumi8                           = 08;
        private const int eCOMP_Kumi9                           = 09;
        private const int eCOMP_Kumi10                          = 10;
        private const int eCOMP_Kumi11                          = 11;
        private const int eCOMP_Kumi12                          = 12;
        private const int eCOMP_Kumi13                          = 13;
        private const int eCOMP_Kumi14                          = 14;
        private const int eCOMP_Kumi15                          = 15;
        private const int eCOMP_Kumi16                          = 16;
        private const int eCOMP_Kumi_MAX                        = 17;

        //表示桁
        //eCOMP_Dan
        private const int eCOMP_Dan2                            = 0;
        /// <summary>
        /// Dan value d selects row d of strCmpKumiDanAscii, with s = 2, 4, 8 or 16 stages per
        /// group. Comparator j maps to group j / s + 1 and stage j % s + 1, each written as two
        /// digits. For example, j = 10 gives "0601" under Dan2 and "0303" under Dan4. Every row
        /// holds 32 codes, so Dan2 spans 16 groups and Dan16 only 2.
        /// </summary>
        private const int eCOMP_Dan4                            = 1;
        private const int eCOMP_Dan8                            = 2;
        private const int eCOMP_Dan16                           = 3;
        private const int eCOMP_Dan_MAX                         = 4;

        //表示対象
        //eCOMP_SEL
        private const int eCOMP_SEL_REAL                        = 0;
        /// <summary>
        /// As with eDISP, eCOMP_SEL_MAX (1) is a selectable value here. The count of selections is
        /// eCOMP_SEL_KINDMAX (4).
        /// </summary>
        private const int eCOMP_SEL_MAX                         = 1;
        private const int eCOMP_SEL_MIN                         = 2;
        private const int eCOMP_SEL_P_P                         = 3;
        private const int eCOMP_SEL_KINDMAX                     = 4;

        //判定値範囲
        private const long DEF_COMP_VAL_LO                      = -9999999;
        private const long DEF_COMP_VAL_HI                      = 9999999;

        //分解能
        //eResol_Sign
        private const int eResol_Sign_P                         = 0;
        private const int eResol_Sign_M                         = 1;
        private const int eResol_Sign_MAX                       = 2;

        //eResol
        private const int eResol_0_1                            = 1;
        /// <summary>
        /// eResol starts at 1, so 0 is not a member. Valid values are 1 to 5, and eResol_MAX (6) is
        /// one past the end, not the number of values.
        /// </summary>
        private const int eResol_0_5                            = 2;
        private const int eResol_1_0                            = 3;
        private const int eResol_5_0                            = 4;
        private const int eResol10_0                            = 5;
        private const int eResol_MAX                            = 6;

        //加算減算
        //eADD_Sign
        private const int eADD_Sign_P                           = 0;
        private const int eADD_Sign_M                           = 1;
        private const int eADD_Sign_MAX                         = 2;

        //eADD_Axis
        private const int eADD_Axis0                            = 0;
        /// <summary>
        /// The axis selectors 0 to 15 use hexadecimal suffixes, A to F for 10 to 15. Their values
        /// equal the AXIS_NO values, so eADD_AxisA, AXIS_NO_11 and the row index 10 of
        /// strAxisLabelAscii all mean 10.
        /// </summary>
        private const int eADD_Axis1                            = 1;
        private const int eADD_Axis2                            = 2;
        private const int eADD_Axis3                            = 3;
        private const int eADD_Axis4                            = 4;
        private const int eADD_Axis5                            = 5;
        private const int eADD_Axis6                            = 6;
        private const int eADD_Axis7                            = 7;
        private const int eADD_Axis8                            = 8;
        private const int eADD_Axis9                            = 9;
        private const int eADD_AxisA                            = 10;
        private const int eADD_AxisB                            = 11;
        private const int eADD_AxisC                            = 12;
        private const int eADD_AxisD                            = 13;
        private const int eADD_AxisE                            = 14;
        private const int eADD_AxisF                            = 15;
        private const int eADD_Axis_MAX                         = 16;

        //リージョン
        //eRegion
        private const int eRegion_NON                           = 0;    //未対応でエラー要求
        private const int eRegion_JPN                           = 1;    //ja-JP,mm
        private const int eRegion_STD1                          = 2;    //ja-JP,mm
        private const int eRegion_STD2                          = 3;    //en-US,inch  
        private const int eRegion_MAX                           = 4;

        //新原点機能
        //eUseOrg
        private const int eUseOrg_OFF                           = 0;
        private const int eUseOrg_ON                            = 1;
        private const int eUseOrg_MAX                           = 2;

        //通信用
        //ヘッダ,区切り文字サイズ
        private const long DEF_NDT_VAL_LO                       = 10;
        /// <summary>
        /// These are inclusive long bounds, 10 to 1000, not an enumeration count. A value of 1000
        /// is allowed and 1001 is not.
        /// </summary>
        private const long DEF_NDT_VAL_HI                       = 1000;

        //ヘッダ
        //eHEAD_TYPE
        private const int eHEAD_TYPE_NON                        = 0;
        private const int eHEAD_TYPE1                           = 1;
        private const int eHEAD_TYPE2                           = 2;
        private const int eHEAD_TYPE_MAX                        = 3;
        
        //データ区切り文字
        //eSEP
        private const int eSEP_SPACE                            = 0;
        private const int eSEP_CRLF                             = 1;
        private const int eSEP_MAX                              = 2;
        
        //状態レスポンス
        //eRES
        private const int eRES_OFF                              = 0;
        private const int eRES_ON                               = 1;
        private const int eRES_MAX                              = 2;

        //単位系
        //単位系(表示部)
        //eUnit
        private const int eUnit_MM                              = 0;
        /// <summary>
        /// eUnit_KIND_MAX (2) counts mm and inch. eUnit_MM is 0, so an int unit field that was
        /// never assigned, such as a fresh DATATP_Unit, reads as mm.
        /// </summary>
        private const int eUnit_INCH                            = 1;
        private const int eUnit_KIND_MAX                        = 2;        
        

        //ファイル保存
        private const string SAVE_DLOG_INI_DIR = @"C:\";
        /// <summary>
        /// These are defaults for the save and open dialogs. The default file names end in .xml, so
        /// they match the filter, which uses the FileDialog.Filter form "description|pattern".
        /// </summary>
        private const string SAVE_DLOG_FILENAME = @"12345878_20990101_000000.xml";
        private const string SAVE_DLOG_FILTER = "XML File(*.xml)|*.xml";
        private const string SAVE_DLOG_TITLE = "Save as";
        //ファイルオープン
        private const string OPEN_DLOG_INI_DIR = @"C:\";
        private const string OPEN_DLOG_FILENAME = @"87654321_20990101_000000.xml";
        private const string OPEN_DLOG_FILTER = "XML File(*.xml)|*.xml";
        private const string OPEN_DLOG_TITLE = "Select a file to open";
        //その他
        private const int DEF_AXIS_MAX                          = 16;
        /// <summary>
        /// DEF_AXIS_MAX sizes every per-axis array and the axis loop in MakeCmdSeqTable.
        /// DEF_COMP_MAX sizes the comparator dimension and the comparator loop. Both must stay
        /// equal to the literal table lengths: 16 entries in strAxisLabelAscii and 32 codes in each
        /// row of strCmpKumiDanAscii.
        /// </summary>
        private const int DEF_FRAME_MAX                         = 16;
        private const int DEF_COMP_KUMI_MAX                     = 8;
        private const int DEF_COMP_MAX                          = 32;

        //ネットワーク情報
        private class stM80ParamNetWork
        {
            /// <summary>
            /// Network values are kept as text, not as numbers or IPAddress objects, so they can be
            /// placed into command strings directly. The only non-string field is ip4_adr_auto, a
            /// byte.
            /// </summary>
            public string last_ip4adr_octet;
            public string subnt_mask_octet;
            public string def_getway_octet;
            public byte   ip4_adr_auto;
            public string dns_pri_srvr_octet;
            public string dns_alt_srvr_octet;
            public string mac_adr_1byte;    //16進数2桁
            public string mac_adr_2byte;    //16進数2桁
            public string mac_adr_3byte;    //16進数2桁
            public string mac_adr_4byte;    //16進数2桁
            public string mac_adr_5byte;    //16進数2桁
            public string mac_adr_6byte;    //16進数2桁
            public string strIpadr;         //IPアドレス
            public string strSubnet;        //サブネットマスク
            public string strGateway;       //デフォルトゲートウェイ
        }

        /// <summary>
        /// This type and the other parameter types declared public below must stay public. Public
        /// fields of Form1 expose them, and C# rejects a public field whose type is less accessible
        /// (CS0052). stM80ParamNetWork can be private only because g_stParamNetWork and
        /// g_stWorksNetWork are private too.
        /// </summary>
        public  class stM80Protocol
        {
            public int PCOMME_Protcol;          //PC通信に使うプロトコル(0=TCP,1=UDP)
            public string PTL;                  //プロトコル(NPC)
        }

        public class stM80Port
        {
            /// <summary>
            /// The ports are strings, so comparing one with a numeric bound such as ePROT_VAL_LO or
            /// ePROT_VAL_HI needs a parse first. A null or non-numeric string cannot be compared.
            /// </summary>
            public string TCPMNTP_DataPort;     //TCP方式の測定データ送出ポート(tcpm,UDP方式と排他)
            public string UDPMNTR_DataPort;     //UDP方式の測定データ送出ポート(udpr)
            public string TCLCM_CommandPort;    //TELNET/TCPでのコマンド制御ポート(tcpc)
            public string PORT;                 //データ送出ポート(NPN)
        }

        public class stM80Regionalsetting
        {
            public int    RGSTNG_Region;        //リージョン設定
            public int    RGSTNG_NewOrigin;     //新原点機能
            public string Region;               //リージョン(CTR)
        }

        public class stM80MasterAlignment
        {
            public int    MSTRAL_Function;      //マスターアライメント機能
            public string MSTRAL_Condition;     //原点設定方式
            /// <summary>
            /// MSTRAL_PresetVal and MSTRAL_Offset are long, the same type as the DEF_MPRESET_VAL
            /// and DEF_MPRESET_OFF bounds, while MSTRAL_Condition and Master stay text.
            /// </summary>
            public long   MSTRAL_PresetVal;     //目標値
            public long   MSTRAL_Offset;        //オフセット
            public string Master;               //マスターアライメント(MCM)
 
        }

        public class stM80OutputControl
        {
            public int    OUTCRL_Daisu;         //出力桁数
            public int    OUTCRL_Sign;          //符号出力
            public int    OUTCRL_Dot;           //小数点出力
            public string OUTCRL_Delimiter;     //データ間区切り文字
            public string OUTCRL_Termination;   //データ終端記号
            public string Output;               //出力モード(NDT)
            public string Control;              //ウェイト時間(NDT)
        }        

        public class stM80Datatype
        {
            public string DATATP_Str;           //データ文字列
            public int    DATATP_Unit;          //単位
            public int    DATATP_Resolution;    //分解能
            public int    DATATP_Kenjyutsu;     //検術桁数
            public string Datatype;             //ヘッダ(HDR)
        }

        public class stM80Datadelimiter
        {
            public int    DATDLT_EndData;       //データ末尾区切り文字
            public string Datadel;              //区切り文字(SEP)
        }

        public class stM80ResponseSetting
        {
            public int    RESPST_Alarm;         //アラーム出力設定
            public string RESPST_TimingDelay;   //測定タイミング遅れ設定
            public string RES;                  //状態レスポンス(CRP)
        }        
        
        public class stM80MachineInfo
        {
            public string mach_sn;              //装置シリアルNo
            /// <summary>
            /// The MAC is one string here, whereas stM80ParamNetWork keeps it as six separate
            /// two-hex-digit parts.
            /// </summary>
            public string MAC;                  //MACアドレス(NMC)
        }

        public class stM80Version
        {
            public string version;              //コントローラーソフトバージョン
        }

        public class stM80ParamOther
        {            
            public int  HEADER_Func;            //ヘッダ出力
            public int  UNIT_Change;            //単位
        }

        public class stM80OperationMode
        {    
            public int  DNON_LightMode;         //光表示          
            public string MODE;                 //動作モード(MOD)
        }

        //コマンド送受信結果
        private class stCmdBuff
        {
            /// <summary>
            /// A new stCmdBuff starts with bACK false, strData null and nAdrKindx 0 (the default
            /// field values), so strData must not be read as text until it has been assigned.
            /// </summary>
            public bool bACK;                   //バッファにデータ入ってる
            public string strData;              //ackデータ       
            public int nAdrKindx;               //アドレス配列
        }


        /// <summary>
        /// Both instances are created here, so neither starts null. Because these are classes,
        /// assigning one field to the other would make both names refer to the same object.
        /// Changing one would then change the other, so copying between a Param and a Works
        /// instance needs a field-by-field copy.
        /// </summary>
        private stM80ParamNetWork g_stParamNetWork = new stM80ParamNetWork();
        private stM80ParamNetWork g_stWorksNetWork = new stM80ParamNetWork();

        public stM80Protocol g_stParamProtocol = new stM80Protocol();
        public stM80Protocol g_stWorksProtocol = new stM80Protocol();

        public stM80Port g_stParamPort = new stM80Port();
        public stM80Port g_stWorksPort = new stM80Port();

        public stM80Regionalsetting g_stParamRegionalsetting = new stM80Regionalsetting();
        public stM80Regionalsetting g_stWorksRegionalsetting = new stM80Regionalsetting();

        public stM80MasterAlignment g_stParamMasterAlignment = new stM80MasterAlignment();

        public stM80MasterAlignment g_stWorksMasterAlignment = new stM80MasterAlignment();

        public stM80OutputControl g_stParamOutputControl = new stM80OutputControl();
        public stM80OutputControl g_stWorksOutputControl = new stM80OutputControl();

        public stM80Datatype g_stParamDatatype = new stM80Datatype();
        public stM80Datatype g_stWorksDatatype = new stM80Datatype();

        public stM80Datadelimiter g_stParamDatadelimiter = new stM80Datadelimiter();
        public stM80Datadelimiter g_stWorksDatadelimiter = new stM80Datadelimiter();

        public stM80ResponseSetting g_stParamResponseSetting = new stM80ResponseSetting();
        public stM80ResponseSetting g_stWorksResponseSetting = new stM80ResponseSetting();

        public stM80MachineInfo g_stParamMachineInfo = new stM80MachineInfo();
        public stM80MachineInfo g_stWorksMachineInfo = new stM80MachineInfo();

        /// <summary>
        /// Version is the only group here with no g_stWorks… counterpart.
        /// </summary>
        public stM80Version g_stParamVersion = new stM80Version();

        public stM80ParamOther g_stParamOther = new stM80ParamOther();
        public stM80ParamOther g_stWorksOther = new stM80ParamOther();

        public stM80OperationMode g_stParamOperationMode = new stM80OperationMode();
        public stM80OperationMode g_stWorksOperationMode = new stM80OperationMode();

        //通信
        private const string TCP_CMD_IP_ADR = "192.168.1.100";
        /// <summary>
        /// TCP_CMD_IP_ADR above is only a fallback. strCmdIpAdr takes the UnitIPAddress app setting
        /// when the key exists, because AppSettings returns null for a missing key and ?? then
        /// substitutes the constant. A key present with an empty value is kept as an empty string.
        /// </summary>
        private const int TCP_CMD_PORT = 10023;
        private const int TCP_DAT_PORT = 49154;

        /// <summary>
        /// State of the running command sequence. iCmdSeqStep steps from the start up to
        /// iCmdSeqStepMax, and iCmdSeqKind uses the CMD_SEQ_KIND values.
        /// </summary>
        private class CmdSeqStruct
        {
            /// <summary>
            /// stBuffSeq is not initialized here, so it is null in a new CmdSeqStruct and must be
            /// assigned before its fields are read.
            /// </summary>
            public stCmdBuff stBuffSeq;              //入力データ

            public int iCmdSeqKind;                  //処理種別
            /// <summary>
            /// The five table columns {command ID, axis, comparator, reserve, reserve} correspond
            /// by meaning to iCmdSeqId and iCmdSeqVal1 to iCmdSeqVal4. Columns 3 and 4 are always 0
            /// in the tables built by MakeCmdSeqTable.
            /// </summary>
            public int iCmdSeqId;                    //コマンドID
            public int iCmdSeqStepMax;               //処理配列数
            public int iCmdSeqStep;                  //処理配列NO
            /// <summary>
            /// A new instance starts with iCmdSeqResult at 0, which is neither DEF_E_ID_OK nor any
            /// of the negative error codes.
            /// </summary>
            public int iCmdSeqResult;                //処理結果
            public int iCmdSeqVal1;                  //軸NO
            public int iCmdSeqVal2;                  //コンパレータNO
            public int iCmdSeqVal3;                  //予備
            public int iCmdSeqVal4;                  //予備
            public bool bWaitFlg;                    //処理中
            /// <summary>
            /// Both flags start false in a new instance and keep their values until reassigned.
            /// </summary>
            public bool bMasterChgFlg;               //マスターアライメント変更あり
            public bool bWriteMACFlg;                //MACアドレス書込み
        }
        /// <summary>
        /// The form holds one instance, created at construction, so it is never null. Its fields
        /// keep their values from one use to the next unless reassigned.
        /// </summary>
        private CmdSeqStruct g_stCmdControl = new CmdSeqStruct();

        //接続先IPアドレス(App.config UnitIPAddress)
        private string strCmdIpAdr = ConfigurationManager.AppSettings["UnitIPAddress"] ?? TCP_CMD_IP_ADR;
        /// <summary>
        /// objSck and objStm are null until a connection object is assigned, so any use before then
        /// throws NullReferenceException.
        /// </summary>
        private TcpClient objSck;
        private NetworkStream objStm;
        /// <summary>
        /// The send and receive buffers are fixed at 64 bytes and allocated once. A single read or
        /// write using them moves at most 64 bytes, so a longer reply needs more than one read.
        /// </summary>
        private byte[] bySendData = new byte[64];               //送信バッファ
        private byte[] byRecvData = new byte[64];               //受信バッファ
        /// <summary>
        /// InvariantCulture formats and parses numbers with '.' as the decimal separator whatever
        /// the PC's regional settings are. For example, 1.5 stays "1.5" where a comma-decimal
        /// culture would produce "1,5".
        /// </summary>
        private CultureInfo ci = CultureInfo.InvariantCulture;  //数値の書式(小数点'.')
        private bool bConnectFlg;
        /// <summary>
        /// A method with this void(bool) signature can be wrapped in the delegate and passed to
        /// Control.Invoke, which runs it on the thread that owns the form's controls.
        /// </summary>
        private delegate void btnConnectDelegate(bool bFlg);
        private string MyIpAdr;

        //ファイル
        private string AppPath;
        private string LogFileName;
        private string ParamFileName;
        private string strXMLFileName;

        //進捗表示
        private Form2 form2Instance;

        //測定器構成(CFG)
        private int g_iUnitNum;
        private int g_iAxisNum;

        //コマンドシーケンス {コマンドID, 軸NO, コンパレータNO, 予備, 予備}
        //読込み(MG80->PC)
        private int[,] tbl_CmdSeqRead = MakeCmdSeqTable(
            new int[] { CMD_ID_READ_CFG, CMD_ID_READ_CTR2, CMD_ID_READ_MOD, CMD_ID_READ_MCM },
            new int[] { CMD_ID_READ_IPR, CMD_ID_READ_OPR, CMD_ID_READ_OPD, CMD_ID_READ_ADD, CMD_ID_READ_PSS,
                        CMD_ID_READ_MCV, CMD_ID_READ_DPT, CMD_ID_READ_CMM, CMD_ID_READ_CMS },
            CMD_ID_READ_CMV,
            new int[] { CMD_ID_READ_HDR, CMD_ID_READ_SEP, CMD_ID_READ_NIP, CMD_ID_READ_NGW, CMD_ID_READ_NSM,
                        CMD_ID_READ_NPC, CMD_ID_READ_NPN, CMD_ID_READ_NDT, CMD_ID_READ_CRP, CMD_ID_READ_NMC,
                        CMD_ID_NON });
        //書込み(PC->MG80) 先にMG80のリージョン,マスターアライメント,レスポンスを読む
        private int[,] tbl_CmdSeqWrite = MakeCmdSeqTable(
            new int[] { CMD_ID_READ_CTR2, CMD_ID_READ_MCM, CMD_ID_READ_CRP, CMD_ID_WRITE_MOD_0, CMD_ID_WRITE_CRP_ON,
                        CMD_ID_WRITE_CTR2, CMD_ID_WRITE_MCM2, CMD_ID_WRITE_MCM_SAV },
            new int[] { CMD_ID_WRITE_IPR, CMD_ID_WRITE_OPR, CMD_ID_WRITE_OPD, CMD_ID_WRITE_ADD, CMD_ID_WRITE_PSS,
                        CMD_ID_WRITE_MCV, CMD_ID_WRITE_DPT, CMD_ID_WRITE_CMM, CMD_ID_WRITE_CMS },
            CMD_ID_WRITE_CMV,
            new int[] { CMD_ID_WRITE_HDR, CMD_ID_WRITE_SEP, CMD_ID_WRITE_NDT, CMD_ID_WRITE_CRP, CMD_ID_WRITE_NIP,
                        CMD_ID_WRITE_NGW, CMD_ID_WRITE_NSM, CMD_ID_WRITE_NPC, CMD_ID_WRITE_NPN, CMD_ID_WRITE_SAV,
                        CMD_ID_WRITE_MOD_1, CMD_ID_NON });
        //照合(MG80<->ファイル) レスポンスをONにして照合し、MG80の値に戻す
        private int[,] tbl_CmdSeqVerify = MakeCmdSeqTable(
            new int[] { CMD_ID_READ_CRP, CMD_ID_WRITE_CRP_ON, CMD_ID_VERIFY_CTR, CMD_ID_VERIFY_MCM },
            new int[] { CMD_ID_VERIFY_IPR, CMD_ID_VERIFY_OPR, CMD_ID_VERIFY_OPD, CMD_ID_VERIFY_ADD, CMD_ID_VERIFY_PSS,
                        CMD_ID_VERIFY_MCV, CMD_ID_VERIFY_DPT, CMD_ID_VERIFY_CMM, CMD_ID_VERIFY_CMS },
            CMD_ID_VERIFY_CMV,
            new int[] { CMD_ID_VERIFY_HDR, CMD_ID_VERIFY_SEP, CMD_ID_VERIFY_NDT, CMD_ID_VERIFY_NIP, CMD_ID_VERIFY_NGW,
                        CMD_ID_VERIFY_NSM, CMD_ID_VERIFY_NPC, CMD_ID_VERIFY_NPN, CMD_ID_WRITE_CRP_BAK, CMD_ID_VERIFY_CRP,
                        CMD_ID_NON });

        /// <summary>
        /// Builds a command sequence table: the head rows, then for each axis 0 to 15 its rows and
        /// one a_iCmvId row for each comparator slot 0 to 31 (after the axis rows, as the CMV
        /// commands need that axis's step mode), then the tail rows.
        /// </summary>
        private static int[,] MakeCmdSeqTable(int[] a_iHead, int[] a_iAxis, int a_iCmvId, int[] a_iTail)
        {
            // The row count is head + 16 × (axis rows + 32) + tail. For tbl_CmdSeqRead that is 4 +
            // 16 × (9 + 32) + 11 = 671 rows, for tbl_CmdSeqWrite 8 + 656 + 12 = 676, and for
            // tbl_CmdSeqVerify 4 + 656 + 11 = 671. The method is static because a field
            // initializer cannot call an instance method.
            int[,] tbl = new int[a_iHead.Length + DEF_AXIS_MAX * (a_iAxis.Length + DEF_COMP_MAX) + a_iTail.Length, 5];
            // iRow is one write cursor shared by the head, axis and tail loops. Each
            // post-increment completes exactly one row, so the loops fill every allocated row once
            // and in order.
            int iRow = 0;

            foreach (int iId in a_iHead)
            {
                // Head rows set only the command ID, so their axis and comparator columns keep the
                // array default of 0.
                tbl[iRow++, 0] = iId;
            }
            for (int i = 0; i < DEF_AXIS_MAX; i++)
            {
                foreach (int iId in a_iAxis)
                {
                    // The ID and the axis go into the same row because iRow is incremented only
                    // after the axis is stored, in tbl[iRow++, 1].
                    tbl[iRow, 0] = iId;
                    tbl[iRow++, 1] = i;
                }
                // Axis i's block starts at row head + i × 41. For example, in tbl_CmdSeqRead axis
                // 2 starts at 4 + 82 = 86, its nine per-axis rows fill 86 to 94, and its CMV rows
                // 95 to 126 carry comparator numbers 0 to 31.
                for (int j = 0; j < DEF_COMP_MAX; j++)
                {
                    // Every axis gets all 32 comparator rows whatever its Dan mode, since the
                    // table is fixed at construction before any device value exists.
                    tbl[iRow, 0] = a_iCmvId;
                    tbl[iRow, 1] = i;
                    tbl[iRow++, 2] = j;
                }
            }
            // Tail rows follow the last axis block with zero axis and comparator columns. Each
            // tail passed in here ends with CMD_ID_NON, so the final row of every table has ID 0.
            foreach (int iId in a_iTail)
            {
                tbl[iRow++, 0] = iId;
            }
            return tbl;
        }

        //軸毎の設定
        private struct stM80Preset
        {
            /// <summary>
            /// These per-axis types are structs, so the arrays below hold their values inline.
            /// g_stParamPreset[i].PresetVal = x changes the array element itself, whereas copying
            /// an element into a local and changing the local leaves the array untouched.
            /// </summary>
            public long PresetVal;              //プリセット値
        }

        private struct stM80RefPoint
        {
            public long RefPointVal;            //基準点
        }

        private struct stM80MPreset
        {
            public long MPresetVal;             //マスタプリセット値
            public long MOffsetVal;             //オフセット
        }

        private struct stM80OutDat
        {
            public string strOutDat;            //出力データ
        }

        private struct stM80CompMde
        {
            /// <summary>
            /// All three comparator settings are strings. Indexing strCmpKumiDanAscii needs an int
            /// 0 to 3 in the eCOMP_Dan order, so strDan has to be converted before it can select a
            /// row.
            /// </summary>
            public string strKumi;              //コンパレータ組数
            public string strDan;               //段モード
            public string strTarget;            //演算対象
        }

        private struct stM80Outresol
        {
            public string strPOL;               //出力極性
            public string strResol;             //出力分解能
        }

        private struct stM80Inpuresol
        {
            public string strResol;             //入力分解能
        }

        private struct stM80AxisAdd
        {
            public string strMainSign;          //メイン軸符号
            public string strMainAxis;          //メイン軸
            public string strSubSign;           //差軸符号
            public string strSubAxis;           //差軸
        }

        /// <summary>
        /// Every per-axis array has DEF_AXIS_MAX (16) elements and is created here, so no array is
        /// null. Struct elements start zeroed, with string fields null and numeric fields 0.
        /// </summary>
        private stM80Preset[] g_stParamPreset = new stM80Preset[DEF_AXIS_MAX];
        private stM80Preset[] g_stWorksPreset = new stM80Preset[DEF_AXIS_MAX];

        private stM80RefPoint[] g_stParamRefPoint = new stM80RefPoint[DEF_AXIS_MAX];
        private stM80RefPoint[] g_stWorksRefPoint = new stM80RefPoint[DEF_AXIS_MAX];

        private stM80MPreset[] g_stParamMPreset = new stM80MPreset[DEF_AXIS_MAX];
        private stM80MPreset[] g_stWorksMPreset = new stM80MPreset[DEF_AXIS_MAX];

        private stM80OutDat[] g_stParamOutDat = new stM80OutDat[DEF_AXIS_MAX];
        private stM80OutDat[] g_stWorksOutDat = new stM80OutDat[DEF_AXIS_MAX];

        private stM80CompMde[] g_stParamCompMde = new stM80CompMde[DEF_AXIS_MAX];
        private stM80CompMde[] g_stWorksCompMde = new stM80CompMde[DEF_AXIS_MAX];

        private stM80Outresol[] g_stParamOutresol = new stM80Outresol[DEF_AXIS_MAX];
        private stM80Outresol[] g_stWorksOutresol = new stM80Outresol[DEF_AXIS_MAX];

        private stM80Inpuresol[] g_stParamInpuresol = new stM80Inpuresol[DEF_AXIS_MAX];
        private stM80Inpuresol[] g_stWorksInpuresol = new stM80Inpuresol[DEF_AXIS_MAX];

        private stM80AxisAdd[] g_stParamAxisAdd = new stM80AxisAdd[DEF_AXIS_MAX];
        private stM80AxisAdd[] g_stWorksAxisAdd = new stM80AxisAdd[DEF_AXIS_MAX];

        //コンパレータ値 [軸NO, コンパレータNO]
        private long[,] g_ParamCompVal = new long[DEF_AXIS_MAX, DEF_COMP_MAX];
        /// <summary>
        /// Comparator values are indexed [axis 0–15, comparator 0–31], the same two numbers a
        /// sequence table row carries in columns 1 and 2. Every value starts at 0.
        /// </summary>
        private long[,] g_WorksCompVal = new long[DEF_AXIS_MAX, DEF_COMP_MAX];

        //軸コード(コマンドの[]内) 軸NO 0-15
        private static readonly string[] strAxisLabelAscii = {
            "00A", "00B", "00C", "00D", "01A", "01B", "01C", "01D",
            "02A", "02B", "02C", "02D", "03A", "03B", "03C", "03D"
        };

        //コンパレータコード(CMVの組2桁+段2桁) [段モード eCOMP_Dan][コンパレータNO 0-31]
        private static readonly string[][] strCmpKumiDanAscii = {
            new string[] {    //eCOMP_Dan2
                "0101", "0102", "0201", "0202", "0301", "0302", "0401", "0402",
                "0501", "0502", "0601", "0602", "0701", "0702", "0801", "0802",
                "0901", "0902", "1001", "1002", "1101", "1102", "1201", "1202",
                "1301", "1302", "1401", "1402", "1501", "1502", "1601", "1602"
            },
            new string[] {    //eCOMP_Dan4
                "0101", "0102", "0103", "0104", "0201", "0202", "0203", "0204",
                "0301", "0302", "0303", "0304", "0401", "0402", "0403", "0404",
                "0501", "0502", "0503", "0504", "0601", "0602", "0603", "0604",
                "0701", "0702", "0703", "0704", "0801", "0802", "0803", "0804"
            },
            new string[] {    //eCOMP_Dan8
                "0101", "0102", "0103", "0104", "0105", "0106", "0107", "0108",
                "0201", "0202", "0203", "0204", "0205", "0206", "0207", "0208",
                "0301", "0302", "0303", "0304", "0305", "0306", "0307", "0308",
                "0401", "0402", "0403", "0404", "0405", "0406", "0407", "0408"
            },
            new string[] {    //eCOMP_Dan16
                "0101", "0102", "0103", "0104", "0105", "0106", "0107", "0108",
                "0109", "0110", "0111", "0112", "0113", "0114", "0115", "0116",
                "0201", "0202", "0203", "0204", "0205", "0206", "0207", "0208",
                "0209", "0210", "0211", "0212", "0213", "0214", "0215", "0216"
            }
        };

        //Form部品関係
        #region ControlVars

        private GroupBox grpBoxMain;
        private ListBox lstLog;
        private TextBox txtIPAdr;
        private Label lblIPAdr;
        private Button btnConnect;
        private OpenFileDialog openFileDialog1;
        /// <summary>
        /// BackgroundWorker (from System.ComponentModel) runs its DoWork handler on a thread-pool
        /// thread, so code there must not touch controls directly.
        /// </summary>
        private BackgroundWorker backgroundWorker1;
        private Button btnDisConnect;
        /// <summary>
        /// The name is fully qualified because System.Threading is also imported, and a bare Timer
        /// would be ambiguous between System.Threading.Timer and System.Windows.Forms.Timer.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        private GroupBox grpBoxOpe;
        private CheckBox chkSetMacAdr;        
        private Label lblSetParam;
        private Button btnSetParam;
        private Label lblGetParam;
        private Button btnGetParam;
        private SaveFileDialog saveFileDialog1;
        private Button btnVerifyParam;
        private Label label1;
        #endregion
    }
}
