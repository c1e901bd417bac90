/*
 * Works out, for one label segment at a time, how many lines fit, how wide and tall each line
 * prints and whether the segment breaks its height or width limit. It then turns that into printed
 * lengths in tenths of a millimetre. TestViolation_and_CalcLength_Text fills per-line font metrics
 * from FontFileInfo, sums widths and heights, and sets Violation to COMPLETEOK or VIOLATION. For
 * automatic font size it shrinks the size and retries itself. Calc_NOViolationData uses those
 * results to add border allowance and derive segment and total length; continuous-number segments
 * are multiplied by the count that Calc_Cont_MUL_MAXDigit computes. GenSegBitmap and Show_p_Bitmap
 * render and display the preview, and most sizes come from the core chosen in cb_Core.
 */
using System;
using System.Linq;
using System.Text;

using System.Data;
using System.Windows.Forms;
using ExtensionMethods;

namespace GarleDor
{
    public partial class Zenvorix_ETB
    {
        /// <summary>
        /// Needs Line[0].__iCalcFontSize set beforehand when Line[0].iFontSize is 0, because that
        /// branch takes it as the size for every line. On failure the size is lowered by one and
        /// the method calls itself, so a start at size 5 tries 4, 3, 2 and stops at 1 still marked
        /// VIOLATION.
        /// </summary>
        private void TestViolation_and_CalcLength_Text(ref Data_Seg OneSeg)
        {
        

            // Recomputed on every call, recursive retries included; the loops below still run over
            // __iCalc_nLine, not this value.
            OneSeg.__iCalc_nLineMAX = iCalc_nLineMAX(ref OneSeg);

            ushort iCalc_FontSize;
            ushort iCalc_FontSizeCo;

            // iFontSize 0 means automatic sizing: all lines share Line[0]'s calculated size, and
            // the sub font size is looked up through iSubFont_Number with that size as index.
            if (OneSeg.Line[0].iFontSize == 0)
            {
                iCalc_FontSize = OneSeg.Line[0].__iCalcFontSize;
                iCalc_FontSizeCo = FontFileInfo.iSubFont_Number[iCalc_FontSize];

                for (int i = 0; i < OneSeg.__iCalc_nLine; i++)
                {

                    OneSeg.Line[i].__iCalcFontSize = iCalc_FontSize;
                    OneSeg.Line[i].__iCalcFontHeight_Pixel = FontFileInfo.iFont_Height_Pixel[iCalc_FontSize];
                    OneSeg.Line[i].__iCalcFontWidth_Pixel = FontFileInfo.iFont_Width_Pixel[iCalc_FontSize];

                    OneSeg.Line[i].__iCalcFontSize = OneSeg.Line[0].__iCalcFontSize;
                    OneSeg.Line[i].__iCalcSubFontSize = iCalc_FontSizeCo;
                    OneSeg.Line[i].__iCalcSubFontHeight_Pixel = FontFileInfo.iFont_Height_Pixel[iCalc_FontSizeCo];
                    OneSeg.Line[i].__iCalcSubFontWidth_Pixel = FontFileInfo.iFont_Width_Pixel[iCalc_FontSizeCo];
                }

            }
            else
            {
                // Fixed sizing: each line uses its own iFontSize and its own matching sub font, so
                // lines in one segment can differ.
                for (int i = 0; i < OneSeg.__iCalc_nLine; i++)
                {

                    OneSeg.Line[i].__iCalcFontSize = OneSeg.Line[i].iFontSize;
                    iCalc_FontSizeCo = FontFileInfo.iSubFont_Number[OneSeg.Line[i].iFontSize];

                    OneSeg.Line[i].__iCalcFontSize = OneSeg.Line[i].iFontSize;
                    OneSeg.Line[i].__iCalcFontHeight_Pixel = FontFileInfo.iFont_Height_Pixel[OneSeg.Line[i].__iCalcFontSize];
                    OneSeg.Line[i].__iCalcFontWidth_Pixel = FontFileInfo.iFont_Width_Pixel[OneSeg.Line[i].__iCalcFontSize];

                    OneSeg.Line[i].__iCalcSubFontSize = iCalc_FontSizeCo;
                    OneSeg.Line[i].__iCalcSubFontHeight_Pixel = FontFileInfo.iFont_Height_Pixel[iCalc_FontSizeCo];
                    OneSeg.Line[i].__iCalcSubFontWidth_Pixel = FontFileInfo.iFont_Width_Pixel[iCalc_FontSizeCo];

                    // Reached when this line's iFontSize is 0 while Line[0]'s is not; the message
                    // is shown but the calculation goes on.
                    if (OneSeg.Line[i].__iCalcFontSize == 0) MessageBox.Show("UnExpected Error!, TestViolation_and_CalcLength_Text()");
                }
            }

            int VSpace = OneSeg.iCharVSpace;                                        // 行間空白
            int HV = OneSeg.iCharHV;                                                 //文字方向；１＝橫式；２＝直式
            // Each line adds its height plus VSpace, so starting at -VSpace drops the gap after
            // the last line; two lines of height 16 with VSpace 2 give -2 + 18 + 18 = 34.
            int CalcSum = -VSpace;                                                      // 行加總

                                                                                             // 解決 ＢＯＲＤＥＲ ， 行數計算後會相互影響效果，例如本來只有8行，但border會使行數到了９行後，就會忽略第１行的資料

            if (OneSeg.iCharHV != 2)
                CalcSum += OneSeg.__iBorder_H_Extra;              // 橫式加上border的高度 ，直式則加在字的count 上

            // Y is kept outside the loop because its final value shows whether every line was
            // measured or the loop broke early.
            int Y = 0;
            for (Y = 0; Y < OneSeg.__iCalc_nLine; Y++)     //  計算累加最大的行數
            {
                string Text = OneSeg.Line[Y].sText;                 // 第Y行的字串
                string Attrib = OneSeg.Line[Y].sAttrib;            // 第Y行的屬性字串

                // Padding is written back to the line so that Substring(k, 1) below never reads
                // past the attribute string; '-' counts as a main-font character.
                if (Attrib == null)
                {                           //  由於 計算寛度要用到 font high + double high 時要判斷Attrib， 所以一定要有值
                    Attrib = new string('-', Text.Length);
                    OneSeg.Line[Y].sAttrib = Attrib;
                }
                else if (Attrib.Length < Text.Length)
                {                   // 輸出後的csv檔，Online會有矛盾的情況，所以在此補足
                    Attrib += new string('-', Text.Length - Attrib.Length);
                    OneSeg.Line[Y].sAttrib = Attrib;
                }


                int CharSpace = OneSeg.Line[Y].iCharSpace;                         // 字間空白
                int CharWidth = OneSeg.Line[Y].iCharWidth;                         // 字寬度

                int iFont_Height = OneSeg.Line[Y].__iCalcFontHeight_Pixel;           // 字型的高
                int iFont_Width = OneSeg.Line[Y].__iCalcFontWidth_Pixel;             // 字型的寬

                int iSFont_Height = OneSeg.Line[Y].__iCalcSubFontHeight_Pixel;    // 副字型的高
                int iSFont_Width = OneSeg.Line[Y].__iCalcSubFontWidth_Pixel;        // 副字型的寬

                // The width sum starts at minus one CharSpace because every character adds its
                // CharSpace, including the last, which has none after it. Each line starts from its
                // own spacing.
                int X = -CharSpace;                                     //要減掉最後一個字的CharSpace
                // In vertical text the border allowance is added to every line's length here
                // instead of to the height sum.
                if (OneSeg.iCharHV == 2)                                                  // 直式邊框
                    X += OneSeg.__iBorder_H_Extra;

                int k = 0;
                for (k = 0; k < Text.Length; k++)
                {
                    int iCharHeight, iCharWidth;

                    // Only 'U' and 'D' select the sub font metrics; every other attribute
                    // character uses the main font.
                    if (Attrib.Substring(k, 1) != "U" && Attrib.Substring(k, 1) != "D")
                    {
                        iCharHeight = iFont_Height;
                        iCharWidth = iFont_Width;
                    }
                    else
                    {
                        iCharHeight = iSFont_Height;
                        iCharWidth = iSFont_Width;
                    }

                    // An 'N' cell stands for a whole continuous number, so it is as wide as the
                    // longest number plus the gaps between its digits: width 8, 3 digits and
                    // CharSpace 1 give 24 + 2 = 26.
                    if (k < Attrib.Length)                                                // //攔位壓縮得越短，土炮列印機的超出範圍也越大，所以要修正間隔
                        if (Attrib.Substring(k, 1) == "N")
                        {
                            iCharWidth *= OneSeg.__iCalc_ContMAXDigit;
                            iCharWidth += (OneSeg.__iCalc_ContMAXDigit - 1) * CharSpace;
                        }

                    //Bi-Iingual

                    int iCharwidth = 0;
                    // A code above 126 is treated as full width and takes the character height;
                    // otherwise the width is used. CharWidth 0 scales to 3/4 and 2 to 1.5, so a
                    // full-width height of 16 becomes 12 or 24.
                    if (HV != 1)
                    {
                        // Encoding.Unicode is little-endian UTF-16, so byte 1 is the high byte of
                        // the single code unit taken by Substring.
                        byte[] MyCodeByte = Encoding.Unicode.GetBytes(Text.Substring(k, 1));  // 1 個字有二個 Byte
                        ushort MyCode = Convert.ToUInt16(MyCodeByte[1] * 256 + MyCodeByte[0]);     // 所以用這樣轉成整數
                        if (MyCode > 126)                                             // 126 以上的字
                            iCharwidth = iCharHeight;                                     // 字是全型
                        else
                            iCharwidth = iCharWidth;                                      // 字是半型  Bi-Iingual 雙字節

                        if (CharWidth == 0) iCharwidth = Convert.ToInt32(iCharwidth * 3.0 / 4);       // 甚麼都不改
                        if (CharWidth == 2) iCharwidth = Convert.ToInt32(iCharwidth * 1.5 / 1);       // Hight Width
                    }
                    else
                        iCharwidth = iCharHeight;                                        // "%" 參數跑這種 Mode
                    // Each character adds its width and one CharSpace; three characters of width 8
                    // with CharSpace 2 give -2 + 30 = 28.
                    X += iCharwidth + CharSpace;                                             //  直式是 CharHeight 會等於　直式的Width
                }
                // Convert.ToUInt16 throws on negative input, and an empty line leaves X at
                // -CharSpace, so it is clamped to 0 first.
                OneSeg.Line[Y].__iCalc_LineLength_pixel = Convert.ToUInt16(((X < 0)) ? 0 : X);//若caption 真的是空白，會變負值，會超過65535，例如一開機 就是這個原因


                // Line height follows CharWidth only when HV is 1: 0 adds 3/4 of the font height,
                // 1 the full height, 2 one and a half times; height 16, VSpace 2 and CharWidth 2
                // add 26. Any other CharWidth adds nothing.
                if (HV != 1)
                    CalcSum += iFont_Height + VSpace;
                else
                {
                    switch (CharWidth)
                    {
                        case 0: //甚麼都不改
                            CalcSum += Convert.ToInt32(iFont_Height * 3.0 / 4) + VSpace;
                            break;
                        case 1:
                            CalcSum += iFont_Height + VSpace;                      // AA字型；2020.02.22 原本是Height;直寬字型是否Width
                            break;
                        case 2: //Hight Width
                            CalcSum += Convert.ToInt32(iFont_Height * 3.0 / 2) + VSpace;
                            break;
                    }
                }

                // Checked after every line, so the first line that pushes the height over
                // __iMAX_Height or the width over __iMAX_Width stops the loop with Y below
                // __iCalc_nLine.
                if (CalcSum > OneSeg.__iMAX_Height || X > OneSeg.__iMAX_Width)                                        // iSeg 超過長度，寛度
                {
                    break;
                }

                X = -CharSpace;
            }

            // With __iCalc_nLine of 0 the loop never runs and Y equals 0, so this branch still
            // passes; it writes to Line[0], so at least one line must exist.
            if (Y == OneSeg.__iCalc_nLine)                                                           //  這樣才是 OK
            {
                if (OneSeg.__iCalc_nLine == 0)                                                       //  連續號碼計算首列時，會遇到此種情況
                {
                    OneSeg.__iCalc_ActualPrintHeight_pixel = 0;
                    OneSeg.Line[0].__iCalc_LineLength_pixel = 0;   
                }
                else
                    OneSeg.__iCalc_ActualPrintHeight_pixel = Convert.ToUInt16(CalcSum);       // 連續號碼計算時 ，不找放這行會出錯  2020.02.12
                OneSeg.Violation = ViolationMode.COMPLETEOK;
            }
            else
            {
                OneSeg.Violation = ViolationMode.VIOLATION;

                // Only automatic sizing can retry, and only while the size is above 1; a fixed
                // size leaves the segment in VIOLATION.
                if (OneSeg.Line[0].iFontSize == 0 && OneSeg.Line[0].__iCalcFontSize > 1)	// 適用於 文字Mode(0)和 Attrib Mode(0)
                {
                    OneSeg.Line[0].__iCalcFontSize -= 1;
                    TestViolation_and_CalcLength_Text(ref OneSeg);
                }
            }

        }
        /// <summary>
        /// Expects the line lengths and height from TestViolation_and_CalcLength_Text. It takes the
        /// longest line as the print length, adds border allowance and converts pixels to tenths of
        /// a millimetre for the segment and the whole run.
        /// </summary>
        private void Calc_NOViolationData(ref Data_Seg OneSeg)
        {
            OneSeg.__iCalc_ActualPrintLength_pixel = OneSeg.Line[0].__iCalc_LineLength_pixel;
            for (int i = 1; i < OneSeg.__iCalc_nLine; i++)
                if (OneSeg.__iCalc_ActualPrintLength_pixel < OneSeg.Line[i].__iCalc_LineLength_pixel)
                    OneSeg.__iCalc_ActualPrintLength_pixel = OneSeg.Line[i].__iCalc_LineLength_pixel;

            // 左右邊框，於長度固定時，以固定值計算

            int iPrintHeight = 0;                                                                   // 橫式：印字高度；直式：印字長度
            // The border cases below are sized from the extent across the lines: the summed height
            // in horizontal text and the longest line in vertical text.
            if (OneSeg.iCharHV != 2)
                iPrintHeight = OneSeg.__iCalc_ActualPrintHeight_pixel;
            else
                iPrintHeight = OneSeg.__iCalc_ActualPrintLength_pixel;

            // Frame part is (iFrame_GapY + iFrame_Width) * 2; with 2 and 3 and a print height of
            // 40, cases 1 and 2 give 10, case 4 gives 10 + 2*10 = 30, cases 3 and 5 give 10 + 2*20
            // = 50, cases 6 and 7 give 10 + 20 = 30. An unlisted iBorder keeps the previous value.
            switch (OneSeg.iBorder)
            {
                case 0://    ■無標籤區       ┋文書區           Ⅰ橫式Ⅰ                                           Ⅼ直式                       
                    OneSeg.__iBorder_W_Extra = 0;                                                // ┋■■■■■┋        ■■■┋■■            
                    break;                                                                                                // ┋■■■■■┋        ■■■┋■■            
                                                                                                                            // ┋■■■■■┋        ■■■┋■■            
                case 1://    ■標籤區         ┋文書區            Ⅰ橫式Ⅰ                                           Ⅼ直式                       
                case 2://    ■標籤區         ┋文書區            Ⅰ橫式Ⅰ                                           Ⅼ直式          
                    OneSeg.__iBorder_W_Extra = Convert.ToUInt16((RensaRel.frm_Main.TP_Core[cb_Core.SelectedIndex].iFrame_GapY + RensaRel.frm_Main.TP_Core[cb_Core.SelectedIndex].iFrame_Width) * 2);
                    break;

                case 4://    ┋文書區            Ⅰ橫式Ⅰ                                           Ⅼ直式                       
                    int b = Convert.ToUInt16(iPrintHeight / 4.0);                       //  左右各1/4
                    OneSeg.__iBorder_W_Extra = Convert.ToUInt16((RensaRel.frm_Main.TP_Core[cb_Core.SelectedIndex].iFrame_GapY + RensaRel.frm_Main.TP_Core[cb_Core.SelectedIndex].iFrame_Width) * 2 + 2 * b);
                    break;

                case 3://    ┋文書區            Ⅰ橫式Ⅰ                                           Ⅼ直式                       
                case 5://    ┋文書區            Ⅰ橫式Ⅰ                                           Ⅼ直式                       
                    int a = Convert.ToUInt16(iPrintHeight / 2.0);                       //  左右各1/2
                    OneSeg.__iBorder_W_Extra = Convert.ToUInt16((RensaRel.frm_Main.TP_Core[cb_Core.SelectedIndex].iFrame_GapY + RensaRel.frm_Main.TP_Core[cb_Core.SelectedIndex].iFrame_Width) * 2 + 2 * a);
                    break;

                case 6://    ■標籤區        Ⅰ橫式Ⅰ                                          Ⅼ直式                       
                case 7://    ■標籤區        Ⅰ橫式Ⅰ                                          Ⅼ直式 
                    int c = Convert.ToUInt16(iPrintHeight / 2.0);                       //  左右各1/2
                    OneSeg.__iBorder_W_Extra = Convert.ToUInt16((RensaRel.frm_Main.TP_Core[cb_Core.SelectedIndex].iFrame_GapY + RensaRel.frm_Main.TP_Core[cb_Core.SelectedIndex].iFrame_Width) * 2 + c);
                    break;
            }


            // Horizontal text puts the border on the length; vertical text puts it on the height,
            // and the swap below moves it onto the length, so in both modes
            // __iCalc_ActualPrintLength_pixel ends up holding it.
            if (OneSeg.iCharHV != 2)
            {
                OneSeg.__iCalc_ActualPrintLength_pixel += OneSeg.__iBorder_W_Extra;
            }
            else
            {
                OneSeg.__iCalc_ActualPrintHeight_pixel += OneSeg.__iBorder_W_Extra;
            }

            if (OneSeg.iCharHV == 2) Swap(ref OneSeg.__iCalc_ActualPrintHeight_pixel, ref OneSeg.__iCalc_ActualPrintLength_pixel);

            // Adds both side margins and converts pixels to tenths of a millimetre as pixels * 254
            // / DPI: 300 px plus 2 * 10 margin at 203 DPI gives 81280 / 203, about 400.
            OneSeg.__iCalc_SegLength = Convert.ToUInt16((OneSeg.__iCalc_ActualPrintLength_pixel + (RensaRel.frm_Main.TP_Core[cb_Core.SelectedIndex].__iMARGIN_PIXEL_LR * 2)) * 254f / RensaRel.frm_Main.TP_Core[cb_Core.SelectedIndex].iDPI);

            // The limit is the width for horizontal text and the height for vertical, compared
            // after the swap; the message appears only for the group flag with iBorder 0.
            if (OneSeg.__iCalc_ActualPrintLength_pixel > (OneSeg.iCharHV != 2 ? OneSeg.__iMAX_Width : OneSeg.__iMAX_Height))
            {
                OneSeg.Violation = ViolationMode.VIOLATION;

                if (RensaRel.frm_Main.E_SQL.PCID.bZenvorixGroup && OneSeg.iBorder == 0)
                    MessageBox.Show("計算 OK 之後，還過大，不合理， OneSeg.__iCalc_ActualPrintLength_pixel > (OneSeg.iCharHV != 2 ? OneSeg.__iMAX_Width : OneSeg.__iMAX_Height");
            }



            // iSegLength 0 means automatic length, computed from TP_Core[0] rather than the
            // selected core and raised to Data.iSLMIN if shorter; a fixed length is copied
            // unchanged.
            if (OneSeg.iSegLength == 0)
            {
                OneSeg.__lCalc_OneSeg_PRLength_mmd10 = Convert.ToUInt16((OneSeg.__iCalc_ActualPrintLength_pixel + (RensaRel.frm_Main.TP_Core[0].__iMARGIN_PIXEL_LR * 2)) * 254f / RensaRel.frm_Main.TP_Core[0].iDPI);
                if (OneSeg.__lCalc_OneSeg_PRLength_mmd10 < Data.iSLMIN) OneSeg.__lCalc_OneSeg_PRLength_mmd10 = Data.iSLMIN;                                     // 若小於最小限制，則修正為最小長度
            }
            else
            {                                                                                                                                                                          // 不處理 ,在Process Exche 才修正為 最大限制 
                OneSeg.__lCalc_OneSeg_PRLength_mmd10 = OneSeg.iSegLength;
            }

            // Total is one segment times iMultiple, and times __iCalc_ContMul for continuous
            // numbering: 400 * 2 * 5 = 4000.
            OneSeg.__lCalc_TTL_PRLength_mmd10 = OneSeg.__lCalc_OneSeg_PRLength_mmd10;
            OneSeg.__lCalc_TTL_PRLength_mmd10 *= OneSeg.iMultiple;                               // 乘上倍數= 總長  

            if (OneSeg.iContType != ContinuousMode.NONE)
            {
                OneSeg.__lCalc_TTL_PRLength_mmd10 *= OneSeg.__iCalc_ContMul;
            }
        }

