using TellaZo;
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace RensaRel
{
    /// <summary>
    /// Font dialog of Edit > Font. It only returns the choice through its public members; the
    /// caller applies it to the editor. A PC font goes with a family name, bold, italic and
    /// inverse; the built-in font has no settings of its own.
    /// </summary>
    public partial class frm_Font : Form
    {
        /// <summary>
        /// One font choice. A null FontName is the printer's built-in font.
        /// </summary>
        public class FontSetting
        {
            public string FontName;
            public ushort Bold, Italic, Inverse;
        }

        /// <summary>
        /// Font of the first segment of an empty document: the built-in font, no bold, italic or
        /// inverse.
        /// </summary>
        public static FontSetting FirstFont = new FontSetting();

        private Form formSizeRef;
        private frm_TP_Editor editor;

        public bool IsPCFont;
        public bool PCFont_All, PCFont_Select, PCFont_Current;
        public bool BuiltIn_All, BuiltIn_Select, BuiltIn_Current;
        /// <summary>
        /// "ALL", "L1", "L2", "L3" or "L4", the lines of the current row.
        /// </summary>
        public string SelectedStyleGroup;
        public string FontName;
        public ushort Bold, Italic, Inverse;

        public frm_Font()
        {
            InitializeComponent();

            // Installed PC fonts (fontconfig's list on Linux, which can name a family twice).
            foreach (FontFamily ff in new InstalledFontCollection().Families)
                if (!cb_FontName.Items.Contains(ff.Name)) cb_FontName.Items.Add(ff.Name);
            if (cb_FontName.Items.Count > 0) cb_FontName.SelectedIndex = 0;

            cb_StyleGroup.Items.AddRange(new object[] { "ALL", "L1", "L2", "L3", "L4" });
            cb_StyleGroup.SelectedIndex = 0;

            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
        }

        private void frm_Font_Load(object sender, EventArgs e)
        {
            this.Text = Zenvorix_Language.sLang("ToolStripMenuItem_Font");
            r_PCFont.Text = Zenvorix_Language.sLang("r_PCFont");
            r_BuiltIn.Text = Zenvorix_Language.sLang("r_BuiltInFont");
            c_Bold.Text = Zenvorix_Language.sLang("c_Bold");
            c_Italic.Text = Zenvorix_Language.sLang("c_Italic");
            c_Inverse.Text = Zenvorix_Language.sLang("c_Inverse");
            g_Scope.Text = Zenvorix_Language.sLang("g_FontScope");
            r_All.Text = Zenvorix_Language.sLang("r_FontScope_All");
            r_Select.Text = Zenvorix_Language.sLang("r_FontScope_Select");
            r_Current.Text = Zenvorix_Language.sLang("r_FontScope_Current");
            b_OK.Text = Zenvorix_Language.sLang("btn_OK");
            b_Cancel.Text = Zenvorix_Language.sLang("b_cancel");

            UpdateControls();
        }

        public void SetEditor(frm_TP_Editor editor)
        {
            this.editor = editor;
        }

        /// <summary>
        /// Sets the dialog from line iLine (0 = Line1) of the editor's current row. A line without
        /// text or font name shows the built-in font; inverse is the segment's.
        /// </summary>
        public void LoadFontFromLine(int iLine)
        {
            bool isPC;
            string name;
            ushort bold, italic, inverse;

            if (!editor.GetCurrentFontStyle(iLine, out isPC, out name, out bold, out italic, out inverse)) return;

            if (isPC)
            {
                r_PCFont.Checked = true;
                int i = cb_FontName.Items.IndexOf(name);
                if (i >= 0) cb_FontName.SelectedIndex = i;
                c_Bold.Checked = bold == 1;
                c_Italic.Checked = italic == 1;
            }
            else r_BuiltIn.Checked = true;
            c_Inverse.Checked = inverse == 1;
        }

        private void Font_Changed(object sender, EventArgs e)
        {
            UpdateControls();
        }

        /// <summary>
        /// Enables the PC-font settings and the line group for their choices and redraws the
        /// preview.
        /// </summary>
        private void UpdateControls()
        {
            cb_FontName.Enabled = r_PCFont.Checked;
            c_Bold.Enabled = r_PCFont.Checked;
            c_Italic.Enabled = r_PCFont.Checked;
            c_Inverse.Enabled = r_PCFont.Checked;
            cb_StyleGroup.Enabled = r_Current.Checked;

            // The built-in font previews in 微軟正黑體, the face GenBitmapString draws it with.
            if (r_PCFont.Checked && cb_FontName.SelectedIndex >= 0)
            {
                FontStyle fs = FontStyle.Regular;
                if (c_Bold.Checked) fs |= FontStyle.Bold;
                if (c_Italic.Checked) fs |= FontStyle.Italic;
                l_Preview.Font = new Font(cb_FontName.Text, 20F, fs);
            }
            else l_Preview.Font = new Font("微軟正黑體", 20F);

            bool bInverse = r_PCFont.Checked && c_Inverse.Checked;
            l_Preview.ForeColor = bInverse ? Color.White : Color.Black;
            l_Preview.BackColor = bInverse ? Color.Black : Color.White;
        }

        private void b_OK_Click(object sender, EventArgs e)
        {
            IsPCFont = r_PCFont.Checked;
            PCFont_All = IsPCFont && r_All.Checked;
            PCFont_Select = IsPCFont && r_Select.Checked;
            PCFont_Current = IsPCFont && r_Current.Checked;
            BuiltIn_All = !IsPCFont && r_All.Checked;
            BuiltIn_Select = !IsPCFont && r_Select.Checked;
            BuiltIn_Current = !IsPCFont && r_Current.Checked;
            SelectedStyleGroup = cb_StyleGroup.Text;

            FontName = cb_FontName.Text;
            Bold = (ushort)(c_Bold.Checked ? 1 : 0);
            Italic = (ushort)(c_Italic.Checked ? 1 : 0);
            Inverse = (ushort)(c_Inverse.Checked ? 1 : 0);

            this.DialogResult = DialogResult.OK;
        }

        private void b_Cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        public Form FormSize_ref
        {
            get { return formSizeRef; }
            set { formSizeRef = value; }
        }

        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged(e);
            // Keeps the dialog inside FormSize_ref, as frm_About does.
            if (FormSize_ref == null) return;

            Rectangle r1 = FormSize_ref.Bounds;
            Rectangle r2 = this.Bounds;

            int x = r2.X, y = r2.Y;
            if (r2.Left < r1.Left) x = r1.Left;
            if (r2.Top < r1.Top) y = r1.Top;
            if (r2.Right > r1.Right) x = r1.Right - r2.Width;
            if (r2.Bottom > r1.Bottom) y = r1.Bottom - r2.Height;

            if (x != r2.X || y != r2.Y)
            {
                this.Location = new System.Drawing.Point(x, y);
            }
        }
    }
}
