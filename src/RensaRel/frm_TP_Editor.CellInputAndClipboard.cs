/*
 * Handles cell-level input in the editor grid. Selecting a cell loads its value into
 * input_textBox, and the per-line format controls are shown only for the four Line text columns.
 * Leaving input_textBox writes the text back to the grid and to ETB.Data.dSeg, keeping sAttrib
 * aligned with sText by splicing '-' marks in place of the changed span. Ctrl+C, Ctrl+X, Ctrl+V
 * and Delete go to clipboard handlers that use tabs between cells, line breaks between rows and
 * "[EMPTY]" for blank cells, which paste turns back into empty text. Paste checks each value
 * against its column, writes the grid with change events detached, then passes each changed row
 * and column to ETB.Update_Data and lists the rejected values in one message.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using GarleDor;
using TellaZo;

namespace RensaRel
{
    public partial class frm_TP_Editor : Form
    {
        /// <summary>
        /// Hides the font size, char width and char space inputs and their labels for all four
        /// lines, along with the c_NoCutNoLine checkbox and the p_Bitmap preview.
        /// </summary>
        private void HideRightPanelControls()
        {
            // Panel1 OutPut controls
            foreach (var tb in new[] { t_Line1_FontSize, t_Line2_FontSize, t_Line3_FontSize, t_Line4_FontSize })
            {
                tb.Visible = false;
            }
            foreach (var cb in new[] { c_Line1_CharWidth, c_Line2_CharWidth, c_Line3_CharWidth, c_Line4_CharWidth })
            {
                cb.Visible = false;
            }
            foreach (var cb in new[] { c_Line1_CharSpace, c_Line2_CharSpace, c_Line3_CharSpace, c_Line4_CharSpace })
            {
                cb.Visible = false;
            }

            foreach (var lbl in new[] { l_Line1_FontSize, l_Line2_FontSize, l_Line3_FontSize, l_Line4_FontSize })
            {
                lbl.Visible = false;
            }
            foreach (var lbl in new[] { l_Line1_CharWidth, l_Line2_CharWidth, l_Line3_CharWidth, l_Line4_CharWidth })
            {
                lbl.Visible = false;
            }
            foreach (var lbl in new[] { I_Line1_CharSpace, I_Line2_CharSpace, I_Line3_CharSpace, I_Line4_CharSpace })
            {
                lbl.Visible = false;
            }


            foreach (var cb in new[] { c_NoCutNoLine })
            {
                cb.Visible = false;
            }



            p_Bitmap.Visible = false;
        }


        private void dataGridView1_CellClickOrEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Header cells report an index of -1, so clicks on row or column headers are ignored.
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            // Also rejects row indexes at or past Rows.Count, since
            // dataGridView1_CurrentStateChanged calls this handler directly with coordinates taken
            // from CurrentCell.
            if (e.RowIndex >= dataGridView1.Rows.Count) return;

            // Panel1
            var lineFontSizeCols = new[] { "col_Line1_FontSize", "col_Line2_FontSize", "col_Line3_FontSize", "col_Line4_FontSize" };
            // These arrays are parallel to the other four-element arrays below: index i in each
            // one belongs to Line i+1. UpdateFontAndCharWidthDisplay and the hide loop rely on
            // that order.
            var lineCharWidthCols = new[] { "col_Line1_CharWidth", "col_Line2_CharWidth", "col_Line3_CharWidth", "col_Line4_CharWidth" };
            var lineCharSpaceCols = new[] { "col_Line1_CharSpace", "col_Line2_CharSpace", "col_Line3_CharSpace", "col_Line4_CharSpace" };

            var fontSizeInputs = new[] { t_Line1_FontSize, t_Line2_FontSize, t_Line3_FontSize, t_Line4_FontSize };
            var charWidthInputs = new[] { c_Line1_CharWidth, c_Line2_CharWidth, c_Line3_CharWidth, c_Line4_CharWidth };
            var charSpaceInputs = new[] { c_Line1_CharSpace, c_Line2_CharSpace, c_Line3_CharSpace, c_Line4_CharSpace };

            var fontSizeLabels = new[] { l_Line1_FontSize, l_Line2_FontSize, l_Line3_FontSize, l_Line4_FontSize };
            var charWidthLabels = new[] { l_Line1_CharWidth, l_Line2_CharWidth, l_Line3_CharWidth, l_Line4_CharWidth };
            var charSpaceLabels = new[] { I_Line1_CharSpace, I_Line2_CharSpace, I_Line3_CharSpace, I_Line4_CharSpace };

            var checkBoxes = new[] { c_NoCutNoLine };

            DataGridViewRow currentRow = dataGridView1.Rows[e.RowIndex];
            // The row number shown is 1-based: row index 0 appears as "1 - " followed by the
            // column header text.
            input_label.Text = $"{e.RowIndex + 1} - {dataGridView1.Columns[e.ColumnIndex].HeaderText}";
            object cellValue = currentRow.Cells[e.ColumnIndex].Value;
            input_textBox.Text = cellValue?.ToString() ?? string.Empty;
            // Only the four Line text columns can be edited through input_textBox; for every other
            // column the box only mirrors the cell value.
            input_textBox.ReadOnly = !new HashSet<string>
    {
        "col_Line1_Text", "col_Line2_Text", "col_Line3_Text", "col_Line4_Text"
    }.Contains(dataGridView1.Columns[e.ColumnIndex].Name);

            if (new HashSet<string>
            {
                "col_Line1_Text", "col_Line2_Text", "col_Line3_Text", "col_Line4_Text"
            }.Contains(dataGridView1.Columns[e.ColumnIndex].Name))
            {
                // For a Line text cell, the format controls are filled in and shown from the
                // current row's values for all four lines.
                UpdateFontAndCharWidthDisplay(
                    currentRow, e.RowIndex,
                    lineFontSizeCols, lineCharWidthCols, lineCharSpaceCols,
                    fontSizeInputs, charWidthInputs, charSpaceInputs,
                    fontSizeLabels, charWidthLabels, charSpaceLabels,
                    checkBoxes
                );
            }
            else
            {
                // 其他欄位全部隱藏
                for (int i = 0; i < lineFontSizeCols.Length; i++)
                {
                    // Any column other than a Line text column hides every per-line format control
                    // and the checkbox.
                    fontSizeInputs[i].Visible = false;
                    charWidthInputs[i].Visible = false;
                    charSpaceInputs[i].Visible = false;
                    fontSizeLabels[i].Visible = false;
                    charWidthLabels[i].Visible = false;
                    charSpaceLabels[i].Visible = false;
                    c_NoCutNoLine.Visible = false;
                }


            }
        }


        /// <summary>
        /// While the current cell holds an uncommitted edit, the click handler runs again for that
        /// cell, so input_label, input_textBox and the format controls follow the pending value.
        /// </summary>
        private void dataGridView1_CurrentStateChanged(object sender, EventArgs e)
        {
            if (dataGridView1.IsCurrentCellDirty)
            {
                int rowIndex = dataGridView1.CurrentCell.RowIndex;
                int columnIndex = dataGridView1.CurrentCell.ColumnIndex;

                // DataGridViewCellEventArgs takes the column index first and the row index second.
                dataGridView1_CellClickOrEnter(sender, new DataGridViewCellEventArgs(columnIndex, rowIndex));
            }
        }

        private void input_textBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character 13 is the carriage return that the Enter key produces.
            if (e.KeyChar == 13)
            {
                input_textBox.Focus();  // 將光標移到input_textBox
                // Moving focus away raises input_textBox_Leave, and that handler writes the typed
                // text into the grid and the segment data.
                SelectNextControl(input_textBox, true, true, true, true); // 將光標移到下一個控件
                e.Handled = true;  // 防止發出警告蜂鳴聲
            }
        }

        /// <summary>
        /// Writes input_textBox back to the first selected cell, but only when that cell is in a
        /// Line text column. lineIdx maps col_LineN_Text to N-1 so that it can index
        /// dSeg[row].Line; any other column returns without writing anything.
        /// </summary>
        private void input_textBox_Leave(object sender, EventArgs e)
        {
            if (dataGridView1.SelectedCells.Count > 0)
            {
                // SelectedCells[0] is the only target, so with several cells selected just that
                // one receives the text.
                DataGridViewCell cell = dataGridView1.SelectedCells[0];
                int rowIndex = cell.RowIndex;
                int colIndex = cell.ColumnIndex;
                string columnName = dataGridView1.Columns[colIndex].Name;

                int lineIdx = -1;
                if (columnName == "col_Line1_Text") lineIdx = 0;
                else if (columnName == "col_Line2_Text") lineIdx = 1;
                else if (columnName == "col_Line3_Text") lineIdx = 2;
                else if (columnName == "col_Line4_Text") lineIdx = 3;
                if (lineIdx == -1) return;

                // When the target is the grid's last row, a row is appended before the write. The
                // text is saved first and restored afterwards, because adding a row and moving
                // CurrentCell can change input_textBox. CurrentCell is then set one row above
                // where the add left it, and cell and rowIndex are read again from the selection.
                if ((rowIndex + 1) == dataGridView1.RowCount)
                {
                    string InputText = input_textBox.Text;
                    // ETB.RowsAddedMode is set to InsertRows before Rows.Add, so ETB handles the
                    // new row in that mode.
                    ETB.RowsAddedMode = RowsAddedMode.InsertRows;
                    dataGridView1.Rows.Add();
                    dataGridView1.Refresh();
                    dataGridView1.CurrentCell = dataGridView1.Rows[dataGridView1.CurrentCell.RowIndex - 1].Cells[colIndex];
                    cell = dataGridView1.SelectedCells[0];
                    rowIndex = cell.RowIndex;
                    input_textBox.Text = InputText;
                }

                // The grid cell always gets the new text, even when the dSeg checks below fail.
                cell.Value = input_textBox.Text;

                // 只同步 sAttrib，sAttrib 需記錄新舊差異並寫入減號
                if (ETB.Data.dSeg != null && ETB.Data.dSeg.Length > rowIndex)
                {
                    // The dSeg and Line arrays are bounds-checked, so a row or line without
                    // segment data updates only the grid.
                    if (ETB.Data.dSeg[rowIndex].Line != null && ETB.Data.dSeg[rowIndex].Line.Length > lineIdx)
                    {
                        string newText = input_textBox.Text;
                        string oldText = ETB.Data.dSeg[rowIndex].Line[lineIdx].sText ?? "";
                        string oldAttrib = ETB.Data.dSeg[rowIndex].Line[lineIdx].sAttrib ?? "";

                        // 找出差異範圍
                        int start = 0;
                        while (start < oldText.Length && start < newText.Length && oldText[start] == newText[start]) start++;
                        // The common suffix is trimmed next, never going below start, so the
                        // changed span is old[start..endOld] and new[start..endNew]. Example: for
                        // old "ABCD" and new "ABXYD", start stops at 2 and the matching trailing D
                        // gives endOld 2 and endNew 3.
                        int endOld = oldText.Length - 1, endNew = newText.Length - 1;
                        while (endOld >= start && endNew >= start && oldText[endOld] == newText[endNew])
                        {
                            endOld--;
                            endNew--;
                        }
                        // Either length can be zero. In the example above removedLen is 1 and
                        // addedLen is 2. Deleting C from "ABCD" to get "ABD" gives removedLen 1
                        // and addedLen 0. Going from "AA" to "AAA" gives start 2, endOld 1,
                        // removedLen 0 and addedLen 1.
                        int removedLen = endOld - start + 1;
                        int addedLen = endNew - start + 1;

                        // 生成新的 sAttrib
                        string prefix = oldAttrib.Substring(0, start);
                        // sAttrib holds one mark per character of sText. Its unchanged prefix and
                        // suffix are kept, and the removed span is replaced by addedLen '-' marks.
                        // For "ABCD" to "ABXYD", an old sAttrib of "pqrs" becomes "pq--s".
                        string suffix = (start + removedLen < oldAttrib.Length) ? oldAttrib.Substring(start + removedLen) : "";
                        string middle = new string('-', addedLen);
                        string newAttrib = prefix + middle + suffix;

                        // 只更新 sText 跟 sAttrib
                        ETB.Data.dSeg[rowIndex].Line[lineIdx].sText = newText;
                        ETB.Data.dSeg[rowIndex].Line[lineIdx].sAttrib = newAttrib;
                    }
                }

                // 刷新預覽等其他顯示
                ETB.Update_Data(rowIndex, columnName);
                // Update_Data has now processed the changed column, and the preview for the row is
                // redrawn. Both calls run whether or not dSeg was updated.
                ETB.Show_p_Bitmap(rowIndex);
            }
        }


        // Panel1
        private void Line1_FontSize_VisibleChanged(object sender, EventArgs e)
        {
            // Rearranges the lower controls whenever the visibility of the Line1 font size control
            // changes.
            AdjustTextboxes();
        }

        /// <summary>
        /// Places the select and SegLength_MIN controls according to whether l_Line1_FontSize is
        /// visible. While it is visible they all sit at Y 196; while it is hidden they go back to
        /// fixed Y offsets between 5 and 70. X positions are never changed.
        /// </summary>
        private void AdjustTextboxes()
        {
            if (l_Line1_FontSize.Visible)
            {
                I_select.Location = new Point(I_select.Location.X, 196);
                t_select.Location = new Point(t_select.Location.X, 196);
                c_select.Location = new Point(c_select.Location.X, 196);
                b_select.Location = new Point(b_select.Location.X, 196);
                c_SegLength_MIN.Location = new Point(c_SegLength_MIN.Location.X, 196);
                t_SegLength_MIN.Location = new Point(t_SegLength_MIN.Location.X, 196);
                b_SegLength_MIN.Location = new Point(b_SegLength_MIN.Location.X, 196);
                l_SegLength_MIN.Location = new Point(l_SegLength_MIN.Location.X, 196);
                l_SegLength_MIN2.Location = new Point(l_SegLength_MIN2.Location.X, 196);
            }
            else
            {
                I_select.Location = new Point(I_select.Location.X, 10);
                t_select.Location = new Point(t_select.Location.X, 5);
                c_select.Location = new Point(c_select.Location.X, 5);
                b_select.Location = new Point(b_select.Location.X, 5);
                c_SegLength_MIN.Location = new Point(c_SegLength_MIN.Location.X, 39);
                t_SegLength_MIN.Location = new Point(t_SegLength_MIN.Location.X, 35);
                b_SegLength_MIN.Location = new Point(b_SegLength_MIN.Location.X, 35);
                l_SegLength_MIN.Location = new Point(l_SegLength_MIN.Location.X, 70);
                l_SegLength_MIN2.Location = new Point(l_SegLength_MIN2.Location.X, 40);
            }
        }



        // 共用 cell Enter/Leave 樣式設定
        private void dataGridView1_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Header cells (index -1) are ignored.
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                // How ComboBox cells are highlighted depends on the selection size. With more than
                // one cell selected, each selected ComboBox cell turns white on blue; with a
                // single cell it stays black on white.
                bool isMultiple = dataGridView1.SelectedCells.Count > 1;
                // The SegLength minimum controls are hidden every time a cell is entered.
                c_SegLength_MIN.Visible = false;
                l_SegLength_MIN2.Visible = false;
                l_SegLength_MIN.Visible = false;
                // 遍歷所有選中的單元格，對 ComboBox 類型欄位高亮顯示
                foreach (DataGridViewCell selectedCell in dataGridView1.SelectedCells)
                {
                    DataGridViewCell cell = dataGridView1.Rows[selectedCell.RowIndex].Cells[selectedCell.ColumnIndex];
                    if (cell is DataGridViewComboBoxCell)
                    {
                        if (isMultiple)
                        {
                            cell.Style.BackColor = Color.FromArgb(0, 120, 215); // ComboBox 藍色背景
                            cell.Style.ForeColor = Color.White;               // 白色文字
                        }
                        else
                        {
                            cell.Style.BackColor = Color.White;               // 單個選中時白底黑字
                            cell.Style.ForeColor = Color.Black;
                        }
                    }
                }
                // Entering a cell turns off superscript and subscript on the active editor and
                // refreshes the sup/sub buttons; if no editor is active, these steps are skipped.
                var editor = ActiveEditor;
                if (editor == null) return;
                editor.ApplySuperscript(false);
                editor.ApplySubscript(false);
                UpdateSupSubButtonEnabled();
            }
        }

        // 共用 cell Enter/Leave 樣式設定
        private void dataGridView1_CellLeave(object sender, DataGridViewCellEventArgs e)
        {
            // Resets every ComboBox cell in the current selection to black on white, undoing the
            // multi-selection highlight set by dataGridView1_CellEnter.
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                // 將所有選中的 ComboBox 類型欄位恢復為白底黑字
                foreach (DataGridViewCell cell in dataGridView1.SelectedCells)
                {
                    DataGridViewCell cell2 = dataGridView1.Rows[cell.RowIndex].Cells[cell.ColumnIndex];
                    if (cell2 is DataGridViewComboBoxCell)
                    {
                        cell2.Style.BackColor = Color.White;
                        cell2.Style.ForeColor = Color.Black;
                    }
                }
            }
        }

        /// <summary>
        /// The edit is committed as soon as the current cell becomes dirty, so CellValueChanged
        /// fires right away rather than when the cell is left. Combo box and checkbox cells depend
        /// on this.
        /// </summary>
        private void dataGridView1_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // 當 Cell 的值發生變化時，觸發保存操作
            if (dataGridView1.IsCurrentCellDirty)
            {
                // 提交編輯
                dataGridView1.CommitEdit(DataGridViewDataErrorContexts.Commit);

            }
        }

        private void dataGridView1_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+C, Ctrl+V and Ctrl+X run the same handlers as the menu items. SuppressKeyPress
            // stops the grid's own handling of the key and its character.
            if (e.Control && e.KeyCode == Keys.C)
            {
                e.SuppressKeyPress = true;
                CopyItem_Click(sender, e);
            }
            else if (e.Control && e.KeyCode == Keys.V)
            {
                e.SuppressKeyPress = true;
                PasteItem_Click(sender, e);
            }
            else if (e.Control && e.KeyCode == Keys.X)
            {
                e.SuppressKeyPress = true;
                CutItem_Click(sender, e);
            }
            else if (e.KeyCode == Keys.Delete)
            {
                // Delete clears only editable Line text cells; the other selected cells are left
                // alone.
                DeleteSelectedCells();
            }
            else if (e.KeyCode == Keys.Return) // Enter 下移
            {
                // Enter moves down one row in the same column, and on the last row the current
                // cell stays where it is. Handled stops the grid's default Enter behaviour.
                e.Handled = true;
                var currentCell = dataGridView1.CurrentCell;
                int rowIndex = currentCell.RowIndex;
                int colIndex = currentCell.ColumnIndex;
                int rowCount = dataGridView1.RowCount;
                if (rowIndex < rowCount - 1)
                {
                    dataGridView1.CurrentCell = dataGridView1[colIndex, rowIndex + 1];
                }
            }

        }

        /// <summary>
        /// Clears each selected cell that is editable and lies in a Line text column, and blanks
        /// the matching sText and sAttrib in dSeg. Read-only cells and cells in other columns are
        /// skipped.
        /// </summary>
        private void DeleteSelectedCells()
        {
            var lineTextColumns = new Dictionary<string, int>
            {
                { "col_Line1_Text", 0 },
                { "col_Line2_Text", 1 },
                { "col_Line3_Text", 2 },
                { "col_Line4_Text", 3 }
            };

            foreach (DataGridViewCell cell in dataGridView1.SelectedCells)
            {
                if (cell.ReadOnly)
                    continue;

                if (!lineTextColumns.TryGetValue(cell.OwningColumn.Name, out int lineIndex))
                    continue;

                int rowIndex = cell.RowIndex;
                // The grid value becomes null, while dSeg receives empty strings.
                cell.Value = null;

                // 取 control info
                if (ETB.Data.dSeg != null && rowIndex >= 0 && rowIndex < ETB.Data.dSeg.Length &&
                    ETB.Data.dSeg[rowIndex].Line != null && lineIndex >= 0 && lineIndex < ETB.Data.dSeg[rowIndex].Line.Length &&
                    ETB.Data.dSeg[rowIndex].Line[lineIndex] != null)
                {
                    ETB.Data.dSeg[rowIndex].Line[lineIndex].sText = "";   // 直接設為空字串
                    ETB.Data.dSeg[rowIndex].Line[lineIndex].sAttrib = "";   // 直接設為空字串

                    // Clearing the Line1 text also sets the segment's PrintMode back to Text.
                    if (cell.OwningColumn.Name == "col_Line1_Text")
                    {
                        ETB.Data.dSeg[rowIndex].PrintMode = PrintMode.Text;
                    }

                }

                // Update_Data and Show_p_Bitmap run once for each cleared cell, so a multi-cell
                // delete redraws the preview once per cell, in selection order.
                ETB.Update_Data(rowIndex, cell.OwningColumn.Name);
                ETB.Show_p_Bitmap(rowIndex);
            }

            // After the loop, grid-wide state is refreshed once: the add-string title is hidden
            // and emptied, priority status is recomputed, pictures are synced from the grid and
            // the col_FrameType column is repainted. This also happens when no cell was cleared.
            l_AddStringTitle.Visible = false;
            l_AddStringTitle.Text = "";
            Update_PRPriorityStatus_All();
            Sync_PicturesFromGrid();
            dataGridView1.InvalidateColumn(dataGridView1.Columns["col_FrameType"].Index);

        }


        /// <summary>
        /// Cuts only Line text cells. They are ordered by row and then column, and every cut cell
        /// is set to an empty string. A null value is written to the clipboard as "[EMPTY]", while
        /// an empty string adds nothing. Selected cells in other columns are neither copied nor
        /// cleared.
        /// </summary>
        private void CutItem_Click(object sender, EventArgs e)
        {
            HashSet<string> textColumnNames = new HashSet<string>
    {
        "col_Line1_Text",
        "col_Line2_Text",
        "col_Line3_Text",
        "col_Line4_Text"
    };

            if (dataGridView1.SelectedCells.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                var orderedCells = dataGridView1.SelectedCells.Cast<DataGridViewCell>().OrderBy(cell => cell.RowIndex).ThenBy(cell => cell.ColumnIndex).ToList();
                int lastRow = -1;

                foreach (DataGridViewCell cell in orderedCells)
                {
                    if (textColumnNames.Contains(cell.OwningColumn.Name))  // 檢查是否是手動指定的欄位名稱
                    {
                        string cellValue = (cell.Value != null) ? cell.Value.ToString() : "[EMPTY]";

                        if (cell.RowIndex != lastRow)
                        {
                            // A new row starts a new clipboard line; no line break goes before the
                            // first row.
                            if (lastRow != -1) sb.AppendLine();
                            lastRow = cell.RowIndex;
                        }
                        // A tab goes between the cut cells of a row, none after its last one.
                        else
                        {
                            sb.Append('\t'); // 欄位之間使用 Tab 分隔
                        }

                        sb.Append(cellValue);

                        // 不管是否空值，都清除原內容
                        cell.Value = string.Empty;
                    }
                }

                // The clipboard is left unchanged when nothing was appended, for example when no
                // Line text cell was selected or the only cut cell held an empty string.
                if (sb.Length > 0)
                {
                    Clipboard.SetText(sb.ToString());
                }
            }
        }

        /// <summary>
        /// Copies every selected cell, whatever its column. Cells are grouped into one clipboard
        /// line per row, with rows and the cells within each row ordered by index and joined by
        /// tabs. Null and empty values become "[EMPTY]", which PasteItem_Click turns back into an
        /// empty text value.
        /// </summary>
        private void CopyItem_Click(object sender, EventArgs e)
        {

            if (dataGridView1.SelectedCells.Count > 0)
            {
                // 先將選取的儲存格集合轉成 List，再依行號分組，並依 Key (行號) 排序
                var selectedCells = dataGridView1.SelectedCells.Cast<DataGridViewCell>().ToList();
                var groupedByRow = selectedCells
                                    .GroupBy(c => c.RowIndex)
                                    .OrderBy(g => g.Key);
                var sb = new StringBuilder();

                foreach (var rowGroup in groupedByRow)
                {
                    // 取得該行內的所有已選取儲存格，然後依欄位索引排序
                    var cellsInRow = rowGroup.OrderBy(c => c.ColumnIndex);

                    var rowStr = new List<string>();
                    foreach (var cell in cellsInRow)
                    {
                        string val = (cell.Value != null) ? cell.Value.ToString() : "";

                        if (string.IsNullOrEmpty(val))
                        {
                            rowStr.Add("[EMPTY]");
                        }
                        else
                        {
                            // 含換行時用雙引號包住
                            // 先將字串中的雙引號 -> 兩個雙引號
                            if (val.Contains(Environment.NewLine))
                            {
                                // Only values that contain Environment.NewLine are wrapped in
                                // quotes with their inner quotes doubled; values with quotes or
                                // tabs but no line break are copied unchanged.
                                val = "\"" + val.Replace("\"", "\"\"") + "\"";
                            }
                            rowStr.Add(val);
                        }
                    }
                    // 用 Tab 連接
                    sb.AppendLine(string.Join("\t", rowStr));
                }
                // 去除結尾換行
                string result = sb.ToString().TrimEnd();
                // TrimEnd removes the final line break, and also any trailing whitespace at the
                // end of the last value.
                Clipboard.SetText(result);
            }
        }

        /// <summary>
        /// Pastes tab- and newline-separated text starting at the top-left corner of the selection.
        /// Each field goes to a visible column at or after the starting column, and each value is
        /// checked according to its target column.
        /// </summary>
        private void PasteItem_Click(object sender, EventArgs e)
        {
            var textLineColumns = new HashSet<string>
    {
        "col_Line1_Text", "col_Line2_Text", "col_Line3_Text", "col_Line4_Text"
    };
            var lineFontSizeCols = new[] { "col_Line1_FontSize", "col_Line2_FontSize", "col_Line3_FontSize", "col_Line4_FontSize" };

            // 特殊數值欄位
            var specialCols = new HashSet<string> { "col_SegLength", "col_Copies" };

            if (dataGridView1.SelectedCells.Count == 0)
            {
                // Pasting with no cell selected shows an error and stops.
                MessageBox.Show(Zenvorix_Language.sLang("PasteError_Start"));
                return;
            }

            string clipboardText = Clipboard.GetText();
            // Lines are split on Environment.NewLine only, so text that uses a different line
            // ending arrives as a single line.
            string[] lines = clipboardText.Split(new[] { Environment.NewLine }, StringSplitOptions.None);

            // 去除最後多餘空行
            if (lines.Length > 0)
            {
                // A last line that is empty, or holds only tabs and whitespace, is dropped. One
                // example is the empty last element produced when the text ends with a line break.
                var lastLine = lines[lines.Length - 1];
                if (string.IsNullOrWhiteSpace(lastLine.Replace("\t", "")))
                {
                    Array.Resize(ref lines, lines.Length - 1);
                }
            }

            // 找出選取區的範圍
            int minRow = int.MaxValue, maxRow = int.MinValue, minCol = int.MaxValue, maxCol = int.MinValue;
            // The bounding box covers all selected cells even if they are not contiguous. Only its
            // top-left corner and its row span are used.
            foreach (DataGridViewCell cell in dataGridView1.SelectedCells)
            {
                if (cell.RowIndex < minRow) minRow = cell.RowIndex;
                if (cell.RowIndex > maxRow) maxRow = cell.RowIndex;
                if (cell.ColumnIndex < minCol) minCol = cell.ColumnIndex;
                if (cell.ColumnIndex > maxCol) maxCol = cell.ColumnIndex;
            }
            int pasteStartRow = minRow;
            int pasteStartCol = minCol;

            // 驗證可粘貼的列（明文 or 特殊欄位）
            string startColName = dataGridView1.Columns[pasteStartCol].Name;
            // Only the starting column is checked here; later fields may land in columns of any
            // kind and are checked one by one further down.
            bool canPaste = textLineColumns.Contains(startColName)
                           || lineFontSizeCols.Contains(startColName)
                           || specialCols.Contains(startColName);

            if (!canPaste)
            {
                MessageBox.Show(Zenvorix_Language.sLang("PasteError_Select"));
                return;
            }

            // 從起始欄位開始，收集所有可見欄位
            var targetCols = new List<DataGridViewColumn>();
            // Hidden columns are skipped, so the j-th field of a clipboard line goes to the j-th
            // visible column at or after the start. Fields beyond the last visible column are
            // dropped.
            for (int j = pasteStartCol; j < dataGridView1.Columns.Count; j++)
            {
                var col = dataGridView1.Columns[j];
                if (col.Visible)
                {
                    targetCols.Add(col);
                }
            }
            targetCols.Sort((x, y) => x.Index.CompareTo(y.Index));

            // 貼上的範圍
            int selectedRows = maxRow - minRow + 1;
            // With several rows selected, the paste fills every selected row and repeats the
            // clipboard lines in a cycle. For example, 3 clipboard lines over 6 selected rows use
            // lines 0,1,2,0,1,2. With a single row selected, all clipboard lines are pasted
            // downward from that row. A clipboard without lines pastes nothing.
            int rowsToPaste = (selectedRows > 1 && lines.Length > 0) ? selectedRows : lines.Length;

            // Called before any cell is written, with the number of rows to fill and the first
            // row. The loop below writes rows pasteStartRow through pasteStartRow + rowsToPaste -
            // 1.
            EnsureRowsForClipboardData(rowsToPaste, pasteStartRow);

            // 記錄每列需要更新的欄位
            var updateDict = new Dictionary<int, HashSet<string>>();
            var pasteErrorList = new List<string>();

            // The value-changed and checkbox-commit handlers are detached and the grid is hidden
            // while cells are written in bulk. The finally block attaches them again and shows the
            // grid even if an exception escapes.
            dataGridView1.CellValueChanged -= dataGridView1_CellValueChanged;
            dataGridView1.CurrentCellDirtyStateChanged -= HandleCheckboxEditCommit;
            dataGridView1.SuspendLayout();
            dataGridView1.Visible = false;
            try
            {
                for (int i = 0; i < rowsToPaste; i++)
                {
                    int targetRow = pasteStartRow + i;
                    // The modulo lets a paste over several selected rows cycle through the
                    // clipboard lines.
                    var line = lines[i % lines.Length];
                    var cells = line.Split('\t');

                    // 映射每個值到同一列的目標欄位
                    int fieldCount = Math.Min(cells.Length, targetCols.Count);
                    for (int j = 0; j < fieldCount; j++)
                    {

                        var val = cells[j];
                        var targetCol = targetCols[j];
                        int colIndex = targetCol.Index;
                        string colName = targetCol.Name;
                        try
                        {
                            // A text field accepts any value; blank, whitespace-only or "[EMPTY]"
                            // values become "". The row and column are recorded in updateDict for
                            // the ETB sync after the loop.
                            if (textLineColumns.Contains(colName)) // 明文欄位貼上
                            {
                                if (string.IsNullOrWhiteSpace(val) || val == "[EMPTY]")
                                    dataGridView1[colIndex, targetRow].Value = "";
                                else
                                    dataGridView1[colIndex, targetRow].Value = val;

                                if (!updateDict.ContainsKey(targetRow))
                                    updateDict[targetRow] = new HashSet<string>();
                                updateDict[targetRow].Add(colName);
                            }
                            else if (Array.IndexOf(lineFontSizeCols, colName) >= 0) // FontSize 欄位
                            {
                                // A font size must be an integer from 0 to 7, or it is reported
                                // and the cell keeps its value. Accepted font sizes are written to
                                // the grid but not added to updateDict, so no Update_Data call
                                // follows for them here.
                                if (int.TryParse(val, out int intFontSize) && intFontSize >= 0 && intFontSize <= 7)
                                    dataGridView1[colIndex, targetRow].Value = intFontSize;
                                else
                                    pasteErrorList.Add($"{targetRow + 1} - {targetCol.HeaderText}" + Zenvorix_Language.sLang("PasteError_FontSize") + $"=[{val}]");
                            }
                            else if (colName == "col_SegLength") // 段落長度
                            {
                                if (double.TryParse(val, out double doubleSegLength))
                                {
                                    // A segment length is rounded to one decimal, with halves
                                    // rounded away from zero, and must then be 0 or between 5 and
                                    // 300. Example: "4.96" rounds to 5.0 and is stored as "5.0",
                                    // while "4.94" rounds to 4.9 and is rejected.
                                    doubleSegLength = Math.Round(doubleSegLength, 1, MidpointRounding.AwayFromZero);
                                    if (doubleSegLength == 0 || (doubleSegLength >= 5 && doubleSegLength <= 300))
                                    {
                                        dataGridView1[colIndex, targetRow].Value = doubleSegLength.ToString("0.0");
                                        if (!updateDict.ContainsKey(targetRow))
                                            updateDict[targetRow] = new HashSet<string>();
                                        updateDict[targetRow].Add(colName);
                                    }
                                    else
                                    {
                                        pasteErrorList.Add($"{targetRow + 1} - {targetCol.HeaderText}" + Zenvorix_Language.sLang("PasteError_SegLength") + $"=[{val}]");
                                    }
                                }
                                else
                                {
                                    pasteErrorList.Add($"{targetRow + 1} - {targetCol.HeaderText}" + Zenvorix_Language.sLang("PasteError_SegLength") + $"=[{val}]");
                                }
                            }
                            else if (colName == "col_Copies") // 份數
                            {
                                // A Copies value containing a dot gets its own error message, so
                                // "2.0" is rejected; otherwise the value must be an integer from 1
                                // to 999.
                                if (val.Contains("."))
                                {
                                    pasteErrorList.Add($"{targetRow + 1} - {targetCol.HeaderText}" + Zenvorix_Language.sLang("PasteError_Copies_2") + $"=[{val}]");
                                }
                                else
                                {
                                    if (int.TryParse(val, out int intCopies))
                                    {
                                        if (intCopies >= 1 && intCopies <= 999)
                                        {
                                            dataGridView1[colIndex, targetRow].Value = intCopies;
                                            if (!updateDict.ContainsKey(targetRow))
                                                updateDict[targetRow] = new HashSet<string>();
                                            updateDict[targetRow].Add(colName);
                                        }
                                        else
                                        {
                                            pasteErrorList.Add($"{targetRow + 1} - {targetCol.HeaderText}" + Zenvorix_Language.sLang("PasteError_Copies") + $"=[{val}]");
                                        }

                                    }
                                    else
                                    {
                                        pasteErrorList.Add($"{targetRow + 1} - {targetCol.HeaderText}" + Zenvorix_Language.sLang("PasteError_Copies") + $"=[{val}]");
                                    }
                                }
                                }
                            
                            else
                            {
                                // A field that lands in any other visible column is reported as
                                // not supporting paste.
                                pasteErrorList.Add($"{targetRow + 1} - {targetCol.HeaderText} (不支援貼上)：值 = [{val}]");
                            }
                        }
                        catch
                        {
                            // An exception while writing one field is recorded, and the paste
                            // continues with the next field.
                            pasteErrorList.Add($"{targetRow + 1} - {targetCol.HeaderText} (格式錯誤)：值 = [{val}]");
                        }
                    }
                }

                // Each recorded row and column goes to ETB.Update_Data once, after all grid values
                // are in place.
                foreach (var item in updateDict)
                {
                    int row = item.Key;
                    foreach (var colName in item.Value)
                    {
                        ETB.Update_Data(row, colName);
                    }
                }
                if (dataGridView1.CurrentRow != null)
                {
                    // Only the current row's preview is redrawn, not the preview of every pasted
                    // row.
                    ETB.Show_p_Bitmap(dataGridView1.CurrentRow.Index);
                }

                if (pasteErrorList.Count > 0)
                {
                    // The error report lists at most 50 messages, then a count of the remaining
                    // ones, then the raw clipboard text with each tab shown as four spaces.
                    var rawClipboard = Clipboard.GetText().Replace("\t", "    ");
                    var sb = new StringBuilder();
                    sb.AppendLine(Zenvorix_Language.sLang("PasteError_TextContent"));
                    sb.AppendLine();
                    // Example: with 63 errors, 50 are listed and one extra line reports 13 more.
                    int maxErrorLines = 50;
                    for (int i = 0; i < pasteErrorList.Count && i < maxErrorLines; i++)
                    {
                        sb.AppendLine(pasteErrorList[i]);
                    }
                    if (pasteErrorList.Count > maxErrorLines)
                    {
                        sb.AppendLine();
                        sb.AppendLine(string.Format("{0}" + Zenvorix_Language.sLang("PasteError_TextContent_3"), pasteErrorList.Count - maxErrorLines));
                    }
                    sb.AppendLine();
                    sb.AppendLine(Zenvorix_Language.sLang("PasteError_TextContent_2"));
                    sb.AppendLine(rawClipboard);

                    ShowPasteError(sb.ToString());
                }
            }
            finally
            {
                dataGridView1.ResumeLayout();
                dataGridView1.Visible = true;
                dataGridView1.CellValueChanged += dataGridView1_CellValueChanged;
                dataGridView1.CurrentCellDirtyStateChanged += HandleCheckboxEditCommit;
            }

        }


    }
}
