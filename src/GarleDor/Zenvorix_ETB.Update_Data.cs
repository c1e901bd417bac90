/*
 * Keeps the segment grid and the in-memory segments in Data.dSeg in step. A cell edit enters
 * through Update_Data, which marks the file dirty and parses the cell text back into numbers by
 * looking it up in the localized arrays sCW, sLS, sHV and sFT. It can copy a line setting down to
 * later empty lines, then reruns the violation check. That check works out the printable area from
 * the selected printer core, follows either a barcode path or a text path, colours the row, and
 * refreshes the print panel on success unless a file is loading. Cells hold localized display
 * strings, so a language change must rebuild those arrays and the combo items before the cell
 * values are rewritten.
 */
using RensaRel;
using GarleDor;
using System;
using System.Windows.Forms;
using static TellaZo.Zenvorix_Language;

namespace GarleDor
{
    public partial class Zenvorix_ETB
    {
        /// <summary>
        /// Redraws the grid in the current language without changing segment data. It reloads the
        /// four localized arrays from their _ORG keys, rebuilds the combo item lists, and then
        /// rewrites each row's language-dependent cells from the stored indices. The arrays must be
        /// reloaded first, because Update_Data and the _2_index look-ups compare cell text against
        /// these same arrays.
        /// </summary>
        public void Data_2_dataGridView1_UpdateLanguageOnly()
        {
            if (dataGridView1 == null) return;

            // Commits any pending cell edit, so the editing control is not left holding
            // old-language text while the item lists below are replaced.
            dataGridView1.EndEdit();

            // sCW is overwritten in place. The Items[i] assignments need each c_LineN_CharWidth
            // list to already hold at least sCW.Length entries.
            for (int i = 0; i < sCW.Length; i++) sCW[i] = sLang(sCW_ORG[i]);
            for (int i = 0; i < sCW.Length; i++)
            {
                c_Line1_CharWidth.Items[i] = sCW[i];
                c_Line2_CharWidth.Items[i] = sCW[i];
                c_Line3_CharWidth.Items[i] = sCW[i];
                c_Line4_CharWidth.Items[i] = sCW[i];
            }
            // sLS holds five positions, and iCharSpacemm_2_pixel turns those positions into stored
            // char-space values.
            for (int i = 0; i < sLS.Length; i++) sLS[i] = sLang(sLS_ORG[i]);
            for (int i = 0; i < sLS.Length; i++)
            {
                c_Line1_CharSpace.Items[i] = sLS[i];
                c_Line2_CharSpace.Items[i] = sLS[i];
                c_Line3_CharSpace.Items[i] = sLS[i];
                c_Line4_CharSpace.Items[i] = sLS[i];
            }
            // The HV and frame-type columns are cleared and refilled rather than updated by
            // position. The null checks skip a column that does not exist.
            for (int i = 0; i < sHV.Length; i++) sHV[i] = sLang(sHV_ORG[i]);
            if (col_CharHV != null)
            {
                col_CharHV.Items.Clear();
                col_CharHV.Items.AddRange(sHV);
            }

            for (int i = 0; i < sFT.Length; i++) sFT[i] = sLang(sFT_ORG[i]);
            if (col_FrameType != null)
            {
                col_FrameType.Items.Clear();
                col_FrameType.Items.AddRange(sFT);
            }

            // 콤보박스 재정렬
            foreach (DataGridViewColumn column in dataGridView1.Columns)
            {
                // Any combo column whose name contains CharWidth, which takes in each line's width
                // column, is refilled here from localized literal keys. This runs after the
                // c_LineN_CharWidth updates above, so these lists are what the grid ends up with.
                if (column is DataGridViewComboBoxColumn && column.Name.Contains("CharWidth"))
                {
                    DataGridViewComboBoxColumn c = column as DataGridViewComboBoxColumn;
                    c.Items.Clear();
                    c.Items.AddRange(sLang("75%"), sLang("100%"), sLang("150%"));
                }
            }
            foreach (DataGridViewColumn column in dataGridView1.Columns)
            {
                // Three entries, one for each iCharHV value from 0 to 2 that iCharHV_2_index can
                // return.
                if (column is DataGridViewComboBoxColumn && column.Name == "col_CharHV")
                {
                    DataGridViewComboBoxColumn c = column as DataGridViewComboBoxColumn;
                    c.Items.Clear();
                    c.Items.AddRange(sLang("CharHV_Horizontal"), sLang("CharHV_VerticalType1"), sLang("CharHV_VerticalType2"));
                }
            }
            foreach (DataGridViewColumn column in dataGridView1.Columns)
            {
                // Eight entries, matching the eight positions from 0 to 7 that iBorder_2_index
                // checks.
                if (column is DataGridViewComboBoxColumn && column.Name == "col_FrameType")
                {
                    DataGridViewComboBoxColumn c = column as DataGridViewComboBoxColumn;
                    c.Items.Clear();
                    c.Items.AddRange(sLang("FrameType_None"), sLang("FrameType_UnderLine"),
                                  sLang("FrameType_Square"), sLang("FrameType_Roundedbox"),
                                  sLang("FrameType_CutCornerBox"), sLang("FrameType_DoubleArrowFrame"),
                                   sLang("FrameType_RightArrowBox"), sLang("FrameType_LeftArrowBox"));
                }
            }
            foreach (DataGridViewColumn column in dataGridView1.Columns)
            {
                // Five entries. Positions 0 to 4 map to stored values 0, 3, 6, 9 and 1 through
                // iCharSpacemm_2_pixel.
                if (column is DataGridViewComboBoxColumn && column.Name.Contains("CharSpace"))
                {
                    DataGridViewComboBoxColumn c = column as DataGridViewComboBoxColumn;
                    c.Items.Clear();
                    c.Items.AddRange(sLang("0.00 mm"), sLang("0.25 mm"), sLang("0.50 mm"), sLang("0.75 mm"),
                                      sLang("CharSpace_Foreign"));
                }
            }

            // Cells are rewritten only after every item list is rebuilt, so a new combo cell value
            // can match its column's items; DataGridView raises DataError for a combo value that
            // is not in Items. This loop needs one grid row per segment.
            for (int i = 0; i < Data.dSeg.Length; i++) Data_2_dataGridView1_UpdateLanguageOnly_FieldData(i);
        }

