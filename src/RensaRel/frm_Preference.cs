using TellaZo;
using GarleDor;
using System;
using System.Windows.Forms;

namespace RensaRel
{
    /// <summary>
    /// File > Preference. Edits frm_Main.Preference.PF, the settings a new editor and its first
    /// segment start with; open editors keep theirs. OK stores them and saves Preference.Json,
    /// Cancel leaves them; both close the dialog.
    /// </summary>
    public partial class frm_Preference : Form
    {
        /// <summary>
        /// Stored pixel values of the line-spacing and character-spacing items, in list order, as
        /// Zenvorix_ETB maps its sLS captions.
        /// </summary>
        private static readonly ushort[] iLS = { 0, 3, 6, 9 };
        private static readonly ushort[] iCS = { 0, 3, 6, 9, 1 };

        public frm_Preference()
        {
            InitializeComponent();
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
        }

        private void frm_Preference_Load(object sender, EventArgs e)
        {
            Preference_File PF = frm_Main.Preference.PF;

            this.Text = Zenvorix_Language.sLang("ToolStrip_Preference");
            l_Core.Text = Zenvorix_Language.sLang("l_Core");
            l_Material.Text = Zenvorix_Language.sLang("l_Material");
            l_Size.Text = Zenvorix_Language.sLang("l_Size");
            l_SegMark.Text = Zenvorix_Language.sLang("l_SegMark");
            l_PRPriority.Text = Zenvorix_Language.sLang("l_PRPriority");
            l_69Style.Text = Zenvorix_Language.sLang("l_69Style");
            l_IJStyle.Text = Zenvorix_Language.sLang("l_IJStyle");
            l_Align.Text = Zenvorix_Language.sLang("l_Align");
            l_Copies.Text = Zenvorix_Language.sLang("col_Copies");
            l_SegLength.Text = Zenvorix_Language.sLang("col_SegLength");
            l_LS.Text = Zenvorix_Language.sLang("col_LS");
            l_FontSize.Text = Zenvorix_Language.sLang("col_fontsize");
            l_CharWidth.Text = Zenvorix_Language.sLang("col_charwidth");
            l_CharSpace.Text = Zenvorix_Language.sLang("col_charspace");
            b_OK.Text = Zenvorix_Language.sLang("btn_OK");
            b_Cancel.Text = Zenvorix_Language.sLang("b_cancel");

            // The lists are the editor's (frm_TP_Editor InitializeSetupControl, the grid columns)
            // and each PF value is the index into its list, except for the spacings.
            cb_PRPriority.Items.Add(Zenvorix_Language.sLang("cb_PRPriority_Repeat"));
            cb_PRPriority.Items.Add(Zenvorix_Language.sLang("cb_PRPriority_SEQ"));
            cb_69Style.Items.Add(Zenvorix_Language.sLang("cb_69Style_Normal"));
            cb_69Style.Items.Add(Zenvorix_Language.sLang("cb_69Style_Underline"));
            cb_69Style.Items.Add(Zenvorix_Language.sLang("cb_69Style_Dot"));
            cb_IJStyle.Items.Add(Zenvorix_Language.sLang("cb_IJStyle_Head"));
            cb_IJStyle.Items.Add(Zenvorix_Language.sLang("cb_IJStyle_NoHead"));
            cb_Align.Items.Add(Zenvorix_Language.sLang("cb_Align_Left"));
            cb_Align.Items.Add(Zenvorix_Language.sLang("cb_Align_Center"));
            cb_Align.Items.Add(Zenvorix_Language.sLang("cb_Align_Right"));
            cb_LS.Items.AddRange(new object[] { "0.00 mm", "0.25 mm", "0.50 mm", "0.75 mm" });
            // Font size 0 is Auto; 1..7 are the built-in font sizes a first segment starts with.
            cb_FontSize.Items.Add(Zenvorix_Language.sLang("Auto"));
            for (int i = 1; i <= 7; i++) cb_FontSize.Items.Add(i.ToString());
            cb_CharWidth.Items.AddRange(new object[] { Zenvorix_Language.sLang("75%"), Zenvorix_Language.sLang("100%"), Zenvorix_Language.sLang("150%") });
            cb_CharSpace.Items.AddRange(new object[] { Zenvorix_Language.sLang("0.00 mm"), Zenvorix_Language.sLang("0.25 mm"), Zenvorix_Language.sLang("0.50 mm"), Zenvorix_Language.sLang("0.75 mm"), Zenvorix_Language.sLang("CharSpace_Foreign") });

            for (int i = 0; i < frm_Main.TP_Core.Length; i++)
                cb_Core.Items.Add(frm_Main.TP_Core[i].sCoreName);

            // Core and material rebuild the lists below them through their handlers, so the
            // stored size and cut mark are selected last.
            cb_Core.SelectedIndex = PF.iCore;
            cb_Material.SelectedIndex = PF.iMaterial;
            cb_Size.SelectedIndex = PF.iMTSize;
            cb_SegMark.SelectedIndex = PF.iHCutMethod;
            cb_PRPriority.SelectedIndex = PF.iDuplMethod;
            cb_69Style.SelectedIndex = PF.iCS69;
            cb_IJStyle.SelectedIndex = PF.iCSIJ;
            cb_Align.SelectedIndex = PF.iAlignAL;
            nud_Copies.Value = PF.iMultiple;
            // iSegLength is in 0.1 mm, the box in mm; 0 is Auto.
            nud_SegLength.Value = PF.iSegLength / 10m;
            cb_LS.SelectedIndex = Array.IndexOf(iLS, PF.iCharVSpace);
            cb_FontSize.SelectedIndex = PF.iFontSize;
            cb_CharWidth.SelectedIndex = PF.iCharWidth;
            cb_CharSpace.SelectedIndex = Array.IndexOf(iCS, PF.iCharSpace);
        }

