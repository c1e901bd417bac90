using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ExcelDataReader;
using Newtonsoft.Json;
using static TellaZo.Zenvorix_Language;

namespace GarleDor
{
    public partial class Zenvorix_ETB
    {
        /// <summary>
        /// Rebuilds the grid from Data.dSeg: one row per segment before the new-row placeholder.
        /// Callers that already hold segments set RowsAddedMode to FileLoading, so the added rows
        /// do not create segments again.
        /// </summary>
        public void Data_2_dataGridView1()
        {
            // The grid is rebuilt from Data, so an open edit is dropped first: Mono's Rows.Clear
            // would commit an edit of the new row, which adds a row in the middle of the clear.
            dataGridView1.CancelEdit();
            dataGridView1.Rows.Clear();
            if (Data.dSeg.Length != 0) dataGridView1.Rows.Add(Data.dSeg.Length);
            for (int i = 0; i < Data.dSeg.Length; i++) Data_2_dataGridView1(i);
        }

        /// <summary>
        /// Rewrites every cell of row iSeg except the checkbox. The cell being edited keeps what
        /// the user is typing.
        /// </summary>
        public void Data_2_dataGridView1(int iSeg)
        {
            foreach (DataGridViewColumn column in dataGridView1.Columns)
            {
                if (column.Name == "col_CheckBox") continue;
                if (dataGridView1.IsCurrentCellInEditMode && dataGridView1.CurrentCell.RowIndex == iSeg &&
                    dataGridView1.CurrentCell.ColumnIndex == column.Index) continue;
                Data_2_dataGridView1(iSeg, column.Name);
            }
        }

        /// <summary>
        /// Writes one cell from Data.dSeg[iSeg], in the form Update_Data reads back: "Auto" for
        /// font size or length 0, the length in mm with one decimal, combo cells as one of their
        /// items.
        /// </summary>
        public void Data_2_dataGridView1(int iSeg, string column_Name)
        {
            Data_Seg OneSeg = Data.dSeg[iSeg];
            DataGridViewCell cell = dataGridView1.Rows[iSeg].Cells[column_Name];

            // col_Line1_Text .. col_Line4_CharSpace: the digit picks the line.
            if (column_Name.StartsWith("col_Line"))
            {
                Data_Seg_Line OneLine = OneSeg.Line[column_Name[8] - '1'];
                if (column_Name.EndsWith("_Text")) cell.Value = OneLine.sText;
                else if (column_Name.EndsWith("_FontSize")) cell.Value = OneLine.iFontSize == 0 ? sLang("Auto") : OneLine.iFontSize.ToString();
                else if (column_Name.EndsWith("_CharWidth")) cell.Value = sCW[OneLine.iCharWidth];
                else if (column_Name.EndsWith("_CharSpace")) cell.Value = sCharSpacepixel_2_mm(OneLine.iCharSpace);
                return;
            }

            switch (column_Name)
            {
                case "col_Sequence":
                    cell.Value = (iSeg + 1).ToString();
                    break;
                case "col_SegLength":
                    // Stored in 0.1 mm, shown in mm.
                    cell.Value = OneSeg.iSegLength == 0 ? sLang("Auto") : (OneSeg.iSegLength / 10.0).ToString("F1");
                    break;
                case "col_Copies":
                    cell.Value = OneSeg.iMultiple.ToString();
                    break;
                case "col_LS":
                    // The line-spacing column holds the untranslated captions, 0/3/6/9 px.
                    cell.Value = sLS_ORG[OneSeg.iCharVSpace / 3];
                    break;
                case "col_CharHV":
                    cell.Value = sHV[OneSeg.iCharHV];
                    break;
                case "col_FrameType":
                    cell.Value = sFT[OneSeg.iBorder];
                    break;
            }
        }

