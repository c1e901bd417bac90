/*
 * Drives dialogs of the program through their controls as a user would. Each test shows a form,
 * sets controls it finds by name, then clicks a button or calls a private handler by reflection.
 * It then checks the form's public properties, the message-box texts collected by
 * MessageBoxCloser, or a settings file read back from a temporary directory. Tests that touch
 * frm_Main statics either set them only when they are empty or put them back in a finally block.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using GarleDor;
using Newtonsoft.Json;
using RensaRel;
using TellaZo;
using Xunit;

namespace RensaRel.Tests
{
    public class DialogTests
    {
        /// <summary>
        /// Searches the whole control tree, nested containers included, and takes the first match;
        /// a missing name throws at the index, so a renamed control fails the test at the lookup.
        /// </summary>
        static T Find<T>(Form f, string name) where T : Control { return (T)f.Controls.Find(name, true)[0]; }

        public DialogTests()
        {
            // xUnit builds a new instance for each test, so the language table is loaded before
            // every test; the DropFig test compares a message against sLang and relies on this.
            Zenvorix_Language.Initial(frm_Main.TP_Path.sdatPath);
        }

        [Fact]
        public void Font_PCFontForCurrentRowLine2_GivesWhatFrmMainApplies()
        {
            using (var frm = new frm_Font())
            {
                frm.Show();
                Find<RadioButton>(frm, "r_PCFont").Checked = true;
                // The family is read after PC font is chosen and before OK, so the check compares
                // FontName with whatever the combo shows at that moment.
                var family = Find<ComboBox>(frm, "cb_FontName").Text;
                Find<CheckBox>(frm, "c_Bold").Checked = true;
                Find<RadioButton>(frm, "r_Current").Checked = true;
                Find<ComboBox>(frm, "cb_StyleGroup").SelectedItem = "L2";
                Find<Button>(frm, "b_OK").PerformClick();

                Assert.True(frm.IsPCFont && frm.PCFont_Current && !frm.PCFont_All && !frm.PCFont_Select);
                Assert.Equal("L2", frm.SelectedStyleGroup);
                Assert.Equal(family, frm.FontName);
                // The three style flags are ushort values; only Bold was ticked, so the expected
                // values are 1, 0 and 0.
                Assert.Equal(new ushort[] { 1, 0, 0 }, new[] { frm.Bold, frm.Italic, frm.Inverse });
            }
        }

        [Fact]
        public void Dialogs_LargerThanTheWindowTheyAreKeptIn_StopAtItsRightAndBottom()
        {
            // The small window covers x 100 to 400 and y 100 to 300; frm_BarCode is given it as
            // FormSize_ref and frm_DropFig as its Owner.
            using (var small = new Form { StartPosition = FormStartPosition.Manual, Bounds = new System.Drawing.Rectangle(100, 100, 300, 200) })
            using (var barcode = new frm_BarCode { FormSize_ref = small, StartPosition = FormStartPosition.Manual })
            using (var dropfig = new frm_DropFig { Owner = small, StartPosition = FormStartPosition.Manual })
            {
                small.Show();
                barcode.Show();
                barcode.Location = new System.Drawing.Point(50, 50);
                // After the move the right and bottom edges sit at 400 and 300; a dialog 500
                // pixels wide ends at x −100, so a larger dialog passes the left edge rather than
                // the right one.
                Assert.Equal(new System.Drawing.Point(400 - barcode.Width, 300 - barcode.Height), barcode.Location);

                dropfig.Show();
                dropfig.Location = new System.Drawing.Point(50, 50);
                Assert.Equal(new System.Drawing.Point(400 - dropfig.Width, 300 - dropfig.Height), dropfig.Location);
            }
        }

        [Fact]
        public void DropFig_DroppedFileThatIsNoPicture_ShowsTheReadMessageAndAddsNothing()
        {
            // The content is text under a .png name, so only the read of the picture can fail.
            string path = DocumentTests.TempFile("logo.png", "not a picture");
            using (var closer = new MessageBoxCloser())
            using (var dropfig = new frm_DropFig())
            {
                dropfig.Show();
                var data = new DataObject(DataFormats.FileDrop, new[] { path });
                // No real drag happens, so the private DragDrop handler is called directly with a
                // null sender and FileDrop data holding the one path.
                typeof(frm_DropFig).GetMethod("panel_DropPic_DragDrop", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(dropfig, new object[] { null, new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy) });

                Assert.Equal(new[] { Zenvorix_Language.sLang("DropFig_Error_1") }, closer.Texts);
                Assert.Null(dropfig.ImportedPictures);
                Assert.Empty(Find<FlowLayoutPanel>(dropfig, "flowLayoutPanel_DisplayPic").Controls);
            }
        }

        [Fact]
        public void MainMenus_WithNoEditorOpen_DoNotThrow()
        {
            frm_Main main = new frm_Main();
            // CreateDelegate builds a delegate equal to the one the form subscribed, so -=
            // detaches frm_Main_Shown before Show can raise it.
            main.Shown -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), main, "frm_Main_Shown");
            main.Show();
            Assert.Null(frm_TP_Editor.ActiveEditor);
            using (var closer = new MessageBoxCloser())
            {
                // Invoke wraps any exception from a handler, so reaching the assertion shows
                // neither handler threw; the single collected text means only one of the two shows
                // a message.
                foreach (string handler in new[] { "toolStripButton5_Click", "ToolStripMenuItem_BarCode_Click" })
                    typeof(frm_Main).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { null, EventArgs.Empty });
                Assert.Equal(new[] { "至少一開啟一個視窗" }, closer.Texts);
            }
            main.Close();
        }

        [Fact]
        public void Preference_OK_SavesChangedValues()
        {
            var oldPreference = frm_Main.Preference;
            // The directory string ends with a separator, the same form as sdatPath, which this
            // code joins to file names by plain concatenation.
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
            // Filled only when no earlier test has set it, so the static holds the print-size
            // table before the dialog is shown.
            if (frm_Main.TP_Core == null)
                frm_Main.TP_Core = JsonConvert.DeserializeObject<TP_Core[]>(File.ReadAllText(frm_Main.TP_Path.sdatPath + "PrintSize.Json"));
            try
            {
                // Points the settings at the empty temporary directory, so OK writes there and not
                // to the real settings.
                frm_Main.Preference = new Preference(dir);
                var frm = new frm_Preference();
                frm.Show();
                Find<ComboBox>(frm, "cb_Material").SelectedIndex = 1;
                Find<ComboBox>(frm, "cb_Size").SelectedIndex = 2;
                Find<ComboBox>(frm, "cb_LS").SelectedIndex = 3;
                Find<NumericUpDown>(frm, "nud_SegLength").Value = 35.5m;
                Find<Button>(frm, "b_OK").PerformClick();

                Assert.True(frm.IsDisposed);
                // A new Preference reads the directory back, so the check covers what was written
                // to disk and not values held in memory.
                var pf = new Preference(dir).PF;
                // The length of 35.5 is stored in tenths as 355, and line-spacing index 3 is saved
                // as 9.
                Assert.Equal(new ushort[] { 1, 2, 9, 355 }, new[] { pf.iMaterial, pf.iMTSize, pf.iCharVSpace, pf.iSegLength });
            }
            finally
            {
                frm_Main.Preference = oldPreference;
                Directory.Delete(dir, true);
            }
        }
    }
}
