/*
 * Handles editing, selection and painting for the main grid and for the t_select/c_select
 * batch-entry boxes. KeyPress refuses keys in t_select that would break each column's limits: font
 * size 0–7, or 0–9 when the line has a font name; segment length 0–300 with one decimal; copies
 * 1–999. TextChanged puts back the last accepted text if a value still falls outside them. A grid
 * edit passes through CellBeginEdit, which sets toolbar button states and can cancel frame-type
 * edits, then CellEndEdit, which validates numbers, writes barcode and continuous-number state
 * into ETB.Data.dSeg and calls ETB.Update_Data. Grid row i is read as segment ETB.Data.dSeg[i].
 * Flags t_select_Updating, BatchUpdating, isInternalChange and isApplyingFontStyle stop the
 * handlers from reacting to changes the code makes itself.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TellaZo;
using GarleDor;
using static TellaZo.Zenvorix_Language;

namespace RensaRel
{
    // 主表格(dataGridView1)事件處理程式集合（滑鼠、鍵盤、選取、驗證等）

    public partial class frm_TP_Editor
    {
        /// <summary>
        /// 鍵盤輸入時即時驗證Line字型大小、段落長度與份數。
        /// </summary>
        private void t_select_TextChanged(object sender, EventArgs e)
        {
            // t_select_Updating is raised while this handler writes tb.Text below, so returning
            // here stops that write from starting a second validation pass.
            if (t_select_Updating)
                return;

            TextBox tb = sender as TextBox;
            if (tb == null)
                return;

            // 取得目前選取欄位名稱
            string colName = "";
            // The column name chooses which limits apply. With no current cell it stays empty and
            // falls to the default branch, which accepts anything.
            if (dataGridView1.CurrentCell != null && dataGridView1.CurrentCell.OwningColumn != null)
                colName = dataGridView1.CurrentCell.OwningColumn.Name;

            string input = tb.Text.Trim();

            // Empty text and the localized Auto word are accepted as they are and become the
            // fallback value, since Auto is how a stored 0 is shown in the FontSize and SegLength
            // columns.
            if (string.IsNullOrEmpty(input) || input == sLang("Auto"))
            {
                t_select_previousValidText = input;
                return;
            }

            bool isValid = false;

            switch (colName)
            {
                case "col_Line1_FontSize":
                case "col_Line2_FontSize":
                case "col_Line3_FontSize":
                case "col_Line4_FontSize":
                    // The cap of 7 applies when a line involved has no font name, and 9 applies
                    // only when every checked line has one.
                    int maxFontSize = 7;
                    // With several cells selected, the cap covers all selected font-size cells,
                    // and one line with an empty sFontName lowers it to 7. Example: Line1 FontSize
                    // is selected on rows 0 and 1, and row 1's line has no font name, so the cap
                    // is 7 and typing 8 is reverted.
                    if (dataGridView1.SelectedCells.Count > 1)
                    {
                        bool allPCFont = true;
                        foreach (DataGridViewCell cell in dataGridView1.SelectedCells)
                        {
                            string col = cell.OwningColumn.Name;
                            if (col.StartsWith("col_Line") && col.Contains("_FontSize"))
                            {
                                int rowIdx = cell.RowIndex;
                                // Position 8 of a name such as "col_Line3_FontSize" is the line
                                // digit, so "3" becomes array index 2.
                                int lineIdx = int.Parse(col.Substring(8, 1)) - 1;
                                string fontName = "";
                                // If any link from ETB.Data down to the line is missing, fontName
                                // stays empty. That counts as no font and gives the lower cap.
                                if (ETB.Data != null && ETB.Data.dSeg != null &&
                                    rowIdx >= 0 && rowIdx < ETB.Data.dSeg.Length &&
                                    ETB.Data.dSeg[rowIdx] != null &&
                                    ETB.Data.dSeg[rowIdx].Line != null &&
                                    lineIdx >= 0 && lineIdx < ETB.Data.dSeg[rowIdx].Line.Length &&
                                    ETB.Data.dSeg[rowIdx].Line[lineIdx] != null)
                                {
                                    fontName = ETB.Data.dSeg[rowIdx].Line[lineIdx].sFontName;
                                }
                                if (string.IsNullOrEmpty(fontName))
                                {
                                    allPCFont = false;
                                    break;
                                }
                            }
                        }
                        // If the selection holds no font-size cells at all, allPCFont stays true
                        // and the cap is 9.
                        maxFontSize = allPCFont ? 9 : 7;
                    }
                    else
                    {
                        // With a single selection the current row is used. With no current row the
                        // input is rejected and the text reverted.
                        int rowIdx = -1;
                        if (dataGridView1.CurrentRow != null)
                            rowIdx = dataGridView1.CurrentRow.Index;
                        if (rowIdx < 0)
                        {
                            isValid = false;
                            break;
                        }
                        int lineIdx = int.Parse(colName.Substring(8, 1)) - 1;
                        string fontName = "";
                        if (ETB.Data != null && ETB.Data.dSeg != null &&
                            rowIdx >= 0 && rowIdx < ETB.Data.dSeg.Length &&
                            ETB.Data.dSeg[rowIdx] != null &&
                            ETB.Data.dSeg[rowIdx].Line != null &&
                            lineIdx >= 0 && lineIdx < ETB.Data.dSeg[rowIdx].Line.Length &&
                            ETB.Data.dSeg[rowIdx].Line[lineIdx] != null)
                        {
                            fontName = ETB.Data.dSeg[rowIdx].Line[lineIdx].sFontName;
                        }
                        maxFontSize = string.IsNullOrEmpty(fontName) ? 7 : 9;
                    }

                    int fontSizeValue;
                    // The input is accepted only when it parses fully as an integer within 0 and
                    // the cap; the Auto word was already handled above.
                    if (int.TryParse(input, out fontSizeValue) && fontSizeValue >= 0 && fontSizeValue <= maxFontSize)
                        isValid = true;
                    break;
                case "col_SegLength":
                    double slenValue;
                    // Any double from 0 to 300 passes here. The one-decimal limit is enforced only
                    // in KeyPress.
                    isValid = double.TryParse(input, out slenValue) && slenValue >= 0 && slenValue <= 300;
                    break;
                case "col_Copies":
                    int copiesValue;
                    isValid = int.TryParse(input, out copiesValue) && copiesValue >= 1 && copiesValue <= 999;
                    break;
                default:
                    // Other columns have no limits, so any text becomes the new fallback.
                    isValid = true;
                    break;
            }

            if (isValid)
            {
                t_select_previousValidText = input;
            }
            else
            {
                // To revert, the flag is raised around the assignment because setting Text fires
                // this handler again. The caret is then moved to the end so further typing
                // appends.
                t_select_Updating = true;
                tb.Text = t_select_previousValidText;
                tb.SelectionStart = tb.Text.Length;
                t_select_Updating = false;
            }
        }

        private void t_select_KeyPress(object sender, KeyPressEventArgs e)
        {
            // No keys are filtered during batch updates.
            if (BatchUpdating)
                return;

            TextBox tb = sender as TextBox;
            if (tb == null)
                return;

            // Control characters such as Backspace pass unchecked, so the text they leave is
            // judged only by TextChanged.
            if (char.IsControl(e.KeyChar))
                return;

            // Tag holds the column name set by ColumnHeaderMouseClick; without it no filter
            // applies.
            string colName = tb.Tag as string;
            if (string.IsNullOrEmpty(colName))
                return;

            // 預測輸入後的字串
            string futureText;
            // futureText is the text as it would be after this key: a selected span is replaced by
            // the key, otherwise the key is inserted at the caret. Example: text "12" with the
            // caret at 1 and key '5' gives "152".
            if (tb.SelectionLength > 0)
            {
                futureText = tb.Text.Remove(tb.SelectionStart, tb.SelectionLength);
                futureText = futureText.Insert(tb.SelectionStart, e.KeyChar.ToString());
            }
            else
            {
                futureText = tb.Text.Insert(tb.SelectionStart, e.KeyChar.ToString());
            }

            if (colName.StartsWith("col_Line") && colName.Contains("_FontSize"))
            {
                if (!char.IsDigit(e.KeyChar))
                {
                    e.Handled = true;
                    return;
                }
                // Font size allows one digit only, so a key that would add a second character is
                // refused before the range check.
                if (futureText.Length > 1)
                {
                    e.Handled = true;
                    return;
                }

                int lineIdx;
                if (!int.TryParse(colName.Substring(8, 1), out lineIdx))
                {
                    e.Handled = true;
                    return;
                }
                lineIdx = lineIdx - 1;
                // The cap is taken from the whole selection through GetMaxFontSizeForCells, not
                // from the current cell alone.
                int maxFontSize = GetMaxFontSizeForCells(dataGridView1.SelectedCells);

                int valueD;
                if (!int.TryParse(futureText, out valueD) || valueD < 0 || valueD > maxFontSize)
                {
                    e.Handled = true;
                    return;
                }
            }
            else if (colName == "col_SegLength")
            {
                if (!char.IsDigit(e.KeyChar) && e.KeyChar != '.')
                {
                    e.Handled = true;
                    return;
                }

                // A dot is refused when the current text already holds one.
                if (e.KeyChar == '.' && tb.Text.Contains("."))
                {
                    e.Handled = true;
                    return;
                }

                double valueD;
                // A lone "." does not parse as a double and is refused, so a value cannot start
                // with a dot, while "5." parses and is allowed.
                if (!double.TryParse(futureText, out valueD))
                {
                    e.Handled = true;
                    return;
                }

                if (valueD < 0 || valueD > 300)
                {
                    e.Handled = true;
                    return;
                }

                // At most one digit may follow the dot: "12.5" is allowed, but a key that would
                // make "12.55" is refused.
                int dotIndex = futureText.IndexOf('.');
                if (dotIndex >= 0)
                {
                    int decimals = futureText.Length - dotIndex - 1;
                    if (decimals > 1)
                    {
                        e.Handled = true;
                        return;
                    }
                }
            }
            else if (colName == "col_Copies")
            {
                if (!char.IsDigit(e.KeyChar))
                {
                    e.Handled = true;
                    return;
                }
                // At most three digits are allowed. The 1–999 check below also refuses a starting
                // "0", since 0 is below 1.
                if (futureText.Length > 3)
                {
                    e.Handled = true;
                    return;
                }

                int value;
                if (!int.TryParse(futureText, out value) || value < 1 || value > 999)
                {
                    e.Handled = true;
                    return;
                }
            }
        }

        private void t_select_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter is consumed so no KeyPress follows for it, and it runs the same action as the
            // b_select button.
            if (e.KeyCode == Keys.Return)
            {
                e.SuppressKeyPress = true;
                b_select_Click(sender, e);
            }
        }

        // 取得選取範圍中適用最大FontSize的小方法
        private int GetMaxFontSizeForCells(DataGridViewSelectedCellCollection cells)
        {
            // Starts at 9 and drops to 7 as soon as one selected font-size cell maps to a line
            // with no font name. Cells in other columns are ignored, so a selection with no
            // font-size cells yields 9.
            int maxFontSize = 9;
            foreach (DataGridViewCell cell in cells)
            {
                string col = cell.OwningColumn.Name;
                if (col.StartsWith("col_Line") && col.Contains("_FontSize"))
                {
                    int rowIdx = cell.RowIndex;
                    int lineIdx = int.Parse(col.Substring(8, 1)) - 1;
                    string fontName = "";
                    if (ETB.Data != null &&
                        ETB.Data.dSeg != null &&
                        rowIdx >= 0 && rowIdx < ETB.Data.dSeg.Length &&
                        ETB.Data.dSeg[rowIdx] != null &&
                        ETB.Data.dSeg[rowIdx].Line != null &&
                        lineIdx >= 0 && lineIdx < ETB.Data.dSeg[rowIdx].Line.Length &&
                        ETB.Data.dSeg[rowIdx].Line[lineIdx] != null)
                    {
                        fontName = ETB.Data.dSeg[rowIdx].Line[lineIdx].sFontName ?? "";
                    }

                    if (string.IsNullOrEmpty(fontName))
                    {
                        if (maxFontSize > 7) maxFontSize = 7;
                    }
                }
            }
            return maxFontSize;
        }

        // 檢查是否為 dPictures，若是則取消編輯
        private void dataGridView1_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Header cells, which have index -1, are ignored.
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;

            string colName = dataGridView1.Columns[e.ColumnIndex].Name;
            var row = dataGridView1.Rows[e.RowIndex];

            // Frame type cannot be edited on a segment whose PrintMode is Logo_dPictures. A row
            // with no matching segment leaves seg null, and editing goes ahead.
            if (colName == "col_FrameType")
            {
                // col_FrameType：dPictures時取消編輯
                Data_Seg seg = e.RowIndex < ETB.Data.dSeg.Length ? ETB.Data.dSeg[e.RowIndex] : null;
                if (seg != null && seg.PrintMode == PrintMode.Logo_dPictures)
                {
                    e.Cancel = true;
                    return;
                }
            }

            // 判斷是否為文字欄 Line1~Line4
            var lineTextCols = new HashSet<string> { "col_Line1_Text", "col_Line2_Text", "col_Line3_Text", "col_Line4_Text" };
            // The toolbar edit buttons are enabled only while a Line text cell is edited, and the
            // barcode button also needs that cell to be Line1. Every other column disables both.
            if (lineTextCols.Contains(colName))
            {
                var colIndexMap = new Dictionary<string, int>
        {
            { "col_Line1_Text", 0 },
            { "col_Line2_Text", 1 },
            { "col_Line3_Text", 2 },
            { "col_Line4_Text", 3 }
        };
                int lineIndex = colIndexMap[colName];
                // A row beyond dSeg returns here and leaves the button states, the checkbox and
                // the sup/sub button update untouched.
                if (e.RowIndex < 0 || e.RowIndex >= ETB.Data.dSeg.Count())
                    return;
                var lines = ETB.Data.dSeg[e.RowIndex].Line;
                // hasLineData checks only that the Line array reaches this index.
                bool hasLineData = (lines != null && lineIndex < lines.Length);

                if (hasLineData)
                {
                    EnableEditButtons(true);
                    if (colName == "col_Line1_Text")
                        SetBarCodeButtonEnabled(true);
                    else
                        SetBarCodeButtonEnabled(false);
                }
                else
                {
                    EnableEditButtons(false);
                    SetBarCodeButtonEnabled(false);
                }
            }
            else
            {
                EnableEditButtons(false);
                SetBarCodeButtonEnabled(false);
            }

            // Starting to edit any column other than the checkbox unticks the row's checkbox and
            // repaints the row, except while isApplyingFontStyle is set.
            if (!isApplyingFontStyle && colName != "col_CheckBox")
            {
                var checkboxCell = row.Cells["col_CheckBox"];
                if (checkboxCell != null && Convert.ToBoolean(checkboxCell.Value))
                {
                    checkboxCell.Value = false;
                    dataGridView1.InvalidateRow(e.RowIndex);
                }
            }

            UpdateSupSubButtonEnabled();
        }

        private void dataGridView1_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Edits made during a batch update skip validation and the write-back to ETB.Data.
            if (BatchUpdating || e.RowIndex < 0 || e.ColumnIndex < 0)
                return;

            string colName = dataGridView1.Columns[e.ColumnIndex].Name;
            // This list also holds col_SegLength. A value of 0 in any of these columns is replaced
            // by the Auto word after validation, while Copies is left out because its minimum is
            // 1.
            string[] lineFontSizeCols = { "col_Line1_FontSize", "col_Line2_FontSize", "col_Line3_FontSize", "col_Line4_FontSize", "col_SegLength" };

            if (IsNumericColumn(colName))
            {
                // ValidateNumericCell may round the cell value or restore it from ETB.Data through
                // Data_2_dataGridView1, so the zero check below sees the corrected value.
                ValidateNumericCell(e.RowIndex, e.ColumnIndex, colName);

                if (lineFontSizeCols.Contains(colName))
                {
                    var cell = dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex];
                    if (cell.Value != null && double.TryParse(cell.Value.ToString(), out double v) && v == 0)
                    {
                        cell.Value = sLang("Auto");
                    }
                }
            }

            // 只檢查 Line1~4 文字欄
            if (IsTextColumn(colName))
            {
                // 檢查手動編輯時是否破壞「N（號碼編排）」
                CheckAndClearContNumberInfo(e.RowIndex, colName);
            }

            // Only columns from index 2 on are written back, and the row must be inside the grid.
            if (e.ColumnIndex >= 2 && e.RowIndex < dataGridView1.RowCount)
            {
                // Column index 2 is read here as the text of Line[0]. Non-blank text with a
                // non-empty PendingBarCodeSetting gives that line a new barcode built from the
                // pending format, height, width and font size, while blank text removes the line's
                // barcode.
                if (e.ColumnIndex == 2)
                {
                    string txt = Convert.ToString(dataGridView1.Rows[e.RowIndex].Cells[2].Value);

                    if (PendingBarCodeSetting != null && !PendingBarCodeSetting.IsEmpty() && !string.IsNullOrWhiteSpace(txt))
                    {
                        Data_Seg_Line_BarCode barcode = new Data_Seg_Line_BarCode
                        {
                            sFormat = PendingBarCodeSetting.Format,
                            iHeight = PendingBarCodeSetting.Height,
                            iWidth = PendingBarCodeSetting.Width,
                            iFontSize = PendingBarCodeSetting.FontSize
                        };

                        ETB.Data.dSeg[e.RowIndex].Line[0].BarCode = barcode;   // 直接更新 ETB.Data
                    }
                    else if (string.IsNullOrWhiteSpace(txt))
                    {
                        // 清除條碼設定
                        if (ETB.Data.dSeg.Count() > e.RowIndex && ETB.Data.dSeg[e.RowIndex].Line != null && ETB.Data.dSeg[e.RowIndex].Line.Count() > 0)
                        {
                            ETB.Data.dSeg[e.RowIndex].Line[0].BarCode = null;  // 同步清空至 ETB.Data
                        }
                    }
                }

                // For a segment with continuous numbering (iContType not NONE),
                // Calc_Cont_MUL_MAXDigit runs before Update_Data. The grid's last row is excluded.
                if (e.RowIndex < dataGridView1.RowCount - 1 && ETB.Data.dSeg[e.RowIndex].iContType != ContinuousMode.NONE)
                    ETB.Calc_Cont_MUL_MAXDigit(e.RowIndex);

                // Update_Data runs after the barcode and continuous-number steps above, with the
                // edited row and column name.
                ETB.Update_Data(e.RowIndex, colName);
            }


            // 強制重繪 FrameType 欄
            dataGridView1.InvalidateColumn(dataGridView1.Columns["col_FrameType"].Index);
            // After any edit that passes the first guard, the edit and barcode buttons are turned
            // back on and the batch box is refreshed from the current cell.
            EnableEditButtons(true);
            SetBarCodeButtonEnabled(true);
            UpdateSupSubButtonEnabled();
            UpdateTSelectFromCurrentCell();
        }

        // 啟用/停用編輯按鈕
        private void EnableEditButtons(bool enabled)
        {
            // Turns four toolbar buttons of the main form on or off together.
            frm_Main_.ToolStripButton7.Enabled = enabled;
            frm_Main_.ToolStripButton8.Enabled = enabled;
            frm_Main_.ToolStripButton10.Enabled = enabled;
            frm_Main_.ToolStripButton11.Enabled = enabled;
        }

        /// <summary>
        /// 啟用/停用條碼設定按鈕
        /// </summary>
        private void SetBarCodeButtonEnabled(bool enabled)
        {
            frm_Main_.BarCode.Enabled = enabled;
        }


        // 數值合理性判斷
        private void ValidateNumericCell(int rowIndex, int colIndex, string columnName)
        {
            // Rows with no segment are not validated.
            if (ETB.Data.dSeg.Length <= rowIndex || ETB.Data.dSeg[rowIndex] == null)
                return;

            object value = dataGridView1.Rows[rowIndex].Cells[colIndex].Value;
            // The Auto word is left as it is and needs no range.
            if (value != null && value.ToString() == sLang("Auto"))
                return;

            // The 0–10 default applies only to names not in the switch. CellEndEdit calls this
            // only for the six IsNumericColumn columns, so that default is not reached from there.
            double minValue = 0, maxValue = 10;
            switch (columnName)
            {
                case "col_Line1_FontSize":
                case "col_Line2_FontSize":
                case "col_Line3_FontSize":
                case "col_Line4_FontSize":
                    int lineIndex = int.Parse(columnName.Substring(8, 1)) - 1;
                    // This uses the same font-name rule as the text box checks: an empty font name
                    // caps the size at 7, otherwise at 9.
                    string fontName = ETB.Data.dSeg[rowIndex].Line[lineIndex].sFontName;
                    maxValue = string.IsNullOrEmpty(fontName) ? 7 : 9;
                    break;
                case "col_SegLength":
                    minValue = 0;
                    maxValue = 300;
                    break;
                case "col_Copies":
                    minValue = 1;
                    maxValue = 999;
                    break;
            }

            double valueD;
            if (value != null && double.TryParse(value.ToString(), out valueD))
            {
                // A value in range is rounded to one decimal and written back; for example,
                // SegLength 12.34 becomes 12.3.
                if (valueD >= minValue && valueD <= maxValue)
                {
                    // SegLength has a gap: 0 (Auto) and 5 to 300 pass, but 1 to 4.9 shows
                    // l_SegLength_MIN and the cell is restored from ETB.Data. Values between 0 and
                    // 1, such as 0.5, are outside the gap and kept.
                    if (columnName == "col_SegLength" && valueD >= 1 && valueD <= 4.9)
                    {
                        MessageBox.Show(sLang("l_SegLength_MIN"), sLang("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        ETB.Data_2_dataGridView1(rowIndex, columnName);
                    }
                    else
                        dataGridView1.Rows[rowIndex].Cells[colIndex].Value = Math.Round(valueD, 1);
                }
                else
                {
                    // The message shows the bounds. Copies 0, for example, gives the 1 - 999
                    // message, and the cell is then restored from the stored data.
                    MessageBox.Show($"請輸入{minValue} - {maxValue}之間的數字。", sLang("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    ETB.Data_2_dataGridView1(rowIndex, columnName);
                }
            }
            else
            {
                // Null or non-numeric text is rejected, and the cell is restored from the stored
                // data.
                MessageBox.Show(sLang("VaildValue"), sLang("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                ETB.Data_2_dataGridView1(rowIndex, columnName);
            }
        }

        // 檢查手動編輯時是否破壞「N（號碼編排）」，若不存在則清除 ContType/Start/Stop
        private void CheckAndClearContNumberInfo(int rowIndex, string columnName)
        {
            // 對應行數
            int lineIndex;
            // Only the four Line text columns are handled; any other name returns.
            var colMap = new Dictionary<string, int> {
        { "col_Line1_Text", 0 },
        { "col_Line2_Text", 1 },
        { "col_Line3_Text", 2 },
        { "col_Line4_Text", 3 }
    };
            if (!colMap.TryGetValue(columnName, out lineIndex))
                return;

            // 為安全加上這段判斷：
            if (ETB.Data == null || ETB.Data.dSeg == null ||
                rowIndex >= ETB.Data.dSeg.Length || ETB.Data.dSeg[rowIndex] == null)
                return;

            if (ETB.Data.dSeg[rowIndex].Line == null ||
                lineIndex >= ETB.Data.dSeg[rowIndex].Line.Length ||
                ETB.Data.dSeg[rowIndex].Line[lineIndex] == null)
                return;

            // 取得編輯後的該行屬性
            string attrib = ETB.Data.dSeg[rowIndex].Line[lineIndex].sAttrib ?? "";

            // 若不再含 N，則自動清掉 ContType/ContStart/ContStop
            if (!attrib.Contains("N"))
            {
                // Continuous numbering depends on an 'N' in this line's attribute string. Once
                // none is left, the segment's mode, start, stop and step reset to NONE, "", "" and
                // 1, and l_AddStringTitle is hidden. CellEndEdit calls this before Update_Data, so
                // the attribute read is what ETB.Data holds at that moment.
                ETB.Data.dSeg[rowIndex].iContType = ContinuousMode.NONE;
                ETB.Data.dSeg[rowIndex].sContStart = "";
                ETB.Data.dSeg[rowIndex].sContStop = "";
                ETB.Data.dSeg[rowIndex].iContStep = 1;
                l_AddStringTitle.Visible = false;
            }
        }

        private bool IsNumericColumn(string colName)
        {
            // These six columns go through ValidateNumericCell in CellEndEdit.
            var numericCols = new HashSet<string> { "col_Line1_FontSize", "col_Line2_FontSize", "col_Line3_FontSize", "col_Line4_FontSize", "col_Copies", "col_SegLength" };
            return numericCols.Contains(colName);
        }

        private bool IsTextColumn(string colName)
        {
            // Any name with this prefix and suffix counts, such as col_Line1_Text.
            return colName.StartsWith("col_Line") && colName.EndsWith("_Text");
        }

        private void dataGridView1_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // isInternalChange stops this handler from running again while it changes the
            // selection and the batch boxes.
            if (isInternalChange)
                return;
            isInternalChange = true;

            if (dataGridView1.Rows.Count == 0)
            {
                isInternalChange = false;
                return;
            }

            // A header click selects the whole column and loads its first value into the batch
            // boxes.
            if (e.RowIndex == -1)
            {
                l_explanation.Visible = false;
                dataGridView1.ClearSelection();
                HideRightPanelControls();

                // Any open edit is committed first, so CellEndEdit validation runs before the
                // selection changes.
                if (dataGridView1.IsCurrentCellInEditMode)
                {
                    dataGridView1.EndEdit();
                }

                int colIndex = e.ColumnIndex;
                string colName = dataGridView1.Columns[colIndex].Name;

                // SelectionChanged is detached while cells are selected one by one, so it does not
                // fire for each row. After it is reattached it is called once by hand.
                dataGridView1.SelectionChanged -= dataGridView1_SelectionChanged;

                if (dataGridView1.Rows.Count > 0 && !dataGridView1.Rows[0].IsNewRow)
                {
                    // Making row 0 of this column the current cell gives handlers that read
                    // CurrentCell, such as t_select_TextChanged, the right column.
                    dataGridView1.CurrentCell = dataGridView1.Rows[0].Cells[colIndex];
                }

                // The new-row placeholder is skipped.
                foreach (DataGridViewRow row in dataGridView1.Rows)
                {
                    if (!row.IsNewRow)
                        row.Cells[colIndex].Selected = true;
                }

                dataGridView1.SelectionChanged += dataGridView1_SelectionChanged;
                dataGridView1_SelectionChanged(dataGridView1, EventArgs.Empty);

                // **獲取第一行該欄的值，防止 Null**
                string firstCellValue = "";
                // The batch boxes are seeded from the first row's value, or an empty string when
                // that value is null.
                if (dataGridView1.Rows.Count > 0)
                {
                    var firstRow = dataGridView1.Rows[0];
                    if (!firstRow.IsNewRow && firstRow.Cells[colIndex].Value != null)
                    {
                        firstCellValue = firstRow.Cells[colIndex].Value.ToString();
                    }
                }

                // **同步到 TextBox 和 ComboBox**
                t_select.Text = firstCellValue;
                // Tag records the column name that KeyPress reads. It is set after Text, and that
                // Text assignment already ran TextChanged using the current cell's column.
                t_select.Tag = colName;
                c_select.Text = firstCellValue;
                c_select.Tag = colName;

                // **添加 MaxLength 限制**
                SetMaxLength(colName);

                t_select.Focus();
                isInternalChange = false;
            }
        }

        // MaxLength 設定輔助方法
        private void SetMaxLength(string colName)
        {
            // 0 means no length limit for both the TextBox and the ComboBox. 6 leaves room for
            // values such as "300.0".
            int maxLength = 0;
            if (colName.StartsWith("col_Line") && colName.Contains("_FontSize"))
                maxLength = 1;
            else if (colName == "col_SegLength")
                maxLength = 6;
            else if (colName == "col_Copies")
                maxLength = 3;

            t_select.MaxLength = maxLength;
            c_select.MaxLength = maxLength;
        }

        // 內容自動設為 sLang("Auto")
        private void dataGridView1_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // In any column whose name contains FontSize, and in SegLength, a stored value that
            // formats as "0" is shown as the localized Auto word. Only the shown text changes; the
            // cell value stays 0.
            string colName = dataGridView1.Columns[e.ColumnIndex].Name;

            // 針對 FontSize 與 SegLen 欄位，如果值為 0 則顯示為 "Auto"，否則顯示原始值
            if ((colName.Contains("FontSize") || colName == "col_SegLength") && e.Value != null)
            {
                // 只有當值確實是 0 時才顯示為 "Auto"
                if (e.Value != null && e.Value.ToString() == "0")
                {
                    e.Value = sLang("Auto");
                    e.FormattingApplied = true;
                }
                // 其他情況保持原始值顯示，不進行轉換
            }
        }

        private void dataGridView1_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                // The grid's last row keeps the default painting.
                if (e.RowIndex < dataGridView1.Rows.Count - 1)
                {
                    var cell = dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex];
                    // Combo cells are painted by hand so their background follows segment state
                    // instead of the default style.
                    if (cell is DataGridViewComboBoxCell comboCell)
                    {
                        Color comboBgColor;
                        Color comboTextColor;

                        // The frame type of a Logo_dPictures segment is shown grey, matching
                        // CellBeginEdit's refusal to edit it.
                        if (dataGridView1.Columns[e.ColumnIndex].Name == "col_FrameType" &&
                            ETB.Data.dSeg[e.RowIndex].PrintMode == PrintMode.Logo_dPictures)
                        {
                            // dPictures：強制灰色背景 + 黑色字
                            comboBgColor = Color.Gainsboro;
                            comboTextColor = Color.Black;
                        }
                        else
                        {
                            // 一般儲存格背景色
                            if (cell.Selected)
                                comboBgColor = Color.FromArgb(0, 120, 215); // 選取色
                            else
                            {
                                // An unselected combo follows this order: a ticked checkbox gives
                                // light blue, then any Violation other than COMPLETEOK gives pink,
                                // otherwise white.
                                bool isMarked = false;
                                object checkVal = dataGridView1.Rows[e.RowIndex].Cells["col_CheckBox"].Value;
                                if (checkVal != null && checkVal is bool)
                                    isMarked = (bool)checkVal;
                                if (isMarked)
                                    comboBgColor = System.Drawing.Color.LightBlue;
                                else if (ETB.Data.dSeg[e.RowIndex].Violation != ViolationMode.COMPLETEOK)
                                    comboBgColor = Color.Pink;
                                else
                                    comboBgColor = Color.White;

                            }


                            comboTextColor = cell.Selected ? Color.White : Color.Black;
                        }

                        // 先畫格子框線與背景

                        e.Paint(e.ClipBounds, DataGridViewPaintParts.Border | DataGridViewPaintParts.ContentBackground | DataGridViewPaintParts.ContentForeground | DataGridViewPaintParts.ErrorIcon | DataGridViewPaintParts.Focus | DataGridViewPaintParts.SelectionBackground);

                        // 先畫背景色
                        using (SolidBrush bgBrush = new SolidBrush(comboBgColor))
                        {
                            // The fill is inset by one pixel and stops 18 pixels short of the
                            // right edge, so those rightmost pixels keep what the first Paint call
                            // drew.
                            var bgRect = new Rectangle(e.CellBounds.X + 1, e.CellBounds.Y + 1, e.CellBounds.Width - 19, e.CellBounds.Height - 3);
                            e.Graphics.FillRectangle(bgBrush, bgRect);
                        }

                        // 再畫內容（文字）
                        using (SolidBrush textBrush = new SolidBrush(comboTextColor))
                        using (StringFormat stringFormat = new StringFormat())
                        {
                            stringFormat.LineAlignment = StringAlignment.Center;
                            var textRect = new Rectangle(e.CellBounds.X + 1, e.CellBounds.Y + 1, e.CellBounds.Width - 19, e.CellBounds.Height - 3);
                            string displayText = comboCell.FormattedValue != null ? comboCell.FormattedValue.ToString() : string.Empty;
                            e.Graphics.DrawString(displayText, e.CellStyle.Font, textBrush, textRect, stringFormat);
                        }

                        // 再畫錯誤圖示與焦點框
                        e.Paint(e.ClipBounds, DataGridViewPaintParts.ErrorIcon | DataGridViewPaintParts.Focus);

                        // Handled stops default painting. The code below still runs for combo
                        // cells but returns at once unless the column is a Line text column.
                        e.Handled = true;
                    }

                    // 再處理文字欄的屬性格式繪製
                    string colName = dataGridView1.Columns[e.ColumnIndex].Name;
                    var mapping = new Dictionary<string, int> {
                { "col_Line1_Text", 0 },
                { "col_Line2_Text", 1 },
                { "col_Line3_Text", 2 },
                { "col_Line4_Text", 3 }
            };
                    // Only the four Line text columns get the attribute drawing.
                    if (!mapping.TryGetValue(colName, out int idx)) return;

                    var allData = ETB.Data.dSeg;
                    if (allData == null || e.RowIndex >= allData.Length) return;

                    var lines = allData[e.RowIndex].Line;
                    if (lines == null || idx >= lines.Length || lines[idx] == null) return;

                    string txt = lines[idx].sText;
                    string attrib = lines[idx].sAttrib;

                    // Text with no attribute string, or empty text, keeps the default painting.
                    if (string.IsNullOrEmpty(txt) || string.IsNullOrEmpty(attrib)) return;

                    // The whole cell, text included, is painted by default first. The loop then
                    // overdraws only characters marked N, U or D and just moves past the others.
                    e.Handled = true;
                    e.Paint(e.CellBounds, DataGridViewPaintParts.All);

                    Font regular = e.CellStyle.Font;
                    Brush whiteBrush = Brushes.White;
                    Font bold = new Font(regular, FontStyle.Bold);
                    // U and D characters use a font two-thirds of the cell font size, so 9pt
                    // becomes 6pt.
                    Font smaller = new Font(regular.FontFamily, regular.Size * 2f / 3f, regular.Style);

                    // 使用 GenericTypographic 格式，確保前後空格也會被測量
                    StringFormat sf = new StringFormat(StringFormat.GenericTypographic);
                    // Trailing spaces are measured too, so they take up width.
                    sf.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
                    sf.Alignment = StringAlignment.Near;
                    sf.LineAlignment = StringAlignment.Near;

                    // 計算整段文字高度（用來垂直置中）
                    Size fullSize = TextRenderer.MeasureText(
                        e.Graphics,
                        txt,
                        regular,
                        new Size(int.MaxValue, int.MaxValue),
                        TextFormatFlags.NoPadding);
                    // Drawing starts 2 pixels in from the left edge.
                    int x = e.CellBounds.X + 2;
                    // baseY centres one line of the full text; for example, a 22-pixel cell with
                    // 14-pixel text puts it 4 pixels below the cell top.
                    int baseY = e.CellBounds.Y + (e.CellBounds.Height - fullSize.Height) / 2; // 垂直置中基準
                    float xPos = x;

                    // attrib is matched to txt position by position, and characters past the end
                    // of attrib are plain.
                    for (int i = 0; i < txt.Length; i++)
                    {
                        string ch = txt[i].ToString();

                        // 測量單字寬度
                        Size charSize = TextRenderer.MeasureText(
                            e.Graphics,
                            ch,
                            regular, // 原本比例字型，不使用粗體
                            new Size(int.MaxValue, int.MaxValue),
                            TextFormatFlags.NoPadding);

                        // 號碼編排（N）反白繪製
                        if (i < attrib.Length && attrib[i] == 'N')
                        {
                            // N 相對於字母高度稍微高一些
                            float nExtraHeight = 1f;

                            // An N character is redrawn bold in white on a black box raised one
                            // pixel above baseY. The box is as wide as the regular-font character
                            // and one pixel taller than a bold "N".
                            float charX = xPos;
                            float charY = baseY - nExtraHeight;

                            Size nSize = TextRenderer.MeasureText(
                                e.Graphics,
                                "N",
                                bold,
                                new Size(int.MaxValue, int.MaxValue),
                                TextFormatFlags.NoPadding);

                            float nHeight = nSize.Height + nExtraHeight;

                            RectangleF fillRect = new RectangleF(charX, charY, charSize.Width, nHeight);
                            e.Graphics.FillRectangle(Brushes.Black, fillRect);

                            // 字的繪製座標直接用 fillRect.Y
                            e.Graphics.DrawString(ch, bold, whiteBrush, charX, charY, sf);

                            // The position moves on by the regular width, so later characters stay
                            // in line with the default text beneath.
                            xPos += charSize.Width;
                        }


                        // 上標（U）繪製
                        else if (i < attrib.Length && attrib[i] == 'U')
                        {
                            // These are tuning values. With extraHeight and adjustment at 0 and
                            // offsetY at 0.3, the box top sits 0.3 pixels above baseY.
                            float extraHeight = 0f;   // 底部覆蓋的額外高度
                            float adjustment  = 0f;   // 往上抬的微調
                            float offsetY     = 0.3f;   // 整體上下位移（正=往上，負=往下）

                            // 單字寬高量測
                            Size chSize = TextRenderer.MeasureText(e.Graphics, ch, smaller, new Size(int.MaxValue, int.MaxValue), TextFormatFlags.NoPadding);

                            float charX = xPos;
                            float charY = baseY - extraHeight - adjustment - offsetY;
                            float fillH = chSize.Height + extraHeight;

                            RectangleF fillRect = new RectangleF(charX, charY, chSize.Width, fillH);

                            // The box is first filled with the cell background, or selection blue,
                            // to cover the default glyph. The small glyph is then drawn 3 pixels
                            // above the box top.
                            bool sel = cell.Selected;
                            Color cellBg = sel ? Color.FromArgb(0, 120, 215) : e.CellStyle.BackColor;
                            Brush bgBrush = new SolidBrush(cellBg);
                            Brush fgBrush = sel ? Brushes.White : Brushes.Black;

                            e.Graphics.FillRectangle(bgBrush, fillRect);
                            bgBrush.Dispose();
                            e.Graphics.DrawString(ch, smaller, fgBrush, charX, charY-3, sf);

                            // The position moves on by the small glyph's width plus 0.1 pixels,
                            // not by the regular width used for N and plain characters.
                            xPos += chSize.Width + 0.1f;
                        }
                        // 下標（D）繪製
                        else if (i < attrib.Length && attrib[i] == 'D')
                        {
                            float extraHeight = 0f;   // 底部覆蓋的額外高度
                            float adjustment = 0f;   // 往上抬的微調
                            // D uses no vertical offset, so its box top sits exactly at baseY.
                            float offsetY = 0f;   // 整體上下位移（正=往上，負=往下）

                            // 單字寬高量測
                            Size chSize = TextRenderer.MeasureText(e.Graphics, ch, smaller, new Size(int.MaxValue, int.MaxValue), TextFormatFlags.NoPadding);

                            float charX = xPos;
                            float charY = baseY - extraHeight - adjustment - offsetY;
                            float fillH = chSize.Height + extraHeight;

                            RectangleF fillRect = new RectangleF(charX, charY, chSize.Width, fillH);

                            bool sel = cell.Selected;
                            Color cellBg = sel ? Color.FromArgb(0, 120, 215) : e.CellStyle.BackColor;
                            Brush bgBrush = new SolidBrush(cellBg);
                            Brush fgBrush = sel ? Brushes.White : Brushes.Black;

                            e.Graphics.FillRectangle(bgBrush, fillRect);
                            bgBrush.Dispose();
                            // The glyph is drawn 5 pixels below the box top, where U draws 3
                            // pixels above it.
                            e.Graphics.DrawString(ch, smaller, fgBrush, charX, charY + 5, sf);

                            xPos += chSize.Width + 0.1f;
                        }
                        // 一般文字繪製
                        else
                        {
                            // Plain characters are not redrawn; only the position moves on.
                            xPos += charSize.Width;
                        }

                    }
                    // The two derived fonts and the StringFormat are created for each painted cell
                    // and released here.
                    bold.Dispose();
                    smaller.Dispose();
                    sf.Dispose();
                }
            }
        }
    }
}
