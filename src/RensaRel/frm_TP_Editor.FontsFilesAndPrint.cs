/*
 * Applies font choices to the segments in ETB.Data.dSeg and refreshes their previews, reads the
 * current line's font and barcode settings back for dialogs, and handles opening, importing,
 * saving, printing, pasting text tables and pasting logo pictures. A grid row index is used
 * directly as the index into ETB.Data.dSeg, so every method that writes segment data first checks
 * or assumes that the two line up. Bulk edits (ImportData, InsertPictures) detach the grid's
 * CellValueChanged and CurrentCellDirtyStateChanged handlers, write cells, push the changed cells
 * to ETB with Update_Data, and reattach the handlers in a finally block. Print and stop/pause
 * handlers drive the TubePrinter returned by tp_GetTubePrinter through its flags and
 * Printing_Action calls.
 */
using TellaZo;
using GarleDor;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ZXing;
using ZXing.Common;
using ZXing.OneD;
using ExcelDataReader;
using Microsoft.VisualBasic;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Microsoft.VisualBasic.Devices;
using sLang = TellaZo.Zenvorix_Language;

namespace RensaRel
{
    public partial class frm_TP_Editor : Form
    {
        /// <summary>
        /// Only the group "ALL" clears the font name, bold and italic of the row's four lines; any
        /// other group leaves the lines unchanged, but the row's inverse flag is still reset to 0.
        /// </summary>
        public void Apply_BuiltIn_Current(string group)
        {
            if (dataGridView1.CurrentRow == null) return;
            int row = dataGridView1.CurrentRow.Index;
            // A grid row with no matching segment is ignored, e.g. when the index equals
            // dSeg.Length.
            if (row < 0 || row >= ETB.Data.dSeg.Length) return;

            if (group == "ALL")
            {
                // Reads Line indexes 0 to 3, so the Line array must have at least four entries;
                // null lines are skipped.
                for (int idx = 0; idx < 4; idx++)
                {
                    if (ETB.Data.dSeg[row].Line[idx] != null){
                        ETB.Data.dSeg[row].Line[idx].sFontName = null;
                        ETB.Data.dSeg[row].Line[idx].iBold = 0;
                        ETB.Data.dSeg[row].Line[idx].iItalic = 0;
                    }
                }
            }
            // 取消反白
            ETB.Data.dSeg[row].iInverse = 0;

            // only update display, not change value
            Update_FontStyle(row);
        }
        /// <summary>
        /// Plain wrapper around _lastUsedFontSetting with no checks; null can be stored.
        /// </summary>
        public frm_Font.FontSetting LastUsedFontSetting
        {
            get => _lastUsedFontSetting;
            set => _lastUsedFontSetting = value;
        }
        /// <summary>
        /// Applies to every segment, not only checked rows. The current cell position is saved
        /// first because the grid is then moved to cell (0,2) and put through an edit cycle, and
        /// the saved position is restored at the end if it still exists.
        /// </summary>
        public void Apply_PCFont_All(string fontName, ushort bold, ushort italic, ushort inverse)
        {
            int currentRowIndex = -1;
            int currentColumnIndex = -1;

            if (dataGridView1.CurrentCell != null)
            {
                currentRowIndex = dataGridView1.CurrentCell.RowIndex;
                currentColumnIndex = dataGridView1.CurrentCell.ColumnIndex;
            }
            // Update data in ETB
            for (int i = 0; i < ETB.Data.dSeg.Length; i++)
            {
                var seg = ETB.Data.dSeg[i];
                
                if (seg.Line[0] != null)
                {
                    seg.Line[0].sFontName = fontName;
                    seg.Line[0].iBold = bold;
                    seg.Line[0].iItalic = italic;
                }
                for (int j = 1; j < Zenvorix_ETB.MAX_LINE; j++)
                {
                    if (seg.Line[j] != null)
                    {
                        seg.Line[j].sFontName = fontName;
                        seg.Line[j].iBold = bold;
                        seg.Line[j].iItalic = italic;
                    }
                }
                // Inverse and PrintMode are set on every segment, even one whose lines are all
                // null.
                seg.iInverse = inverse;
                seg.PrintMode = GarleDor.PrintMode.ComputerFONT;
            }

            // refresh current row display,
            if (dataGridView1.CurrentRow != null)
                Update_FontStyle(dataGridView1.CurrentRow.Index);
            // Selecting cell (0,2) and running BeginEdit/EndEdit triggers the grid's cell-change
            // and edit handlers; it needs at least one row and three columns.
            if (dataGridView1.Rows.Count > 0 && dataGridView1.Columns.Count > 2)
            {
                var cell = dataGridView1.Rows[0].Cells[2];
                dataGridView1.CurrentCell = cell;
                dataGridView1.BeginEdit(true);
                dataGridView1.EndEdit();
            }  
            
            // The restore is skipped when no cell was current (indexes stay -1) or the saved cell
            // is out of range.
            if (currentRowIndex >= 0 && currentColumnIndex >= 0
                            && currentRowIndex < dataGridView1.RowCount
                            && currentColumnIndex < dataGridView1.ColumnCount)
            {
                dataGridView1.CurrentCell = dataGridView1.Rows[currentRowIndex].Cells[currentColumnIndex];
            }
        }

