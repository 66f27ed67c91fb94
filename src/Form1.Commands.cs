/*
 * Saves the parameter set to an XML file, checks the working copy of the parameters, and builds
 * the ASCII command strings for each setting. iSaveParamFile reads the g_stParam structures and
 * writes them to ParamFileName. iChkParamFile reads the g_stWorks structures instead, so the two
 * methods act on different copies of the settings. Each Make...Cmd method writes its command from
 * byte 0 of the caller's buffer and returns the number of bytes written, which is the length to
 * send; none of them adds a terminator. Per-axis commands share one bracketed axis code built from
 * the axis index.
 */
using System;
using System.CodeDom;
using System.Diagnostics.Eventing.Reader;
using System.Globalization;
using System.IO.Ports;
using System.Net.Sockets;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Cryptography;
using System.Security.Policy;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;

namespace MG80ParameterTransferTool
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Builds the whole XML tree in memory and writes it with one Save call at the end, so an
        /// exception before that call leaves any existing file untouched; 0 means the file was
        /// written.
        /// </summary>
        private int iSaveParamFile()
        {
            try
            {
                // i walks the axes and j walks the comparator slots within one axis.
                int i;
                int j;

                // XDocument型のオブジェクトを生成し、XMLデータを作成。
                XDocument xmldoc = new XDocument(
                    // XMLの宣言部を生成。
                    new XDeclaration("1.0", "utf-8", "yes")
                );


                // XElement型のオブジェクトをXDocumentに追加し、XMLの構成要素を作成する
                XElement xroot = new XElement("root");

                // Adding xroot makes it xmldoc.Root. Every later section is appended to it, since
                // an XDocument holds only one root element.
                xmldoc.Add(xroot);


                //Network情報の設定
                XElement setNetwork = new XElement("Network");
                // Each value becomes the element's text through XElement's content conversion; a
                // null value gives an empty element rather than an error.
                setNetwork.Add(new XElement("IPaddress", g_stParamNetWork.strIpadr));
                setNetwork.Add(new XElement("SubnetMask", g_stParamNetWork.strSubnet));
                setNetwork.Add(new XElement("DefaultGateway", g_stParamNetWork.strGateway));
                // Protocol and port come from their own structures rather than the network
                // structure, but they are stored in the same Network section.
                setNetwork.Add(new XElement("Protocol", g_stParamProtocol.PTL));
                setNetwork.Add(new XElement("Port", g_stParamPort.PORT));
                xmldoc.Root.Add(setNetwork);

                //Axis設定情報登録
                for (i = 0; i < DEF_AXIS_MAX; i++)
                {
                    //1軸目の情報を登録
                    XElement setAxis = new XElement("Axis" + (i + 1).ToString());

                    //プリセット値の設定
                    setAxis.Add(new XElement("PresetVal", g_stParamPreset[i].PresetVal));

                    //基準点の設定
                    setAxis.Add(new XElement("RefPoint", g_stParamRefPoint[i].RefPointVal));

                    //マスタプリセット値の設定
                    setAxis.Add(new XElement("MasterPresetVal", g_stParamMPreset[i].MPresetVal));

                    //アウトデータ値の設定
                    setAxis.Add(new XElement("OutData", g_stParamOutDat[i].strOutDat));

                    //コンパレータモードの設定(組数）
                    setAxis.Add(new XElement("KumiNo", g_stParamCompMde[i].strKumi));

                    //コンパレータモードの設定(モード）
                    setAxis.Add(new XElement("DanMode", g_stParamCompMde[i].strDan));

                    //コンパレータモードの設定(演算対象）
                    setAxis.Add(new XElement("Target", g_stParamCompMde[i].strTarget));


                    // Each axis gets DEF_COMP_MAX child elements named KumiNo1, KumiNo2 and so on,
                    // each wrapping one CompVal. The plain name KumiNo above holds the comparator
                    // count, so a reader of the file tells the two apart by the numeric suffix.
                    for (j = 0; j < DEF_COMP_MAX; j++)
                    {
                        //コンパレータ値の設定
                        XElement setComp = new XElement("KumiNo" + (j + 1).ToString());
                        // g_ParamCompVal is indexed [axis, comparator slot], matching the loop
                        // variables i and j.
                        setComp.Add(new XElement("CompVal", g_ParamCompVal[i, j]));

                        setAxis.Add(setComp);
                    }

                    //出力設定（極性、出力分解能）
                    setAxis.Add(new XElement("OutPolarity", g_stParamOutresol[i].strPOL));
                    setAxis.Add(new XElement("OutputResolution", g_stParamOutresol[i].strResol));

                    //入力分解能の設定
                    setAxis.Add(new XElement("InputResolution", g_stParamInpuresol[i].strResol));

                    //差計算の設定(メイン軸）
                    setAxis.Add(new XElement("MainSign", g_stParamAxisAdd[i].strMainSign));
                    // While saving, sets this axis's main-axis entry to its own zero-based index
                    // i. That entry is not written to the XML; only the main sign, sub sign and
                    // sub axis are.
                    g_stParamAxisAdd[i].strMainAxis = i.ToString();
                    
                    setAxis.Add(new XElement("SubSign", g_stParamAxisAdd[i].strSubSign));
                    setAxis.Add(new XElement("SubAxis", g_stParamAxisAdd[i].strSubAxis));


                    // Sections are appended in the order Network, Axis1 to AxisN, Other,
                    // DeviceInformation, so the element order in the file follows this method.
                    xmldoc.Root.Add(setAxis);
                }

                //その他情報の登録
                XElement setOther = new XElement("Other");

                //対象機種の設定
                setOther.Add(new XElement("Region", g_stParamRegionalsetting.Region));

                //リセット設定(マスタアライメント)
                setOther.Add(new XElement("MasterAlignment", g_stParamMasterAlignment.Master));

                //アウトプットモード設定
                setOther.Add(new XElement("Output", g_stParamOutputControl.Output));

                //アウトプットコントロール設定
                setOther.Add(new XElement("Control", g_stParamOutputControl.Control));

                //データタイプの設定
                setOther.Add(new XElement("DataType", g_stParamDatatype.Datatype));

                //データデリミタの設定
                setOther.Add(new XElement("Datadel", g_stParamDatadelimiter.Datadel));

                //レスポンスの設定
                setOther.Add(new XElement("Res", g_stParamResponseSetting.RES));

                // Other holds settings that exist once for the device rather than once per axis.
                xmldoc.Root.Add(setOther);

                //MACID情報の登録
                XElement setDevice = new XElement("DeviceInformation");

                //機器情報の設定
                setDevice.Add(new XElement("MACaddress", g_stParamMachineInfo.MAC));
                
                // The MAC text is stored as held in g_stParamMachineInfo, without any format check
                // in this method.
                xmldoc.Root.Add(setDevice);

                // XDocument.Save replaces an existing file with the name in ParamFileName.
                xmldoc.Save(ParamFileName);

                return 0;
            }
            catch
            {
                // The exception detail is discarded, so callers can only tell success (0) from
                // failure (-1).
                return -1;
            }
        }



        /// <summary>
        /// Checks the g_stWorks working copy field by field and stops at the first invalid value,
        /// returning a negative code for it; 0 means every field passed. Most fields have their own
        /// code, but the four axis-sum checks return -1, the same value as the IP address range
        /// check, and two checks return named constants instead of literals. Any exception, such as
        /// int.Parse on non-numeric text or Split on a null string, ends the check with -991.
        /// </summary>
        private int iChkParamFile()
        {
            try
            {
                int i;
                int j;
                // lVal holds each long-valued axis setting in turn for its range test.
                long lVal;

                /*****   Network 情報   *****/
                //ＩＰアドレス-ドットで分割
                string[] achkstrIP_1 = g_stWorksNetWork.strIpadr.Split('.');
                int chkip = 0;

                for (i = 0; i < achkstrIP_1.Length; ++i)
                {
                    chkip = 0;
                    if (int.TryParse(achkstrIP_1[i], out chkip))
                    {
                        if (!((0 <= chkip) && (255 >= chkip)))
                        {
                            return -1;
                        }
                    }
                    else
                    {
                        return -2;
                    }
                }

                //サブネットマスク-ドットで分割
                string[] achkstrIP_2 = g_stWorksNetWork.strSubnet.Split('.');
                int chksub = 0;

                // Same per-part rule as the IP address: -3 for a part out of range and -4 for a
                // part that is not a number.
                for (i = 0; i < achkstrIP_2.Length; ++i)
                {
                    chksub = 0;
                    if (int.TryParse(achkstrIP_2[i], out chksub))
                    {
                        if (!((0 <= chksub) && (255 >= chksub)))
                        {
                            return -3;
                        }
                    }
                    else
                    {
                        return -4;
                    }
                }

                //デフォルトゲートウェイ-ドットで分割
                string[] achkstrIP_3 = g_stWorksNetWork.strGateway.Split('.');
                int chkgate = 0;

                // Same rule again for the gateway: -5 for a part out of range, -6 for a part that
                // is not a number.
                for (i = 0; i < achkstrIP_3.Length; ++i)
                {
                    chkgate = 0;
                    if (int.TryParse(achkstrIP_3[i], out chkgate))
                    {
                        if (!((0 <= chkgate) && (255 >= chkgate)))
                        {
                            return -5;
                        }
                    }
                    else
                    {
                        return -6;
                    }
                }



                //プロトコル
                int chkptl = int.Parse(g_stWorksProtocol.PTL);

                // Protocol must lie between ePROTCOL_TCP and ePROTCOL_UDP inclusive. Non-numeric
                // text makes the int.Parse above throw, which ends in -991 rather than a dedicated
                // code.
                if (!((ePROTCOL_TCP <= chkptl) && (ePROTCOL_UDP >= chkptl)))
                {
                    return -7;
                }

                //ポート
                int chkport = int.Parse(g_stWorksPort.PORT);

                // Port must be at least 1 and at most ePROT_VAL_HI, so 0 and negative values give
                // -8.
                if (!((0 < chkport) && (ePROT_VAL_HI >= chkport)))
                {
                    return -8;
                }


                //各軸情報登録
                for (i = 0; i < DEF_AXIS_MAX; i++)
                {
                    //プリセット値
                    lVal = g_stWorksPreset[i].PresetVal;
                    // Preset, reference point and master preset are each checked against their own
                    // inclusive LO..HI pair. The preset returns DEF_E_ID_VERIFYERR, and the other
                    // two return -102 and -103.
                    if (!((DEF_PRESET_VAL_LO <= lVal) && (DEF_PRESET_VAL_HI >= lVal)))
                    {
                        return DEF_E_ID_VERIFYERR;
                    }

                    //基準点
                    lVal = g_stWorksRefPoint[i].RefPointVal;
                    if (!((DEF_POINT_VAL_LO <= lVal) && (DEF_POINT_VAL_HI >= lVal)))
                    {
                        return -102;
                    }

                    //マスタプリセット値
                    lVal = g_stWorksMPreset[i].MPresetVal;
                    if (!((DEF_MPRESET_VAL_LO <= lVal) && (DEF_MPRESET_VAL_HI >= lVal)))
                    {
                        return -103;
                    }

                    //出力データ
                    int chkout = 0;
                    // Output data must be an integer from 0 to 4. For example, "5" gives -104, and
                    // "" or "A" gives -105.
                    if (int.TryParse(g_stWorksOutDat[i].strOutDat, out chkout))
                    {
                        if (!((0 <= chkout) && (4 >= chkout)))
                        {
                            return -104;
                        }
                    }
                    else
                    {
                        return -105;
                    }

                    //コンパレータ組数
                    int chkkumi = 0;
                    if (int.TryParse(g_stWorksCompMde[i].strKumi, out chkkumi))
                    {
                        // The comparator count must lie in eCOMP_Kumi1..eCOMP_Kumi16.
                        // MakeSetCmdCMS checks the same range before it writes a count.
                        if (!((eCOMP_Kumi1 <= chkkumi) && (eCOMP_Kumi16 >= chkkumi)))
                        {
                            return -106;
                        }
                    }
                    else
                    {
                        return -107;
                    }

                    //段モード
                    int chkdan = 0;
                    if (int.TryParse(g_stWorksCompMde[i].strDan, out chkdan))
                    {
                        // Stage mode is accepted from eCOMP_Dan2 to eCOMP_Dan16 inclusive; the
                        // test is written as a check for values outside that range.
                        if ((eCOMP_Dan2 > chkdan) || (eCOMP_Dan16 < chkdan))
                        {
                            return -108;
                        }
                    }
                    else
                    {
                        return -109;
                    }

                    //演算対象
                    if ((int.Parse(g_stWorksCompMde[i].strTarget) < eCOMP_SEL_REAL) || (int.Parse(g_stWorksCompMde[i].strTarget) >= eCOMP_SEL_KINDMAX))
                    {
                        // Reached when the target is below eCOMP_SEL_REAL or at or above
                        // eCOMP_SEL_KINDMAX, so KINDMAX itself is excluded. Non-numeric target
                        // text throws in int.Parse and yields -991.
                        return -110;
                    }

                    //コンパレータ値
                    for (j = 0; j < DEF_COMP_MAX; j++)
                    {
                        // Every slot up to DEF_COMP_MAX is range-checked, not only as many as the
                        // comparator count, so unused slots must also hold values within
                        // DEF_COMP_VAL_LO..DEF_COMP_VAL_HI.
                        lVal = g_WorksCompVal[i, j];
                        if (!((DEF_COMP_VAL_LO <= lVal) && (DEF_COMP_VAL_HI >= lVal)))
                        {
                            return -111;
                        }
                    }

                    //出力極性
                    if (("+" != g_stWorksOutresol[i].strPOL) && ("-" != g_stWorksOutresol[i].strPOL))
                    {
                        // Reached when the output polarity is neither "+" nor "-". The comparison
                        // is by exact string, so " +", "" and null all end here without an
                        // exception.
                        return -112;
                    }

                    //出力分解能
                    int chkout1 = int.Parse(g_stWorksOutresol[i].strResol);
                    // Output resolution uses the same eResol_0_1..eResol10_0 range as input
                    // resolution. Non-numeric text here throws into -991, while the input check
                    // below reports it as -115.
                    if ((eResol_0_1 > chkout1) || (eResol10_0 < chkout1))
                    {
                        return -113;
                    }

                    //入力分解能
                    int chkinp = 0;
                    if (int.TryParse(g_stWorksInpuresol[i].strResol, out chkinp))
                    {
                        if ((eResol_0_1 > chkinp) || (eResol10_0 < chkinp))
                        {
                            return -114;
                        }

                    }
                    else
                    {
                        return -115;
                    }

                    //差計算　メイン軸符号
                    if (("+" != g_stWorksAxisAdd[i].strMainSign) && ("-" != g_stWorksAxisAdd[i].strMainSign))
                    {
                        // The four sum-setting checks all return -1, so this code alone does not
                        // tell which of them failed, or whether the IP address check did.
                        return -1;
                    }

                    //差計算　メイン軸
                    int chkmain = 0;
                    // The main axis is parsed with NumberStyles.Integer and a null provider,
                    // meaning the current culture, and must lie in eADD_Axis0..eADD_AxisF.
                    if (int.TryParse(g_stWorksAxisAdd[i].strMainAxis, NumberStyles.Integer, null, out chkmain))
                    {
                        if (!((eADD_Axis0 <= chkmain) && (eADD_AxisF >= chkmain)))
                        {
                            return -1;
                        }
                    }
                    else
                    {
                        return -1;
                    }

                    //差計算　差軸符号
                    if (("+" != g_stWorksAxisAdd[i].strSubSign) && ("-" != g_stWorksAxisAdd[i].strSubSign) && (" " != g_stWorksAxisAdd[i].strSubSign))
                    {
                        // Unlike the main sign, the sub sign may also be a single space; any other
                        // text, including an empty string, ends here.
                        return -1;
                    }

                    //差計算　差軸
                    int chksub1 = 0;
                    // The sub axis must parse and lie in the same eADD_Axis0..eADD_AxisF range as
                    // the main axis, even when the sub sign is a space.
                    if (int.TryParse(g_stWorksAxisAdd[i].strSubAxis, NumberStyles.Integer, null, out chksub1))
                    {
                        if (!((eADD_Axis0 <= chksub1) && (eADD_AxisF >= chksub1)))
                        {
                            return -1;
                        }
                    }
                    else
                    {
                        return -1;
                    }
                }



                //対象機種
                int chkregion = int.Parse(g_stWorksRegionalsetting.Region);

                // Region is accepted from eRegion_NON through eRegion_STD2 inclusive. The
                // single-value settings that follow each have their own code, from -201 to -206.
                if (!((eRegion_NON <= chkregion) && (eRegion_STD2 >= chkregion)))
                {
                    return -201;
                }

                //リセット設定
                int chkmaster = int.Parse(g_stWorksMasterAlignment.Master);

                // The master alignment reset setting accepts only 0 or 1.
                if (!((0 <= chkmaster) && (1 >= chkmaster)))
                {
                    return -202;
                }

                //Output設定
                int chkcontrol = int.Parse(g_stWorksOutputControl.Control);

                // Of the output settings, Control is the field range-checked here, against
                // DEF_NDT_VAL_LO..DEF_NDT_VAL_HI.
                if (!((DEF_NDT_VAL_LO <= chkcontrol) && (DEF_NDT_VAL_HI >= chkcontrol)))
                {
                    return -203;
                }

                //データタイプ
                int chktype = int.Parse(g_stWorksDatatype.Datatype);

                // Data type must lie between eHEAD_TYPE_NON and eHEAD_TYPE2 inclusive.
                if (!((eHEAD_TYPE_NON <= chktype) && (eHEAD_TYPE2 >= chktype)))
                {
                    return -204;
                }

                //データデリミタ
                int chkdel = int.Parse(g_stWorksDatadelimiter.Datadel);

                // Delimiter must lie between eSEP_SPACE and eSEP_CRLF inclusive.
                if (!((eSEP_SPACE <= chkdel) && (eSEP_CRLF >= chkdel)))
                {
                    return -205;
                }

                //レスポンス
                int chkres = int.Parse(g_stWorksResponseSetting.RES);

                // Response must lie between eRES_OFF and eRES_ON inclusive.
                if (!((eRES_OFF <= chkres) && (eRES_ON >= chkres)))
                {
                    return -206;
                }

                

                /*****   デバイス情報   *****/
                //ＭＡＣアドレス-コロンで分割
                string[] achkMAC = g_stWorksMachineInfo.MAC.Split(':');
                int chkmac = 0;

                for (i = 0; i < achkMAC.Length; ++i)
                {
                    chkmac = 0;
                    // MAC parts are read as hexadecimal, so "0A" is 10 and "FF" is 255. "1FF"
                    // parses to 511 and fails the range test, while "G1" and "0x1A" do not parse
                    // and return -302, since HexNumber takes no prefix.
                    if (int.TryParse(achkMAC[i], NumberStyles.HexNumber, null, out chkmac))
                    {
                        if (!((0 <= chkmac) && (255 >= chkmac)))
                        {
                            // A part above 255 returns the named constant DEF_E_ID_TCP_CONERR
                            // rather than a -3xx literal.
                            return DEF_E_ID_TCP_CONERR;
                        }
                    }
                    else
                    {
                        return -302;
                    }
                }

                // Reached only when every field above has passed.
                return 0;
            }
            catch
            {
                // Any exception becomes -991, which differs from each literal code above.
                return -991;
            }
        }




        /// <summary>
        /// Every builder follows this pattern: encode a template as ASCII, patch the variable bytes
        /// in place, copy the result into byOutBuf from index 0 and return the byte count. byOutBuf
        /// must already be long enough, or Array.Copy throws.
        /// </summary>
        private Int32 MakeGetCmdCFG(ref Byte[] byOutBuf)
        {

            // The CFG query is sent exactly as written; no byte is patched.
            Byte[] dataTx = System.Text.Encoding.ASCII.GetBytes("CFG[***]?");

            //Data Copy
            Array.Copy(dataTx, 0, byOutBuf, 0, dataTx.Length);

            return (dataTx.Length);
        }



        private int MakeSetCmdCTR(int a_iRegion, ref Byte[] byOutBuf)
        {
            Byte[] dataTx = System.Text.Encoding.ASCII.GetBytes("CTR=0");

            // Adding 0x30 turns the value into an ASCII digit at index 4, so region 2 gives
            // "CTR=2". Only values 0 to 9 map to a single digit.
            dataTx[4] = (Byte)(a_iRegion + 0x30);


            //Data Copy
            Array.Copy(dataTx, 0, byOutBuf, 0, dataTx.Length);

            return (dataTx.Length);

        }



        private Int32 MakeGetCmdCTR(ref Byte[] byOutBuf)
        {

            // Query form with no argument; the returned length is 4.
            Byte[] dataTx = System.Text.Encoding.ASCII.GetBytes("CTR?");


            //Data Copy
            Array.Copy(dataTx, 0, byOutBuf, 0, dataTx.Length);

            return (dataTx.Length);
        }


        private int MakeSetCmdMOD(int a_iMode, ref Byte[] byOutBuf)
        {
            Byte[] dataTx = System.Text.Encoding.ASCII.GetBytes("MOD=0");

            // Same digit encoding as CTR, so mode 1 gives "MOD=1".
            dataTx[4] = (Byte)(a_iMode + 0x30);


            //Data Copy
            Array.Copy(dataTx, 0, byOutBuf, 0, dataTx.Length);

            return (dataTx.Length);

        }



        private Int32 MakeGetCmdMOD(ref Byte[] byOutBuf)
        {

            Byte[] dataTx = System.Text.Encoding.ASCII.GetBytes("MOD?");


            //Data Copy
            Array.Copy(dataTx, 0, byOutBuf, 0, dataTx.Length);

            return (dataTx.Length);
        }

        private int MakeSetCmdIPR(int a_iGuage, int a_iResol, ref Byte[] byOutBuf)
        {
            Byte[] dataTx = System.Text.Encoding.ASCII.GetBytes("IPR[00A]=1");

            // The axis index becomes a digit and a letter. index/4 plus '0' replaces the second
            // digit and index%4 plus 'A' replaces the letter, so index 0 gives [00A], 5 gives
            // [01B] and 11 gives [02D]. The first digit stays '0'. Every per-axis command in this
            // file uses this encoding.
            dataTx[5] = (Byte)(a_iGuage / 4 + 0x30);
            dataTx[6] = (Byte)(a_iGuage % 4 + 0x41);

            // The resolution digit goes after '=' at index 9, so axis 5 with resolution 3 gives
            // "IPR[01B]=3".
            dataTx[9] = (Byte)(a_iResol + 0x30);

            //Data Copy
            Array.Copy(dataTx, 0, byOutBuf, 0, dataTx.Length);

            return (dataTx.Length);
        }

        private int MakeGetCmdIPR(int a_iGuage, ref Byte[] byOutBuf)
        {
            Byte[] dataTx = System.Text.Encoding.ASCII.GetBytes("IPR[00A]?");

            // Same axis code as the set form; the command ends in '?' instead of '=' and a value.
            dataTx[5] = (Byte)(a_iGuage / 4 + 0x30);
            dataTx[6] = (Byte)(a_iGuage % 4 + 0x41);

            //Data Copy
            Array.Copy(dataTx, 0, byOutBuf, 0, dataTx.Length);

            return (dataTx.Length);
        }

        private int MakeSetCmdOPR(int a_iGuage, int a_iPolarity, int a_iResol, ref Byte[] byOutBuf)
        {
            Byte[] dataTx = System.Text.Encoding.ASCII.GetBytes("OPR[00A]=+1");

            dataTx[5] = (Byte)(a_iGuage / 4 + 0x30);
            dataTx[6] = (Byte)(a_iGuage % 4 + 0x41);

            // Polarity 0 writes '+' (0x2B), and any other value, not only 1, writes '-' (0x2D).
            // For example, axis 0, polarity 1 and resolution 2 give "OPR[00A]=-2".
            dataTx[9] = ((0 == a_iPolarity) ? (Byte)0x2B : (Byte)0x2D);
            dataTx[10] = (Byte)(a_iResol + 0x30);

            //Data Copy
            Array.Copy(dataTx, 0, byOutBuf, 0, dataTx.Length);

            return (dataTx.Length);

        }

        private int MakeGetCmdOPR(int a_iGuage, ref Byte[] byOutBuf)
        {
            Byte[] dataTx = System.Text.Encoding.ASCII.GetBytes("OPR[00A]?");

            dataTx[5] = (Byte)(a_iGuage / 4 + 0x30);
            dataTx[6] = (Byte)(a_iGuage % 4 + 0x41);

            //Data Copy
            Array.Copy(dataTx, 0, byOutBuf, 0, dataTx.Length);

            return (dataTx.Length);

        }

        private int MakeSetCmdOPD(int a_iGuage, int a_iOutMode, ref Byte[] byOutBuf)
        {
            Byte[] dataTx = System.Text.Encoding.ASCII.GetBytes("OPD[00A]=0");

            dataTx[5] = (Byte)(a_iGuage / 4 + 0x30);
            dataTx[6] = (Byte)(a_iGuage % 4 + 0x41);

            // The output mode digit goes at index 9, so mode 4 gives "OPD[00A]=4".
            dataTx[9] = (Byte)(a_iOutMode + 0x30);

            //Data Copy
            Array.Copy(dataTx, 0, byOutBuf, 0, dataTx.Length);

            return (dataTx.Length);
        }

        private int MakeGetCmdOPD(int a_iGuage, ref Byte[] byOutBuf)
        {
            Byte[] dataTx = System.Text.Encoding.ASCII.GetBytes("OPD[00A]?");

            dataTx[5] = (Byte)(a_iGuage / 4 + 0x30);
            dataTx[6] = (Byte)(a_iGuage % 4 + 0x41);

            //Data Copy
            Array.Copy(dataTx, 0, byOutBuf, 0, dataTx.Length);

            return (dataTx.Length);
        }

        /// <summary>
        /// Builds a sum command from one required signed axis and an optional second one. The
        /// result is 10 bytes for one term and 16 for two.
        /// </summary>
        private int MakeSetCmdADD(int a_iPol1, int a_iAxis1, int a_iPol2, int a_iAxis2, ref Byte[] byOutBuf)
        {
            Byte[] dataTx = System.Text.Encoding.ASCII.GetBytes("ADD=+[00A]");

            int dataArray = dataTx.Length;
            int adddataPoint = 0;

            // Sign and axis code follow the same rules as OPR and IPR, but the axis code sits at
            // indices 7 and 8 because "ADD=+" comes before the bracket.
            dataTx[4] = ((0 == a_iPol1) ? (Byte)0x2B : (Byte)0x2D);
            dataTx[7] = (Byte)(a_iAxis1 / 4 + 0x30);
            dataTx[8] = (Byte)(a_iAxis1 % 4 + 0x41);

            Array.Copy(dataTx, 0, byOutBuf, 0, dataArray);

            adddataPoint = dataArray;

            // The second term is appended only when neither a_iPol2 nor a_iAxis2 is -1. For
            // example, arguments (0, 1, 1, 2) give "ADD=+[00B]-[00C]".
            if ((-1 != a_iPol2) && (-1 != a_iAxis2))
            {
                string strAdd1 = ((0 == a_iPol2) ? "+[00A]" : "-[00A]");

                Byte[] dataTxAdd1 = System.Text.Encoding.ASCII.GetBytes(strAdd1);

                // In "+[00A]" the axis digit and letter are at indices 3 and 4.
                dataTxAdd1[3] = (Byte)(a_iAxis2 / 4 + 0x30);
                dataTxAdd1[4] = (Byte)(a_iAxis2 % 4 + 0x41);

                Array.Copy(dataTxAdd1, 0, byOutBuf, adddataPoint, dataTxAdd1.Length);

                adddataPoint += dataTxAdd1.Length;
            }

            // adddataPoint is the total number of bytes written, including the appended term when
            // present.
            return (adddataPoint);
        }
        private int MakeGetCmdADD(int a_iGuage, ref Byte[] byOutBuf)
        {
            Byte[] dataTx = System.Text.Encoding.ASCII.GetBytes("ADD[00A]?");

            dataTx[5] = (Byte)(a_iGuage / 4 + 0x30);
            dataTx[6] = (Byte)(a_iGuage % 4 + 0x41);

            //Data Copy
            Array.Copy(dataTx, 0, byOutBuf, 0, dataTx.Length);

            return (dataTx.Length);
        }

        private int MakeSetCmdPSS(int a_iGuage, int a_iPresetVal, ref Byte[] byOutBuf)
        {
            int dataPoint;

            Byte[] byTmpBuf1 = System.Text.Encoding.ASCII.GetBytes("PSS[00A]=");

            byTmpBuf1[5] = (Byte)(a_iGuage / 4 + 0x30);
            byTmpBuf1[6] = (Byte)(a_iGuage % 4 + 0x41);

            Array.Copy(byTmpBuf1, 0, byOutBuf, 0, byTmpBuf1.Length);

            dataPoint = byTmpBuf1.Length;


            // The preset is an integer in units of 1/10000. The d suffix forces floating-point
            // division, which keeps the fraction that integer division would drop. With four
            // places, 12345 becomes "1.2345", 1 becomes "0.0001" and -5 becomes "-0.0005",
            // formatted with ci.
            double dPresetVal = a_iPresetVal / 10000d;

            string strPreset = dPresetVal.ToString("0.0000", ci);

            Byte[] byTmpBuf2 = System.Text.Encoding.ASCII.GetBytes(strPreset);

            // The number follows the 9-byte "PSS[..]=" prefix, so the return value is 9 plus the
            // length of the formatted text.
            Array.Copy(byTmpBuf2, 0, byOutBuf, dataPoint, byTmpBuf2.Length);

            dataPoint += byTmpBuf2.Length;

            return (dataPoint);

        }

        private int MakeGetCmdPSS(int a_iGuage, ref Byte[] byOutBuf)
        {
            Byte[] dataTx = System.Text.Encoding.ASCII.GetBytes("PSS[00A]?");

            dataTx[5] = (Byte)(a_iGuage / 4 + 0x30);
            dataTx[6] = (Byte)(a_iGuage % 4 + 0x41);

            //Data Copy
            Array.Copy(dataTx, 0, byOutBuf, 0, dataTx.Length);

            return (dataTx.Length);
        }

        private int MakeSetCmdMCM(int a_iMasterMode, ref Byte[] byOutBuf)
        {
            Byte[] dataTx = System.Text.Encoding.ASCII.GetBytes("MCM=0");

            // The master mode digit goes at index 4, so 1 gives "MCM=1".
            dataTx[4] = (Byte)(a_iMasterMode + 0x30);


            //Data Copy
            Array.Copy(dataTx, 0, byOutBuf, 0, dataTx.Length);

            return (dataTx.Length);

        }

        private int MakeGetCmdMCM(ref Byte[] byOutBuf)
        {
            Byte[] dataTx = System.Text.Encoding.ASCII.GetBytes("MCM?");


            //Data Copy
            Array.Copy(dataTx, 0, byOutBuf, 0, dataTx.Length);

            return (dataTx.Length);
        }

        /// <summary>
        /// Same layout and 1/10000 scaling as MakeSetCmdPSS, with the MCV prefix.
        /// </summary>
        private int MakeSetCmdMCV(int a_iGuage, int a_iPresetVal, ref Byte[] byOutBuf)
        {
            int dataPoint;

            Byte[] dataTx = System.Text.Encoding.ASCII.GetBytes("MCV[00A]=");

            dataTx[5] = (Byte)(a_iGuage / 4 + 0x30);
            dataTx[6] = (Byte)(a_iGuage % 4 + 0x41);

            Array.Copy(dataTx, 0, byOutBuf, 0, dataTx.Length);

            dataPoint = dataTx.Length;


            double dPresetVal = a_iPresetVal / 10000d;

            string strPreset = dPresetVal.ToString("0.0000", ci);

            Byte[] dataTx2 = System.Text.Encoding.ASCII.GetBytes(strPreset);

            Array.Copy(dataTx2, 0, byOutBuf, dataPoint, dataTx2.Length);

            dataPoint += dataTx2.Length;


            return (dataPoint);
        }

        private int MakeGetCmdMCV(int a_iGuage, ref Byte[] byOutBuf)
        {
            Byte[] dataTx = System.Text.Encoding.ASCII.GetBytes("MCV[00A]?");

            dataTx[5] = (Byte)(a_iGuage / 4 + 0x30);
            dataTx[6] = (Byte)(a_iGuage % 4 + 0x41);

            //Data Copy
            Array.Copy(dataTx, 0, byOutBuf, 0, dataTx.Length);

            return (dataTx.Length);
        }

        //***基準点***

        private int MakeSetCmdDPT(int a_iGuage, int a_iRefPointVal, ref Byte[] byOutBuf)
        {
            int dataPoint;

            Byte[] dataTx = System.Text.Encoding.ASCII.GetBytes("DPT[00A]=");

            dataTx[5] = (Byte)(a_iGuage / 4 + 0x30);
            dataTx[6] = (Byte)(a_iGuage % 4 + 0x41);

            Array.Copy(dataTx, 0, byOutBuf, 0, dataTx.Length);

            dataPoint = dataTx.Length;


            // The reference point uses the same 1/10000 scaling and four-decimal text as the
            // preset commands.
            double dPresetVal = a_iRefPointVal / 10000d;

            string strPreset = dPresetVal.ToString("0.0000", ci);

            Byte[] dataTx2 = System.Text.Encoding.ASCII.GetBytes(strPreset);

            Array.Copy(dataTx2, 0, byOutBuf, dataPoint, dataTx2.Length);

            dataPoint += dataTx2.Length;


            return (dataPoint);
        }

        private int MakeGetCmdDPT(int a_iGuage, ref Byte[] byOutBuf)
        {
            Byte[] dataTx = System.Text.Encoding.ASCII.GetBytes("DPT[00A]?");

            dataTx[5] = (Byte)(a_iGuage / 4 + 0x30);
            dataTx[6] = (Byte)(a_iGuage % 4 + 0x41);

            //Data Copy
            Array.Copy(dataTx, 0, byOutBuf, 0, dataTx.Length);

            return (dataTx.Length);
        }

        //***コンパレータ***
        private int MakeSetCmdCMM(int a_iGuage, int a_iStepMode, int a_iTarget, ref Byte[] byOutBuf)
        {
            // Index 9 holds the step mode digit and index 11 the target digit, with a space at
            // index 10 between them. For example, mode 2 and target 1 give "CMM[00A]=2 1".
            Byte[] dataTx = System.Text.Encoding.ASCII.GetBytes("CMM[00A]=0 0");

            dataTx[5] = (Byte)(a_iGuage / 4 + 0x30);
            dataTx[6] = (Byte)(a_iGuage % 4 + 0x41);

            dataTx[9] = (Byte)(a_iStepMode + 0x30);
            dataTx[11] = (Byte)(a_iTarget + 0x30);

            //Data Copy
            Array.Copy(dataTx, 0, byOutBuf, 0, dataTx.Length);

            return (dataTx.Length);
        }

        private int MakeGetCmdCMM(int a_iGuage, ref Byte[] byOutBuf)
        {
            Byte[] dataTx = System.Text.Encoding.ASCII.GetBytes("CMM[00A]?");

            dataTx[5] = (Byte)(a_iGuage / 4 + 0x30);
            dataTx[6] = (Byte)(a_iGuage % 4 + 0x41);

            //Data Copy
            Array.Copy(dataTx, 0, byOutBuf, 0, dataTx.Length);

            return (dataTx.Length);
        }

        private int MakeSetCmdCMS(int a_iGuage, int a_iKumiNum, ref Byte[] byOutBuf)
        {
            Byte[] dataTx = System.Text.Encoding.ASCII.GetBytes("CMS[00A]=01");

            dataTx[5] = (Byte)(a_iGuage / 4 + 0x30);
            dataTx[6] = (Byte)(a_iGuage % 4 + 0x41);


            // A count inside eCOMP_Kumi1..eCOMP_Kumi16 is written as two zero-padded digits, so 3
            // becomes "03" and 12 stays "12". Any other count leaves the template's "01".
            if ((eCOMP_Kumi1 <= a_iKumiNum) && (eCOMP_Kumi16 >= a_iKumiNum))
            {
                string strCode = a_iKumiNum.ToString("D2");

                Byte[] byCode1 = System.Text.Encoding.ASCII.GetBytes(strCode);

                dataTx[9] = byCode1[0];
                dataTx[10] = byCode1[1];
            }

            //Data Copy
            Array.Copy(dataTx, 0, byOutBuf, 0, dataTx.Length);

            return (dataTx.Length);
        }

        private int MakeGetCmdCMS(int a_iGuage, ref Byte[] byOutBuf)
        {
            Byte[] dataTx = System.Text.Encoding.ASCII.GetBytes("CMS[00A]?");

            dataTx[5] = (Byte)(a_iGuage / 4 + 0x30);
            dataTx[6] = (Byte)(a_iGuage % 4 + 0x41);

            //Data Copy
            Array.Copy(dataTx, 0, byOutBuf, 0, dataTx.Length);

            return (dataTx.Length);
        }

        private int MakeSetCmdCMV(int a_iGuage, int a_iDanMode, int a_iICmpidx, int a_iThreshVal, ref Byte[] byOutBuf)
        {
            int dataPoint;
            Byte[] dataTx = System.Text.Encoding.ASCII.GetBytes("CMV[00A]0101=");

            string strTmp1 = "";

            dataTx[5] = (Byte)(a_iGuage / 4 + 0x30);
            dataTx[6] = (Byte)(a_iGuage % 4 + 0x41);

            // The four bytes after the axis code come from strCmpKumiDanAscii, indexed by stage
            // mode and then comparator index. If either index is not below its limit, the
            // template's "0101" is kept. The first four characters of the chosen entry are used,
            // so each entry needs at least four.
            if (eCOMP_Dan_MAX > a_iDanMode)
            {

                if (DEF_COMP_MAX > a_iICmpidx)
                {
                    strTmp1 = strCmpKumiDanAscii[a_iDanMode][a_iICmpidx];

                    Byte[] dataTx1 = System.Text.Encoding.ASCII.GetBytes(strTmp1);

                    dataTx[8] = dataTx1[0];
                    dataTx[9] = dataTx1[1];
                    dataTx[10] = dataTx1[2];
                    dataTx[11] = dataTx1[3];
                }
            }

            Array.Copy(dataTx, 0, byOutBuf, 0, dataTx.Length);

            dataPoint = dataTx.Length;


            // The threshold uses the same 1/10000 scaling as the preset commands and follows the
            // 13-byte "CMV[..]xxxx=" prefix.
            double dPresetVal = a_iThreshVal / 10000d;

            string strPreset = dPresetVal.ToString("0.0000", ci);

            Byte[] dataTx2 = System.Text.Encoding.ASCII.GetBytes(strPreset);

            Array.Copy(dataTx2, 0, byOutBuf, dataPoint, dataTx2.Length);

            dataPoint += dataTx2.Length;


            return (dataPoint);
        }

        private int MakeGetCmdCMV(int a_iGuage, int a_iDanMode, int a_iICmpidx, ref Byte[] byOutBuf)
        {
            Byte[] dataTx = System.Text.Encoding.ASCII.GetBytes("CMV[00A]0101?");

            string strTmp1 = "";

            dataTx[5] = (Byte)(a_iGuage / 4 + 0x30);
            dataTx[6] = (Byte)(a_iGuage % 4 + 0x41);

            // Picks the comparator code the same way as MakeSetCmdCMV; the command ends in '?'
            // with no value.
            if (eCOMP_Dan_MAX > a_iDanMode)
            {

                if (DEF_COMP_MAX > a_iICmpidx)
                {
                    strTmp1 = strCmpKumiDanAscii[a_iDanMode][a_iICmpidx];

                    Byte[] dataTx1 = System.Text.Encoding.ASCII.GetBytes(strTmp1);

                    dataTx[8] = dataTx1[0];
                    dataTx[9] = dataTx1[1];
                    dataTx[10] = dataTx1[2];
                    dataTx[11] = dataTx1[3];
                }
            }

            //Data Copy
            Array.Copy(dataTx, 0, byOutBuf, 0, dataTx.Length);

            return (dataTx.Length);
        }

        /****************************/
        /*    データ形式ヘッダーの設定*/
        /****************************/
        private int MakeSetCmdHDR(int a_iHead, ref Byte[] byOutBuf)
        {
            Byte[] dataTx = System.Text.Encoding.ASCII.GetBytes("HDR=00");

            // Only index 5 is replaced, so the header setting is sent as two digits with a fixed
            // leading '0': 1 gives "HDR=01".
            dataTx[5] = (Byte)(a_iHead + 0x30);


            //Data Copy
            Array.Copy(dataTx, 0, byOutBuf, 0, dataTx.Length);

            return (dataTx.Length);

        }



        private Int32 MakeGetCmdHDR(ref Byte[] byOutBuf)
        {

            Byte[] dataTx = System.Text.Encoding.ASCII.GetBytes("HDR?");


            //Data Copy
            Array.Copy(dataTx, 0, byOutBuf, 0, dataTx.Length);

            return (dataTx.Length);
        }

        private int MakeSetCmdSEP(int a_iSep, ref Byte[] byOutBuf)
        {
            Byte[] dataTx = System.Text.Encoding.ASCII.GetBytes("SEP=0");

            // The delimiter digit goes at index 4, so 3 gives "SEP=3".
            dataTx[4] = (Byte)(a_iSep + 0x30);


            //Data Copy
            Array.Copy(dataTx, 0, byOutBuf, 0, dataTx.Length);

            return (dataTx.Length);

        }


        private Int32 MakeGetCmdSEP(ref Byte[] byOutBuf)
        {

            Byte[] dataTx = System.Text.Encoding.ASCII.GetBytes("SEP?");


            //Data Copy
            Array.Copy(dataTx, 0, byOutBuf, 0, dataTx.Length);

            return (dataTx.Length);
        }

        //IPアドレス変更
        private int MakeSetCmdNIP(string a_strIPaddr, ref Byte[] byOutBuf)
        {
            int dataPoint;

            Byte[] dataTx1 = System.Text.Encoding.ASCII.GetBytes("NIP=");

            // The prefix is copied first, and dataPoint then marks where the value starts.
            Array.Copy(dataTx1, 0, byOutBuf, 0, dataTx1.Length);

            dataPoint = dataTx1.Length;


            // The address text is copied after "NIP=" without reformatting. ASCII encoding turns
            // any non-ASCII character into '?'.
            Byte[] dataTx2 = System.Text.Encoding.ASCII.GetBytes(a_strIPaddr);

            Array.Copy(dataTx2, 0, byOutBuf, dataPoint, dataTx2.Length);

            dataPoint += dataTx2.Length;

            return (dataPoint);
        }

        private Int32 MakeGetCmdNIP(ref Byte[] byOutBuf)
        {
            Byte[] dataTx = System.Text.Encoding.ASCII.GetBytes("NIP?");


            //Data Copy
            Array.Copy(dataTx, 0, byOutBuf, 0, dataTx.Length);

            return (dataTx.Length);
        }


        /// <summary>
        /// Same layout as MakeSetCmdNIP, with the NGW prefix and the gateway text.
        /// </summary>
        private int MakeSetCmdNGW(string a_strGateway, ref Byte[] byOutBuf)
        {
            int dataPoint;

            Byte[] dataTx1 = System.Text.Encoding.ASCII.GetBytes("NGW=");

            Array.Copy(dataTx1, 0, byOutBuf, 0, dataTx1.Length);

            dataPoint = dataTx1.Length;


            Byte[] dataTx2 = System.Text.Encoding.ASCII.GetBytes(a_strGateway);

            Array.Copy(dataTx2, 0, byOutBuf, dataPoint, dataTx2.Length);

            dataPoint += dataTx2.Length;

            return (dataPoint);
        }

        private Int32 MakeGetCmdNGW(ref Byte[] byOutBuf)
        {
            Byte[] dataTx = System.Text.Encoding.ASCII.GetBytes("NGW?");


            //Data Copy
            Array.Copy(dataTx, 0, byOutBuf, 0, dataTx.Length);

            return (dataTx.Length);
        }


        /// <summary>
        /// Same layout as MakeSetCmdNIP, with the NSM prefix and the subnet mask text.
        /// </summary>
        private int MakeSetCmdNSM(string a_strSubnetMsk, ref Byte[] byOutBuf)
        {
            int dataPoint;

            Byte[] dataTx1 = System.Text.Encoding.ASCII.GetBytes("NSM=");

            Array.Copy(dataTx1, 0, byOutBuf, 0, dataTx1.Length);

            dataPoint = dataTx1.Length;


            Byte[] dataTx2 = System.Text.Encoding.ASCII.GetBytes(a_strSubnetMsk);

            Array.Copy(dataTx2, 0, byOutBuf, dataPoint, dataTx2.Length);

            dataPoint += dataTx2.Length;

            return (dataPoint);
        }

        private Int32 MakeGetCmdNSM(ref Byte[] byOutBuf)
        {
            Byte[] dataTx = System.Text.Encoding.ASCII.GetBytes("NSM?");


            //Data Copy
            Array.Copy(dataTx, 0, byOutBuf, 0, dataTx.Length);

            return (dataTx.Length);
        }


        private int MakeSetCmdNPC(int a_iProtocol, ref Byte[] byOutBuf)
        {
            Byte[] dataTx = System.Text.Encoding.ASCII.GetBytes("NPC=0");
            // The protocol digit goes at index 4, so 1 gives "NPC=1".
            dataTx[4] = (Byte)(a_iProtocol + 0x30);

            //Data Copy
            Array.Copy(dataTx, 0, byOutBuf, 0, dataTx.Length);

            return (dataTx.Length);
        }

        private Int32 MakeGetCmdNPC(ref Byte[] byOutBuf)
        {

            Byte[] dataTx = System.Text.Encoding.ASCII.GetBytes("NPC?");

            //Data Copy
            Array.Copy(dataTx, 0, byOutBuf, 0, dataTx.Length);

            return (dataTx.Length);
        }


        private int MakeSetCmdNPN(int a_iPort, ref Byte[] byOutBuf)
        {
            int dataPoint;

            Byte[] dataTx1 = System.Text.Encoding.ASCII.GetBytes("NPN=");

            Array.Copy(dataTx1, 0, byOutBuf, 0, dataTx1.Length);

            dataPoint = dataTx1.Length;


            // A negative port is sent as its absolute value, so -80 gives "NPN=80". The number is
            // written in decimal with no padding, so the command length varies with the port.
            int port = (a_iPort < 0 ? -a_iPort : a_iPort);

            string strPort = port.ToString();

            Byte[] dataTx2 = System.Text.Encoding.ASCII.GetBytes(strPort);

            Array.Copy(dataTx2, 0, byOutBuf, dataPoint, dataTx2.Length);

            dataPoint += dataTx2.Length;

            return (dataPoint);
        }






    }
}
