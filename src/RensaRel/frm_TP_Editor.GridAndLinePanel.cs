/*
 * Keeps the segment grid, its side panel of per-line font controls and the preview picture in step
 * with the segments in ETB.Data.dSeg, where grid row i is read and written as segment i. Typing in
 * a line text cell is compared with the stored text so that the per-character mark string sAttrib
 * stays as long as the text. Committed cells, font-size boxes and added rows are written back into
 * the segments, and then Update_Data and Show_p_Bitmap redraw the preview. Which columns are shown
 * follows a set of check boxes whose states are kept in the preference table. The flags isUpdating
 * and BatchUpdating and the mode ETB.RowsAddedMode are shared across the handlers; they mark
 * changes made by code, and handlers that see them skip their usual work.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using GarleDor;
using TellaZo;
using System.Resources;
using System.Linq;
using System.Collections.Generic;

namespace RensaRel
{
    public partial class frm_TP_Editor : Form
    {
        /// <summary>
        /// Places the three splitters by fixed pixel sizes. The first keeps about 400 px for its
        /// second panel, the second gives its first panel 50 px, and the third keeps about 120 px
        /// for its second panel. Each container is skipped when it is shorter than both panel sizes
        /// plus the splitter. Each distance is clamped so it stays inside the container.
        /// </summary>
        private void ApplySplitContainerRatio()
        {
            // A container with no width yet is left alone, so none of the distances below are
            // computed from a zero length.
            if (splitContainer1.Width <= 0 || splitContainer2.Width <= 0 || splitContainer3.Width <= 0) return;

            // 讓第二塊裝最小值
            splitContainer1.FixedPanel = FixedPanel.Panel2;

            // Length is measured along the split direction: width for a vertical splitter, height
            // for a horizontal one.
            int xLength = splitContainer1.Orientation == Orientation.Vertical ? splitContainer1.Width : splitContainer1.Height;

            int xPanel2Width = 400;
            int xPanel1Width = 100;
            int xNeededLength = xPanel2Width + xPanel1Width + splitContainer1.SplitterWidth;

            // Worked example: a 1000 px container with a 4 px splitter needs 504 px. The distance
            // becomes 1000 - 400 = 600, which lies inside [100, 996], so Panel2 gets 1000 - 600 -
            // 4 = 396 px.
            if (xLength >= xNeededLength)
            {
                int xMaxDistance = xLength - splitContainer1.SplitterWidth;
                int xNewPosition = xLength - xPanel2Width;
                if (xNewPosition < xPanel1Width) xNewPosition = xPanel1Width;
                if (xNewPosition > xMaxDistance) xNewPosition = xMaxDistance;
                splitContainer1.SplitterDistance = xNewPosition;
            }


            // Here the first panel is the fixed one, so on resize it keeps the size set below and
            // the second panel takes the rest.
            splitContainer2.FixedPanel = FixedPanel.Panel1;

            xLength = splitContainer2.Orientation == Orientation.Vertical ? splitContainer2.Width : splitContainer2.Height;

            int xPanel2Width1 = 50;
            int xPanel1Width1 = 100;
            int xNeededLength1 = xPanel2Width1 + xPanel1Width1 + splitContainer2.SplitterWidth; // 計算 Panel1.MinSize + Panel2.MinSize + Splitter 的總需求長度

            // With a 4 px splitter the container must be at least 154 px long before the distance
            // is set; below that, the current distance stays.
            if (xLength >= xNeededLength1)
            {
                int xMaxDistance = xLength - splitContainer2.SplitterWidth;
                // The distance is measured from Panel1's edge, so a value of 50 gives Panel1 a
                // width of 50 px.
                int xNewPosition = xPanel2Width1;
                if (xNewPosition < 0) xNewPosition = 0;
                if (xNewPosition > xMaxDistance) xNewPosition = xMaxDistance;

                splitContainer2.SplitterDistance = xNewPosition;
            }

            // ==== SplitContainer3 ファイル一覧   パネルImage ====
            //讓第二塊裝最小值
            splitContainer3.FixedPanel = FixedPanel.Panel2;
            // Same scheme as the first container. A 600 px container puts the splitter at 600 -
            // 120 = 480, leaving Panel2 120 px less the splitter width.
            xLength = splitContainer3.Orientation == Orientation.Vertical ? splitContainer3.Width : splitContainer3.Height;

            xPanel2Width = 120;
            xPanel1Width = 100;
            xNeededLength = xPanel2Width + xPanel1Width + splitContainer3.SplitterWidth;

            if (xLength >= xNeededLength)
            {

                int xMaxDistance = xLength - splitContainer3.SplitterWidth;
                int xNewPosition = xLength - xPanel2Width;
                if (xNewPosition < xPanel1Width) xNewPosition = xPanel1Width;
                if (xNewPosition > xMaxDistance) xNewPosition = xMaxDistance;

                splitContainer3.SplitterDistance = xNewPosition;
            }
        }

        /// <summary>
        /// The grid reuses its editing TextBox across cells, so the handler from the previous edit
        /// is detached first. It is attached again only when the cell being edited is one of the
        /// four line text columns; other columns are edited without the mark tracking in
        /// EditingTextBox_TextChanged.
        /// </summary>
        private void dataGridView1_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {

            // 取消之前的綁定
            if (editingTextBox != null)
            {
                editingTextBox.TextChanged -= EditingTextBox_TextChanged;
                // Clearing the field makes EditingTextBox_TextChanged return if an event still
                // arrives after the box stopped being tracked.
                editingTextBox = null;
            }
            // 只處理目標欄位的 TextBox
            if (e.Control is TextBox textBox)
            {
                int columnIndex = dataGridView1.CurrentCell.ColumnIndex;
                string columnName = dataGridView1.Columns[columnIndex].Name;

                if (columnName == "col_Line1_Text" ||
                    columnName == "col_Line2_Text" ||
                    columnName == "col_Line3_Text" ||
                    columnName == "col_Line4_Text")
                {
                    editingTextBox = textBox;
                    editingTextBox.TextChanged += EditingTextBox_TextChanged;
                }
            }
        }

        /// <summary>
        /// Copies each keystroke in a line text cell into the segment's sText and keeps sAttrib,
        /// one mark per character, aligned with it. It finds the changed span by trimming the
        /// prefix and suffix shared by the old and new text, and places that span in the new text
        /// from the caret position. That stretch of marks is then replaced with the current mark:
        /// 'U' for superscript, 'D' for subscript, '-' otherwise.
        /// </summary>
        private void EditingTextBox_TextChanged(object sender, EventArgs e)
        {

            // 若正在批次更新資料，直接返回
            if (BatchUpdating) return;

            if (editingTextBox == null)
                return;

            // After typing, the caret sits just after the inserted characters, and the start
            // estimate further down relies on this.
            int cursorPos = editingTextBox.SelectionStart; // 記錄當前游標的位置

            lastSelectionPosition = cursorPos;

            // CurrentCell is the cell being edited, so its row and column give the segment and the
            // line the text belongs to.
            int rowIndex = dataGridView1.CurrentCell.RowIndex;
            int columnIndex = dataGridView1.CurrentCell.ColumnIndex;

            int lineIndex = -1;

            // 獲取栏位索引和行号
            string columnName = dataGridView1.Columns[columnIndex].Name;

            if (columnName == "col_Line1_Text")
                lineIndex = 0;
            else if (columnName == "col_Line2_Text")
                lineIndex = 1;
            else if (columnName == "col_Line3_Text")
                lineIndex = 2;
            else if (columnName == "col_Line4_Text")
                lineIndex = 3;

            // Any other column leaves the segment untouched.
            if (lineIndex == -1)
                return;

            string newText = editingTextBox.Text;

            // 檢查 dSeg 有效性
            if (ETB == null || ETB.Data == null || ETB.Data.dSeg == null ||
                ETB.Data.dSeg.Count() <= rowIndex || ETB.Data.dSeg[rowIndex].Line == null ||
                ETB.Data.dSeg[rowIndex].Line.Count() <= lineIndex)
                return;

            // Null text or marks are treated as empty strings so that the comparison below can
            // index them.
            string oldText = ETB.Data.dSeg[rowIndex].Line[lineIndex].sText ?? "";
            string oldAttrib = ETB.Data.dSeg[rowIndex].Line[lineIndex].sAttrib ?? "";

            int start = 0;

            // Shared prefix: for old "ABC" and new "ABXC" (X typed after B), start stops at 2.
            while (start < oldText.Length && start < newText.Length && oldText[start] == newText[start])
            {
                start++;
            } // 找到修改區域的開始位置

            int oldEnd = oldText.Length - 1;
            int newEnd = newText.Length - 1;

            // Shared suffix, never crossing start. In the same example C matches C, leaving oldEnd
            // 1 and newEnd 2, so the old span is empty and the new span is the single X.
            while (oldEnd >= start && newEnd >= start && oldText[oldEnd] == newText[newEnd])
            {
                oldEnd--;
                newEnd--;
            } // 找到修改區域的結束位置

            // Lengths of the replaced and the inserted span. Either can be 0: a pure insertion
            // gives old 0 and new 1, and deleting B from "ABC" gives old 1 and new 0.
            int oldSegmentLength = (oldEnd - start) + 1; // 原文本中被修改的長度
            int newSegmentLength = (newEnd - start) + 1; // 编辑框中被修改的長度

            // 採用編輯框游標位置推算屬性框策略
            int newStart = Math.Max(0, Math.Min((lastSelectionPosition - newSegmentLength), newText.Length));

            // newStart is the caret minus the inserted length, clamped to the text; with the caret
            // at 3 after typing X, it is 2. The inserted length is then clamped so the substring
            // below stays inside newText.
            newSegmentLength = Math.Max(0, Math.Min(newSegmentLength, newText.Length - newStart));

            // pre keeps the marks before the change, and post keeps the marks after the replaced
            // old span. In the X example pre is "--" and post is "-", so with superscript on, the
            // marks become "--U-": four marks for four characters.
            string pre = (newStart <= oldAttrib.Length) ? oldAttrib.Substring(0, newStart) : oldAttrib;
            string post = (newStart + oldSegmentLength < oldAttrib.Length) ? oldAttrib.Substring(newStart + oldSegmentLength) : "";
            string segNewText = newText.Substring(newStart, newSegmentLength);
            char attribChar = '-';

            if (isSuperscript)
                attribChar = 'U';
            else if (isSubscript)
                attribChar = 'D';

            // All inserted characters take the current mark, so three pasted characters get three
            // identical marks.
            string segAttrib = new string(attribChar, segNewText.Length);

            // When the caret estimate and the span disagree, the joined string can end up a
            // different length from the text. The check that follows then drops all marks in
            // favour of plain '-' ones.
            string newAttrib = pre + segAttrib + post;

            // 確保新屬性與文本保持相同長度
            if (newText.Length != newAttrib.Length)
            {
                // 如果不同長度，重建屬性資訊
                newAttrib = new string('-', newText.Length);
            }

            // 如果移除 N，取消 Continuous
            if (!newText.Contains("N") && oldText.Contains("N"))
            {
                // When the text no longer holds any N but the stored text did, N marks become '-'
                // and the segment's continuous mode, start, stop and step are reset.
                newAttrib = newAttrib.Replace("N", "-");

                // 重設 Continuous
                ETB.Data.dSeg[rowIndex].iContType = ContinuousMode.NONE;
                ETB.Data.dSeg[rowIndex].sContStart = "";
                ETB.Data.dSeg[rowIndex].sContStop = "";
                ETB.Data.dSeg[rowIndex].iContStep = 0;
            }


            // The segment is written on every keystroke, before the cell commits.
            // dataGridView1_CellValueChanged later finds equal text and keeps these marks.
            ETB.Data.dSeg[rowIndex].Line[lineIndex].sText = newText;
            ETB.Data.dSeg[rowIndex].Line[lineIndex].sAttrib = newAttrib;


            // Only reachable when the reset above still left the lengths unequal; the message is
            // shown only to machines flagged bZenvorixGroup.
            if (ETB.Data.dSeg[rowIndex].Line[lineIndex].sText.Length != ETB.Data.dSeg[rowIndex].Line[lineIndex].sAttrib.Length && frm_Main.E_SQL.PCID.bZenvorixGroup)
            {
                string text = ETB.Data.dSeg[rowIndex].Line[lineIndex].sText ?? "";
                string attrib = ETB.Data.dSeg[rowIndex].Line[lineIndex].sAttrib ?? "";

                string debugMessage =
                    $"Debug: sText, sAttrib 不一樣長\n\n" +
                    $"sText({text.Length}): \"{text}\"\n" +
                    $"sAttrib({attrib.Length}): \"{attrib}\"";


                MessageBox.Show(debugMessage, "Debug - 長度不一致", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            // 清除快取圖像並重新顯示
            ETB.Data.dSeg[rowIndex].bmp = null;
            // bmp was set to null just above, so the segment holds no old image when Show_p_Bitmap
            // redraws it.
            ETB.Show_p_Bitmap(rowIndex);
        }

        /// <summary>
        /// Sizes and centres the background panel inside Panel2 of the third splitter, then the
        /// picture inside the background. Example, ignoring any border on the background: a 500 x
        /// 400 panel gives a 400 x 360 background at (50, 20) and a 280 x 324 picture at (60, 18)
        /// within it.
        /// </summary>
        private void Picturebox_Resize(object sender, EventArgs e)
        {
            // 設定背景容器大小（80%），置中
            int parentWidth = (int)(splitContainer3.Panel2.ClientSize.Width * 0.8);
            int parentHeight = (int)(splitContainer3.Panel2.ClientSize.Height * 0.9);
            p_Background.Size = new Size(parentWidth, parentHeight);
            p_Background.Location = new Point((splitContainer3.Panel2.ClientSize.Width - p_Background.Width) / 2, (splitContainer3.Panel2.ClientSize.Height - p_Background.Height) / 2);

            // 設定圖片自身位置（70%），置中
            int imageWidth = (int)(p_Background.Width * 0.70);
            int imageHeight = (int)(p_Background.Height * 0.90);
            p_Bitmap.Size = new Size(imageWidth, imageHeight);
            p_Bitmap.Location = new Point((p_Background.ClientSize.Width - p_Bitmap.Width) / 2, (p_Background.ClientSize.Height - p_Bitmap.Height) / 2);


        }

        /// <summary>
        /// Keeps the segment array in step with rows the grid adds, using the mode in
        /// ETB.RowsAddedMode. In NONE mode the grid has just added its empty new row at e.RowIndex,
        /// so the row the user filled is the one above it. One segment is appended and written into
        /// that row.
        /// </summary>
        private void dataGridView1_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {

            switch (ETB.RowsAddedMode)
            {
                // NONE : Add a row to the bottom of the datagridView. 
                case RowsAddedMode.NONE:
                    ETB.Data.Add(1);
                    ETB.Data_2_dataGridView1(e.RowIndex - 1);
                    break;
                // FileLoading : Called while loading a file. It is not processed. 
                case RowsAddedMode.FileLoading:
                    // Rows added while a file is loading get no new segment here.
                    break;
                // InsertRows :	Called when a line is added to the middle. 
                case RowsAddedMode.InsertRows:
                    // A segment is inserted at the new row's index. Every later row has moved down
                    // by one, so only their sequence cells are rewritten, and then the new row
                    // itself is filled.
                    ETB.Data.Insert(e.RowIndex, 1);
                    for (int i = e.RowIndex + 1; i < ETB.Data.dSeg.Length; i++) ETB.Data_2_dataGridView1(i, "col_Sequence");
                    ETB.Data_2_dataGridView1(e.RowIndex);
                    // The mode returns to NONE so the next added row is treated as an append
                    // again.
                    ETB.RowsAddedMode = RowsAddedMode.NONE;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// e.Row is the next new row, so the row the user added is the one above it. Mono raises
        /// no RowsAdded for that row: when it has no segment yet, the NONE case runs here, once
        /// the grid has committed it, and the committed cell ends its edit again on the segment.
        /// </summary>
        private void dataGridView1_UserAddedRow(object sender, DataGridViewRowEventArgs e)
        {
            int iRow = e.Row.Index - 1;
            // Only a row that has no segment yet is handled. With 3 segments, the user's row must
            // be index 3; if RowsAdded already appended its segment, dSeg.Length is 4 and nothing
            // happens here.
            if (iRow != ETB.Data.dSeg.Length) return;
            DataGridViewCell cell = dataGridView1[dataGridView1.CurrentCell.ColumnIndex, iRow];
            // The value typed into the current column is saved before the row is filled from the
            // new segment and put back afterwards, so the user's input is what stays in that cell.
            object oTyped = cell.Value;
            ETB.Data.Add(1);
            ETB.Data_2_dataGridView1(iRow);
            cell.Value = oTyped;
            dataGridView1_CellEndEdit(sender, new DataGridViewCellEventArgs(cell.ColumnIndex, iRow));
        }

        /// <summary>
        /// Wires each column check box so that toggling it shows or hides the grid column of the
        /// same name and saves the new state in the preference table under that name. It also
        /// attaches grid handlers that commit check box cells at once and react to row check marks.
        /// ColumnCheckStates calls it before applying the saved states.
        /// </summary>
        private void RegisterCheckBoxEvents()
        {
            CheckBox[] checkBoxes = {
            col_Line1_Text, col_Line1_FontSize, col_Line1_CharWidth, col_Line1_CharSpace,
            col_Line2_Text, col_Line2_FontSize, col_Line2_CharWidth, col_Line2_CharSpace,
            col_Line3_Text, col_Line3_FontSize, col_Line3_CharWidth, col_Line3_CharSpace,
            col_Line4_Text, col_Line4_FontSize, col_Line4_CharWidth, col_Line4_CharSpace,
            col_SegLength, col_Copies, col_LS, col_CharHV, col_FrameType
             };

            foreach (var cb in checkBoxes)
            {
                // The lambda captures cb; a foreach variable is new on each pass, so each handler
                // sees its own box.
                cb.CheckedChanged += (sender, e) =>
                {

                    // Each case pairs a check box with the grid column of the same name.
                    switch (cb.Name)
                    {
                        case "col_Line1_Text":
                            dataGridView1.Columns["col_Line1_Text"].Visible = col_Line1_Text.Checked;
                            break;

                        case "col_Line1_FontSize":
                            dataGridView1.Columns["col_Line1_FontSize"].Visible = col_Line1_FontSize.Checked;
                            break;

                        case "col_Line1_CharWidth":
                            dataGridView1.Columns["col_Line1_CharWidth"].Visible = col_Line1_CharWidth.Checked;
                            break;

                        case "col_Line1_CharSpace":
                            dataGridView1.Columns["col_Line1_CharSpace"].Visible = col_Line1_CharSpace.Checked;
                            break;

                        case "col_Line2_Text":
                            dataGridView1.Columns["col_Line2_Text"].Visible = col_Line2_Text.Checked;
                            break;

                        case "col_Line2_FontSize":
                            dataGridView1.Columns["col_Line2_FontSize"].Visible = col_Line2_FontSize.Checked;
                            break;

                        case "col_Line2_CharWidth":
                            dataGridView1.Columns["col_Line2_CharWidth"].Visible = col_Line2_CharWidth.Checked;
                            break;

                        case "col_Line2_CharSpace":
                            dataGridView1.Columns["col_Line2_CharSpace"].Visible = col_Line2_CharSpace.Checked;
                            break;

                        case "col_Line3_Text":
                            dataGridView1.Columns["col_Line3_Text"].Visible = col_Line3_Text.Checked;
                            break;

                        case "col_Line3_FontSize":
                            dataGridView1.Columns["col_Line3_FontSize"].Visible = col_Line3_FontSize.Checked;
                            break;

                        case "col_Line3_CharWidth":
                            dataGridView1.Columns["col_Line3_CharWidth"].Visible = col_Line3_CharWidth.Checked;
                            break;

                        case "col_Line3_CharSpace":
                            dataGridView1.Columns["col_Line3_CharSpace"].Visible = col_Line3_CharSpace.Checked;
                            break;

                        case "col_Line4_Text":
                            dataGridView1.Columns["col_Line4_Text"].Visible = col_Line4_Text.Checked;
                            break;

                        case "col_Line4_FontSize":
                            dataGridView1.Columns["col_Line4_FontSize"].Visible = col_Line4_FontSize.Checked;
                            break;

                        case "col_Line4_CharWidth":
                            dataGridView1.Columns["col_Line4_CharWidth"].Visible = col_Line4_CharWidth.Checked;
                            break;

                        case "col_Line4_CharSpace":
                            dataGridView1.Columns["col_Line4_CharSpace"].Visible = col_Line4_CharSpace.Checked;
                            break;

                        case "col_SegLength":
                            dataGridView1.Columns["col_SegLength"].Visible = col_SegLength.Checked;
                            break;

                        case "col_Copies":
                            dataGridView1.Columns["col_Copies"].Visible = col_Copies.Checked;
                            break;

                        case "col_LS":
                            dataGridView1.Columns["col_LS"].Visible = col_LS.Checked;
                            break;

                        case "col_CharHV":
                            dataGridView1.Columns["col_CharHV"].Visible = col_CharHV.Checked;
                            break;

                        case "col_FrameType":
                            dataGridView1.Columns["col_FrameType"].Visible = col_FrameType.Checked;
                            break;

                    }

                    // The preference entry is updated on every toggle, including toggles made by
                    // ColumnCheckStates while restoring states.
                    frm_Main.Preference.PF.ColumnCheckStates[cb.Name] = cb.Checked;
                };
            }


            // A check box cell's value normally reaches CellValueChanged only when its edit ends.
            // Committing as soon as the cell turns dirty makes a tick take effect immediately.
            EventHandler commitCheckBox = (sender, e) =>
            {
                // 確保 CheckBox cell 的變更立即提交
                if (dataGridView1.CurrentCell is DataGridViewCheckBoxCell)
                {
                    dataGridView1.CommitEdit(DataGridViewDataErrorContexts.Commit);
                }
            };
            dataGridView1.CurrentCellDirtyStateChanged += commitCheckBox;
            // Mono's check box cell toggles without raising CurrentCellDirtyStateChanged; the
            // click on it commits it instead.
            dataGridView1.CellContentClick += (sender, e) => commitCheckBox(sender, e);

            // Only rows backed by a segment are handled; the new row and any row past the segment
            // array are ignored.
            dataGridView1.CellValueChanged += (sender, e) =>
            {
                if (e.RowIndex < 0 || e.RowIndex >= ETB.Data.dSeg.Length)
                {
                    return;
                }


                DataGridViewRow row = dataGridView1.Rows[e.RowIndex];

                // A ticked row turns light blue. An unticked row goes back to white when its
                // segment's Violation is COMPLETEOK, and to pink otherwise.
                if (dataGridView1.Columns[e.ColumnIndex].Name == "col_CheckBox")
                {

                    bool isChecked = Convert.ToBoolean(row.Cells[e.ColumnIndex].Value);

                    if (isChecked)
                    {
                        row.DefaultCellStyle.BackColor = Color.LightBlue;
                    }
                    else
                    {
                        row.DefaultCellStyle.BackColor = (ETB.Data.dSeg[e.RowIndex].Violation == ViolationMode.COMPLETEOK) ? Color.White : Color.Pink;
                    }

                    row.DefaultCellStyle.ForeColor = Color.Black;

                    foreach (DataGridViewCell cells in row.Cells)
                    {
                        if (cells is DataGridViewComboBoxCell comboBoxCell)
                        {
                            // 对于 DataGridViewComboBoxCell 类型的单元格 设置前景色
                            Color cellForeColor = isChecked ? Color.Black : Color.Black;
                            comboBoxCell.Style.ForeColor = cellForeColor;

                        }
                    }

                    // During a select-all pass, the per-row side panel and print panel refresh is
                    // skipped; AllCheckBox_CheckedChanged refreshes once after its loop.
                    if (ETB.RowsAddedMode != RowsAddedMode.CheckAll)
                    {
                        UpdateRowDisplay(row, e.RowIndex);
                        ETB.Reflash_panel_print();
                    }
                }

                // 当前选中行的 col_CheckBox 单元格为当前单元格列被选中色。来防止意外删除
                if (ETB.RowsAddedMode != RowsAddedMode.CheckAll)
                    if (e.ColumnIndex == dataGridView1.Columns["col_CheckBox"].Index)
                    {
                        // The delete button is enabled while at least one row is ticked.
                        // Convert.ToBoolean turns an unset (null) cell into false.
                        del_button.Enabled = dataGridView1.Rows.Cast<DataGridViewRow>()
                        .Any(r => Convert.ToBoolean(r.Cells["col_CheckBox"].Value));
                    }
            };
        }

        private void ColumnCheckStates()
        {

            RegisterCheckBoxEvents();

            CheckBox[] allCheckBoxes =
            {
                col_Line1_Text, col_Line1_FontSize, col_Line1_CharWidth, col_Line1_CharSpace,
                col_Line2_Text, col_Line2_FontSize, col_Line2_CharWidth, col_Line2_CharSpace,
                col_Line3_Text, col_Line3_FontSize, col_Line3_CharWidth, col_Line3_CharSpace,
                col_Line4_Text, col_Line4_FontSize, col_Line4_CharWidth, col_Line4_CharSpace,
                col_SegLength, col_Copies, col_LS, col_CharHV, col_FrameType
            };

            string[] defaultCheckedNames =
            {
                "col_Line1_Text", "col_Line1_FontSize", "col_SegLength", "col_Copies"
            };

            foreach (var checkBox in allCheckBoxes)
            {
                bool isChecked = false;

                // 若設定檔有紀錄, 則依紀錄設定
                if (frm_Main.Preference.PF.ColumnCheckStates.ContainsKey(checkBox.Name))
                {
                    isChecked = frm_Main.Preference.PF.ColumnCheckStates[checkBox.Name];
                }
                else
                {
                    // 否則依清單判斷是否預設為打勾
                    if (defaultCheckedNames.Contains(checkBox.Name))
                        isChecked = true;

                    // 同時寫入設定表，保證狀態一致
                    frm_Main.Preference.PF.ColumnCheckStates[checkBox.Name] = isChecked;
                }

                // Setting Checked raises CheckedChanged only when the value changes, so the
                // column's visibility is also set directly for boxes already at the stored value.
                checkBox.Checked = isChecked;
                // Columns.Contains skips a box whose column is not in the grid.
                if (dataGridView1.Columns.Contains(checkBox.Name))
                    dataGridView1.Columns[checkBox.Name].Visible = isChecked;
            }
        }

        /// <summary>
        /// Ticks or unticks every data row to match the header box. RowsAddedMode is set to
        /// CheckAll so the grid's value-changed handler skips its per-row refresh. isUpdating makes
        /// re-entrant calls return at once, including calls through col_CheckBox_CheckedChanged.
        /// Both are reset at the end.
        /// </summary>
        private void AllCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (isUpdating) return; // 防止重复触发
            isUpdating = true;
            ETB.RowsAddedMode = RowsAddedMode.CheckAll;
            // Rows.Count - 2 is the last row before the grid's new row: with 5 rows shown (4 data
            // rows plus the new row), i runs from 0 to 3. Row i takes its colour from segment i.
            for (int i = 0; i <= dataGridView1.Rows.Count - 2; i++) // 排除最後一行
            {
                DataGridViewRow row = dataGridView1.Rows[i];

                bool isChecked = all_checkBox.Checked;
                row.Cells["col_CheckBox"].Value = isChecked;

                if (isChecked)
                {
                    row.DefaultCellStyle.BackColor = Color.LightBlue;
                }
                else
                {
                    row.DefaultCellStyle.BackColor =
                    (ETB.Data.dSeg[i].Violation == ViolationMode.COMPLETEOK) ? Color.White : Color.Pink;
                }

                row.DefaultCellStyle.ForeColor = Color.Black;

            }

            // The print panel is refreshed and the delete button checked once, after all rows are
            // set.
            ETB.Reflash_panel_print();
            del_button.Enabled = dataGridView1.Rows.Cast<DataGridViewRow>().Any(r => Convert.ToBoolean(r.Cells["col_CheckBox"].Value));
            isUpdating = false; // 恢复状态
            ETB.RowsAddedMode = RowsAddedMode.NONE;
        }

        /// <summary>
        /// Writes a committed cell into its segment. It returns during batch updates and file
        /// loading, for header cells, and for rows with no segment yet. Check box cells sync the
        /// header box, segment length is normalised, font size goes to HandleFontSizeChanged, and
        /// the four line text columns update the segment's text and redraw the preview.
        /// </summary>
        private void dataGridView1_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (BatchUpdating || ETB.RowsAddedMode == RowsAddedMode.FileLoading) return;

            if (e.RowIndex < 0 || e.ColumnIndex < 0) // 行或列索引無效時直接返回
                return;

            // A row without a segment is the new row being committed under Mono, which raises no
            // RowsAdded for it; dataGridView1_UserAddedRow gives it its segment.
            if (e.RowIndex >= ETB.Data.dSeg.Length) return;

            string columnName = dataGridView1.Columns[e.ColumnIndex].Name;

            if (columnName == "col_CheckBox")
            {
                col_CheckBox_CheckedChanged(sender, e);
                dataGridView1.InvalidateRow(e.RowIndex);
            }

            // Segment length is shown with one decimal, and 0 is shown as the localised Auto text.
            // Writing the cell raises this handler again. "12" becomes "12.0", whose second pass
            // finds the text already equal and stops; Auto does not parse, so it stops as well.
            if (columnName == "col_SegLength")
            {
                DataGridViewCell cell = dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex];
                if (cell.Value != null)
                {
                    if (double.TryParse(cell.Value.ToString(), out double val))
                    {
                        if (val == 0)
                            cell.Value = Zenvorix_Language.sLang("Auto");
                        else if (cell.Value.ToString() != val.ToString("F1"))
                            cell.Value = val.ToString("F1");
                    }
                }
            }

            // 處理 FontSize 改變
            HandleFontSizeChanged(e.RowIndex, columnName);
            // 設置 sText
            Dictionary<string, int> lineColumns = new Dictionary<string, int>()
            {
                { "col_Line1_Text", 0 },
                { "col_Line2_Text", 1 },
                { "col_Line3_Text", 2 },
                { "col_Line4_Text", 3 }
            };

            // Column names map to line indexes 0 to 3; any other column skips the text update.
            if (lineColumns.TryGetValue(columnName, out int lineIndex))
            {
                DataGridViewCell cell = dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex];

                string newText = (cell.Value != null) ? cell.Value.ToString() : "";

                // Text the edit box already wrote carries its marks; they are kept.
                if (ETB.Data.dSeg[e.RowIndex].Line[lineIndex] != null && ETB.Data.dSeg[e.RowIndex].Line[lineIndex].sText != newText)
                {
                    // Text that differs from the segment is stored with sAttrib emptied, because
                    // the old marks no longer belong to it.
                    ETB.Data.dSeg[e.RowIndex].Line[lineIndex].sText = newText;
                    ETB.Data.dSeg[e.RowIndex].Line[lineIndex].sAttrib = "";
                }

                if (columnName == "col_Line1_Text")
                    ETB.Data.dSeg[e.RowIndex].PrintMode = PrintMode.Text;

                // Update_Data runs for the row and column before Show_p_Bitmap redraws the
                // preview.
                ETB.Update_Data(e.RowIndex, columnName);

                ETB.Show_p_Bitmap(e.RowIndex);
            }
        }

        /// <summary>
        /// Syncs the header box with the rows. It ends up ticked only when every row other than the
        /// new row is ticked, which is also the case for an empty grid. isUpdating is held while
        /// setting it, so AllCheckBox_CheckedChanged returns at once and does not rewrite the rows.
        /// </summary>
        private void col_CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (isUpdating) return;

            isUpdating = true;

            bool allChecked = true;

            foreach (DataGridViewRow r in dataGridView1.Rows)
            {
                if (r.IsNewRow) continue;
                bool isChecked = Convert.ToBoolean(r.Cells["col_CheckBox"].Value);
                if (!isChecked)
                {
                    allChecked = false;
                    break;
                }
            }

            // Assigning only on a change avoids raising CheckedChanged when nothing differs.
            if (all_checkBox.Checked != allChecked)
            {
                all_checkBox.Checked = allChecked;
            }

            isUpdating = false;
        }

        /// <summary>
        /// Commits the current cell as soon as it is dirty, whatever its type.
        /// </summary>
        private void HandleCheckboxEditCommit(object sender, EventArgs e)
        {
            if (dataGridView1.IsCurrentCellDirty)
            {
                dataGridView1.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        private void UpdateRowDisplay(DataGridViewRow row, int rowIndex)
        {

            // 設置字型大小欄位名以方便後續處理：
            string[] fontSizeColumns = { "col_Line1_FontSize", "col_Line2_FontSize", "col_Line3_FontSize", "col_Line4_FontSize" };

            string[] charWidthColumns = { "col_Line1_CharWidth", "col_Line2_CharWidth", "col_Line3_CharWidth", "col_Line4_CharWidth" };

            string[] charSpaceColumns = { "col_Line1_CharSpace", "col_Line2_CharSpace", "col_Line3_CharSpace", "col_Line4_CharSpace" };

            TextBox[] fontSizeTextBoxes = { t_Line1_FontSize, t_Line2_FontSize, t_Line3_FontSize, t_Line4_FontSize };

            ComboBox[] charWidthComboBox = { c_Line1_CharWidth, c_Line2_CharWidth, c_Line3_CharWidth, c_Line4_CharWidth };

            ComboBox[] charSpaceComboBoxs = { c_Line1_CharSpace, c_Line2_CharSpace, c_Line3_CharSpace, c_Line4_CharSpace };

            Label[] fontsizelabel = { l_Line1_FontSize, l_Line2_FontSize, l_Line3_FontSize, l_Line4_FontSize };

            Label[] charwidthlabel = { l_Line1_CharWidth, l_Line2_CharWidth, l_Line3_CharWidth, l_Line4_CharWidth };

            Label[] charspacelabel = { I_Line1_CharSpace, I_Line2_CharSpace, I_Line3_CharSpace, I_Line4_CharSpace };

            CheckBox[] c_NoCutNoLinechk = { c_NoCutNoLine };

            // 根據字型大小設置相關欄位
            UpdateFontAndCharWidthDisplay(row, rowIndex, fontSizeColumns, charWidthColumns, charSpaceColumns, fontSizeTextBoxes, charWidthComboBox, charSpaceComboBoxs, fontsizelabel, charwidthlabel, charspacelabel, c_NoCutNoLinechk);
        }

        /// <summary>
        /// Copies each named cell's text into the matching display label, and shows that label and
        /// its title only when the text is non-empty. The three arrays must be the same length; if
        /// not, a message is shown and no label changes.
        /// </summary>
        private void UpdateTextDisplay(DataGridViewRow row, string[] columns, Label[] displayLabels, Label[] titleLabels)
        {
            if (columns.Length != displayLabels.Length || columns.Length != titleLabels.Length)
            {
                MessageBox.Show("Columns, Display Labels and Title Labels array sizes do not match.");
                return;
            }

            for (int i = 0; i < columns.Length; i++)
            {
                string lineText = string.Empty;

                // 檢查是否有內容，並更新標籤的顯示
                if (row.Cells[columns[i]].Value != null)
                {
                    lineText = row.Cells[columns[i]].Value.ToString();
                }

                displayLabels[i].Text = lineText;

                bool hasContent = !string.IsNullOrEmpty(lineText);

                // 控制顯示控制項（根據是否有內容）來隱藏不需要的控制項
                displayLabels[i].Visible = hasContent;
                titleLabels[i].Visible = hasContent;
            }
        }

        /// <summary>
        /// Fills the side panel from one row. Nothing changes when no cell is selected or the first
        /// selected cell is at a header index. Any selection of more than one cell, even within one
        /// row, hides every editor and the preview. Otherwise each line's font size box, width and
        /// space combo boxes and labels show only when the cell has a value, and the preview is
        /// drawn when any line has text.
        /// </summary>
        private void UpdateFontAndCharWidthDisplay(DataGridViewRow row, int rowIndex, string[] fontSizeColumns, string[] charWidthColumns,string[] charSpaceColumns, TextBox[] fontSizeTextBoxes, ComboBox[] charWidthComboBox, ComboBox[] charSpaceComboBoxs, Label[] fontsizelabel, Label[] charwidthlabel, Label[] charspacelabel ,CheckBox[] c_NoCutNoLinechk)
        {
            if (row.DataGridView.SelectedCells.Count == 0 || row.DataGridView.SelectedCells[0].RowIndex < 0)
            {
                return;
            }


            // 判断是否有多行被选中
            bool isMultipleRows = row.DataGridView.SelectedCells.Count > 1;

            if (isMultipleRows)
            {
                // 隐藏控制项
                for (int i = 0; i < fontSizeColumns.Length; i++)
                {
                    fontSizeTextBoxes[i].Visible = false;
                    charWidthComboBox[i].Visible = false;
                    fontsizelabel[i].Visible = false;
                    charwidthlabel[i].Visible = false;
                    charSpaceComboBoxs[i].Visible = false;
                    charspacelabel[i].Visible = false;
                    c_NoCutNoLine.Visible = false;
                    p_Bitmap.Visible = false;
                }
            }
            else
            {
                for (int i = 0; i < fontSizeColumns.Length; i++)
                {

                    string fontSizeValue = string.Empty;
                    if (row.Cells[fontSizeColumns[i]].Value != null)
                    {
                        fontSizeValue = row.Cells[fontSizeColumns[i]].Value.ToString();

                    }

                    string charWidthValue = string.Empty;
                    if (row.Cells[charWidthColumns[i]].Value != null)
                    {
                        charWidthValue = row.Cells[charWidthColumns[i]].Value.ToString();
                    }

                    string charSpaceValue = string.Empty;
                    if (row.Cells[charSpaceColumns[i]].Value != null)
                    {
                        charSpaceValue = row.Cells[charSpaceColumns[i]].Value.ToString();
                    }

                    fontSizeTextBoxes[i].Text = fontSizeValue;

                    // A combo box is set only when the cell text is one of its items (the
                    // localised strings from SetupComboBoxes); otherwise it keeps its previous
                    // selection.
                    if (charWidthComboBox[i].Items.Contains(charWidthValue))
                    {
                        charWidthComboBox[i].SelectedItem = charWidthValue;
                    }

                    if (charSpaceComboBoxs[i].Items.Contains(charSpaceValue))
                    {
                        charSpaceComboBoxs[i].SelectedItem = charSpaceValue;
                    }

                    bool hasFontSize = !string.IsNullOrEmpty(fontSizeValue);
                    bool hasCharWidth = !string.IsNullOrEmpty(charWidthValue);
                    bool hasCharSpace = !string.IsNullOrEmpty(charSpaceValue);

                    // 判斷是否需要隱藏不需要的控制項
                    fontSizeTextBoxes[i].Visible = hasFontSize;
                    charWidthComboBox[i].Visible = hasCharWidth;
                    charSpaceComboBoxs[i].Visible = hasCharSpace;
                    fontsizelabel[i].Visible = hasFontSize;
                    charwidthlabel[i].Visible = hasCharWidth;
                    charspacelabel[i].Visible = hasCharSpace;
                    if (i == 0 || hasFontSize || hasCharWidth || hasCharSpace)
                        c_NoCutNoLine.Visible = (hasFontSize == false && hasCharWidth == false) ? hasCharSpace : true;

                }

                // The grid's new row has no segment, so its preview is cleared instead of drawn.
                if (dataGridView1.Rows[rowIndex].IsNewRow)
                {
                    p_Bitmap.Image = null;
                    p_Bitmap.Refresh();
                }
                else
                {
                    // 檢查 col_Line1_Text, col_Line2_Text, col_Line3_Text, col_Line4_Text 是否有文字, 以決定圖像是否顯示
                    string[] textColumns = { "col_Line1_Text", "col_Line2_Text", "col_Line3_Text", "col_Line4_Text" };
                    bool hasAnyText = false;

                    foreach (string column in textColumns)
                    {
                        object cellValue = dataGridView1.Rows[rowIndex].Cells[column].Value;

                        // Text made only of whitespace counts as empty, so a row of blank lines
                        // clears the preview.
                        if (cellValue != null && !string.IsNullOrWhiteSpace(cellValue.ToString()))
                        {
                            hasAnyText = true;
                            break;
                        }
                    }

                    if (hasAnyText)
                    {
                        ETB.Show_p_Bitmap(rowIndex);
                    }
                    else
                    {
                        p_Bitmap.Image = null;
                        p_Bitmap.Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// Checks a typed font size for the current row and writes it to the grid and the segment.
        /// Empty or Auto is written to the cell as it is, and a non-number raises an error and
        /// resets the box to 0. A number must lie from 0 to 9 when the line has a font name or
        /// bFont9Enable allows it for the print mode, and from 0 to 7 otherwise.
        /// </summary>
        private void TextBox_TextChanged(object sender, EventArgs e)
        {

            if (isUpdating) return;

            TextBox textBox = sender as TextBox;
            if (textBox == null) return;

            // The box's position in this array gives the line, so index 2 maps to
            // col_Line3_FontSize.
            TextBox[] fontSizeTextBoxes = { t_Line1_FontSize, t_Line2_FontSize, t_Line3_FontSize, t_Line4_FontSize };
            // 取得改變更文字方塊的名稱
            int index = Array.IndexOf(fontSizeTextBoxes, textBox);

            if (index == -1) return; //沒找到返回

            DataGridViewRow selectedRow = dataGridView1.CurrentRow;  // 正在操作的行
            if (selectedRow == null) return;

            string fontSizeColumn = $"col_Line{index + 1}_FontSize";  // DataGridView 字體欄位
            string input = textBox.Text.Trim();

            string err = string.Empty;

            string Msg = string.Empty;


            // ===== 空值或 Auto，直接寫入 =====
            if (string.IsNullOrEmpty(input) || input == Zenvorix_Language.sLang("Auto"))
            {
                // isUpdating wraps the cell write so this handler and TextBox_Leave ignore changes
                // made while it is set.
                isUpdating = true;

                selectedRow.Cells[fontSizeColumn].Value = input;

                isUpdating = false;

                return;
            }

            // ===== 檢查是否為數字 =====
            if (!double.TryParse(input, out double value))
            {
                // ====== 非數字 顯示錯誤 ======
                MessageBox.Show(Zenvorix_Language.sLang("VaildValue"), Zenvorix_Language.sLang("Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);

                // Setting the text raises this handler again with "0", which is then checked like
                // any typed value.
                textBox.Text = "0";
                return;
            }

            // ===== 數字範圍檢查 =====
            int rowIndex = dataGridView1.CurrentRow.Index;
            int lineIndex = index;
            var dSeg = ETB.Data.dSeg[rowIndex];
            bool hasFont = !string.IsNullOrEmpty(dSeg.Line[lineIndex].sFontName) || ETB.bFont9Enable(dSeg.PrintMode);

            if (hasFont)
            {
                // For example, 8 is accepted for a line with a font name but rejected with the 0
                // to 7 message for a line without one.
                if (value < 0 || value > 9)
                    Msg = Zenvorix_Language.sLang("FontSizeRange_PC");
            }
            else
            {
                if (value < 0 || value > 7)
                    Msg = Zenvorix_Language.sLang("FontSizeRange");
            }

            if (!string.IsNullOrEmpty(Msg))
            {
                // ===== 超出範圍 顯示錯誤 =====
                MessageBox.Show(Msg, Zenvorix_Language.sLang("Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);

                // ===== 恢復輸入 =====
                object prevValue = selectedRow.Cells[fontSizeColumn].Value;

                // The box goes back to the cell's current value, or 0 when the cell is empty. This
                // assignment re-enters the handler and is checked again.
                textBox.Text = prevValue != null ? prevValue.ToString() : "0";
                return;
            }

            isUpdating = true;

            // 賦予資料到DataGridView
            if (selectedRow.Cells[fontSizeColumn].Value.ToString() != input)
            {
                // Only a changed value is written, so re-entering with the value already in the
                // cell does not redraw again.
                selectedRow.Cells[fontSizeColumn].Value = input;
                ETB.Update_Data(dataGridView1.CurrentRow.Index, fontSizeColumn);
                ETB.Show_p_Bitmap(dataGridView1.CurrentRow.Index);
            }

            isUpdating = false;
        }

        /// <summary>
        /// On leaving a font size box, a number equal to 0 is replaced by the localised Auto text
        /// in the box and in the current row's cell, and the segment and preview are updated. Empty
        /// input, Auto, non-numeric input and nonzero numbers are left as they are.
        /// </summary>
        private void TextBox_Leave(object sender, EventArgs e)
        {

            if (isUpdating) return;

            TextBox textBox = sender as TextBox;
            if (textBox == null) return;

            string input = textBox.Text.Trim();

            if (string.IsNullOrEmpty(input) || input == Zenvorix_Language.sLang("Auto")) return;

            if (double.TryParse(input, out double value))
            {
               
                if (value == 0)
                {
                    // isUpdating is set before the text changes, so TextBox_TextChanged returns
                    // instead of checking the Auto text.
                    isUpdating = true;
                    textBox.Text = Zenvorix_Language.sLang("Auto");

                    TextBox[] fontSizeTextBoxes = { t_Line1_FontSize, t_Line2_FontSize, t_Line3_FontSize, t_Line4_FontSize };
                    int index = Array.IndexOf(fontSizeTextBoxes, textBox);
                    if (index != -1 && dataGridView1.CurrentRow != null)
                    {
                        string fontSizeColumn = "col_Line" + (index + 1) + "_FontSize";
                        dataGridView1.CurrentRow.Cells[fontSizeColumn].Value = Zenvorix_Language.sLang("Auto");
                        ETB.Update_Data(dataGridView1.CurrentRow.Index, fontSizeColumn);
                        ETB.Show_p_Bitmap(dataGridView1.CurrentRow.Index);
                    }
                    isUpdating = false;
                }
            }
        }

        /// <summary>
        /// Fills the four width and four space combo boxes with localised items and selects the
        /// first item in each. SelectedIndex is set before the handler is attached, so the first
        /// selection does not raise ComboBox_SelectedIndexChanged.
        /// </summary>
        private void SetupComboBoxes() //combo 處理
        {

            string[] charWidthItems = {
                Zenvorix_Language.sLang("75%"),
                Zenvorix_Language.sLang("100%"),
                Zenvorix_Language.sLang("150%")
            };

            string[] charSpaceItems = {
                Zenvorix_Language.sLang("0.00 mm"),
                Zenvorix_Language.sLang("0.25 mm"),
                Zenvorix_Language.sLang("0.50 mm"),
                Zenvorix_Language.sLang("0.75 mm"),
                Zenvorix_Language.sLang("CharSpace_Foreign")
            };

            ComboBox[] comboBoxesCharWidth = { c_Line1_CharWidth, c_Line2_CharWidth, c_Line3_CharWidth, c_Line4_CharWidth };

            ComboBox[] comboBoxesCharSpace = { c_Line1_CharSpace, c_Line2_CharSpace, c_Line3_CharSpace, c_Line4_CharSpace };

            // 設置字元寬度欄位
            foreach (var comboBox in comboBoxesCharWidth)
            {
                comboBox.Items.Clear();

                comboBox.Items.AddRange(charWidthItems);

                comboBox.SelectedIndex = 0; // 預設選中第一項

                comboBox.SelectedIndexChanged += ComboBox_SelectedIndexChanged;
            }
            // 設置字元間距欄位
            foreach (var comboBox in comboBoxesCharSpace)
            {
                comboBox.Items.Clear();

                comboBox.Items.AddRange(charSpaceItems);

                comboBox.SelectedIndex = 0;

                comboBox.SelectedIndexChanged += ComboBox_SelectedIndexChanged;
            }
        }
    }
}