        /// <summary>
        /// Targets the rows returned by GetCheckedRowIndexes; nothing happens when none are
        /// checked.
        /// </summary>
        public void Apply_PCFont_Select(string fontName, ushort bold, ushort italic, ushort inverse)
        {
            var checkedRow = GetCheckedRowIndexes();
            if (checkedRow.Count == 0) return;
            foreach (int i in checkedRow)
            {
                if (ETB.Data.dSeg[i] == null) 
                    continue;
                for (int j = 0; j < Zenvorix_ETB.MAX_LINE; j++)
                {
                    var line = ETB.Data.dSeg[i].Line[j];
                    if (line != null)
                    {
                        line.sFontName = fontName;
                        line.iBold = bold;
                        line.iItalic = italic;
                        // PrintMode switches to ComputerFONT only when the segment has at least
                        // one non-null line, unlike Apply_PCFont_All, which sets it on every
                        // segment.
                        ETB.Data.dSeg[i].PrintMode = GarleDor.PrintMode.ComputerFONT;
                    }
                }
                // 每一個 line 套用反白
                ETB.Data.dSeg[i].iInverse = inverse;
            }
            //refresh display (update index)
            if (checkedRow.Count > 0)
            {
                // Indexes come back in ascending order, so only the highest checked row gets its
                // preview rebuilt here.
                int lastIndex = checkedRow.Last();
                Update_FontStyle(lastIndex);

                // 模擬點擊 all_checkBox 強制重新判斷 CheckBox 狀態
                all_checkBox.Checked = true;  // 先勾選
                all_checkBox.Checked = false; // 再取消
            }
        }
        
        /// <summary>
        /// The group picks line indexes: "ALL" gives 0 to 3, "L1" to "L4" give one index each (e.g.
        /// "L3" gives 2). Any other group returns before anything is changed, including the inverse
        /// flag.
        /// </summary>
        public void Apply_PCFont_Current(string group, string fontName, ushort bold, ushort italic, ushort inverse)
        {
            if (dataGridView1.CurrentRow == null) return;
            int row = dataGridView1.CurrentRow.Index;
            if (row < 0 || row >= ETB.Data.dSeg.Length) return;

            //decide which Line to apply
            var lines = new List<int>();
            if (group == "ALL")
            {
                lines.Add(0);
                lines.Add(1);
                lines.Add(2);
                lines.Add(3);
            }
            else if (group == "L1") lines.Add(0);
            else if (group == "L2") lines.Add(1);
            else if (group == "L3") lines.Add(2);
            else if (group == "L4") lines.Add(3);
            else return;

            foreach (int idx in lines)
            {
                if (ETB.Data.dSeg[row].Line[idx] == null) continue;
                ETB.Data.dSeg[row].Line[idx].sFontName = fontName;
                ETB.Data.dSeg[row].Line[idx].iBold = bold;
                ETB.Data.dSeg[row].Line[idx].iItalic = italic;
                // PrintMode changes only if at least one chosen line exists.
                ETB.Data.dSeg[row].PrintMode = GarleDor.PrintMode.ComputerFONT;
            }
            ETB.Data.dSeg[row].iInverse = inverse;

            Update_FontStyle(row);
        }
        /// <summary>
        /// refresh preview display based on rowIndex
        /// </summary>
        /// <param name="rowIndex"></param>
        public void Update_FontStyle(int rowIndex)
        {
            // The upper bound is RowCount-1, so the last grid row is never refreshed; with
            // RowCount 5, indexes 0 to 3 are accepted.
            if (rowIndex < 0 || rowIndex >= dataGridView1.RowCount-1)
                return;
            // The paste paths set InsertRows before adding rows; this reload sets NONE instead.
            ETB.RowsAddedMode = RowsAddedMode.NONE;
            ETB.Data_2_dataGridView1(rowIndex); // reload text
            ETB.Data.dSeg[rowIndex].bmp = null; // clear cache
            ETB.Show_p_Bitmap(rowIndex); // regenerate picture
        }

