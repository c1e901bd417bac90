using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using GarleDor;
using RensaRel;
using Xunit;

namespace RensaRel.Tests
{
    /// <summary>
    /// .ETB open/save and the imports, through an editor joined to a frm_Main as NewEditor does.
    /// </summary>
    public class DocumentTests
    {
        // document.md §2.4: row 1 two lines, the "3" of "PANEL-3" superscript; row 2 a counter.
        const string SmallETB = @"{ ""NSG"": 2, ""CO"": 0, ""MT"": 0, ""MS"": 2, ""ED"": 1, ""DU"": 1, ""CS69"": 0, ""CSIJ"": 0, ""AL"": 1, ""SLMIN"": 50,
  ""SG"": [
    { ""MU"": 1, ""SL"": 0, ""LS"": 3, ""BFT"": 0, ""CSLO"": 0, ""INV"": 0, ""CN"": 0, ""CA"": """", ""CZ"": """", ""CSTP"": 1, ""NC"": false,
      ""TX"": ""A-101\nPANEL-3"", ""TA"": ""------------U"",
      ""L"": [ { ""CSFS"": 4, ""CSCW"": 1, ""CSLS"": 3 }, { ""CSFS"": 3, ""CSCW"": 1, ""CSLS"": 3 } ] },
    { ""MU"": 2, ""SL"": 250, ""LS"": 3, ""BFT"": 2, ""CSLO"": 0, ""INV"": 0, ""CN"": 2, ""CA"": ""001"", ""CZ"": ""010"", ""CSTP"": 1, ""NC"": false,
      ""TX"": ""CB-N"", ""TA"": ""---N"",
      ""L"": [ { ""CSFS"": 5, ""CSCW"": 1, ""CSLS"": 3, ""FN"": null, ""BO"": 0, ""IT"": 0 } ] } ],
  ""PIC"": [] }";