        /// <summary>
        /// Writes the language-dependent cells of row i from segment i. Font size and segment
        /// length are written only when they are 0, as the localized Auto text; a numeric size is
        /// left as the cell already shows it. Width, HV and frame type index straight into sCW, sHV
        /// and sFT, so for example iCharWidth 2 shows sCW[2]. A stored index past the end of the
        /// array throws IndexOutOfRangeException.
        /// </summary>
        public void Data_2_dataGridView1_UpdateLanguageOnly_FieldData(int i)
        {
            if (Data.dSeg[i].Line[0].iFontSize == 0)
                dataGridView1.Rows[i].Cells["col_Line1_FontSize"].Value = sLang("Auto");
            dataGridView1.Rows[i].Cells["col_Line1_CharWidth"].Value = sCW[Data.dSeg[i].Line[0].iCharWidth];
            // Char space goes through the reverse table: a stored 3 shows sLS[1], and a stored 1
            // shows sLS[4].
            dataGridView1.Rows[i].Cells["col_Line1_CharSpace"].Value = sCharSpacepixel_2_mm(Data.dSeg[i].Line[0].iCharSpace);

            if (Data.dSeg[i].Line[1].iFontSize == 0)
                dataGridView1.Rows[i].Cells["col_Line2_FontSize"].Value = sLang("Auto");
            dataGridView1.Rows[i].Cells["col_Line2_CharWidth"].Value = sCW[Data.dSeg[i].Line[1].iCharWidth];
            dataGridView1.Rows[i].Cells["col_Line2_CharSpace"].Value = sCharSpacepixel_2_mm(Data.dSeg[i].Line[1].iCharSpace);

            if (Data.dSeg[i].Line[2].iFontSize == 0)
                dataGridView1.Rows[i].Cells["col_Line3_FontSize"].Value = sLang("Auto");
            dataGridView1.Rows[i].Cells["col_Line3_CharWidth"].Value = sCW[Data.dSeg[i].Line[2].iCharWidth];
            dataGridView1.Rows[i].Cells["col_Line3_CharSpace"].Value = sCharSpacepixel_2_mm(Data.dSeg[i].Line[2].iCharSpace);

            if (Data.dSeg[i].Line[3].iFontSize == 0)
                dataGridView1.Rows[i].Cells["col_Line4_FontSize"].Value = sLang("Auto");
            dataGridView1.Rows[i].Cells["col_Line4_CharWidth"].Value = sCW[Data.dSeg[i].Line[3].iCharWidth];
            dataGridView1.Rows[i].Cells["col_Line4_CharSpace"].Value = sCharSpacepixel_2_mm(Data.dSeg[i].Line[3].iCharSpace);

            dataGridView1.Rows[i].Cells["col_CharHV"].Value = sHV[Data.dSeg[i].iCharHV];
            dataGridView1.Rows[i].Cells["col_FrameType"].Value = sFT[Data.dSeg[i].iBorder];
            if (Data.dSeg[i].iSegLength == 0)
                dataGridView1.Rows[i].Cells["col_SegLength"].Value = sLang("Auto");
        }

