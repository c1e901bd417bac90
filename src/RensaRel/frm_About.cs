/*
 * Shows a fixed-size dialog whose labels and button get their text from Zenvorix_Language.sLang on
 * load, and which closes when the button is clicked. When FormSize_ref holds a form, every move is
 * clamped so the dialog stays inside that form's bounds.
 */
using TellaZo;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RensaRel
{
    public partial class frm_About : Form
    {
        private Form formSizeRef;

        public frm_About()
        {
            InitializeComponent();
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
        }

        private void frm_About_Load(object sender, EventArgs e)
        {
            Line_1.Text = Zenvorix_Language.sLang("About_Line_1");
            Line_2.Text = "20260315_V1.02.00R";
            Line_3.Text = Zenvorix_Language.sLang("About_Line_3");
            b_OK.Text = Zenvorix_Language.sLang("btn_OK");
        }

        private void button1_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        public Form FormSize_ref
        {
            get { return formSizeRef; }
            set { formSizeRef = value; }
        }

        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged(e);
            // With no reference form, the dialog moves freely.
            if (FormSize_ref == null) return;

            Rectangle r1 = FormSize_ref.Bounds;
            Rectangle r2 = this.Bounds;

            int x = r2.X, y = r2.Y;
            if (r2.Left < r1.Left) x = r1.Left;
            if (r2.Top < r1.Top) y = r1.Top;
            // The right and bottom checks run last, so they win when the dialog is wider than the
            // reference: with a reference spanning 0 to 500 and a dialog 624 wide, x becomes -124.
            if (r2.Right > r1.Right) x = r1.Right - r2.Width;
            if (r2.Bottom > r1.Bottom) y = r1.Bottom - r2.Height;

            // Setting Location raises this handler again, so assigning only on change lets that
            // second pass find nothing to clamp and stop.
            if (x != r2.X || y != r2.Y)
            {
                this.Location = new System.Drawing.Point(x, y);
            }
        }
    }
}
