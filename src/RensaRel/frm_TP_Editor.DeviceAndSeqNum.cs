/*
 * Drives the editor's device-adjustment panel and its sequence-symbol handling for the rows in
 * ETB.Data.dSeg. The position, darkness, low-speed and full-cut click handlers mark their button
 * light blue, show its controls and read current values from the TubePrinter returned by
 * tp_GetTubePrinter. The plus and minus buttons, combo boxes and radio buttons write changes back
 * through that same object, keyed by ETB.Data.iMaterial and ETB.Data.iMTSize. Each text line in a
 * row carries an sAttrib string with one mark per character: 'N' for symbol characters, 'U' and
 * 'D' for superscript and subscript, and '-' for plain. Insert_SeqNum writes the symbol, its 'N'
 * marks and the continuation settings into the current row, and Edit_SeqNum, the double-click
 * handler and Display_SymbolBaseinfo read them back.
 */
using TellaZo;
using GarleDor;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TextBox = System.Windows.Forms.TextBox;

namespace RensaRel
{
    public partial class frm_TP_Editor : Form
    {
        // =================================================================================================================
        //
        // =================================================================================================================
        public void Update_MaterialAndSize()
        {
            // Both combos need a selection; without one, the cut label, the half-cut combo and
            // l_device2 all keep their previous contents.
            if (cb_Material.SelectedItem != null && cb_Size.SelectedItem != null)
            {
                l_CutMaterialSize.Text = cb_Material.SelectedItem + " / " + cb_Size.SelectedItem;
                // Half_Cut 콤보박스 값 갱신
                TubePrinter tp = tp_GetTubePrinter();
                if (tp != null)
                {
                    // The half-cut value is looked up by the material and size indices held in
                    // ETB.Data, not by the combo texts joined above, so those indices must already
                    // match the new selection when this runs.
                    string halfcutstring = tp.Get_Adjustment_Value("Half_Cut", ETB.Data.iMaterial, ETB.Data.iMTSize);
                    c_HalfCutDepth.SelectedItem = halfcutstring;
                    // The null check avoids calling ToString on an empty selection; when nothing
                    // ends up selected, l_device2 keeps its old text.
                    if (c_HalfCutDepth.SelectedItem != null)
                        l_device2.Text = c_HalfCutDepth.SelectedItem.ToString();
                }
            }
        }

        // =================================================================================================================
        // 위치 보정 버튼 클릭
        private void b_Position_Click(object sender, EventArgs e)
        {
            // The light blue back color is the only record of which setting button is active;
            // clicking the button that is already active skips the setup and only repaints.
            bool is_Checked = b_Position.BackColor == Color.LightBlue;
            if (!is_Checked)
            {
                // Hiding every setting panel first means that only this button's controls are
                // visible after the steps below.
                HideAllSettingItems();
                // 버튼 배경색 변경 후 설정 항목 표시
                b_Position.BackColor = Color.LightBlue;
                b_Position.ForeColor = Color.Black;
                p_Position.Visible = true;
                l_device.Visible = true;
                l_device2.Visible = true;
                l_CutMaterialSize.Visible = true;
                l_device.Text = b_Position.Text;
                l_CutMaterialSize.Text = "　　" + cb_Material.SelectedItem.ToString();

                TubePrinter tp = tp_GetTubePrinter();
                if (tp != null)
                {
                    // The four step buttons are enabled only when a printer object exists, because
                    // AdjustPositionValue stores nothing without one.
                    b_Position_plus1.Enabled = true;
                    b_Position_plus2.Enabled = true;
                    b_Position_minus1.Enabled = true;
                    b_Position_minus2.Enabled = true;
                    // 현재 보정값 표시
                    l_HorizontalValue.Text = tp.Get_Adjustment_Value("Horizontal", ETB.Data.iMaterial, ETB.Data.iMTSize);
                    l_VerticalValue.Text = tp.Get_Adjustment_Value("Vertical", ETB.Data.iMaterial, ETB.Data.iMTSize);
                    // Two values such as "+3" and "-2" show as "(+3,-2)".
                    l_device2.Text = "(" + l_HorizontalValue.Text + "," + l_VerticalValue.Text + ")";
                }
            }
            // 라벨 갱신 (Paint에 Ownerdraw 처리 하는 경우 invalidate으로 갱신 처리해야함)
            b_Position.Invalidate();
            // Update paints the invalidated area at once instead of waiting for the next paint
            // message.
            b_Position.Update();
        }

        // "+" 버튼 클릭
        private void b_Position_plus1_Click(object sender, EventArgs e)
        {
            // Horizontal offsets stay within -50 to +50 and move one unit per click.
            AdjustPositionValue("Horizontal", 1, 50, b_Position_plus1);
        }

        // "-" 버튼 클릭
        private void b_Position_minus1_Click(object sender, EventArgs e)
        {
            AdjustPositionValue("Horizontal", -1, 50, b_Position_minus1);
        }

        // "+" 버튼 클릭
        private void b_Position_plus2_Click(object sender, EventArgs e)
        {
            // Vertical offsets have the narrower range of -15 to +15.
            AdjustPositionValue("Vertical", 1, 15, b_Position_plus2);
        }

        // "-" 버튼 클릭
        private void b_Position_minus2_Click(object sender, EventArgs e)
        {
            AdjustPositionValue("Vertical", -1, 15, b_Position_minus2);
        }

        // 축 조정 처리
        private void AdjustPositionValue(string axis, int delta, int limit, System.Windows.Forms.Control senderButton)
        {
            // Without a printer object nothing changes, not even the label.
            TubePrinter tp = tp_GetTubePrinter();
            if (tp == null) return;

            // Any axis string other than "Horizontal" is treated as vertical.
            Label targetLabel = axis == "Horizontal" ? l_HorizontalValue : l_VerticalValue;
            int currentValue = 0;
            // The label text is the current value: "+7" parses as 7 because the default integer
            // parse accepts a leading sign, and unparsable text restarts from 0.
            if (!int.TryParse(targetLabel.Text, out currentValue))
                currentValue = 0;
            int newValue = currentValue + delta;

            // An out-of-range step is dropped without notice: at "+50" on the horizontal axis, +1
            // gives 51, which exceeds 50, so both label and stored value stay "+50".
            if (Math.Abs(newValue) > limit) return;

            // Zero and positive values get an explicit plus sign, so 0 shows as "+0" and 4 as
            // "+4"; negative values already carry their minus sign.
            targetLabel.Text = newValue < 0 ? newValue.ToString() : "+" + newValue.ToString();
            // The formatted label text, sign included, is the string stored for the current
            // material and size.
            tp.Set_Adjustment_Value(axis, ETB.Data.iMaterial, ETB.Data.iMTSize, targetLabel.Text);
            // The summary label is rebuilt from both axis labels, so it matches the stored pair
            // after every accepted step.
            l_device2.Text = "(" + l_HorizontalValue.Text + "," + l_VerticalValue.Text + ")";
        }

