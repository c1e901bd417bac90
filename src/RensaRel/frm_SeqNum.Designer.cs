namespace RensaRel
{
    partial class frm_SeqNum
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.b_submit = new System.Windows.Forms.Button();
            this.b_cancel = new System.Windows.Forms.Button();
            this.r_Oct = new System.Windows.Forms.RadioButton();
            this.r_Dec = new System.Windows.Forms.RadioButton();
            this.r_Hex = new System.Windows.Forms.RadioButton();
            this.r_Letter = new System.Windows.Forms.RadioButton();
            this.l_string_start = new System.Windows.Forms.Label();
            this.l_string_end = new System.Windows.Forms.Label();
            this.l_string_step = new System.Windows.Forms.Label();
            this.t_string_start = new System.Windows.Forms.TextBox();
            this.t_string_end = new System.Windows.Forms.TextBox();
            this.t_string_step = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // b_submit
            // 
            this.b_submit.Location = new System.Drawing.Point(384, 280);
            this.b_submit.Name = "b_submit";
            this.b_submit.Size = new System.Drawing.Size(123, 46);
            this.b_submit.TabIndex = 0;
            this.b_submit.Text = "Submit";
            this.b_submit.UseVisualStyleBackColor = true;
            this.b_submit.Click += new System.EventHandler(this.b_submit_Click);
            // 
            // b_cancel
            // 
            this.b_cancel.Location = new System.Drawing.Point(528, 280);
            this.b_cancel.Name = "b_cancel";
            this.b_cancel.Size = new System.Drawing.Size(123, 46);
            this.b_cancel.TabIndex = 1;
            this.b_cancel.Text = "Cancel";
            this.b_cancel.UseVisualStyleBackColor = true;
            this.b_cancel.Click += new System.EventHandler(this.b_cancel_Click);
            // 
            // r_Oct
            // 
            this.r_Oct.Location = new System.Drawing.Point(50, 35);
            this.r_Oct.Name = "r_Oct";
            this.r_Oct.Size = new System.Drawing.Size(240, 30);
            this.r_Oct.TabIndex = 2;
            this.r_Oct.Text = "八進位 (0 - 7777)";
            this.r_Oct.UseVisualStyleBackColor = true;
            // 
            // r_Dec
            // 
            this.r_Dec.Checked = true;
            this.r_Dec.Location = new System.Drawing.Point(50, 100);
            this.r_Dec.Name = "r_Dec";
            this.r_Dec.Size = new System.Drawing.Size(240, 30);
            this.r_Dec.TabIndex = 3;
            this.r_Dec.TabStop = true;
            this.r_Dec.Text = "十進位 (0 - 9999)";
            this.r_Dec.UseVisualStyleBackColor = true;
            // 
            // r_Hex
            // 
            this.r_Hex.Location = new System.Drawing.Point(50, 165);
            this.r_Hex.Name = "r_Hex";
            this.r_Hex.Size = new System.Drawing.Size(240, 30);
            this.r_Hex.TabIndex = 4;
            this.r_Hex.Text = "十六進位 (0 - FFFF)";
            this.r_Hex.UseVisualStyleBackColor = true;
            // 
            // r_Letter
            // 
            this.r_Letter.Location = new System.Drawing.Point(50, 230);
            this.r_Letter.Name = "r_Letter";
            this.r_Letter.Size = new System.Drawing.Size(240, 30);
            this.r_Letter.TabIndex = 5;
            this.r_Letter.Text = "字母進位 (A-Z, a-z)";
            this.r_Letter.UseVisualStyleBackColor = true;
            // 
            // l_string_start
            // 
            this.l_string_start.AutoSize = true;
            this.l_string_start.Location = new System.Drawing.Point(400, 40);
            this.l_string_start.Name = "l_string_start";
            this.l_string_start.Size = new System.Drawing.Size(52, 21);
            this.l_string_start.TabIndex = 6;
            this.l_string_start.Text = "開始";
            // 
            // l_string_end
            // 
            this.l_string_end.AutoSize = true;
            this.l_string_end.Location = new System.Drawing.Point(400, 100);
            this.l_string_end.Name = "l_string_end";
            this.l_string_end.Size = new System.Drawing.Size(52, 21);
            this.l_string_end.TabIndex = 7;
            this.l_string_end.Text = "結束";
            // 
            // l_string_step
            // 
            this.l_string_step.AutoSize = true;
            this.l_string_step.Location = new System.Drawing.Point(400, 160);
            this.l_string_step.Name = "l_string_step";
            this.l_string_step.Size = new System.Drawing.Size(52, 21);
            this.l_string_step.TabIndex = 8;
            this.l_string_step.Text = "間隔";
            // 
            // t_string_start
            // 
            this.t_string_start.Location = new System.Drawing.Point(460, 37);
            this.t_string_start.MaxLength = 4;
            this.t_string_start.Name = "t_string_start";
            this.t_string_start.Size = new System.Drawing.Size(70, 33);
            this.t_string_start.TabIndex = 9;
            // 
            // t_string_end
            // 
            this.t_string_end.Location = new System.Drawing.Point(460, 97);
            this.t_string_end.MaxLength = 4;
            this.t_string_end.Name = "t_string_end";
            this.t_string_end.Size = new System.Drawing.Size(70, 33);
            this.t_string_end.TabIndex = 10;
            // 
            // t_string_step
            // 
            this.t_string_step.Location = new System.Drawing.Point(460, 157);
            this.t_string_step.MaxLength = 2;
            this.t_string_step.Name = "t_string_step";
            this.t_string_step.Size = new System.Drawing.Size(70, 33);
            this.t_string_step.TabIndex = 11;
            // 
            // frm_SeqNum
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 21F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(679, 348);
            this.Controls.Add(this.t_string_step);
            this.Controls.Add(this.t_string_end);
            this.Controls.Add(this.t_string_start);
            this.Controls.Add(this.l_string_step);
            this.Controls.Add(this.l_string_end);
            this.Controls.Add(this.l_string_start);
            this.Controls.Add(this.r_Letter);
            this.Controls.Add(this.r_Hex);
            this.Controls.Add(this.r_Dec);
            this.Controls.Add(this.r_Oct);
            this.Controls.Add(this.b_cancel);
            this.Controls.Add(this.b_submit);
            this.Name = "frm_SeqNum";
            this.Text = "Form1";
            this.Load += new System.EventHandler(this.frm_SeqNum_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        private frm_TP_Editor _targetEditor;
        private System.Windows.Forms.Button b_submit;
        private System.Windows.Forms.Button b_cancel;
        private System.Windows.Forms.RadioButton r_Oct;
        private System.Windows.Forms.RadioButton r_Dec;
        private System.Windows.Forms.RadioButton r_Hex;
        private System.Windows.Forms.RadioButton r_Letter;
        private System.Windows.Forms.Label l_string_start;
        private System.Windows.Forms.Label l_string_end;
        private System.Windows.Forms.Label l_string_step;
        private System.Windows.Forms.TextBox t_string_start;
        private System.Windows.Forms.TextBox t_string_end;
        private System.Windows.Forms.TextBox t_string_step;
        System.Windows.Forms.Form formSizeRef;
        private bool _isLoading = false; // 追蹤初始化狀態
    }
}