        /// <summary>
        /// Copies one edited cell of row i into segment i, then rechecks that segment. The first
        /// guard lets i equal Rows.Count through, and the second then needs a matching segment to
        /// exist.
        /// </summary>
        public void Update_Data(int i, string column_Name)
        {
            if (dataGridView1 == null) return;
            if (i > dataGridView1.Rows.Count) return;
            if (i >= Data.dSeg.Length) return;

            // Only the first edit after a clean state sets the flag and passes the file name with
            // "*" appended to UpdateToolStripMenuItem. Later edits skip this.
            if (!bDataChange_For_Save)
            {
                bDataChange_For_Save = true;
                UpdateToolStripMenuItem((sFilePath) + sFileName + "*");
            }

            // Resetting to NONE here makes the check at the end run again for this segment after
            // any change.
            Data.dSeg[i].Violation = ViolationMode.NONE;
            switch (column_Name)
            {
                case "col_SegLength":
                    // Auto is compared as localized text, so this depends on the cell holding the
                    // string from the current language.
                    if (Convert.ToString(dataGridView1.Rows[i].Cells[column_Name].Value) != sLang("Auto"))
                    {
                        var temp = dataGridView1.Rows[i].Cells[column_Name].Value;
                        // The cell holds millimetres, and the stored value is tenths of a
                        // millimetre, which matches the /254 and DPI conversion in the length
                        // check. So "35.5" stores 355, and a null cell stores 200.
                        // Convert.ToUInt16 rounds to the nearest value and throws
                        // OverflowException for a negative result or one above 65535.
                        Data.dSeg[i].iSegLength = Convert.ToUInt16(temp == null ? 200 : Convert.ToDouble(temp) * 10);
                    }
                    else
                    {
                        Data.dSeg[i].iSegLength = 0;
                    }
                    break;
                case "col_Copies":
                    // iMultiple later multiplies the total print length in the barcode path.
                    Data.dSeg[i].iMultiple = Convert.ToUInt16(dataGridView1.Rows[i].Cells[column_Name].Value);
                    break;
                case "col_LS":
                    // The col_LS cell uses the same char-space table as the per-line columns but
                    // stores into the segment's iCharVSpace.
                    Data.dSeg[i].iCharVSpace = iCharSpacemm_2_pixel(dataGridView1.Rows[i].Cells[column_Name].Value.ToString());
                    break;
                case "col_CharHV":
                    // Text that matches no array entry stores index 0.
                    Data.dSeg[i].iCharHV = iCharHV_2_index(dataGridView1.Rows[i].Cells[column_Name].Value.ToString());
                    break;
                case "col_FrameType":
                    Data.dSeg[i].iBorder = iBorder_2_index(dataGridView1.Rows[i].Cells[column_Name].Value.ToString());
                    break;
                case "col_Line1_Text":
                    // A null cell becomes an empty string. Empty text on a later line is what
                    // allows Update_FontSize, Update_CharWidth and Update_CharSpace to copy a
                    // setting down onto it.
                    if (dataGridView1.Rows[i].Cells[column_Name].Value == null) Data.dSeg[i].Line[0].sText = "";
                    else Data.dSeg[i].Line[0].sText = dataGridView1.Rows[i].Cells[column_Name].Value.ToString();
                    break;
                case "col_Line1_FontSize":
                    // The raw cell object is passed on, since Update_FontSize handles null and the
                    // Auto text itself.
                    Update_FontSize(i, 0, dataGridView1.Rows[i].Cells[column_Name].Value);
                    break;
                case "col_Line1_CharWidth":
                    Update_CharWidth(i, 0, column_Name);
                    break;
                case "col_Line1_CharSpace":
                    Update_CharSpace(i, 0, column_Name);
                    break;
                case "col_Line2_Text":
                    if (dataGridView1.Rows[i].Cells[column_Name].Value == null) Data.dSeg[i].Line[1].sText = "";
                    else Data.dSeg[i].Line[1].sText = dataGridView1.Rows[i].Cells[column_Name].Value.ToString();
                    break;
                case "col_Line2_FontSize":
                    Update_FontSize(i, 1, dataGridView1.Rows[i].Cells[column_Name].Value);
                    break;
                case "col_Line2_CharWidth":
                    Update_CharWidth(i, 1, column_Name);
                    break;
                case "col_Line2_CharSpace":
                    Update_CharSpace(i, 1, column_Name);
                    break;
                case "col_Line3_Text":
                    if (dataGridView1.Rows[i].Cells[column_Name].Value == null) Data.dSeg[i].Line[2].sText = "";
                    else Data.dSeg[i].Line[2].sText = dataGridView1.Rows[i].Cells[column_Name].Value.ToString();
                    break;
                case "col_Line3_FontSize":
                    Update_FontSize(i, 2, dataGridView1.Rows[i].Cells[column_Name].Value);
                    break;
                case "col_Line3_CharWidth":
                    Update_CharWidth(i, 2, column_Name);
                    break;
                case "col_Line3_CharSpace":
                    Update_CharSpace(i, 2, column_Name);
                    break;
                case "col_Line4_Text":
                    if (dataGridView1.Rows[i].Cells[column_Name].Value == null) Data.dSeg[i].Line[3].sText = "";
                    else Data.dSeg[i].Line[3].sText = dataGridView1.Rows[i].Cells[column_Name].Value.ToString();
                    break;
                case "col_Line4_FontSize":
                    Update_FontSize(i, 3, dataGridView1.Rows[i].Cells[column_Name].Value);
                    break;
                case "col_Line4_CharWidth":
                    Update_CharWidth(i, 3, column_Name);
                    break;
                case "col_Line4_CharSpace":
                    Update_CharSpace(i, 3, column_Name);
                    break;
                default:
                    break;
            }
            // The line count is updated before the check. Violation was set to NONE above, so the
            // check runs unless Calc_nLine has set COMPLETEOK.
            Data.dSeg[i].Calc_nLine();
            if (Data.dSeg[i].Violation != ViolationMode.COMPLETEOK) TestViolation_and_CalcLength(i);
        }

