using System.Windows.Forms;

namespace RensaRel
{
    partial class frm_Font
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
            this.r_PCFont = new System.Windows.Forms.RadioButton();
            this.cb_FontName = new System.Windows.Forms.ComboBox();
            this.c_Bold = new System.Windows.Forms.CheckBox();
            this.c_Italic = new System.Windows.Forms.CheckBox();
            this.c_Inverse = new System.Windows.Forms.CheckBox();
            this.l_Preview = new System.Windows.Forms.Label();
            this.r_BuiltIn = new System.Windows.Forms.RadioButton();
            this.g_Scope = new System.Windows.Forms.GroupBox();
            this.r_All = new System.Windows.Forms.RadioButton();
            this.r_Select = new System.Windows.Forms.RadioButton();
            this.r_Current = new System.Windows.Forms.RadioButton();
            this.cb_StyleGroup = new System.Windows.Forms.ComboBox();
            this.b_OK = new System.Windows.Forms.Button();
            this.b_Cancel = new System.Windows.Forms.Button();
            this.g_Scope.SuspendLayout();
            this.SuspendLayout();
            // 
            // r_PCFont
            // 
            this.r_PCFont.Location = new System.Drawing.Point(12, 12);
            this.r_PCFont.Name = "r_PCFont";
            this.r_PCFont.Size = new System.Drawing.Size(250, 24);
            this.r_PCFont.TabIndex = 0;
            this.r_PCFont.Text = "電腦字型";
            this.r_PCFont.UseVisualStyleBackColor = true;
            this.r_PCFont.CheckedChanged += new System.EventHandler(this.Font_Changed);
            // 
            // cb_FontName
            // 
            this.cb_FontName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_FontName.Location = new System.Drawing.Point(32, 42);
            this.cb_FontName.Name = "cb_FontName";
            this.cb_FontName.Size = new System.Drawing.Size(260, 20);
            this.cb_FontName.TabIndex = 1;
            this.cb_FontName.SelectedIndexChanged += new System.EventHandler(this.Font_Changed);
            // 
            // c_Bold
            // 
            this.c_Bold.Location = new System.Drawing.Point(32, 72);
            this.c_Bold.Name = "c_Bold";
            this.c_Bold.Size = new System.Drawing.Size(100, 24);
            this.c_Bold.TabIndex = 2;
            this.c_Bold.Text = "粗體";
            this.c_Bold.UseVisualStyleBackColor = true;
            this.c_Bold.CheckedChanged += new System.EventHandler(this.Font_Changed);
            // 
            // c_Italic
            // 
            this.c_Italic.Location = new System.Drawing.Point(142, 72);
            this.c_Italic.Name = "c_Italic";
            this.c_Italic.Size = new System.Drawing.Size(100, 24);
            this.c_Italic.TabIndex = 3;
            this.c_Italic.Text = "斜體";
            this.c_Italic.UseVisualStyleBackColor = true;
            this.c_Italic.CheckedChanged += new System.EventHandler(this.Font_Changed);
            // 
            // c_Inverse
            // 
            this.c_Inverse.Location = new System.Drawing.Point(252, 72);
            this.c_Inverse.Name = "c_Inverse";
            this.c_Inverse.Size = new System.Drawing.Size(100, 24);
            this.c_Inverse.TabIndex = 4;
            this.c_Inverse.Text = "反白";
            this.c_Inverse.UseVisualStyleBackColor = true;
            this.c_Inverse.CheckedChanged += new System.EventHandler(this.Font_Changed);
            // 
            // l_Preview
            // 
            this.l_Preview.BackColor = System.Drawing.Color.White;
            this.l_Preview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.l_Preview.Location = new System.Drawing.Point(32, 102);
            this.l_Preview.Name = "l_Preview";
            this.l_Preview.Size = new System.Drawing.Size(410, 60);
            this.l_Preview.TabIndex = 5;
            this.l_Preview.Text = "字型 AaBb 123";
            this.l_Preview.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // r_BuiltIn
            // 
            this.r_BuiltIn.Checked = true;
            this.r_BuiltIn.Location = new System.Drawing.Point(12, 172);
            this.r_BuiltIn.Name = "r_BuiltIn";
            this.r_BuiltIn.Size = new System.Drawing.Size(250, 24);
            this.r_BuiltIn.TabIndex = 6;
            this.r_BuiltIn.TabStop = true;
            this.r_BuiltIn.Text = "內建字型";
            this.r_BuiltIn.UseVisualStyleBackColor = true;
            // 
            // g_Scope
            // 
            this.g_Scope.Controls.Add(this.cb_StyleGroup);
            this.g_Scope.Controls.Add(this.r_Current);
            this.g_Scope.Controls.Add(this.r_Select);
            this.g_Scope.Controls.Add(this.r_All);
            this.g_Scope.Location = new System.Drawing.Point(12, 204);
            this.g_Scope.Name = "g_Scope";
            this.g_Scope.Size = new System.Drawing.Size(430, 80);
            this.g_Scope.TabIndex = 7;
            this.g_Scope.TabStop = false;
            this.g_Scope.Text = "套用範圍";
            // 
            // r_All
            // 
            this.r_All.Location = new System.Drawing.Point(15, 20);
            this.r_All.Name = "r_All";
            this.r_All.Size = new System.Drawing.Size(120, 24);
            this.r_All.TabIndex = 0;
            this.r_All.Text = "全部";
            this.r_All.UseVisualStyleBackColor = true;
            // 
            // r_Select
            // 
            this.r_Select.Location = new System.Drawing.Point(140, 20);
            this.r_Select.Name = "r_Select";
            this.r_Select.Size = new System.Drawing.Size(120, 24);
            this.r_Select.TabIndex = 1;
            this.r_Select.Text = "勾選列";
            this.r_Select.UseVisualStyleBackColor = true;
            // 
            // r_Current
            // 
            this.r_Current.Checked = true;
            this.r_Current.Location = new System.Drawing.Point(265, 20);
            this.r_Current.Name = "r_Current";
            this.r_Current.Size = new System.Drawing.Size(120, 24);
            this.r_Current.TabIndex = 2;
            this.r_Current.TabStop = true;
            this.r_Current.Text = "目前列";
            this.r_Current.UseVisualStyleBackColor = true;
            this.r_Current.CheckedChanged += new System.EventHandler(this.Font_Changed);
            // 
            // cb_StyleGroup
            // 
            this.cb_StyleGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_StyleGroup.Location = new System.Drawing.Point(283, 48);
            this.cb_StyleGroup.Name = "cb_StyleGroup";
            this.cb_StyleGroup.Size = new System.Drawing.Size(80, 20);
            this.cb_StyleGroup.TabIndex = 3;
            // 
            // b_OK
            // 
            this.b_OK.Location = new System.Drawing.Point(282, 296);
            this.b_OK.Name = "b_OK";
            this.b_OK.Size = new System.Drawing.Size(75, 28);
            this.b_OK.TabIndex = 8;
            this.b_OK.Text = "確定";
            this.b_OK.UseVisualStyleBackColor = true;
            this.b_OK.Click += new System.EventHandler(this.b_OK_Click);
            // 
            // b_Cancel
            // 
            this.b_Cancel.Location = new System.Drawing.Point(367, 296);
            this.b_Cancel.Name = "b_Cancel";
            this.b_Cancel.Size = new System.Drawing.Size(75, 28);
            this.b_Cancel.TabIndex = 9;
            this.b_Cancel.Text = "取消";
            this.b_Cancel.UseVisualStyleBackColor = true;
            this.b_Cancel.Click += new System.EventHandler(this.b_Cancel_Click);
            // 
            // frm_Font
            // 
            this.AcceptButton = this.b_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.b_Cancel;
            this.ClientSize = new System.Drawing.Size(456, 336);
            this.Controls.Add(this.b_Cancel);
            this.Controls.Add(this.b_OK);
            this.Controls.Add(this.g_Scope);
            this.Controls.Add(this.r_BuiltIn);
            this.Controls.Add(this.l_Preview);
            this.Controls.Add(this.c_Inverse);
            this.Controls.Add(this.c_Italic);
            this.Controls.Add(this.c_Bold);
            this.Controls.Add(this.cb_FontName);
            this.Controls.Add(this.r_PCFont);
            this.Name = "frm_Font";
            this.Text = "frm_Font";
            this.Load += new System.EventHandler(this.frm_Font_Load);
            this.g_Scope.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private RadioButton r_PCFont;
        private ComboBox cb_FontName;
        private CheckBox c_Bold;
        private CheckBox c_Italic;
        private CheckBox c_Inverse;
        private Label l_Preview;
        private RadioButton r_BuiltIn;
        private GroupBox g_Scope;
        private RadioButton r_All;
        private RadioButton r_Select;
        private RadioButton r_Current;
        private ComboBox cb_StyleGroup;
        private Button b_OK;
        private Button b_Cancel;
    }
}
