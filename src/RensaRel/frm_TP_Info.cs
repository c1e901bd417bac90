/*
 * Shows a fixed-size dialog with eight stacked labels that report a tube printer's model, serial
 * number, software and firmware versions and usage counters. On load it creates the labels, picks
 * a printer from the main form's shared list and asks it to read its statistics summary before
 * filling the labels through the language lookup. When it has a reference form, it keeps itself
 * inside that form's bounds whenever it moves.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RensaRel
{
    public class frm_TP_Info : Form
    {
        /// <summary>
        /// Sets both the label array length and the loop count in the load handler, so raising it
        /// without adding text lines leaves empty labels.
        /// </summary>
        private const int n_TubePrinterInfo = 8;
        private Form formSizeRef;
        private Label[] l_TubePrinterInfo = new Label[n_TubePrinterInfo];
        private System.ComponentModel.IContainer components = null;

        public frm_TP_Info()
    	{
    		InitializeComponent();
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
        }

        private void frm_TP_Info_Load(object sender, EventArgs e)
        {
            // One font object is shared by every label rather than created per label.
            Font LableFont = new Font("微軟正黑體",24,FontStyle.Regular);

            for (ushort i = 0; i < n_TubePrinterInfo; i++)
            {
                l_TubePrinterInfo[i] = new Label();

                l_TubePrinterInfo[i].Name = "l_TubePrinterInfo_" + i.ToString();
                l_TubePrinterInfo[i].Text = "";
                this.Controls.Add(l_TubePrinterInfo[i]);
                // Rows sit 50 px apart from y = 20, so label 7 lands at y = 370 and ends at 415
                // inside the 452 px client height.
                l_TubePrinterInfo[i].Location = new Point(100, 20 + i * 50);
                l_TubePrinterInfo[i].Size = new Size(510, 45);
                l_TubePrinterInfo[i].Font = LableFont;
            }

            GarleDor.TubePrinter tp = tp_GetTubePrinter();

            if (tp != null)
            {
                // Must run before reading TP_Statistics_Summary so the hour, length and cut counts
                // below are filled.
                tp.Read_Statistics_Summary();

                l_TubePrinterInfo[0].Text = TellaZo.Zenvorix_Language.sLang("TPI_Model") + s_GetModelName(tp.MCU.sFWID);
                l_TubePrinterInfo[1].Text = TellaZo.Zenvorix_Language.sLang("TPI_SN") + tp.MCU.sPrinterSN;
                // Takes the seven characters starting at index 10 of the build string, the part
                // after the "V".
                l_TubePrinterInfo[2].Text = TellaZo.Zenvorix_Language.sLang("TPI_SW") + "20260315_V1.02.00R".Substring(10, 7);
                // The BMP version must have at least two characters; "0105" becomes "01.05".
                l_TubePrinterInfo[3].Text = TellaZo.Zenvorix_Language.sLang("TPI_FW") + tp.MCU.sFirmwareVer + "/" + tp.MCU.sBMP_Version.Substring(0, 2) + "." + tp.MCU.sBMP_Version.Substring(2);
                // Divides the stored count by 3600 with one decimal, so 7200 shows as 2.0.
                l_TubePrinterInfo[4].Text = TellaZo.Zenvorix_Language.sLang("TPI_HOUR") + (tp.TP_Statistics_Summary.lOperation_Hour / 3600.0).ToString("N1") + TellaZo.Zenvorix_Language.sLang("TPI_Unit_H");
                // Divides by 11811.0 with two decimals, so 23622 shows as 2.00.
                l_TubePrinterInfo[5].Text = TellaZo.Zenvorix_Language.sLang("TPI_METER") + (tp.TP_Statistics_Summary.lTotal_Length / 11811.0).ToString("N2") + TellaZo.Zenvorix_Language.sLang("TPI_Unit_Meter");
                l_TubePrinterInfo[6].Text = TellaZo.Zenvorix_Language.sLang("TPI_FC") + tp.TP_Statistics_Summary.lFullCut_Count.ToString("N0") + TellaZo.Zenvorix_Language.sLang("TPI_Unit_Times");
                l_TubePrinterInfo[7].Text = TellaZo.Zenvorix_Language.sLang("TPI_HC") + tp.TP_Statistics_Summary.lHalfCut_Count.ToString("N0") + TellaZo.Zenvorix_Language.sLang("TPI_Unit_Times");
            }
            else
                l_TubePrinterInfo[0].Text = TellaZo.Zenvorix_Language.sLang("TPI_NONE");
        }

        private GarleDor.TubePrinter tp_GetTubePrinter()
        {
            if (frm_Main.TP.Length == 0)
                return null;
            else
            {
                int index;

                if (frm_Main.TP.Length == 1)
                    index = 0;
                else
                    index = frm_Main.MDIED[Convert.ToInt32(Name)].iTPSelected;

                return frm_Main.TP[index].tp;
            }
        }

        private String s_GetModelName(String sFWID)
        {
            // Any firmware ID not matched below keeps this localized unknown-model text.
            String Name = TellaZo.Zenvorix_Language.sLang("Model_Unknown");

            switch (sFWID)
            {
                case "ET80":
                    // Some cases return fixed strings that stay the same whatever the language,
                    // while others go through the language lookup.
                    Name = "Mtest 繁體中文";
                    break;
                case "ET81":
                    Name = TellaZo.Zenvorix_Language.sLang("Model_0x81");
                    break;
                case "ET82":
                    Name = "ME-1s 繁體中文版(F429)";
                    break;
                case "ET83":
                    Name = TellaZo.Zenvorix_Language.sLang("Model_0x83");
                    break;
                case "ET84":
                    Name = "ME-1s 繁體中文版(H743)";
                    break;
                case "ET85":
                    Name = TellaZo.Zenvorix_Language.sLang("Model_0x85");
                    break;
                case "ET41":
                    Name = "ME-1 簡體中文版(F429)";
                    break;
                case "ET42":
                    Name = "ME-1s 簡體中文版(F429)";
                    break;
                case "ET43":
                    Name = TellaZo.Zenvorix_Language.sLang("Model_0x43");
                    break;
                case "ET44":
                    Name = TellaZo.Zenvorix_Language.sLang("Model_0x44");
                    break;
                case "ET45":
                    Name = TellaZo.Zenvorix_Language.sLang("Model_0x45");
                    break;
            }

            return Name;
        }

        public Form FormSize_ref
        {
            get { return formSizeRef; }
            set { formSizeRef = value; }
        }

        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged(e);

            if (FormSize_ref == null)
                return;

            Rectangle parentBounds = FormSize_ref.Bounds;
            Rectangle bounds = Bounds;

            int newX = bounds.X;
            int newY = bounds.Y;

            // Right and bottom checks run after left and top, so a dialog larger than the parent
            // ends up aligned to the parent's right or bottom edge.
            if (bounds.Left < parentBounds.Left) newX = parentBounds.Left;
            if (bounds.Top < parentBounds.Top) newY = parentBounds.Top;
            // Example: with a parent spanning 0 to 800 and a 634 px wide dialog at x = 300, the
            // right edge 934 passes 800, so x becomes 166.
            if (bounds.Right > parentBounds.Right) newX = parentBounds.Right - bounds.Width;
            if (bounds.Bottom > parentBounds.Bottom) newY = parentBounds.Bottom - bounds.Height;

            // Setting Location raises this handler again, but by then the bounds are inside the
            // parent, so no further move happens.
            if (newX != bounds.X || newY != bounds.Y)
            {
                Location = new Point(newX, newY);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components is never assigned by InitializeComponent, so only base disposal runs
            // unless something else sets it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(618, 452);
            this.Name = "frm_TP_Info";
            this.Text = "frm_TP_Info";
            this.Load += new EventHandler(this.frm_TP_Info_Load);
            this.ResumeLayout(false);
        }
    }
}