        // Darkness 버튼 클릭
        private void b_Darkness_Click(object sender, EventArgs e)
        {
            // Same active-button test as the position button: an already highlighted button only
            // repaints.
            bool is_Checked = b_Darkness.BackColor == Color.LightBlue;
            if (!is_Checked)
            {
                HideAllSettingItems();
                // 버튼 배경색 변경 후 설정 항목 표시
                b_Darkness.BackColor = Color.LightBlue;
                b_Darkness.ForeColor = Color.Black;
                l_device.Visible = true;
                l_device2.Visible = true;
                l_device.Text = b_Darkness.Text;

                TubePrinter tp = tp_GetTubePrinter();
                if (tp != null)
                {
                    // The darkness combo is shown only when a printer object exists; otherwise it
                    // is hidden and l_device2 keeps its old text.
                    c_Darkness.Visible = true;
                    // Darkness 콤보박스에 값 설정
                    string darknessValue = tp.Get_Adjustment_Darkness_String();
                    if (!string.IsNullOrEmpty(darknessValue))
                    {
                        // A stored value missing from the list is added first so that SelectedItem
                        // can select it; changing the selection can raise
                        // c_Darkness_SelectedIndexChanged, which writes the same value back to the
                        // printer.
                        if (!c_Darkness.Items.Contains(darknessValue))
                        {
                            c_Darkness.Items.Add(darknessValue);
                        }
                        c_Darkness.SelectedItem = darknessValue;
                        l_device2.Text = darknessValue;
                    }
                    else
                    {
                        // An empty stored value clears both the selection and the label.
                        c_Darkness.SelectedItem = null;
                        l_device2.Text = "";
                    }
                }
                else
                {
                    c_Darkness.Visible = false;
                }
            }
            // 라벨 갱신
            b_Darkness.Invalidate();
            b_Darkness.Update();
        }

        // Darkness 콤보박스 선택 변경
        private void c_Darkness_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A cleared selection (null) is ignored, so deselecting never sends an empty darkness
            // value to the printer.
            if (c_Darkness.SelectedItem != null && tp_GetTubePrinter() != null)
            {
                string selectedValue = c_Darkness.SelectedItem.ToString();
                l_device2.Text = selectedValue;
                // The printer object is fetched a second time here rather than reused from the
                // check above.
                tp_GetTubePrinter().Set_Adjustment_Darkness_String(selectedValue);
            }
        }

        // 저속 버튼 클릭 처리
        private void b_LowTemp_Click(object sender, EventArgs e)
        {
            // Same active-button test as the other setting buttons.
            bool is_Checked = b_LowTemp.BackColor == Color.LightBlue;
            if (!is_Checked)
            {
                HideAllSettingItems();
                // 버튼 배경색 변경 후 설정 항목 표시
                b_LowTemp.BackColor = Color.LightBlue;
                b_LowTemp.ForeColor = Color.Black;
                l_device.Visible = true;
                // This panel reports its state through the radio buttons, so the value label and
                // the half-cut status label are hidden.
                l_device2.Visible = false;
                l_device.Text = b_LowTemp.Text;
                l_HalfCutDepth_status.Visible = false;

                TubePrinter tp = tp_GetTubePrinter();
                if (tp != null)
                {
                    // The radio buttons are shown only when a printer object exists.
                    r_LowTemp_on.Visible = true;
                    r_LowTemp_off.Visible = true;
                    // 현재 저속 설정 반영
                    if (tp.bGet_LowSpeed())
                        r_LowTemp_on.Checked = true;
                    else
                        r_LowTemp_off.Checked = true;
                }
            }
            // 라벨 갱신 (Paint에 Ownerdraw 처리 하는 경우 invalidate으로 갱신 처리해야함)
            b_LowTemp.Invalidate();
            b_LowTemp.Update();
        }

        // 저속 라디오 버튼 처리
        private void r_LowTemp_CheckedChanged(object sender, EventArgs e)
        {
            // Without a printer object the radio state changes only on screen.
            TubePrinter tp = tp_GetTubePrinter();
            if (tp == null) return;
            // Both radio buttons are read instead of the sender, so the result is the same
            // whichever one raised the event: "on" checked writes 1, "off" checked writes 0, and
            // neither checked writes nothing.
            if (r_LowTemp_on.Checked)
                tp.Set_LowSpeed_Value(1);
            else if (r_LowTemp_off.Checked)
                tp.Set_LowSpeed_Value(0);
        }

        // Full Cut 버튼 처리
        private void b_FullCutDepth_Click(object sender, EventArgs e)
        {
            // Same active-button test as the other setting buttons.
            bool is_Checked = b_FullCutDepth.BackColor == Color.LightBlue;
            if (!is_Checked)
            {
                HideAllSettingItems();
                // 버튼 배경색 변경 후 설정 항목 표시
                b_FullCutDepth.BackColor = Color.LightBlue;
                b_FullCutDepth.ForeColor = Color.Black;
                l_device.Visible = true;
                l_device2.Visible = true;
                l_CutMaterialSize.Visible = true;
                l_device.Text = b_FullCutDepth.Text;
                // The half-cut status label, hidden by the low-speed panel, is shown again for the
                // cut-depth view.
                l_HalfCutDepth_status.Visible = true;
                // The label reads "material / size", e.g. the two combo texts joined with " / ".
                l_CutMaterialSize.Text = cb_Material.SelectedItem.ToString() + " / " + cb_Size.SelectedItem.ToString();

                TubePrinter tp = tp_GetTubePrinter();
                if (tp != null)
                {
                    c_FullCutDepth.Visible = true;
                    // 현재 Full Cut 값 표시
                    c_FullCutDepth.SelectedItem = tp.Get_Adjustment_Value("Full_Cut", ETB.Data.iMaterial, ETB.Data.iMTSize);
                    // When the stored value is not in the list and nothing ends up selected, the
                    // label is blanked rather than left stale.
                    if (c_FullCutDepth.SelectedItem != null)
                        l_device2.Text = c_FullCutDepth.SelectedItem.ToString();
                    else
                        l_device2.Text = "";

                }
                else
                {
                    c_FullCutDepth.Visible = false;
                }
                // The two depth panels are shown whether or not a printer object exists.
                p_CutDepth_1.Visible = true;
                p_CutDepth_2.Visible = true;
            }
            // 라벨 갱신 (Paint에 Ownerdraw 처리 하는 경우 invalidate으로 갱신 처리해야함)
            b_FullCutDepth.Invalidate();
            b_FullCutDepth.Update();
        }