        /// <summary>
        /// Returns true when the current row has a segment and the chosen line (0 to 3) is
        /// non-null; the out values then hold that segment's inverse flag. Font values are filled
        /// and isPCFont set only when both the grid text of that line and the stored font name are
        /// non-empty; otherwise they keep the defaults set at the top.
        /// </summary>
        public bool GetCurrentFontStyle(int selectedLineIndex, out bool isPCFont, out string fontName, out ushort bold, out ushort italic, out ushort inverse)
        {
            isPCFont = false;
            fontName = "";
            bold = 0;
            italic = 0;
            inverse = 0;

            var row = EditorDataGridView.CurrentRow;
            if (row != null)
            {
                int rowIndex = row.Index;
                if (rowIndex >= 0 && rowIndex < ETB.Data.dSeg.Length)
                {
                    Data_Seg seg = ETB.Data.dSeg[rowIndex];

                    if (selectedLineIndex >= 0 && selectedLineIndex < 4)
                    {
                        Data_Seg_Line line = seg.Line[selectedLineIndex];
                        if (line != null)
                        {
                            // Column names are 1-based: selectedLineIndex 1 reads
                            // "col_Line2_Text".
                            string colName = $"col_Line{selectedLineIndex + 1}_Text";
                            DataGridViewColumn col = EditorDataGridView.Columns[colName];
                            if (col != null)
                            {
                                DataGridViewCell cell = row.Cells[col.Index];
                                string cellValue = cell?.Value as string;

                                if (!string.IsNullOrEmpty(cellValue) && !string.IsNullOrEmpty(line.sFontName))
                                {
                                    fontName = line.sFontName;
                                    bold = line.iBold;
                                    italic = line.iItalic;
                                    isPCFont = true;
                                }
                            }

                            // Reported even when the text column is not found.
                            inverse = seg.iInverse;
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Out-of-range indexes are ignored. Otherwise it focuses the grid, makes the cell current
        /// and runs an edit start and end on it.
        /// </summary>
        private void SimulateCellClick(DataGridView dgv, int rowIndex, int colIndex)
        {
            if (rowIndex < 0 || rowIndex >= dgv.Rows.Count) return;
            if (colIndex < 0 || colIndex >= dgv.Columns.Count) return;

            dgv.Focus();
            dgv.CurrentCell = dgv.Rows[rowIndex].Cells[colIndex];
            dgv.BeginEdit(true);
            dgv.EndEdit();
        }
        
        //check selected row
        public List<int> GetCheckedRowIndexes()
        {
            var checkedRows = new List<int>();

            for (int i = 0; i < dataGridView1.Rows.Count; i++)
            {
                DataGridViewRow row = dataGridView1.Rows[i];
                var checkCell = row.Cells["col_CheckBox"] as DataGridViewCheckBoxCell;
                if (checkCell != null && checkCell.Value is bool isChecked && isChecked)
                {
                    checkedRows.Add(i);
                }
            }

            return checkedRows;
        }

        public void HandleBarcodeData(BarcodeSetting setting)
        {
            if (setting == null || setting.IsEmpty())    
            {    
                PendingBarCodeSetting = new BarcodeSetting();
                PendingBarCodeSetting.Format = null;
                PendingBarCodeSetting.Height = 0;
                PendingBarCodeSetting.Width = 0;
                PendingBarCodeSetting.FontSize = 0;

                if (EditorDataGridView.CurrentCell != null && EditorDataGridView.CurrentCell.ColumnIndex == 2)
                {
                    int row = EditorDataGridView.CurrentCell.RowIndex;
                    // Guards against a grid row beyond dSeg and a segment with an empty Line
                    // array.
                    if (ETB.Data.dSeg.Count() > row && ETB.Data.dSeg[row].Line.Count() > 0)
                    {
                        ETB.Data.dSeg[row].Line[0].BarCode = null;
                    }
                }
            }
            else
            {
                PendingBarCodeSetting = setting;
            }
            ETB.Data.First_BarcodeSetting = PendingBarCodeSetting;
        }

        public BarcodeSetting GetCurrentBarcodeSetting()
        {
            if (EditorDataGridView.CurrentCell == null ||
                EditorDataGridView.CurrentCell.ColumnIndex != 2)
                return null;

                int row = EditorDataGridView.CurrentCell.RowIndex;
            if (ETB.Data.dSeg.Count() > row && ETB.Data.dSeg[row].Line.Count() > 0)
            {
                var barcodeData = ETB.Data.dSeg[row].Line[0].BarCode;

                if (barcodeData != null)
                {
                    return new BarcodeSetting
                    {
                        Format = barcodeData.sFormat,
                        Height = barcodeData.iHeight,
                        Width = barcodeData.iWidth,
                        FontSize = barcodeData.iFontSize
                    };
                }
            }

            return null;
        }

        private bool IsValidCode39(string data)
        {
            // Allows uppercase A to Z, digits, space and - . $ / + %. The + quantifier makes an
            // empty string fail; "AB-12" passes and "ab" fails.
            string pattern = @"^[A-Z0-9\-. \$/\+%]+$";
            return Regex.IsMatch(data, pattern);
        }

        private bool IsValidCode128(string data)
        {
            // Rejects any character whose code is above 127; an empty string passes.
            foreach (char c in data)
            {
                if (c > 127) return false;
            }
            return true;
        }
        #region File function
        private void b_Open_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFile = new OpenFileDialog();
            openFile.Title = "Select file";
            // ".\\" is relative, so the starting folder depends on the process's working
            // directory.
            openFile.InitialDirectory = ".\\";
            openFile.Filter = "Zenvorix|*.ETB;*.EMWD";
            if (DialogResult.OK == openFile.ShowDialog())
            {
                // Both .ETB and .EMWD files are handed to FileLoad_Json; cancelling the dialog
                // does nothing.
                ETB.FileLoad_Json(openFile.FileName);
            }
        }
        private void b_Import1_Click(object sender, EventArgs e)
        {
            Import("V1");
        }
        private void b_Import2_Click(object sender, EventArgs e)
        {
            Import("V2");
        }
        /// <summary>
        /// The version string also decides the dialog filter and is passed on unchanged to
        /// ETB.FileImport.
        /// </summary>
        private void Import(string sVersion)
        {
            //if sVersion ="V1", can import old ETB or Span / V2 only Excel
            OpenFileDialog openFile = new OpenFileDialog();
            openFile.Title = "Select file";
            openFile.InitialDirectory = ".\\";
            if (sVersion == "V1")
                openFile.Filter = "Excel csv;Zenvorix|*.csv;*.txt;*.ETB";
            else
                openFile.Filter = "Excel csv|*.csv";
           
            if (DialogResult.OK == openFile.ShowDialog())
            {
                ETB.FileImport(openFile.FileName, sVersion);
            }
        }
        #endregion
        private void r_print_all_Click(object sender, EventArgs e)
        {
            ETB.Reflash_panel_print();
        }
        private void Reflash_panel_print(object sender, EventArgs e)
        {
            ETB.Reflash_panel_print();
        }
        /// <summary>
        /// Each mode first rejects a grid with no rows or only the new-row placeholder. If no print
        /// radio button is checked, nothing is printed, but the WebAPI update at the end still
        /// runs.
        /// </summary>
        private void b_Print_Click(object sender, EventArgs e)
        {
            if (r_print_all.Checked)
            {
                if (dataGridView1.Rows.Count == 0 || (dataGridView1.Rows.Count == 1 && dataGridView1.Rows[0].IsNewRow))
                {
                    MessageBox.Show(sLang.sLang("b_Print_NoData"), sLang.sLang("Error"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                ETB.Print("All", tp_GetTubePrinter(), 0, 0);
            }
            else if (r_print_range.Checked)
            {
                if (dataGridView1.Rows.Count == 0 || (dataGridView1.Rows.Count == 1 && dataGridView1.Rows[0].IsNewRow))
                {
                    MessageBox.Show(sLang.sLang("b_Print_NoData"), sLang.sLang("Error"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                int nStart,nEnd;
                // Rows.Count includes the placeholder, so rowsCount is the number of data rows.
                int rowsCount =dataGridView1.Rows.Count-1;
                // The user types 1-based, inclusive bounds. Checks run in order: start after end,
                // then either bound over rowsCount, then either bound at or below 0; each failure
                // clears both boxes.
                if (int.TryParse(t_start.Text, out nStart) && int.TryParse(t_end.Text, out nEnd))
                {
                    if (nStart > nEnd)
                    {
                        MessageBox.Show("起始值必須小於或等於結束值");
                        t_start.Clear();
                        t_end.Clear();
                        return;
                    }
                    else
                    {
                        if (nStart > rowsCount || nEnd > rowsCount)
                        {
                            MessageBox.Show(sLang.sLang("b_Print_OverRange") + $"{rowsCount:d}");
                            t_start.Clear();
                            t_end.Clear();
                            return;
                        }

                        else if ((nStart <= 0 || nEnd <= 0))
                        {
                            MessageBox.Show("開始數值和結束數值須大於 0");
                            t_start.Clear();
                            t_end.Clear();
                            return;
                        }

                        else
                        {
                            // The panel is shown before the printer check, so it stays visible
                            // even when that check stops the print.
                            panel_print.Visible = true;
                            if (frm_Main.TP.Length == 0)
                            {
                                MessageBox.Show("無線號機");
                                return;
                            }
                            // Converts to 0-based: with 4 data rows, input 2 and 4 prints indexes
                            // 1 to 3.
                            ETB.Print("Range", tp_GetTubePrinter(), Convert.ToInt16(t_start.Text) - 1, Convert.ToInt16(t_end.Text) - 1);
                        }
                    }

                }
                else
                {
                    MessageBox.Show("請輸入有效的數字範圍");
                    t_start.Clear();
                    t_end.Clear();
                    return;
                }
            }
            else if (r_print_checked.Checked)
            {
                if (dataGridView1.Rows.Count == 0 || (dataGridView1.Rows.Count == 1 && dataGridView1.Rows[0].IsNewRow))
                {
                    MessageBox.Show(sLang.sLang("b_Print_NoData"), sLang.sLang("Error"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // Commits a checkbox still in edit mode so its new value is read below.
                dataGridView1.EndEdit();

                if (dataGridView1.Rows.Count > 0)
                {
                    var checkIndex = new List<int>();
                    foreach (DataGridViewRow row in dataGridView1.Rows)
                    {
                        if (!row.IsNewRow)
                        {
                            // checkbox 欄位
                            var checkCell = row.Cells["col_CheckBox"] as DataGridViewCheckBoxCell;
                            if (checkCell != null && checkCell.Value is bool isChecked && isChecked)
                            {
                                checkIndex.Add(row.Index);
                            }
                        }
                    }

                    if (checkIndex.Count > 0)
                    {
                        ETB.Print("List", tp_GetTubePrinter(), 0, 0, checkIndex);
                    }
                    else
                    {
                        MessageBox.Show("請勾選要列印的段落!");
                        return;
                    }
                }
                else
                {
                    MessageBox.Show("沒有可列印的段落!");
                    return;
                }
            }
            // Reached after Print returns in any mode, and only when E_SQL finished opening.
            if (frm_Main.E_SQL.Open_Finish)
                frm_Main.WebAPI.UPDA_TPSTSUM(frm_Main.E_SQL.PCID.lPCIDSN, tp_GetTubePrinter());
        }
        private void b_Print_Stop_Click(object sender, EventArgs e)
        {
            // When paused, action 5 (the one the pause handler sends to resume) is sent before
            // action 6. Refresh after each change repaints the controls at once instead of waiting
            // for the message loop.
            TubePrinter tp = tp_GetTubePrinter();
            if (tp.bPrinting_flag_Pause)
                tp.Printing_Action(5);
            tp.Printing_Action(6);
            tp.bPrinting_flag_ForceStop = true;
            tp.bPrinting_flag_Pause = false;
            b_Print_Stop.Visible = false;
            b_Print_Stop.Refresh();
            b_Print_Pause.Visible = false;
            b_Print_Pause.Refresh();
            l_Print_Error_Status.Text = sLang.sLang("b_Print_Stopping");
            l_Print_Error_Status.Visible = true;
            l_Print_Error_Status.Refresh();
        }
        /// <summary>
        /// Toggles pause. The button is disabled while the handler runs. Pausing sends action 0 and
        /// turns the printer timeout off; resuming sends action 5, turns it back on, hides the
        /// status label and restores the button text.
        /// </summary>
        private void b_Print_Pause_Click(object sender, EventArgs e)
        {
            b_Print_Pause.Enabled = false;
            TubePrinter tp = tp_GetTubePrinter();
            if (tp.bPrinting_flag_Pause)
            {
                tp.bPrinting_flag_Pause = false;
                tp.Printing_Action(5);
                tp.bPR_TimeOutEnable = true;
                l_Print_Error_Status.Visible = false;
                b_Print_Pause.Text = sLang.sLang("btn_Print_Pause");
            }
            else
            {
                tp.bPrinting_flag_Pause = true;
                tp.Printing_Action(0);
                
                tp.bPR_TimeOutEnable = false;
                
                l_Print_Error_Status.Text = "手動暫停中..."; 
                l_Print_Error_Status.Visible = true;
                b_Print_Pause.Text = sLang.sLang("btn_Print_Cont");
            }
            
            System.Diagnostics.Debug.Print("tp.bPR_TimeOutEnable:" + tp.bPR_TimeOutEnable.ToString());
            b_Print_Pause.Enabled = true;
        }
        private void b_Save_Click(object sender, EventArgs e)
        {
            Save();
        }
        /// <summary>
        /// RowCount 1 means only the new-row placeholder exists, so there is nothing to save.
        /// </summary>
        public void SaveAs()
        {
            if (dataGridView1.RowCount == 1) MessageBox.Show("無資料可儲存");
            else
            {
                System.Windows.Forms.SaveFileDialog saveFile = new System.Windows.Forms.SaveFileDialog();
                saveFile.Filter = "Zenvorix|*.ETB";
                saveFile.Title = "Save Zenvorix File";
                if (ETB.sFilePath != "") saveFile.InitialDirectory = ETB.sFilePath;
                if (ETB.sFileName != "") saveFile.FileName = ETB.sFileName;

                if (saveFile.ShowDialog() == DialogResult.OK && saveFile.FileName != "")
                {//設定檔案名稱
                    // Cleared before the write, so the data counts as saved from this point.
                    ETB.bDataChange_For_Save = false;
                    ETB.FileSave_Json(saveFile.FileName, true);
                    // Splits at the last separator, and the path keeps its trailing separator.
                    // Example: "C:\jobs\a.ETB" gives "C:\jobs\" and "a.ETB".
                    int sPoint = saveFile.FileName.LastIndexOf(Path.DirectorySeparatorChar) + 1;
                    ETB.sFilePath = saveFile.FileName.Substring(0, sPoint);
                    ETB.sFileName = saveFile.FileName.Substring(sPoint);
                    UpdateToolStripMenuItem(ETB.sFilePath + ETB.sFileName);
                }
            }
        }
        /// <summary>
        /// With no stored path this falls through to the Save As dialog; otherwise it writes to
        /// path plus name with no dialog.
        /// </summary>
        public void Save()
        {
            if (ETB.sFilePath == "") SaveAs();
            else
            {
                if (dataGridView1.RowCount == 1)
                    MessageBox.Show("無資料可儲存");
                else
                {
                    ETB.bDataChange_For_Save = false;
                    ETB.FileSave_Json((ETB.sFilePath + ETB.sFileName), true);
                    UpdateToolStripMenuItem(ETB.sFilePath + ETB.sFileName);
                }
            }
        }

        #region Paste Action
        /// <summary>
        /// Appends rows after the last row holding any line text. Each pasted row fills line
        /// columns 1 to 4; missing values become "" and extra values are ignored. Handlers are
        /// detached so each cell write does not run them, and the finally block restores them and
        /// grid visibility even on an exception.
        /// </summary>
        public void ImportData(List<List<string>> tableData)
        {
            if (tableData == null || tableData.Count == 0) return;

            dataGridView1.CellValueChanged -= dataGridView1_CellValueChanged;
            dataGridView1.CurrentCellDirtyStateChanged -= HandleCheckboxEditCommit;

            dataGridView1.SuspendLayout();
            dataGridView1.Visible = false;

            try
            {
                // find last usage row
                int lastUsedRow = 0; // index is 0 based
                // Leaves out the placeholder row when the user can add rows.
                int totalRowCount = dataGridView1.AllowUserToAddRows 
                    ? dataGridView1.Rows.Count - 1 
                    : dataGridView1.Rows.Count;

                for (int r = 0; r < totalRowCount; r++)
                {
                    // lastUsedRow ends one past the last row with text, empty rows before it
                    // included. Example: text in rows 0 and 2 gives 3, so a two-row paste goes to
                    // rows 3 and 4, the grid grows to at least 6 rows, and row 5 is cleared.
                    if (RowHasData(dataGridView1.Rows[r]))
                        lastUsedRow = r + 1; // 這裡代表的是「實際資料列的數量」
                }

                // make enough rows
                // 需要的總行數 = 实际有效资料的最後一行 + 貼上的資料數 + 1
                while (dataGridView1.Rows.Count < (lastUsedRow + tableData.Count + 1))
                {
                    // Set before each add so the row-added handling treats it as an inserted row.
                    ETB.RowsAddedMode = RowsAddedMode.InsertRows;
                    dataGridView1.Rows.Add();
                }

                var rowsWithNewData = new List<int>();

                for (int i = 0; i < tableData.Count; i++)
                {
                    var rowData = tableData[i];
                    int targetRow = lastUsedRow + i; 
                    var gridRow = dataGridView1.Rows[targetRow];

                    bool hasNewData = false; // flag1 if there is new data to update

                    for (int col = 0; col < 4; col++)
                    {
                        string colName = $"col_Line{col + 1}_Text";
                        string value = (col < rowData.Count) ? rowData[col] : "";

                        var currentVal = gridRow.Cells[colName].Value;

                        // 只寫入目標處為空的資料 (不再重複加到後面或前面)
                        if (currentVal == null || string.IsNullOrWhiteSpace(currentVal.ToString()))
                        {
                            // Only empty or whitespace cells are written, and writing "" into one
                            // still marks the row as changed.
                            gridRow.Cells[colName].Value = value;
                            hasNewData = true;
                        }
                    }

                    if(hasNewData)
                        rowsWithNewData.Add(targetRow);
                }

                // check next row is empty 
                int templateIndex = lastUsedRow + tableData.Count;
                // The row right after the pasted block gets its four line cells set to ""; it is
                // not passed to Update_Data.
                var templateRow = dataGridView1.Rows[templateIndex];
                for (int col = 0; col < 4; col++)
                {
                    string colName = $"col_Line{col + 1}_Text";
                    templateRow.Cells[colName].Value = "";
                }

                // update data of the written rows
                foreach (int rowIndex in rowsWithNewData)
                {
                    // All four line columns of each changed row are pushed to ETB, not only the
                    // cells written.
                    for (int col = 0; col < 4; col++)
                    {
                        string colName = $"col_Line{col + 1}_Text";
                        ETB.Update_Data(rowIndex, colName);
                    }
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
        /// <summary>
        /// Line columns are named 1 to 4; whitespace-only text counts as empty.
        /// </summary>
        private bool RowHasData(DataGridViewRow row)
        {
            for (int col = 1; col <= 4; col++)
            {
                var val = row.Cells[$"col_Line{col}_Text"].Value;
                if (val != null && !string.IsNullOrWhiteSpace(val.ToString()))
                    return true;
            }
            return false;
        }
        #endregion

        #region Paste Logo Picture
        public void InsertPictures(List<TempPicture> pics, int selectedRowIndex)
        {
            if (pics == null || pics.Count == 0) return;

            dataGridView1.CellValueChanged -= dataGridView1_CellValueChanged;
            dataGridView1.CurrentCellDirtyStateChanged -= HandleCheckboxEditCommit;

            dataGridView1.SuspendLayout();
            dataGridView1.Visible = false;

            try
            {
                int startRow = selectedRowIndex;

                // Keeps at least one row after the last picture row.
                while (dataGridView1.Rows.Count < startRow + pics.Count + 1)
                {
                    ETB.RowsAddedMode = RowsAddedMode.InsertRows;
                    dataGridView1.Rows.Add();
                }

                for (int i = 0; i < pics.Count; i++)
                {
                    int target = startRow + i;
                    var row = dataGridView1.Rows[target];

                    row.Cells["col_Line1_Text"].Value = pics[i].FileName;
                }

                for (int i = 0; i < pics.Count; i++)
                {
                    int target = startRow + i;
                    var row = dataGridView1.Rows[target];

                    row.Cells["col_Line1_FontSize"].Value = 0;
                    row.Cells["col_SegLength"].Value = 0;

                    var seg = ETB.Data.dSeg[target];
                    //avoid crashed in Sub_Task.Delay Convert
                    seg.Line[0].sFontName = "Microsoft JhengHei";
                    seg.PrintMode = PrintMode.Logo_dPictures;

                    ETB.Update_Data(target, "col_Line1_Text");
                    ETB.Update_Data(target, "col_Line1_FontSize");
                    ETB.Update_Data(target, "col_SegLength");
                }

                // Existing pictures keep their order and come first. A new picture is added only
                // if no existing or earlier pasted picture has the same file name.
                var existingNames = new HashSet<string>();
                var newPictures = new List<Data_Set.Picture>();

                if (ETB.Data.dPictures != null)
                {
                    foreach (var pic in ETB.Data.dPictures)
                    {
                        existingNames.Add(pic.FileName);
                        newPictures.Add(pic);
                    }
                }

                foreach (var tp in pics)
                {
                    if (existingNames.Add(tp.FileName))
                    {
                        // Example: existing a.png plus pasted b.png, a.png, b.png gives a.png then
                        // b.png.
                        newPictures.Add(new Data_Set.Picture(tp.FileName, tp.Base64));
                    }
                }

                ETB.Data.dPictures = newPictures.ToArray();
            }
            finally
            {
                dataGridView1.ResumeLayout();
                dataGridView1.Visible = true;
                dataGridView1.CellValueChanged += dataGridView1_CellValueChanged;
                dataGridView1.CurrentCellDirtyStateChanged += HandleCheckboxEditCommit;
            }

            // Runs only when the block above finished without an exception, after the handlers are
            // attached again.
            dataGridView1.BeginEdit(true);
            dataGridView1.EndEdit();
        }

        /// <summary>
        /// Returns a new list of TempPicture copies built from each stored picture's name and
        /// Base64 text; empty when there are none.
        /// </summary>
        public List<TempPicture> GetAllPictures()
        {
            var temp = new List<TempPicture>();
            if (ETB.Data.dPictures != null)
            {
                for (int i = 0; i < ETB.Data.dPictures.Length; i++)
                {
                    var pic = ETB.Data.dPictures[i];
                    temp.Add(new TempPicture(pic.FileName, pic.Base64));
                }
            }
            return temp;
        }

        private void Sync_PicturesFromGrid()
        {
            if (ETB.Data.dPictures == null || ETB.Data.dPictures.Length == 0)
                return;

            var existingNames = new HashSet<string>(
                dataGridView1.Rows
                .Cast<DataGridViewRow>()
                .Where(r => !r.IsNewRow)
                .Select(r => r.Cells["col_Line1_Text"].Value)
                .Where(v => v != null && !string.IsNullOrWhiteSpace(v.ToString()))
                .Select(v => v.ToString().Trim())
                );

            ETB.Data.dPictures = ETB.Data.dPictures
                .Where(p => existingNames.Contains(p.FileName))
                .ToArray();
        }
        #endregion

        private void b_FWUpdate_Click(object sender, EventArgs e)
        {
        }

        private void c_NoCutNoLine_CheckedChanged(object sender, EventArgs e)
        {
            // Skipped while isLoading is set, so setting the checkbox during a load does not write
            // into the segment.
            if (isLoading) return;
            if (dataGridView1.CurrentCell == null) return;
            int rowIndex = dataGridView1.CurrentCell.RowIndex;

            if (ETB == null || ETB.Data == null || ETB.Data.dSeg == null)
                return;
            if (rowIndex < 0 || rowIndex >= ETB.Data.dSeg.Length)
                return;

            ETB.Data.dSeg[rowIndex].bNoCutNoLine = c_NoCutNoLine.Checked;
        }
        /// <summary>
        /// Designer components are disposed only when disposing is true; the base class then runs
        /// in every case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