        private void Swap<T>(ref T lhs, ref T rhs)
        {
            T temp = lhs;
            lhs = rhs;
            rhs = temp;
        }

        /// <summary>
        /// Passes the array element by reference so the overload below reads it in place.
        /// </summary>
        private ushort iCalc_nLineMAX(int i)
        {
            return iCalc_nLineMAX(ref Data.dSeg[i]);
        }

        /// <summary>
        /// Counts lines that fit using (space + VSpace) / (Font_Height + VSpace): a 128 px tape
        /// with 4 px top and bottom margins gives 120, and height 16 with VSpace 2 gives 122 / 18 =
        /// 6. Automatic sizing measures with font index 1.
        /// </summary>
        private ushort iCalc_nLineMAX(ref Data_Seg OneSeg)
        {
            int iPrintWidth = Data.__iPXHeight - (2 * RensaRel.frm_Main.TP_Core[cb_Core.SelectedIndex].__iMARGIN_PIXEL_TB);       

            // Vertical text is limited by segment length: the configured maximum when iSegLength
            // is 0, otherwise iSegLength converted to pixels as tenths * DPI / 254, minus both
            // side margins.
            int iMaxLength = (OneSeg.iSegLength == 0)
                            ? RensaRel.frm_Main.TP_Core[cb_Core.SelectedIndex].iSEGLENGTH_MAX
                            : ((OneSeg.iSegLength * RensaRel.frm_Main.TP_Core[cb_Core.SelectedIndex].iDPI) / 254 - (RensaRel.frm_Main.TP_Core[cb_Core.SelectedIndex].__iMARGIN_PIXEL_LR * 2));

            int VSpace = OneSeg.iCharVSpace;

            int Font_Height = (OneSeg.Line[0].iFontSize == 0) ? FontFileInfo.iFont_Height_Pixel[1] : FontFileInfo.iFont_Height_Pixel[OneSeg.Line[0].iFontSize];

            int i = (OneSeg.iCharHV != 2) ? ((iPrintWidth + VSpace) / (Font_Height + VSpace)) : ((iMaxLength + VSpace) / (Font_Height + VSpace));                                    // 行數（作為分母使用時要避免為0）
            return Convert.ToUInt16(i);

        }