        /// <summary>
        /// Sums the segments chosen for printing (all, the range t_start..t_end, or the ticked
        /// rows) into Set_Length, and shows the length of one set and of all t_Sets sets.
        /// </summary>
        public void Reflash_panel_print()
        {
            // The print-panel inputs can change before Initial(Form) has found the controls.
            if (dataGridView1 == null) return;

            int iFirst = 0, iLast = Data.dSeg.Length - 1;
            if (r_print_range.Checked)
            {
                // t_start..t_end are 1-based, as b_Print_Click reads them.
                int.TryParse(t_start.Text, out iFirst); iFirst--;
                int.TryParse(t_end.Text, out iLast); iLast--;
            }

            int iPR_OneSet_Seg = 0;
            uint lSegLength_OneSet_mmd10 = 0;
            for (int i = Math.Max(iFirst, 0); i <= iLast && i < Data.dSeg.Length; i++)
            {
                if (r_print_checked.Checked && !Convert.ToBoolean(dataGridView1.Rows[i].Cells["col_CheckBox"].Value)) continue;

                // A counter prints every copy once per counter value.
                iPR_OneSet_Seg += Data.dSeg[i].iMultiple * (Data.dSeg[i].iContType != ContinuousMode.NONE ? Data.dSeg[i].__iCalc_ContMul : 1);
                lSegLength_OneSet_mmd10 += Data.dSeg[i].__lCalc_TTL_PRLength_mmd10;
            }
            Set_Length = new Set_Length { iPR_OneSet_Seg = iPR_OneSet_Seg, lSegLength_OneSet_mmd10 = lSegLength_OneSet_mmd10 };

            int iSets; int.TryParse(t_Sets.Text, out iSets);
            int iCompensation; int.TryParse(t_Compensation.Text, out iCompensation);

            // The compensation (mm) is spread over each set; with c_NoFCBetweenSet a 20 mm blank
            // goes between two sets.
            long lTotal_mmd10 = (long)iSets * (lSegLength_OneSet_mmd10 + iCompensation * 10);
            if (c_NoFCBetweenSet.Checked && iSets > 1) lTotal_mmd10 += (iSets - 1) * 200;

            l_PerSet2.Text = (lSegLength_OneSet_mmd10 / 10.0).ToString("F1") + " mm";
            l_Total2.Text = (lTotal_mmd10 / 10.0).ToString("F1") + " mm";
        }

        /// <summary>
        /// Shows the ribbon level last read from the printer.
        /// </summary>
        public void Reflash_Ribbon_Available_Percent(TubePrinter tp)
        {
            // An editor opened with a printer present gets "TP++" in Load, before Initial(Form)
            // has found the label.
            if (l_Available2 == null) return;
            l_Available2.Text = tp.MCU.dRibbon_Available_Percent.ToString("F1") + "%";
        }