        /// <summary>
        /// Parses the cell value and applies it. Auto becomes 0, a number is rounded (for example
        /// "12.6" gives 13), and null gives 4. Moving a line between Auto and a fixed size moves
        /// every line of the segment with it; otherwise only this line changes, and the new size is
        /// copied down to later lines when all of them have empty text.
        /// </summary>
        void Update_FontSize(int iSeg, int iLine, object oCSFS)
        {
            if (oCSFS != null) oCSFS = Convert.ToUInt16(oCSFS.ToString() == sLang("Auto") ? (object)0 : Convert.ToDouble(oCSFS));
            oCSFS = Convert.ToUInt16(oCSFS == null ? (object)4 : oCSFS);
            ushort iTemp = Convert.ToUInt16(oCSFS);

            if (Data.dSeg[iSeg].Line[iLine].iFontSize == 0 && iTemp != 0)
            {
                for (int i = 0; i < MAX_LINE; i++) Data.dSeg[iSeg].Line[i].iFontSize = iTemp;
                for (int i = 0; i < 4; i++)
                {
                    if (i != iLine) Data_2_dataGridView1(iSeg, "col_Line" + (i + 1) + "_FontSize");
                }
            }
            else if (Data.dSeg[iSeg].Line[iLine].iFontSize != 0 && iTemp == 0)
            {
                // A fixed size set back to Auto puts every line of the segment back to 0, so Auto
                // never applies to just some lines.
                for (int i = 0; i < MAX_LINE; i++) Data.dSeg[iSeg].Line[i].iFontSize = iTemp;
                for (int i = 0; i < 4; i++)
                {
                    if (i != iLine) Data_2_dataGridView1(iSeg, "col_Line" + (i + 1) + "_FontSize");
                }
            }
            else
            {
                Data.dSeg[iSeg].Line[iLine].iFontSize = iTemp;

                if (iLine == 0 && Data.dSeg[iSeg].Line[1].sText == "" && Data.dSeg[iSeg].Line[2].sText == "" && Data.dSeg[iSeg].Line[3].sText == "")
                {
                    Data.dSeg[iSeg].Line[1].iFontSize = iTemp;
                    Data.dSeg[iSeg].Line[2].iFontSize = iTemp;
                    Data.dSeg[iSeg].Line[3].iFontSize = iTemp;
                    Data_2_dataGridView1(iSeg, "col_Line2_FontSize");
                    Data_2_dataGridView1(iSeg, "col_Line3_FontSize");
                    Data_2_dataGridView1(iSeg, "col_Line4_FontSize");
                }
                if (iLine == 1 && Data.dSeg[iSeg].Line[2].sText == "" && Data.dSeg[iSeg].Line[3].sText == "")
                {
                    Data.dSeg[iSeg].Line[2].iFontSize = iTemp;
                    Data.dSeg[iSeg].Line[3].iFontSize = iTemp;
                    Data_2_dataGridView1(iSeg, "col_Line3_FontSize");
                    Data_2_dataGridView1(iSeg, "col_Line4_FontSize");
                }
                if (iLine == 2 && Data.dSeg[iSeg].Line[3].sText == "")
                {
                    Data.dSeg[iSeg].Line[3].iFontSize = iTemp;
                    Data_2_dataGridView1(iSeg, "col_Line4_FontSize");
                }
            }
        }

