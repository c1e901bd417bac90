/*
 * Turns Text, barcode or QR settings into a PR_Segment and serializes it with Json.NET as compact
 * ASCII JSON. It frames the JSON with TubePrinter.SetFrameData, writes it to the printer's COM
 * port and waits on bGetReply_Printing_State. Text mode sends the string itself as UTF-16 hex,
 * with its width taken from fixed font tables. The barcode and QR modes render a ZXing bitmap and
 * send it as one segment per column slice, waiting for a reply after each; PR_Json mode sends the
 * segment as the caller filled it. Block 0 is reused across Print calls: bitmap modes drop its
 * character string and text mode rebuilds it.
 */
using Newtonsoft.Json;
using System;
using System.Drawing;
using System.Drawing.Text;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;

namespace GarleDor
{
    public class TP_Segment
    {
        /// <summary>
        /// The minimum 1D barcode width is ZXing's own width times this factor, so a code that
        /// ZXing renders 90 pixels wide reserves at least 180 pixels.
        /// </summary>
        private const int MIN_BARCODE1D_FACTOR = 2;
        /// <summary>
        /// Margins are in tenths of a millimetre, because the constructor converts them to pixels
        /// as value * iDPI / 254. So 10 here means 1 mm.
        /// </summary>
        private const int iMARGIN_LR = 10;//最小邊界寬度

        private const int iMARGIN_TB = 0;//最小邊界寬度

        /// <summary>
        /// Both tables are indexed by CSFS in iCalc_SegPixelLength. iFont_Width is used for
        /// characters with code 126 or below, and Font_Height for every other character.
        /// </summary>
        private ushort[] Font_Height = { 0, 20, 26, 36, 48, 60, 72, 84 };
        private ushort[] iFont_Width = { 0, 12, 15, 22, 29, 35, 41, 47 };


        /// <summary>
        /// Built in the constructor with one block, one frame and one character string, then reused
        /// and modified by every Print call.
        /// </summary>
        public PR_Segment PR_Segment;

        private string _Text;
        public string Text
        {
            get => _Text;
            set => _Text = value ?? "";
        }

        private double _Length_mm;
        public double Length_mm
        {
            get => _Length_mm;
            // Values outside 5 to 300 mm fall back to 20, so 400 becomes 20 while 5 and 300 are
            // kept.
            set => _Length_mm = value < 5 || value > 300 ? 20 : value;
        }

        private PrintMode _PrintMode;
        public PrintMode PrintMode
        {
            get => _PrintMode;
            set => _PrintMode = value;
        }
        private ushort _QRCode_MaxPixel = 0;
        public ushort QRCode_MaxPixel
        {
            get => _QRCode_MaxPixel;
            // 0 means the QR side length comes from the material; a value above 128 is stored as
            // 0.
            set => _QRCode_MaxPixel = Convert.ToUInt16(value >= 0 && value <= 128 ? value : 0);
        }
        private AlignMode _Align;
        public AlignMode Align
        {
            get => _Align;
            set => _Align = value;
        }
        /// <summary>
        /// Pixel margins are computed once in the constructor from the tenth-millimetre constants
        /// above.
        /// </summary>
        ushort iMARGIN_PIXEL_LR;
        ushort iMARGIN_PIXEL_TB;

