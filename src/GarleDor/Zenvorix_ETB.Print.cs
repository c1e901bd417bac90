/*
 * Builds barcode bitmaps for segments and runs print jobs that send selected segments to a tube
 * printer or a label printer. Print checks the chosen segments and, for a real tube printer, its
 * sensors, saves the document to LastRUN.ETB, then repeats the selection once per requested set
 * through Print_One_Segment. Print_One_Segment expands continuous numbering and multiple copies
 * into separate segments cloned through JSON, and Print_One_Segment_SeqNum_Extend routes each one
 * to the tube or label path. The printer's bPrinting_flag_ForceStop is read by the segment, number
 * and copy loops to end a job early, and Callback_PR_UpdatePanel shows progress and messages on
 * the form. The printer is opened and its connection request started before any segment goes out,
 * and both are ended afterwards.
 */
using RensaRel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ZXing;
using ZXing.QrCode;

namespace GarleDor
{
    public partial class Zenvorix_ETB
    {
        #region Display BarCode

        /// <summary>
        /// Sets OneSeg.bmp from the first line's text and barcode settings: a 1D barcode with the
        /// text drawn under it, a QR code, or a blank image.
        /// </summary>
        private void GenSegBarCode_RUN_forData(ref Data_Seg OneSeg)
        {
            // Empty text gives a blank square bitmap whose side is the selected core's
            // iPRINT_WIDTH, so the segment still has an image of that size.
            if (OneSeg.Line[0].sText.Length == 0)
            {
                OneSeg.bmp = new Bitmap(frm_Main.TP_Core[cb_Core.SelectedIndex].iPRINT_WIDTH, frm_Main.TP_Core[cb_Core.SelectedIndex].iPRINT_WIDTH);
            }
            else
            {
                // The format string picks the path. CODE_128 and CODE_39 share one path that draws
                // the human-readable text by hand; any other string leaves OneSeg.bmp as it was.
                switch (OneSeg.Line[0].BarCode.sFormat)
                {
                    case "CODE_128":
                    case "CODE_39":
                        BarcodeWriter writer = new BarcodeWriter();
                        // Set format
                        if (OneSeg.Line[0].BarCode.sFormat == BarcodeFormat.CODE_128.ToString())
                            writer.Format = BarcodeFormat.CODE_128;

                        if (OneSeg.Line[0].BarCode.sFormat == BarcodeFormat.CODE_39.ToString())
                            writer.Format = BarcodeFormat.CODE_39;

                        // The bars fill the segment's actual print length in pixels with no quiet
                        // zone. PureBarcode keeps ZXing from adding its own text, because the code
                        // below draws the text itself.
                        writer.Options.Height = OneSeg.Line[0].BarCode.iHeight;
                        writer.Options.Width = OneSeg.__iCalc_ActualPrintLength_pixel;
                        writer.Options.Margin = 0;
                        writer.Options.PureBarcode = true;

                        string BarCodeValue = OneSeg.Line[0].sText;

                        Bitmap bmp = null;
                        try
                        {
                            bmp = writer.Write(OneSeg.Line[0].sText);
                        }
                        catch (Exception ex)
                        {
                            // If the writer throws, for example on content the symbology cannot
                            // encode, a blank square takes the barcode's place and nothing more is
                            // drawn.
                            OneSeg.bmp = new Bitmap(frm_Main.TP_Core[cb_Core.SelectedIndex].iPRINT_WIDTH, frm_Main.TP_Core[cb_Core.SelectedIndex].iPRINT_WIDTH);
                            return;
                        }

                        int TBHeight = OneSeg.Line[0].BarCode.iHeight;
                        int msFontSize = OneSeg.Line[0].BarCode.iFontSize;

                        // Scratch canvas for measuring the text. Integer math runs left to right:
                        // 6 characters at font size 12 give 6*50=300, 300/24=12, 12*12=144 pixels
                        // wide, with the barcode's height.
                        Bitmap bmp1 = new Bitmap(BarCodeValue.Length * 50 / 24 * msFontSize, TBHeight);

                        Graphics g1 = Graphics.FromImage(bmp1);

                        g1.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixelGridFit;
                        Rectangle r = new Rectangle(0, 0, BarCodeValue.Length * 50 / 24 * msFontSize, TBHeight);

                        FontStyle fs;
                        Font f;
                        Rectangle bound;


                        // White padding in pixels kept around the text, used both in the fit test
                        // and in the clear bands drawn later.
                        int LeftBit = 4;
                        // Draws the text in Consolas, finds its inked bounds with CalcBitmapBound,
                        // and shrinks the font by one until the bounds plus 2*LeftBit fit the
                        // print length. The test reads the size before it is decremented, so a
                        // font of 9 is drawn once and then the loop ends. A starting size below 10
                        // gets only one attempt, even if it does not fit.
                        do
                        {
                            fs = FontStyle.Regular;
                            f = new System.Drawing.Font(new FontFamily("Consolas"), msFontSize, fs);
                            g1.FillRectangle(Brushes.White, r);

                            g1.DrawString(BarCodeValue, f, Brushes.Black, new PointF(0, 0));
                            bound = new Rectangle();

                            CalcBitmapBound(bmp1, bmp1.Size, ref bound);

                            if (msFontSize-- < 10) break;

                        } while (((bound.Width + LeftBit * 2) > OneSeg.__iCalc_ActualPrintLength_pixel));

                        // Centres the text horizontally on the barcode: a 200-pixel barcode and
                        // 150-pixel text give a start of 25. The text sits on the bottom rows, and
                        // both starts are clamped to 0 when the text is larger than the barcode.
                        int Source_X_Start = (bmp.Width - bound.Width) / 2;
                        if (Source_X_Start < 0) 
                            Source_X_Start = 0;

                        int Source_Y_Start = bmp.Height - bound.Height;
                        if (Source_Y_Start < 0) 
                            Source_Y_Start = 0;

                        // Fully opaque black for ink and white for background, so the result holds
                        // only these two colours where text is copied.
                        Color TXT = Color.FromArgb(255, 0, 0, 0);
                        Color PixBK = Color.FromArgb(255, 255, 255, 255);

                        //繪製文字
                        for (int X = 0; X < Math.Min(bound.Width, bmp.Width); X ++)
                        {
                            // Thresholds the scratch text onto the barcode: a red channel below
                            // 0x40 counts as ink and becomes black, and everything else becomes
                            // white. This overwrites the bars inside the text rectangle, and the
                            // copy is cut to the barcode's size.
                            for (int Y = 0; Y < Math.Min(bound.Height, bmp.Height); Y++)
                                if (bmp1.GetPixel(bound.Left + X, bound.Top + Y).R < 0x40)
                                    bmp.SetPixel(X + Source_X_Start, Y + Source_Y_Start, TXT);
                                else
                                    bmp.SetPixel(X + Source_X_Start, Y + Source_Y_Start, PixBK);
                        }

                        // A white band LeftBit pixels high is drawn above the text, and the
                        // columns below clear bands on its left and right, so the bars do not
                        // touch the characters. The parts of the bands outside the bitmap are left
                        // out.
                        for (int Y = -1; Y >= -LeftBit && Y + Source_Y_Start >= 0; Y--)
                        {
                            // Example of the clipping: with Source_X_Start 2 and LeftBit 4, X
                            // starts at -2, so the band begins at column 0 and not outside the
                            // bitmap.
                            for (int X = Math.Max(-LeftBit, -Source_X_Start); X < Math.Min(bound.Width + LeftBit, bmp.Width - Source_X_Start); X++)
                                bmp.SetPixel(X + Source_X_Start, Y + Source_Y_Start, PixBK);
                        }

                        // X runs -1 to -4. The left column is Source_X_Start+X, and its mirror on
                        // the right is Source_X_Start+bound.Width-X-1, so X=-1 clears the column
                        // just past the text's right edge.
                        for (int X = -1; X >= -LeftBit; X--)
                        {
                            for (int Y = 0; Y < Math.Min(bound.Height, bmp.Height); Y++)
                            {
                                if (X + Source_X_Start >= 0)
                                    bmp.SetPixel(X + Source_X_Start, Y + Source_Y_Start, PixBK);
                                if (Source_X_Start + bound.Width - X - 1 < bmp.Width)
                                    bmp.SetPixel(Source_X_Start + bound.Width - X - 1, Y + Source_Y_Start, PixBK);
                            }
                        }

                        // The barcode with its text becomes the segment image; bmp1 is only a
                        // scratch surface.
                        OneSeg.bmp = bmp;
                        break;
                    // QR codes are always 128 by 128 pixels with no margin, whatever the barcode
                    // height or print length. UTF-8 lets text outside ASCII be encoded.
                    case "QR_CODE":
                        // Set format
                        BarcodeWriter writ = new BarcodeWriter
                        {
                            Format = BarcodeFormat.QR_CODE,
                            Options = new QrCodeEncodingOptions
                            {
                                Margin = 0,
                                Height = 128,
                                Width = 128,
                                CharacterSet = "UTF-8",
                            },
                        };

                        // This write has no try block, so an exception from the writer reaches the
                        // caller.
                        OneSeg.bmp = writ.Write(OneSeg.Line[0].sText);
                        break;
                    default:
                        // An unknown format only shows a message on PCs in the Zenvorix group;
                        // everywhere else it is skipped silently.
                        if (frm_Main.E_SQL.PCID.bZenvorixGroup)
                            MessageBox.Show("BarCode UnKnown Format: " + OneSeg.Line[0].BarCode.sFormat);
                        break;
                }
            }
        }

