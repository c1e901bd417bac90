/*
 * Turns one print segment into a monochrome bitmap on OneSeg.bmp, and sets OneSeg.PrintMode to say
 * where the image came from. GenSegBitmap_RUN_forData first tries the first line's text as an
 * image file path and then as a name in Data.dPictures. On a match it scales that image to a font
 * height and returns. Otherwise it renders each line through GenBitmapString, or through
 * GenBitmapStringVertical when characters are turned one by one. It stacks and aligns the lines on
 * an oversized canvas, may rotate it, and draws an optional border around the ink that
 * CalcBitmapBound finds. It then crops to the new bounds and may invert the result. The segment's
 * __iCalc_* sizes must be filled in before the call, and the core chosen in cb_Core supplies the
 * print width and DPI.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using ZXing;
using Newtonsoft.Json;
using ExtensionMethods;
using RensaRel;

namespace GarleDor
{
    public partial class Zenvorix_ETB
    {
        #region GenSegBitmap_RUN
        /// <summary>
        /// Works on the caller's segment through ref and returns nothing; the result lands in
        /// OneSeg.bmp, replacing any earlier bitmap.
        /// </summary>
        private void GenSegBitmap_RUN_forData(ref Data_Seg OneSeg, bool bAntiAlias)
        {
            // Text is the default; only the two picture branches below replace it, and both return
            // at once, so PrintMode tells a caller whether bmp is a picture or rendered text.
            OneSeg.PrintMode = PrintMode.Text;

            // 先判斷有無大頭照設定，有的話產生直接回傳bitmap
            if (OneSeg.Line[0].sText.Length>=5)
            {
                //長度大於等於5時，有可能是bmp檔案名稱
                string sExt = "";
                // The three characters taken by Right are uppercased, so "logo.png" and "LOGO.PNG"
                // both pass the extension test below.
                sExt = OneSeg.Line[0].sText.Right(3).ToUpper();
                string sFileName = "";
                // The whole first-line text is used as the path; File.Exists resolves a relative
                // path against the current working directory.
                sFileName = OneSeg.Line[0].sText;
                // bmp 檔案名稱
                if (File.Exists(sFileName) && (sExt == "BMP" || sExt == "PNG" || sExt== "JPG"))
                {
                    // The loaded file is disposed when this block ends; only the scaled copies
                    // made from it outlive the block.
                    using (Bitmap bmp_file = new Bitmap(sFileName))
                    {
                        // The target height comes from Data.__iPXHeight when the font size index
                        // is 0, and from the FontFileInfo height table otherwise; the starting 128
                        // is always overwritten.
                        int iFontSize_pixel = 128;
                        if (OneSeg.Line[0].iFontSize == 0)
                            iFontSize_pixel = Data.__iPXHeight;
                        else
                            iFontSize_pixel = FontFileInfo.iFont_Height_Pixel[OneSeg.Line[0].iFontSize];

                        // Width keeps the aspect ratio in integer math, e.g. a 300x100 image at 48
                        // px becomes 300*48/100 = 144 wide and 48 high.
                        Bitmap bmp_Temp = new Bitmap(bmp_file, bmp_file.Size.Width * iFontSize_pixel / bmp_file.Size.Height, iFontSize_pixel);  //圖片文字化
                        // bmp_sp is painted solid black, while the loop reads from the untouched
                        // bmp_Temp. Dark source pixels stay black and bright ones are cleared to
                        // transparent.
                        Bitmap bmp_sp = new Bitmap(bmp_Temp);
                        Graphics graph = Graphics.FromImage(bmp_sp);
                        graph.FillRectangle(Brushes.Black, 0, 0, bmp_Temp.Width, bmp_Temp.Height);
                        for (int x = 0; x < bmp_Temp.Width; x++)
                        { 
                            for (int y = 0; y < bmp_Temp.Height; y++)
                            {
                                // Only the red channel is tested and alpha is ignored, so
                                // (200,0,0) is cleared while (0,0,255) stays black.
                                if (bmp_Temp.GetPixel(x, y).R > 127)  //把白色轉成黑色，'印表機只印黑的
                                {
                                    bmp_sp.SetPixel(x, y, Color.FromArgb(0, 0, 0, 0));
                                }
                            }
                        }

                        // The segment keeps the new bitmap; the return below skips all text
                        // rendering for this segment.
                        OneSeg.bmp = bmp_sp;
                        OneSeg.PrintMode = PrintMode.Logo_Files;
                    }
                    return;
                }
                //圖片ID
                if (Data.dPictures != null)
                {
                    // A picture is matched when its FileName equals the whole first-line text. The first
                    // match wins when file names repeat.
                    Data_Set.Picture picInfo = Data.dPictures.FirstOrDefault(w => w.FileName == sFileName);//取得物件
                    // A missing picture or an empty Base64 value falls through to text rendering.
                    // Convert.FromBase64String throws FormatException on text that is not valid
                    // Base64.
                    if (picInfo != null && !string.IsNullOrEmpty(picInfo.Base64))//處理base64料
                    {
                        //把string  base64换成byte[]
                        byte[] bytestr = Convert.FromBase64String(picInfo.Base64);

                        //把byte[]放到内存流中
                        using (MemoryStream ms = new MemoryStream(bytestr))
                        {
                            // GDI+ needs the stream alive for as long as this bitmap is used; the
                            // scaled copy below is made before the using block closes the stream.
                            Bitmap bmp_file = new Bitmap(ms);
                            {
                                // Same height rule as the file branch: size index 0 means
                                // Data.__iPXHeight, otherwise the font height table.
                                int iFontSize_pixel = OneSeg.Line[0].iFontSize == 0 ? Data.__iPXHeight : FontFileInfo.iFont_Height_Pixel[OneSeg.Line[0].iFontSize];

                                Bitmap bmp_Temp = new Bitmap(bmp_file, bmp_file.Width * iFontSize_pixel / bmp_file.Height, iFontSize_pixel);  //圖片文字化
                                Bitmap bmp_sp = new Bitmap(bmp_Temp);
                                Graphics graph = Graphics.FromImage(bmp_sp);
                                graph.FillRectangle(Brushes.Black, 0, 0, bmp_Temp.Width, bmp_Temp.Height);
                                for (int x = 0; x < bmp_Temp.Width; x++)
                                {
                                    for (int y = 0; y < bmp_Temp.Height; y++)
                                    {
                                        if (bmp_Temp.GetPixel(x, y).R > 127)  //把白色轉成黑色，'印表機只印黑的
                                        {
                                            bmp_sp.SetPixel(x, y, Color.FromArgb(0, 0, 0, 0));
                                        }
                                    }
                                }

                                OneSeg.bmp = bmp_sp;
                                // Marks the image as coming from Data.dPictures rather than from a
                                // file on disk.
                                OneSeg.PrintMode = PrintMode.Logo_dPictures;
                            }
                        }
                        return;
                    }
                }
            }

            #region 執行圖形輸出
            // A segment with no computed print length, or with a border but no computed height,
            // gets a blank square whose side is the selected core's print width.
            if (OneSeg.__iCalc_ActualPrintLength_pixel == 0 || (OneSeg.iBorder != 0 && OneSeg.__iCalc_ActualPrintHeight_pixel == 0))
            {
                OneSeg.bmp = new Bitmap(frm_Main.TP_Core[cb_Core.SelectedIndex].iPRINT_WIDTH, frm_Main.TP_Core[cb_Core.SelectedIndex].iPRINT_WIDTH);
            }
            else
            {
                if (OneSeg.__iCalc_ActualPrintLength_pixel == 0)
                {
                    MessageBox.Show("GenSegBitmap_RUN()_iCalc_ActualPrintLength_pixel == 0, 不應該發生");
                    OneSeg.__iCalc_ActualPrintLength_pixel = OneSeg.Line[0].__iCalcFontHeight_Pixel;
                    if (OneSeg.__iCalc_ActualPrintLength_pixel == 0)
                        MessageBox.Show("GenSegBitmap_RUN()_iCalc_ActualPrintLength_pixel == 0, 不應該發生_P2");
                }
                // Reached when there is no border and the height is zero; the first line's font
                // height is used instead.
                if (OneSeg.__iCalc_ActualPrintHeight_pixel == 0)
                {
                    // The message only appears when the segment has lines; with zero lines the
                    // fallback is silent.
                    if (OneSeg.__iCalc_ActualPrintHeight_pixel == 0 && OneSeg.__iCalc_nLine != 0)
                        MessageBox.Show("GenSegBitmap_RUN()_iCalc_ActualPrintHeight_pixel == 0 && OneSeg.__iCalc_nLine != 0, 不應該發生");
                    OneSeg.__iCalc_ActualPrintHeight_pixel = OneSeg.Line[0].__iCalcFontHeight_Pixel;
                    if (OneSeg.__iCalc_ActualPrintHeight_pixel == 0)
                        MessageBox.Show("GenSegBitmap_RUN()_iCalc_ActualPrintHeight_pixel == 0, 不應該發生_P2");
                }

                // The canvas is twice the expected text size plus margins, so lines are not
                // clipped before cropping. E.g. length 200 and height 40 give iWt 80, a 480-wide
                // canvas and an 88-high canvas.
                int iWt = OneSeg.__iCalc_ActualPrintHeight_pixel * 2; //字體大小空格
                int iHt = 8;

                int iBtmpW, iBtmpH;
                iBtmpW = iBtmpH = 0;

                // For iCharHV 2 the dimensions are swapped, because the canvas is rotated 270
                // degrees after drawing and so ends up the same way round as the other modes.
                if (OneSeg.iCharHV != 2)
                {
                    iBtmpW = OneSeg.__iCalc_ActualPrintLength_pixel * 2 + iWt;
                    iBtmpH = OneSeg.__iCalc_ActualPrintHeight_pixel * 2 + iHt;
                }
                else
                {
                    iBtmpW = OneSeg.__iCalc_ActualPrintHeight_pixel * 2 + iHt;
                    iBtmpH = OneSeg.__iCalc_ActualPrintLength_pixel * 2 + iWt;

                }

                Bitmap BmpTemp = new Bitmap(iBtmpW, iBtmpH);
                Graphics graph = Graphics.FromImage(BmpTemp);

                // One bitmap per computed line, so Line must hold at least __iCalc_nLine entries.
                Bitmap[] BmpLine = new Bitmap[OneSeg.__iCalc_nLine];


                int iLineMaxWidth = 0;
                int iLineTotalHeight = -OneSeg.iCharVSpace;
                for (int i = 0; i < OneSeg.__iCalc_nLine; i++)
                {
                    // Blank lines, including empty strings, get a square 5/4 of the font height,
                    // e.g. 40 gives 50x50, so they still take up vertical space.
                    if (bIsEmpty(OneSeg.Line[i].sText))
                    {
                        ushort fonheit = OneSeg.Line[i].__iCalcFontHeight_Pixel;
                        int empTmp = fonheit * 5 / 4;
                        BmpLine[i] = new Bitmap(empTmp, empTmp);
                    }
                    else
                    {
                        // iCharHV 0 and 2 render the line as one horizontal string; any other
                        // value goes through the per-character rotated renderer.
                        if (OneSeg.iCharHV == 0 || OneSeg.iCharHV == 2) //字體直-NG10/NGD10兩種橫式; 1:直式(0 or 2 直式由垂直與水平合成橫式)
                            BmpLine[i] = GenBitmapString(OneSeg.Line[i].sText, OneSeg.Line[i].sAttrib, OneSeg.Line[i], Data.iCS69, bAntiAlias);
                        else
                            BmpLine[i] = GenBitmapStringVertical(OneSeg.Line[i].sText, OneSeg.Line[i].sAttrib, OneSeg.Line[i], Data.iCS69, bAntiAlias);
                    }
                    // The widest line and the summed height fix the block that is centred on the
                    // canvas below.
                    if (iLineMaxWidth < BmpLine[i].Width) iLineMaxWidth = BmpLine[i].Width;
                    iLineTotalHeight += BmpLine[i].Height + OneSeg.iCharVSpace;
                }

                // These offsets centre the block of lines; they go negative when the block is
                // bigger than the canvas, and the overflow is then drawn off the edges.
                int tmpGapX = (BmpTemp.Width - iLineMaxWidth) / 2;
                int tmpGapY = (BmpTemp.Height - iLineTotalHeight) / 2;

                int tmpX = 0;
                int tmpY = tmpGapY;

                for (int i = 0; i < OneSeg.__iCalc_nLine; i++)
                {
                    switch (Data.iAlignAL)
                    {
                        case 0:
                            tmpX = tmpGapX;
                            break;
                        case 1:
                            tmpX = tmpGapX + (iLineMaxWidth - BmpLine[i].Width) / 2;
                            break;
                        case 2:
                            tmpX = tmpGapX + (iLineMaxWidth - BmpLine[i].Width);
                            break;
                    }
                    // Each line is drawn at its own height and moved down by its height plus
                    // iCharVSpace.
                    graph.DrawImage(BmpLine[i], new Point(tmpX, tmpY));

                    tmpY += BmpLine[i].Height + OneSeg.iCharVSpace;
                }

                // The rotation happens after stacking, so the whole stacked block turns as one
                // image.
                if (OneSeg.iCharHV == 2)//為了圖形計算範圍的代碼，只畫單行(垂直中文)時旋轉，圖片保持直式，否則範圍計算有濾到不完整的邊界，旋轉270，直接旋轉為橫式
                    BmpTemp.RotateFlip(RotateFlipType.Rotate270FlipNone);

                // Borders are drawn on this copy; BmpTemp itself is only used later for its size.
                Bitmap BmpTemp_Edge = new Bitmap(BmpTemp);
                Graphics graph_Edge = Graphics.FromImage(BmpTemp_Edge);

                // The smoothing mode only affects the border lines and arcs drawn below, not the
                // text already drawn.
                if (bAntiAlias)
                    graph_Edge.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                else
                    graph_Edge.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;

                Rectangle BitmapBound = new Rectangle();
                // The bounds are the box of pixels that differ from the canvas corner, i.e. the
                // text ink. They are found before any border is drawn, so every border offset
                // below is measured from the text.
                CalcBitmapBound(BmpTemp_Edge, BmpTemp_Edge.Size, ref BitmapBound);

                // A segment whose lines are all blank gets no border even when iBorder is set.
                if (OneSeg.iBorder != 0 && !this.bIsEmpty(OneSeg))
                {
                    int tmpEvn = 0;  //水平方向邊界
                    int tmpH = 0;    //垂直方向邊界
                    int tmpR = 0;
                    int tmpT = 0;

                    // A 4 px pen. tmpR and tmpH are 8 px clearances between the ink box and the
                    // border, horizontally and vertically.
                    Pen pn = new Pen(Color.Black, 4);

                    tmpR = 8; //圖形垂直邊界與橢圓外接橫方向差距
                    tmpH = 8;

                    switch (OneSeg.iBorder)
                    {
                        // An underline 8 px below the ink that runs 8 px past each side.
                        case 1://上底線
                            tmpEvn = tmpR;
                            graph_Edge.DrawLine(pn,
                                BitmapBound.X - tmpEvn,
                                BitmapBound.Y + BitmapBound.Height + tmpH,
                                BitmapBound.X + BitmapBound.Width + tmpEvn,
                                BitmapBound.Y + BitmapBound.Height + tmpH);
                            break;
                        // A rectangle set 8 px out from the ink box on every side.
                        case 2://方框
                            tmpEvn = tmpR;
                            graph_Edge.DrawRectangle(pn,
                                BitmapBound.X - (tmpEvn),
                                BitmapBound.Y - tmpH,
                                BitmapBound.Width + 2 * tmpEvn,
                                BitmapBound.Height + 2 * tmpH);
                            break;
                        case 3:// 3:'跑道(上下平行直線，左右一頭圓半橢圓)
                            // tmpEvn works out to Height/2 here. E.g. a box at (100,50) sized
                            // 200x40 gives 56x56 arc boxes at x 80 and 264. The left arc sweeps
                            // from 90 to 270 degrees and the right from -90 to 90, joined by lines
                            // at y 42 and 98.
                            tmpEvn = BitmapBound.Height / 2 + tmpR - tmpH;
                            graph_Edge.DrawArc(pn, BitmapBound.X - (tmpEvn),
                                BitmapBound.Y - tmpH,
                                BitmapBound.Height + 2 * tmpH, BitmapBound.Height + 2 * tmpH,
                                90, 180);

                            graph_Edge.DrawArc(pn,
                                BitmapBound.X - (tmpEvn) + BitmapBound.Width - 2 * (BitmapBound.Height / 2 + tmpH - tmpEvn),
                                BitmapBound.Y - tmpH,
                                BitmapBound.Height + 2 * tmpH,
                            BitmapBound.Height + 2 * tmpH,
                                -90, 180);

                            graph_Edge.DrawLine(pn,
                                        BitmapBound.X + tmpH - tmpR,
                                        BitmapBound.Y - tmpH,
                                        BitmapBound.X + BitmapBound.Width - tmpH + tmpR,
                                        BitmapBound.Y - tmpH);

                            graph_Edge.DrawLine(pn,
                                     BitmapBound.X + tmpH - tmpR,
                                     BitmapBound.Y + BitmapBound.Height + tmpH,
                                     BitmapBound.X + BitmapBound.Width - tmpH + tmpR,
                                     BitmapBound.Y + BitmapBound.Height + tmpH);
                            break;
                        case 4:// '1:ㄑ(斜方形修角)
                            // tmpT is the chamfer size: half of (half the ink height plus 8), e.g.
                            // height 40 gives (20+8)/2 = 14. The nine points close the octagon by
                            // repeating the first point.
                            tmpT = (BitmapBound.Height / 2 + tmpH) / 2;
                            tmpEvn = tmpT - tmpH + tmpR; //線的寬度某一部份的耗用量

                            Point[] ptst = new Point[9];
                            ptst[0] = new Point(BitmapBound.X - (tmpEvn), BitmapBound.Y - tmpH + tmpT);
                            ptst[1] = new Point((BitmapBound.X - (tmpEvn)) + tmpT, BitmapBound.Y - tmpH);
                            ptst[2] = new Point((BitmapBound.X - (tmpEvn)) + tmpT + BitmapBound.Width + 2 * tmpR - 2 * tmpH, BitmapBound.Y - tmpH);
                            ptst[3] = new Point((BitmapBound.X - (tmpEvn)) + tmpT + BitmapBound.Width + 2 * tmpR - 2 * tmpH + tmpT, BitmapBound.Y - tmpH + tmpT);
                            ptst[4] = new Point((BitmapBound.X - (tmpEvn)) + tmpT + BitmapBound.Width + 2 * tmpR - 2 * tmpH + tmpT, BitmapBound.Y + BitmapBound.Height + tmpH - tmpT);
                            ptst[5] = new Point((BitmapBound.X - (tmpEvn)) + tmpT + BitmapBound.Width + 2 * tmpR - 2 * tmpH, BitmapBound.Y + BitmapBound.Height + tmpH);
                            ptst[6] = new Point((BitmapBound.X - (tmpEvn)) + tmpT, BitmapBound.Y + BitmapBound.Height + tmpH);
                            ptst[7] = new Point((BitmapBound.X - (tmpEvn)), BitmapBound.Y + BitmapBound.Height + tmpH - tmpT);
                            ptst[8] = new Point(BitmapBound.X - (tmpEvn), BitmapBound.Y - tmpH + tmpT);
                            graph_Edge.DrawLines(pn, ptst);
                            break;
                        case 5:// '1:梯形修角
                            // tmpT is half the outline height (Y-8 to Y+H+8), so both pointed ends
                            // meet at mid-height. E.g. height 40 gives 28, on an outline 56 high.
                            // Seven points close a hexagon pointed at both left and right.
                            tmpT = (BitmapBound.Height / 2 + tmpH);
                            tmpEvn = tmpT - tmpH + tmpR; //線的寬度某一部份的耗用量

                            Point[] ptst2 = new Point[7];
                            ptst2[0] = new Point(BitmapBound.X - (tmpEvn), BitmapBound.Y - tmpH + tmpT);
                            ptst2[1] = new Point((BitmapBound.X - (tmpEvn)) + tmpT, BitmapBound.Y - tmpH);
                            ptst2[2] = new Point((BitmapBound.X - (tmpEvn)) + tmpT + BitmapBound.Width + 2 * tmpR - 2 * tmpH, BitmapBound.Y - tmpH);
                            ptst2[3] = new Point((BitmapBound.X - (tmpEvn)) + tmpT + BitmapBound.Width + 2 * tmpR - 2 * tmpH + tmpT, BitmapBound.Y - tmpH + tmpT);
                            ptst2[4] = new Point((BitmapBound.X - (tmpEvn)) + tmpT + BitmapBound.Width + 2 * tmpR - 2 * tmpH, BitmapBound.Y + BitmapBound.Height + tmpH);
                            ptst2[5] = new Point((BitmapBound.X - (tmpEvn)) + tmpT, BitmapBound.Y + BitmapBound.Height + tmpH);
                            ptst2[6] = new Point((BitmapBound.X - (tmpEvn)), BitmapBound.Y - tmpH + tmpT);
                            graph_Edge.DrawLines(pn, ptst2);
                            break;
                        case 6://平行四邊形(右)
                            // The left edge stays vertical at X-8 and only the right end is
                            // pointed; the sixth point repeats the first to close the shape.
                            tmpT = (BitmapBound.Height / 2 + tmpH);
                            tmpEvn = tmpT - tmpH + tmpR; //線的寬度某一部份的耗用量

                            Point[] ptst3 = new Point[6];
                            ptst3[0] = new Point(BitmapBound.X - tmpR, BitmapBound.Y - tmpH);
                            ptst3[1] = new Point((BitmapBound.X - (tmpEvn)) + tmpT + BitmapBound.Width + 2 * tmpR - 2 * tmpH, BitmapBound.Y - tmpH);
                            ptst3[2] = new Point((BitmapBound.X - (tmpEvn)) + tmpT + BitmapBound.Width + 2 * tmpR - 2 * tmpH + tmpT, BitmapBound.Y - tmpH + tmpT);
                            ptst3[3] = new Point((BitmapBound.X - (tmpEvn)) + tmpT + BitmapBound.Width + 2 * tmpR - 2 * tmpH, BitmapBound.Y + BitmapBound.Height + tmpH);
                            ptst3[4] = new Point(BitmapBound.X - tmpR, BitmapBound.Y + BitmapBound.Height + tmpH);
                            ptst3[5] = new Point(BitmapBound.X - tmpR, BitmapBound.Y - tmpH);
                            graph_Edge.DrawLines(pn, ptst3);
                            break;
                        case 7://平行四邊形(左)
                            // The mirror case: pointed on the left, with a vertical right edge
                            // pushed tmpR further right. Any iBorder value not listed draws
                            // nothing.
                            tmpT = (BitmapBound.Height / 2 + tmpH);
                            tmpEvn = tmpT - tmpH + tmpR;

                            Point[] ptst4 = new Point[6];
                            ptst4[0] = new Point(BitmapBound.X - (tmpEvn), BitmapBound.Y - tmpH + tmpT);
                            ptst4[1] = new Point((BitmapBound.X - (tmpEvn)) + tmpT, BitmapBound.Y - tmpH);
                            ptst4[2] = new Point((BitmapBound.X - (tmpEvn)) + tmpT + BitmapBound.Width + 2 * tmpR - 2 * tmpH + tmpR, BitmapBound.Y - tmpH);
                            ptst4[3] = new Point((BitmapBound.X - (tmpEvn)) + tmpT + BitmapBound.Width + 2 * tmpR - 2 * tmpH + tmpR, BitmapBound.Y + BitmapBound.Height + tmpH);
                            ptst4[4] = new Point(BitmapBound.X - tmpR, BitmapBound.Y + BitmapBound.Height + tmpH);
                            ptst4[5] = new Point((BitmapBound.X - (tmpEvn)), BitmapBound.Y - tmpH + tmpT);
                            graph_Edge.DrawLines(pn, ptst4);
                            break;
                    }
                    pn.Dispose();
                }

                // The bounds are computed again after the border is drawn, so the crop keeps the
                // border; BmpTemp.Size matches BmpTemp_Edge because one was copied from the other.
                Rectangle BitmapBound3 = new Rectangle();
                CalcBitmapBound(BmpTemp_Edge, BmpTemp.Size, ref BitmapBound3);
                Bitmap BmpTemp4 = BmpTemp_Edge.Clone(BitmapBound3, BmpTemp_Edge.PixelFormat);

                // Inversion needs both a font name on the first line and iInverse 1. The cropped
                // image is placed on a black block with a margin of 30% of its height. E.g. 200x50
                // gives a gap of 15, a 260x80 block and the image at (30,15).
                if (OneSeg.Line[0].sFontName != null && OneSeg.iInverse == 1)
                {
                    int iGapWord = Convert.ToInt32(BmpTemp4.Height * 0.3);//段落間距
                    int iWt2 = BmpTemp4.Width + iGapWord * 4;
                    int iHt2 = BmpTemp4.Height + iGapWord * 2;
                    int tmpPosX = iGapWord * 2;
                    int tmpPosY = iGapWord;

                    // Height is capped at the print width and the content is re-centred
                    // vertically; if the content is still taller, the rows past the cap are
                    // dropped in the loop below.
                    if (iHt2 > frm_Main.TP_Core[cb_Core.SelectedIndex].iPRINT_WIDTH)
                    {
                        iHt2 = frm_Main.TP_Core[cb_Core.SelectedIndex].iPRINT_WIDTH;
                        tmpPosY = (iHt2 - BmpTemp4.Height) / 2;
                        if (tmpPosY < 0) tmpPosY = 0;
                    }

                    Bitmap bmp_sp3 = new Bitmap(iWt2, iHt2);
                    Graphics graph3 = Graphics.FromImage(bmp_sp3);
                    graph3.FillRectangle(Brushes.Black, 0, 0, bmp_sp3.Width, bmp_sp3.Height);
                    for (int x = 0; x < BmpTemp4.Width; x++)
                    {
                        for (int y = 0; y < BmpTemp4.Height && y + tmpPosY < iHt2; y++)
                        {
                            // Any pixel with alpha above 64, whether text or border, is punched
                            // out of the black fill; rows below the capped height are cut off.
                            if (BmpTemp4.GetPixel(x, y).A > 64)  //相反轉成白色，印表機只印黑的
                                bmp_sp3.SetPixel(x + tmpPosX, y + tmpPosY, Color.FromArgb(0, 0, 0, 0));
                        }
                    }

                    OneSeg.bmp = bmp_sp3;
                }
                else
                    OneSeg.bmp = BmpTemp4;

                // The canvases are disposed here; only the crop of BmpTemp_Edge, or its inverse, is
                // still used through OneSeg.bmp.
                graph.Dispose();
                graph_Edge.Dispose();
                BmpTemp_Edge.Dispose();
                BmpTemp.Dispose();
            }
            #endregion
        }
        #endregion

        /// <summary>
        /// 垂直向->水平向
        /// </summary>
        public Bitmap GenBitmapStringVertical(string sText, string sAttrib, Data_Seg_Line OneLine, UInt16 iCS69, bool bAntiAlias)
        {
            Bitmap[] med = new Bitmap[sText.Length];
            int iLineMaxWidth = 0;
            int iLineTotalWidth = 0;

            for (int i = 0; i < sText.Length; i++)
            {
                med[i] = GenBitmapString(sText.Substring(i, 1), sAttrib.Substring(i, 1), OneLine, iCS69, bAntiAlias);
                med[i].RotateFlip(RotateFlipType.Rotate270FlipNone);
                iLineTotalWidth += med[i].Width;

                if (iLineMaxWidth < med[i].Width) iLineMaxWidth = med[i].Width;
            }

            iLineTotalWidth += (sText.Length - 1) * OneLine.iCharSpace;
            Bitmap bmp = new Bitmap(iLineTotalWidth, iLineMaxWidth);
            Graphics graph = Graphics.FromImage(bmp);

            int tmpX = 0;
            int tmpY = 0;

            for (int i = 0; i < sText.Length; i++)
            {
                tmpY = (iLineMaxWidth - med[i].Height) / 2;
                graph.DrawImage(med[i], new Point(tmpX, tmpY));

                tmpX += med[i].Width + OneLine.iCharSpace;
            }

            return bmp;
        }

        /// <summary>
        /// Renders one line of text, cropped to its ink. sAttrib gives one attribute character per
        /// text character: U and D for superscript and subscript, N for inverse. iCS69 picks a mark
        /// that tells 6 and 9 apart.
        /// </summary>
        public Bitmap GenBitmapString(string sText, string sAttrib, Data_Seg_Line OneLine, UInt16 iCS69, bool bAntiAlias)
        {
            SizeF stringSize;
            stringSize = new SizeF();

            FontStyle FontS = new FontStyle();
            // Bold and italic flags combine as iBold*2+iItalic, e.g. both 1 give 3, Bold|Italic.
            // Values outside 0..3 leave the default FontStyle, which is Regular.
            switch (OneLine.iBold * 2 + OneLine.iItalic)
            {
                case 0:
                    FontS = FontStyle.Regular;
                    break;
                case 1:
                    FontS = FontStyle.Italic;
                    break;
                case 2:
                    FontS = FontStyle.Bold;
                    break;
                case 3:
                    FontS = FontStyle.Bold | FontStyle.Italic;
                    break;
            }

            string tmpStr;
            // The fallback family is used when no name is set, when the family is not installed,
            // or when it lacks the chosen style.
            if (OneLine.sFontName == null)
                tmpStr = "微軟正黑體";
            else
            {
                // A family that is not installed makes the constructor throw; it takes the fallback.
                FontFamily tmpTpFm = null;
                try { tmpTpFm = new FontFamily(OneLine.sFontName); } catch (ArgumentException) { }
                if (tmpTpFm != null && tmpTpFm.IsStyleAvailable(FontS) == true)
                    tmpStr = OneLine.sFontName;
                else
                    tmpStr = "微軟正黑體";
            }

            // Only when PCID.bZenvorixGroup is set is a zero height replaced with 48 and reported.
            // Otherwise a zero height goes on to the measuring bitmap below.
            if (OneLine.__iCalcFontHeight_Pixel == 0 && frm_Main.E_SQL.PCID.bZenvorixGroup)
            {
                OneLine.__iCalcFontHeight_Pixel = 48; //視為bug 下一行顯示。

                MessageBox.Show("隱藏性錯誤 GenBitmapString():OneLine.__iCalcFontHeight_Pixel == 0");
            }

            double dAdjX = 1; //X比例
            // The em size is 12/16 of the pixel height and super/subscript size is 2/3 of that,
            // e.g. 48 px gives 36 and 24. Both are then scaled by DPI/300, so a 203 DPI core uses
            // 36*0.677 ≈ 24.4.
            double dSizeX = OneLine.__iCalcFontHeight_Pixel * 12.0 / 16.0 * dAdjX;
            double dSizeP = dSizeX * 0.666666666; //上下標字體為一般字體的2/3

            float tmpDPIFont = (float)(frm_Main.TP_Core[cb_Core.SelectedIndex].iDPI / 300.0);
            Font Fnt = new Font(new FontFamily(tmpStr), (float)dSizeX * tmpDPIFont, FontS);
            Font FntP = new Font(new FontFamily(tmpStr), (float)dSizeP * tmpDPIFont, FontS);

            // Used only for measuring. Bitmap throws ArgumentException when a width or height is
            // zero or less.
            Bitmap BmpTemp = new Bitmap(OneLine.__iCalcFontWidth_Pixel * 2, OneLine.__iCalcFontHeight_Pixel);
            Graphics graph = Graphics.FromImage(BmpTemp);

            stringSize = graph.MeasureString(sText, Fnt);

            float tmpPrintWidth = 0; // 各字元寬度總和
            foreach (char cTmp in sText)
            {
                tmpPrintWidth += graph.MeasureString(cTmp.ToString(), Fnt).Width;
            }

            // The difference between measuring the whole string and summing single characters is
            // the spacing the layout adds between glyphs. It is spread over the n-1 gaps so that
            // drawing character by character keeps roughly the whole-string width.
            float tmpGap = (stringSize.Width - tmpPrintWidth) / (sText.Length - 1);
            graph.Dispose();
            BmpTemp.Dispose();

            // Room for the measured string plus twice the total extra spacing, and 2 px so glyph
            // edges are not clipped.
            Bitmap bmp_sp = new Bitmap((int)stringSize.Width + 2 + OneLine.iCharSpace * (sText.Length - 1) * 2, (int)stringSize.Height + 2); // +2 保护圆边角
            Graphics graph2 = Graphics.FromImage(bmp_sp);

            if (bAntiAlias) //反鋸齒
                graph2.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            else
                graph2.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixelGridFit;

            // User spacing is added to every advance in the per-character loop.
            tmpGap += OneLine.iCharSpace;

            float tmpWidth = 0;

            // With iCharSpace 1 the string is drawn in one call, and the U, D and N attributes and
            // the 6/9 marks are not applied; every other value, 0 included, draws character by
            // character.
            if (OneLine.iCharSpace != 1) //字距調整
            {
                for (int i = 0; i < sText.Length; i++)
                {
                    // Superscript and subscript characters are measured with the smaller font, so
                    // their advance is narrower.
                    if (sAttrib.Substring(i, 1) == "U" || sAttrib.Substring(i, 1) == "D")
                        stringSize = graph2.MeasureString(sText.Substring(i, 1), FntP);
                    else
                        stringSize = graph2.MeasureString(sText.Substring(i, 1), Fnt);

                    // An inner box inset by 1/6 of the width on each side and 1/16 of the height
                    // top and bottom; e.g. a 30x48 character gives a 20x42 box at x+5, y+3. The N
                    // fill and the 6/9 marks use it.
                    float tmpL1_5 = stringSize.Width / 6;
                    float tmpH1_5 = stringSize.Height / 16;
                    float tmpHH1_5 = stringSize.Height / 6;

                    float tmpBaseX = 0 + tmpWidth + tmpL1_5;
                    float tmpBaseY = 0 + tmpH1_5;
                    float tmpBaseW = stringSize.Width - (2 * tmpL1_5);
                    float tmpBaseH = stringSize.Height - (2 * tmpH1_5);
                    Brush brs;

                    // N paints the inner box black and draws the glyph in white on it.
                    if (sAttrib.Substring(i, 1) == "N") //反印內容
                    {
                        graph2.FillRectangle(Brushes.Black, tmpBaseX, tmpBaseY, tmpBaseW, tmpBaseH);
                        brs = Brushes.White;
                    }
                    else
                        brs = Brushes.Black;

                    Pen pn = new Pen(Color.Black, 3); //1.2mm

                    // U is drawn at the top of the line; D is pushed down by a third of its own
                    // measured height.
                    if (sAttrib.Substring(i, 1) == "U" || sAttrib.Substring(i, 1) == "D")
                    {
                        if (sAttrib.Substring(i, 1) == "U")
                            graph2.DrawString(sText.Substring(i, 1), FntP, brs, new PointF(0 + tmpWidth, 0));
                        else
                            graph2.DrawString(sText.Substring(i, 1), FntP, brs, new PointF(0 + tmpWidth, stringSize.Height / 3));
                    }
                    else
                        graph2.DrawString(sText.Substring(i, 1), Fnt, brs, new PointF(0 + tmpWidth, 0));

                    // When iCS69 is non-zero, every 6 and 9 gets a mark 1/6 of the height above
                    // the inner box bottom: 1 draws an underline, 2 a 5x5 square at the right. The
                    // mark is lowered with a subscript.
                    if (iCS69 != 0 && (sText.Substring(i, 1) == "6" || sText.Substring(i, 1) == "9"))
                    {
                        float tmpY2 = tmpBaseY + tmpBaseH - tmpHH1_5;
                        if (sAttrib.Substring(i, 1) == "D")
                            tmpY2 += stringSize.Height / 3;

                        if (iCS69 == 1)
                            graph2.DrawLine(pn, tmpBaseX, tmpY2, tmpBaseX + tmpBaseW - 4, tmpY2);
                        if (iCS69 == 2)
                            graph2.FillRectangle(brs, tmpBaseX + tmpBaseW - tmpHH1_5 / 2, tmpY2, 5, 5);
                    }
                    // The next character starts after this one's measured width plus the gap, and
                    // the gap includes iCharSpace.
                    tmpWidth = tmpWidth + stringSize.Width + tmpGap;
                    pn.Dispose();
                }
            }
            else
            {
                Brush brs = Brushes.Black;
                graph2.DrawString(sText, Fnt, brs, new PointF(0, 0));
            }

            Bitmap BmpTemp2 = null;


            // Width scaling: 0 squeezes to 3/4, 1 keeps bmp_sp itself, 2 stretches to 3/2; only
            // these three values assign BmpTemp2.
            if (OneLine.iCharWidth == 0)
                BmpTemp2 = new Bitmap(bmp_sp, bmp_sp.Width * 3 / 4, bmp_sp.Height);
            if (OneLine.iCharWidth == 1)
                BmpTemp2 = bmp_sp;
            if (OneLine.iCharWidth == 2)
                BmpTemp2 = new Bitmap(bmp_sp, bmp_sp.Width * 3 / 2, bmp_sp.Height);


            Rectangle BitmapBound2 = new Rectangle();
            Size tmpSiz2 = BmpTemp2.Size;
            CalcBitmapBound(BmpTemp2, tmpSiz2, ref BitmapBound2);

            Bitmap tmpBitMap;

            // Blank text keeps the whole bitmap, so runs of spaces still take up their measured
            // width instead of collapsing.
            if (bIsEmpty(sText))
                tmpBitMap = BmpTemp2;
            else
                tmpBitMap = BmpTemp2.Clone(BitmapBound2, BmpTemp2.PixelFormat);

            graph2.Dispose();
            // Intermediates are disposed only when they are not the returned bitmap; with
            // iCharWidth 1, or with blank text, they can be the same object.
            if (bmp_sp != tmpBitMap) bmp_sp.Dispose();
            if (BmpTemp2 != tmpBitMap) BmpTemp2.Dispose();
            return tmpBitMap;
        }
        /// <summary>
        /// True for an empty string, and for one made only of ASCII spaces and ideographic spaces
        /// (U+3000); tabs and any other character count as content.
        /// </summary>
        public static bool bIsEmpty(string sStr)
        {
            bool rtn = true;
            foreach (char item in sStr)
            {
                if (item.ToString() != " " && item.ToString() != "　")
                {
                    rtn = false;
                    break;
                }
            }
            return rtn;
        }
        /// <summary>
        /// Checks only the first __iCalc_nLine lines; a segment with zero lines counts as empty.
        /// </summary>
        public bool bIsEmpty(Data_Seg Seg)
        {
            bool rtn = true;
            for (int i = 0; i < Seg.__iCalc_nLine; i++)
            {
                if (!bIsEmpty(Seg.Line[i].sText))
                {
                    rtn = false;
                    break;
                }
            }
            return rtn;
        }
        /// <summary>
        /// Finds the smallest rectangle holding every pixel that differs from the top-left pixel
        /// inside the stringSize area, which must fit in the bitmap. Left and right are found by
        /// column scans; top and bottom are scanned only between them. E.g. ink spanning x 3..5 and
        /// y 2..7 gives (3,2,3,6).
        /// </summary>
        public static void CalcBitmapBound(Bitmap BmpTemp, Size stringSize, ref Rectangle BitmapBound)
        {
            int k, l;

            Color colorCheck = BmpTemp.GetPixel(0, 0);

            for (k = 0; k < stringSize.Width; k++) //計算左缘
            {
                for (l = 0; l < stringSize.Height; l++)
                {
                    if (BmpTemp.GetPixel(k, l) != colorCheck)
                        break;
                }
                if (l != stringSize.Height)
                    break;
            }
            int rectL = k; //計算左緣 

            // The scan stops at rectL, so a single ink column gives rectR == rectL and width 1.
            for (k = stringSize.Width - 1; k > rectL; k--) //計算右
            {
                for (l = 0; l < stringSize.Height; l++)
                {
                    if (BmpTemp.GetPixel(k, l) != colorCheck)
                        break;
                }
                if (l != stringSize.Height)
                    break;
            }
            int rectR = k;

            for (k = 0; k < stringSize.Height; k++) //計算上缘
            {
                // Top and bottom are scanned in the columns from rectL to rectR.
                for (l = rectL; l <= rectR; l++)
                {
                    if (BmpTemp.GetPixel(l, k) != colorCheck)
                        break;
                }
                if (l != rectR + 1)
                    break;
            }
            int rectT = k;

            for (k = stringSize.Height - 1; k > rectT; k--) //計算下緣
            {
                for (l = rectL; l <= rectR; l++)
                {
                    if (BmpTemp.GetPixel(l, k) != colorCheck)
                        break;
                }
                if (l != rectR + 1)
                    break;
            }
            int rectD = k;

            int rectW = rectR - rectL + 1; //計算出 寬
            int rectH = rectD - rectT + 1; //計算出 高

            // A bitmap with no differing pixel ends with rectR = Width-1 and rectL = Width, so the
            // width is 0, and the whole area at the origin is returned instead.
            if (rectW == 0 || rectH == 0)
            {
                rectL = 0;
                rectT = 0;
                BitmapBound.Width = stringSize.Width;
                BitmapBound.Height = stringSize.Height;
            }
            else
            {
                BitmapBound.Width = rectR - rectL + 1;
                BitmapBound.Height = rectD - rectT + 1;
            }
            BitmapBound.Location = new Point(rectL, rectT);
        }
        /// <summary>
        /// Passing the array element by ref makes the other overload work on the segment stored in
        /// Data.dSeg[iSeg] itself.
        /// </summary>
        private void GenSegBarCode_RUN_forData(int iSeg)
        {
            GenSegBarCode_RUN_forData(ref Data.dSeg[iSeg]);
        }
    }
}