        /// <summary>
        /// FI → Data after FileLoad_Json_ETB: segments with their attribute marks, fonts, barcodes
        /// and no-cut flag, the pictures, then the document settings into Data and into the
        /// settings combo boxes. RowsAddedMode is FileLoading here.
        /// </summary>
        private void FI_2_Data_Format()
        {
            // A cell still in edit mode (the new-row placeholder of an empty editor) is committed
            // while Data is still the old document; committed later, it would overwrite the
            // segment loaded into that row.
            dataGridView1.EndEdit();

            Data.dSeg = new Data_Seg[FI.SG.Length];
            for (int i = 0; i < FI.SG.Length; i++)
            {
                FI_Segment SG = FI.SG[i];
                Data.dSeg[i] = new Data_Seg(SG);

                string[] sAttrib = sTA_Lines(SG);
                for (int j = 0; j < SG.L.Length && j < MAX_LINE; j++)
                {
                    Data.dSeg[i].Line[j].sAttrib = sAttrib[j];
                    Data.dSeg[i].Line[j].sFontName = SG.L[j].FN;
                    Data.dSeg[i].Line[j].iBold = SG.L[j].BO;
                    Data.dSeg[i].Line[j].iItalic = SG.L[j].IT;
                    Data.dSeg[i].Line[j].BarCode = SG.L[j].BC == null ? null : new Data_Seg_Line_BarCode
                    {
                        sFormat = SG.L[j].BC.FMT,
                        iHeight = SG.L[j].BC.H,
                        iWidth = SG.L[j].BC.W,
                        iFontSize = SG.L[j].BC.FS
                    };
                }
                Data.dSeg[i].bNoCutNoLine = SG.NC;
                Data.dSeg[i].Calc_nLine();
            }
            Data.iNSG = (ushort)Data.dSeg.Length;

            Data.dPictures = FI.PIC == null ? null : FI.PIC.Select(P => new Data_Set.Picture(P.FileName, P.Base64)).ToArray();

            // Material 2's cut-mark list has no half-cut item: stored 2/3 are list items 1/2. The
            // material handler maps Data.iHCutMethod onto cb_SegMark while a file loads, so it
            // holds the stored value before the material is set.
            ushort iSegMark = (ushort)((FI.MT == 2 && FI.ED >= 2) ? FI.ED - 1 : FI.ED);
            Data.iHCutMethod = FI.ED;

            // A connected printer has set the core and disabled the box; the file's core then
            // stays unapplied.
            if (RensaRel.frm_Main.TP.Length == 0)
            {
                cb_Core.SelectedIndex = FI.CO;
                Data.iCore = FI.CO;
            }
            cb_Material.SelectedIndex = FI.MT;
            Data.iMaterial = FI.MT;

            Data.iHCutMethod = FI.ED;
            cb_SegMark.SelectedIndex = iSegMark;

            cb_MTSize.SelectedIndex = FI.MS;
            Data.iMTSize = FI.MS;

            cb_PRPriority.SelectedIndex = FI.DU;
            Data.iDuplMethod = FI.DU;

            cb_69Style.SelectedIndex = FI.CS69;
            Data.iCS69 = FI.CS69;
            cb_IJStyle.SelectedIndex = FI.CSIJ;
            Data.iCSIJ = FI.CSIJ;
            cb_Align.SelectedIndex = FI.AL;
            Data.iAlignAL = FI.AL;

            Data.iSLMIN = FI.SLMIN;
        }

        /// <summary>
        /// The part of TA that belongs to each line of TX; null for a line where TA has nothing,
        /// and layout then fills in '-'.
        /// </summary>
        private string[] sTA_Lines(FI_Segment SG)
        {
            string[] lines = SG.TX.Split('\n');
            string[] sAttrib = new string[lines.Length];
            int iOffset = 0;
            for (int j = 0; j < lines.Length; j++)
            {
                if (SG.TA != null && iOffset < SG.TA.Length)
                    sAttrib[j] = SG.TA.Substring(iOffset, Math.Min(lines[j].Length, SG.TA.Length - iOffset));
                iOffset += lines[j].Length + 1;
            }
            return sAttrib;
        }

        /// <summary>
        /// Import: appends FI.SG after the existing segments. Each new segment takes its formats
        /// from the segment before it (Data.Add) and only its texts and marks from the file.
        /// </summary>
        private void FI_2_Data_Append_NoFormat(string sVersion)
        {
            // As in FI_2_Data_Format: the placeholder row being edited becomes the first new
            // segment, so its edit is committed first.
            dataGridView1.EndEdit();

            int iFirst = Data.dSeg.Length;
            Data.Add(FI.SG.Length);

            for (int i = 0; i < FI.SG.Length; i++)
            {
                Data_Seg OneSeg = Data.dSeg[iFirst + i];
                string[] lines = FI.SG[i].TX.Split('\n');
                string[] sAttrib = sTA_Lines(FI.SG[i]);
                for (int j = 0; j < lines.Length && j < MAX_LINE; j++)
                {
                    OneSeg.Line[j].sText = lines[j];
                    OneSeg.Line[j].sAttrib = sAttrib[j];
                }
                OneSeg.Calc_nLine();
            }

            // The document is modified, as an edit through Update_Data marks it.
            if (!bDataChange_For_Save)
            {
                bDataChange_For_Save = true;
                UpdateToolStripMenuItem((sFilePath) + sFileName + "*");
            }
        }

