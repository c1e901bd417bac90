using System;
using System.Drawing;

using RensaRel;

namespace GarleDor
{
    public partial class Zenvorix_ETB
    {
        /// <summary>
        /// Number of character strings SplitCharString gives for the segment: per line in use, one
        /// for each run of the same attribute class ("U", "D" or normal), and one empty string for
        /// an empty line so its height still counts.
        /// </summary>
        private ushort iCalcNCS(Data_Seg OneSeg)
        {
            int iNCS = 0;

            for (int idx = 0; idx < OneSeg.__iCalc_nLine; idx++)
            {
                string sText = OneSeg.Line[idx].sText;

                if (sText.Length == 0)
                {
                    iNCS++;
                    continue;
                }

                for (int k = 0; k < sText.Length; k++)
                    if (k == 0 || sUpDownClass(OneSeg.Line[idx].sAttrib, k) != sUpDownClass(OneSeg.Line[idx].sAttrib, k - 1))
                        iNCS++;
            }

            return Convert.ToUInt16(iNCS);
        }

        /// <summary>
        /// Gives the next character string from line idx, character chrS: its start chrS, length
        /// chrL and class sUpDown ("U", "D" or "-"). The caller advances chrS by chrL before each
        /// call; at the end of a line idx moves to the next line and chrS to 0. sUpDown is null only
        /// before the first call.
        /// </summary>
        private void SplitCharString(Data_Seg OneSeg, ref int chrS, ref int chrL, ref string sUpDown, ref int idx)
        {
            if (sUpDown != null && chrS >= OneSeg.Line[idx].sText.Length)
            {
                idx++;
                chrS = 0;
            }

            string sText = OneSeg.Line[idx].sText;
            string sAttrib = OneSeg.Line[idx].sAttrib;

            // An empty line is one string of length 0.
            if (sText.Length == 0)
            {
                chrL = 0;
                sUpDown = "-";
                return;
            }

            sUpDown = sUpDownClass(sAttrib, chrS);
            chrL = 1;
            while (chrS + chrL < sText.Length && sUpDownClass(sAttrib, chrS + chrL) == sUpDown)
                chrL++;
        }

        /// <summary>
        /// "U" superscript, "D" subscript, "-" for every other attribute.
        /// </summary>
        private string sUpDownClass(string sAttrib, int k)
        {
            string s = sAttrib.Substring(k, 1);
            return (s == "U" || s == "D") ? s : "-";
        }

        /// <summary>
        /// Length in pixels of one printed copy of the segment, SR + BP + SO. The set's length
        /// compensation is spread over the job by dComp_Ratio; the lengths are summed in 0.1 mm and
        /// only the sum is rounded, so the rounding does not add up over many segments.
        /// </summary>
        private ushort lCalc_PR_Comp(PR_Segment PR, Data_Seg OneSeg)
        {
            double dOneSeg_mmd10 = OneSeg.__lCalc_OneSeg_PRLength_mmd10;

            // An automatic length was rounded to 0.1 mm; the copy is never shorter than the print
            // length plus both margins.
            double dMin_mmd10 = (OneSeg.__iCalc_ActualPrintLength_pixel + frm_Main.TP_Core[0].__iMARGIN_PIXEL_LR * 2) * 254d / frm_Main.TP_Core[0].iDPI;
            if (dOneSeg_mmd10 < dMin_mmd10) dOneSeg_mmd10 = dMin_mmd10;

            dCalc_TTL_PRLength_mmd10_Acc += dOneSeg_mmd10;
            dCalc_TTL_PRLength_mmd10_Acc_Comp = dCalc_TTL_PRLength_mmd10_Acc * (1 + dComp_Ratio);

            lCalc_TTL_PRLength_px_Acc_Comp = Convert.ToUInt32(Math.Round(dCalc_TTL_PRLength_mmd10_Acc_Comp * frm_Main.TP_Core[0].iDPI / 254d, MidpointRounding.AwayFromZero));

            ushort tushLength = Convert.ToUInt16(lCalc_TTL_PRLength_px_Acc_Comp - lCalc_TTL_PRLength_px_Acc_Comp_Priv);
            lCalc_TTL_PRLength_px_Acc_Comp_Priv = lCalc_TTL_PRLength_px_Acc_Comp;

            return tushLength;
        }