        void Update_CharWidth(int iSeg, int iLine, string column_Name)
        {
            // The cell must hold a value, since it is converted with ToString. Text that matches
            // no sCW entry stores index 0, and the same copy-down-to-empty-lines rule as font size
            // follows.
            ushort iTemp = iCharWidth_2_index(dataGridView1.Rows[iSeg].Cells[column_Name].Value.ToString());
            Data.dSeg[iSeg].Line[iLine].iCharWidth = iTemp;

            if (iLine == 0 && Data.dSeg[iSeg].Line[1].sText == "" && Data.dSeg[iSeg].Line[2].sText == "" && Data.dSeg[iSeg].Line[3].sText == "")
            {
                Data.dSeg[iSeg].Line[1].iCharWidth = iTemp;
                Data.dSeg[iSeg].Line[2].iCharWidth = iTemp;
                Data.dSeg[iSeg].Line[3].iCharWidth = iTemp;
                Data_2_dataGridView1(iSeg, "col_Line2_CharWidth");
                Data_2_dataGridView1(iSeg, "col_Line3_CharWidth");
                Data_2_dataGridView1(iSeg, "col_Line4_CharWidth");
            }
            if (iLine == 1 && Data.dSeg[iSeg].Line[2].sText == "" && Data.dSeg[iSeg].Line[3].sText == "")
            {
                Data.dSeg[iSeg].Line[2].iCharWidth = iTemp;
                Data.dSeg[iSeg].Line[3].iCharWidth = iTemp;
                Data_2_dataGridView1(iSeg, "col_Line3_CharWidth");
                Data_2_dataGridView1(iSeg, "col_Line4_CharWidth");
            }
            if (iLine == 2 && Data.dSeg[iSeg].Line[3].sText == "")
            {
                Data.dSeg[iSeg].Line[3].iCharWidth = iTemp;
                Data_2_dataGridView1(iSeg, "col_Line4_CharWidth");
            }
        }

        void Update_CharSpace(int iSeg, int iLine, string column_Name)
        {
            // Same as Update_CharWidth, but the cell text goes through the char-space table, so a
            // choice of sLS[2] stores 6.
            ushort iTemp = iCharSpacemm_2_pixel(dataGridView1.Rows[iSeg].Cells[column_Name].Value.ToString());
            Data.dSeg[iSeg].Line[iLine].iCharSpace = iTemp;

            if (iLine == 0 && Data.dSeg[iSeg].Line[1].sText == "" && Data.dSeg[iSeg].Line[2].sText == "" && Data.dSeg[iSeg].Line[3].sText == "")
            {
                Data.dSeg[iSeg].Line[1].iCharSpace = iTemp;
                Data.dSeg[iSeg].Line[2].iCharSpace = iTemp;
                Data.dSeg[iSeg].Line[3].iCharSpace = iTemp;
                Data_2_dataGridView1(iSeg, "col_Line2_CharSpace");
                Data_2_dataGridView1(iSeg, "col_Line3_CharSpace");
                Data_2_dataGridView1(iSeg, "col_Line4_CharSpace");
            }
            if (iLine == 1 && Data.dSeg[iSeg].Line[2].sText == "" && Data.dSeg[iSeg].Line[3].sText == "")
            {
                Data.dSeg[iSeg].Line[2].iCharSpace = iTemp;
                Data.dSeg[iSeg].Line[3].iCharSpace = iTemp;
                Data_2_dataGridView1(iSeg, "col_Line3_CharSpace");
                Data_2_dataGridView1(iSeg, "col_Line4_CharSpace");
            }
            if (iLine == 2 && Data.dSeg[iSeg].Line[3].sText == "")
            {
                Data.dSeg[iSeg].Line[3].iCharSpace = iTemp;
                Data_2_dataGridView1(iSeg, "col_Line4_CharSpace");
            }
        }

        /// <summary>
        /// Maps positions 0 to 4 of sLS to stored values 0, 3, 6, 9 and 1. Unmatched text also
        /// returns 0, the same as the first entry.
        /// </summary>
        ushort iCharSpacemm_2_pixel(string CharSpacemm)
        {
            ushort i = 0;
            if (CharSpacemm == sLS[0]) i = 0;
            else if (CharSpacemm == sLS[1]) i = 3;
            else if (CharSpacemm == sLS[2]) i = 6;
            else if (CharSpacemm == sLS[3]) i = 9;
            else if (CharSpacemm == sLS[4]) i = 1;

            return i;
        }
        /// <summary>
        /// Reverse of iCharSpacemm_2_pixel. Any stored value other than 0, 3, 6, 9 or 1 gives an
        /// empty string.
        /// </summary>
        string sCharSpacepixel_2_mm(ushort iCharSpacepixel)
        {
            string s = "";
            if (iCharSpacepixel == 0) s = sLS[0];
            else if (iCharSpacepixel == 3) s = sLS[1];
            else if (iCharSpacepixel == 6) s = sLS[2];
            else if (iCharSpacepixel == 9) s = sLS[3];
            else if (iCharSpacepixel == 1) s = sLS[4];

            return s;
        }