        /// <summary>
        /// Digit width is the longer of the start and stop strings. The count is the inclusive
        /// range divided by the step, rounded up: 1 to 10 step 3 gives (10 + 2) / 3 = 4, and 10 to
        /// 1 gives the same.
        /// </summary>
        public void Calc_Cont_MUL_MAXDigit(int iSeg)
        {
            Data.dSeg[iSeg].__iCalc_ContMAXDigit = Convert.ToUInt16((Data.dSeg[iSeg].sContStart.Length > Data.dSeg[iSeg].sContStop.Length) ? Data.dSeg[iSeg].sContStart.Length : Data.dSeg[iSeg].sContStop.Length);


            int iContStart = 0, iContStop = 0, iContStep = 1;
            // Runs before the zero-step check, so the step passed out here can still be 0; only
            // the parsed start and stop are used below.
            Calc_Cont_DECStartStopStep(iSeg, ref iContStart, ref iContStop, ref iContStep);

            if (Data.dSeg[iSeg].iContStep == 0)
            {
                MessageBox.Show("連續數字，間隔為0");
                Data.dSeg[iSeg].iContStep = 1;
            }
            int Calc_iContMul = 0;
            if (iContStop >= iContStart)
                Calc_iContMul = iContStop - iContStart + 1;
            else
                Calc_iContMul = iContStart - iContStop + 1;

            Data.dSeg[iSeg].__iCalc_ContMul = Convert.ToUInt16((Calc_iContMul + Data.dSeg[iSeg].iContStep - 1) / Data.dSeg[iSeg].iContStep);
        }