        /// <summary>
        /// Cuts OneSeg.bmp into column slices, as TP_Segment.BitMap_and_SendMCU does, and appends
        /// one bitmap PR_Segment per slice. Only the first slice has the lead, only the last the
        /// trail and the end mark; every slice but the last continues with the next one. A pixel
        /// prints when its alpha is above 64: the segment bitmaps are black on transparent.
        /// </summary>
        private void Data_2_PR_Segment_Bitmap(ref PR_Segment[] PR_Segment, Data_Seg OneSeg, bool bFlag, STMode STMode)
        {
            Bitmap PR_Bitmap = OneSeg.bmp;
            ushort iMargin = frm_Main.TP_Core[0].__iMARGIN_PIXEL_LR;

            ushort BitmapDotH = Convert.ToUInt16(PR_Bitmap.Height);
            if (BitmapDotH > 128)
                BitmapDotH = 128;

            int iBMPWidth = TP_Segment.iSliceWidth(BitmapDotH);

            ushort BegPOS = iMargin;
            ushort EndPOS = iMargin;

            int iLeftPoint = 0;
            while (iLeftPoint < PR_Bitmap.Width)
            {
                int iThisArea = Math.Min(iBMPWidth, PR_Bitmap.Width - iLeftPoint);

                PR_Segment PR = new PR_Segment();
                PR.MT = Data.iMaterial;
                PR.MS = Data.iMTSize;
                PR.SP = 1;
                PR.NB = 1;
                PR.BK = new PR_Block[PR.NB];
                PR.BK[0] = new PR_Block();
                PR.BK[0].BP = Convert.ToUInt16(iThisArea);
                PR.BK[0].BR = 0;
                PR.BK[0].BO = 0;
                PR.BK[0].BF = new PR_BlockFrame();
                PR.BK[0].NCS = 0;
                PR.BK[0].CS = null;
                PR.BK[0].NBM = 1;
                PR.BK[0].BM = new PR_BitMap[1];
                PR.BK[0].BM[0] = new PR_BitMap();
                PR.BK[0].BM[0].BOX = 0;
                PR.BK[0].BM[0].BOY = Convert.ToUInt16((128 - BitmapDotH) / 2);
                PR.BK[0].BM[0].BSX = Convert.ToUInt16(iThisArea);
                PR.BK[0].BM[0].BSY = BitmapDotH;
                PR.BK[0].BM[0].BEF = 0;
                PR.BK[0].BM[0].BXD = new PR_BitMapData[iThisArea];

                // Lead and trail split the copy's length as in Data_2_PR_Segment_Text. The copy is
                // at least the bitmap plus both margins.
                if (iLeftPoint == 0)
                {
                    int iTotalLength = lCalc_PR_Comp(PR, OneSeg);
                    if (iTotalLength < PR_Bitmap.Width + iMargin * 2)
                        iTotalLength = PR_Bitmap.Width + iMargin * 2;

                    switch (Data.iAlignAL)
                    {
                        case 0:
                            EndPOS = Convert.ToUInt16(iTotalLength - PR_Bitmap.Width - BegPOS);
                            break;
                        case 1:
                            BegPOS = Convert.ToUInt16((iTotalLength - PR_Bitmap.Width) / 2d);
                            EndPOS = Convert.ToUInt16(iTotalLength - PR_Bitmap.Width - BegPOS);
                            break;
                        case 2:
                            BegPOS = Convert.ToUInt16(iTotalLength - PR_Bitmap.Width - EndPOS);
                            break;
                    }
                }

                for (int i = iLeftPoint; i < iLeftPoint + iThisArea; i++)
                {
                    PR.BK[0].BM[0].BXD[i - iLeftPoint] = new PR_BitMapData();
                    PR.BK[0].BM[0].BXD[i - iLeftPoint].BXBT = TP_Segment.sBitmapColumn(PR_Bitmap, i, BitmapDotH, true);
                }

                PR.SR = (iLeftPoint == 0) ? BegPOS : (ushort)0;

                iLeftPoint += iThisArea;

                if (iLeftPoint >= PR_Bitmap.Width)
                {
                    PR.ST = STMode;
                    PR.ED = OneSeg.bNoCutNoLine ? EDMode.Normal : (EDMode)Data.iHCutMethod;
                    PR.SO = EndPOS;
                }
                else
                {
                    PR.ST = STMode.WithNextSegment;
                    PR.ED = EDMode.None;
                    PR.SO = 0;
                }

                Array.Resize(ref PR_Segment, PR_Segment.Length + 1);
                PR_Segment[PR_Segment.Length - 1] = PR;
            }
        }

        /// <summary>
        /// A blank text-mode segment of 20 mm overall (lead + block + trail), with the material,
        /// size, end mark and ST of PR_Ref. It goes between sets when no full cut is wanted there.
        /// </summary>
        private PR_Segment Gen_20mm_PR_Segment_TextMode(PR_Segment PR_Ref)
        {
            ushort iMargin = frm_Main.TP_Core[0].__iMARGIN_PIXEL_LR;

            PR_Segment PR = new PR_Segment();
            PR.MT = PR_Ref.MT;
            PR.MS = PR_Ref.MS;
            PR.ED = PR_Ref.ED;
            PR.ST = PR_Ref.ST;
            PR.SP = 1;
            PR.SR = iMargin;
            PR.SO = iMargin;

            PR.NB = 1;
            PR.BK = new PR_Block[PR.NB];
            PR.BK[0] = new PR_Block();
            PR.BK[0].BP = Convert.ToUInt16(Math.Round(20 * frm_Main.TP_Core[0].iDPI / 25.4) - iMargin * 2);
            PR.BK[0].BR = 0;
            PR.BK[0].BO = 0;
            PR.BK[0].BF = new PR_BlockFrame();
            PR.BK[0].NCS = 0;
            PR.BK[0].CS = new PR_CharString[0];
            PR.BK[0].NBM = 0;
            PR.BK[0].BM = null;

            return PR;
        }
    }
}