        /// <summary>
        /// Returns the position of the text in sCW, with unmatched text giving 0. It is the reverse
        /// of the sCW[iCharWidth] indexing used when cells are written.
        /// </summary>
        ushort iCharWidth_2_index(string CharWidth)
        {
            ushort i = 0;
            if (CharWidth == sCW[0]) i = 0;
            else if (CharWidth == sCW[1]) i = 1;
            else if (CharWidth == sCW[2]) i = 2;

            return i;
        }
        ushort iCharHV_2_index(string col_CharHV)
        {
            ushort i = 0;
            if (col_CharHV == sHV[0]) i = 0;
            else if (col_CharHV == sHV[1]) i = 1;
            else if (col_CharHV == sHV[2]) i = 2;

            return i;
        }
        /// <summary>
        /// Returns the position of the text among the eight sFT entries, with unmatched text giving
        /// 0.
        /// </summary>
        ushort iBorder_2_index(string col_FrameType)
        {
            ushort i = 0;
            if (col_FrameType == sFT[0]) i = 0;
            else if (col_FrameType == sFT[1]) i = 1;
            else if (col_FrameType == sFT[2]) i = 2;
            else if (col_FrameType == sFT[3]) i = 3;
            else if (col_FrameType == sFT[4]) i = 4;
            else if (col_FrameType == sFT[5]) i = 5;
            else if (col_FrameType == sFT[6]) i = 6;
            else if (col_FrameType == sFT[7]) i = 7;

            return i;
        }

        /// <summary>
        /// Only marks segments; nothing is rechecked until ReCalc_Violation_if_NONE runs.
        /// </summary>
        public void Set_ReCalc_Violation()
        {
            for (int i = 0; i < Data.dSeg.Length; i++) Data.dSeg[i].Violation = ViolationMode.NONE;
        }
        /// <summary>
        /// Marks only automatic-length segments (iSegLength 0), because their length is the one
        /// that depends on the computed minimum.
        /// </summary>
        public void Set_ReCalc_Violation_forUpdate_iSegLengthMin()
        {
            for (int i = 0; i < Data.dSeg.Length; i++)
                if (Data.dSeg[i].iSegLength == 0) Data.dSeg[i].Violation = ViolationMode.NONE;
        }
        /// <summary>
        /// Rechecks only segments marked NONE, so one of the Set_ methods must run first for a full
        /// or partial recheck.
        /// </summary>
        public void ReCalc_Violation_if_NONE()
        {
            for (int i = 0; i < Data.dSeg.Length; i++)
                if (Data.dSeg[i].Violation == ViolationMode.NONE) TestViolation_and_CalcLength(i);
        }

        /// <summary>
        /// Passes the array element by ref, so the results land in Data.dSeg[i]. Then the row turns
        /// pink on VIOLATION and white for any other result, including NONE.
        /// </summary>
        public ViolationMode TestViolation_and_CalcLength(int i)
        {
            ViolationMode _ViolationMode = TestViolation_and_CalcLength(ref Data.dSeg[i]);

            if (Data.dSeg[i].Violation == ViolationMode.VIOLATION)
                dataGridView1.Rows[i].DefaultCellStyle.BackColor = System.Drawing.Color.Pink;
            else
                dataGridView1.Rows[i].DefaultCellStyle.BackColor = System.Drawing.Color.White;

            return _ViolationMode;
        }