        /// <summary>
        /// Data → FI → indented JSON at sFilename (the .ETB file FileLoad_Json reads). All six
        /// lines of every segment are written, so the formats of empty lines survive.
        /// </summary>
        public void FileSave_Json(string sFilename, bool bFlag)
        {
            // Font size, length, copies and combo cells reach Data only when the edit ends.
            dataGridView1.EndEdit();

            FI = new FI_Set();
            FI.CO = Data.iCore;
            FI.MT = Data.iMaterial;
            FI.MS = Data.iMTSize;
            FI.ED = Data.iHCutMethod;
            FI.DU = (ushort)cb_PRPriority.SelectedIndex;
            FI.CS69 = Data.iCS69;
            FI.CSIJ = Data.iCSIJ;
            FI.AL = Data.iAlignAL;
            FI.SLMIN = Data.iSLMIN;

            FI.SG = new FI_Segment[Data.dSeg.Length];
            for (int i = 0; i < Data.dSeg.Length; i++)
            {
                Data_Seg OneSeg = Data.dSeg[i];
                FI_Segment SG = new FI_Segment
                {
                    MU = OneSeg.iMultiple,
                    SL = OneSeg.iSegLength,
                    LS = OneSeg.iCharVSpace,
                    BFT = OneSeg.iBorder,
                    CSLO = OneSeg.iCharHV,
                    INV = OneSeg.iInverse,
                    CN = OneSeg.iContType,
                    CA = OneSeg.sContStart,
                    CZ = OneSeg.sContStop,
                    CSTP = OneSeg.iContStep,
                    NC = OneSeg.bNoCutNoLine,
                    L = new FI_Line[MAX_LINE]
                };

                string[] sText = new string[MAX_LINE];
                string[] sAttrib = new string[MAX_LINE];
                for (int j = 0; j < MAX_LINE; j++)
                {
                    Data_Seg_Line OneLine = OneSeg.Line[j];
                    sText[j] = OneLine.sText ?? "";
                    // One mark per character: padded with '-' or cut to the text.
                    sAttrib[j] = (OneLine.sAttrib ?? "").PadRight(sText[j].Length, '-').Substring(0, sText[j].Length);

                    SG.L[j] = new FI_Line
                    {
                        CSFS = OneLine.iFontSize,
                        CSCW = OneLine.iCharWidth,
                        CSLS = OneLine.iCharSpace,
                        FN = OneLine.sFontName,
                        BO = OneLine.iBold,
                        IT = OneLine.iItalic,
                        BC = OneLine.BarCode == null ? null : new FI_BarCode
                        {
                            FMT = OneLine.BarCode.sFormat,
                            H = OneLine.BarCode.iHeight,
                            W = OneLine.BarCode.iWidth,
                            FS = OneLine.BarCode.iFontSize
                        }
                    };
                }
                // The '-' between two marks stands at the '\n' between the two texts.
                SG.TX = string.Join("\n", sText);
                SG.TA = string.Join("-", sAttrib);
                FI.SG[i] = SG;
            }
            FI.NSG = (ushort)FI.SG.Length;

            FI.PIC = Data.dPictures == null ? new FI_Picture[0] : Data.dPictures.Select(P => new FI_Picture { FileName = P.FileName, Base64 = P.Base64 }).ToArray();

            File.WriteAllText(sFilename, JsonConvert.SerializeObject(FI, Formatting.Indented));
        }

