/*
 * Partial editor-form logic that keeps the segment grid, the material, size and cut-mark choices,
 * the print range and the attached tube printer in step with the editor's data object ETB.
 * Combo-box handlers write their selection into ETB.Data and then ask ETB to recompute pixel
 * height, violations or bitmaps. While ETB.RowsAddedMode is FileLoading, most handlers only update
 * the controls so that values already loaded stay as they are. A hidden label, l_for_Trigger,
 * carries short text commands between this form and the main window. Printer state is read through
 * tp_GetTubePrinter, which finds this editor's slot in frm_Main.MDIED.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZXing;
using Newtonsoft.Json;
using System.Linq;
using ZXing.Datamatrix;
using ExcelDataReader;
using System.Data;
using Microsoft.VisualBasic.Devices;
using MySql.Data.MySqlClient;
using System.Data.OleDb;
using System.Threading;
using DallaVia;
using GarleDor;
using Microsoft.VisualBasic.ApplicationServices;
using TellaZo;
using System.Diagnostics;

namespace RensaRel
{
    public partial class frm_TP_Editor : Form
    {
        /// <summary>
        /// Grows the grid until it can hold a block of rows pasted from the clipboard. It needs one
        /// row more than the last pasted index, so pasting 5 rows at start index 3 asks for 9 rows.
        /// </summary>
        private void EnsureRowsForClipboardData(int requiredRowCount, int startRowIndex)
        {
            int needed = startRowIndex + requiredRowCount + 1;
            while (dataGridView1.Rows.Count < needed)
            {
                // The mode is set again on each pass so that every added row is treated as an
                // inserted row.
                ETB.RowsAddedMode = RowsAddedMode.InsertRows;     //防止Sequene被改變
                dataGridView1.Rows.Add();
            }
        }
        /// <summary>
        /// Shows a paste error in its own modal window with a scrollable, fixed-width text box, so
        /// long multi-line reports stay readable. The call blocks until the user closes that
        /// window.
        /// </summary>
        private void ShowPasteError(string message)
        {
            Form errorForm = new Form();
            errorForm.Text = Zenvorix_Language.sLang("PasteError_Title");
            errorForm.Width = 600;
            errorForm.Height = 500;

            TextBox textBox = new TextBox();
            textBox.Multiline = true;
            textBox.Dock = DockStyle.Fill;
            textBox.ScrollBars = ScrollBars.Both;
            textBox.Font = new System.Drawing.Font("Consolas", 10);
            textBox.Text = message;
            errorForm.Controls.Add(textBox);

            errorForm.ShowDialog();
        }

        /// <summary>
        /// Deletes every row whose col_CheckBox cell is ticked, removes the same segments from
        /// ETB.Data, marks the document as changed and refreshes the sequence numbers and the
        /// preview.
        /// </summary>
        private void DeleteItem_Click(object sender, EventArgs e)
        {
            //因為當focus離開Column_CutMarkOptions時, SelectedIndex的變化會放到dSeg, 所以先要強制commit
            dataGridView1.EndEdit();

            if (dataGridView1.Rows.Count > 0)
            {
                // 直接刪除dataGridView1的內容
                List<int> selectedIndices = new List<int>();
                // The placeholder new row is skipped. A cell whose value is null or false is not
                // counted as ticked.
                foreach (DataGridViewRow row in dataGridView1.Rows)
                {
                    if (!row.IsNewRow)
                    {
                        DataGridViewCheckBoxCell checkBoxCell = row.Cells["col_CheckBox"] as DataGridViewCheckBoxCell;
                        if (checkBoxCell != null && (checkBoxCell.Value as bool? == true))
                        {
                            selectedIndices.Add(row.Index);
                        }
                    }
                }

                if (selectedIndices.Count > 0)
                {
                    // 從大到小排序後刪除
                    int minIndex = 0;

                    // Rows are removed from the highest index down, so earlier removals do not
                    // shift the rows still waiting to be removed. Once the loop ends, minIndex
                    // holds the lowest removed index. For rows 2, 5 and 7 it ends at 2.
                    foreach (int index in selectedIndices.OrderByDescending(i => i))
                    {
                        dataGridView1.Rows.RemoveAt(index);
                        minIndex = index;
                    }

                    dataGridView1.Invalidate();

                    //刪除對應DATA的內容
                    ETB.Data.Delete(selectedIndices);
                    ETB.bDataChange_For_Save = true;
                    // The trailing asterisk on the title marks unsaved changes.
                    UpdateToolStripMenuItem(ETB.sFilePath + ETB.sFileName + "*");

                    // 更新序號欄位
                    for (int i = minIndex; i < ETB.Data.dSeg.Length; i++)
                        ETB.Data_2_dataGridView1(i, "col_Sequence");

                    // 更新預覽
                    ETB.Reflash_panel_print();
                    // Unticks the select-all box, because the rows it had selected are gone.
                    all_checkBox.Checked = false;
                }
                else
                {
                    MessageBox.Show("請勾選要刪除的段落!");
                }
            }
            else
            {
                MessageBox.Show("沒有可刪除的段落!");
            }
        }

        /// <summary>
        /// Moves each insertedColNames entry at or after insertIndex one key up, so the entries
        /// stay with their rows after a row is inserted there. Keys are moved from the highest down
        /// so that no entry is overwritten before it moves. With keys 2 and 3 and an insert at 2,
        /// key 3 goes to 4 first and then key 2 goes to 3. ToList takes a copy of the keys because
        /// the dictionary is changed inside the loop.
        /// </summary>
        private void ShiftInsertedColNamesAfterInsert(int insertIndex)
        {
            var keysToShift = insertedColNames.Keys
                .Where(k => k >= insertIndex)
                .OrderByDescending(k => k)
                .ToList();

            foreach (var key in keysToShift)
            {
                string value = insertedColNames[key];
                insertedColNames.Remove(key);
                insertedColNames[key + 1] = value;
            }
        }

        /// <summary>
        /// Inserts an empty row above the first selected cell and starts editing its first line
        /// text. Nothing happens when no cell is selected.
        /// </summary>
        private void InsertColumnItem_Click(object sender, EventArgs e)
        {
            if (dataGridView1.SelectedCells.Count > 0)
            {
                int rowIndex = dataGridView1.SelectedCells[0].RowIndex;

                // 先把既有 insertedColNames 記錄往下平移
                ShiftInsertedColNamesAfterInsert(rowIndex);

                ETB.RowsAddedMode = RowsAddedMode.InsertRows;
                dataGridView1.Rows.Insert(rowIndex, 1);

                // 移動到新行並開始編輯
                int lineTextColumnIndex = dataGridView1.Columns["col_Line1_Text"].Index;
                dataGridView1.CurrentCell = dataGridView1[lineTextColumnIndex, rowIndex];
                dataGridView1.BeginEdit(true);

                // 在INS Column插入之後，要將ListBox,NumericUpDown, SymbolGrid的內容按對應的Line Type切換
                Display_SymbolBaseinfo(rowIndex);

            }
        }

        /// <summary>
        /// Stores the chosen core and rebuilds the material list from that core's TP_Material
        /// table, with each name passed through the language lookup.
        /// </summary>
        private void cb_Core_SelectedIndexChanged(object sender, EventArgs e)
        {
            ETB.Data.iCore = (UInt16)cb_Core.SelectedIndex;
            cb_Material.Items.Clear();
            for (int i = 0; i < frm_Main.TP_Core[cb_Core.SelectedIndex].TP_Material.Length; i++) cb_Material.Items.Add(Zenvorix_Language.sLang(frm_Main.TP_Core[cb_Core.SelectedIndex].TP_Material[i].sMaterialName));
            ETB.Data.iMaterial = 0;
            // After the list is cleared, selecting the first material changes the index and so
            // runs cb_Material_SelectedIndexChanged, which rebuilds the size and cut-mark lists.
            cb_Material.SelectedIndex = 0;

            ETB.Set___iPXHeight();    //ETB.iPXHeight在TP.iAvailable發生變化時, 就要進行調整
        }
        /// <summary>
        /// Rebuilds the size list for the current core and material, sets the background image and
        /// cut-mark choices, then selects a size and a cut mark. Outside file loading it also
        /// stores the material and recalculates height and violations.
        /// </summary>
        private void cb_Material_SelectedIndexChanged(object sender, EventArgs e)
        {
            cb_Size.Items.Clear();
            for (int i = 0; i < frm_Main.TP_Core[cb_Core.SelectedIndex].TP_Material[cb_Material.SelectedIndex].TP_MTSize.Length; i++) cb_Size.Items.Add(Zenvorix_Language.sLang(frm_Main.TP_Core[cb_Core.SelectedIndex].TP_Material[cb_Material.SelectedIndex].TP_MTSize[i].sMTSizeName));
            // The size handler reads the material, so it is stored first. During file loading the
            // size is left for the loaded data to set instead of the preference, and so is a
            // preferred size that this material does not have.
            ETB.Data.iMaterial = (UInt16)cb_Material.SelectedIndex;
            if (ETB.RowsAddedMode != RowsAddedMode.FileLoading && frm_Main.Preference.PF.iMTSize < cb_Size.Items.Count) cb_Size.SelectedIndex = frm_Main.Preference.PF.iMTSize;

            // Chooses the background image number. Cores 0 and 1 use the material index. Cores 2
            // and 3 use 1 for material 0 and 3 for any other material. Any other core uses 0. For
            // core 2 with material 1 the file is Material30.png in the icon folder.
            int i_SizeState = 0;
            if (cb_Core.SelectedIndex == 0 || cb_Core.SelectedIndex == 1) i_SizeState = cb_Material.SelectedIndex;
            if (cb_Core.SelectedIndex == 2 || cb_Core.SelectedIndex == 3) if (cb_Material.SelectedIndex == 0) i_SizeState = 1; else i_SizeState = 3;
            // Backslashes in the path are swapped for the platform's directory separator before
            // the image is loaded.
            p_Background.Image = Image.FromFile((frm_Main.TP_Path.sdatPath + "icon\\" + "Material" + i_SizeState.ToString() + "0.png").Replace('\\', System.IO.Path.DirectorySeparatorChar));

            // Materials 0, 1 and 3 offer four cut marks. Material 2 offers three, with no
            // half-cut.
            switch (cb_Material.SelectedIndex)
            {
                case 0:
                case 1:
                case 3:
                    cb_SegMark.Items.Clear();
                    cb_SegMark.Items.Add(Zenvorix_Language.sLang("SegMode_None"));
                    cb_SegMark.Items.Add(Zenvorix_Language.sLang("SegMode_HalfCut"));
                    cb_SegMark.Items.Add(Zenvorix_Language.sLang("SegMode_DashLine"));
                    cb_SegMark.Items.Add(Zenvorix_Language.sLang("SegMode_SolidLine"));
                    break;
                case 2:
                    cb_SegMark.Items.Clear();
                    cb_SegMark.Items.Add(Zenvorix_Language.sLang("SegMode_None"));
                    cb_SegMark.Items.Add(Zenvorix_Language.sLang("SegMode_DashLine"));
                    cb_SegMark.Items.Add(Zenvorix_Language.sLang("SegMode_SolidLine"));
                    break;
            }

            // Each material then gets a fixed size index, whatever the preference selected above.
            // During file loading the size handler does not write to ETB.Data, so this only
            // changes what the combo box shows.
            switch (cb_Material.SelectedIndex)
            {
                case 0: cb_Size.SelectedIndex = 2; break;
                case 1: cb_Size.SelectedIndex = 1; break;
                case 2: cb_Size.SelectedIndex = 0; break;
                case 3: cb_Size.SelectedIndex = 3; break;
            }

            // Maps the preferred cut method onto the list just built. On material 2, the values 2
            // and 3 become items 1 and 2.
            cb_SegMark.SelectedIndex = (cb_Material.SelectedIndex == 2 && frm_Main.Preference.PF.iHCutMethod >= 2) ? frm_Main.Preference.PF.iHCutMethod - 1 : frm_Main.Preference.PF.iHCutMethod;
            // Material 2 has no half-cut entry in its list, so the preference value 1 is dropped
            // back to None, and dashed and solid line are its items 1 and 2.
            if (cb_Material.SelectedIndex == 2 && frm_Main.Preference.PF.iHCutMethod == 1) cb_SegMark.SelectedIndex = 0;

            // While a file is loading, the cut method stored in the file wins over the preference
            // value, mapped onto material 2's shorter list as above.
            if (ETB.RowsAddedMode == RowsAddedMode.FileLoading) cb_SegMark.SelectedIndex = (cb_Material.SelectedIndex == 2 && ETB.Data.iHCutMethod >= 2) ? ETB.Data.iHCutMethod - 1 : ETB.Data.iHCutMethod;

            if (ETB.RowsAddedMode != RowsAddedMode.FileLoading)
            {
                // This is stored again because the size selection above may have run its own
                // handler in between.
                ETB.Data.iMaterial = (UInt16)cb_Material.SelectedIndex;
                ETB.Set___iPXHeight();        //ETB.iPXHeight在Material與Size發生變化時, 就要進行調整
                ETB.Set_ReCalc_Violation();
                ETB.ReCalc_Violation_if_NONE();
            }

            // Called directly so that iHCutMethod is rewritten from the new list even when the
            // selected index did not change, since a SelectedIndex that does not change raises no
            // event.
            cb_SegMark_SelectedIndexChanged(null, null);
            Update_MaterialAndSize();
        }
        /// <summary>
        /// Outside file loading, stores the size and recomputes pixel height and violations. The
        /// material and size display is refreshed in every case.
        /// </summary>
        private void cb_Size_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ETB.RowsAddedMode != RowsAddedMode.FileLoading)
            {
                ETB.Data.iMTSize = (UInt16)cb_Size.SelectedIndex;
                ETB.Set___iPXHeight();        //ETB.iPXHeight在Material與Size發生變化時, 就要進行調整
                ETB.Set_ReCalc_Violation();
                ETB.ReCalc_Violation_if_NONE();
            }
            Update_MaterialAndSize();
        }
        /// <summary>
        /// Turns the cut-mark list position back into a stored method, the reverse of the mapping
        /// in the material handler. On material 2, item 1 becomes 2 (dashed line) and item 2
        /// becomes 3 (solid line), while item 0 stays 0. The check reads ETB.Data.iMaterial, which
        /// the material handler stores before calling this.
        /// </summary>
        private void cb_SegMark_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ETB.RowsAddedMode != RowsAddedMode.FileLoading)
            {
                if (ETB.Data.iMaterial == 2 && (UInt16)cb_SegMark.SelectedIndex >= 1) // 2 是切角模式
                    ETB.Data.iHCutMethod = (UInt16)(cb_SegMark.SelectedIndex + 1);   // 跳過半刻線
                else
                    ETB.Data.iHCutMethod = (UInt16)cb_SegMark.SelectedIndex;
            }
        }

        /// <summary>
        /// Each of these three style handlers stores its setting first, then drops every cached
        /// segment bitmap and redraws the current row. With no current row the setting is still
        /// stored and no redraw is attempted.
        /// </summary>
        private void cb_69Style_SelectedIndexChanged(object sender, EventArgs e)
        {
            ETB.Data.iCS69 = (UInt16)cb_69Style.SelectedIndex;
            if (dataGridView1.CurrentRow == null) return;

            ETB.SetAllSeg_BitmapNull();
            ETB.Show_p_Bitmap(dataGridView1.CurrentRow.Index);
        }
        private void cb_IJStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            ETB.Data.iCSIJ = (UInt16)cb_IJStyle.SelectedIndex;
            if (dataGridView1.CurrentRow == null) return;

            ETB.SetAllSeg_BitmapNull();
            ETB.Show_p_Bitmap(dataGridView1.CurrentRow.Index);
        }
        private void cb_Align_SelectedIndexChanged(object sender, EventArgs e)
        {
            ETB.Data.iAlignAL = (UInt16)cb_Align.SelectedIndex;
            if (dataGridView1.CurrentRow == null) return;

            ETB.SetAllSeg_BitmapNull();
            ETB.Show_p_Bitmap(dataGridView1.CurrentRow.Index);
        }

        private void t_start_Leave(object sender, EventArgs e)
        {
            ValidateInputRange();
        }

        /// <summary>
        /// Only digits and control keys such as Backspace get through. Text placed in the box by
        /// other means is still checked by ValidateInputRange when focus leaves.
        /// </summary>
        private void t_start_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar))
            {
                e.Handled = true; // 禁止輸入非數字或非控制鍵
            }
        }

        private void t_end_Leave(object sender, EventArgs e)
        {
            ValidateInputRange();
        }

        private void t_end_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar))
            {
                e.Handled = true; // 禁止輸入非數字或非控制鍵
            }
        }

        // 檢查輸出的資料範圍
        private void ValidateInputRange()
        {
            // 確保 maxSeq 和 minSeq 都有合理的值
            int maxSeq = dataGridView1.Rows.Count - 1;
            // The valid print range runs from 1 to the grid's row count minus one. With 10 rows
            // that is 1 to 9.
            int minSeq = 1;

            bool isStartValid = int.TryParse(t_start.Text, out int start);
            bool isEndValid = int.TryParse(t_end.Text, out int end);

            // The checks run in order and report only the first failure. Each one resets the
            // faulty box to a value inside the range and puts focus back on it.
            if (!isStartValid)
            {
                MessageBox.Show("請輸入有效的起始數字", Zenvorix_Language.sLang("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                t_start.Text = minSeq.ToString();
                t_start.Focus();
            }
            else if (!isEndValid)
            {
                MessageBox.Show("請輸入有效的結束數字", Zenvorix_Language.sLang("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                t_end.Text = maxSeq.ToString();
                t_end.Focus();
            }
            else if (start < minSeq || start > maxSeq)
            {
                MessageBox.Show(string.Format(Zenvorix_Language.sLang("b_Print_RangeStart") + " {0} - {1} " + Zenvorix_Language.sLang("b_Print_RangeBetween"), minSeq, maxSeq), Zenvorix_Language.sLang("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                t_start.Text = minSeq.ToString();
                t_start.Focus();
            }
            else if (end < minSeq || end > maxSeq)
            {
                MessageBox.Show(string.Format(Zenvorix_Language.sLang("b_Print_RangeEnd") + " {0} - {1} " + Zenvorix_Language.sLang("b_Print_RangeBetween"), minSeq, maxSeq), Zenvorix_Language.sLang("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                t_end.Text = maxSeq.ToString();
                t_end.Focus();
            }
            else if (start > end)
            {
                MessageBox.Show($"請輸入 {start} - {maxSeq}的值", Zenvorix_Language.sLang("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                t_end.Text = start.ToString();
                t_end.Focus();
            }
        }

        /// <summary>
        /// Returns the printer this editor uses, or null when none is connected. With several
        /// printers it returns the one chosen in this editor's MDIED slot.
        /// </summary>
        public TubePrinter tp_GetTubePrinter()
        {
            if (frm_Main.TP.Length == 0) return null;

            int iTPindex;
            // With a single printer, index 0 is used without looking up this editor's selection.
            // The editor's slot in frm_Main.MDIED is looked up, as slots move when an editor closes.
            if (frm_Main.TP.Length == 1) iTPindex = 0;
            else iTPindex = frm_Main.MDIED[Array.FindIndex(frm_Main.MDIED, x => x.mdi == this)].iTPSelected;
            // Debug.Print is compiled only into debug builds.
            System.Diagnostics.Debug.Print("iTPIndex:" + iTPindex.ToString());
            return frm_Main.TP[iTPindex].tp;
        }

        /// <summary>
        /// Runs a command sent through the hidden label. The first four characters name the command
        /// and the rest, if any, is a file path. Each command has a + and a - form that run the
        /// same case. Because TextChanged fires only when the text differs, the two forms let the
        /// same command be sent twice in a row.
        /// </summary>
        private void l_for_Trigger_TextChanged(object sender, EventArgs e)
        {
            switch (l_for_Trigger.Text.Substring(0, 4))
            {
                case "NEW+":
                case "NEW-":
                    // Pumps the message loop every 100 ms until the form's Shown handling has
                    // finished, so that loading does not start before the grid is ready.
                    while (!b_frm_TP_Editor_Shown_Finish)
                    {
                        Application.DoEvents();
                        Thread.Sleep(100);
                    }
                    // The flag and the title are cleared before loading, so the editor does not
                    // start out marked as changed.
                    ETB.bDataChange_For_Save = false;
                    UpdateToolStripMenuItem(ETB.sFilePath + ETB.sFileName);
                    ETB.FileLoad_Json(l_for_Trigger.Text.Substring(4));
                    break;
                case "IP1+":
                case "IP1-":
                    ETB.FileImport(l_for_Trigger.Text.Substring(4), "V1");
                    break;
                case "IP2+":
                case "IP2-":
                    ETB.FileImport(l_for_Trigger.Text.Substring(4), "V2");
                    break;
                case "SAV+":
                case "SAV-":
                    UpdateToolStripMenuItem(ETB.sFilePath + ETB.sFileName);
                    Save();
                    break;
                case "SVA+":
                case "SVA-":
                    UpdateToolStripMenuItem(ETB.sFilePath + ETB.sFileName);
                    SaveAs();
                    ((frm_Main)MdiParent).AddRecentFile(ETB.sFilePath + ETB.sFileName);
                    break;
                case "REG+":
                case "REG-":
                    cb_TPName.Visible = false;
                    l_TPName.Text = Zenvorix_Language.sLang("l_Identifying");
                    toolStripStatusLabel1.Text = l_TubePrinter.Text + ": " + l_TPName.Text;
                    break;
                case "LAN+":
                case "LAN-":
                    UpdateLanguage();
                    break;
                // Updates the printer display after a printer is plugged in or removed. The three
                // branches cover no printers, exactly one, and several.
                case "TP++":
                case "TP--":
                    if (frm_Main.TP.Length == 0)
                    {
                        cb_TPName.Visible = false;
                        l_TPName.Text = Zenvorix_Language.sLang("l_Offline");
                        toolStripStatusLabel1.Text = l_TubePrinter.Text + ": " + l_TPName.Text;
                        b_Print.Enabled = false;
                        TubePrinter_Online(b_Print.Enabled, -999);
                        //如果不是EtubelGroup，則強制一定要插上裝置才能出現這個視窗，否則就不能選擇Core類別
                        bool bEnforceConnect = (!frm_Main.E_SQL.bOpen || frm_Main.E_SQL.PCID.bZenvorixGroup == false) ? true : false;
                        if (!bEnforceConnect) cb_Core.Enabled = true;
                    }
                    else
                    if (frm_Main.TP.Length == 1)
                    {
                        cb_TPName.Visible = false;
                        l_TPName.Text = frm_Main.TP[0].sTPSNPR_Show;
                        toolStripStatusLabel1.Text = l_TubePrinter.Text + ": " + l_TPName.Text;
                        b_Print.Enabled = true;
                        TubePrinter_Online(b_Print.Enabled, 0);

                        // 如果duplicate editor，打開兩個，再詢問資訊才是對的
                        cb_Core.SelectedIndex = iTPindex_2_cb_CoreSelectedIndex(0);
                        cb_Core.Enabled = false;
                    }
                    else
                    {
                        cb_TPName.Visible = true;
                        cb_TPName.Items.Clear();

                        for (int iTPIndex = 0; iTPIndex < frm_Main.TP.Length; iTPIndex++) cb_TPName.Items.Add(frm_Main.TP[iTPIndex].sTPSNPR_Show);
                        // Picks a default printer from the form's numeric Name modulo the printer
                        // count. Name 5 with 2 printers selects index 1. The choice is also
                        // written into this editor's MDIED slot.
                        cb_TPName.SelectedIndex = System.Convert.ToInt32(this.Name) % frm_Main.TP.Length;

                        cb_Core.SelectedIndex = iTPindex_2_cb_CoreSelectedIndex(cb_TPName.SelectedIndex);
                        cb_Core.Enabled = false;

                        frm_Main.MDIED[Array.FindIndex(frm_Main.MDIED, x => x.mdi == this)].iTPSelected = cb_TPName.SelectedIndex;

                        b_Print.Enabled = true;
                        TubePrinter_Online(b_Print.Enabled, cb_TPName.SelectedIndex);
                    }
                    if (frm_Main.TP.Length >= 1) // 多台選1台, 這時的尾線TP才會是你要的機器
                        if (frm_Main.E_SQL.Open_Finish) frm_Main.E_SQL.SQL_PCID_UpdateMCUIDSN(frm_Main.TP[frm_Main.TP.Length - 1].tp.MCU.lMCUIDSN);
                    if (frm_Main.E_SQL.Open_Finish)
                    {
                        // Uses this editor's own printer for the firmware check and the status and
                        // counter updates. The reply arrives in Callback_CHECK_PROG_VER.
                        TubePrinter ProgTubePrinter = tp_GetTubePrinter();
                        if (ProgTubePrinter != null)    //編輯模式所在標籤有插入或移除機器
                        {
                            frm_Main.WebAPI.CHECK_PROG_VER(frm_Main.E_SQL.PCID.lPCIDSN,
                                                            ProgTubePrinter, Callback_CHECK_PROG_VER);
                            frm_Main.WebAPI.UPDA_TPSTSUM(frm_Main.E_SQL.PCID.lPCIDSN, ProgTubePrinter);
                            frm_Main.WebAPI.PCMCUCTR(frm_Main.E_SQL.PCID.lPCIDSN, ProgTubePrinter.MCU.lMCUIDSN);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// A printer unplugged before the reply arrives leaves nothing to update.
        /// </summary>
        private void Callback_CHECK_PROG_VER(WebAPI_UpdateFW UpdateFW)
        {
            // The MCU's firmware version has its dots removed before comparison, so 1.2.3 becomes
            // 123. Both versions are compared as strings, not numbers. The update button is shown
            // only for group PCs when either the firmware or the bitmap version in the database
            // sorts after the printer's own.
            TubePrinter TPEdit = tp_GetTubePrinter();
            if (TPEdit == null) return;
            TPEdit.MCU.FWDB_sFirmwareVer = UpdateFW.FWDB_sFirmwareVer;
            TPEdit.MCU.FWDB_sMDB5 = UpdateFW.FWDB_sMDB5;
            TPEdit.MCU.FWDB_sURL = UpdateFW.FWDB_sURL;

            TPEdit.MCU.BMPDB_sFirmwareVer = UpdateFW.BMPDB_sFirmwareVer;
            TPEdit.MCU.BMPDB_sMDB5 = UpdateFW.BMPDB_sMDB5;
            TPEdit.MCU.BMPDB_sURL = UpdateFW.BMPDB_sURL;

            string sMCU_FWVer = TPEdit.MCU.sFirmwareVer.Replace(".", "");
            bool bCheckFW = String.Compare(TPEdit.MCU.FWDB_sFirmwareVer, sMCU_FWVer) > 0 ? true : false;
            bool bCheckBmp = String.Compare(TPEdit.MCU.BMPDB_sFirmwareVer, TPEdit.MCU.sBMP_Version) > 0 ? true : false;
            if (frm_Main.E_SQL.PCID.bZenvorixGroup && (bCheckFW || bCheckBmp)) b_FWUpdate.Visible = true;
        }

        /// <summary>
        /// Maps a printer to a core list index. The checks run in sequence and a later match
        /// replaces an earlier one, so a matching port name wins over the firmware class. A printer
        /// that matches nothing maps to 0.
        /// </summary>
        private int iTPindex_2_cb_CoreSelectedIndex(int TPindex)
        {
            int cb_CoreSelectedIndex = 0;
            if (frm_Main.TP[TPindex].tp.MCU.iFWIDClass == FWIDClass.ME_1_Series) cb_CoreSelectedIndex = 0;
            if (frm_Main.TP[TPindex].tp.MCU.iFWIDClass == FWIDClass.ME_2_Series) cb_CoreSelectedIndex = 1;
            if (frm_Main.TP[TPindex].tp.PortName == "USB Composite Device") cb_CoreSelectedIndex = 2;
            if (frm_Main.TP[TPindex].tp.PortName == "ZTC GK888t") cb_CoreSelectedIndex = 3;
            return cb_CoreSelectedIndex;
        }

        /// <summary>
        /// Sets the window title, then tells the main window to rename this editor's menu entry. It
        /// sends "UPDA", the menu item index, "&lt;" and the name, for example
        /// "UPDA2&lt;C:\a.ETB*". If this editor has no MDIED slot, only the title changes.
        /// </summary>
        private void UpdateToolStripMenuItem(string sFileName)
        {
            this.Text = sFileName;
            MDIEditor mdi = frm_Main.MDIED.FirstOrDefault(x => x.mdi == this);
            if (mdi == null) return;

            Label tempLabel = frm_Main_.Controls.Find("l_for_Trigger", true).FirstOrDefault() as Label;
            tempLabel.Text = "UPDA" + mdi.iToolStripItemIndex + "<" + sFileName;
        }

        // 早期 TubePrinter_Online(bool bOnLine)
        private void TubePrinter_Online(bool bOnLine, int TPSelectedIndex)
        {
            // Returns early when the ribbon label has not been created yet.
            if (l_Available2 == null) return; // 確認 TUBE 的控制項以及 Editor 初始化完成
            panel_device_control.Enabled = bOnLine;
            if (bOnLine)
            {
                panel_print.Enabled = true;
                l_Available.Enabled = true;
                l_Available2.Enabled = true;

                // When online, the ribbon percentage is refreshed for the given printer and the
                // half-cut page is shown. When offline, the percentage reads "--%" and every
                // setting page is hidden.
                ETB.Reflash_Ribbon_Available_Percent(frm_Main.TP[TPSelectedIndex].tp);
                Show_HalfCutDepthUI();
            }
            else
            {
                l_Available.Enabled = false;
                l_Available2.Enabled = false;
                l_Available2.Text = "--%";

                HideAllSettingItems();
            }
        }

        /// <summary>
        /// Records the user's printer choice in this editor's MDIED slot, which tp_GetTubePrinter
        /// reads, and locks the core to match that printer.
        /// </summary>
        private void cb_TPName_SelectedIndexChanged(object sender, EventArgs e)
        {
            frm_Main.MDIED[Array.FindIndex(frm_Main.MDIED, x => x.mdi == this)].iTPSelected = cb_TPName.SelectedIndex;
            cb_Core.SelectedIndex = iTPindex_2_cb_CoreSelectedIndex(cb_TPName.SelectedIndex);
            cb_Core.Enabled = false;
        }

        private void frm_TP_Editor_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // Asks whether to save only when unsaved changes exist.
            if (ETB.bDataChange_For_Save)
            {
                DialogResult mbResult = MessageBox.Show(Zenvorix_Language.sLang("Msg_Save?"), Zenvorix_Language.sLang("Msg_Msg"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Information);
                switch (mbResult)
                {
                    // Choosing No closes without saving, and Cancel keeps the form open, as does
                    // Yes when its save dialog is cancelled. The window state and the device
                    // status are stored in every case.
                    case System.Windows.Forms.DialogResult.Yes: Save(); e.Cancel = ETB.bDataChange_For_Save && dataGridView1.RowCount > 1; break;
                    case System.Windows.Forms.DialogResult.No: break;
                    case System.Windows.Forms.DialogResult.Cancel: e.Cancel = true; break;
                }
            }

            // Saves the window state and reports the printer status when the SQL connection is
            // open, even when the close is cancelled. tp_GetTubePrinter can return null here when
            // no printer is attached.
            frm_Main.Preference.PF.EditorWindowState = this.WindowState;
            frm_Main.Preference.Save();

            if (frm_Main.E_SQL.Open_Finish) frm_Main.WebAPI.UPDA_TPSTSUM(frm_Main.E_SQL.PCID.lPCIDSN, tp_GetTubePrinter());
        }

        /// <summary>
        /// Sends "RMDI" with this editor's menu item index to the main window's trigger label so
        /// that it can drop the entry, then renumbers the menu. It does nothing when the editor has
        /// no MDIED slot or the label is not found.
        /// </summary>
        private void frm_TP_Editor_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            int index = Array.FindIndex(frm_Main.MDIED, x => x.mdi == this);
            if (index == -1) return;

            Label tempLabel = frm_Main_.Controls.Find("l_for_Trigger", true).FirstOrDefault() as Label;
            if (tempLabel == null) return;
            tempLabel.Text = "R" + "MDI" + frm_Main.MDIED[index].iToolStripItemIndex;
            frm_Main_.UpdateMenuNumbers();
        }

        private void frm_TP_Editor_ResizeEnd(object sender, EventArgs e)
        {
            // Check if the window state is Normal
            if (this.WindowState == FormWindowState.Normal)
            {
                // 只有從最大視窗縮小的時候，會造成視窗大小不一致，這時通常不應該被記錄
                // 如果是使用者自行調整的才需要被記錄
                frm_Main.Preference.PF.EditorWindowSize = this.Size;
                frm_Main.Preference.Save();
            }
        }
        /// <summary>
        /// _lastState is updated on every size change, so the step from maximized to normal can be
        /// detected. On that step the stored normal size is applied after the pending resize events
        /// have run.
        /// </summary>
        private void frm_TP_Editor_SizeChanged(object sender, EventArgs e)
        {
            if (this._lastState == FormWindowState.Maximized && this.WindowState == FormWindowState.Normal)
            {
                // 這是自己調整視窗大小的程式碼，可能直接連續觸發，所以丟到 UI Thread 等待它結束，再做事。
                BeginInvoke((Action)(() =>
                {
                    this.Size = frm_Main.Preference.PF.EditorWindowSize;
                }));
            }
            this._lastState = this.WindowState;
        }

        /// <summary>
        /// Loads either the fixed LastRUN.ETB file under the user's application data folder or a
        /// file picked in the dialog, then refreshes the main window's menu numbers.
        /// </summary>
        private void b_Load_Click(object sender, EventArgs e)
        {
            string sFilePathName = "";
            if (cb_Load_LastRUN.Checked) sFilePathName = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Zenvorix\\LastRUN.ETB";
            else
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Title = "Select file";
                dlg.InitialDirectory = ".\\";
                dlg.Filter = "Zenvorix|*.ETB;*.EMWD";
                if (dlg.ShowDialog() == DialogResult.OK) sFilePathName = dlg.FileName;
            }
            ETB.FileLoad_Json(sFilePathName);
            frm_Main_.UpdateMenuNumbers();
        }
        /// <summary>
        /// The test button runs the same code as the print button.
        /// </summary>
        private void b_Test_Click(object sender, EventArgs e)
        {
            b_Print_Click(null, null);
        }

        /// <summary>
        /// Each panel button toggles its panel's visibility. The device button also refreshes the
        /// material and size display.
        /// </summary>
        private void display_button_Click(object sender, EventArgs e)
        {
            panel_display.Visible = !panel_display.Visible;
        }
        private void column_button_Click(object sender, EventArgs e)
        {
            panel_column.Visible = !panel_column.Visible;
        }
        private void print_button_Click(object sender, EventArgs e)
        {
            panel_print.Visible = !panel_print.Visible;
        }
        private void device_button_Click(object sender, EventArgs e)
        {
            panel_device.Visible = !panel_device.Visible;
            Update_MaterialAndSize();
        }
        private void file_button_Click(object sender, EventArgs e)
        {
            panel_file.Visible = !panel_file.Visible;
        }
        private void setting_button_Click(object sender, EventArgs e)
        {
            panel_setting.Visible = !panel_setting.Visible;
        }

        /// <summary>
        /// Reads the half-cut depth, darkness and position offsets for the current material and
        /// size from the printer into the controls. It does nothing when no printer is attached.
        /// </summary>
        public void GetDeviceData()
        {
            TubePrinter tp = tp_GetTubePrinter();
            if (tp == null) return;

            string HalfCutDepthValue = tp.Get_Adjustment_Value("Half_Cut", ETB.Data.iMaterial, ETB.Data.iMTSize);
            c_HalfCutDepth.SelectedItem = HalfCutDepthValue;

            string DarknessValue = tp.Get_Adjustment_Darkness_String();
            c_Darkness.SelectedItem = DarknessValue;

            l_HorizontalValue.Text = tp.Get_Adjustment_Value("Horizontal", ETB.Data.iMaterial, ETB.Data.iMTSize);
            l_VerticalValue.Text = tp.Get_Adjustment_Value("Vertical", ETB.Data.iMaterial, ETB.Data.iMTSize);
        }

        /// <summary>
        /// Puts all five setting buttons back to a transparent background, which
        /// b_HalfCutDepth_Click reads as "not active". It also hides each setting's editors and
        /// disables the position step buttons.
        /// </summary>
        private void HideAllSettingItems()
        {
            b_HalfCutDepth.BackColor = Color.Transparent;
            b_HalfCutDepth.ForeColor = Color.Black;
            c_HalfCutDepth.Visible = false;
            p_CutDepth_1.Visible = false;
            p_CutDepth_2.Visible = false;
            l_CutMaterialSize.Visible = false;
            l_HalfCutDepth_status.Visible = false;

            b_Darkness.BackColor = Color.Transparent;
            b_Darkness.ForeColor = Color.Black;
            c_Darkness.Visible = false;

            b_FullCutDepth.BackColor = Color.Transparent;
            b_FullCutDepth.ForeColor = Color.Black;
            c_FullCutDepth.Visible = false;
            l_CutMaterialSize.Visible = false;

            b_Position.BackColor = Color.Transparent;
            b_Position.ForeColor = Color.Black;
            p_Position.Visible = false;
            l_HalfCutDepth_status.Visible = false;

            b_LowTemp.BackColor = Color.Transparent;
            b_LowTemp.ForeColor = Color.Black;
            r_LowTemp_on.Visible = false;
            r_LowTemp_off.Visible = false;

            l_device.Visible = false;
            l_device2.Visible = false;

            b_Position_plus1.Enabled = false;
            b_Position_plus2.Enabled = false;
            b_Position_minus1.Enabled = false;
            b_Position_minus2.Enabled = false;
        }

        /// <summary>
        /// Makes half-cut depth the active setting page. It hides the other pages, highlights the
        /// button in light blue and shows the current material and size. Both combo boxes need a
        /// selected item, because their SelectedItem values are read here.
        /// </summary>
        public void Show_HalfCutDepthUI()
        {
            HideAllSettingItems();

            b_HalfCutDepth.BackColor = Color.LightBlue;
            b_HalfCutDepth.ForeColor = Color.Black;
            l_HalfCutDepth_status.Visible = true;
            c_HalfCutDepth.Visible = true;
            p_CutDepth_1.Visible = true;
            p_CutDepth_2.Visible = true;
            l_device.Visible = true;
            l_device2.Visible = true;
            l_CutMaterialSize.Visible = true;
            l_device.Text = b_HalfCutDepth.Text;
            l_CutMaterialSize.Text = cb_Material.SelectedItem.ToString() + " / " + cb_Size.SelectedItem.ToString();

            TubePrinter tp = tp_GetTubePrinter();
            // Without a printer the page is still shown, but the depth list is disabled.
            if (tp != null)
            {
                c_HalfCutDepth.Enabled = true;
                c_HalfCutDepth.SelectedItem = tp.Get_Adjustment_Value("Half_Cut", ETB.Data.iMaterial, ETB.Data.iMTSize);
                if (c_HalfCutDepth.SelectedItem != null) l_device2.Text = c_HalfCutDepth.SelectedItem.ToString();
            }
            else
            {
                c_HalfCutDepth.Enabled = false;
            }

            // Invalidate followed by Update repaints the button at once instead of waiting for the
            // next paint message.
            b_HalfCutDepth.Invalidate();  // 強制更新該按鈕
            b_HalfCutDepth.Update();      // 立即重繪
        }

        private void b_HalfCutDepth_Click(object sender, EventArgs e)
        {
            // Acts only when the button is not already highlighted, so clicking the active page
            // does not rebuild it.
            bool bChange = b_HalfCutDepth.BackColor != Color.Transparent;
            if (!bChange)
            {
                Show_HalfCutDepthUI();
            }
        }

        /// <summary>
        /// Writes the chosen depth to the printer for the current material and size, then moves the
        /// marker. Items that do not parse as integers change only the label text.
        /// </summary>
        private void c_HalfCutDepth_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tp_GetTubePrinter() == null) return;

            if (c_HalfCutDepth.SelectedItem != null)
            {
                //這個判斷避免l_device2.Text顯示無法轉換的文字
                l_device2.Text = c_HalfCutDepth.SelectedItem.ToString();

                //將Control.Text轉換為int
                string text = c_HalfCutDepth.SelectedItem.ToString();
                if (int.TryParse(text, out int value))
                {
                    tp_GetTubePrinter().Set_Adjustment_Value("Half_Cut", ETB.Data.iMaterial, ETB.Data.iMTSize, value.ToString());
                    string HalfCutDepthValue = tp_GetTubePrinter().Get_Adjustment_Value("Half_Cut", ETB.Data.iMaterial, ETB.Data.iMTSize);
                    // 計算起始位置和間隔
                    int startX = 80; // p_CutDepth_1 的起始位置
                    int offset = value * 8; // 每個值對應的間隔

                    // 更新 p_CutDepth_2 的位置
                    p_CutDepth_2.Location = new Point(startX + offset, p_CutDepth_2.Location.Y);
                }
            }
        }
    }
}