        public ViolationMode TestViolation_and_CalcLength(ref Data_Seg OneSeg)
        {
            // Clears the previous result and bitmap first, so a failed check leaves no stale
            // bitmap behind.
            OneSeg.Violation = ViolationMode.NONE;
            OneSeg.bmp = null;

            // A __iCalc_nLine of 0 is taken to mean the line count has not been computed yet.
            if (OneSeg.__iCalc_nLine == 0) OneSeg.Calc_nLine();

            // Only Line[0].BarCode decides between the barcode path and the text path; the other
            // lines are not consulted.
            if (OneSeg.Line[0].BarCode != null)
            {
                TestViolation_and_CalcLength_BarCode1D(ref OneSeg);
                // The print panel is not refreshed while rows are being added from a file load.
                if (OneSeg.Violation == ViolationMode.COMPLETEOK && RowsAddedMode != RowsAddedMode.FileLoading) Reflash_panel_print();
            }
            else
            {
                // font size 계산 -> auto 면 calcfontsize에 fontfile에서 가져옴
                if (OneSeg.Line[0].iFontSize == 0)
                {
                    // For Auto, the size used in the calculation comes from the font file info; a
                    // fixed size is copied unchanged.
                    OneSeg.Line[0].__iCalcFontSize = Convert.ToUInt16(OneSeg.Line[0].sFontName == null ? FontFileInfo.FFIF.Num_Fonts : FontFileInfo.__N_Font);
                }
                else OneSeg.Line[0].__iCalcFontSize = OneSeg.Line[0].iFontSize;

                // max print size 계산
                switch (OneSeg.iBorder)
                {
                    // Border index 0 adds no height. Index 1 adds one frame gap plus frame width,
                    // and every other index adds twice that.
                    case 0:
                        OneSeg.__iBorder_H_Extra = 0;
                        break;
                    case 1:
                        OneSeg.__iBorder_H_Extra = (Convert.ToUInt16(frm_Main.TP_Core[cb_Core.SelectedIndex].iFrame_GapY + frm_Main.TP_Core[cb_Core.SelectedIndex].iFrame_Width));
                        break;
                    default:
                        OneSeg.__iBorder_H_Extra = (Convert.ToUInt16(2 * (frm_Main.TP_Core[cb_Core.SelectedIndex].iFrame_GapY + frm_Main.TP_Core[cb_Core.SelectedIndex].iFrame_Width)));
                        break;
                }

                // Length in tenths of a millimetre times DPI over 254 gives pixels, then both side
                // margins are taken off. Example: length 500 at 300 DPI gives about 590 pixels,
                // and side margins of 10 leave 570. Auto length uses the core's iSEGLENGTH_MAX
                // instead.
                OneSeg.__iMAX_Width = (OneSeg.iSegLength == 0 ? frm_Main.TP_Core[cb_Core.SelectedIndex].iSEGLENGTH_MAX : OneSeg.iSegLength) *
                            frm_Main.TP_Core[cb_Core.SelectedIndex].iDPI / 254 - frm_Main.TP_Core[cb_Core.SelectedIndex].__iMARGIN_PIXEL_LR * 2;
                // Height is the data's pixel height minus the top and bottom margins, all from the
                // selected core.
                OneSeg.__iMAX_Height = Data.__iPXHeight - frm_Main.TP_Core[cb_Core.SelectedIndex].__iMARGIN_PIXEL_TB * 2;

                // With iCharHV 2 the available width and height trade places before the text is
                // measured.
                if (OneSeg.iCharHV == 2) Swap(ref OneSeg.__iMAX_Width, ref OneSeg.__iMAX_Height);
                TestViolation_and_CalcLength_Text(ref OneSeg);

                // Calc_NOViolationData runs only for a passing segment.
                if (OneSeg.Violation == ViolationMode.COMPLETEOK)
                {
                    Calc_NOViolationData(ref OneSeg);

                    if (RowsAddedMode != RowsAddedMode.FileLoading) Reflash_panel_print();
                }
            }
            return OneSeg.Violation;
        }