        /// <summary>
        /// Parses start and stop in base 8, 10 or 16, or as a character code for CHAR; other types
        /// leave the caller's values. Convert.ToInt32 throws FormatException on digits invalid for
        /// the base. The step is negated when counting down.
        /// </summary>
        private void Calc_Cont_DECStartStopStep(int iSeg, ref int iContStart, ref int iContStop, ref int iContStep)
        {
            switch (Data.dSeg[iSeg].iContType)
            {
                case ContinuousMode.OCT:
                    iContStart = Convert.ToInt32(Data.dSeg[iSeg].sContStart, 8);
                    iContStop = Convert.ToInt32(Data.dSeg[iSeg].sContStop, 8);
                    break;
                case ContinuousMode.DEC:
                    iContStart = Convert.ToInt32(Data.dSeg[iSeg].sContStart, 10);
                    iContStop = Convert.ToInt32(Data.dSeg[iSeg].sContStop, 10);
                    break;
                case ContinuousMode.HEX:
                    iContStart = Convert.ToInt32(Data.dSeg[iSeg].sContStart, 16);
                    iContStop = Convert.ToInt32(Data.dSeg[iSeg].sContStop, 16);
                    break;
                case ContinuousMode.CHAR:
                    iContStart = RetAsciiCode(Data.dSeg[iSeg].sContStart);
                    iContStop = RetAsciiCode(Data.dSeg[iSeg].sContStop);
                    break;
            }
            if (iContStart <= iContStop)
                iContStep = Data.dSeg[iSeg].iContStep;
            else
                iContStep = -Data.dSeg[iSeg].iContStep;
        }