        #endregion

        #region Print

        /// <summary>
        /// Starts Print_MT_Thread with the same arguments on a new thread and returns without
        /// waiting for it.
        /// </summary>
        public void Print_MT(string sType, TubePrinter tp, int iStart, int iStop, List<int> PrintSeg)
        {
            Thread Print_NT_Thread;
            Print_NT_Thread = new Thread(() =>
            {
                Print_MT_Thread(sType, tp, iStart, iStop, PrintSeg);
            });
            Print_NT_Thread.Start();
        }

        public void Print_MT_Thread(string sType, TubePrinter tp, int iStart, int iStop, List<int> PrintSeg)
        {
        }

        /// <summary>
        /// Runs a whole print job on the calling thread, updating form controls as it goes. sType
        /// "All" prints every segment, "Range" prints iStart to iStop inclusive, and "List" prints
        /// the indices in PrintSeg. Any other value prints nothing but still runs the setup and
        /// teardown.
        /// </summary>
        public void Print(string sType, TubePrinter tp, int iStart = 0, int iStop = 0, List<int> PrintSeg = null)
        {
            // Every selected segment must be COMPLETEOK. Otherwise the job ends here, before the
            // printer is opened.
            if (bCheck_PrintSeg_Violation(sType, iStart, iStop, PrintSeg))
            {
                MessageBox.Show("列印段落中，有錯誤段落，請修正後再列印");
                return;
            }

            // Without a printer, a "Virtual" one is used; the sensor check and the connection stop
            // below are skipped for that port name.
            if (tp == null)
            {
                tp = new TubePrinter();
                tp.PortName = "Virtual";
            }

            // Core indices 0 and 1 map to enum value 0, and every other core maps to 1.
            tp.Printer_CoreType = (Printer_CoreType)((cb_Core.SelectedIndex == 0 || cb_Core.SelectedIndex == 1) ? 0 : 1);

            // Opened before the sensor check, because that check reads state from the device.
            tp.open();

            // Only a real tube printer is checked. On any error the port is closed again so the
            // job leaves it as it found it.
            if (tp.Printer_CoreType == Printer_CoreType.TubePrinter)
                if (tp.PortName != "Virtual")
                    if (bCheck_tp_Sensor_State_Error(tp))
                    {
                        tp.close();
                        return;
                    }

            // The document printed is the last run that Load with LastRUN ticked opens
            // (frm_TP_Editor.b_Load_Click); bFlag false: not the user's own file.
            string sLastRUN = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Zenvorix");
            Directory.CreateDirectory(sLastRUN);
            // Saved before any output, so the file exists even if the job is stopped or fails
            // later.
            FileSave_Json(Path.Combine(sLastRUN, "LastRUN.ETB"), false);

            panel_printing.Visible = true;

            b_Print_Pause.Focus();
            b_Print_Pause.Visible = true;
            b_Print_Stop.Visible = true;

            // Cleared so a stop or pause left over from a previous job does not end or hold this
            // one at once; the loops below read bPrinting_flag_ForceStop.
            tp.bPrinting_flag_ForceStop = false;
            tp.bPrinting_flag_Pause = false;


            // Shows the chosen material and size names, each passed through the language table.
            l_Print_MTMS.Text = TellaZo.Zenvorix_Language.sLang(frm_Main.TP_Core[cb_Core.SelectedIndex].TP_Material[cb_Material.SelectedIndex].sMaterialName) + 
                TellaZo.Zenvorix_Language.sLang(frm_Main.TP_Core[cb_Core.SelectedIndex].TP_Material[cb_Material.SelectedIndex].TP_MTSize[cb_MTSize.SelectedIndex].sMTSizeName);

            // Length accumulators are zeroed so each job starts counting from nothing.
            dCalc_TTL_PRLength_mmd10_Acc = 0.0;
            lCalc_TTL_PRLength_px_Acc_Comp_Priv = 0;

            // The bar counts segments within one set; Callback_PR_UpdatePanel maps its counter
            // onto this range.
            progressBar_Print.Maximum = this.Set_Length.iPR_OneSet_Seg;
            progressBar_Print.Value = 0;
            
            tp.bPrinting_flag_Pause = false;
            b_Print_Pause.Text = (tp.bPrinting_flag_Pause == true) ?
                    TellaZo.Zenvorix_Language.sLang("btn_Print_Cont") :
                    TellaZo.Zenvorix_Language.sLang("btn_Print_Pause");

            tp.bPrinting_flag_ForceStop = false;

            l_Print_Error_Status.Text = "";
            l_Print_Error_Status.Visible = false;

            i_SetCtr = 0;

            Callback_PR_UpdatePanel("Update_Progress", "0");

            Calc_dComp_Ratio();

            // A sets field that is not a number leaves i_Setinput at 0. The loop then prints
            // nothing, while the connection is still started and stopped.
            int.TryParse(t_Sets.Text, out i_Setinput);
            
            tp.iDebug_SendSegmentCTR = 0;

            // Started once for the whole job and stopped after all sets, only for a real tube
            // printer.
            tp.bSetConnection_Request_Start();

            // Each set repeats the whole selection. A force stop ends the inner loops at their
            // next check, and each later set then exits at once.
            for (i_SetCtr = 0; i_SetCtr < i_Setinput; i_SetCtr++)
            {
                switch (sType)
                {
                    case "All":
                        for (int i = 0; 
                            i < Data.dSeg.Length && tp.bPrinting_flag_ForceStop == false; i++)
                        {
                            // Only the last segment of the selection gets STMode.END; every
                            // earlier one gets ROW.
                            Print_One_Segment(tp, i,
                                ((i == Data.dSeg.Length - 1) ? STMode.END : STMode.ROW),
                                Callback_PR_UpdatePanel);
                        }

                        break;
                    case "Range":
                        for (int i = iStart; 
                            i <= iStop && tp.bPrinting_flag_ForceStop == false; i++)
                        {
                            // Range is inclusive at both ends, so iStop itself is printed and
                            // carries END.
                            Print_One_Segment(tp, i, 
                                ((i == iStop) ? STMode.END : STMode.ROW),
                                Callback_PR_UpdatePanel);
                        }

                        break;
                    case "List":
                        for (int i = 0;
                            i < PrintSeg.Count && tp.bPrinting_flag_ForceStop == false; i++)
                        {
                            // List indices are used as given, in list order, so a repeated index
                            // prints again. END goes with the last list entry, not with the
                            // largest index.
                            Print_One_Segment(tp, PrintSeg[i],
                                ((i == PrintSeg.Count - 1) ? STMode.END : STMode.ROW),
                                Callback_PR_UpdatePanel);
                        }

                        break;
                }
            }




            // After a real tube printer's job, the connection is stopped and, after a 4-second
            // wait, the ribbon level is read again and shown.
            if (tp.PortName != "Virtual")
                if (tp.Printer_CoreType == Printer_CoreType.TubePrinter)
                {
                    tp.bSetConnection_Request_Stop();
                    Thread.Sleep(4000);
                    tp.iRead_Ribbon_Available_Percent();
                    Reflash_Ribbon_Available_Percent(tp);
                    Reflash_panel_print();
                }

            // Closed for every printer, the virtual one included.
            tp.close();

            panel_printing.Visible = false;
        }