        ViolationMode TestViolation_and_CalcLength_BarCode1D(ref Data_Seg OneSeg)
        {
            // The minimum width is double the narrowest rendering of the barcode. This uses
            // printer core entry 0, not the selected one. Text the format cannot encode has no
            // width and is a violation.
            ushort iMinWidth = iGenBarCode1D_Calc_MinWidth(OneSeg);
            // Multiplying the width by MIN_BARCODE1D_FACTOR throws OverflowException if the
            // product exceeds 65535. Empty text gives width 0, so its minimum is 0 and any length
            // passes.
            ushort iMinPrintLength = Convert.ToUInt16(iMinWidth == ushort.MaxValue ? 0 : iMinWidth * MIN_BARCODE1D_FACTOR);
            // An automatic length uses exactly the minimum width, so it passes the check below
            // unless the text cannot be encoded.
            if (OneSeg.iSegLength == 0)
                OneSeg.__iCalc_ActualPrintLength_pixel = iMinPrintLength;
            else OneSeg.__iCalc_ActualPrintLength_pixel = Convert.ToUInt16(Math.Max(0, OneSeg.iSegLength * frm_Main.TP_Core[0].iDPI / 254 - frm_Main.TP_Core[0].__iMARGIN_PIXEL_LR * 2));

            // A fixed length is converted on core 0 without rounding up. Example: 300 tenths of a
            // millimetre at 300 DPI is about 354 pixels, and side margins of 12 leave 330.
            // Math.Max keeps a length smaller than the margins at 0 instead of negative.
            if (iMinWidth != ushort.MaxValue && OneSeg.__iCalc_ActualPrintLength_pixel >= iMinPrintLength)
            {
                OneSeg.Violation = ViolationMode.COMPLETEOK;
                if (OneSeg.iSegLength == 0)
                {
                    // Converts the pixels plus margins back to tenths of a millimetre as a float
                    // and rounds. Example: (200 + 24) × 254 / 300 = 189.65, which becomes 190. The
                    // result is then raised to Data.iSLMIN if it falls below it.
                    OneSeg.__lCalc_OneSeg_PRLength_mmd10 = Convert.ToUInt16((OneSeg.__iCalc_ActualPrintLength_pixel + frm_Main.TP_Core[0].__iMARGIN_PIXEL_LR * 2) * 254f / frm_Main.TP_Core[0].iDPI);
                    if (OneSeg.__lCalc_OneSeg_PRLength_mmd10 < Data.iSLMIN)
                        OneSeg.__lCalc_OneSeg_PRLength_mmd10 = Data.iSLMIN;
                }
                else
                {
                    // A fixed length is kept exactly as entered.
                    OneSeg.__lCalc_OneSeg_PRLength_mmd10 = OneSeg.iSegLength;
                }
                // Total length is one segment's length times the copy count, and also times
                // __iCalc_ContMul when a continuous mode is set.
                OneSeg.__lCalc_TTL_PRLength_mmd10 = OneSeg.__lCalc_OneSeg_PRLength_mmd10;
                OneSeg.__lCalc_TTL_PRLength_mmd10 *= OneSeg.iMultiple;
                if (OneSeg.iContType != ContinuousMode.NONE)
                {
                    OneSeg.__lCalc_TTL_PRLength_mmd10 *= OneSeg.__iCalc_ContMul;
                }
                // Uses the same back-conversion as the automatic case but without the iSLMIN
                // floor, so it can be less than __lCalc_OneSeg_PRLength_mmd10.
                OneSeg.__iCalc_SegLength = Convert.ToUInt16((OneSeg.__iCalc_ActualPrintLength_pixel + frm_Main.TP_Core[0].__iMARGIN_PIXEL_LR * 2) * 254f / frm_Main.TP_Core[0].iDPI);
                OneSeg.__iCalc_ActualPrintHeight_pixel = 0;
            }
            else OneSeg.Violation = ViolationMode.VIOLATION;

            // This overwrites the 0 set above and runs whether or not the check passed.
            OneSeg.__iCalc_ActualPrintHeight_pixel = OneSeg.Line[0].BarCode.iHeight; // 임시 계산
            return OneSeg.Violation;
        }

        /// <summary>
        /// Measures the barcode by rendering it with ZXing and reading the bitmap width. Empty text
        /// returns 0 before any encoding is attempted.
        /// </summary>
        ushort iGenBarCode1D_Calc_MinWidth(Data_Seg OneSeg)
        {
            if (OneSeg.Line[0].sText.Length == 0) return 0;

            // Only the exact string "CODE_39" selects Code 39; every other format value renders as
            // Code 128.
            bool B39 = OneSeg.Line[0].BarCode.sFormat == "CODE_39" ? true : false;
            ushort cHeight = 64;

            // Width 0 and Margin 0 let ZXing draw the bars at their narrowest size with no quiet
            // zone, so the bitmap width is the minimum. The fixed height of 64 does not affect the
            // width, and only base EncodingOptions properties are set.
            ZXing.BarcodeWriter v_BarcodeWriter = new ZXing.BarcodeWriter() // BarcodeWriter BarcodeWriter Class 객체 선언
            {
                Format = B39 ? ZXing.BarcodeFormat.CODE_39 : ZXing.BarcodeFormat.CODE_128,    // Barcode 생성 포맷 설정
                Options = new ZXing.QrCode.QrCodeEncodingOptions()                            // 인코딩옵션  
                {
                    Height = cHeight,
                    Width = 0,
                    Margin = 0,
                    PureBarcode = true
                }
            };

            System.Drawing.Bitmap mybitmap;
            try
            {
                // Write throws for text the chosen format cannot encode. The catch turns that into
                // the ushort.MaxValue marker tested by the caller.
                mybitmap = v_BarcodeWriter.Write(OneSeg.Line[0].sText);
            }
            catch (Exception)
            {
                return ushort.MaxValue;
            }

            // The bitmap is only measured, so it is disposed as soon as its width has been read.
            using (mybitmap)
                return Convert.ToUInt16(mybitmap.Width);
        }

        /// <summary>
        /// Index-based wrapper that passes segment i by ref, so results written by the text check
        /// land in Data.dSeg[i].
        /// </summary>
        void TestViolation_and_CalcLength_Text(int i)
        {
            TestViolation_and_CalcLength_Text(ref Data.dSeg[i]);
        }
    }
}