        /// <summary>
        /// Stored in PR_Segment.MT. Setting a known type also resets MS to that type's size, so set
        /// MaterialSize after MaterialType or it is overwritten. An unknown type leaves MS
        /// unchanged.
        /// </summary>
        public MaterialType MaterialType
        {
            get => (MaterialType)PR_Segment.MT;
            set
            {
                PR_Segment.MT = (ushort)value;
                switch (value)
                {
                    case MaterialType.Tube:
                        PR_Segment.MS = 2;
                        break;
                    case MaterialType.Label:
                        PR_Segment.MS = 1;
                        break;
                    case MaterialType.Plate:
                        PR_Segment.MS = 0;
                        break;
                    case MaterialType.Shrinkable:
                        PR_Segment.MS = 3;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// This is a plain cast of MS, and MS stores 0 for any value above 6.
        /// </summary>
        public MaterialSize MaterialSize
        {
            get => (MaterialSize)PR_Segment.MS;
            set => PR_Segment.MS = (ushort)value;
        }
        /// <summary>
        /// Shortcut to block 0's strings. It is null after a barcode or QR print until
        /// Print_Mode_Text rebuilds it.
        /// </summary>
        public PR_CharString[] CS
        {
            get => PR_Segment.BK[0].CS;
            set => PR_Segment.BK[0].CS = value;
        }

        public TP_Segment()
        {
            // These pixel margins are derived before the segment exists, because SetMargins and
            // BitMap_and_SendMCU use them on every print.
            iMARGIN_PIXEL_LR = Convert.ToUInt16(iMARGIN_LR * TubePrinter.iDPI / 254);
            iMARGIN_PIXEL_TB = Convert.ToUInt16(iMARGIN_TB * TubePrinter.iDPI / 254);

            PR_Segment = new PR_Segment();
            Text = "";
            Length_mm = 5;
            PrintMode = PrintMode.Text;
            QRCode_MaxPixel = 0;
            Align = AlignMode.AlignCenter;
            bit_maskR = new byte[] { 128, 64, 32, 16, 8, 4, 2, 1 };
            bit_maskn = new byte[] { 0xfe, 0xfd, 0xfb, 0xf7, 0xef, 0xdf, 0xbf, 0x7f };
            bit_masknR = new byte[] { 0x7f, 0xbf, 0xdf, 0xef, 0xf7, 0xfb, 0xfd, 0xfe };
            // NB is set before BK is allocated because the array length is read from it; CS needs
            // BK[0] to exist.
            PR_Segment.NB = 1;
            PR_Segment.BK = new PR_Block[PR_Segment.NB];
            PR_Segment.BK[0] = new PR_Block();
            PR_Segment.BK[0].NCS = 1;
            PR_Segment.BK[0].BF = new PR_BlockFrame();
            CS = new PR_CharString[1];
            CS[0] = new PR_CharString();
            CS[0].CSLS = 0;
        }

        /// <summary>
        /// Clears the printer's stop flag before dispatching on PrintMode. A mode with no matching
        /// branch sends nothing.
        /// </summary>
        public void Print(TubePrinter tp)
        {
            tp.bPrinting_Action_Control_0x06_Stop = false;//可以繼續撈列印中
            sLogFileName = DateTime.Now.ToString("yyyyMMdd HHmmss ") + "PR_txt.log";
            if (PrintMode == PrintMode.Text)
                Print_Mode_Text(tp);
            else if (PrintMode == PrintMode.CODE_128 || PrintMode == PrintMode.CODE_39)
                Print_Mode_BarCode1D(tp);
            else if (PrintMode == PrintMode.QR_CODE)
                Print_Mode_BarCodeQR(tp);
            else if (PrintMode == PrintMode.PR_Json)
                Print_Mode_PR_Json(tp);
        }

        private void Print_Mode_Text(TubePrinter tp)
        {
            // A barcode or QR print before this one replaced the character string with a bitmap.
            if (CS == null)
            {
                PR_Segment.BK[0].NCS = 1;
                PR_Segment.BK[0].NBM = 0;
                PR_Segment.BK[0].BM = null;
                CS = new PR_CharString[1];
                CS[0] = new PR_CharString();
            }
            // BP must be computed from the text before SetMargins, because the margins are derived
            // from the space left after BP.
            PR_Segment.BK[0].CS[0].CSOY = 40;
            PR_Segment.BK[0].BP = iCalc_SegPixelLength();
            SetMargins();
            // CSNC counts UTF-16 code units, which matches the four hex digits per unit written
            // into CSCD.
            PR_Segment.BK[0].CS[0].CSNC = Convert.ToUInt16(Text.Length);
            // CSCD is the text as big-endian UTF-16 in uppercase hex, so "A1" becomes "00410031".
            byte[] b = System.Text.Encoding.BigEndianUnicode.GetBytes(Text);
            string s = "";
            for (int i = 0; i < b.Length; i++)
                s += Convert.ToString(b[i], 16).ToUpper().PadLeft(2, '0');
            PR_Segment.BK[0].CS[0].CSCD = s;

            string sLOG = JsonConvert.SerializeObject(PR_Segment, Newtonsoft.Json.Formatting.Indented); //把電腦端的PR文件存LOG
            string s1 = JsonConvert.SerializeObject(PR_Segment); //Json 檔中沒有縮排效果(更節省Data)
            // ASCII encoding is enough for this frame because the text itself travels only as hex
            // digits in CSCD.
            byte[] dat = System.Text.Encoding.ASCII.GetBytes(s1);

            byte[] byteSend = new byte[0];
            tp.SetFrameData(MCUCMD.Print_a_Segment, dat, ref byteSend);
            //set frame data will reset COM
            tp.COMport.Write(byteSend, 0, byteSend.Length);

            // The wait is 5 seconds plus the total pixel length divided by 11.811 and by 40. For
            // BP + SR + SO = 944 that gives 5 + 944 / 11.811 / 40 ≈ 7.0 seconds.
            double dWaitSecond = 5 + (PR_Segment.BK[0].BP + PR_Segment.SR + PR_Segment.SO) / 11.811 / 40;

            tp.bGetReply_Printing_State(PR_Segment.ST, dWaitSecond);
        }

        /// <summary>
        /// Converts Length_mm to pixels and splits the space left after BP between SR, before the
        /// content, and SO, after it. When the label is not longer than BP plus both margins, both
        /// stay at the minimum margin. For a 1181-pixel label with BP 400, centring gives SR = 781
        /// / 2 = 390 and SO = 391.
        /// </summary>
        private void SetMargins()
        {
            ushort iLabelPixelLength = Convert.ToUInt16(Length_mm * TubePrinter.iDPI / 25.4);
            PR_Segment.SR = iMARGIN_PIXEL_LR;
            PR_Segment.SO = iMARGIN_PIXEL_LR;
            if (iLabelPixelLength > (PR_Segment.BK[0].BP + iMARGIN_PIXEL_LR * 2))
            {
                switch (Align)
                {
                    // Right alignment puts all the slack into SR, so the content ends one margin
                    // before the label's end.
                    case AlignMode.AlignRight:
                        PR_Segment.SO = iMARGIN_PIXEL_LR;
                        PR_Segment.SR = Convert.ToUInt16(iLabelPixelLength - iMARGIN_PIXEL_LR - PR_Segment.BK[0].BP);
                        break;
                    case AlignMode.AlignCenter:
                        PR_Segment.SR = Convert.ToUInt16((iLabelPixelLength - PR_Segment.BK[0].BP) / 2);
                        PR_Segment.SO = Convert.ToUInt16(iLabelPixelLength - PR_Segment.BK[0].BP - PR_Segment.SR);
                        break;
                    case AlignMode.AlignLeft:
                        PR_Segment.SR = iMARGIN_PIXEL_LR;
                        PR_Segment.SO = Convert.ToUInt16(iLabelPixelLength - iMARGIN_PIXEL_LR - PR_Segment.BK[0].BP);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// BP is the larger of twice ZXing's width and the label length minus both margins: with
        /// widths 90 and 500, BP is 500. This mode does not call SetMargins, so BitMap_and_SendMCU
        /// starts from the SR and SO already in the segment, raised to at least the margin.
        /// </summary>
        private void Print_Mode_BarCode1D(TubePrinter tp)
        {
            Bitmap bmpBarCode = null;
            if (PrintMode == PrintMode.CODE_128 || PrintMode == PrintMode.CODE_39)
            {
                ushort iMiniBarCode1DWidth = Convert.ToUInt16(iCalc_BarCode1D_MinWidth() * MIN_BARCODE1D_FACTOR);

                ushort iTextUseWidth = Convert.ToUInt16(Length_mm * TubePrinter.iDPI / 25.4 - iMARGIN_PIXEL_LR * 2);
                PR_Segment.BK[0].BP = Math.Max(iMiniBarCode1DWidth, iTextUseWidth);
                bmpBarCode = BarCode_1D_BITBMP_Gen();
            }
            if (bmpBarCode != null)
            {
                BitMap_and_SendMCU(bmpBarCode, tp);
            }
        }

        private void Print_Mode_BarCodeQR(TubePrinter tp)
        {
            Bitmap bmpBarCode = null;
            if (PrintMode == PrintMode.QR_CODE)
            {
                // The QR side is 128 pixels, or 64 and 96 for 6 mm and 9 mm labels. A non-zero
                // QRCode_MaxPixel replaces it, and SetMargins treats this side as BP.
                ushort iMiniSize = 128;
                if (MaterialType == MaterialType.Label)
                {
                    switch (MaterialSize)
                    {
                        case MaterialSize.Label_6mm:
                            iMiniSize = 64;
                            break;
                        case MaterialSize.Label_9mm:
                            iMiniSize = 96;
                            break;
                        case MaterialSize.Label_12mm:
                        default:
                            break;
                    }
                }
                if (QRCode_MaxPixel != 0)
                    iMiniSize = QRCode_MaxPixel;

                PR_Segment.BK[0].BP = iMiniSize;
                SetMargins();
                bmpBarCode = BarCode_QR_BITBMP_Gen(iMiniSize);
            }
            if (bmpBarCode != null)
            {
                BitMap_and_SendMCU(bmpBarCode, tp);
            }
        }

        private void Print_Mode_PR_Json(TubePrinter tp)
        {
            // Sends the segment as the caller built it. Each null-pair removal takes its own
            // comma, so BXBT must serialize before BXBE.
            string sLOG = JsonConvert.SerializeObject(PR_Segment, Newtonsoft.Json.Formatting.Indented); //把電腦端的PR文件存LOG
            string s1 = JsonConvert.SerializeObject(PR_Segment); //Json 檔中沒有縮排效果(更節省Data)

            //放棄使用Json.net的忽略NULL，因為MCU端是分類處理的，短時間不容更動

            s1 = s1.Replace("\"BXBT\":null,", "");
            // A column with both values null goes from {"BXBT":null,"BXBE":null} to {"BXBE":null},
            // because no comma is left before BXBE. A filled BXBT gives {"BXBT":"FF"}.
            s1 = s1.Replace(",\"BXBE\":null", "");
            // The log copy is indented, so its patterns must match Json.NET's fourteen-space
            // indent and the line break exactly.
            sLOG = sLOG.Replace("              \"BXBT\": null," + Environment.NewLine, "");
            sLOG = sLOG.Replace("," + Environment.NewLine + "              \"BXBE\": null", "");
            //MCU端收到的不是字串字尾補字串值為null的字串，是Node本身為null

            byte[] dat = System.Text.Encoding.ASCII.GetBytes(s1);

            byte[] byteSend = new byte[0];
            tp.SetFrameData(MCUCMD.Print_a_Segment, dat, ref byteSend);
            //set frame data will reset COM
            tp.COMport.Write(byteSend, 0, byteSend.Length);

            // Same wait formula as text mode, applied to the BP, SR and SO the caller set.
            double dWaitSecond = 5 + (PR_Segment.BK[0].BP + PR_Segment.SR + PR_Segment.SO) / 11.811 / 40;

            tp.bGetReply_Printing_State(PR_Segment.ST, dWaitSecond);
        }

        /// <summary>
        /// Columns per bitmap slice for a bitmap of iDotHeight dots.
        /// </summary>
        public static int iSliceWidth(int iDotHeight)
        {
            int iBMPWidth = 128;
            // (height − 1) / 16 picks the width: 7 or more gives 128, then 6 gives 144, 5 gives
            // 160, 4 gives 180, 3 gives 210 and lower gives 240. So 128 dots give 127 / 16 = 7,
            // which is 128 columns, and 64 dots give 3, which is 210.
            int iBytePerword = (iDotHeight - 1) / 16;
            if (iBytePerword >= 7)
                iBMPWidth = 128;
            else
            {
                if (iBytePerword == 6) iBMPWidth = 144;
                else if (iBytePerword == 5) iBMPWidth = 160;
                else if (iBytePerword == 4) iBMPWidth = 180;
                else if (iBytePerword == 3) iBMPWidth = 210;
                else iBMPWidth = 240;
            }
            return iBMPWidth;
        }

        /// <summary>
        /// Column x of the bitmap's lowest iDotHeight rows as the printer takes it, in hex: packed
        /// bottom-up into bytes, bit j % 8 set for an inked pixel, a new byte every eight rows. A
        /// height that is not a multiple of eight flushes the partly filled last byte, so 100 rows
        /// give 13 bytes. Inked is alpha above 64 when bAlpha, else red below 128.
        /// </summary>
        public static string sBitmapColumn(Bitmap PR_Bitmap, int x, int iDotHeight, bool bAlpha)
        {
            string sSetData = "";
            byte BitMask = 0;
            for (int j = 0; j < iDotHeight; j++)
            {
                // Resetting at each eight-row boundary keeps every byte limited to its own eight
                // rows.
                if (j % 8 == 0) BitMask = 0;

                //Bitmap 的數字是上到下，Send32512的數據是底到上，所以這裡差 "- j - 1"
                Color c = PR_Bitmap.GetPixel(x, iDotHeight - j - 1);
                if (bAlpha ? c.A > 64 : c.R < 128)
                    BitMask |= (byte)(1 << (j % 8));

                // Each finished byte adds two uppercase hex digits, so 16 rows give four
                // characters, and a column whose only inked pixel is the bottom one starts with
                // "01".
                if (j % 8 == 7)
                    sSetData += Convert.ToString(BitMask, 16).ToUpper().PadLeft(2, '0');
            }
            if (iDotHeight % 8 != 0)
                sSetData += Convert.ToString(BitMask, 16).ToUpper().PadLeft(2, '0');
            return sSetData;
        }

        private void BitMap_and_SendMCU(Bitmap PR_Bitmap, TubePrinter tp)
        {
            // With false, a pixel counts as inked when its red value is below 128.
            bool bTestReverse = false;
            // The requested cut is saved because ST is overwritten for every slice and is left at
            // the last slice's value.
            bool bEndFullCut = PR_Segment.ST == STMode.FullCut;
            PR_Segment.SP = 1;
            PR_Segment.NB = 1;  //永遠 1個Block

            // Centres the bitmap in 128 rows: a 96-row bitmap gets an offset of 16.
            int TopOffset = (128 - PR_Bitmap.Height) / 2;
            int BegPOS = PR_Segment.SR;
            int EndPOS = PR_Segment.SO;

            // Leading and trailing space are each kept between the pixel margin and 1000.
            if (BegPOS > 1000)//510可以享受帶子頭
                BegPOS = 1000;

            if (BegPOS < iMARGIN_PIXEL_LR)
                BegPOS = iMARGIN_PIXEL_LR;

            if (EndPOS > 1000)//510可以享受帶子頭
                EndPOS = 1000;
            if (EndPOS < iMARGIN_PIXEL_LR)
                EndPOS = iMARGIN_PIXEL_LR;

            // Turns block 0 into a block holding only one bitmap. Dropping CS here is why
            // Print_Mode_Text rebuilds it when it finds it null.
            PR_Segment.BK[0].BR = 0; //永遠為Left上下置中
            PR_Segment.BK[0].BO = 0;
            PR_Segment.BK[0].BF.BFT = 0;
            PR_Segment.BK[0].NCS = 0;    //字串數目
            PR_Segment.BK[0].CS = null;    //字串數目

            PR_Segment.BK[0].NBM = 1;              //數目
            PR_Segment.BK[0].BM = new PR_BitMap[1];
            PR_Segment.BK[0].BM[0] = new PR_BitMap();
            PR_Segment.BK[0].BM[0].BOX = 0;             //圖檔左上角x // 依ip4法規, 理論值得等於iMARGIN_PIXEL_LR。MCU端會有iRetentionOffsetX，追加在此值上面;
            PR_Segment.BK[0].BM[0].BOY = Convert.ToUInt16(TopOffset);    //圖檔左上角Y
            ushort BitmapDotH = Convert.ToUInt16(PR_Bitmap.Height);
            if (BitmapDotH > 128)
                BitmapDotH = 128;
            PR_Segment.BK[0].BM[0].BSY = BitmapDotH;    //圖檔高度
            PR_Segment.BK[0].BM[0].BEF = 0;             //圖像濾波無
            PR_Segment.BK[0].BM[0].BXD = new PR_BitMapData[1];    //暫時一個空的
            PR_Segment.BK[0].BM[0].BXD[0] = new PR_BitMapData();

            // The slice width depends only on the dot height, and BP and BSX start at that width.
            int iBMPWidth = iSliceWidth(PR_Segment.BK[0].BM[0].BSY);
            PR_Segment.BK[0].BP = Convert.ToUInt16(iBMPWidth);    //段寬度
            PR_Segment.BK[0].BM[0].BSX = Convert.ToUInt16(iBMPWidth);    //圖檔寬度
            PR_BitMapData[] pBMXD = PR_Segment.BK[0].BM[0].BXD;
            // Grows the one-entry BXD to one PR_BitMapData per slice column.
            ClassResize(ref pBMXD, Convert.ToUInt16(iBMPWidth));
            PR_Segment.BK[0].BM[0].BXD = pBMXD;

            int iLeftPoint = 0;
            EDMode EndEdge = PR_Segment.ED;
            // Sends the bitmap as consecutive segments of at most iBMPWidth columns each: a
            // 500-column bitmap at width 210 goes out as 210, 210 and 80 columns.
            while (iLeftPoint < PR_Bitmap.Width)
            {
                int iThisArea;
                if (PR_Bitmap.Width - iLeftPoint < iBMPWidth)
                    iThisArea = PR_Bitmap.Width - iLeftPoint;
                else
                    iThisArea = iBMPWidth;

                // Only a narrower final slice gets here; BP, BSX and BXD shrink to its width.
                if (PR_Segment.BK[0].BP != Convert.ToUInt16(iThisArea))
                {
                    PR_Segment.BK[0].BP = Convert.ToByte(iThisArea);//最尾那段
                    PR_Segment.BK[0].BM[0].BSX = Convert.ToByte(iThisArea);//最尾那段
                    ClassResize(ref pBMXD, Convert.ToUInt16(iThisArea));
                    PR_Segment.BK[0].BM[0].BXD = pBMXD;
                }

                // Only the first slice carries the leading space.
                if (iLeftPoint == 0)
                    PR_Segment.SR = Convert.ToUInt16(BegPOS);
                else
                    PR_Segment.SR = 0;

                for (int i = iLeftPoint; i < iLeftPoint + iThisArea; i++)
                    PR_Segment.BK[0].BM[0].BXD[i - iLeftPoint].BXBT = sBitmapColumn(PR_Bitmap, i, BitmapDotH, bTestReverse);

                iLeftPoint += iThisArea;

                // Only the last slice keeps a requested full cut, and every other slice is sent as
                // WithNextSegment. Any other requested ST becomes WithNextSegment on every slice.
                if (bEndFullCut == true && iLeftPoint >= PR_Bitmap.Width)
                {
                    PR_Segment.ST = STMode.FullCut;
                }
                else
                    PR_Segment.ST = STMode.WithNextSegment;

                // Only the last slice gets the saved end edge and the trailing space; earlier
                // slices get no edge and no space.
                if (iLeftPoint >= PR_Bitmap.Width)
                {
                    PR_Segment.ED = EndEdge;
                    PR_Segment.SO = Convert.ToUInt16(EndPOS);
                }
                else
                {
                    PR_Segment.ED = EDMode.None;
                    PR_Segment.SO = 0;
                }

                // Each slice is written and then given 10 seconds for its reply before the next
                // slice is built.
                SendMCUOneSegment(tp);

                tp.bGetReply_Printing_State(PR_Segment.ST, 10);
            }
        }

        private void SendMCUOneSegment(TubePrinter tp)
        {
            // Sends the current slice exactly as built, with the same null-pair removal as PR_Json
            // mode. The caller waits for the reply.
            string sLOG = JsonConvert.SerializeObject(PR_Segment, Newtonsoft.Json.Formatting.Indented); //把電腦端的PR文件存LOG
            string s1 = JsonConvert.SerializeObject(PR_Segment); //Json 檔中沒有縮排效果(更節省Data)

            //放棄使用Json.net的忽略NULL，因為MCU端是分類處理的，短時間不容更動

            s1 = s1.Replace("\"BXBT\":null,", "");
            s1 = s1.Replace(",\"BXBE\":null", "");

            sLOG = sLOG.Replace("              \"BXBT\": null," + Environment.NewLine, "");
            sLOG = sLOG.Replace("," + Environment.NewLine + "              \"BXBE\": null", "");
            byte[] dat = System.Text.Encoding.ASCII.GetBytes(s1);

            byte[] byteSend = new byte[0];
            tp.SetFrameData(MCUCMD.Print_a_Segment, dat, ref byteSend);
            //set frame data will reset COM
            tp.COMport.Write(byteSend, 0, byteSend.Length);

        }

        /// <summary>
        /// Resizes the array in place. New slots get a new T, and dropped slots are cleared before
        /// shrinking. Going from 210 to 80 keeps the first 80 objects with their old BXBT until the
        /// caller overwrites them.
        /// </summary>
        private void ClassResize<T>(ref T[] t_class, ushort TargetLength) where T : new()
        {
            int SourceLength = t_class.Length;
            if (TargetLength > t_class.Length)
            {
                Array.Resize(ref t_class, TargetLength);
                for (int i = SourceLength; i < TargetLength; i++)
                    t_class[i] = new T();
            }
            else
            {
                for (int i = TargetLength; i < SourceLength; i++)
                    t_class[i] = default;
                Array.Resize(ref t_class, TargetLength);
            }
        }

        private Bitmap BarCode_1D_BITBMP_Gen()
        {
            // Same material-based height as the QR side, so 6 mm and 9 mm labels get 64 and 96
            // rows.
            ushort iSize_Pixel = 128;
            if (MaterialType == MaterialType.Label)
            {
                switch (MaterialSize)
                {
                    case MaterialSize.Label_6mm:
                        iSize_Pixel = 64;
                        break;
                    case MaterialSize.Label_9mm:
                        iSize_Pixel = 96;
                        break;
                    case MaterialSize.Label_12mm:
                    default:
                        break;
                }
            }

            // PureBarcode makes ZXing draw the bars only; the caption is drawn below by this
            // method instead.
            BarcodeWriter bcw = new BarcodeWriter()
            {
                Format = PrintMode == PrintMode.CODE_39 ? BarcodeFormat.CODE_39 : BarcodeFormat.CODE_128,
                Options = new QrCodeEncodingOptions
                {
                    Height = iSize_Pixel,
                    Width = PR_Segment.BK[0].BP,
                    Margin = 0,
                    PureBarcode = true
                }
            };
            // On text longer than four characters, an "Snn:" prefix sets the starting caption size
            // to nn and is removed from Text itself. "S18:ABC" prints "ABC" starting at 18, and
            // Text stays "ABC" after the call; without a prefix the start is 24.
            int TxtW = 24;
            if (Text.Length > 4)
            {
                if (Text.Substring(0, 1) == "S" && char.IsDigit(Convert.ToChar(Text.Substring(1, 1))) && char.IsDigit(Convert.ToChar(Text.Substring(2, 1))) && Text.Substring(3, 1) == ":")
                {
                    TxtW = Convert.ToInt32(Text.Substring(1, 2));
                    Text = Text.Substring(4);
                }
            }

            Bitmap PR_Bitmap = bcw.Write(Text);

            // The scratch canvas is 50 pixels wide per character and as tall as the barcode.
            Bitmap BmpTemp = new Bitmap(Text.Length * 50, iSize_Pixel);
            Graphics g = Graphics.FromImage(BmpTemp);
            g.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
            Rectangle BmpRect = new Rectangle(0, 0, Text.Length * 50, iSize_Pixel);

            int iMarginPixel = 4;
            int iMarginTemp;
            Rectangle BitmapBound;
            // Draws the caption in Consolas, shrinking it one point per pass until its inked
            // bounds plus 4 pixels on each side fit within BP. The body runs at least once.
            do
            {
                FontStyle FST = FontStyle.Regular;
                Font P_Font = new Font(new FontFamily("Consolas"), TxtW, FST);
                g.FillRectangle(Brushes.White, BmpRect);
                g.DrawString(Text, P_Font, Brushes.Black, new PointF(0f, 0f));
                P_Font.Dispose();
                BitmapBound = new Rectangle();
                CalcBitmapBound(BmpTemp, BmpTemp.Size, ref BitmapBound);
                TxtW--;
                iMarginTemp = (BitmapBound.Width + iMarginPixel * 2);
            } while (iMarginTemp > PR_Segment.BK[0].BP);

            // The caption is centred horizontally on the barcode and placed against its bottom
            // edge.
            int iStartOffsetX = (PR_Bitmap.Width - BitmapBound.Width) / 2;
            if (iStartOffsetX < 0)
                iStartOffsetX = 0;

            int iStartOffsetY = PR_Bitmap.Height - BitmapBound.Height;

            Color cFillBG = Color.FromArgb(0xFF, 0x00, 0x00, 0x00);
            Color cNoFill = Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF);

            // Copies the caption over the bars: a scratch pixel with red below 64 becomes black,
            // and any other becomes white.
            for (int iWidth = 0; iWidth < BitmapBound.Width; iWidth++)
            {
                for (int iHeight = 0; iHeight < BitmapBound.Height; iHeight++)
                    PR_Bitmap.SetPixel(iWidth + iStartOffsetX, iHeight + iStartOffsetY, BmpTemp.GetPixel(BitmapBound.Left + iWidth, BitmapBound.Top + iHeight).R < 64 ? cFillBG : cNoFill);
            }

            // Whitens a 4-pixel band above the caption, including the side margins, so the bars do
            // not touch the text.
            for (int iOverBound = -1 * iMarginPixel; iOverBound < 0; iOverBound++)
            {
                for (int iWidth = -1 * iMarginPixel; iWidth < BitmapBound.Width + iMarginPixel; iWidth++)
                    PR_Bitmap.SetPixel(iWidth + iStartOffsetX, iOverBound + iStartOffsetY, cNoFill);
            }
            // Whitens 4-pixel strips to the left and right of the caption.
            for (int iOverBound = -1 * iMarginPixel; iOverBound < 0; iOverBound++)
            {
                for (int iHeight = 0; iHeight < BitmapBound.Height; iHeight++)
                {
                    PR_Bitmap.SetPixel(iOverBound + iStartOffsetX, iHeight + iStartOffsetY, cNoFill);
                    PR_Bitmap.SetPixel(iStartOffsetX + BitmapBound.Width - iOverBound - 1, iHeight + iStartOffsetY, cNoFill);
                }
            }
            g.Dispose();
            BmpTemp.Dispose();
            return PR_Bitmap;
        }

        private ushort iCalc_BarCode1D_MinWidth()
        {
            ushort iSize_Pixel = 64;
            // With Width 0 the returned bitmap is as wide as ZXing needs for the code, and only
            // that width is used.
            BarcodeWriter bcw = new BarcodeWriter()
            {
                Format = PrintMode == PrintMode.CODE_39 ? BarcodeFormat.CODE_39 : BarcodeFormat.CODE_128,
                Options = new QrCodeEncodingOptions
                {
                    Height = iSize_Pixel,
                    Width = 0,
                    Margin = 0,
                    PureBarcode = true
                }
            };

            // The caption's font-size prefix ("S18:") is not encoded; BarCode_1D_BITBMP_Gen strips it.
            string sCode = Text.Length > 4 && Text[0] == 'S' && char.IsDigit(Text[1]) && char.IsDigit(Text[2]) && Text[3] == ':' ? Text.Substring(4) : Text;
            using (Bitmap PR_Bitmap = bcw.Write(sCode))
                return Convert.ToUInt16(PR_Bitmap.Width);
        }

        private Bitmap BarCode_QR_BITBMP_Gen(int iSize_Pixel)
        {
            // A square QR of the given side length with no quiet zone; UTF-8 lets non-ASCII text
            // be encoded.
            BarcodeWriter bcw = new BarcodeWriter()
            {
                Format = BarcodeFormat.QR_CODE,
                Options = new QrCodeEncodingOptions
                {
                    Height = iSize_Pixel,
                    Width = iSize_Pixel,
                    Margin = 0,
                    CharacterSet = "UTF-8"
                }
            };
            return bcw.Write(Text);
        }

        private ushort iCalc_SegPixelLength()
        {
            // Adds each character's advance at size CSFS plus CSLS, then removes the trailing
            // CSLS. With CSFS 1 and CSLS 2, "AB中" gives 12 + 2 + 12 + 2 + 20 = 48.
            ushort iWidth = 0;
            for (int i = 0; i < Text.Length; i++)
            {
                // Rebuilds the UTF-16 code from the little-endian bytes: 'A' gives 65, which
                // counts as narrow because it is at most 126.
                byte[] b = System.Text.Encoding.Unicode.GetBytes(Text.Substring(i, 1));
                ushort chn = Convert.ToUInt16(b[1] * 256 + b[0]);
                if (chn <= 126)
                    iWidth += iFont_Width[CS[0].CSFS];
                else
                    iWidth += Font_Height[CS[0].CSFS];

                iWidth += CS[0].CSLS;
            }
            iWidth -= CS[0].CSLS;
            return iWidth;
        }

        private byte[] bit_maskR;
        private byte[] bit_maskn;
        private byte[] bit_masknR;

        private string sLogFileName;
        private void CalcBitmapBound(Bitmap BmpTemp, Size stringSize, ref Rectangle BitmapBound)
        {
            int i, j;
            // The top-left pixel's colour is taken as the background, and every other colour
            // counts as ink.
            Color cFillBG = BmpTemp.GetPixel(0, 0);

            // Scans whole columns from the left, then from the right, and then scans rows only
            // within the columns found.
            for (i = 0; i < stringSize.Width; i++)
            {
                for (j = 0; j < stringSize.Height; j++)
                    if (BmpTemp.GetPixel(i, j) != cFillBG)
                        break;
                if (j != stringSize.Height)
                    break;
            }
            int left = i;

            for (i = stringSize.Width - 1; i > left; i--)
            {
                for (j = 0; j < stringSize.Height; j++)
                    if (BmpTemp.GetPixel(i, j) != cFillBG)
                        break;
                if (j != stringSize.Height)
                    break;
            }
            int right = i;

            for (j = 0; j < stringSize.Height; j++)
            {
                for (i = left; i <= right; i++)
                    if (BmpTemp.GetPixel(i, j) != cFillBG)
                        break;
                if (i != right + 1)
                    break;
            }
            int top = j;

            for (j = stringSize.Height - 1; j > top; j--)
            {
                for (i = left; i <= right; i++)
                    if (BmpTemp.GetPixel(i, j) != cFillBG)
                        break;
                if (i != right + 1)
                    break;
            }
            int bottom = j;

            int iActualWidth = right - left + 1;
            int iActualHeight = bottom - top + 1;

            // For an all-background canvas, left ends at Width and right at Width − 1, giving a
            // width of 0, so the whole canvas is returned at (0, 0).
            if (iActualWidth == 0 || iActualHeight == 0)
            {
                left = 0;
                top = 0;
                BitmapBound.Width = stringSize.Width;
                BitmapBound.Height = stringSize.Height;

            }
            else
            {
                BitmapBound.Width = right - left + 1;
                BitmapBound.Height = bottom - top + 1;
            }
            BitmapBound.Location = new Point(left, top);
        }

    }
}