        /// <summary>
        /// Convert.ToChar(string) needs exactly one character, so longer strings are cut to the
        /// first; an empty string returns 0.
        /// </summary>
        int RetAsciiCode(string MyString)
        {
            if (MyString.Length == 0) return 0;
            if (MyString.Length > 1) MyString = MyString[0].ToString();
            return Convert.ToChar(MyString);
        }
        /// <summary>
        /// Clearing the cache makes the next Show_p_Bitmap call regenerate each segment's bitmap.
        /// </summary>
        public void SetAllSeg_BitmapNull()
        {
            for (int i = 0; i < Data.dSeg.Length; i++)
                Data.dSeg[i].bmp = null;

        }

        /// <summary>
        /// Does nothing while a file is loading or for the grid's last row, and builds the bitmap
        /// only when none is cached. The height ratio is print height over tape height, capped at
        /// 1.0, at 0.85 for barcodes, and forced to 0.8 on violation.
        /// </summary>
        public void Show_p_Bitmap(int iSeg)
        {
            if (p_Bitmap == null) return;

            p_Bitmap.Visible = true;

            if (RowsAddedMode != RowsAddedMode.FileLoading)
                if (iSeg < dataGridView1.RowCount - 1)
                {
                    if (Data.dSeg[iSeg].bmp == null)
                        GenSegBitmap(iSeg);

                    double HeightRatio = (Data.dSeg[iSeg].__iCalc_ActualPrintHeight_pixel / (double)Data.__iPXHeight) * 1.0;
                    if (HeightRatio > 1.0)
                        HeightRatio = 1.0;

                    if (Data.dSeg[iSeg].Line[0].BarCode != null)
                        if (HeightRatio > 0.85)
                            HeightRatio = 0.85;

                    if (Data.dSeg[iSeg].Violation == ViolationMode.VIOLATION)
                        HeightRatio = 0.8;

                    int iWidth = (int)(p_Background.Width * 0.95);
                    // A segment 64 px high on a 128 px tape gives a ratio of 0.5, so a 200 px
                    // background shows a 100 px image, centred in both directions.
                    int iHeight = (int)(p_Background.Height * HeightRatio);

                    p_Bitmap.Size = new System.Drawing.Size(iWidth, iHeight);
                    p_Bitmap.Location = new System.Drawing.Point((p_Background.ClientSize.Width - p_Bitmap.Width) / 2, (p_Background.ClientSize.Height - p_Bitmap.Height) / 2);

                    p_Bitmap.Image = Data.dSeg[iSeg].bmp;
                }

        }
        /// <summary>
        /// b_GenSegBitmap_Running stops a call from rendering while another is in progress; such a
        /// call only sets the flag. Violation NONE means not yet measured, so it is measured first,
        /// and anything other than COMPLETEOK shows Violation.png.
        /// </summary>
        public void GenSegBitmap(int iSeg)
        {
            if (b_GenSegBitmap_Running == false)
            {
                b_GenSegBitmap_Running = true;
                if (Data.dSeg[iSeg].Violation == ViolationMode.NONE)
                    TestViolation_and_CalcLength(iSeg);

                if (Data.dSeg[iSeg].Violation == ViolationMode.COMPLETEOK)
                {
                    if (Data.dSeg[iSeg].Line[0].BarCode != null)
                        GenSegBarCode_RUN_forData(iSeg);
                    else
                        GenSegBitmap_RUN_forData(iSeg,true);                        // 抗 抗鋸齒功效
                }
                else
                {
                    // Backslashes are turned into the platform separator so the same relative path
                    // works on either separator.
                    Data.dSeg[iSeg].bmp = (System.Drawing.Bitmap)System.Drawing.Image.FromFile((TP_Path.sdatPath + "icon\\Violation.png").Replace('\\', System.IO.Path.DirectorySeparatorChar));
                }
                b_GenSegBitmap_Running = false;
            }
            else
                b_GenSegBitmap_Running = true;
        }

