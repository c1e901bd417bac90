using System.Windows.Forms;

namespace RensaRel
{
    partial class frm_Preference
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.l_Core = new System.Windows.Forms.Label();
            this.cb_Core = new System.Windows.Forms.ComboBox();
            this.l_Material = new System.Windows.Forms.Label();
            this.cb_Material = new System.Windows.Forms.ComboBox();
            this.l_Size = new System.Windows.Forms.Label();
            this.cb_Size = new System.Windows.Forms.ComboBox();
            this.l_SegMark = new System.Windows.Forms.Label();
            this.cb_SegMark = new System.Windows.Forms.ComboBox();
            this.l_PRPriority = new System.Windows.Forms.Label();
            this.cb_PRPriority = new System.Windows.Forms.ComboBox();
            this.l_69Style = new System.Windows.Forms.Label();
            this.cb_69Style = new System.Windows.Forms.ComboBox();
            this.l_IJStyle = new System.Windows.Forms.Label();
            this.cb_IJStyle = new System.Windows.Forms.ComboBox();
            this.l_Align = new System.Windows.Forms.Label();
            this.cb_Align = new System.Windows.Forms.ComboBox();
            this.l_Copies = new System.Windows.Forms.Label();
            this.nud_Copies = new System.Windows.Forms.NumericUpDown();
            this.l_SegLength = new System.Windows.Forms.Label();
            this.nud_SegLength = new System.Windows.Forms.NumericUpDown();
            this.l_LS = new System.Windows.Forms.Label();
            this.cb_LS = new System.Windows.Forms.ComboBox();
            this.l_FontSize = new System.Windows.Forms.Label();
            this.cb_FontSize = new System.Windows.Forms.ComboBox();
            this.l_CharWidth = new System.Windows.Forms.Label();
            this.cb_CharWidth = new System.Windows.Forms.ComboBox();
            this.l_CharSpace = new System.Windows.Forms.Label();
            this.cb_CharSpace = new System.Windows.Forms.ComboBox();
            this.b_OK = new System.Windows.Forms.Button();
            this.b_Cancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nud_Copies)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_SegLength)).BeginInit();
            this.SuspendLayout();
            // 
            // l_Core
            // 
            this.l_Core.Location = new System.Drawing.Point(12, 18);
            this.l_Core.Name = "l_Core";
            this.l_Core.Size = new System.Drawing.Size(110, 18);
            this.l_Core.TabIndex = 0;
            this.l_Core.Text = "核心";
            // 
            // cb_Core
            // 
            this.cb_Core.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_Core.Location = new System.Drawing.Point(130, 15);
            this.cb_Core.Name = "cb_Core";
            this.cb_Core.Size = new System.Drawing.Size(150, 20);
            this.cb_Core.TabIndex = 1;
            this.cb_Core.SelectedIndexChanged += new System.EventHandler(this.cb_Core_SelectedIndexChanged);
            // 
            // l_Material
            // 
            this.l_Material.Location = new System.Drawing.Point(12, 48);
            this.l_Material.Name = "l_Material";
            this.l_Material.Size = new System.Drawing.Size(110, 18);
            this.l_Material.TabIndex = 2;
            this.l_Material.Text = "材料";
            // 
            // cb_Material
            // 
            this.cb_Material.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_Material.Location = new System.Drawing.Point(130, 45);
            this.cb_Material.Name = "cb_Material";
            this.cb_Material.Size = new System.Drawing.Size(150, 20);
            this.cb_Material.TabIndex = 3;
            this.cb_Material.SelectedIndexChanged += new System.EventHandler(this.cb_Material_SelectedIndexChanged);
            // 
            // l_Size
            // 
            this.l_Size.Location = new System.Drawing.Point(12, 78);
            this.l_Size.Name = "l_Size";
            this.l_Size.Size = new System.Drawing.Size(110, 18);
            this.l_Size.TabIndex = 4;
            this.l_Size.Text = "尺寸";
            // 
            // cb_Size
            // 
            this.cb_Size.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_Size.Location = new System.Drawing.Point(130, 75);
            this.cb_Size.Name = "cb_Size";
            this.cb_Size.Size = new System.Drawing.Size(150, 20);
            this.cb_Size.TabIndex = 5;
            // 
            // l_SegMark
            // 
            this.l_SegMark.Location = new System.Drawing.Point(12, 108);
            this.l_SegMark.Name = "l_SegMark";
            this.l_SegMark.Size = new System.Drawing.Size(110, 18);
            this.l_SegMark.TabIndex = 6;
            this.l_SegMark.Text = "段落記號";
            // 
            // cb_SegMark
            // 
            this.cb_SegMark.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_SegMark.Location = new System.Drawing.Point(130, 105);
            this.cb_SegMark.Name = "cb_SegMark";
            this.cb_SegMark.Size = new System.Drawing.Size(150, 20);
            this.cb_SegMark.TabIndex = 7;
            // 
            // l_PRPriority
            // 
            this.l_PRPriority.Location = new System.Drawing.Point(12, 138);
            this.l_PRPriority.Name = "l_PRPriority";
            this.l_PRPriority.Size = new System.Drawing.Size(110, 18);
            this.l_PRPriority.TabIndex = 8;
            this.l_PRPriority.Text = "列印順序";
            // 
            // cb_PRPriority
            // 
            this.cb_PRPriority.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_PRPriority.Location = new System.Drawing.Point(130, 135);
            this.cb_PRPriority.Name = "cb_PRPriority";
            this.cb_PRPriority.Size = new System.Drawing.Size(150, 20);
            this.cb_PRPriority.TabIndex = 9;
            // 
            // l_69Style
            // 
            this.l_69Style.Location = new System.Drawing.Point(12, 168);
            this.l_69Style.Name = "l_69Style";
            this.l_69Style.Size = new System.Drawing.Size(110, 18);
            this.l_69Style.TabIndex = 10;
            this.l_69Style.Text = "6/9 樣式";
            // 
            // cb_69Style
            // 
            this.cb_69Style.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_69Style.Location = new System.Drawing.Point(130, 165);
            this.cb_69Style.Name = "cb_69Style";
            this.cb_69Style.Size = new System.Drawing.Size(150, 20);
            this.cb_69Style.TabIndex = 11;
            // 
            // l_IJStyle
            // 
            this.l_IJStyle.Location = new System.Drawing.Point(12, 198);
            this.l_IJStyle.Name = "l_IJStyle";
            this.l_IJStyle.Size = new System.Drawing.Size(110, 18);
            this.l_IJStyle.TabIndex = 12;
            this.l_IJStyle.Text = "IJ 樣式";
            // 
            // cb_IJStyle
            // 
            this.cb_IJStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_IJStyle.Location = new System.Drawing.Point(130, 195);
            this.cb_IJStyle.Name = "cb_IJStyle";
            this.cb_IJStyle.Size = new System.Drawing.Size(150, 20);
            this.cb_IJStyle.TabIndex = 13;
            // 
            // l_Align
            // 
            this.l_Align.Location = new System.Drawing.Point(12, 228);
            this.l_Align.Name = "l_Align";
            this.l_Align.Size = new System.Drawing.Size(110, 18);
            this.l_Align.TabIndex = 14;
            this.l_Align.Text = "對齊";
            // 
            // cb_Align
            // 
            this.cb_Align.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_Align.Location = new System.Drawing.Point(130, 225);
            this.cb_Align.Name = "cb_Align";
            this.cb_Align.Size = new System.Drawing.Size(150, 20);
            this.cb_Align.TabIndex = 15;
            // 
            // l_Copies
            // 
            this.l_Copies.Location = new System.Drawing.Point(300, 18);
            this.l_Copies.Name = "l_Copies";
            this.l_Copies.Size = new System.Drawing.Size(110, 18);
            this.l_Copies.TabIndex = 16;
            this.l_Copies.Text = "份數";
            // 
            // nud_Copies
            // 
            this.nud_Copies.Location = new System.Drawing.Point(418, 15);
            this.nud_Copies.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.nud_Copies.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nud_Copies.Name = "nud_Copies";
            this.nud_Copies.Size = new System.Drawing.Size(150, 22);
            this.nud_Copies.TabIndex = 17;
            this.nud_Copies.Value = new decimal(new int[] { 2, 0, 0, 0 });
            // 
            // l_SegLength
            // 
            this.l_SegLength.Location = new System.Drawing.Point(300, 48);
            this.l_SegLength.Name = "l_SegLength";
            this.l_SegLength.Size = new System.Drawing.Size(110, 18);
            this.l_SegLength.TabIndex = 18;
            this.l_SegLength.Text = "段長 (mm)";
            // 
            // nud_SegLength
            // 
            this.nud_SegLength.DecimalPlaces = 1;
            this.nud_SegLength.Location = new System.Drawing.Point(418, 45);
            this.nud_SegLength.Maximum = new decimal(new int[] { 300, 0, 0, 0 });
            this.nud_SegLength.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.nud_SegLength.Name = "nud_SegLength";
            this.nud_SegLength.Size = new System.Drawing.Size(150, 22);
            this.nud_SegLength.TabIndex = 19;
            this.nud_SegLength.Value = new decimal(new int[] { 20, 0, 0, 0 });
            // 
            // l_LS
            // 
            this.l_LS.Location = new System.Drawing.Point(300, 78);
            this.l_LS.Name = "l_LS";
            this.l_LS.Size = new System.Drawing.Size(110, 18);
            this.l_LS.TabIndex = 20;
            this.l_LS.Text = "行距";
            // 
            // cb_LS
            // 
            this.cb_LS.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_LS.Location = new System.Drawing.Point(418, 75);
            this.cb_LS.Name = "cb_LS";
            this.cb_LS.Size = new System.Drawing.Size(150, 20);
            this.cb_LS.TabIndex = 21;
            // 
            // l_FontSize
            // 
            this.l_FontSize.Location = new System.Drawing.Point(300, 108);
            this.l_FontSize.Name = "l_FontSize";
            this.l_FontSize.Size = new System.Drawing.Size(110, 18);
            this.l_FontSize.TabIndex = 22;
            this.l_FontSize.Text = "字體大小";
            // 
            // cb_FontSize
            // 
            this.cb_FontSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_FontSize.Location = new System.Drawing.Point(418, 105);
            this.cb_FontSize.Name = "cb_FontSize";
            this.cb_FontSize.Size = new System.Drawing.Size(150, 20);
            this.cb_FontSize.TabIndex = 23;
            // 
            // l_CharWidth
            // 
            this.l_CharWidth.Location = new System.Drawing.Point(300, 138);
            this.l_CharWidth.Name = "l_CharWidth";
            this.l_CharWidth.Size = new System.Drawing.Size(110, 18);
            this.l_CharWidth.TabIndex = 24;
            this.l_CharWidth.Text = "字寬";
            // 
            // cb_CharWidth
            // 
            this.cb_CharWidth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_CharWidth.Location = new System.Drawing.Point(418, 135);
            this.cb_CharWidth.Name = "cb_CharWidth";
            this.cb_CharWidth.Size = new System.Drawing.Size(150, 20);
            this.cb_CharWidth.TabIndex = 25;
            // 
            // l_CharSpace
            // 
            this.l_CharSpace.Location = new System.Drawing.Point(300, 168);
            this.l_CharSpace.Name = "l_CharSpace";
            this.l_CharSpace.Size = new System.Drawing.Size(110, 18);
            this.l_CharSpace.TabIndex = 26;
            this.l_CharSpace.Text = "字距";
            // 
            // cb_CharSpace
            // 
            this.cb_CharSpace.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_CharSpace.Location = new System.Drawing.Point(418, 165);
            this.cb_CharSpace.Name = "cb_CharSpace";
            this.cb_CharSpace.Size = new System.Drawing.Size(150, 20);
            this.cb_CharSpace.TabIndex = 27;
            // 
            // b_OK
            // 
            this.b_OK.Location = new System.Drawing.Point(388, 260);
            this.b_OK.Name = "b_OK";
            this.b_OK.Size = new System.Drawing.Size(75, 28);
            this.b_OK.TabIndex = 28;
            this.b_OK.Text = "確定";
            this.b_OK.UseVisualStyleBackColor = true;
            this.b_OK.Click += new System.EventHandler(this.b_OK_Click);
            // 
            // b_Cancel
            // 
            this.b_Cancel.Location = new System.Drawing.Point(473, 260);
            this.b_Cancel.Name = "b_Cancel";
            this.b_Cancel.Size = new System.Drawing.Size(75, 28);
            this.b_Cancel.TabIndex = 29;
            this.b_Cancel.Text = "取消";
            this.b_Cancel.UseVisualStyleBackColor = true;
            this.b_Cancel.Click += new System.EventHandler(this.b_Cancel_Click);
            // 
            // frm_Preference
            // 
            this.AcceptButton = this.b_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.b_Cancel;
            this.ClientSize = new System.Drawing.Size(584, 301);
            this.Controls.Add(this.b_Cancel);
            this.Controls.Add(this.b_OK);
            this.Controls.Add(this.cb_CharSpace);
            this.Controls.Add(this.l_CharSpace);
            this.Controls.Add(this.cb_CharWidth);
            this.Controls.Add(this.l_CharWidth);
            this.Controls.Add(this.cb_FontSize);
            this.Controls.Add(this.l_FontSize);
            this.Controls.Add(this.cb_LS);
            this.Controls.Add(this.l_LS);
            this.Controls.Add(this.nud_SegLength);
            this.Controls.Add(this.l_SegLength);
            this.Controls.Add(this.nud_Copies);
            this.Controls.Add(this.l_Copies);
            this.Controls.Add(this.cb_Align);
            this.Controls.Add(this.l_Align);
            this.Controls.Add(this.cb_IJStyle);
            this.Controls.Add(this.l_IJStyle);
            this.Controls.Add(this.cb_69Style);
            this.Controls.Add(this.l_69Style);
            this.Controls.Add(this.cb_PRPriority);
            this.Controls.Add(this.l_PRPriority);
            this.Controls.Add(this.cb_SegMark);
            this.Controls.Add(this.l_SegMark);
            this.Controls.Add(this.cb_Size);
            this.Controls.Add(this.l_Size);
            this.Controls.Add(this.cb_Material);
            this.Controls.Add(this.l_Material);
            this.Controls.Add(this.cb_Core);
            this.Controls.Add(this.l_Core);
            this.Name = "frm_Preference";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "frm_Preference";
            this.Load += new System.EventHandler(this.frm_Preference_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nud_Copies)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_SegLength)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private Label l_Core;
        private ComboBox cb_Core;
        private Label l_Material;
        private ComboBox cb_Material;
        private Label l_Size;
        private ComboBox cb_Size;
        private Label l_SegMark;
        private ComboBox cb_SegMark;
        private Label l_PRPriority;
        private ComboBox cb_PRPriority;
        private Label l_69Style;
        private ComboBox cb_69Style;
        private Label l_IJStyle;
        private ComboBox cb_IJStyle;
        private Label l_Align;
        private ComboBox cb_Align;
        private Label l_Copies;
        private NumericUpDown nud_Copies;
        private Label l_SegLength;
        private NumericUpDown nud_SegLength;
        private Label l_LS;
        private ComboBox cb_LS;
        private Label l_FontSize;
        private ComboBox cb_FontSize;
        private Label l_CharWidth;
        private ComboBox cb_CharWidth;
        private Label l_CharSpace;
        private ComboBox cb_CharSpace;
        private Button b_OK;
        private Button b_Cancel;
    }
}
