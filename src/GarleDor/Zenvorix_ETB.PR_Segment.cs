/*
 * Turns one label segment into output for two kinds of printer. Data_2_ZPLBMP rotates the segment
 * bitmap into a packed 1-bit buffer and wraps it in a ZPL format, as hex or as Base64 with a CRC
 * from do_crc. The tube-printer path runs Data_2_PR_Segment to build PR_Segment records, choosing
 * text records from Data_2_PR_Segment_Text or bitmap records from the segment's rendered image.
 * Print_One_Segment_SeqNum_Extend_forTubePrinter then sends each record as compact JSON in a
 * Print_a_Segment frame and waits for the printer's reply before sending the next one. These
 * methods share form state: the selected core in cb_Core, the global Data settings and the
 * PR_Segment_inETB field.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Text;

using Newtonsoft.Json;
using System.IO.Ports;
using System.Diagnostics;
using RensaRel;

namespace GarleDor
{
    public partial class Zenvorix_ETB
    {
        /// <summary>
        /// Length h is measured in dots along the feed direction. Data.iAlignAL places the image
        /// along that length. An sMethod outside the four handled names yields a format with a
        /// field origin but no graphic data.
        /// </summary>
        string Data_2_ZPLBMP(Data_Seg OneSeg, String sMethod)
        {
            //本函數用於組合生出Zebra Printer, ZPL Code, 使用的"BMP Code",
            //使用在ZPL_Printer_Demo.aspx
            //本函數內使用
            //1) Calc Real Bitmap "Length".
            //2) 左右資料
            //3) text created from Create "ZPL BMP"

            int w = 0;//Offset of X,
            // Set in one of three ways: from the bitmap plus margins, from iSLMIN, or from
            // iSegLength. It is never left below bitmap width plus both margins.
            int h = 0;//Length of Length

            // Bitmap-derived length in mm, compared against iSLMIN / 10, so iSLMIN is in tenths of
            // a millimetre.
            double dl; // Sum_Length;

            //' === Transform GdiBmp to MCU Bmp ==============
            //'       
            if (OneSeg.iSegLength == 0)
            {
                h = OneSeg.bmp.Width + frm_Main.TP_Core[cb_Core.SelectedIndex].__iMARGIN_PIXEL_LR * 2;
                dl = (h) / (double)frm_Main.TP_Core[cb_Core.SelectedIndex].iDPI * 25.4;

                if (dl < (double)Data.iSLMIN / 10)
                    h = Convert.ToInt16((double)Data.iSLMIN / 254 * frm_Main.TP_Core[cb_Core.SelectedIndex].iDPI);
            }
            else
            {
                // iSegLength is in tenths of a millimetre (254 per inch). For example, 300 at 300
                // dpi gives 300 / 254 * 300 = 354.3, which Convert.ToInt16 rounds to 354 dots.
                h = Convert.ToInt16((double)OneSeg.iSegLength / 254 * frm_Main.TP_Core[cb_Core.SelectedIndex].iDPI);
            }

            // A fixed segment length shorter than the image is stretched so the bitmap and both
            // side margins still fit.
            if (h < OneSeg.bmp.Width + frm_Main.TP_Core[cb_Core.SelectedIndex].__iMARGIN_PIXEL_LR * 2)
                h = OneSeg.bmp.Width + frm_Main.TP_Core[cb_Core.SelectedIndex].__iMARGIN_PIXEL_LR * 2;

            // Centers the bitmap across the print width; w is always 0 here. With a print width of
            // 384 and a bitmap height of 100, disY = 142.
            int disY = w + (frm_Main.TP_Core[cb_Core.SelectedIndex].iPRINT_WIDTH - OneSeg.bmp.Height) / 2;
            int disX = 0;

            //Get the BmpX Data
            switch (Data.iAlignAL)
            {
                case 0:
                    // Places the image at the far end of the length, leaving one margin after it.
                    disX = h - OneSeg.bmp.Width - frm_Main.TP_Core[cb_Core.SelectedIndex].__iMARGIN_PIXEL_LR;
                    break;
                case 1:
                    // Centers the image along the length. With h = 400 and width 300, disX = 50.
                    disX = (h - OneSeg.bmp.Width) / 2;
                    break;

                case 2:
                    disX = frm_Main.TP_Core[cb_Core.SelectedIndex].__iMARGIN_PIXEL_LR;
                    break;
            }

            // Bitmap height maps across the head, packed 8 pixels per byte. A height of 100 needs
            // 13 bytes per row.
            int nRowBytes = (OneSeg.bmp.Height + 7) / 8;

            //Clear target buffer
            int nbytes = nRowBytes * h;
            // One row of nRowBytes per dot of length. Row index i + disX must stay below h, which
            // the earlier h >= width + 2 * margin check supports for the alignments shown.
            Byte[] mcu = new Byte[nbytes];

            for (int i = 0; i < nbytes; i++)
                mcu[i] = 0;

            //Use the target buffer, copy and set the bits.
            for (int i = 0; i < OneSeg.bmp.Width; i++)
            {
                for (int j = 0; j < OneSeg.bmp.Height; j++)
                {
                    // Columns are read from right to left, so the image is mirrored along the
                    // length as it is rotated into rows. A pixel counts as printed when its alpha
                    // is above 64, not by its colour.
                    if (OneSeg.bmp.GetPixel(OneSeg.bmp.Width - 1 - i, j).A > 64) //Font is 黑色!!
                        mcu[(i + disX) * nRowBytes + j / 8] |= bit_maskR[j % 8];
                }
            }

            Byte mask = 0;
            // Only values 2 and 3 draw a cut line; values 0 and 1 and anything else leave mask at
            // 0.
            switch (Data.iHCutMethod)
            {
                case 0: break;//'Normal
                case 1: break;//'White
                case 2: mask = (240); break;//'Dash
                case 3: mask = (255); break;//'Solid
            }

            int HCutLineW = 3;
            // Overwrites three full rows at each end of the buffer with the mask byte; 240 gives a
            // dashed pattern across the width and 255 a solid one. This needs h of at least 3.
            if (mask != 0)
            {
                for (int i = 0; i < nRowBytes; i++)//'for Head
                    for (int j = 0; j < HCutLineW; j++)
                        mcu[nRowBytes * (h - 1 - j) + i] = mask;

                for (int i = 0; i < nRowBytes; i++)//'for Tail
                    for (int j = 0; j < HCutLineW; j++)
                        mcu[nRowBytes * j + i] = mask;
            }

            //Convert target bufer:mcu to string.
            String outp = "^XA" + Environment.NewLine +
                         "^SD30" + Environment.NewLine +//Set Print
                         "^PW" + frm_Main.TP_Core[cb_Core.SelectedIndex].iPRINT_WIDTH + Environment.NewLine +// Set Printer Width
                         "^LL" + h.ToString() + Environment.NewLine +//Set Length
                         "^FO" + disY.ToString() + "," + disX.ToString() + Environment.NewLine; // 設定初始位置

            // cb collects hex text, and otext the Base64 text whose ASCII bytes feed the CRC.
            string cb = "", otext = "";
            byte[] tBytes = null;
            switch (sMethod)
            {
                case "GFA_B64":
                    otext = Convert.ToBase64String(mcu);
                    // For Base64 methods the byte counts written into the command are the encoded
                    // text length plus 10, not the raw buffer size.
                    nbytes = otext.Length + 10;
                    tBytes = Encoding.ASCII.GetBytes(otext);

                    // ZPL Base64 graphic data is framed as ":B64:" + data + ":" + four uppercase
                    // hex digits of the CRC taken over the Base64 characters.
                    outp = outp +
                           "^GFA," + nbytes + "," + nbytes + "," + nRowBytes + ",:B64:"
                            + otext + ":" + do_crc(tBytes, tBytes.Length).ToString("X4");
                    break;

                case "GFA_BMP":
                    // Each buffer byte becomes two uppercase hex digits, so the text is twice
                    // nbytes long.
                    for (int i = 0; i < mcu.Length; i++)
                        cb = cb + mcu[i].ToString("X2");

                    outp = outp +
                            "^GFA," + nbytes + "," +
                            nbytes + "," + nRowBytes + "," + cb;
                    break;

                case "DG_B64":
                    otext = Convert.ToBase64String(mcu);
                    nbytes = otext.Length + 10;
                    tBytes = Encoding.ASCII.GetBytes(otext);

                    // Downloads the graphic to printer storage with ~DG, then recalls it with ^XG
                    // at scale 1,1 instead of sending it inline.
                    outp = outp +
                        "~DGR:SSGFX000.GRF," + nbytes + "," +
                        nRowBytes + ",:B64:" +
                         otext + ":" + do_crc(tBytes, tBytes.Length).ToString("X4") +
                         "^XGR:SSGFX000.GRF,1,1";
                    break;
                case "DG_BMP":
                    for (int i = 0; i < mcu.Length; i++)
                        cb = cb + mcu[i].ToString("X2");

                    outp = outp +
                        "~DGR:SSGFX000.GRF," + nbytes + "," +
                        nRowBytes + "," + cb + "^XGR:SSGFX000.GRF,1,1";
                    break;
            }

            // ^FS closes the field, ^PQ1,0,1,Y prints one copy, and ^XZ ends the format.
            outp = outp +
            "^FS" + Environment.NewLine + //End of field command
            "^PQ1,0,1,Y" + Environment.NewLine + //Print quantity command
            "^XZ"; // End of format command

            return outp;
        }

        /// <summary>
        /// Computes a CRC-16 with polynomial 0x1021, most significant bit first, starting from 0
        /// with no final XOR. Only the first len bytes of data are used.
        /// </summary>
        ushort do_crc(byte[] data, int len)
        {   //Just a copy from ZPL format manual 2.8.1
            ushort crc = 0;

            for (int i = 0; i < len; i++)
            {
                // Each byte enters the high half of the register before eight shift steps. A set
                // top bit is shifted out and the polynomial is XORed in.
                crc = (ushort)(crc ^ (data[i] << 8));
                for (int j = 0; j < 8; j++)
                {
                    if ((crc & 0x8000) != 0)
                        crc = (ushort)(crc << 1 ^ 0x1021);
                    else
                        crc = (ushort)(crc << 1);
                }
            }
            return crc;
        }

        /// <summary>
        /// Records are sent one at a time, and each send waits for a printing-state reply before
        /// the next. The sequence stops early only when bPrinting_flag_ForceStop is set after a
        /// send.
        /// </summary>
        private void Print_One_Segment_SeqNum_Extend_forTubePrinter(TubePrinter tp, ref Data_Seg OneSeg, STMode STMode, Callback_PR_UpdatePanel Callback_PR_RUN = null)
        {
            //本函數、繼承自Print_one_Segment_SeqNum_Extend()
            //為了Demo...在此把ETB檔的程式拿過來用
            PR_Segment_inETB = Data_2_PR_Segment(OneSeg, STMode);

            for (int i = 0; i < PR_Segment_inETB.Length; i++)
            {
                //本函數會用到 .net 的library做JSON的斷行，
                //同時也會略掉未使用到的元件，
                string j = JsonConvert.SerializeObject(PR_Segment_inETB[i], Formatting.Indented);
                // Two encodings of the same record: compact text h is framed and sent, and
                // indented text j is written out for the "Virtual" port.
                string h = JsonConvert.SerializeObject(PR_Segment_inETB[i]);
                // Drops a null BXBT property. The Replace calls match only Newtonsoft's exact
                // spacing and a trailing comma: none for compact output, 14 spaces of indent for
                // indented output.
                h = h.Replace("\"BXBT\":null,", "");
                j = j.Replace("              \"BXBT\": null," + Environment.NewLine, "");
                Byte[] b1 = System.Text.Encoding.ASCII.GetBytes(h);

                //"Print_a_Segment", 從 "Data_2_PR_Segment"得到轉檔之後的結果，
                Byte[] b0 = new byte[0];
                // SetFrameData wraps the JSON bytes for the Print_a_Segment command and returns
                // the frame in b0.
                tp.SetFrameData(MCUCMD.Print_a_Segment, b1, ref b0);

                // The port name "Virtual" sends nothing to hardware; the indented JSON goes
                // through swWriteLine instead.
                if (tp.COMport.PortName != "Virtual")
                    tp.COMport.Write(b0, 0, b0.Length);
                else
                    tp.swWriteLine(j);

                System.Diagnostics.Debug.Print(h);
                // Checked after the frame is sent but before waiting, so a stopped job does not
                // wait for a reply to this record.
                if (tp.bPrinting_flag_ForceStop) return;

                //這裡會用到t.bGetReply_Printing_State()...這個會回應 force UI Event by Application.DoEvents();
                //但是, tp.bGetReply_Printing_State() 也有timeout設定...
                //但是, tp.bGetReply_Printing_State() 依然有 retry 的問題存在 20210318... Solved already.
                //需要有所警覺
                double dPRTimeOut = 5 + (PR_Segment_inETB[i].BK[0].BP + PR_Segment_inETB[i].SR + PR_Segment_inETB[i].SO) / 11.811 / 40d;
                // The timeout grows with total length BP + SR + SO, divided by 11.811 (dots per mm
                // at 300 dpi) and then by 40. For 1181 dots: 1181 / 11.811 ≈ 100, / 40 = 2.5, plus
                // 5 gives 7.5.
                tp.bGetReply_Printing_State(PR_Segment_inETB[i].ST, dPRTimeOut, Callback_PR_RUN);
            }
        }

        /// <summary>
        /// Returns the records for one segment. Only the last record carries the caller's STMode;
        /// every earlier one is marked WithNextSegment. PrintMode is recomputed and stored on
        /// OneSeg first.
        /// </summary>
        PR_Segment[] Data_2_PR_Segment(Data_Seg OneSeg, STMode STMode)
        {
            PR_Segment[] PR_Segment = new PR_Segment[0];

            OneSeg.PrintMode = bGet_PrintMode(OneSeg);

            Bitmap tBmp;
            switch (OneSeg.PrintMode)
            {
                case PrintMode.Text:
                    // Text with no font name is encoded as character strings in a single record. A
                    // named font falls through to rendering a bitmap, like ComputerFONT.
                    if (string.IsNullOrEmpty(OneSeg.Line[0].sFontName))
                    {
                        Array.Resize(ref PR_Segment, 1);
                        PR_Segment[0] = Data_2_PR_Segment_Text(OneSeg);
                    }
                    else
                    {
                        if (frm_Main.E_SQL.PCID.bZenvorixGroup) MessageBox.Show("不應該出現(電腦字型處理方式)");
                        // GenSegBitmap_RUN_forData may replace OneSeg.bmp while building print
                        // data, so the previous bitmap is saved and put back afterwards.
                        tBmp = OneSeg.bmp;
                        GenSegBitmap_RUN_forData(ref OneSeg, false);
                        Data_2_PR_Segment_Bitmap(ref PR_Segment, OneSeg, true, STMode);
                        OneSeg.bmp = tBmp;
                    }
                    break;

                case PrintMode.ComputerFONT:
                    tBmp = OneSeg.bmp;
                    GenSegBitmap_RUN_forData(ref OneSeg, false);
                    Data_2_PR_Segment_Bitmap(ref PR_Segment, OneSeg, true, STMode);
                    OneSeg.bmp = tBmp;
                    break;

                case PrintMode.QR_CODE:
                case PrintMode.CODE_128:
                case PrintMode.CODE_39:
                    // Barcode and QR modes also go through Data_2_PR_Segment_Text, yielding
                    // exactly one record.
                    Array.Resize(ref PR_Segment, 1);
                    PR_Segment[0] = Data_2_PR_Segment_Text(OneSeg);
                    break;

                case PrintMode.Logo_Files:
                case PrintMode.Logo_dPictures:
                    tBmp = OneSeg.bmp;
                    GenSegBitmap_RUN_forData(ref OneSeg, false);
                    Data_2_PR_Segment_Bitmap(ref PR_Segment, OneSeg, true, STMode);
                    OneSeg.bmp = tBmp;
                    break;
            }

            // Bitmap conversion can produce several records. For example, with three records and
            // FullCut, the first two get WithNextSegment and the last gets FullCut.
            for (int i = 0; i < PR_Segment.Length; i++)
                if (i == PR_Segment.Length - 1)
                    PR_Segment[i].ST = STMode;
                else
                    PR_Segment[i].ST = STMode.WithNextSegment;

            // For every set except the last (i_SetCtr counts from 0 up to i_Setinput - 1), a full
            // cut is moved off the last record. An extra record built from that one by
            // Gen_20mm_PR_Segment_TextMode is appended after it.
            if (c_NoFCBetweenSet.Checked)
            {
                if (i_SetCtr != i_Setinput - 1)
                    if (STMode == STMode.FullCut)
                    {
                        PR_Segment[PR_Segment.Length - 1].ST = STMode.WithNextSegment;
                        Array.Resize(ref PR_Segment, PR_Segment.Length + 1);
                        PR_Segment[PR_Segment.Length - 1] = Gen_20mm_PR_Segment_TextMode(PR_Segment[PR_Segment.Length - 2]);
                    }
            }

            return PR_Segment;
        }

        /// <summary>
        /// Sets dComp_Ratio from the compensation text box and the set length in
        /// lSegLength_OneSet_mmd10. For example, 5 with a set length of 1000 gives 50 / 1000 =
        /// 0.05.
        /// </summary>
        void Calc_dComp_Ratio()
        {
            int tiCompensation; int.TryParse(t_Compensation.Text, out tiCompensation);

            // Empty or non-numeric input parses to 0 and turns compensation off.
            if (tiCompensation == 0)
            {
                //10000, 1mm @ 100(0.1mm/Unit)
                dComp_Ratio = 0;
            }
            else
            {
                //先除等於10000, 1mm @ 100(0.1mm/Unit)
                //補償1mm, 單元有110, 則
                dComp_Ratio = Convert.ToDouble(tiCompensation * 10) / Convert.ToDouble(Set_Length.lSegLength_OneSet_mmd10);
            }
        }

        /// <summary>
        /// Builds a single record with one block that has no bitmaps, and lays out every character
        /// string inside it. String positions depend on alignment, border type, line orientation in
        /// iCharHV, and the running offsets walk and sLeading carried across strings.
        /// </summary>
        PR_Segment Data_2_PR_Segment_Text(Data_Seg OneSeg)
        {
            // 繪出PR_Segment即可!!!
            PR_Segment PR = new PR_Segment();
            PR.MT = Data.iMaterial;
            PR.MS = Data.iMTSize;
            PR.SP = OneSeg.iMultiple;
            // Segments flagged bNoCutNoLine always use EDMode.Normal; others take the cut method
            // cast directly to EDMode.
            PR.ED = OneSeg.bNoCutNoLine ? EDMode.Normal : (EDMode)Data.iHCutMethod;

            PR.NB = 1; // Block Number
            PR.BK = new PR_Block[PR.NB];
            PR.BK[0] = new PR_Block();
            PR.BK[0].BF = new PR_BlockFrame();
            PR.BK[0].NBM = 0;
            PR.BK[0].BM = null;
            // This SO value is provisional; every handled alignment below overwrites SO or SR from
            // the total length.
            PR.SO = frm_Main.TP_Core[0].__iMARGIN_PIXEL_LR;

            // lCalc_PR_Comp returns the total segment length in dots. BP is the printed content
            // length, and the remainder is split into SR and SO.
            ushort tushTotalLength = lCalc_PR_Comp(PR, OneSeg);
            PR.BK[0].BP = OneSeg.__iCalc_ActualPrintLength_pixel;

            switch (Data.iAlignAL)
            {
                case 0:
                    PR.SR = frm_Main.TP_Core[0].__iMARGIN_PIXEL_LR;
                    // Convert.ToUInt16 throws OverflowException if total length is less than BP
                    // plus the margin, so the total must cover both.
                    PR.SO = Convert.ToUInt16(tushTotalLength - PR.BK[0].BP - PR.SR);
                    break;
                case 1:
                    // Half the spare length, rounded to even. Total 501 with BP 300 leaves 201, so
                    // SR = 100 (from 100.5) and SO = 101.
                    PR.SR = Convert.ToUInt16((tushTotalLength - PR.BK[0].BP) / 2d);
                    PR.SO = Convert.ToUInt16(tushTotalLength - PR.BK[0].BP - PR.SR);
                    break;
                case 2:
                    PR.SO = frm_Main.TP_Core[0].__iMARGIN_PIXEL_LR;
                    PR.SR = Convert.ToUInt16(tushTotalLength - PR.BK[0].BP - PR.SO);
                    break;
            }

            PR.BK[0].BR = 0;
            PR.BK[0].BO = 0;
            PR.BK[0].BF.BFT = OneSeg.iBorder;
            PR.BK[0].BF.BFL = 0;
            PR.BK[0].BF.BFH = 0;
            PR.BK[0].BF.BFW = 0;
            PR.BK[0].BF.BFR = 0;
            // Frame values are filled in only when a border type is set; otherwise all stay 0.
            if (OneSeg.iBorder != 0)
            {
                PR.BK[0].BF.BFW = frm_Main.TP_Core[0].iFrame_Width;
                // Frame start across the head is the block start plus half the unused height,
                // clamped to 0..iPRINT_WIDTH - 1 of the selected core. Note the frame width itself
                // comes from core 0.
                int tsh1 = Convert.ToInt16(Data.__iPXStart + (OneSeg.__iMAX_Height - OneSeg.__iCalc_ActualPrintHeight_pixel) / 2);

                if (tsh1 < 0) tsh1 = 0;
                if (tsh1 > frm_Main.TP_Core[cb_Core.SelectedIndex].iPRINT_WIDTH - 1) tsh1 = frm_Main.TP_Core[cb_Core.SelectedIndex].iPRINT_WIDTH - 1;

                PR.BK[0].BF.BFL = Convert.ToUInt16(tsh1);

                // Frame end is clamped to 0..127 and is never allowed below the frame start.
                int tsh2 = Data.__iPXStart + Convert.ToUInt16(Data.__iPXHeight - (Data.__iPXHeight - OneSeg.__iCalc_ActualPrintHeight_pixel) / 2d);
                if (tsh2 < 0) tsh2 = 0;
                if (tsh2 > 127) tsh2 = 127;

                if (tsh2 - tsh1 < 0) tsh2 = tsh1;
                PR.BK[0].BF.BFH = Convert.ToUInt16(tsh2);

                // Border types 0–2 get BFR 0, type 4 a quarter of the print height, and types 3,
                // 5, 6 and 7 half of it. Any other type leaves 0.
                switch (OneSeg.iBorder)
                {
                    case 0:
                    case 1:
                    case 2:
                        PR.BK[0].BF.BFR = 0;
                        break;
                    case 4:
                        PR.BK[0].BF.BFR = Convert.ToUInt16(OneSeg.__iCalc_ActualPrintHeight_pixel / 4d);
                        break;
                    case 3:
                    case 5:
                    case 6:
                    case 7:
                        PR.BK[0].BF.BFR = Convert.ToUInt16(OneSeg.__iCalc_ActualPrintHeight_pixel / 2d);
                        break;
                }
            }

            PR.BK[0].NCS = iCalcNCS(OneSeg);
            // One PR_CharString slot per run reported by iCalcNCS; SplitCharString fills them in
            // order below.
            PR.BK[0].CS = new PR_CharString[PR.BK[0].NCS];

            int i;
            for (i = 0; i < PR.BK[0].NCS; i++)
                PR.BK[0].CS[i] = new PR_CharString();

            //====== start to calculate the "leading"
            int sLeading = 0;
            // sLeading is the offset across lines. For iCharHV 2 it starts from the alignment gap
            // between BP and the actual print length; the Debug_Event branches raise BP to that
            // length first so the gap is not negative.
            if (OneSeg.iCharHV != 2) //'single line
                sLeading = 0;
            else
            {
                switch (Data.iAlignAL)
                {
                    case 0: sLeading = 0; break;//'Left Adjust, leading = 0
                    case 1:
                        if (PR.BK[0].BP - OneSeg.__iCalc_ActualPrintLength_pixel < 0)
                        {
                            PR.BK[0].BP = OneSeg.__iCalc_ActualPrintLength_pixel;
                            MessageBox.Show("Debug_Event:P001");
                        }
                        sLeading = Convert.ToUInt16((PR.BK[0].BP - OneSeg.__iCalc_ActualPrintLength_pixel) / 2);
                        break;

                    case 2:
                        if (PR.BK[0].BP - OneSeg.__iCalc_ActualPrintLength_pixel < 0)
                        {
                            PR.BK[0].BP = OneSeg.__iCalc_ActualPrintLength_pixel;
                            MessageBox.Show("Debug_Event:P002");
                        }
                        sLeading = Convert.ToUInt16(PR.BK[0].BP - OneSeg.__iCalc_ActualPrintLength_pixel);
                        break;
                }
            }

            //===== Start PR Data Build. I
            int idx = 0; //char
            // chrS and chrL are the start and length of the current run within line idx. walk is
            // the distance already used along the current line.
            int chrS = 0, chrL = 0; //Xth string and String.Length
            int walk = 0;
            string sUpDown = null;

            for (int i2 = 0; i2 < PR.BK[0].NCS; i2++)
            {
                // The next run starts where the previous one ended; SplitCharString may move to a
                // new line, resetting chrS and changing idx and sUpDown.
                chrS += chrL;
                SplitCharString(OneSeg, ref chrS, ref chrL, ref sUpDown, ref idx);

                // A run starting at character 0 begins a new line, so the along-line offset
                // restarts.
                if (chrS == 0) walk = 0;

                int cSz = OneSeg.Line[idx].__iCalcFontSize;
                if (cSz == 0) MessageBox.Show("Data_2_PR_Segment_Text(), 字號不應該計算後為 0");

                // cLead is the gap between normal and sub-font height, used to shift "U" and "D"
                // runs so they line up.
                ushort cLead = Convert.ToUInt16(OneSeg.Line[idx].__iCalcFontHeight_Pixel - OneSeg.Line[idx].__iCalcSubFontHeight_Pixel);

                PR.BK[0].CS[i2].CSB = 0;
                string s4 = (OneSeg.Line[idx].sText.Substring(chrS, chrL));
                string conv_s4 = "";
                //the string need a by string convert
                Byte[] dBytes = System.Text.Encoding.BigEndianUnicode.GetBytes(s4);
                // Text is sent as UTF-16 big-endian hex with two digits per byte. For example "A"
                // becomes "0041", and CSNC holds the character count, 1.
                for (int i3 = 0; i3 < dBytes.Length; i3++)
                    conv_s4 += Convert.ToString(dBytes[i3], 16).ToUpper().PadLeft(2, '0');

                PR.BK[0].CS[i2].CSNC = Convert.ToUInt16(s4.Length);
                PR.BK[0].CS[i2].CSCD = conv_s4;

                //===============
                //換行後要加的空白！
                int tiWalk = 0;

                int bsHY = frm_Main.TP_Core[0].iFrame_GapY;
                int bsHW = frm_Main.TP_Core[0].iFrame_Width;
                int bsOY = bsHY + bsHW;
                int OneSegPH = OneSeg.__iCalc_ActualPrintHeight_pixel;
                int tsh1;

                // tiWalk is the space a border takes before the first character: gap plus frame
                // width, and for types 3, 4, 5 and 7 also the same quarter or half of print height
                // used for BFR.
                switch (OneSeg.iBorder)
                {
                    case 0: tiWalk = 0; break;
                    case 1: tiWalk = bsOY; break;
                    case 2: tiWalk = bsOY; break;
                    case 6: tiWalk = bsOY; break;

                    case 4: tsh1 = Convert.ToUInt16(OneSegPH / 4d); tiWalk = bsOY + tsh1; break;
                    case 3: tsh1 = Convert.ToUInt16(OneSegPH / 2d); tiWalk = bsOY + tsh1; break;
                    case 5: tsh1 = Convert.ToUInt16(OneSegPH / 2d); tiWalk = bsOY + tsh1; break;
                    case 7: tsh1 = Convert.ToUInt16(OneSegPH / 2d); tiWalk = bsOY + tsh1; break;
                }

                int iCS3PixL = 0;
                if (OneSeg.iBorder != 0) iCS3PixL = bsHY + bsHW;

                // Branch for iCharHV other than 2: strings advance by walk along the length, and
                // new lines move across the head through sLeading.
                if (OneSeg.iCharHV != 2)
                {
                    ushort cCharOffSetX = 0;
                    switch (Data.iAlignAL)
                    {
                        case 0:
                            cCharOffSetX = Convert.ToUInt16(tiWalk); //tiWalk is "OneSeg Upper Blank Length"
                            break;
                        case 1:
                            if (PR.BK[0].BP - OneSeg.__iCalc_ActualPrintLength_pixel < 0)
                            {
                                PR.BK[0].BP = OneSeg.Line[idx].__iCalc_LineLength_pixel;
                                cCharOffSetX = Convert.ToUInt16(tiWalk);
                                MessageBox.Show("Debug_Event:P004");
                            }

                            // Origin for centering: half the gap between BP and the segment print
                            // length, plus the border offset, plus half the room left beside this
                            // line. Convert.ToUInt16 throws if any of these halves is negative.
                            cCharOffSetX = Convert.ToUInt16((PR.BK[0].BP - OneSeg.__iCalc_ActualPrintLength_pixel) / 2d);

                            cCharOffSetX = cCharOffSetX += Convert.ToUInt16(tiWalk); //This is the ORIGIN OFFSET
                            cCharOffSetX = cCharOffSetX += Convert.ToUInt16((OneSeg.__iCalc_ActualPrintLength_pixel - OneSeg.__iBorder_W_Extra - OneSeg.Line[idx].__iCalc_LineLength_pixel) / 2d);

                            break;
                        case 2:
                            if (PR.BK[0].BP - OneSeg.__iCalc_ActualPrintLength_pixel < 0)
                            {
                                PR.BK[0].BP = OneSeg.Line[idx].__iCalc_LineLength_pixel;
                                cCharOffSetX = Convert.ToUInt16(tiWalk);
                                MessageBox.Show("Debug_Event:P005");
                            }

                            // Same origin as case 1 but uses the full gaps, pushing each line to
                            // the far end.
                            cCharOffSetX = Convert.ToUInt16(PR.BK[0].BP - OneSeg.__iCalc_ActualPrintLength_pixel);

                            cCharOffSetX += Convert.ToUInt16(tiWalk);
                            cCharOffSetX += Convert.ToUInt16(OneSeg.__iCalc_ActualPrintLength_pixel - OneSeg.__iBorder_W_Extra - OneSeg.Line[idx].__iCalc_LineLength_pixel);
                            break;
                    }


                    // Each run starts after the earlier runs on the same line.
                    PR.BK[0].CS[i2].CSOX = Convert.ToUInt16(cCharOffSetX + walk);


                    // Only the first run of a line adds a line height (and, after the first run,
                    // the vertical spacing) to sLeading. For iCharHV 1 that height is 3/4, 1 or
                    // 3/2 of the sub-font height, chosen by iCharWidth.
                    if (walk == 0)
                    {
                        //'97.05.07 \ 向下字與向上字間距為 0的間題-97.04.28的修改對向上向下字間距差0的問題無效，追查之下發現如果是向下字時似乎
                        //計算有問題，以下的方式可解決

                        int Char_W_DM;
                        if (OneSeg.iCharHV == 1)
                        {
                            switch (OneSeg.Line[idx].iCharWidth)
                            {
                                case 0:
                                    Char_W_DM = Convert.ToInt32((OneSeg.Line[idx].__iCalcSubFontHeight_Pixel * 3d / 4d)); break;
                                case 1:
                                    Char_W_DM = OneSeg.Line[idx].__iCalcSubFontHeight_Pixel; break;
                                case 2:
                                    Char_W_DM = Convert.ToInt32(OneSeg.Line[idx].__iCalcSubFontHeight_Pixel * 3d / 2d); break;
                                default: Char_W_DM = 0; break;
                            }
                        }
                        else
                            Char_W_DM = OneSeg.Line[idx].__iCalcFontHeight_Pixel;

                        sLeading += Char_W_DM;
                        sLeading = sLeading + ((i2 != 0) ? OneSeg.iCharVSpace : 0);
                    }

                    ushort tush;
                    // Rounded midpoint between the maximum and actual height: 100 and 60 give 80.
                    tush = Convert.ToUInt16(OneSeg.__iMAX_Height - (OneSeg.__iMAX_Height - OneSeg.__iCalc_ActualPrintHeight_pixel) / 2d);

                    // Net result is PXStart + tush − __iBorder_H_Extra − sLeading. Each new line
                    // lowers the position by its height; a negative result is clamped to 0.
                    int TP = Data.__iPXStart + tush - OneSeg.__iCalc_ActualPrintHeight_pixel;
                    TP += OneSeg.__iCalc_ActualPrintHeight_pixel - OneSeg.__iBorder_H_Extra;
                    TP -= sLeading;

                    if (OneSeg.iBorder != 0) TP += bsHY + bsHW;
                    if (TP < 0) { TP = 0; MessageBox.Show("Debug_Event:P006"); }

                    PR.BK[0].CS[i2].CSOY = Convert.ToUInt16(TP);

                    if (OneSeg.iCharHV == 0)
                    {
                        // For iCharHV 0, a "U" run is shifted across the head by cLead; for other
                        // orientations, a "D" run is shifted along the length instead.
                        if (sUpDown == "U") PR.BK[0].CS[i2].CSOY += cLead; //97.05.23 Leading's bug Fix. 為了輸入 "Um45~", Add "&&U&&m"+cLead
                    }
                    else
                    {
                        if (sUpDown == "D") PR.BK[0].CS[i2].CSOX += cLead; //97.05.23 Leading's bug Fix.
                    }
                }
                else
                {
                    // Branch for iCharHV 2: lines step along the length. The first run adds the
                    // border offset, and each new line after the first adds the previous line's
                    // font height plus vertical spacing.
                    if (i2 == 0) sLeading = sLeading + tiWalk;
                    if ((chrS == 0) && (idx != 0)) sLeading += OneSeg.Line[idx - 1].__iCalcFontHeight_Pixel + OneSeg.iCharVSpace;
                    PR.BK[0].CS[i2].CSOX = Convert.ToUInt16(sLeading);
                    if (sUpDown == "D") PR.BK[0].CS[i2].CSOX += cLead; //97.05.23 Leading's bug Fix.

                    // Across the head, each line is centered in __iMAX_Width, then moved by walk
                    // and, when bordered, by gap plus frame width.
                    int TP = Data.__iPXStart + ((OneSeg.__iMAX_Width - OneSeg.Line[idx].__iCalc_LineLength_pixel) / 2) + walk + iCS3PixL;
                    if (TP < 0) { TP = 0; MessageBox.Show("Debug_Event:P007"); }
                    PR.BK[0].CS[i2].CSOY = Convert.ToUInt16(TP);
                }

                //----------------------
                PR.BK[0].CS[i2].CSFT = (16);
                // "U" and "D" runs use the sub-font size; every other run uses the line's computed
                // size.
                if ((sUpDown == "U") || (sUpDown == "D")) cSz = OneSeg.Line[idx].__iCalcSubFontSize;

                PR.BK[0].CS[i2].CSFS = Convert.ToUInt16(cSz);
                PR.BK[0].CS[i2].CSLO = OneSeg.iCharHV;
                PR.BK[0].CS[i2].CSLS = OneSeg.Line[idx].iCharSpace;
                PR.BK[0].CS[i2].CSCW = OneSeg.Line[idx].iCharWidth;
                PR.BK[0].CS[i2].CS69 = (Style69)Data.iCS69;
                PR.BK[0].CS[i2].CSIJ = (StyleIJ)Data.iCSIJ;

                int Char_Height;
                int Char_Width;
                Char_Height = OneSeg.Line[idx].__iCalcFontHeight_Pixel;
                Char_Width = OneSeg.Line[idx].__iCalcFontWidth_Pixel;
                if ((sUpDown == "U") || (sUpDown == "D"))
                {
                    Char_Height = OneSeg.Line[idx].__iCalcSubFontHeight_Pixel;
                    Char_Width = OneSeg.Line[idx].__iCalcSubFontWidth_Pixel;
                }

                // Advances walk by this run's length. For iCharHV 1 each character adds only its
                // height, with no character spacing. Otherwise sizes are scaled by iCharWidth (0 →
                // 3/4, 2 → 3/2).
                if (OneSeg.iCharHV != 1)
                {
                    if (OneSeg.Line[idx].iCharWidth == 0)
                    {
                        Char_Height = Convert.ToInt32(Char_Height * 3d / 4d);
                        Char_Width = Convert.ToInt32(Char_Width * 3d / 4d);
                    }

                    if (OneSeg.Line[idx].iCharWidth == 2)
                    {
                        Char_Height = Convert.ToInt32(Char_Height * 3d / 2d);
                        Char_Width = Convert.ToInt32(Char_Width * 3d / 2d);
                    }

                    for (int k = 0; k < s4.Length; k++)
                    {
                        Byte[] bytes;
                        bytes = System.Text.Encoding.Unicode.GetBytes(s4.Substring(k, 1));
                        ushort unicode;
                        // Rebuilds the UTF-16 code unit from little-endian bytes. Codes above 126
                        // advance by character height, lower ones by width, and each then adds
                        // iCharSpace. With height 24, width 12 and spacing 2, "A中" advances 14 +
                        // 26 = 40.
                        unicode = Convert.ToUInt16(bytes[1] * 256 + bytes[0]);

                        if (unicode > 126)
                            walk += Char_Height;
                        else
                            walk += Char_Width;

                        walk += OneSeg.Line[idx].iCharSpace;
                    }
                }
                else
                {
                    for (int k = 0; k < s4.Length; k++)
                        walk += Char_Height;
                }
            }

            return PR;
        }

    }
}