        /// <summary>
        /// Handles two message types from the print path, "Update_Progress" and "Show_Message"; any
        /// other type is ignored.
        /// </summary>
        public void Callback_PR_UpdatePanel(string sType, string sValue)
        {
            int iCtr;

            switch (sType)
            {
                case "Update_Progress":
                    // A value that is not a number counts as 0.
                    int.TryParse(sValue, out iCtr);
                    string sCur_Set = "";
                    string sCur_Seg = "";
                    string sPercent = "";

                    //每套間不補反切(強制 一套 補 一次反切
                    if (c_NoFCBetweenSet.Checked)
                    {
                        // Here the counter runs across sets, with each set taking iPR_OneSet_Seg+1
                        // steps. With 10 segments per set, iCtr 5 gives set 6/11+1=1 and segment
                        // 6%11-1=5, while iCtr 10 gives set 2 and segment -1, which is clamped to
                        // 0.
                        int iSet = (iCtr + 1) / (Set_Length.iPR_OneSet_Seg + 1) + 1;
                        int iSeg = (iCtr + 1) % (Set_Length.iPR_OneSet_Seg + 1) - 1;

                        if (iSeg < 0)
                            iSeg = 0;

                        progressBar_Print.Value = iSeg;

                        sCur_Set = iSet.ToString();
                        sCur_Seg = iSeg.ToString();
                        // "##0%" shows the ratio as a whole percent, so 5 of 10 reads "50%".
                        sPercent = (Convert.ToDouble(iSeg) / progressBar_Print.Maximum).ToString("##0%");
                    }
                    else
                    {
                        // Otherwise the counter belongs to the current set only. It is capped at
                        // the bar's maximum, and the set number comes from i_SetCtr.
                        if (iCtr >= progressBar_Print.Maximum)
                            iCtr = progressBar_Print.Maximum;

                        progressBar_Print.Value = iCtr;

                        sCur_Set = (i_SetCtr + 1).ToString();
                        sCur_Seg = iCtr.ToString();
                        sPercent = (Convert.ToDouble(iCtr) / progressBar_Print.Maximum).ToString("##0%");
                    }
                    l_Print_Progress.Text = ("列印中:  " +
                        "第 " + sCur_Set + "套: " +
                        sCur_Seg + "/" + progressBar_Print.Maximum.ToString() + "段 (" +
                        sPercent + ")");
                    break;
                // Non-empty text is shown. Ribbon run-out or breaking messages disable the pause
                // button, and their canceling messages enable it again.
                case "Show_Message":
                    if (sValue.Length > 0)
                    {
                        l_Print_Error_Status.Visible = true;
                        l_Print_Error_Status.Text = sValue;
                        l_Print_Error_Status.Refresh();

                        if (sValue == "Ribbon_Runout_MSG" ||
                            sValue == "Ribbon_Breaking_MSG")
                            b_Print_Pause.Enabled = false;

                        if (sValue == "Ribbon_Runout_Canceling" ||
                            sValue == "Ribbon_Breaking_Canceling")
                            b_Print_Pause.Enabled = true;
                    }
                    else
                    {
                        // Empty text hides the label and always enables the pause button again.
                        l_Print_Error_Status.Visible = false;
                        l_Print_Error_Status.Text = sValue;
                        l_Print_Error_Status.Refresh();

                        b_Print_Pause.Enabled = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns true at the first selected segment whose Violation is not COMPLETEOK. A range
        /// with iStart above iStop, or an unknown sType, checks nothing and returns false.
        /// </summary>
        private bool bCheck_PrintSeg_Violation(string sType, int iStart, int iStop, List<int> PrintSeg)
        {
            bool bVioFlag = false;

            switch (sType)
            {
                case "All":
                    for (int i = 0; 
                        i < Data.dSeg.Length; i++)
                    {
                        if (Data.dSeg[i].Violation != ViolationMode.COMPLETEOK)
                        {
                            bVioFlag = true;
                            break;
                        }
                    }
                    break;
                case "Range":
                    for (int i = iStart; 
                        i <= iStop; i++)
                    {
                        if (Data.dSeg[i].Violation != ViolationMode.COMPLETEOK)
                        {
                            bVioFlag = true;
                            break;
                        }
                    }
                    break;
                case "List":
                    for (int i = 0; 
                        i < PrintSeg.Count; i++)
                    {
                        if (Data.dSeg[PrintSeg[i]].Violation != ViolationMode.COMPLETEOK)
                        {
                            bVioFlag = true;
                            break;
                        }
                    }
                    break;
            }
            return bVioFlag;
        }

        /// <summary>
        /// Returns true when printing must not start, after telling the user why. A nonzero result
        /// from either device read counts as a read error.
        /// </summary>
        private bool bCheck_tp_Sensor_State_Error(TubePrinter tp)
        {
            bool bBreakFlag = false;

            if (tp.iRead_Sensor_State() != 0 || tp.iRead_Ribbon_Available_Percent() != 0)
            {
                MessageBox.Show("線號機資訊讀取錯誤！");
                return true;
            }
            if (bBreakFlag == false)
            {
                // Bit meanings depend on the firmware series. ME_1 treats a clear bit 3 as no
                // material and a set bit 4 as an open lid.
                switch (tp.MCU.iFWIDClass)
                {
                    case FWIDClass.ME_1_Series:
                        if ((tp.MCU.Sensor_State & bit_mask[3]) == 0)
                        {
                            MessageBox.Show("無印刷材料");
                            return true;
                        }
                        if ((tp.MCU.Sensor_State & bit_mask[4]) != 0)
                        {
                            MessageBox.Show("上蓋打開");
                            return true;
                        }
                        break;
                    case FWIDClass.ME_2_Series:
                        // Material 0, or material 3 with size below 6, is checked on bit 0, where
                        // a set bit means no tube material. Every other material is checked on bit
                        // 1, where a clear bit means no label or plate material.
                        if (Data.iMaterial == 0 ||
                            (Data.iMaterial == 3 &&
                            Data.iMTSize < 6))
                        {
                            if ((tp.MCU.Sensor_State & bit_mask[0]) != 0)
                            { MessageBox.Show("無印刷材料—套管"); return true; }
                        }
                        else
                        {
                            if ((tp.MCU.Sensor_State & bit_mask[1]) == 0)
                            { MessageBox.Show("無印刷材料—貼紙、銘版、扁平熱收縮套管"); return true; }

                            // 999 means the sensor pattern matched no size. A size mismatch only
                            // warns and does not block printing; 999 names no size in the warning.
                            ushort Check_MTSize_Tag = 999;

                            // Bits 3, 2 and 1 give the loaded size for material 1: 1,0,1 gives
                            // size 0, 1,1,0 gives size 1, and 0,1,1 gives size 2. A different size
                            // than the one chosen only warns and does not block printing.
                            if (Data.iMaterial == 1)
                            {
                                if ((tp.MCU.Sensor_State & bit_mask[3]) != 0 &&
                                    (tp.MCU.Sensor_State & bit_mask[2]) == 0 &&
                                    (tp.MCU.Sensor_State & bit_mask[1]) != 0)
                                    Check_MTSize_Tag = 0;
                                if ((tp.MCU.Sensor_State & bit_mask[3]) != 0 &&
                                    (tp.MCU.Sensor_State & bit_mask[2]) != 0 &&
                                    (tp.MCU.Sensor_State & bit_mask[1]) == 0)
                                    Check_MTSize_Tag = 1;
                                if ((tp.MCU.Sensor_State & bit_mask[3]) == 0 &&
                                    (tp.MCU.Sensor_State & bit_mask[2]) != 0 &&
                                    (tp.MCU.Sensor_State & bit_mask[1]) != 0)
                                    Check_MTSize_Tag = 2;

                                if (Data.iMTSize != Check_MTSize_Tag)
                                {
                                    MessageBox.Show("設定貼紙尺寸(" +
                                        cb_MTSize.Items[Data.iMTSize] +
                                        ")與裝置不同(" + 
                                        (Check_MTSize_Tag == 999 ? "" : cb_MTSize.Items[Check_MTSize_Tag]) +
                                        ")");
                                }
                            }

                            if (Data.iMaterial == 2)
                            {
                                // Material 2 uses a shifted table: 0,1,1 gives size 0, 1,0,1 gives
                                // size 1, and 1,1,0 gives size 2.
                                if ((tp.MCU.Sensor_State & bit_mask[3]) == 0 &&
                                    (tp.MCU.Sensor_State & bit_mask[2]) != 0 &&
                                    (tp.MCU.Sensor_State & bit_mask[1]) != 0)
                                    Check_MTSize_Tag = 0;
                                if ((tp.MCU.Sensor_State & bit_mask[3]) != 0 &&
                                    (tp.MCU.Sensor_State & bit_mask[2]) == 0 &&
                                    (tp.MCU.Sensor_State & bit_mask[1]) != 0)
                                    Check_MTSize_Tag = 1;
                                if ((tp.MCU.Sensor_State & bit_mask[3]) != 0 &&
                                    (tp.MCU.Sensor_State & bit_mask[2]) != 0 &&
                                    (tp.MCU.Sensor_State & bit_mask[1]) == 0)
                                    Check_MTSize_Tag = 2;

                                if (Data.iMTSize != Check_MTSize_Tag)
                                {
                                    MessageBox.Show("設定銘版尺寸(" +
                                        cb_MTSize.Items[Data.iMTSize] +
                                        ")與裝置不同(" +
                                        (Check_MTSize_Tag == 999 ? "" : cb_MTSize.Items[Check_MTSize_Tag]) +
                                        ")");
                                }
                            }
                        }
                        // Bit 5 is the lid sensor on ME_2 and blocks printing when set.
                        if ((tp.MCU.Sensor_State & bit_mask[5]) != 0)
                        {
                            MessageBox.Show("上蓋打開");
                            return true;
                        }
                        break;
                    default:
                        // An unknown firmware class shows a message but does not block printing by
                        // itself.
                        MessageBox.Show("FWIDClass Error Error" +
                            tp.MCU.iFWIDClass.ToString());
                        break;
                }
            }

            // Reached for every firmware class; an empty ribbon blocks printing.
            if (tp.MCU.dRibbon_Available_Percent <= 0)
            {
                MessageBox.Show("請更換新色帶");
                return true;
            }

            return false;
        }

        /// <summary>
        /// Prints one stored segment, expanding continuous numbering and multiple copies. A plain
        /// thermal-transfer segment on a tube printer, with no numbering and no font name, is
        /// passed directly, and the stored segment itself is handed over by ref.
        /// </summary>
        private void Print_One_Segment(TubePrinter tp, int iSeg, STMode STMode,
            Callback_PR_UpdatePanel Callback_PR_RUN = null)
        {
            if (tp.Printer_CoreType == Printer_CoreType.TubePrinter &&
                Data.dSeg[iSeg].iContType == (int)ContinuousType.Disable &&
                Data.dSeg[iSeg].PrintMode == PrintMode.THERMALTRANSFER &&
                string.IsNullOrEmpty(Data.dSeg[iSeg].Line[0].sFontName))
            {
                Print_One_Segment_SeqNum_Extend(tp, ref Data.dSeg[iSeg],
                    STMode, Callback_PR_RUN);
                return;
            }


            // The bitmap is taken off during serialization so the JSON template carries none, and
            // each copy starts without one. It is put back at the end.
            Bitmap Temp_Bitmap = Data.dSeg[iSeg].bmp;
            Data.dSeg[iSeg].bmp = null;
            // Each copy is deserialized fresh from this text, so replacing the number in one copy
            // leaves the template and the other copies unchanged.
            string sOneSeg_Json = JsonConvert.SerializeObject(Data.dSeg[iSeg], Formatting.Indented);
            int iContStart = 0;
            int iContStop = 0;
            int iContStep = 1;
            bool bZeroPadding = false;

            // Without numbering, start and stop stay 0 with step 1, so each loop below makes one
            // pass with iCont 0.
            if ((ContinuousType)Data.dSeg[iSeg].iContType != ContinuousType.Disable)
            {
                iCalc_Cont_DECStartStopStep(Data.dSeg[iSeg], out iContStart, out iContStop, out iContStep);
                // Zero padding is on when either the start or the stop text begins with "0".
                bZeroPadding = ((Data.dSeg[iSeg].sContStart.Substring(0, 1) == "0" ||
                    Data.dSeg[iSeg].sContStop.Substring(0, 1) == "0")) ? true : false;

                // A descending run is flipped to ascending negatives. From 5 down to 1 with step
                // 1, the step is -1, giving -5 to -1 step 1; ReplaceSeqContNumber drops the sign
                // and prints 5, 4, 3, 2, 1.
                if (iContStep < 0)
                {
                    iContStart = -iContStart;
                    iContStop = -iContStop;
                    iContStep = -iContStep;
                }
            }

            // Priority 0 prints all copies of one number before the next number: numbers 1 to 3
            // with 2 copies give 1,1,2,2,3,3. The other priority repeats the whole run for each
            // copy, giving 1,2,3,1,2,3.
            if (cb_PRPriority.SelectedIndex == 0)
                for (int iCont = iContStart;
                    iCont <= iContStop; iCont += iContStep)
                {
                    if (tp.bPrinting_flag_ForceStop)
                        break;

                    // The caller's STMode goes only to the last number, the one where another step
                    // would pass the stop. With -5 to -1, -1 is last because 0 > -1.
                    STMode _STMode = ((iCont + iContStep > iContStop) ? STMode : STMode.ROW);

                    Data_Seg OneSeg_Seq = JsonConvert.DeserializeObject<Data_Seg>(sOneSeg_Json);

                    ReplaceSeqContNumber(ref OneSeg_Seq, iCont, bZeroPadding);

                    if (tp.Printer_CoreType == Printer_CoreType.TubePrinter &&
                        Data.dSeg[iSeg].PrintMode == PrintMode.THERMALTRANSFER &&
                        string.IsNullOrEmpty(Data.dSeg[iSeg].Line[0].sFontName))
                    {
                        // On this tube path the copy keeps its iMultiple and is sent once; on
                        // other paths iMultiple is set to 1 and each copy is sent separately.
                        Print_One_Segment_SeqNum_Extend(tp, ref OneSeg_Seq, _STMode, Callback_PR_RUN);
                    }
                    else
                    {
                        OneSeg_Seq.iMultiple = 1;

                        for (int i = 0; i < Data.dSeg[iSeg].iMultiple; i++)
                        {
                            if (tp.bPrinting_flag_ForceStop)
                                break;

                            // Only the last copy of the last number carries the caller's STMode;
                            // every other send is ROW.
                            STMode __STMode = ((i == Data.dSeg[iSeg].iMultiple - 1) ? _STMode : STMode.ROW);

                            Print_One_Segment_SeqNum_Extend(tp, ref OneSeg_Seq, __STMode, Callback_PR_RUN);
                        }
                    }
                }
            else
                for (int i = 0; i < Data.dSeg[iSeg].iMultiple; i++)
                {
                    // Only the last number of the last pass carries the caller's STMode. A force
                    // stop ends the inner loop, and each later pass then exits at once.
                    STMode __STMode = ((i == Data.dSeg[iSeg].iMultiple - 1) ? STMode : STMode.ROW);

                    for (int iCont = iContStart;
                        iCont <= iContStop; iCont += iContStep)
                    {
                        if (tp.bPrinting_flag_ForceStop)
                            break;

                        STMode _STMode = ((iCont + iContStep > iContStop) ? __STMode : STMode.ROW);

                        Data_Seg OneSeg_Seq = JsonConvert.DeserializeObject<Data_Seg>(sOneSeg_Json);

                        ReplaceSeqContNumber(ref OneSeg_Seq, iCont, bZeroPadding);
                        OneSeg_Seq.iMultiple = 1;
                        Print_One_Segment_SeqNum_Extend(tp, ref OneSeg_Seq, _STMode, Callback_PR_RUN);
                    }
                }

            Data.dSeg[iSeg].bmp = Temp_Bitmap;
        }

        /// <summary>
        /// Turns the start and stop texts into integers: base 8, 10 or 16, or the code of the first
        /// character. HEX "0A" to "1F" gives 10 to 31, and CHAR "A" to "C" gives 65 to 67. Text
        /// that is not valid in its base throws from Convert.ToInt32. The step takes the segment's
        /// iContStep and is negated when start is above stop.
        /// </summary>
        private void iCalc_Cont_DECStartStopStep(Data_Seg OneSeg, out int iContStart, out int iContStop, out int iContStep)
        {
            switch (OneSeg.iContType)
            {
                case ContinuousMode.OCT:
                    iContStart = Convert.ToInt32(OneSeg.sContStart, 8);
                    iContStop = Convert.ToInt32(OneSeg.sContStop, 8);
                    break;
                case ContinuousMode.DEC:
                    iContStart = Convert.ToInt32(OneSeg.sContStart, 10);
                    iContStop = Convert.ToInt32(OneSeg.sContStop, 10);
                    break;
                case ContinuousMode.HEX:
                    iContStart = Convert.ToInt32(OneSeg.sContStart, 16);
                    iContStop = Convert.ToInt32(OneSeg.sContStop, 16);
                    break;
                case ContinuousMode.CHAR:
                    iContStart = iRetAsciiCode(OneSeg.sContStart);
                    iContStop = iRetAsciiCode(OneSeg.sContStop);
                    break;
                default:
                    iContStart = 0;
                    iContStop = 0;
                    break;
            }




            if (iContStart <= iContStop)
                iContStep = OneSeg.iContStep;
            else
                iContStep = -OneSeg.iContStep;
        }

        /// <summary>
        /// Returns the UTF-16 code of the first character, so "AB" gives 65; an empty string gives
        /// 0.
        /// </summary>
        private int iRetAsciiCode(string MyString)
        {
            if (MyString.Length == 0)
                return 0;

            if (MyString.Length > 1)
                MyString = MyString[0].ToString();

            return Convert.ToChar(MyString);
        }

        /// <summary>
        /// Writes number iCont into the first line whose sAttrib holds an "N", at the first "N"
        /// position only, then turns numbering off and recalculates the segment as plain text.
        /// </summary>
        private void ReplaceSeqContNumber(ref Data_Seg OneSeg, int iCont, bool bZeroPadding)
        {
            if (OneSeg.iContType == ContinuousMode.NONE)
                return;

            // Negative values come from the flipped descending runs in Print_One_Segment.
            if (iCont < 0) iCont = -iCont;

            int iLine = 0;

            for (iLine = 0; iLine < OneSeg.__iCalc_nLine; iLine++)
                if (OneSeg.Line[iLine].sAttrib.IndexOf("N") != -1)
                    break;

            if (iLine == OneSeg.__iCalc_nLine)
            {
                MessageBox.Show("Error: 有連續數字型態，屬性中沒有連續數字的位置N");
                return;
            }

            int iStartPosition = OneSeg.Line[iLine].sAttrib.IndexOf("N");
            string sReplaceValue = "";

            switch (OneSeg.iContType)
            {
                case ContinuousMode.OCT:
                    sReplaceValue = Convert.ToString(iCont, 8);
                    break;
                case ContinuousMode.DEC:
                    sReplaceValue = Convert.ToString(iCont, 10);
                    break;
                case ContinuousMode.HEX:
                    // Hex digits are upper case if any character of the start or stop text is
                    // upper case: "0A" to "1F" gives upper case, and "0a" to "ff" gives lower
                    // case.
                    if (bsContUpper(OneSeg.sContStart, OneSeg.sContStop))
                        sReplaceValue = Convert.ToString(iCont, 16).ToUpper();
                    else
                        sReplaceValue = Convert.ToString(iCont, 16).ToLower();
                    break;
                case ContinuousMode.CHAR:
                    if (char.IsUpper(Convert.ToChar(OneSeg.sContStart)) ||
                        char.IsUpper(Convert.ToChar(OneSeg.sContStop)))
                        sReplaceValue = Convert.ToChar(iCont).ToString().ToUpper();
                    else
                        sReplaceValue = Convert.ToChar(iCont).ToString().ToLower();
                    break;
                default:
                    break;
            }

            // Left-pads with zeros to __iCalc_ContMAXDigit: "7" with three digits becomes "007".
            // No more than six zeros can be added.
            if (bZeroPadding)
                sReplaceValue = ExtensionMethods.MyExtensions.Right(("000000" + sReplaceValue), OneSeg.__iCalc_ContMAXDigit);

            // The single marked character becomes the whole number. With text "P?", attribute "-N"
            // and number 12, the text becomes "P12".
            OneSeg.Line[iLine].sText = OneSeg.Line[iLine].sText.Substring(0, iStartPosition) +
                sReplaceValue + OneSeg.Line[iLine].sText.Substring(iStartPosition + 1);

            // The "N" is replaced by as many dashes as the number has characters, so text and
            // attribute stay the same length and no "N" is left to match again.
            OneSeg.Line[iLine].sAttrib = OneSeg.Line[iLine].sAttrib.Substring(0, iStartPosition) +
                (new string('-', sReplaceValue.Length)) + OneSeg.Line[iLine].sAttrib.Substring(iStartPosition + 1);

            // With numbering off and violations reset, the recalculation treats the copy as a
            // fixed-text segment.
            OneSeg.iContType = (int)ContinuousType.Disable;
            OneSeg.Violation = ViolationMode.NONE;
            TestViolation_and_CalcLength_Text(ref OneSeg);
            Calc_NOViolationData(ref OneSeg);
        }

        /// <summary>
        /// True if any character in the start or stop text is an upper-case letter; digits never
        /// count.
        /// </summary>
        private bool bsContUpper(string sContStart, string sContStop)
        {
            bool bCaseFlag = false;
            string sTestValue = sContStart + sContStop;

            for (int i = 0; i < sTestValue.Length; i++)
            {
                if (char.IsUpper(sTestValue, i))
                {
                    bCaseFlag = true;
                    break;
                }
            }

            return bCaseFlag;
        }

        /// <summary>
        /// Sends one prepared segment to the path for the printer type; any other type sends
        /// nothing.
        /// </summary>
        private void Print_One_Segment_SeqNum_Extend(TubePrinter tp, ref Data_Seg OneSeg, STMode STMode, Callback_PR_UpdatePanel Callback_PR_RUN = null)
        {
            if (tp.Printer_CoreType == Printer_CoreType.TubePrinter)
                Print_One_Segment_SeqNum_Extend_forTubePrinter(tp, ref OneSeg, STMode, Callback_PR_RUN);

            if (tp.Printer_CoreType == Printer_CoreType.LabelPrinter)
                Print_One_Segment_SeqNum_Extend_forLabelPrinter(tp, ref OneSeg, STMode, Callback_PR_RUN);
        }

        /// <summary>
        /// Renders the segment, converts it to printer text with Data_2_ZPLBMP, and writes it to
        /// the virtual output or a USB device.
        /// </summary>
        private void Print_One_Segment_SeqNum_Extend_forLabelPrinter(TubePrinter tp, ref Data_Seg OneSeg, STMode STMode, Callback_PR_UpdatePanel Callback_PR_RUN = null)
        {
            Bitmap Temp_Bitmap = OneSeg.bmp;

            // The rendered bitmap is only needed for this conversion. The caller's bitmap is put
            // back at the end, so the segment keeps its old image.
            GenSegBitmap_RUN_forData(ref OneSeg, false);

            string sZPLOneSeg = "";
            sZPLOneSeg += Data_2_ZPLBMP(OneSeg, "GFA_B64");

            if (tp.PortName == "Virtual")
                tp.swWriteLine(sZPLOneSeg);
            else
            {
                try
                {
                    UInt32 handle;

                    // Core index 3 opens the device with vendor 0xA5F and product 0xC6; every
                    // other core uses 0x479 and 0x55.
                    if (cb_Core.SelectedIndex == 3)
                        handle = Zenvorix_ETB.Zenvorix_libusb_open_device_with_vid_pid(0xA5F, 0xC6);
                    else
                        handle = Zenvorix_ETB.Zenvorix_libusb_open_device_with_vid_pid(0x479, 0x55);

                    if (handle == 0)
                        MessageBox.Show("handle == 0");

                    // Encoding.ASCII turns any character outside ASCII into "?", and a short
                    // transfer only shows a message.
                    byte[] outbuff = Encoding.ASCII.GetBytes(sZPLOneSeg);
                    int TransferredLength = Zenvorix_ETB.Zenvorix_libusb_bulk_transfer(handle, outbuff, outbuff.Length);
                    if (TransferredLength != outbuff.Length)
                        MessageBox.Show("送出長度錯誤");

                    // The device is opened and closed for every segment, so no handle is kept
                    // between segments.
                    Zenvorix_ETB.Zenvorix_libusb_close(handle);
                    handle = 0;
                }
                catch (Exception ex)
                {
                    // Any exception in the USB path is shown as a message, and printing goes on
                    // with the next segment.
                    MessageBox.Show("資料無法送出 " + ex.Message);
                }
            }

            OneSeg.bmp = Temp_Bitmap;
        }

        #endregion
    }
    
}
