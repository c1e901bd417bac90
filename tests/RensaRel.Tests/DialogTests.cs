using System;
using System.IO;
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
        static T Find<T>(Form f, string name) where T : Control { return (T)f.Controls.Find(name, true)[0]; }

        public DialogTests()
        {
            Zenvorix_Language.Initial(frm_Main.TP_Path.sdatPath);
        }

        [Fact]
        public void Font_PCFontForCurrentRowLine2_GivesWhatFrmMainApplies()
        {
            using (var frm = new frm_Font())
            {
                frm.Show();
                Find<RadioButton>(frm, "r_PCFont").Checked = true;
                var family = Find<ComboBox>(frm, "cb_FontName").Text;
                Find<CheckBox>(frm, "c_Bold").Checked = true;
                Find<RadioButton>(frm, "r_Current").Checked = true;
                Find<ComboBox>(frm, "cb_StyleGroup").SelectedItem = "L2";
                Find<Button>(frm, "b_OK").PerformClick();

                Assert.True(frm.IsPCFont && frm.PCFont_Current && !frm.PCFont_All && !frm.PCFont_Select);
                Assert.Equal("L2", frm.SelectedStyleGroup);
                Assert.Equal(family, frm.FontName);
                Assert.Equal(new ushort[] { 1, 0, 0 }, new[] { frm.Bold, frm.Italic, frm.Inverse });
            }
        }

        [Fact]
        public void Preference_OK_SavesChangedValues()
        {
            var oldPreference = frm_Main.Preference;
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
            if (frm_Main.TP_Core == null)
                frm_Main.TP_Core = JsonConvert.DeserializeObject<TP_Core[]>(File.ReadAllText(frm_Main.TP_Path.sdatPath + "PrintSize.Json"));
            try
            {
                frm_Main.Preference = new Preference(dir);
                var frm = new frm_Preference();
                frm.Show();
                Find<ComboBox>(frm, "cb_Material").SelectedIndex = 1;
                Find<ComboBox>(frm, "cb_Size").SelectedIndex = 2;
                Find<ComboBox>(frm, "cb_LS").SelectedIndex = 3;
                Find<NumericUpDown>(frm, "nud_SegLength").Value = 35.5m;
                Find<Button>(frm, "b_OK").PerformClick();

                Assert.True(frm.IsDisposed);
                var pf = new Preference(dir).PF;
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
