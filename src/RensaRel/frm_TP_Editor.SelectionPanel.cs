/*
 * Keeps an editing panel beside dataGridView1 (header label, text box t_select, combo box
 * c_select, apply button b_select and the Seg length auto controls) in step with which grid cells
 * are selected, and writes edited values back to the cells and through ETB.
 * dataGridView1_SelectionChanged gathers the selected target columns and calls the multi, single
 * or no-selection handler. The single-selection handler dispatches to a per-column handler that
 * fills t_select or c_select from the current cell. b_select_Click reads the chosen value, checks
 * it with ValidateCellValue, writes it to the cell or cells and calls ETB.Update_Data once per
 * touched row. The flags isUpdating, isLoading, isInternalChange and _isBatchUpdating bracket the
 * writes, and several text boxes get keystroke filters and range checks when focus leaves them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZXing;
using System.Management;
using TellaZo;
using Newtonsoft.Json;
using System.IO.Compression;
using GarleDor;

namespace RensaRel
{
    public partial class frm_TP_Editor : Form
    {
        /// <summary>
        /// DataGridView 上のコンボボックス選択変更イベントハンドラ
        /// ここでは「LineN_CharWidth」「LineN_CharSpace」(N = 1～4)
        /// をコンボボックスで選択したときの行更新を行う。
        /// 
        /// 注意:
        /// isUpdating フラグを使い、再帰呼び出しを防ぎます。
        /// </summary>
        private void ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // While ETB.RowsAddedMode is SetLanguage, combo changes are ignored, so no cell is
            // written and no bitmap is redrawn.
            if (ETB.RowsAddedMode == RowsAddedMode.SetLanguage) return;
            // isUpdating is only true between the write and the redraw below, so a
            // SelectedIndexChanged raised during that work returns here instead of writing the
            // cell again.
            if (isUpdating) return;

            // sender が ComboBox かどうか判定
            ComboBox c = sender as ComboBox;
            if (c == null) return;

            // ComboBoxの種類に応じて処理を切り替え
            ComboBox[] widthCombos = { c_Line1_CharWidth, c_Line2_CharWidth, c_Line3_CharWidth, c_Line4_CharWidth };
            ComboBox[] spaceCombos = { c_Line1_CharSpace, c_Line2_CharSpace, c_Line3_CharSpace, c_Line4_CharSpace };

            bool isWidthCombo = Array.IndexOf(widthCombos, c) >= 0;
            bool isSpaceCombo = Array.IndexOf(spaceCombos, c) >= 0;

            // 対象外のComboBoxなら終了
            if (!isWidthCombo && !isSpaceCombo) return;

            // 現在選択中の行インデックスを取得
            DataGridViewRow row = dataGridView1.CurrentRow;
            if (row == null) return;

            // ComboBoxの行番号を取得（0～3）
            int lineIndex = -1;
            // The matching array gives the line number, and the combo kind decides the column
            // suffix.
            if (isWidthCombo)
                lineIndex = Array.IndexOf(widthCombos, c);
            else if (isSpaceCombo)
                lineIndex = Array.IndexOf(spaceCombos, c);

            if (lineIndex == -1) return;

            // テーブルの列名を決める
            string columnName = "";
            // lineIndex is shifted back to one-based for the column name, e.g. index 0 of
            // widthCombos gives "col_Line1_CharWidth".
            if (isWidthCombo)
                columnName = $"col_Line{lineIndex + 1}_CharWidth";
            else
                columnName = $"col_Line{lineIndex + 1}_CharSpace";

            // ComboBoxで選択された値を取得
            string newComboValue = "";
            if (c.SelectedItem != null)
                newComboValue = c.SelectedItem.ToString();

            // A combo with no selected item, or whose item text is empty, leaves the cell as it
            // is.
            if (string.IsNullOrEmpty(newComboValue))
                return;

            // 再帰対策
            isUpdating = true;
            // The finally clears the flag even if Update_Data or Show_p_Bitmap throws, so later
            // combo changes are not ignored.
            try
            {
                // DataGridView上の現在値
                string oldValue = "";
                // A null cell is treated as "", so any real selection counts as a change for an
                // empty cell.
                if (row.Cells[columnName].Value != null)
                    oldValue = row.Cells[columnName].Value.ToString();

                // 値が異なるなら、更新 & 再描画
                if (oldValue != newComboValue)
                {
                    // The cell is written before Update_Data runs, and the bitmap is shown only
                    // after it, because both take the row index and Update_Data reads from the
                    // named column.
                    row.Cells[columnName].Value = newComboValue;
                    ETB.Update_Data(row.Index, columnName);    // セルを更新して計算
                    ETB.Show_p_Bitmap(row.Index);              // 新しいビットマップを表示
                }
            }
            finally
            {
                isUpdating = false;
            }
        }

        /// <summary>
        /// Seg長（前工程 or 共通）のセルを更新する
        /// </summary>
        /// <param name="newValue">入力された値</param>
        private void UpdateSegLengthCells(string newValue)
        {
            // 選択セルに対して処理する
            if (dataGridView1.SelectedCells.Count > 0)
            {
                // Only cells in col_SegLength are written; other selected cells are skipped
                // without a message.
                foreach (DataGridViewCell cell in dataGridView1.SelectedCells)
                {
                    if (cell.OwningColumn.Name == "col_SegLength")
                    {
                        cell.Value = newValue;

                        // データを更新してグリッドに反映
                        if (cell.ColumnIndex >= 2 && cell.RowIndex < dataGridView1.Rows.Count)
                        {
                            ETB.Update_Data(cell.RowIndex, dataGridView1.Columns[cell.ColumnIndex].Name);
                            ETB.Data_2_dataGridView1(cell.RowIndex, cell.OwningColumn.Name);
                        }
                        
                    }
                }
            }
        }

        /// <summary>
        /// Picks the panel layout from the selected target columns, then redraws the preview and
        /// the cut/no-line checkbox for the current cell's row.
        /// </summary>
        private void dataGridView1_SelectionChanged(object sender, EventArgs e)
        {
            // 選択されているセルの列情報を取得
            HashSet<string> selectedColumns = new HashSet<string>();
            List<string> selectedHeaderTexts = new List<string>();

            foreach (DataGridViewCell cell in dataGridView1.SelectedCells)
            {
                // Only columns listed in one of the nine column lists count. The HashSet merges
                // repeats, so three cells of col_Copies count as one column (single selection),
                // while col_Copies plus col_SegLength count as two (multi selection).
                string columnName = cell.OwningColumn.Name;

                // 対象列かどうかをチェック
                if (fontSizeColumns.Contains(columnName)  || charSpaceColumns.Contains(columnName) || charWidthColumns.Contains(columnName) || frameTypeColumns.Contains(columnName) || charHVColumns.Contains(columnName) 
                    || segLengthColumns.Contains(columnName) || copiesColumns.Contains(columnName) || textColumns.Contains(columnName) || charLSColumns.Contains(columnName))
                {
                    selectedColumns.Add(columnName);
                    // Header texts are added once per matching cell, not per column; with a single
                    // column every entry is the same header, so index 0 is used below.
                    selectedHeaderTexts.Add(cell.OwningColumn.HeaderText);
                }
            }

            // Two or more distinct target columns leave no single value type to edit.
            if (selectedColumns.Count > 1)
            {
                // 複数の対象セルが選択された場合
                HandleMultiSelection();
            }
            else if (selectedColumns.Count == 1)
            {
                // 単一の対象セルが選択された場合
                string selectedColumn = null;
                // The set holds exactly one name here; the loop just reads it out.
                foreach (var col in selectedColumns)
                {
                    selectedColumn = col; // 唯一の要素を取得
                }
                HandleSingleSelection(selectedColumn, selectedHeaderTexts[0]);
            }
            else
            {
                // 対象列が選択されていない場合
                HandleNoSelection();

            }

            // リアルタイム更新
            int selectedRowIndex = -1;
            // The preview follows the current cell's row only, even when several rows are
            // selected.
            if (dataGridView1.CurrentCell != null)
            {
                selectedRowIndex = dataGridView1.CurrentCell.RowIndex;
            }
            if (selectedRowIndex >= 0 && selectedRowIndex < dataGridView1.Rows.Count)
            {
                bool hasValidText = false;
                // The bitmap is drawn only if at least one text column of the row holds non-blank
                // text; otherwise the image is cleared and the box repainted.
                foreach (var colName in textColumns)
                {
                    object val = dataGridView1.Rows[selectedRowIndex].Cells[colName].Value;
                    if (val != null && val.ToString().Trim() != "")
                    {
                        hasValidText = true;
                        break;
                    }
                }

                if (hasValidText)
                {
                    ETB.Show_p_Bitmap(selectedRowIndex);
                    p_Bitmap.Visible = true;
                }
                else
                {
                    p_Bitmap.Image = null; // ビットマップをクリアして白い画像
                    p_Bitmap.Refresh();
                }

                // 選択行のカット/罫線無し設定をチェックボックスに反映
                if (dataGridView1.CurrentCell == null) return;
                // The grid row count and the dSeg length are checked separately, so the row index
                // must also fall inside dSeg before its bNoCutNoLine is read.
                if (ETB == null || ETB.Data == null || ETB.Data.dSeg == null) return;
                if (selectedRowIndex < 0 || selectedRowIndex >= ETB.Data.dSeg.Length) return;

                // isLoading is true only while the checkbox is set from
                // dSeg[selectedRowIndex].bNoCutNoLine, marking this change as one made by loading
                // the row.
                isLoading = true; // 読み込み中フラグをON
                c_NoCutNoLine.Checked = ETB.Data.dSeg[selectedRowIndex].bNoCutNoLine;
                isLoading = false; // 読み込み中フラグをOFF
            }
        }



        /// <summary>
        /// 現在のセルの列に応じて t_select などを更新する
        /// </summary>
        private void UpdateTSelectFromCurrentCell()
        {
            // Refreshes the editor for the current cell alone and handles only four column kinds;
            // any other column leaves the panel as it is.
            if (dataGridView1.CurrentCell == null)
                return;

            // Copies
            string columnName = dataGridView1.CurrentCell.OwningColumn.Name;
            if (copiesColumns.Contains(columnName))
                HandleCopies(columnName);
            else if (fontSizeColumns.Contains(columnName))
                HandleFontSize(columnName);
            else if (segLengthColumns.Contains(columnName))
                HandleSegLength(columnName);
            else if (textColumns.Contains(columnName))
                HandleTextLine();
        }

        /// <summary>
        /// 複数の対象セルが選択された場合の処理
        /// </summary>
        private void HandleMultiSelection()
        {
            // The panel stays visible but every input is hidden, so b_select cannot apply a value
            // while the columns differ.
            panel_display.Visible = true;
            I_select.Visible = false;
            t_select.Visible = false;
            b_select.Visible = false;
            c_select.Visible = false;

            c_SegLength_MIN.Visible = false;
            t_SegLength_MIN.Visible = false;
            b_SegLength_MIN.Visible = false;
            l_SegLength_MIN.Visible = false;
            l_SegLength_MIN2.Visible = false;
            // Unchecking here clears the auto Seg length mode shown for an earlier selection.
            c_SegLength_MIN.Checked = false;


            l_AddStringTitle.Visible = false;

        }

        /// <summary>
        /// 対象列が選択されていない場合の処理
        /// </summary>
        private void HandleNoSelection()
        {
            // Hides the same controls as the multi-selection case but leaves panel_display's
            // visibility unchanged.
            I_select.Visible = false;
            t_select.Visible = false;
            b_select.Visible = false;
            c_select.Visible = false;

            c_SegLength_MIN.Visible = false;
            t_SegLength_MIN.Visible = false;
            b_SegLength_MIN.Visible = false;
            l_SegLength_MIN.Visible = false;
            l_SegLength_MIN2.Visible = false;
            c_SegLength_MIN.Checked = false;

            l_AddStringTitle.Visible = false;
        }

        /// <summary>
        /// 単一の対象セルが選択された場合の処理
        /// </summary>
        private void HandleSingleSelection(string selectedColumn, string headerText)
        {
            // 共通処理: パネル表示設定
            if (!panel_display.Visible)
            {
                // The label, text box and apply button are shown first; each column handler then
                // hides or swaps what it does not use.
                panel_display.Visible = true;
            }
            I_select.Visible = true;
            t_select.Visible = true;
            b_select.Visible = true;

            // The label shows the header of the selected column, taken from the first matching
            // cell.
            I_select.Text = headerText;

            AdjustTextboxes();

            // 列ごとの処理
            if (charSpaceColumns.Contains(selectedColumn))
            {
                // The lists are tested in this order and only the first list holding the column is
                // handled.
                HandleCharSpace(selectedColumn);
            }
            else if (charWidthColumns.Contains(selectedColumn))
            {
                HandleCharWidth(selectedColumn);
            }
            else if (charHVColumns.Contains(selectedColumn))
            {
                HandleCharHV(selectedColumn);
            }
            else if (frameTypeColumns.Contains(selectedColumn))
            {
                HandleFrameType(selectedColumn);
            }
            else if (fontSizeColumns.Contains(selectedColumn))
            {
                HandleFontSize(selectedColumn);
            }
            else if (segLengthColumns.Contains(selectedColumn))
            {
                HandleSegLength(selectedColumn);
            }
            else if (copiesColumns.Contains(selectedColumn))
            {
                HandleCopies(selectedColumn);
            }
            else if (charLSColumns.Contains(selectedColumn))
            {
                HandleCharLS(selectedColumn);
            }
            else if (textColumns.Contains(selectedColumn))
            {
                HandleTextLine();
            }
            else
            {
                // 未対応の列の場合
                c_select.Visible = false;

                // With no matching list, t_select stays visible and enabled as plain text entry
                // and the Seg length controls are hidden.
                c_SegLength_MIN.Visible = false;
                t_SegLength_MIN.Visible = false;
                b_SegLength_MIN.Visible = false;
                l_SegLength_MIN.Visible = false;
                l_SegLength_MIN2.Visible = false;
                c_SegLength_MIN.Checked = false;
                t_select.Enabled = true;
            }
        }

        // テキスト列の処理メソッド
        private void HandleTextLine()
        {
            // UIコンポーネントの非表示処理
            I_select.Visible = false;
            // Text columns hide the whole value editor, label included; the row's symbol
            // information is shown instead.
            t_select.Visible = false;
            b_select.Visible = false;
            c_select.Visible = false;

            c_SegLength_MIN.Visible = false;
            t_SegLength_MIN.Visible = false;
            b_SegLength_MIN.Visible = false;
            l_SegLength_MIN.Visible = false;
            l_SegLength_MIN2.Visible = false;
            l_explanation.Visible = false;
            c_SegLength_MIN.Checked = false;
            l_AddStringTitle.Visible = false;

            // 記号構成要素表示の追加
            if (dataGridView1.CurrentCell != null)
            {
                // The row comes from the current cell, so with several rows selected only the
                // current one is shown.
                int rowIndex = dataGridView1.CurrentCell.RowIndex;
                Display_SymbolBaseinfo(rowIndex);
            }
        }

        // 文字間隔の処理メソッド
        private void HandleCharSpace(string selectedColumn)
        {
            // Character spacing is chosen from a fixed list, so the combo box replaces the text
            // box.
            c_select.Visible = true;
            t_select.Visible = false;

            // Items are cleared first so that switching between columns does not pile up options.
            c_select.Items.Clear();
                                    
            // Options pass through sLang, so the lookup in SelectComboBoxValueFromCurrentCell
            // finds the cell value only if the cell holds the translated text.
            c_select.Items.Add(Zenvorix_Language.sLang("0.00 mm"));
            c_select.Items.Add(Zenvorix_Language.sLang("0.25 mm"));
            c_select.Items.Add(Zenvorix_Language.sLang("0.50 mm"));
            c_select.Items.Add(Zenvorix_Language.sLang("0.75 mm"));
            c_select.Items.Add(Zenvorix_Language.sLang("CharSpace_Foreign"));

            // This has to run after the items are filled, because it looks the cell value up in
            // c_select.Items.
            SelectComboBoxValueFromCurrentCell(); // 共通メソッド（後述）

            l_explanation.Visible = false;
            l_AddStringTitle.Visible = false;


            c_SegLength_MIN.Visible = false;
            t_SegLength_MIN.Visible = false;
            b_SegLength_MIN.Visible = false;
            l_SegLength_MIN.Visible = false;
            l_SegLength_MIN2.Visible = false;
            c_SegLength_MIN.Checked = false;

        }


        // LSを作成するメソッド
        private void HandleCharLS(string selectedColumn)
        {
            c_select.Visible = true;
            t_select.Visible = false;

            c_select.Items.Clear();

            // These options are not passed through sLang, so a cell matches only on the literal
            // text, e.g. "0 mm" but not "0.00 mm".
            c_select.Items.Add("0 mm");
            c_select.Items.Add("0.25 mm");
            c_select.Items.Add("0.50 mm");
            c_select.Items.Add("0.75 mm");


            SelectComboBoxValueFromCurrentCell(); // 共通メソッド（後述）

            l_explanation.Visible = false;
            l_AddStringTitle.Visible = false;

            c_SegLength_MIN.Visible = false;
            t_SegLength_MIN.Visible = false;
            b_SegLength_MIN.Visible = false;
            l_SegLength_MIN.Visible = false;
            l_SegLength_MIN2.Visible = false;
            c_SegLength_MIN.Checked = false;
        }

        // 文字幅の処理メソッド
        private void HandleCharWidth(string selectedColumn)
        {
            c_select.Visible = true;
            t_select.Visible = false;

            // コンボボックスを初期化し、選択肢を追加
            c_select.Items.Clear();

            // Width options are percentages; a cell value outside this list selects "75%", the
            // first item.
            c_select.Items.Add(Zenvorix_Language.sLang("75%"));
            c_select.Items.Add(Zenvorix_Language.sLang("100%"));
            c_select.Items.Add(Zenvorix_Language.sLang("150%"));

            SelectComboBoxValueFromCurrentCell(); // 共通メソッド（後述）

            l_explanation.Visible = false;
            l_AddStringTitle.Visible = false;

            c_SegLength_MIN.Visible = false;
            t_SegLength_MIN.Visible = false;
            b_SegLength_MIN.Visible = false;
            l_SegLength_MIN.Visible = false;
            l_SegLength_MIN2.Visible = false;
            c_SegLength_MIN.Checked = false;


        }

        // コンボボックスの選択状態を DataGridView の現在値から設定する
        private void SelectComboBoxValueFromCurrentCell()
        {
            // The cell value is found by its text in the item list; a value not in the list, or an
            // empty cell, selects item 0. For example a width cell holding "125%" selects the
            // first width option. Nothing is written to the cell here; that happens in
            // b_select_Click.
            if (dataGridView1.CurrentCell != null && dataGridView1.CurrentCell.Value != null)
            {
                string currentValue = dataGridView1.CurrentCell.Value.ToString();
                int index = c_select.Items.IndexOf(currentValue);
                c_select.SelectedIndex = (index >= 0) ? index : 0;
            }
            else
            {
                c_select.SelectedIndex = 0;
            }
        }
        

        // 文字HVの処理メソッド
        private void HandleCharHV(string selectedColumn)
        {
            // This handler leaves the Seg length controls as they were.
            c_select.Visible = true;
            t_select.Visible = false;

            l_explanation.Visible = false;
            l_AddStringTitle.Visible = false;

            // コンボボックスを初期化し、選択肢を追加
            c_select.Items.Clear();

            c_select.Items.Add(Zenvorix_Language.sLang("CharHV_Horizontal"));
            c_select.Items.Add(Zenvorix_Language.sLang("CharHV_VerticalType1"));
            c_select.Items.Add(Zenvorix_Language.sLang("CharHV_VerticalType2"));

            // Same lookup as SelectComboBoxValueFromCurrentCell, with item 0 as the fallback.
            if (dataGridView1.CurrentCell != null && dataGridView1.CurrentCell.Value != null)
            {
                string currentValue = dataGridView1.CurrentCell.Value.ToString();
                int index = c_select.Items.IndexOf(currentValue);
                c_select.SelectedIndex = (index >= 0) ? index : 0;
            }
            else
            {
                c_select.SelectedIndex = 0;
            }
        }

        // 罫線の処理メソッド
        private void HandleFrameType(string selectedColumn)
        {
            // This handler leaves l_AddStringTitle and the Seg length controls as they were.
            c_select.Visible = true;
            t_select.Visible = false;

            l_explanation.Visible = false;

            // コンボボックスを初期化し、選択肢を追加
            c_select.Items.Clear();

            c_select.Items.Add(Zenvorix_Language.sLang("FrameType_None"));
            c_select.Items.Add(Zenvorix_Language.sLang("FrameType_UnderLine"));
            c_select.Items.Add(Zenvorix_Language.sLang("FrameType_Square"));
            c_select.Items.Add(Zenvorix_Language.sLang("FrameType_Roundedbox"));
            c_select.Items.Add(Zenvorix_Language.sLang("FrameType_CutCornerBox"));
            c_select.Items.Add(Zenvorix_Language.sLang("FrameType_DoubleArrowFrame"));
            c_select.Items.Add(Zenvorix_Language.sLang("FrameType_RightArrowBox"));
            c_select.Items.Add(Zenvorix_Language.sLang("FrameType_LeftArrowBox"));

            // A frame value not found among the eight options selects the first, FrameType_None.
            if (dataGridView1.CurrentCell != null && dataGridView1.CurrentCell.Value != null)
            {
                string currentValue = dataGridView1.CurrentCell.Value.ToString();
                int index = c_select.Items.IndexOf(currentValue);
                c_select.SelectedIndex = (index >= 0) ? index : 0;
            }
            else
            {
                c_select.SelectedIndex = 0;
            }
        }

        // フォントサイズの処理メソッド
        private void HandleFontSize(string selectedColumn)
        {
            // The upper size limit is 7, or 9 when every font size cell involved has a PC font
            // name; only the explanation text depends on it here.
            int iFontMax = 7;

            // Ctrl 複数選択で、かつ選択列がフォントサイズ列なら、全セルのフォントがPCフォントかチェック
            if (dataGridView1.SelectedCells.Count > 1)
            {
                // In multi-selection t_select is not filled, since the cells may hold different
                // sizes.
                bool bAllSameFont = true;
                foreach (DataGridViewCell cell in dataGridView1.SelectedCells)
                {
                    string colName = cell.OwningColumn.Name;
                    // Only cells from col_LineN_FontSize columns are checked; other selected cells
                    // are skipped.
                    if (colName.StartsWith("col_Line") && colName.Contains("_FontSize"))
                    {
                        int rowIndex = cell.RowIndex;
                        int lineIndex = int.Parse(colName.Substring(8, 1)) - 1;

                        // 行・行番号の範囲をチェックしてフォント名を取得
                        string fontName = "";
                        // If any guard fails, fontName stays empty and the cell counts as a non-PC
                        // font.
                        if (ETB.Data != null && ETB.Data.dSeg != null && rowIndex >= 0 && rowIndex < ETB.Data.dSeg.Length
                            && ETB.Data.dSeg[rowIndex] != null && ETB.Data.dSeg[rowIndex].Line != null
                            && lineIndex >= 0 && lineIndex < ETB.Data.dSeg[rowIndex].Line.Length
                            && ETB.Data.dSeg[rowIndex].Line[lineIndex] != null)
                        {
                            fontName = ETB.Data.dSeg[rowIndex].Line[lineIndex].sFontName;
                        }

                        // One cell without a font name is enough: the flag drops and the loop
                        // stops. With three cells where the second is empty, the limit is 7.
                        if (string.IsNullOrEmpty(fontName))
                        {
                            bAllSameFont = false;
                            break;
                        }
                    }
                }
                // PCフォントでないセルが一つでもあれば 7
                iFontMax = bAllSameFont ? 9 : 7;
            }
            else
            {
                // 単一選択時
                if (dataGridView1.CurrentCell != null && dataGridView1.CurrentCell.Value != null)
                {
                    t_select.Text = dataGridView1.CurrentCell.Value.ToString();
                }
                else
                {
                    t_select.Text = "0";
                }

                
                // The single-selection path uses the current row, or -1 if there is none.
                int rIndex = (dataGridView1.CurrentRow != null)
                    ? dataGridView1.CurrentRow.Index
                    : -1;
                int lIndex = -1;
                // 選択中の列名から行の番号(0始まり)を取り出す
                for (int i = 1; i <= 4; i++)
                {
                    // The column name must match exactly; no match leaves lIndex at -1, so
                    // fontName stays empty and the limit is 7.
                    if (selectedColumn == "col_Line" + i.ToString() + "_FontSize")
                    {
                        lIndex = i - 1;
                        break;
                    }
                }

                string fontName = "";
                if (ETB.Data != null && ETB.Data.dSeg != null && rIndex >= 0 && rIndex < ETB.Data.dSeg.Length
                    && ETB.Data.dSeg[rIndex] != null && ETB.Data.dSeg[rIndex].Line != null
                    && lIndex >= 0 && lIndex < ETB.Data.dSeg[rIndex].Line.Length
                    && ETB.Data.dSeg[rIndex].Line[lIndex] != null)
                {
                    fontName = ETB.Data.dSeg[rIndex].Line[lIndex].sFontName;
                }

                iFontMax = string.IsNullOrEmpty(fontName) ? 7 : 9;
            }

            // The explanation label gives the range that ValidateCellValue later enforces for the
            // same limit.
            if (iFontMax == 7)
            {
                l_explanation.Text = Zenvorix_Language.sLang("FontSizeRange");
            }
            else
            {   // PCフォント
                l_explanation.Text = Zenvorix_Language.sLang("FontSizeRange_PC");
            }


            t_select.Enabled = true;
            l_explanation.Visible = true;
            c_select.Visible = false;

            c_SegLength_MIN.Visible = false;
            t_SegLength_MIN.Visible = false;
            b_SegLength_MIN.Visible = false;
            l_SegLength_MIN.Visible = false;
            l_SegLength_MIN2.Visible = false;
            c_SegLength_MIN.Checked = false;

            l_AddStringTitle.Visible = false;
            l_explanation.Refresh();
        }

        // Seg長の処理メソッド
        private void HandleSegLength(string selectedColumn)
        {
            // 自動モードのチェックを外して表示
            c_SegLength_MIN.Checked = false;
            // The editor always opens in manual mode, with the auto checkbox shown but unchecked.
            c_SegLength_MIN.Visible = true;
            l_SegLength_MIN.Visible = true;
            l_SegLength_MIN2.Visible = false;
            l_explanation.Visible = false;
            l_AddStringTitle.Visible = false;

            c_select.Visible = false;
            t_select.Enabled = true;

            // テキストボックスの値を現在の行に合わせて更新
            if (dataGridView1.CurrentCell != null &&
                dataGridView1.CurrentCell.OwningColumn.Name == "col_SegLength" &&
                dataGridView1.CurrentCell.Value != null)
            {
                // The text box shows the cell value only when the current cell really is
                // col_SegLength; otherwise it starts at "20".
                t_select.Text = dataGridView1.CurrentCell.Value.ToString();
            }
            else
            {
                // 初期値として "20" を設定
                t_select.Text = "20";
            }
        }

        // 部数処理メソッド
        private void HandleCopies(string selectedColumn)
        {
            
            // The cell value is used only when the current cell is col_Copies; otherwise "2" is
            // shown.
            if (dataGridView1.CurrentCell != null && dataGridView1.CurrentCell.Value != null &&
                dataGridView1.CurrentCell.OwningColumn.Name == "col_Copies")
            {
                t_select.Text = dataGridView1.CurrentCell.Value.ToString();
            }
            else
            {
                t_select.Text = "2";
            }

            t_select.Enabled = true;
            l_explanation.Visible = true;
            // The range text given here matches the 1 to 999 check in ValidateCellValue.
            l_explanation.Text = Zenvorix_Language.sLang("CopiesRange");

            c_select.Visible = false;

            c_SegLength_MIN.Visible = false;
            t_SegLength_MIN.Visible = false;
            b_SegLength_MIN.Visible = false;
            l_SegLength_MIN.Visible = false;
            l_SegLength_MIN2.Visible = false;
            c_SegLength_MIN.Checked = false;

            l_AddStringTitle.Visible = false;
            l_explanation.Refresh();
        }

        // 印刷範囲の表示を切り替えるイベントハンドラ
        private void r_print_CheckedChanged(object sender, EventArgs e)
        {
            if (r_print_range.Checked)
            {
                // Choosing a print range shows the start and end boxes and fills them from the
                // grid's row count.
                l_start.Visible = true;
                t_start.Visible = true;
                l_end.Visible = true;
                t_end.Visible = true;

                // dataGridView1 における実際の行数を確認
                int rowCount = dataGridView1.Rows.Count;
                // With more than one row the range covers 1 to rowCount - 1; for example 5 grid
                // rows give 1 to 4. One row gives 0 to 0, and an empty grid leaves both boxes
                // unchanged.
                if (rowCount > 1)
                {
                    t_start.Text = "1";
                    t_end.Text = (rowCount - 1).ToString();
                }
                else if (rowCount == 1)
                {
                    t_start.Text = "0";
                    t_end.Text = "0";
                }
            }
            else
            {
                // Leaving range mode hides the boxes but keeps their text.
                l_start.Visible = false;
                t_start.Visible = false;
                l_end.Visible = false;
                t_end.Visible = false;
            }
        }


        // 数値のみの入力を強制するイベントハンドラ
        private void t_Sets_KeyPress(object sender, KeyPressEventArgs e)
        {
            // 数字（0-9）またはバックスペースキーの入力を許可
            if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar))
            {
                // Control characters such as Backspace pass; every other non-digit key is dropped.
                e.Handled = true; // 入力をキャンセル
            }
        }

        // フォーカスが外れた時に値を確認するイベントハンドラ
        private void t_Sets_Leave(object sender, EventArgs e)
        {
            // The whole text is checked again when focus leaves: 1 to 99 is kept. Anything else,
            // including empty text, resets to "1", warns and keeps focus in the box.
            if (int.TryParse(t_Sets.Text, out int value))
            {
                if (value < 1 || value > 99)
                {
                    t_Sets.Text = "1";
                    MessageBox.Show(Zenvorix_Language.sLang("Error_Sets"), Zenvorix_Language.sLang("Error"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    t_Sets.Focus();  // フォーカスを t_Sets に戻す
                    t_Sets.SelectAll();  // カーソルを強制現在の数字全体を選択状態に設定
                }
            }
            else
            {
                t_Sets.Text = "1";
                MessageBox.Show(Zenvorix_Language.sLang("VaildValue"), Zenvorix_Language.sLang("Error"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                t_Sets.Focus();  // フォーカスを t_Sets に戻す
                t_Sets.SelectAll();  // カーソルを強制現在の数字全体を選択状態に設定
            }
        }



        // 数値のみの入力を強制するイベントハンドラ
        private void t_Compensation_KeyPress(object sender, KeyPressEventArgs e)
        {
            // 数字（0-9）またはバックスペースキーの入力を許可
            if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && e.KeyChar != '-')
            {
                // Digits, control keys and '-' pass here; the rule below limits '-' further.
                e.Handled = true; // 入力をキャンセル
            }

            // '-'は先頭のみ許可
            if (e.KeyChar == '-' && (((TextBox)sender).SelectionStart != 0 || ((TextBox)sender).Text.Contains("-")))
            {
                // '-' is refused unless the caret is at position 0 and the text has no '-' yet,
                // e.g. typing '-' after "12" is dropped.
                e.Handled = true;
            }
        }

        // フォーカスが外れた時に値を確認するイベントハンドラ
        private void t_Compensation_Leave(object sender, EventArgs e)
        {
            // Empty text or a lone "-" silently becomes 0; a number must be within -30 to 30, so
            // "-31" resets to 0 with a warning and refocuses the box.
            string text = t_Compensation.Text.Trim();
            // 空文字または '-' の場合は 0 にする
            if (text == "" || text == "-")
            {
                t_Compensation.Text = "0";
            }
            else if (int.TryParse(text, out int value))
            {
                if (value < -30 || value > 30)
                {
                    t_Compensation.Text = "0";
                    MessageBox.Show(Zenvorix_Language.sLang("Error_Compensation"), Zenvorix_Language.sLang("Error"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    t_Compensation.Focus();
                    t_Compensation.SelectAll();
                }
            }
            else
            {
                t_Compensation.Text = "0";
                MessageBox.Show(Zenvorix_Language.sLang("VaildValue"), Zenvorix_Language.sLang("Error"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                t_Compensation.Focus();
                t_Compensation.SelectAll();
            }
        }


        /// <summary>
        /// Applies the panel's value: the combo's selected item when the combo is visible and has a
        /// selection, otherwise the trimmed t_select text, otherwise null.
        /// </summary>
        private void b_select_Click(object sender, EventArgs e)
        {
            // 決定された値を取得
            var selectedValue = (c_select.Visible && c_select.SelectedIndex != -1) ? c_select.SelectedItem.ToString() :
                                (!string.IsNullOrEmpty(t_select.Text)) ? t_select.Text.Trim() : null;

            // With no value, only the text box is cleared and no cell changes.
            if (selectedValue == null)
            {
                t_select.Clear();
            }
            else
            {
                // 複数セル選択のチェック
                if (dataGridView1.SelectedCells.Count > 1)
                {
                    // バッチ更新フラグを設定し、レイアウト中断
                    _isBatchUpdating = true;
                    // _isBatchUpdating and the suspended layout cover the whole multi-cell write
                    // and are restored on both the error path and the success path.
                    dataGridView1.SuspendLayout();

                    // 今回更新が必要な行インデックスを格納するセット
                    var updatedRowIndices = new HashSet<int>();

                    // The first selected cell's column decides the validation and is the column
                    // passed to Update_Data for every row, while every selected cell is written
                    // with the value.
                    string selectedColumnName = dataGridView1.SelectedCells[0].OwningColumn.Name;

                    // バリデーション（ループ前に一度だけ）
                    string errorMessage = ValidateCellValue(selectedColumnName, selectedValue);
                    // On a validation error no cell is written; the message is shown and the batch
                    // state is undone.
                    if (errorMessage != null)
                    {
                        MessageBox.Show(errorMessage);
                        _isBatchUpdating = false;
                        dataGridView1.ResumeLayout();
                    }
                    else
                    {
                        // 選択されている全セルに新しい値を一括代入（データ更新は行わず）
                        foreach (DataGridViewCell cell in dataGridView1.SelectedCells)
                        {
                                // Rows go into a HashSet, so a row with several selected cells is
                                // recalculated once.
                                cell.Value = selectedValue;
                                updatedRowIndices.Add(cell.RowIndex);

                            // チェックボックスの状態をリセットする処理
                            var otherCell = dataGridView1.Rows[cell.RowIndex].Cells["col_CheckBox"];
                            // Each touched row's col_CheckBox is cleared if it was ticked.
                            if (Convert.ToBoolean(otherCell.Value))
                            {
                                otherCell.Value = false;
                            }
                            
                        }

                        // 更新対象の行について、1回だけデータ更新・再計算
                        foreach (int rowIndex in updatedRowIndices)
                        {
                            // Recalculation runs only after all cells hold the new value.
                            ETB.Update_Data(rowIndex, selectedColumnName);
                        }

                        // バッチ更新終了、レイアウト再開
                        _isBatchUpdating = false;
                        dataGridView1.ResumeLayout();
                        // Refresh after ResumeLayout repaints the grid once for the whole batch.
                        dataGridView1.Refresh();
                    }
                }
                else {
                    // 単一セル選択
                    DataGridViewCell currentCell = dataGridView1.CurrentCell;
                    // A single edit targets CurrentCell, not SelectedCells[0], and uses that
                    // cell's own column for validation and Update_Data.
                    if (currentCell != null)
                    {
                        string columnName = currentCell.OwningColumn.Name;

                        // バリデーション
                        string errorMessage = ValidateCellValue(columnName, selectedValue);
                        if (errorMessage != null)
                        {
                            MessageBox.Show(errorMessage);
                            // After an error the cell keeps its old value and the text box is
                            // emptied.
                            t_select.Clear();
                        }
                        else
                        {
                            currentCell.Value = selectedValue;
                            ETB.Update_Data(currentCell.RowIndex, currentCell.OwningColumn.Name);
                        }
                    }
                }
            }
        }

        private void c_SegLength_MIN_CheckedChanged(object sender, EventArgs e)
        {
            // isInternalChange stops a CheckedChanged raised during this handler's own cell writes
            // and its call to b_select_Click from running the handler again.
            if (isInternalChange) return; // 内部変更中はスキップ
            isInternalChange = true;  // 内部変更開始

            try
            {
                // The finally resumes layout and clears the flag even if an ETB call throws.
                dataGridView1.SuspendLayout(); // 再描画を停止

                if (c_SegLength_MIN.Checked)
                {
                    // Checking the box switches to automatic Seg length: the minimum length editor
                    // is shown and the manual editor is locked.
                    isAutoMode = true;
                    // 自動モード処理
                    t_SegLength_MIN.Visible = true;
                    b_SegLength_MIN.Visible = true;
                    l_SegLength_MIN.Visible = true;
                    l_SegLength_MIN2.Visible = true;
                    l_SegLength_MIN.Text = Zenvorix_Language.sLang("SegLengthRange");

                    // KeyPressイベントの登録を一度だけ行う
                    if (!isKeyPressEventRegistered)
                    {
                        // The same filter is attached to t_SegLength_MIN and t_select;
                        // isKeyPressEventRegistered stops later checks from attaching it again,
                        // which would run it twice per key.
                        t_SegLength_MIN.KeyPress += t_SegLength_MIN_KeyPress;
                        t_select.KeyPress += t_SegLength_MIN_KeyPress;
                        isKeyPressEventRegistered = true; // 登録済みフラグをON
                    }

                    // iSLMIN is held in tenths of a millimetre; values below 50, zero and
                    // negatives included, show as 5.0, and 123 shows as "12.3".
                    int temp = ETB.Data.iSLMIN;
                    if (temp <= 0 || temp < 50) temp = 50;  // 5.0mm未満の場合、50を返す
                    t_SegLength_MIN.Text = (temp / 10.0).ToString("N1");  // iSLMINを表示用に変換

                    // Both manual inputs are disabled while auto mode is on; manual mode turns
                    // them back on.
                    t_select.Enabled = false;
                    b_select.Enabled = false;

                    // 選択セルの記号間隔を「自動」に設定
                    string autoValue = "0";

                    // 複数選択されたセルを一括更新する処理
                    if (dataGridView1.SelectedCells.Count > 1)
                    {
                        // バッチ更新フラグを設定
                        _isBatchUpdating = true;

                        // 更新対象の行インデックスを格納するセット
                        var updatedRowIndices = new HashSet<int>();

                        // 複数選択されたセルの値を "自動" に設定
                        foreach (DataGridViewCell cell in dataGridView1.SelectedCells)
                        {
                            // The auto value "0" is written without ValidateCellValue; it would
                            // pass there anyway, since 0 lies outside the refused 1 to below-5
                            // band.
                            string colName = cell.OwningColumn.Name;
                            // Every selected cell is set to "0" whatever its column, and each row
                            // is then recalculated against "col_SegLength".
                            cell.Value = autoValue;

                            updatedRowIndices.Add(cell.RowIndex);

                            // チェックボックスの状態をリセットする処理
                            var otherCell = dataGridView1.Rows[cell.RowIndex].Cells["col_CheckBox"];
                            if (Convert.ToBoolean(otherCell.Value))
                            {
                                otherCell.Value = false;
                            }
                        }

                        // 更新対象の行について、1回だけデータ更新・再計算
                        foreach (int rowIndex in updatedRowIndices)
                        {
                            // One recalculation per row, after all cells are written.
                            ETB.Update_Data(rowIndex, "col_SegLength");
                        }

                        // バッチ更新終了
                        _isBatchUpdating = false;
                    }
                    else
                    {
                        // 単一セル選択時
                        DataGridViewCell currentCell = dataGridView1.CurrentCell;
                        if (currentCell != null)
                        {
                            string columnName = currentCell.OwningColumn.Name;
                            // A single edit passes the current cell's own column name to
                            // Update_Data.
                            currentCell.Value = autoValue; // "自動"を反映

                            ETB.Update_Data(currentCell.RowIndex, columnName);
                        }
                    }
                }
                else
                {
                    // 手動モード
                    isAutoMode = false;

                    // Leaving auto mode applies 20.0 through the button's click handler, so
                    // the change is validated and written to the selected cell or cells. The
                    // handler is called directly: b_select is still disabled here, and
                    // PerformClick does nothing while it is.
                    t_select.Text = "20.0";
                    b_select_Click(b_select, EventArgs.Empty);

                    // The minimum length editor is hidden only after the manual value has been
                    // applied.
                    t_SegLength_MIN.Visible = false;
                    b_SegLength_MIN.Visible = false;
                    l_SegLength_MIN2.Visible = false;
                    t_select.Enabled = true;
                    b_select.Enabled = true;
                    // The label goes back to its manual-mode text.
                    l_SegLength_MIN.Text = Zenvorix_Language.sLang("l_SegLength_MIN");
                }
            }
            finally
            {
                dataGridView1.ResumeLayout(); // 再描画を再開
                isInternalChange = false;  // 内部変更終了
            }
        }

        private void b_SegLength_MIN_Click(object sender, EventArgs e)
        {
            // 記号間隔の最小値を変更
            if (double.TryParse(t_SegLength_MIN.Text, out double inputValue))
            {
                // Accepts 5 to 300 mm and stores tenths as UInt16: 12.3 becomes 123 and 300
                // becomes 3000. Text that does not parse does nothing and shows no message.
                if (inputValue >= 5 && inputValue <= 300)
                {
                    ETB.Data.iSLMIN = Convert.ToUInt16(inputValue * 10);
                    // The new minimum is stored first, then the two recalculation calls run, then
                    // the print panel is redrawn.
                    ETB.Set_ReCalc_Violation_forUpdate_iSegLengthMin();
                    ETB.ReCalc_Violation_if_NONE();
                    ETB.Reflash_panel_print();     // 再描画
                }
                else
                {
                    MessageBox.Show(Zenvorix_Language.sLang("SegLengthRange"), Zenvorix_Language.sLang("Error"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // Out-of-range input shows the range message and resets the box to "5" without
                    // changing iSLMIN.
                    t_SegLength_MIN.Text = "5";
                }
            }
        }

        private void t_SegLength_MIN_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Digits, control keys and '.' pass.
            if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && e.KeyChar != '.')
            {
                e.Handled = true; // 入力をキャンセル
            }

            // A '.' is dropped when the text already holds one, so at most one decimal point can
            // be typed.
            if (e.KeyChar == '.' && ((TextBox)sender).Text.Contains("."))
            {
                e.Handled = true; // 2つ目の小数点を禁止
            }
        }

        /// <summary>
        /// Returns null when the value is acceptable, otherwise a localized message. Columns other
        /// than font size, Seg length and copies always pass.
        /// </summary>
        private string ValidateCellValue(string columnName, string newValue)
        {
            // Fontサイズの範囲チェック
            if (columnName.Contains("FontSize"))
            {
                // The translated "Auto" text is accepted as is for font size.
                if (newValue == Zenvorix_Language.sLang("Auto"))
                {
                    return null;
                }

                // A value that is not an integer, e.g. "6.5", gets the non-PC range message.
                if (!int.TryParse(newValue, out int fontSize))
                {
                    return Zenvorix_Language.sLang("FontSizeRange");
                }

                // 範囲チェック
                // 複数列選択時なら、すべて PC フォントかチェック
                int iFontMax = 7;
                if (dataGridView1.SelectedCells.Count > 1)
                {
                    // With several selected cells, the limit comes from GetMaxFontSizeForCells
                    // over the whole selection.
                    iFontMax = GetMaxFontSizeForCells(dataGridView1.SelectedCells);
                }
                else
                {
                    int rowIndex = -1;
                    if (dataGridView1.CurrentRow != null)
                        rowIndex = dataGridView1.CurrentRow.Index;
                    // A single edit with no current row is refused.
                    if (rowIndex < 0)
                        return Zenvorix_Language.sLang("FontSizeRange");
                    // As in HandleFontSize, the digit after "col_Line" gives the line;
                    // "col_Line4_FontSize" gives lineIndex 3.
                    int lineIndex = int.Parse(columnName.Substring(8, 1)) - 1;
                    string fontName = "";
                    if (ETB.Data != null && ETB.Data.dSeg != null && rowIndex >= 0 && rowIndex < ETB.Data.dSeg.Length
                        && ETB.Data.dSeg[rowIndex] != null && ETB.Data.dSeg[rowIndex].Line != null
                        && lineIndex >= 0 && lineIndex < ETB.Data.dSeg[rowIndex].Line.Length
                        && ETB.Data.dSeg[rowIndex].Line[lineIndex] != null)
                    {
                        fontName = ETB.Data.dSeg[rowIndex].Line[lineIndex].sFontName;
                    }
                    iFontMax = string.IsNullOrEmpty(fontName) ? 7 : 9;
                }
                // Valid sizes run from 0 to the limit: 8 is refused with a non-PC font and
                // accepted with a PC font, and 10 is refused with the PC range message.
                if (fontSize < 0 || fontSize > iFontMax)
                {
                    if (iFontMax == 7)
                    {
                        return Zenvorix_Language.sLang("FontSizeRange");
                    }
                    if (iFontMax == 9)
                    {
                        return Zenvorix_Language.sLang("FontSizeRange_PC");
                    }
                }
            }

            // Seg長のバリデーション
            else if (columnName == "col_SegLength")
            {
                // 「自動」の場合はスキップ
                if (newValue == Zenvorix_Language.sLang("Auto"))
                {
                    return null;
                }

                // Accepted Seg lengths are 0 to below 1, or 5 to 300: 0 and 0.5 pass, 3 and 4.99
                // are refused, and so are negatives and 300.1.
                if (!double.TryParse(newValue, out double value) || value < 0 || value > 300 || value >= 1 && value < 5)
                {
                    return Zenvorix_Language.sLang("l_SegLength_MIN");
                }
                // 0.1mm 単位に丸める
                value = Math.Round(value, 1);
            }

            // Copiesのバリデーション
            else if (columnName == "col_Copies")
            {
                // Copies must be a whole number from 1 to 999; "0" or "1000" gets the CopiesRange
                // message.
                if (!int.TryParse(newValue, out int copies) || copies < 1 || copies > 999)
                {
                    return Zenvorix_Language.sLang("CopiesRange");
                }
            }
            return null; // エラーなし
        }
    }
}
