using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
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
    /// Open, Save and the three imports, driven as frm_Main's menu handlers drive an editor: codes
    /// in its trigger label l_for_Trigger, or the editor methods they call.
    /// </summary>
    public class DocumentTests
    {
        // One row: "CB-N" (counter at the N, 001..010) over "PANEL-3" (the 3 superscript).
        const string OneRowETB = @"{ ""NSG"": 1, ""CO"": 0, ""MT"": 0, ""MS"": 2, ""ED"": 1, ""DU"": 1, ""CS69"": 0, ""CSIJ"": 0, ""AL"": 1, ""SLMIN"": 50,
  ""SG"": [ { ""MU"": 2, ""SL"": 250, ""LS"": 3, ""BFT"": 0, ""CSLO"": 0, ""INV"": 0, ""CN"": 2, ""CA"": ""001"", ""CZ"": ""010"", ""CSTP"": 1, ""NC"": false,
    ""TX"": ""CB-N\nPANEL-3"", ""TA"": ""---N-------U"",
    ""L"": [ { ""CSFS"": 5, ""CSCW"": 1, ""CSLS"": 3 }, { ""CSFS"": 3, ""CSCW"": 1, ""CSLS"": 3 } ] } ],
  ""PIC"": [] }";

        static DocumentTests() { Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory); }

        /// <summary>
        /// A shown main window and an editor from its Window → New editor item. The main window's
        /// Shown handler is left out: its MCU_INIT scans the serial ports, and would take the
        /// stand-in printer of PrinterDetectionTests running in parallel.
        /// </summary>
        internal static frm_TP_Editor NewEditor()
        {
            frm_Main main = new frm_Main();
            main.Shown -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), main, "frm_Main_Shown");
            main.Show();
            typeof(frm_Main).GetMethod("ToolStripMenuItem_NewEditor_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { null, EventArgs.Empty });
            frm_TP_Editor editor = frm_Main.MDIED.Last().mdi;
            FieldInfo shown = typeof(frm_TP_Editor).GetField("b_frm_TP_Editor_Shown_Finish", BindingFlags.NonPublic | BindingFlags.Instance);
            for (int i = 0; i < 500 && !(bool)shown.GetValue(editor); i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
            return editor;
        }

        /// <summary>
        /// What a menu handler writes into the editor's trigger label: the code, '+' or '-' so the
        /// text always changes, then the path.
        /// </summary>
        internal static void Trigger(frm_TP_Editor editor, string code, string path = "")
        {
            Label l = (Label)editor.Controls.Find("l_for_Trigger", true)[0];
            l.Text = (l.Text.StartsWith(code + "-") ? code + "+" : code + "-") + path;
        }

        internal static string TempFile(string name, string text)
        {
            string dir = Path.Combine(Path.GetTempPath(), "doctests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, name);
            if (text != null) File.WriteAllText(path, text, new UTF8Encoding(true));
            return path;
        }

        static string[] Texts(Data_Seg seg, int n) => seg.Line.Take(n).Select(l => l.sText).ToArray();

        [Fact]
        public void Saved_document_opens_the_same_in_a_new_editor()
        {
            string path = TempFile("a.ETB", OneRowETB);
            frm_TP_Editor a = NewEditor();
            Trigger(a, "NEW", path);
            // A PC font on line 2, as Edit → Font stores it (Apply_PCFont_Current's grid refresh is
            // left out: under Mono the col_SegLength handler re-raises itself without end).
            Data_Seg_Line line2 = a.ETB.Data.dSeg[0].Line[1];
            line2.sFontName = "DejaVu Sans"; line2.iBold = 1; line2.iItalic = 1;
            // A picture into the empty row the user has selected; label 12 mm.
            string png;
            using (Bitmap bmp = new Bitmap(8, 8))
            using (MemoryStream ms = new MemoryStream()) { bmp.Save(ms, ImageFormat.Png); png = Convert.ToBase64String(ms.ToArray()); }
            DataGridView grid = (DataGridView)a.Controls.Find("dataGridView1", true)[0];
            grid.CurrentCell = grid.Rows[1].Cells["col_Line1_Text"];
            a.InsertPictures(new List<TempPicture> { new TempPicture("logo.png", png) }, grid.CurrentCell.RowIndex);
            ((ComboBox)a.Controls.Find("cb_Material", true)[0]).SelectedIndex = 1;
            ((ComboBox)a.Controls.Find("cb_Size", true)[0]).SelectedIndex = 2;
            Trigger(a, "SAV");
            string saved = File.ReadAllText(path);

            // Opened from an editor that holds rows, the file goes to a new editor.
            Trigger(a, "NEW", path);
            frm_TP_Editor b = frm_Main.MDIED.Last().mdi;
            Assert.NotSame(a, b);
            Data_Set d = b.ETB.Data;
            Assert.Equal(2, d.dSeg.Length);
            Assert.Equal(new[] { "CB-N", "PANEL-3" }, Texts(d.dSeg[0], 2));
            Assert.Equal(new[] { "---N", "------U" }, d.dSeg[0].Line.Take(2).Select(l => l.sAttrib));
            Assert.Equal(2, d.dSeg[0].iContType);
            Assert.Equal(new[] { "001", "010" }, new[] { d.dSeg[0].sContStart, d.dSeg[0].sContStop });
            Assert.Equal(new[] { null, "DejaVu Sans" }, d.dSeg[0].Line.Take(2).Select(l => l.sFontName));
            Assert.Equal(new ushort[] { 1, 1 }, new[] { d.dSeg[0].Line[1].iBold, d.dSeg[0].Line[1].iItalic });
            Assert.Equal("logo.png", d.dSeg[1].Line[0].sText);
            Assert.Equal(png, d.dPictures.Single(p => p.FileName == "logo.png").Base64);
            Assert.Equal(new ushort[] { 1, 2 }, new[] { d.iMaterial, d.iMTSize });
            Assert.Equal(new[] { 1, 2 }, new[] { "cb_Material", "cb_Size" }.Select(n => ((ComboBox)b.Controls.Find(n, true)[0]).SelectedIndex));

            // Saved again, it writes the same file.
            Trigger(b, "SAV");
            Assert.Equal(saved, File.ReadAllText(path));
        }

        [Fact]
        public void Import1_appends_one_row_per_line_with_commas_splitting_lines()
        {
            frm_TP_Editor editor = NewEditor();
            Trigger(editor, "NEW", TempFile("a.ETB", OneRowETB));
            // Line ends of this platform: Ver1 splits at Environment.NewLine's characters.
            Trigger(editor, "IP1", TempFile("b.csv", "P1,Q1,R1\n\nP2\n"));

            Data_Seg[] seg = editor.ETB.Data.dSeg;
            Assert.Equal(3, seg.Length);
            Assert.Equal(new[] { "P1", "Q1", "R1" }, Texts(seg[1], 3));
            Assert.Equal(new[] { "P2", "" }, Texts(seg[2], 2));
            // No format from the file: each new row takes the row before's (25.0 mm, 2 copies,
            // size 5), but no counter.
            Assert.Equal(new ushort[] { 250, 2, 5, 0 }, new[] { seg[2].iSegLength, seg[2].iMultiple, seg[2].Line[0].iFontSize, seg[2].iContType });
            Assert.Equal(4, ((DataGridView)editor.Controls.Find("dataGridView1", true)[0]).Rows.Count);
            Assert.True(editor.ETB.bDataChange_For_Save);
        }

        [Fact]
        public void Import2_keeps_a_quoted_comma_and_a_quoted_line_break()
        {
            frm_TP_Editor editor = NewEditor();
            Trigger(editor, "IP2", TempFile("c.csv", "A,\"x,1\"\r\n,,\r\n\"say \"\"hi\"\"\",\"l1\r\nl2\",C\r\n"));

            Data_Seg[] seg = editor.ETB.Data.dSeg;
            Assert.Equal(2, seg.Length);
            Assert.Equal(new[] { "A", "x,1", "" }, Texts(seg[0], 3));
            // The break inside the second field starts a line of its own.
            Assert.Equal(new[] { "say \"hi\"", "l1", "l2", "C" }, Texts(seg[1], 4));
        }

        [Fact]
        public void Import3_returns_xlsx_and_csv_sheets_with_header_and_ImportData_appends_chosen_columns()
        {
            string xlsx = TempFile("d.xlsx", null);
            using (ZipArchive zip = new ZipArchive(File.Create(xlsx), ZipArchiveMode.Create))
            {
                Action<string, string> part = (name, xml) => { using (StreamWriter w = new StreamWriter(zip.CreateEntry(name).Open())) w.Write(xml); };
                part("[Content_Types].xml", @"<?xml version=""1.0""?><Types xmlns=""http://schemas.openxmlformats.org/package/2006/content-types""><Default Extension=""rels"" ContentType=""application/vnd.openxmlformats-package.relationships+xml""/><Default Extension=""xml"" ContentType=""application/xml""/><Override PartName=""/xl/workbook.xml"" ContentType=""application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml""/><Override PartName=""/xl/worksheets/sheet1.xml"" ContentType=""application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml""/></Types>");
                part("_rels/.rels", @"<?xml version=""1.0""?><Relationships xmlns=""http://schemas.openxmlformats.org/package/2006/relationships""><Relationship Id=""rId1"" Type=""http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument"" Target=""xl/workbook.xml""/></Relationships>");
                part("xl/workbook.xml", @"<?xml version=""1.0""?><workbook xmlns=""http://schemas.openxmlformats.org/spreadsheetml/2006/main"" xmlns:r=""http://schemas.openxmlformats.org/officeDocument/2006/relationships""><sheets><sheet name=""Cables"" sheetId=""1"" r:id=""rId1""/></sheets></workbook>");
                part("xl/_rels/workbook.xml.rels", @"<?xml version=""1.0""?><Relationships xmlns=""http://schemas.openxmlformats.org/package/2006/relationships""><Relationship Id=""rId1"" Type=""http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet"" Target=""worksheets/sheet1.xml""/></Relationships>");
                part("xl/worksheets/sheet1.xml", @"<?xml version=""1.0""?><worksheet xmlns=""http://schemas.openxmlformats.org/spreadsheetml/2006/main""><sheetData>"
                    + @"<row r=""1""><c r=""A1"" t=""inlineStr""><is><t>Name</t></is></c><c r=""B1"" t=""inlineStr""><is><t>Code</t></is></c><c r=""C1"" t=""inlineStr""><is><t>Room</t></is></c></row>"
                    + @"<row r=""2""><c r=""A2"" t=""inlineStr""><is><t>Pump</t></is></c><c r=""B2""><v>101</v></c><c r=""C2"" t=""inlineStr""><is><t>R1</t></is></c></row>"
                    + @"<row r=""3""><c r=""A3"" t=""inlineStr""><is><t>Fan</t></is></c><c r=""C3"" t=""inlineStr""><is><t>R2</t></is></c></row>"
                    + "</sheetData></worksheet>");
            }
            string csv = TempFile("e.csv", "Name,Code\r\nPump,\"P,1\"\r\n");

            // File → Import3 reads through a detached ETB of the main window.
            frm_TP_Editor editor = NewEditor();
            Zenvorix_ETB reader = new Zenvorix_ETB(new SolvaTo.ETB_Path());
            var book = reader.FileLoad_CSV_Ver3(xlsx);
            var sheet = reader.FileLoad_CSV_Ver3(csv);

            Assert.Equal(new[] { "Cables" }, book.Keys);
            Assert.Equal(new[] { "Name|Code|Room", "Pump|101|R1", "Fan||R2" }, book["Cables"].Rows.Cast<System.Data.DataRow>().Select(r => string.Join("|", r.ItemArray)));
            Assert.Equal(new[] { "e" }, sheet.Keys);
            Assert.Equal(new[] { "Name|Code", "Pump|P,1" }, sheet["e"].Rows.Cast<System.Data.DataRow>().Select(r => string.Join("|", r.ItemArray)));

            // Columns Room and Name ticked in that order, header row left out: lines 1 and 2.
            Trigger(editor, "NEW", TempFile("a.ETB", OneRowETB));
            editor.ImportData(book["Cables"].Rows.Cast<System.Data.DataRow>().Skip(1)
                .Select(r => new List<string> { (string)r[2], (string)r[0], "", "" }).ToList());
            Data_Seg[] seg = editor.ETB.Data.dSeg;
            Assert.Equal(3, seg.Length);
            Assert.Equal(new[] { "R1", "Pump" }, Texts(seg[1], 2));
            Assert.Equal(new[] { "R2", "Fan" }, Texts(seg[2], 2));
        }

        [Fact]
        public void Opening_a_malformed_file_reports_it_and_keeps_the_editor()
        {
            frm_TP_Editor editor = NewEditor();
            string title = editor.Text;
            using (MessageBoxCloser boxes = new MessageBoxCloser())
            {
                Trigger(editor, "NEW", TempFile("bad.ETB", "{ \"NSG\": 1, \"SG\": [ {"));
                Assert.Single(boxes.Texts);
            }

            Assert.Empty(editor.ETB.Data.dSeg);
            Assert.Equal(title, editor.Text);
        }

        // One barcode row, "AB12": bars 10 pixels high, the caption at size 6.
        const string BarcodeRowETB = @"{ ""NSG"": 1, ""CO"": 0, ""MT"": 0, ""MS"": 2, ""ED"": 1, ""DU"": 1, ""CS69"": 0, ""CSIJ"": 0, ""AL"": 1, ""SLMIN"": 50, ""PIC"": [],
  ""SG"": [ { ""MU"": 1, ""SL"": 0, ""LS"": 3, ""CN"": 0, ""CA"": """", ""CZ"": """", ""TX"": ""AB12"", ""TA"": ""----"",
    ""L"": [ { ""CSFS"": 4, ""CSCW"": 1, ""CSLS"": 3, ""BC"": { ""FMT"": ""CODE_128"", ""H"": 10, ""W"": 0, ""FS"": 6 } } ] } ] }";

        [Fact]
        public void A_barcode_whose_caption_reaches_the_top_of_its_bars_is_drawn()
        {
            // The white band above the caption would start above the bitmap.
            frm_TP_Editor editor = NewEditor();
            Trigger(editor, "NEW", TempFile("f.ETB", BarcodeRowETB));

            editor.ETB.GenSegBitmap(0);
            Assert.Equal(10, editor.ETB.Data.dSeg[0].bmp.Height);
        }

        [Fact]
        public void A_barcode_rows_length_and_copies_reach_the_row_and_the_print_panel()
        {
            frm_TP_Editor editor = NewEditor();
            Trigger(editor, "NEW", TempFile("f.ETB", BarcodeRowETB));
            DataGridView grid = (DataGridView)editor.Controls.Find("dataGridView1", true)[0];
            Label perSet = (Label)editor.Controls.Find("l_PerSet2", true)[0];
            string one = perSet.Text;
            void Type(string column, string text)
            {
                grid.CurrentCell = grid.Rows[0].Cells[column];
                grid.BeginEdit(true);
                grid.EditingControl.Text = text;
                grid.EndEdit();
            }

            Type("col_Copies", "3");
            Assert.NotEqual(one, perSet.Text);

            // 0.5 mm, shorter than the printer's margins.
            Type("col_SegLength", "0.5");
            Assert.Equal(ViolationMode.VIOLATION, editor.ETB.Data.dSeg[0].Violation);
        }

        [Fact]
        public void Opening_a_file_leaves_the_document_unchanged()
        {
            string path = TempFile("a.ETB", OneRowETB);
            frm_TP_Editor editor = NewEditor();
            Trigger(editor, "NEW", path);

            // No '*' in the title, the marks survive the grid being filled, and Save needs no
            // dialog: the path splits at '/'.
            Assert.False(editor.ETB.bDataChange_For_Save);
            Assert.Equal(path, editor.Text);
            Assert.Equal("------U", editor.ETB.Data.dSeg[0].Line[1].sAttrib);
            Assert.Equal(Path.GetDirectoryName(path) + Path.DirectorySeparatorChar, editor.ETB.sFilePath);
        }

        [Fact]
        public void A_sign_plate_file_opens_with_its_cut_method()
        {
            // Material 2's list has no half cut, so the stored solid line (3) is its item 2.
            string etb = OneRowETB.Replace(@"""MT"": 0", @"""MT"": 2").Replace(@"""MS"": 2", @"""MS"": 0").Replace(@"""ED"": 1", @"""ED"": 3");
            frm_TP_Editor editor = NewEditor();
            Trigger(editor, "NEW", TempFile("m.ETB", etb));

            Assert.Equal(2, ((ComboBox)editor.Controls.Find("cb_SegMark", true)[0]).SelectedIndex);
            Assert.Equal(3, editor.ETB.Data.iHCutMethod);
        }
    }
}