        private void GenSegBitmap_RUN_forData(int iSeg, bool bAntiAlias)
        {
            GenSegBitmap_RUN_forData(ref Data.dSeg[iSeg],bAntiAlias);
        }

        /// <summary>
        /// First match wins: a font name, then a barcode whose format is QR_CODE, CODE_128 or
        /// CODE_39, then a logo file, then a stored picture, otherwise Text. A barcode with another
        /// format falls through to the later checks.
        /// </summary>
        public PrintMode bGet_PrintMode(Data_Seg OneSeg)
        {
            if (!string.IsNullOrEmpty(OneSeg.Line[0].sFontName))
                return PrintMode.ComputerFONT;


            if (OneSeg.Line[0].BarCode != null)
            {
                if (OneSeg.Line[0].BarCode.sFormat == "QR_CODE") return PrintMode.QR_CODE;                  //   共用 OneSeg.Line[0].BarCode
                if (OneSeg.Line[0].BarCode.sFormat == "CODE_128") return PrintMode.CODE_128;                 //   共用 iFont_YN=0 ，iFont_Size=0
                if (OneSeg.Line[0].BarCode.sFormat == "CODE_39") return PrintMode.CODE_39;                  //   共用 iFont_YN=0 ，iFont_Size=0
            }

            string sText = OneSeg.Line[0].sText;
            if (bLogoMode_Files(sText)) return PrintMode.Logo_Files;
            if (bLogoMode_dPictures(sText)) return PrintMode.Logo_dPictures;

            return PrintMode.Text;
        }
        /// <summary>
        /// Needs at least five characters, an existing file at that path, and Right(3) of the text,
        /// uppercased, equal to BMP, PNG or JPG.
        /// </summary>
        private bool bLogoMode_Files(string sLine0sText)
        {
            bool bResult = false;
            if (sLine0sText.Length >= 5)
            {
                string sFile = sLine0sText;
                string sRight3 = sLine0sText.Right(3).ToUpper();


                if (System.IO.File.Exists(sFile) && (sRight3 == "BMP" || sRight3 == "PNG" || sRight3 == "JPG"))
                {
                    bResult = true;
                }
            }
            return bResult;
        }
        /// <summary>
        /// Matches the first picture whose FileName equals the text exactly, and counts it only
        /// when its Base64 data is not empty; a null list gives false.
        /// </summary>
        private bool bLogoMode_dPictures(string sLine0sText)
        {
            bool bResult = false;
            if (Data.dPictures != null)
            {
                var picInfo = Data.dPictures.FirstOrDefault(P => P.FileName == sLine0sText);

                if (picInfo != null)
                { 
                    if (!string.IsNullOrEmpty(picInfo.Base64))
                        bResult = true;
                }
            }
            return bResult;
        }

        /// <summary>
        /// True only for the two logo modes and ComputerFONT.
        /// </summary>
        public bool bFont9Enable(PrintMode mode)
        {
            switch(mode)
            {
                case PrintMode.Logo_Files:
                case PrintMode.Logo_dPictures:
                case PrintMode.ComputerFONT:
                    return true;
                default:
                    return false;
            }

        }
    }

}
