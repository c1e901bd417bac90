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
        static DataGridView Grid(frm_TP_Editor editor) => (DataGridView)editor.Controls.Find("dataGridView1", true)[0];

        /// <summary>
        /// Puts the caret at the end of a line 1 cell in edit mode, runs what is typed there, then
        /// commits the cell.
        /// </summary>
        static void Edit(DataGridView grid, int row, System.Action<TextBox> type)
        {
            grid.CurrentCell = grid.Rows[row].Cells["col_Line1_Text"];
            grid.BeginEdit(false);
            TextBox tb = (TextBox)grid.EditingControl;
            tb.Select(tb.Text.Length, 0);
            type(tb);
            grid.EndEdit();
        }

        /// <summary>
        /// A new editor with each text typed into its new row in turn.
        /// </summary>
        static frm_TP_Editor EditorWithRows(params string[] texts)
        {
            frm_TP_Editor editor = DocumentTests.NewEditor();
            DataGridView grid = Grid(editor);
            foreach (string text in texts) Edit(grid, grid.Rows.Count - 1, tb => tb.Text = text);
            return editor;
        }

        static JArray Saved(frm_TP_Editor editor)
        {
            string path = DocumentTests.TempFile("s.ETB", null);
            editor.ETB.FileSave_Json(path, true);
            return (JArray)JObject.Parse(File.ReadAllText(path))["SG"];
        }

        [Fact]
        public void Rows_typed_into_the_new_row_become_segments_and_are_saved()
        {
            frm_TP_Editor editor = EditorWithRows("ABC", "DEF");
            DataGridView grid = Grid(editor);

            // Two rows and the next new row; the editor's defaults in the other cells.
            Assert.Equal(3, grid.Rows.Count);
            Assert.Equal(new[] { "4", "20.0", "2" }, new[] { "col_Line1_FontSize", "col_SegLength", "col_Copies" }.Select(c => grid.Rows[1].Cells[c].Value.ToString()));
            JArray sg = Saved(editor);
            Assert.Equal(new[] { "ABC\n\n\n\n\n", "DEF\n\n\n\n\n" }, sg.Select(s => (string)s["TX"]));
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
            Edit(grid, 1, tb =>
            {
                frm_SeqNum dlg = new frm_SeqNum(editor);
                dlg.Show();
                dlg.Controls.Find("t_string_start", true)[0].Text = "1";
                dlg.Controls.Find("t_string_end", true)[0].Text = "5";
                dlg.Controls.Find("t_string_step", true)[0].Text = "2";
                ((Button)dlg.Controls.Find("b_submit", true)[0]).PerformClick();
            });

            JArray sg = Saved(editor);
            Assert.Equal("X23\n\n\n\n\n", (string)sg[0]["TX"]);
            Assert.Equal("-UU-----", (string)sg[0]["TA"]);
            Assert.Equal("CB-N\n\n\n\n\n", (string)sg[1]["TX"]);
            Assert.Equal("---N-----", (string)sg[1]["TA"]);
            Assert.Equal(new[] { "2", "1", "5", "2" }, new[] { "CN", "CA", "CZ", "CSTP" }.Select(k => (string)sg[1][k]));
        }

        [Fact]
        public void Cleared_length_and_font_size_cells_take_their_defaults()
        {
            frm_TP_Editor editor = EditorWithRows("A");
            DataGridView grid = Grid(editor);
            Data_Seg seg = editor.ETB.Data.dSeg[0];
            seg.iSegLength = 300; seg.Line[0].iFontSize = 6;

            foreach (string c in new[] { "col_SegLength", "col_Line1_FontSize" })
            {
                grid.Rows[0].Cells[c].Value = null;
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
            typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(grid, new object[] { new DataGridViewCellEventArgs(grid.Columns["col_CheckBox"].Index, 1) });
            Assert.True(del.Enabled);

            del.PerformClick();
            Assert.Equal(new[] { "A", "C" }, editor.ETB.Data.dSeg.Select(s => s.Line[0].sText));
            Assert.Equal(3, grid.Rows.Count);
        }
    }
}