        // 콤보박스 선택 변경 처리
        private void c_FullCutDepth_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A cleared selection or a missing printer object leaves both the label and the stored
            // value unchanged.
            if (c_FullCutDepth.SelectedItem != null && tp_GetTubePrinter() != null)
            {
                string selectedValue = c_FullCutDepth.SelectedItem.ToString();
                l_device2.Text = selectedValue;
                // Only integer text is stored and moves the marker; other text updates the label
                // alone. Storing the parsed number normalizes text, so "05" is saved as "5".
                if (int.TryParse(selectedValue, out int fullCutValue))
                {
                    tp_GetTubePrinter().Set_Adjustment_Value("Full_Cut", ETB.Data.iMaterial, ETB.Data.iMTSize, fullCutValue.ToString());
                    int baseX = 80;
                    // The marker starts at x = 80 and moves 8 pixels per unit: 5 gives 120, 0
                    // gives 80 and -2 gives 64, while Y is kept.
                    int newX = baseX + (fullCutValue * 8);
                    p_CutDepth_2.Location = new Point(newX, p_CutDepth_2.Location.Y);
                }
            }
        }

        // Frm_TP_Editor의 폼 활성화 이벤트 (해당 폼이 포커스를 얻을 때 호출)
        private void Frm_TP_Editor_Activated(object sender, EventArgs e)
        {
            // ActiveEditor is set before any lookup, so the early returns below still leave this
            // editor recorded as active.
            ActiveEditor = this;

            // The search covers all nested controls of the main form and uses only the first label
            // found with that name.
            Label lb = frm_Main_.Controls.Find("l_for_Trigger", true)
                        .FirstOrDefault() as Label;
            if (lb == null) return;

            // The editor's slot in frm_Main.MDIED is found by reference; a form with no slot
            // leaves the label unchanged.
            int EditorIndex = Array.FindIndex(frm_Main.MDIED, (MDIEditor x) => x.mdi == this);
            if (EditorIndex == -1) return;
            // A tool strip index of 3 writes "ACTV3".
            lb.Text = "ACTV" + frm_Main.MDIED[EditorIndex].iToolStripItemIndex;
        }

        /// <summary>
        /// Frm_TP_Editor의 폼 비활성화 이벤트 (해당 폼이 포커스를 잃을 때 호출)
        /// </summary>
        private void Frm_TP_Editor_Deactivated(object sender, EventArgs e)
        {
            // The reference is cleared only when it still points at this editor, so a reference
            // set by another editor is never wiped.
            if (ActiveEditor == this)
            {
                ActiveEditor = null;
            }
        }

        // "Sequence" 셀에 대한 마우스 다운: 해당 셀에 대해 행 높이 조절을 허용, 나머지 허용 불가
        private void dataGridView1_MouseDown(object sender, MouseEventArgs e)
        {
            // Row resizing is allowed only when the press lands on a cell of col_Sequence; header
            // hits, empty space and every other column turn it off.
            var hit = dataGridView1.HitTest(e.X, e.Y);
            if (hit.Type == DataGridViewHitTestType.Cell && hit.ColumnIndex >= 0)
            {
                var colName = dataGridView1.Columns[hit.ColumnIndex].Name;
                if (colName == "col_Sequence")
                {
                    dataGridView1.AllowUserToResizeRows = true;
                }
                else
                {
                    dataGridView1.AllowUserToResizeRows = false;
                }
            }
            else
            {
                dataGridView1.AllowUserToResizeRows = false;
            }
        }

        /// <summary>
        /// ContType, ContStart, ContStop and ContStep hold the continuation settings that
        /// Insert_SeqNum copies into a row and Edit_SeqNum reloads from a row, and SymbolBase is
        /// the text inserted.
        /// </summary>
        public UInt16 ContType
        {
            get { return _contType; }
            set { _contType = value; }
        }

        public string ContStart
        {
            get { return _contStart; }
            set { _contStart = value; }
        }

        public string ContStop
        {
            get { return _contStop; }
            set { _contStop = value; }
        }

        public UInt16 ContStep
        {
            get { return _contStep; }
            set { _contStep = value; }
        }

        public string SymbolBase
        {
            get { return _symbolBase; }
            set { _symbolBase = value; }
        }

        public string ValuesString
        {
            get { return _valuesString; }
            set { _valuesString = value; }
        }

        // 에디터 데이터그리드뷰 반환
        public DataGridView EditorDataGridView
        {
            // Gives outside code the editor's grid; RowHasSymbolBase also walks the columns
            // through it.
            get { return this.dataGridView1; }
        }

        // =================================================================================================================
        // 현재 셀의 커서 위치에 연쇄문구(SymbolBase)를 삽입하고 해당 위치의 attrib를 'N'으로 표시
        #region doubleclick CellEdit
        public void Insert_SeqNum()
        {
            // Nothing is inserted, and no settings are saved, without a symbol text.
            if (string.IsNullOrEmpty(SymbolBase)) return;

            // 셀에서 에디터 활성화
            dataGridView1.BeginEdit(true);
            // Edit mode is started before this check, so a cell whose editor is not a plain text
            // box stays in edit mode while the method returns.
            TextBox tb = dataGridView1.EditingControl as TextBox;
            if (tb == null) return;

            int activeRowIndex = dataGridView1.CurrentCell.RowIndex;
            int activeColumnIndex = dataGridView1.CurrentCell.ColumnIndex;
            // The caret and selection are captured before the text changes, because inserting the
            // symbol moves them.
            string oldText = tb.Text;
            int selectionStart = tb.SelectionStart;
            int selectionLength = tb.SelectionLength;

            // Maps the four line-text columns to their index in the row's Line array; any other
            // column ends the method.
            var columnMap = new Dictionary<string, int>
            {
                { "col_Line1_Text", 0 },
                { "col_Line2_Text", 1 },
                { "col_Line3_Text", 2 },
                { "col_Line4_Text", 3 }
            };
            string columnName = dataGridView1.Columns[activeColumnIndex].Name;
            int attribIndex = -1;
            if (!columnMap.TryGetValue(columnName, out attribIndex))
            {
                return; // 대상 컬럼이 아니면 처리하지 않음
            }
            // 기존 attrib 읽기
            string oldAttrib = "";
            // Every link is checked, so a missing segment, line or attrib yields an empty attrib
            // instead of an exception.
            if (ETB.Data.dSeg != null &&
                        activeRowIndex >= 0 && activeRowIndex < ETB.Data.dSeg.Length &&
                        ETB.Data.dSeg[activeRowIndex].Line != null &&
                        attribIndex >= 0 && attribIndex < ETB.Data.dSeg[activeRowIndex].Line.Length &&
                        ETB.Data.dSeg[activeRowIndex].Line[attribIndex] != null &&
                        ETB.Data.dSeg[activeRowIndex].Line[attribIndex].sAttrib != null)
            {
                oldAttrib = ETB.Data.dSeg[activeRowIndex].Line[attribIndex].sAttrib;
            }
            else
            {
                oldAttrib = "";
            }

            // A line takes one symbol block: if its attrib already has any 'N', the symbol is not
            // inserted again, and the current text and marks are saved as they stand.
            bool hasNInOldAttrib = oldAttrib.IndexOf('N') >= 0;
            if (hasNInOldAttrib)
            {
                // 이미 연쇄문구가 있으면 텍스트만 갱신 (attrib 보존)
                ETB.Data.dSeg[activeRowIndex].Line[attribIndex].sText = tb.Text;
                ETB.Data.dSeg[activeRowIndex].Line[attribIndex].sAttrib = oldAttrib;
            }
            else// 커서 위치에 SymbolBase 삽입 및 attrib 처리
            {
                // 커서 시작 위치부터 SymbolBase.Length만큼 연쇄문구가 존재하는지 체크
                bool hasExistingSymbol = false;
                // The overlap scan compares each position the symbol would cover against the old
                // attrib, and positions past its end count as free.
                int symbolLen = SymbolBase.Length;
                for (int idx = 0; idx < symbolLen; idx++)
                {
                    int checkPos = selectionStart + idx;
                    if (checkPos < oldAttrib.Length && oldAttrib[checkPos] == 'N')
                    {
                        hasExistingSymbol = true;
                        break;
                    }
                }

                // 기존 attrib를 기반으로 새로운 attrib 생성
                #region text, attrib data process
                if (!hasExistingSymbol)
                {
                    // Replaces any selected text with the symbol. The attribute rebuild below
                    // skips the attributes of the replaced characters.
                    tb.SelectedText = SymbolBase;

                    // The new text is the old length minus the selection plus the symbol: "ABCD"
                    // with two characters selected and a two-character symbol stays four long.
                    string newText = tb.Text;
                    // Focus returns to the text box and the caret collapses after the symbol:
                    // start 2 with symbol "###" puts the caret at 5.
                    tb.Focus();
                    tb.Select(selectionStart + symbolLen, 0); // 삽입된 문구 뒤로 커서 이동

                    // Every position starts as '-' (normal), then three copies fill it: the old
                    // prefix, the 'N' block, and the old tail after the selection, shifted by the
                    // symbol length less the selection length. Old "AB-" + symbol "###" at 1
                    // gives "A" + "NNN" + "B-".
                    char[] newAttrib = new char[newText.Length];
                    for (int i = 0; i < newText.Length; ++i)
                    {
                        newAttrib[i] = '-';
                    }

                    // The prefix copy is bounded by the old attrib length, because an attrib can
                    // be shorter than its text; uncovered positions stay '-'.
                    for (int i = 0; i < selectionStart && i < oldAttrib.Length; ++i)
                    {
                        newAttrib[i] = oldAttrib[i];
                    }

                    for (int i = 0; i < symbolLen; ++i)
                    {
                        int aidx = selectionStart + i;
                        if (aidx < newAttrib.Length)
                        {
                            newAttrib[aidx] = 'N';
                        }
                    }

                    // Selection case: text "ABCD" with attrib "-UD-", selection start 1 and length
                    // 2, symbol "##": the prefix gives "-", the block gives "NN", and the tail
                    // index 3 lands at 3 - 2 + 2 = 3, giving "-NN-" for the text "A##D".
                    for (int i = selectionStart + selectionLength; i < oldAttrib.Length; ++i)
                    {
                        int aidx = i - selectionLength + symbolLen;
                        if (aidx < newAttrib.Length)
                        {
                            newAttrib[aidx] = oldAttrib[i];
                        }
                    }

                    // Text and attrib are written together, so their lengths match after the
                    // insert.
                    ETB.Data.dSeg[activeRowIndex].Line[attribIndex].sText = newText;
                    ETB.Data.dSeg[activeRowIndex].Line[attribIndex].sAttrib = new string(newAttrib);
                }
                #endregion
                else  // 삽입하지 않고 기존 attrib를 그대로 사용
                {
                    // The current text and the old attrib are saved unchanged.
                    ETB.Data.dSeg[activeRowIndex].Line[attribIndex].sText = tb.Text;
                    ETB.Data.dSeg[activeRowIndex].Line[attribIndex].sAttrib = oldAttrib;
                }
            }

            // 연쇄문구 설정값 저장
            ETB.Data.dSeg[activeRowIndex].iContType = ContType;
            ETB.Data.dSeg[activeRowIndex].sContStart = ContStart;
            ETB.Data.dSeg[activeRowIndex].sContStop = ContStop;
            ETB.Data.dSeg[activeRowIndex].iContStep = ContStep;

            // The column heading is the localized text looked up by the column name.
            string col_heading_ = Zenvorix_Language.sLang(columnName);

            // The title joins the one-based row number and the heading, so row index 0 in the
            // second line column shows "1-" followed by that column's localized name.
            l_AddStringTitle.Text = $"{activeRowIndex + 1}-{col_heading_}";
            // Records, per row, which line column received the symbol.
            insertedColNames[activeRowIndex] = columnName;
        }

        // 현재 셀 행의 연쇄문구 설정창 표시
        public void Edit_SeqNum()
        {
            // With no current cell nothing opens.
            if (dataGridView1.CurrentCell != null)
            {
                int rowIndex = dataGridView1.CurrentCell.RowIndex;
                Edit_SeqNum(rowIndex);
            }
        }

        // 지정 행의 연쇄문구 정보로 설정창 표시
        public void Edit_SeqNum(int rowIndex)
        {
            // An out-of-range row yields a null segment, and every later use of seg sits behind
            // validRow.
            bool validRow = (rowIndex >= 0 && rowIndex < ETB.Data.dSeg.Length);
            Data_Seg seg = validRow ? ETB.Data.dSeg[rowIndex] : null;

            // The text comes from the current cell, even when rowIndex names a different row.
            string cellValue = dataGridView1.CurrentCell.Value != null
                                ? dataGridView1.CurrentCell.Value.ToString()
                                : "";
            // The symbol test trims the cell text and looks for SymbolBase anywhere inside it.
            bool hasSymbolBaseInCell = !string.IsNullOrEmpty(SymbolBase) &&
                                        cellValue.Trim().Contains(SymbolBase);

            frm_SeqNum frm;
            // When the cell shows the symbol and the row has a start value, the row's settings
            // replace this editor's current settings before the dialog opens with them.
            if (validRow && hasSymbolBaseInCell && !string.IsNullOrEmpty(seg.sContStart))
            {
                // 행의 연쇄문구 정보를 현재 설정값으로 적용
                ContType = seg.iContType;
                ContStart = seg.sContStart;
                ContStop = seg.sContStop;
                ContStep = seg.iContStep;
                frm = new frm_SeqNum(this, ContStart, ContStop, ContStep, ContType);
            }
            else if (validRow && !string.IsNullOrEmpty(seg.sContStart))
            {
                // When the row has a start value but the cell lacks the symbol, the dialog shows
                // the row's values and this editor's settings stay as they were.
                frm = new frm_SeqNum(this, seg.sContStart, seg.sContStop, seg.iContStep, seg.iContType);
            }
            else
            {
                // Defaults are empty start and stop, step 1 and type ContinuousMode.DEC, which
                // Display_SymbolBaseinfo's mapping shows as the decimal label.
                frm = new frm_SeqNum(this, "", "", 1, ContinuousMode.DEC);
            }

            // The dialog receives the MDI parent and is placed at a fixed point on screen.
            frm.FormSize_ref = MdiParent;
            frm.StartPosition = FormStartPosition.Manual;
            frm.Location = new Point(100, 150);
            // ShowDialog blocks until the dialog closes; a form shown modally is not disposed on
            // close, so it is disposed here.
            frm.ShowDialog();
            frm.Dispose();
        }

        // ===================================
        // 라인 텍스트 셀 더블클릭 이벤트: 연쇄문구가 있는 셀이면 설정창 표시
        private void dataGridView1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // 헤더(음수 인덱스) 제외
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            // Uses the clicked cell's coordinates, not the current cell.
            int activeRowIndex = e.RowIndex;
            int activeColumnIndex = e.ColumnIndex;

            var columnMap = new Dictionary<string, int>
            {
                { "col_Line1_Text", 0 },
                { "col_Line2_Text", 1 },
                { "col_Line3_Text", 2 },
                { "col_Line4_Text", 3 }
            };
            int attribIndex = -1;
            // Double clicks outside the four line-text columns are ignored.
            if (!columnMap.TryGetValue(dataGridView1.Columns[activeColumnIndex].Name, out attribIndex))
                return;

            // The dialog opens only for a line whose attrib already carries an 'N' mark; plain
            // lines and missing data are ignored.
            if (ETB.Data.dSeg != null &&
                       activeRowIndex >= 0 && activeRowIndex < ETB.Data.dSeg.Length &&
                       ETB.Data.dSeg[activeRowIndex].Line != null &&
                       attribIndex >= 0 && attribIndex < ETB.Data.dSeg[activeRowIndex].Line.Length &&
                       ETB.Data.dSeg[activeRowIndex].Line[attribIndex] != null &&
                       !string.IsNullOrEmpty(ETB.Data.dSeg[activeRowIndex].Line[attribIndex].sAttrib) &&
                       ETB.Data.dSeg[activeRowIndex].Line[attribIndex].sAttrib.IndexOf('N') >= 0)
            {
                Edit_SeqNum(activeRowIndex);
            }
        }
        #endregion
        // ==================================================
        // 특정 행에 연쇄문구가 있으면 연쇄문구 정보를 l_AddStringTitle에 표시
        private void Display_SymbolBaseinfo(int rowIndex)
        {
            // A missing segment array or an out-of-range row returns without touching the title
            // label.
            if (ETB.Data.dSeg == null || rowIndex < 0 || rowIndex >= ETB.Data.dSeg.Length) return;

            Data_Seg_Line[] lines = ETB.Data.dSeg[rowIndex].Line;
            if (lines == null) return;

            // 검사할 라인 인덱스 (0=Line1, 1=Line2, 2=Line3, 3=Line4)
            int[] lineIndices = new int[] { 0, 1, 2, 3 };
            bool hasToken = false;
            for (int i = 0; i < lineIndices.Length; i++)
            {
                int li = lineIndices[i];
                if (li >= lines.Length) continue;
                var lineObj = lines[li];
                if (lineObj == null) continue;
                if (lineObj.sAttrib == null) continue;
                if (lineObj.sAttrib.IndexOf('N') != -1)
                {
                    hasToken = true;
                    break;
                }
            }

            // Without an 'N' mark the method returns and leaves the title label as it was; it does
            // not hide it.
            if (hasToken == false) return;

            // iContType -> label mapping
            var contTypeLabels = new Dictionary<int, string>
                        {
                            { ContinuousMode.OCT, Zenvorix_Language.sLang("r_Oct_display") },
                            { ContinuousMode.DEC, Zenvorix_Language.sLang("r_Dec_display") },
                            { ContinuousMode.HEX, Zenvorix_Language.sLang("r_Hex_display") },
                            { ContinuousMode.CHAR, Zenvorix_Language.sLang("r_Letter_display") }
                        };

            Data_Seg seg = ETB.Data.dSeg[rowIndex];
            int ctype = ETB.Data.dSeg[rowIndex].iContType;
            string ctypeLabel;
            // An unmapped type shows as its number, so type 7 would read "7".
            if (!contTypeLabels.TryGetValue(ctype, out ctypeLabel))
            {
                ctypeLabel = ctype.ToString(); // fallback
            }
            // using localized unit names for start, end and step
            string format = " | {0} | {1} : {2} | {3} : {4} | {5} : {6}";
            string s = string.Format(format,
                ctypeLabel,
                Zenvorix_Language.sLang("l_string_start"), ETB.Data.dSeg[rowIndex].sContStart,
                Zenvorix_Language.sLang("l_string_end"), ETB.Data.dSeg[rowIndex].sContStop,
                Zenvorix_Language.sLang("l_string_step"), ETB.Data.dSeg[rowIndex].iContStep);

            // 연쇄문구가 있는 첫 라인의 컬럼 이름 결정
            string[] colNames = new string[] { "col_Line1_Text", "col_Line2_Text", "col_Line3_Text", "col_Line4_Text" };
            // The second scan covers every line, not only the first four, and stops at the first
            // line with an 'N' mark.
            int lineIndex = -1;
            var linesRef = ETB.Data.dSeg[rowIndex].Line;
            if (linesRef != null)
            {
                for (int i = 0; i < linesRef.Length; i++)
                {
                    if (linesRef[i] == null) continue;
                    if (linesRef[i].sAttrib == null) continue;
                    if (linesRef[i].sAttrib.Contains("N"))
                    {
                        lineIndex = i;
                        break;
                    }
                }
            }

            // A matching line beyond the fourth has no column name, so an empty name is looked up.
            string targetColName = (lineIndex >= 0 && lineIndex < colNames.Length) ? colNames[lineIndex] : "";

            var baseStr = Zenvorix_Language.sLang("frm_AddString");
            // The title reads "<frm_AddString text> : <row+1>-<column heading>" followed by the
            // detail string, e.g. "…: 3-<Line2 heading> | …" for row index 2.
            l_AddStringTitle.Text = $"{baseStr} : {(rowIndex + 1)}-{Zenvorix_Language.sLang(targetColName)}{s}";
            l_AddStringTitle.Visible = true;
        }

        // Helper: check if the specified Row has SymbolBase token in other columns (excluding the provided excludeColIndex)
        public bool RowHasSymbolBase(int rowIndex, int excludeColIndex)
        {
            // Same column-to-line map as Insert_SeqNum.
            var columnMap = new Dictionary<string, int>
                        {
                            { "col_Line1_Text", 0 },
                            { "col_Line2_Text", 1 },
                            { "col_Line3_Text", 2 },
                            { "col_Line4_Text", 3 }
                        };

            // excludeColIndex is a grid column index, not a line index: to skip the second line,
            // pass the grid index of col_Line2_Text.
            for (int c = 0; c < EditorDataGridView.Columns.Count; c++)
            {
                if (c == excludeColIndex) continue;
                string colName = EditorDataGridView.Columns[c].Name;
                int attribIndex;
                if (!columnMap.TryGetValue(colName, out attribIndex)) continue;

                if (ETB.Data != null && ETB.Data.dSeg != null &&
                    rowIndex >= 0 && rowIndex < ETB.Data.dSeg.Length &&
                    ETB.Data.dSeg[rowIndex] != null &&
                    ETB.Data.dSeg[rowIndex].Line != null &&
                    attribIndex >= 0 && attribIndex < ETB.Data.dSeg[rowIndex].Line.Length &&
                    ETB.Data.dSeg[rowIndex].Line[attribIndex] != null)
                {
                    string att = ETB.Data.dSeg[rowIndex].Line[attribIndex].sAttrib;
                    // Returns on the first other line carrying an 'N' mark; false means no other
                    // line-text column of the row has one.
                    if (!string.IsNullOrEmpty(att) && att.Contains("N"))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        // ======================================================
        // DataGridView 전체의 'col_Copies' 셀을 검사하여 cb_PRPriority 활성화 상태 업데이트
        // col_Copies 값이 1보다 크고 해당 행에 연쇄문구가 있는 행이 하나라도 있으면 활성화
        private void Update_PRPriorityStatus_All()
        {
            // The option is enabled only if some row has a copy count above 1 and at least one
            // line with an 'N' mark.
            bool anyRowHasCopiesGT1_withSymbol = false;

            // Without a col_Copies column the scan is skipped and the option ends disabled.
            if (dataGridView1 != null && dataGridView1.Columns["col_Copies"] != null)
            {
                for (int r = 0; r < dataGridView1.Rows.Count; r++)
                {
                    // Grid rows beyond the segment array are skipped.
                    if (ETB.Data != null && ETB.Data.dSeg != null && r < ETB.Data.dSeg.Length)
                    {
                        Data_Seg_Line[] lines = ETB.Data.dSeg[r].Line;
                        if (lines != null)
                        {
                            // Copies 값이 1보다 크고, 문구(SymbolBase) 존재 시
                            object copiesValue = dataGridView1.Rows[r].Cells["col_Copies"].Value;
                            if (copiesValue != null)
                            {
                                int copies;
                                // "2" counts, while "1", "0", "" and non-numeric text do not.
                                if (int.TryParse(copiesValue.ToString(), out copies) && copies > 1)
                                {
                                    // 문구(SymbolBase) 체크
                                    for (int li = 0; li < lines.Length; li++)
                                    {
                                        if (lines[li] == null || lines[li].sAttrib == null) continue;
                                        if (lines[li].sAttrib.Length > 0 && lines[li].sAttrib.IndexOf('N') != -1)
                                        {
                                            anyRowHasCopiesGT1_withSymbol = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The scan stops at the first matching row.
                    if (anyRowHasCopiesGT1_withSymbol) break;
                }
            }

            // 조건에 맞는 셀(행)이 하나라도 있으면 cb_PRPriority 활성화
            cb_PRPriority.Enabled = anyRowHasCopiesGT1_withSymbol;
        }

        // 위첨자 적용/해제
        public void ApplySuperscript(bool isEnabled)
        {
            // The two flags are exclusive only when turning one on; turning superscript off leaves
            // the subscript flag as it was.
            isSuperscript = isEnabled;
            if (isEnabled) isSubscript = false;
            UpdateAttribInSelection();
        }

        // 아래첨자 적용/해제
        public void ApplySubscript(bool isEnabled)
        {
            // Turning subscript on clears the superscript flag, mirroring ApplySuperscript.
            isSubscript = isEnabled;
            if (isEnabled) isSuperscript = false;
            UpdateAttribInSelection();
        }

        // 선택 영역 문자의 attrib를 위첨자('U'), 아래첨자('D') 또는 일반('-')으로 변경 (연쇄문구 'N'과 기존 첨자는 유지)
        private void UpdateAttribInSelection()
        {
            // With no cell editor open, or with no text selected, nothing changes.
            if (editingTextBox == null) return;
            int selectionStart = editingTextBox.SelectionStart;
            int selectionLength = editingTextBox.SelectionLength;

            // 선택영역 있어야 진행
            if (selectionLength == 0)
            {
                return;
            }

            // 실제 행, 열 참조 인덱스 반환
            int rowIdx = dataGridView1.CurrentCell.RowIndex;
            // Row and column come from the current cell, and the selection from the open editing
            // text box.
            int colIdx = dataGridView1.CurrentCell.ColumnIndex;

            // 헤더 이름으로 attrib 인덱스 판별
            string colName = dataGridView1.Columns[colIdx].Name;
            int attribIdx = -1;
            // Only the four line-text columns carry attribs; every other column returns here.
            switch (colName)
            {
                case "col_Line1_Text":
                    attribIdx = 0; break;
                case "col_Line2_Text":
                    attribIdx = 1; break;
                case "col_Line3_Text":
                    attribIdx = 2; break;
                case "col_Line4_Text":
                    attribIdx = 3; break;
                default:
                    return;
            }

            if (ETB == null) return;
            if (ETB.Data == null || ETB.Data.dSeg == null) return;
            // Guards against a row or line missing from the data, which would otherwise throw.
            if (rowIdx >= ETB.Data.dSeg.Length) return;
            if (ETB.Data.dSeg[rowIdx].Line == null) return;
            if (attribIdx >= ETB.Data.dSeg[rowIdx].Line.Length) return;

            Data_Seg_Line dataline = ETB.Data.dSeg[rowIdx].Line[attribIdx];
            if (dataline == null) return;

            string existingAttrib = dataline.sAttrib;
            if (existingAttrib == null) existingAttrib = "";

            var currentText = dataline.sText;
            var currentTextLength = currentText != null ? currentText.Length : 0;
            // The attrib is padded with '-' to the stored text length so that every character has
            // a mark; a longer attrib keeps its length.
            char[] attribChars = existingAttrib.PadRight(currentTextLength, '-').ToCharArray();

            // Superscript wins when both flags are set, and with both off the target is plain '-'.
            char newAttrib = '-';
            if (isSuperscript)
                newAttrib = 'U';
            else if (isSubscript)
                newAttrib = 'D';

            bool changed = false;
            // Positions already marked N, U or D keep their mark and any other position takes the
            // target: attrib "-N-U" with all four selected under superscript becomes "UNUU".
            // Positions past the attrib end stop the loop.
            for (int i = 0; i < selectionLength; i++)
            {
                int pos = selectionStart + i;
                if (pos >= attribChars.Length) break;
                if (attribChars[pos] != 'N' && attribChars[pos] != 'U' && attribChars[pos] != 'D')
                {
                    if (attribChars[pos] != newAttrib)
                    {
                        attribChars[pos] = newAttrib;
                        changed = true;
                    }
                }
            }

            // The data and preview are touched only when at least one mark really changed.
            if (changed)
            {
                dataline.sAttrib = new string(attribChars);
                // The row's stored bitmap is dropped before the preview is refreshed through
                // ETB.Show_p_Bitmap.
                ETB.Data.dSeg[rowIdx].bmp = null;
                ETB.Show_p_Bitmap(rowIdx); // 미리보기 갱신
            }
        }

        // 현재 셀이 라인 텍스트 컬럼이고 FontSize가 1이 아니면 첨자 버튼 활성화
        private void UpdateSupSubButtonEnabled()
        {
            // Both toolbar buttons are disabled first, so every early return below leaves them
            // off.
            frm_Main_.ToolStripButton10.Enabled = false;
            frm_Main_.ToolStripButton11.Enabled = false;

            DataGridViewCell activeCell = dataGridView1.CurrentCell;
            if (activeCell == null) return;

            // The font-size column name is derived by text replacement: "col_Line3_Text" becomes
            // "col_Line3_FontSize".
            string colName = dataGridView1.Columns[activeCell.ColumnIndex].Name;

            // 라인 텍스트 컬럼명
            string[] lineTextCols = new string[]
            {
        "col_Line1_Text",
        "col_Line2_Text",
        "col_Line3_Text",
        "col_Line4_Text"
            };

            // 라인 텍스트 컬럼이 아니면 여기에서 중단
            bool isLineTextCol = false;
            for (int i = 0; i < lineTextCols.Length; i++)
            {
                if (lineTextCols[i] == colName)
                {
                    isLineTextCol = true; break;
                }
            }
            if (!isLineTextCol) return;

            // 현 행의 해당 라인 FontSize 확인
            string fontSizeColName = colName.Replace("Text", "FontSize");

            DataGridViewCell fontSizeCell = dataGridView1.Rows[activeCell.RowIndex].Cells[fontSizeColName];
            // An empty font-size cell returns early, leaving both buttons disabled.
            if (fontSizeCell == null || fontSizeCell.Value == null) return;
            int fontSizeValue = 0;
            // Text that does not parse leaves the buttons enabled; only a parsed size of exactly 1
            // disables them.
            bool parseOk = int.TryParse(fontSizeCell.Value.ToString(), out fontSizeValue);

            bool enableSupSub = true;
            if (parseOk && fontSizeValue == 1)
            {
                enableSupSub = false;
            }

            frm_Main_.ToolStripButton10.Enabled = enableSupSub;
            frm_Main_.ToolStripButton11.Enabled = enableSupSub;
        }

        // FontSize 변경 시 처리
        private void HandleFontSizeChanged(int rowIndex, string columnName)
        {
            // columnName -> Index 매핑
            int lineIndex = -1;
            // Maps the font-size column to its line index; any other column returns without
            // changes.
            switch (columnName)
            {
                case "col_Line1_FontSize":
                    lineIndex = 0;
                    break;
                case "col_Line2_FontSize":
                    lineIndex = 1;
                    break;
                case "col_Line3_FontSize":
                    lineIndex = 2;
                    break;
                case "col_Line4_FontSize":
                    lineIndex = 3;
                    break;
                default:
                    return;
            }
            // Rows outside the grid, empty cells and non-integer values all return early, before
            // the buttons are updated.
            if (rowIndex < 0 || rowIndex >= dataGridView1.Rows.Count) return;

            DataGridViewCell fontSizeCell = dataGridView1.Rows[rowIndex].Cells[columnName];
            if (fontSizeCell == null || fontSizeCell.Value == null) return;
            int fontSizeValue;
            if (!int.TryParse(fontSizeCell.Value.ToString(), out fontSizeValue)) return;

            // FontSize가 1이면 해당 행(rowIndex), 라인(lineIndex) attrib에서 'U'/'D' 초기화
            if (fontSizeValue == 1)
            {
                // Size 1 drops the line's superscript and subscript marks, matching
                // UpdateSupSubButtonEnabled, which disables those buttons at size 1.
                ClearSupSub(rowIndex, lineIndex);
            }

            // FontSize에 따른 버튼 활성화/비활성화 처리
            UpdateSupSubButtonEnabled();
        }

        // 해당 행, 라인의 첨자 attrib('U'/'D')를 '-'로 초기화
        private void ClearSupSub(int rowIndex, int lineIndex)
        {
            // Any missing data along the path returns without changes.
            if (ETB == null) return;
            if (ETB.Data == null) return;
            if (ETB.Data.dSeg == null) return;
            if (rowIndex < 0 || rowIndex >= ETB.Data.dSeg.Length) return;

            Data_Seg seg = ETB.Data.dSeg[rowIndex];
            if (seg.Line == null) return;
            if (lineIndex < 0 || lineIndex >= seg.Line.Length) return;

            Data_Seg_Line line = seg.Line[lineIndex];
            if (line == null) return;
            if (string.IsNullOrEmpty(line.sAttrib)) return;

            // Only U and D become '-'; 'N' and other marks stay, so "U-DN" becomes "---N".
            char[] attribChars = line.sAttrib.ToCharArray();
            bool changed = false;
            for (int i = 0; i < attribChars.Length; i++)
            {
                if (attribChars[i] == 'U' || attribChars[i] == 'D')
                {
                    attribChars[i] = '-';
                    changed = true;
                }
            }

            // The attrib is written and the preview refreshed only if a mark was cleared.
            if (changed)
            {
                line.sAttrib = new string(attribChars);
                seg.bmp = null;
                ETB.Show_p_Bitmap(rowIndex);
            }
        }

        // 전체 행의 글꼴, 굵게, 기울임, 반전을 기본값으로 초기화
        public void Apply_BuiltIn_All()
        {
            // The current cell is saved because the grid refresh below moves it.
            int prevRowIndex = -1;
            int prevColumnIndex = -1;
            if (dataGridView1.CurrentCell != null)
            {
                prevRowIndex = dataGridView1.CurrentCell.RowIndex;
                prevColumnIndex = dataGridView1.CurrentCell.ColumnIndex;
            }

            // Segment rows and grid rows are read by the same index.
            for (int row = 0; row < ETB.Data.dSeg.Length; row++)
            {
                // The four lines per row are reset in place.
                for (int line = 0; line < 4; line++)
                {
                    if (ETB.Data.dSeg[row].Line[line] != null)
                    {
                        string lineText = dataGridView1.Rows[row].Cells["col_Line" + (line + 1) + "_Text"].Value as string;
                        // Lines whose grid text is empty are skipped and keep their font settings.
                        if (string.IsNullOrEmpty(lineText)) continue;
                        ETB.Data.dSeg[row].Line[line].sFontName = null;
                        ETB.Data.dSeg[row].Line[line].iBold = 0;
                        ETB.Data.dSeg[row].Line[line].iItalic = 0;
                    }
                }
                // The inverse flag is reset for every row, even when all its lines were skipped.
                ETB.Data.dSeg[row].iInverse = 0;
            }

            int currentRowIndex = -1;
            if (dataGridView1.CurrentRow != null)
            {
                currentRowIndex = dataGridView1.CurrentRow.Index;
            }
            if (currentRowIndex >= 0)
            {
                // The style controls are refreshed for the current grid row only.
                Update_FontStyle(currentRowIndex);
            }

            // 셀 편집을 한번 시작/종료하여 그리드 갱신
            if (dataGridView1.Rows.Count > 0 && dataGridView1.Columns.Count > 2)
            {
                // Starting and ending an edit on the third column of the first row refreshes the
                // grid; it needs at least one row and more than two columns.
                DataGridViewCell firstCell = dataGridView1.Rows[0].Cells[2];
                dataGridView1.CurrentCell = firstCell;
                dataGridView1.BeginEdit(true);
                dataGridView1.EndEdit();
            }

            // 이전 선택 셀 복원
            if (prevRowIndex >= 0 && prevColumnIndex >= 0 && prevRowIndex < dataGridView1.RowCount && prevColumnIndex < dataGridView1.ColumnCount)
            {
                // The previous cell is restored only if its indices are still within the grid.
                dataGridView1.CurrentCell = dataGridView1.Rows[prevRowIndex].Cells[prevColumnIndex];
            }
        }

        // 체크된 행의 글꼴, 굵게, 기울임, 반전을 기본값으로 초기화
        public void Apply_BuiltIn_Select()
        {
            // Works only on checked rows; with none checked nothing changes.
            List<int> checkedRows = GetCheckedRowIndexes();
            if (checkedRows.Count == 0) return;

            foreach (int row in checkedRows)
            {
                for (int line = 0; line < 4; line++)
                {
                    // Unlike Apply_BuiltIn_All, lines are reset even when their text is empty.
                    if (ETB.Data.dSeg[row].Line[line] != null)
                    {
                        ETB.Data.dSeg[row].Line[line].sFontName = null;
                        ETB.Data.dSeg[row].Line[line].iBold = 0;
                        ETB.Data.dSeg[row].Line[line].iItalic = 0;
                    }
                }
                ETB.Data.dSeg[row].iInverse = 0;
            }

            if (checkedRows.Count > 0)
            {
                // The style controls show the last checked row.
                Update_FontStyle(checkedRows.Last());
                // The box ends unchecked, and its CheckedChanged handler runs for each real change
                // of state on the way.
                all_checkBox.Checked = true;
                all_checkBox.Checked = false;
            }
        }
    }
}
