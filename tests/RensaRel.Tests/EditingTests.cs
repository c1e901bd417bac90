/*
 * Edits rows through the editor's grid the way typing does and checks the document as Save would
 * write it. Edit puts a text cell into edit mode, lets a lambda type or press toolbar actions, and
 * commits the cell. EditorWithRows builds rows by typing into the grid's trailing new row, and
 * Saved writes the document with FileSave_Json and returns its SG array. Each test starts from
 * DocumentTests.NewEditor. Tests that change the shared frm_Main.Preference restore it in finally,
 * and MessageBoxCloser swallows the message boxes.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GarleDor;
using Newtonsoft.Json.Linq;
using RensaRel;
using Xunit;

namespace RensaRel.Tests
{
    /// <summary>
    /// Editing rows through the editor's grid as a user does: the current cell, the grid's own
    /// edit, the editing text box, the commit; the document as Save writes it.
    /// </summary>
    public class EditingTests
    {
        /// <summary>
        /// Finds the grid anywhere in the editor's control tree, nested panels included.
        /// </summary>
        static DataGridView Grid(frm_TP_Editor editor) => (DataGridView)editor.Controls.Find("dataGridView1", true)[0];

        /// <summary>
        /// Puts the caret at the end of a line 1 cell in edit mode, runs what is typed there, then
        /// commits the cell.
        /// </summary>
        static void Edit(DataGridView grid, int row, System.Action<TextBox> type)
        {
            grid.CurrentCell = grid.Rows[row].Cells["col_Line1_Text"];
            // BeginEdit(false) opens the editor without selecting its text, so the caret can be
            // placed before anything is typed.
            grid.BeginEdit(false);
            TextBox tb = (TextBox)grid.EditingControl;
            // Moving the caret to the end makes SelectedText in a lambda append rather than
            // replace.
            tb.Select(tb.Text.Length, 0);
            type(tb);
            // Committing runs the editor's cell handlers, which copy the cell into ETB.Data;
            // without it the segments would not change.
            grid.EndEdit();
        }

        /// <summary>
        /// A new editor with each text typed into its new row in turn.
        /// </summary>
        static frm_TP_Editor EditorWithRows(params string[] texts)
        {
            frm_TP_Editor editor = DocumentTests.NewEditor();
            DataGridView grid = Grid(editor);
            // Each text goes into the last row, the new row; committing it makes a segment and a
            // fresh new row, so two texts leave three grid rows.
            foreach (string text in texts) Edit(grid, grid.Rows.Count - 1, tb => tb.Text = text);
            return editor;
        }

        static JArray Saved(frm_TP_Editor editor)
        {
            // With null text TempFile creates only the directory and returns the path, and the
            // save then writes the file there.
            string path = DocumentTests.TempFile("s.ETB", null);
            editor.ETB.FileSave_Json(path, true);
            // SG holds one entry per segment, in grid order.
            return (JArray)JObject.Parse(File.ReadAllText(path))["SG"];
        }

        [Fact]
        public void Rows_typed_into_the_new_row_become_segments_and_are_saved()
        {
            frm_TP_Editor editor = EditorWithRows("ABC", "DEF");
            DataGridView grid = Grid(editor);

            // Two rows and the next new row; the editor's defaults in the other cells.
            Assert.Equal(3, grid.Rows.Count);
            // Row 1 was filled only by typing its text, so these are the editor's defaults: size
            // 4, 20.0 mm and 2 copies.
            Assert.Equal(new[] { "4", "20.0", "2" }, new[] { "col_Line1_FontSize", "col_SegLength", "col_Copies" }.Select(c => grid.Rows[1].Cells[c].Value.ToString()));
            JArray sg = Saved(editor);
            Assert.Equal(new[] { "ABC\n\n\n\n\n", "DEF\n\n\n\n\n" }, sg.Select(s => (string)s["TX"]));
            // SL stores the length in tenths of a millimetre, so 20.0 becomes 200; MU holds the 2
            // copies.
            Assert.Equal(new[] { 200, 2 }, new[] { (int)sg[1]["SL"], (int)sg[1]["MU"] });
        }

        [Fact]
        public void Marks_written_by_the_edit_box_survive_the_commit()
        {
            frm_TP_Editor editor = EditorWithRows("X", "CB-");
            DataGridView grid = Grid(editor);

            // Toolbar 10 (superscript), then 23 typed.
            Edit(grid, 0, tb => { editor.ApplySuperscript(true); tb.SelectedText = "23"; });
            // Toolbar 8: the sequence-number dialog, 1 to 5 step 2.
            Edit(grid, 1, tb => SubmitSequence(editor, "1", "5", "2"));

            JArray sg = Saved(editor);
            Assert.Equal("X23\n\n\n\n\n", (string)sg[0]["TX"]);
            // TA has one character per character of TX, line breaks included: "X23" plus five
            // breaks makes 8, with U under 2 and 3.
            Assert.Equal("-UU-----", (string)sg[0]["TA"]);
            Assert.Equal("CB-N\n\n\n\n\n", (string)sg[1]["TX"]);
            // The dialog puts N at the caret after "CB-", and the N is marked N in TA.
            Assert.Equal("---N-----", (string)sg[1]["TA"]);
            // The counter fields come from the dialog: start 1, end 5 and step 2, with counter
            // type 2.
            Assert.Equal(new[] { "2", "1", "5", "2" }, new[] { "CN", "CA", "CZ", "CSTP" }.Select(k => (string)sg[1][k]));
        }

        // Toolbar 8: the sequence-number dialog, submitted with these values.
        static frm_SeqNum SubmitSequence(frm_TP_Editor editor, string start, string end, string step = null)
        {
            frm_SeqNum dlg = new frm_SeqNum(editor);
            dlg.Show();
            dlg.Controls.Find("t_string_start", true)[0].Text = start;
            dlg.Controls.Find("t_string_end", true)[0].Text = end;
            // When step is null its box keeps the dialog's own value.
            if (step != null) dlg.Controls.Find("t_string_step", true)[0].Text = step;
            ((Button)dlg.Controls.Find("b_submit", true)[0]).PerformClick();
            // The dialog is returned so a caller can dispose it.
            return dlg;
        }

        static T Find<T>(frm_TP_Editor editor, string name) where T : Control => (T)editor.Controls.Find(name, true)[0];

        [Fact]
        public void Font_size_box_out_of_range_shows_the_rows_own_size()
        {
            frm_TP_Editor editor = EditorWithRows("AB", "CD");
            DataGridView grid = Grid(editor);
            TextBox size1 = Find<TextBox>(editor, "t_Line1_FontSize");
            // The size box acts on the current row, so row 1 is made current before typing.
            grid.CurrentCell = grid.Rows[1].Cells["col_Line1_Text"];
            size1.Text = "5";

            // 9 is rejected with a message box, which the closer dismisses; the box then shows the
            // row's own 5 again and the cell keeps it.
            using (new MessageBoxCloser()) size1.Text = "9";
            Assert.Equal("5", size1.Text);
            Assert.Equal("5", grid.Rows[1].Cells["col_Line1_FontSize"].Value.ToString());
        }

        [Fact]
        public void Font_size_box_takes_a_decimal_point_as_it_is_typed()
        {
            frm_TP_Editor editor = EditorWithRows("AB");
            TextBox size1 = Find<TextBox>(editor, "t_Line1_FontSize");
            Grid(editor).CurrentCell = Grid(editor).Rows[0].Cells["col_Line1_Text"];
            size1.Text = "3";
            // "3." is a half-typed decimal; it is accepted while typing and leaves the stored size
            // at 3.
            size1.Text = "3.";
            Assert.Equal(3, editor.ETB.Data.dSeg[0].Line[0].iFontSize);
        }

        [Fact]
        public void Leaving_automatic_segment_length_writes_20_mm()
        {
            frm_TP_Editor editor = EditorWithRows("A");
            DataGridView grid = Grid(editor);
            CheckBox auto = Find<CheckBox>(editor, "c_SegLength_MIN");
            grid.CurrentCell = grid.Rows[0].Cells["col_SegLength"];

            // With automatic length on, the saved SL is 0; turning it off writes the 20 mm
            // default, SL 200.
            auto.Checked = true;
            Assert.Equal(0, (int)Saved(editor)[0]["SL"]);
            auto.Checked = false;
            Assert.Equal("20.0", grid.Rows[0].Cells["col_SegLength"].Value.ToString());
            Assert.Equal(200, (int)Saved(editor)[0]["SL"]);
        }

        [Fact]
        public void Cut_and_paste_of_one_cell_leave_the_next_column_and_an_empty_clipboard_pastes_nothing()
        {
            frm_TP_Editor editor = EditorWithRows("AB", "CD");
            DataGridView grid = Grid(editor);
            ToolStripItemCollection menu = grid.ContextMenuStrip.Items;
            // Line 2's text right of line 1's: line 1's size column hidden, line 2's text shown.
            Find<CheckBox>(editor, "col_Line1_FontSize").Checked = false;
            Find<CheckBox>(editor, "col_Line2_Text").Checked = true;
            grid.Rows[1].Cells["col_Line2_Text"].Value = "EF";

            grid.CurrentCell = grid.Rows[0].Cells["col_Line1_Text"];
            menu[1].PerformClick();   // cut
            grid.CurrentCell = grid.Rows[1].Cells["col_Line1_Text"];
            menu[2].PerformClick();   // paste
            Assert.Equal(new[] { "AB", "EF" }, editor.ETB.Data.dSeg[1].Line.Take(2).Select(l => l.sText));

            // Both rows selected, nothing to paste.
            Clipboard.Clear();
            // Setting Selected adds row 0's cell to the selection while row 1 stays current, so
            // the paste covers both rows.
            grid.Rows[0].Cells["col_Line1_Text"].Selected = true;
            menu[2].PerformClick();
            // Row 0 stays empty after the cut and row 1 keeps "AB": an empty clipboard changes
            // neither.
            Assert.Equal(new[] { "", "AB" }, editor.ETB.Data.dSeg.Select(s => s.Line[0].sText));
        }

        [Fact]
        public void Material_2_takes_the_preferred_line_cut()
        {
            frm_TP_Editor editor = DocumentTests.NewEditor();
            ushort old = frm_Main.Preference.PF.iHCutMethod;
            // The preference is shared and static, so it is set only around the material change
            // and restored even if that change throws.
            frm_Main.Preference.PF.iHCutMethod = 3;   // solid line
            try { Find<ComboBox>(editor, "cb_Material").SelectedIndex = 2; }
            finally { frm_Main.Preference.PF.iHCutMethod = old; }

            // Material 2 shows the solid line as cut-mark item 2, while the document stores cut
            // method 3.
            Assert.Equal(2, Find<ComboBox>(editor, "cb_SegMark").SelectedIndex);
            Assert.Equal(3, editor.ETB.Data.iHCutMethod);
        }

        [Fact]
        public void A_preferred_size_the_material_lacks_leaves_the_materials_own()
        {
            frm_TP_Editor editor = DocumentTests.NewEditor();
            ushort old = frm_Main.Preference.PF.iMTSize;
            frm_Main.Preference.PF.iMTSize = 3;   // the fourth size, which only material 3 has
            try
            {
                // Going to material 3 and back to 0 makes material 0 meet the preferred size 3,
                // which its list lacks; the expected index is 2, not 3.
                Find<ComboBox>(editor, "cb_Material").SelectedIndex = 3;
                Find<ComboBox>(editor, "cb_Material").SelectedIndex = 0;
            }
            finally { frm_Main.Preference.PF.iMTSize = old; }

            Assert.Equal(2, Find<ComboBox>(editor, "cb_Size").SelectedIndex);
        }

        [Fact]
        public void A_cancelled_save_dialog_leaves_the_document_changed_and_the_editor_open()
        {
            frm_TP_Editor editor = EditorWithRows("A");
            // Message boxes are answered Yes and dialogs are dismissed, so the Save As dialog
            // counts as cancelled.
            using (new MessageBoxCloser("Yes", closeDialogs: true))
            {
                DocumentTests.Trigger(editor, "SVA");
                Assert.True(editor.ETB.bDataChange_For_Save);

                // Closing asks to save; the Yes leads to a dismissed save dialog again, so the
                // editor must still be open and not disposed.
                editor.Close();
                Assert.False(editor.IsDisposed);
            }
        }

        [Fact]
        public void Sequence_number_over_selected_text_keeps_the_marks_after_it()
        {
            frm_TP_Editor editor = EditorWithRows("AB");
            DataGridView grid = Grid(editor);
            // Superscript is turned off after "23", so later inserts carry no mark.
            Edit(grid, 0, tb => { editor.ApplySuperscript(true); tb.SelectedText = "23"; editor.ApplySuperscript(false); });

            // "A" selected, then the sequence-number dialog.
            Edit(grid, 0, tb =>
            {
                tb.Select(0, 1);
                // The N replaces the selected "A", and the marks after it keep their place:
                // "N-UU-----" for "NB23" and five breaks.
                SubmitSequence(editor, "1", "5");
            });

            JArray sg = Saved(editor);
            Assert.Equal("NB23\n\n\n\n\n", (string)sg[0]["TX"]);
            Assert.Equal("N-UU-----", (string)sg[0]["TA"]);
        }

        [Fact]
        public void Frame_type_of_the_new_row_opens_for_editing()
        {
            frm_TP_Editor editor = EditorWithRows("A");
            DataGridView grid = Grid(editor);
            Find<CheckBox>(editor, "col_FrameType").Checked = true;

            grid.CurrentCell = grid.Rows[1].Cells["col_FrameType"];
            // Row 1 is the new row here; true means its frame-type cell opens for editing, and
            // CancelEdit then leaves no row committed.
            Assert.True(grid.BeginEdit(false));
            grid.CancelEdit();
        }

        [Fact]
        public void Subscript_from_the_toolbar_ends_with_its_edit()
        {
            frm_TP_Editor editor = EditorWithRows("X");
            DataGridView grid = Grid(editor);
            MethodInfo toolbar11 = typeof(frm_Main).GetMethod("toolStripButton11_Click", BindingFlags.NonPublic | BindingFlags.Instance);

            // The handler runs on the editor's MDI parent, the main window, and marks the "2"
            // typed next as subscript (D).
            Edit(grid, 0, tb => { toolbar11.Invoke(editor.MdiParent, new object[] { null, System.EventArgs.Empty }); tb.SelectedText = "2"; });
            // The "3" in the second edit is saved unmarked, so the subscript lasts only for the
            // edit in which it was pressed.
            Edit(grid, 0, tb => tb.SelectedText = "3");

            JArray sg = Saved(editor);
            Assert.Equal("X23\n\n\n\n\n", (string)sg[0]["TX"]);
            Assert.Equal("-D------", (string)sg[0]["TA"]);
        }

        [Fact]
        public void Symbol_dialog_closed_without_a_pick_inserts_nothing()
        {
            frm_TP_Editor editor = EditorWithRows("AB");
            DataGridView grid = Grid(editor);
            grid.CurrentCell = grid.Rows[0].Cells["col_Line1_Text"];
            // A symbol left over from an earlier pick must not be inserted when this open ends
            // without one.
            frm_Main.sSpecChar = "③";   // what a pick on an earlier open leaves
            using (new MessageBoxCloser(closeDialogs: true))
                typeof(frm_Main).GetMethod("toolStripButton7_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(editor.MdiParent, new object[] { null, System.EventArgs.Empty });
            grid.EndEdit();

            Assert.Equal("AB", editor.ETB.Data.dSeg[0].Line[0].sText);
        }

        [Fact]
        public void Sequence_dialog_with_a_pasted_non_digit_says_so_and_inserts_nothing()
        {
            frm_TP_Editor editor = EditorWithRows("CB-");
            DataGridView grid = Grid(editor);

            using (var closer = new MessageBoxCloser())
            {
                // "1x" is refused with the message checked below, and the returned dialog is
                // disposed inside the edit.
                Edit(grid, 0, tb => SubmitSequence(editor, "1x", "5").Dispose());
                Assert.Equal(new[] { "請輸入開始與結束字元。" }, closer.Texts);
            }
            // The text is saved as typed, with no N inserted.
            Assert.Equal("CB-\n\n\n\n\n", (string)Saved(editor)[0]["TX"]);
        }

        [Fact]
        public void Cleared_length_and_font_size_cells_take_their_defaults()
        {
            frm_TP_Editor editor = EditorWithRows("A");
            DataGridView grid = Grid(editor);
            Data_Seg seg = editor.ETB.Data.dSeg[0];
            // Non-default values first, so the check shows that clearing the cells resets them and
            // does not just leave them as they were.
            seg.iSegLength = 300; seg.Line[0].iFontSize = 6;

            foreach (string c in new[] { "col_SegLength", "col_Line1_FontSize" })
            {
                grid.Rows[0].Cells[c].Value = null;
                // Update_Data is called for each cleared column, copying the empty cell into the
                // segment, where it becomes 200 (20 mm) and 4.
                editor.ETB.Update_Data(0, c);
            }

            Assert.Equal(new ushort[] { 200, 4 }, new[] { seg.iSegLength, seg.Line[0].iFontSize });
        }

        [Fact]
        public void Delete_button_deletes_the_checked_rows()
        {
            frm_TP_Editor editor = EditorWithRows("A", "B", "C");
            DataGridView grid = Grid(editor);
            Button del = (Button)editor.Controls.Find("del_button", true)[0];
            Assert.False(del.Enabled);

            // A click on row B's box, as the grid hands it to the cell.
            grid.CurrentCell = grid.Rows[1].Cells["col_CheckBox"];
            // Raises CellContentClick as a real click on the box would; setting the cell value
            // alone would not run the editor's handler that enables the button.
            typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(grid, new object[] { new DataGridViewCellEventArgs(grid.Columns["col_CheckBox"].Index, 1) });
            Assert.True(del.Enabled);

            // The change flag is cleared first, so the check below shows that the delete itself
            // sets it.
            editor.ETB.bDataChange_For_Save = false;   // as a save leaves it
            del.PerformClick();
            Assert.Equal(new[] { "A", "C" }, editor.ETB.Data.dSeg.Select(s => s.Line[0].sText));
            // Two segments are left, plus the new row, making three grid rows.
            Assert.Equal(3, grid.Rows.Count);
            Assert.True(editor.ETB.bDataChange_For_Save);
        }

        [Fact]
        public void Inserting_two_segments_moves_the_following_ones_behind_them()
        {
            frm_TP_Editor editor = EditorWithRows("A", "B", "C");
            // Inserts two empty segments at index 1, ahead of "B".
            editor.ETB.Data.Insert(1, 2);
            Assert.Equal(new[] { "A", "", "", "B", "C" }, editor.ETB.Data.dSeg.Select(s => s.Line[0].sText));
        }
    }
}