        /// <summary>
        /// Import "V2", Excel csv: quoted fields may hold ',', "" and line breaks. One record is
        /// one segment, field k its line k; a line break inside a field starts a new line there.
        /// Encoding from the BOM, else UTF-8.
        /// </summary>
        private void FileLoad_CSV_Ver2(string sFilename)
        {
            try
            {
                List<FI_Segment> SG = new List<FI_Segment>();
                using (Stream stream = File.Open(sFilename, FileMode.Open, FileAccess.Read))
                using (IExcelDataReader reader = ExcelReaderFactory.CreateCsvReader(stream, new ExcelReaderConfiguration { FallbackEncoding = Encoding.UTF8, AutodetectSeparators = new[] { ',' } }))
                {
                    while (reader.Read())
                    {
                        string[] sField = new string[reader.FieldCount];
                        // A line's text holds no line break: TX separates lines with '\n', so a
                        // break inside a cell is kept as one.
                        for (int c = 0; c < reader.FieldCount; c++)
                            sField[c] = Convert.ToString(reader.GetValue(c)).Replace("\r\n", "\n").Replace('\r', '\n');

                        // Records with only empty fields are skipped, as Ver1 drops blank lines.
                        if (sField.All(s => s == "")) continue;

                        FI_Segment OneSG = new FI_Segment();
                        OneSG.TX = string.Join("\n", sField);
                        OneSG.TA = new string('-', OneSG.TX.Length);
                        SG.Add(OneSG);
                    }
                }

                FI = new FI_Set();
                FI.SG = SG.ToArray();
                FI.NSG = (ushort)FI.SG.Length;
            }
            catch (Exception exc)
            {
                // Same messages as FileLoad_CSV_Ver1.
                if (exc.HResult == -2147024858)
                    MessageBox.Show("EOF");
                if (exc.HResult != -2147024894 && exc.HResult != -2147024858)
                    MessageBox.Show("ImportError:" + exc.Message);
            }
        }

        /// <summary>
        /// Import3 preview: every sheet of a csv, xls or xlsx file as a table of text, all rows
        /// including the first. Key = sheet name (the file name for csv). Throws on failure.
        /// </summary>
        public Dictionary<string, DataTable> FileLoad_CSV_Ver3(string sFilename)
        {
            Dictionary<string, DataTable> result = new Dictionary<string, DataTable>();
            bool bCsv = Path.GetExtension(sFilename).ToLower() == ".csv";

            using (Stream stream = File.Open(sFilename, FileMode.Open, FileAccess.Read))
            using (IExcelDataReader reader = bCsv
                ? ExcelReaderFactory.CreateCsvReader(stream, new ExcelReaderConfiguration { FallbackEncoding = Encoding.UTF8, AutodetectSeparators = new[] { ',' } })
                : ExcelReaderFactory.CreateReader(stream))
            {
                do
                {
                    List<string[]> rows = new List<string[]>();
                    int nColumn = 0;
                    while (reader.Read())
                    {
                        string[] row = new string[reader.FieldCount];
                        for (int c = 0; c < reader.FieldCount; c++) row[c] = Convert.ToString(reader.GetValue(c));
                        rows.Add(row);
                        nColumn = Math.Max(nColumn, row.Length);
                    }

                    // Every row gets the same number of text columns; missing cells are "".
                    DataTable dt = new DataTable();
                    for (int c = 0; c < nColumn; c++) dt.Columns.Add("Column" + (c + 1), typeof(string));
                    foreach (string[] row in rows)
                    {
                        DataRow dr = dt.NewRow();
                        for (int c = 0; c < nColumn; c++) dr[c] = c < row.Length ? row[c] : "";
                        dt.Rows.Add(dr);
                    }

                    string sName = string.IsNullOrEmpty(reader.Name) ? Path.GetFileNameWithoutExtension(sFilename) : reader.Name;
                    result[sName] = dt;
                } while (reader.NextResult());
            }
            return result;
        }
    }
}