        static DocumentTests() { Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory); }

        /// <summary>
        /// An editor joined to a shown frm_Main by the program's own NewEditor. The main window's
        /// Shown (database, USB watch, first editor) is left out.
        /// </summary>
        static frm_TP_Editor NewEditor()
        {
            frm_Main main = new frm_Main();
            main.Shown -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), main, "frm_Main_Shown");
            main.Show();
            typeof(frm_Main).GetMethod("NewEditor", BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null).Invoke(main, null);
            frm_TP_Editor editor = frm_Main.MDIED.Last().mdi;
            FieldInfo shown = typeof(frm_TP_Editor).GetField("b_frm_TP_Editor_Shown_Finish", BindingFlags.NonPublic | BindingFlags.Instance);
            for (int i = 0; i < 500 && !(bool)shown.GetValue(editor); i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
            return editor;
        }

        static string TempFile(string name, string text)
        {
            string dir = Path.Combine(Path.GetTempPath(), "doctests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, text, new UTF8Encoding(true));
            return path;
        }

        static DataGridView Grid(frm_TP_Editor editor) => (DataGridView)editor.Controls.Find("dataGridView1", true)[0];

        [Fact]
        public void Open_small_ETB_fills_Data_grid_and_marks()
        {
            string path = TempFile("a.ETB", SmallETB);
            frm_TP_Editor editor = NewEditor();
            editor.ETB.FileLoad_Json(path);

            Data_Set d = editor.ETB.Data;
            Assert.Equal(2, d.dSeg.Length);
            Assert.Equal(new[] { "A-101", "PANEL-3", "" }, d.dSeg[0].Line.Take(3).Select(l => l.sText));
            Assert.Equal("------U", d.dSeg[0].Line[1].sAttrib);
            Assert.Equal(3, d.dSeg[0].Line[1].iFontSize);
            Assert.Equal("---N", d.dSeg[1].Line[0].sAttrib);
            Assert.Equal(2, d.dSeg[1].iContType);
            Assert.Equal("010", d.dSeg[1].sContStop);
            Assert.Equal(new ushort[] { 2, 1, 1, 1, 50 }, new[] { d.iMTSize, d.iHCutMethod, d.iDuplMethod, d.iAlignAL, d.iSLMIN });

            DataGridView grid = Grid(editor);
            Assert.Equal(3, grid.Rows.Count);
            Assert.Equal("CB-N", grid.Rows[1].Cells["col_Line1_Text"].Value);
            Assert.Equal("25.0", grid.Rows[1].Cells["col_SegLength"].Value);
            Assert.Equal("2", grid.Rows[1].Cells["col_Copies"].Value);
            Assert.Equal("0.25 mm", grid.Rows[1].Cells["col_LS"].Value);

            // Opening is not an edit, and the Linux path splits at '/'.
            Assert.False(editor.ETB.bDataChange_For_Save);
            Assert.Equal("a.ETB", editor.ETB.sFileName);
            Assert.Equal(Path.GetDirectoryName(path) + Path.DirectorySeparatorChar, editor.ETB.sFilePath);
        }

        [Fact]
        public void Save_then_open_keeps_what_the_user_sets()
        {
            string path = TempFile("b.ETB", SmallETB);
            frm_TP_Editor editor = NewEditor();
            editor.ETB.FileLoad_Json(path);

            Data_Set d = editor.ETB.Data;
            Data_Seg s = d.dSeg[0];
            s.Line[0].sAttrib = "-D---";
            s.Line[2].iFontSize = 6; s.Line[2].iCharWidth = 2; s.Line[2].iCharSpace = 9;
            s.Line[0].sFontName = "DejaVu Sans"; s.Line[0].iBold = 1; s.Line[0].iItalic = 1; s.iInverse = 1;
            s.iMultiple = 3; s.iSegLength = 320; s.iCharVSpace = 9; s.iCharHV = 1; s.iBorder = 5; s.bNoCutNoLine = true;
            d.dSeg[1].Line[0].BarCode = new Data_Seg_Line_BarCode { sFormat = "CODE_128", iHeight = 40, iWidth = 2, iFontSize = 1 };
            d.iCS69 = 2; d.iCSIJ = 1; d.iAlignAL = 2; d.iSLMIN = 80;
            d.dPictures = new[] { new Data_Set.Picture("logo.png", "iVBORw0KGgo=") };
            ((ComboBox)editor.Controls.Find("cb_PRPriority", true)[0]).SelectedIndex = 0;

            // Save writes to the file it was opened from, without asking for a name.
            Assert.NotEqual("", editor.ETB.sFilePath);
            editor.Save();
            frm_TP_Editor reopened = NewEditor();
            reopened.ETB.FileLoad_Json(path);

            Data_Set r = reopened.ETB.Data;
            Data_Seg t = r.dSeg[0];
            Assert.Equal("-D---", t.Line[0].sAttrib);
            Assert.Equal("------U", t.Line[1].sAttrib);
            Assert.Equal(new ushort[] { 6, 2, 9 }, new[] { t.Line[2].iFontSize, t.Line[2].iCharWidth, t.Line[2].iCharSpace });
            Assert.Equal("DejaVu Sans", t.Line[0].sFontName);
            Assert.Null(t.Line[1].sFontName);
            Assert.Equal(new ushort[] { 1, 1, 1, 3, 320, 9, 1, 5 }, new[] { t.Line[0].iBold, t.Line[0].iItalic, t.iInverse, t.iMultiple, t.iSegLength, t.iCharVSpace, t.iCharHV, t.iBorder });
            Assert.True(t.bNoCutNoLine);
            Assert.Equal("CODE_128", r.dSeg[1].Line[0].BarCode.sFormat);
            Assert.Equal(40, r.dSeg[1].Line[0].BarCode.iHeight);
            Assert.Equal(new[] { "001", "010" }, new[] { r.dSeg[1].sContStart, r.dSeg[1].sContStop });
            Assert.Equal(new ushort[] { 0, 2, 1, 2, 80, 2, 1 }, new[] { r.iDuplMethod, r.iCS69, r.iCSIJ, r.iAlignAL, r.iSLMIN, r.iMTSize, r.iHCutMethod });
            Assert.Equal("iVBORw0KGgo=", r.dPictures.Single(p => p.FileName == "logo.png").Base64);
        }

        [Fact]
        public void Excel_csv_import_keeps_quoted_commas_quotes_and_line_breaks()
        {
            string path = TempFile("c.csv", "A,\"x,1\"\r\n,,\r\n\"say \"\"hi\"\"\",\"l1\r\nl2\",C\r\n");
            frm_TP_Editor editor = NewEditor();
            editor.ETB.FileImport(path, "V2");

            Data_Set d = editor.ETB.Data;
            Assert.Equal(2, d.dSeg.Length);
            Assert.Equal(new[] { "A", "x,1" }, d.dSeg[0].Line.Take(2).Select(l => l.sText));
            Assert.Equal(new[] { "say \"hi\"", "l1 l2", "C" }, d.dSeg[1].Line.Take(3).Select(l => l.sText));
        }

        [Fact]
        public void Import_appends_texts_and_marks_with_formats_of_the_row_before()
        {
            string path = TempFile("d.ETB", SmallETB);
            frm_TP_Editor editor = NewEditor();
            editor.ETB.FileLoad_Json(path);
            editor.ETB.FileImport(path, "V1");

            Data_Seg[] seg = editor.ETB.Data.dSeg;
            Assert.Equal(4, seg.Length);
            Assert.Equal("PANEL-3", seg[2].Line[1].sText);
            Assert.Equal("------U", seg[2].Line[1].sAttrib);
            // Row 3 takes row 2's formats (25.0 mm, 2 copies, size 5), not the file's own.
            Assert.Equal(new ushort[] { 250, 2, 5, 5 }, new[] { seg[2].iSegLength, seg[2].iMultiple, seg[2].Line[0].iFontSize, seg[3].Line[0].iFontSize });
            Assert.Equal(0, seg[3].iContType);
            Assert.Equal(5, Grid(editor).Rows.Count);
            Assert.True(editor.ETB.bDataChange_For_Save);
        }

        [Fact]
        public void Ver3_returns_the_sheet_with_its_header_row()
        {
            string path = TempFile("e.csv", "Name,Code\r\nPump,\"P,1\"\r\nFan\r\n");
            // As File -> Import3 does it: a detached ETB of the main window.
            NewEditor();
            var sheets = new Zenvorix_ETB(new SolvaTo.ETB_Path()).FileLoad_CSV_Ver3(path);

            var dt = sheets["e"];
            Assert.Equal(3, dt.Rows.Count);
            Assert.Equal(new object[] { "Name", "Code" }, dt.Rows[0].ItemArray);
            Assert.Equal(new object[] { "Pump", "P,1" }, dt.Rows[1].ItemArray);
            Assert.Equal(new object[] { "Fan", "" }, dt.Rows[2].ItemArray);
        }
    }
}