        private void cb_Core_SelectedIndexChanged(object sender, EventArgs e)
        {
            cb_Material.Items.Clear();
            for (int i = 0; i < frm_Main.TP_Core[cb_Core.SelectedIndex].TP_Material.Length; i++)
                cb_Material.Items.Add(Zenvorix_Language.sLang(frm_Main.TP_Core[cb_Core.SelectedIndex].TP_Material[i].sMaterialName));
            cb_Material.SelectedIndex = 0;
        }

        private void cb_Material_SelectedIndexChanged(object sender, EventArgs e)
        {
            cb_Size.Items.Clear();
            for (int i = 0; i < frm_Main.TP_Core[cb_Core.SelectedIndex].TP_Material[cb_Material.SelectedIndex].TP_MTSize.Length; i++)
                cb_Size.Items.Add(Zenvorix_Language.sLang(frm_Main.TP_Core[cb_Core.SelectedIndex].TP_Material[cb_Material.SelectedIndex].TP_MTSize[i].sMTSizeName));
            cb_Size.SelectedIndex = 0;

            // Material 2 has no half-cut entry, as in the editor's cut-mark list.
            cb_SegMark.Items.Clear();
            cb_SegMark.Items.Add(Zenvorix_Language.sLang("SegMode_None"));
            if (cb_Material.SelectedIndex != 2) cb_SegMark.Items.Add(Zenvorix_Language.sLang("SegMode_HalfCut"));
            cb_SegMark.Items.Add(Zenvorix_Language.sLang("SegMode_DashLine"));
            cb_SegMark.Items.Add(Zenvorix_Language.sLang("SegMode_SolidLine"));
            cb_SegMark.SelectedIndex = 0;
        }

        private void b_OK_Click(object sender, EventArgs e)
        {
            // Lengths below 5 mm other than Auto are refused, as in the editor's length column.
            if (nud_SegLength.Value > 0 && nud_SegLength.Value < 5)
            {
                MessageBox.Show(Zenvorix_Language.sLang("l_SegLength_MIN"), Zenvorix_Language.sLang("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            Preference_File PF = frm_Main.Preference.PF;
            PF.iCore = (ushort)cb_Core.SelectedIndex;
            PF.iMaterial = (ushort)cb_Material.SelectedIndex;
            PF.iMTSize = (ushort)cb_Size.SelectedIndex;
            PF.iHCutMethod = (ushort)cb_SegMark.SelectedIndex;
            PF.iDuplMethod = (ushort)cb_PRPriority.SelectedIndex;
            PF.iCS69 = (ushort)cb_69Style.SelectedIndex;
            PF.iCSIJ = (ushort)cb_IJStyle.SelectedIndex;
            PF.iAlignAL = (ushort)cb_Align.SelectedIndex;
            PF.iMultiple = (ushort)nud_Copies.Value;
            PF.iSegLength = (ushort)(nud_SegLength.Value * 10);
            PF.iCharVSpace = iLS[cb_LS.SelectedIndex];
            PF.iFontSize = (ushort)cb_FontSize.SelectedIndex;
            PF.iCharWidth = (ushort)cb_CharWidth.SelectedIndex;
            PF.iCharSpace = iCS[cb_CharSpace.SelectedIndex];
            frm_Main.Preference.Save();

            this.Close();
        }

        private void b_Cancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
