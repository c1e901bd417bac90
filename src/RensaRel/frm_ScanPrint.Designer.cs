using System.Drawing;
using System.Windows.Forms;

namespace RensaRel
{
    partial class frm_ScanPrint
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
            l_ScanMode = new Label();
            p_ScanMode = new Panel();
            t_ScanModeEra = new TextBox();
            l_ScanModeState = new Label();
            l_ScanModeEra = new Label();
            p_ManualMode = new Panel();
            l_ManualState = new Label();
            l_ManualEra = new Label();
            l_ManualMode = new Label();
            b_ManualEra = new Button();
            b_Close = new Button();
            p_ScanMode.SuspendLayout();
            p_ManualMode.SuspendLayout();
            SuspendLayout();
            // 
            // l_ScanMode
            // 
            l_ScanMode.AutoSize = true;
            l_ScanMode.Font = new Font("微軟正黑體", 9f, FontStyle.Regular, GraphicsUnit.Point, 136);
            l_ScanMode.Location = new Point(40, 25);
            l_ScanMode.Name = "l_ScanMode";
            l_ScanMode.Size = new Size(131, 27);
            l_ScanMode.TabIndex = 0;
            l_ScanMode.Text = "l_ScanMode";
            // 
            // p_ScanMode
            // 
            p_ScanMode.Controls.Add(t_ScanModeEra);
            p_ScanMode.Controls.Add(l_ScanModeState);
            p_ScanMode.Controls.Add(l_ScanModeEra);
            p_ScanMode.Controls.Add(l_ScanMode);
            p_ScanMode.Location = new Point(20, 15);
            p_ScanMode.Name = "p_ScanMode";
            p_ScanMode.Size = new Size(575, 226);
            p_ScanMode.TabIndex = 1;
            // 
            // t_ScanModeEra
            // 
            t_ScanModeEra.Font = new Font("微軟正黑體", 9f, FontStyle.Regular, GraphicsUnit.Point, 136);
            t_ScanModeEra.Location = new Point(268, 87);
            t_ScanModeEra.Name = "t_ScanModeEra";
            t_ScanModeEra.Size = new Size(196, 35);
            t_ScanModeEra.TabIndex = 2;
            t_ScanModeEra.KeyPress += t_ScanModeEra_KeyPress;
            // 
            // l_ScanModeState
            // 
            l_ScanModeState.AutoSize = true;
            l_ScanModeState.Font = new Font("微軟正黑體", 9f, FontStyle.Regular, GraphicsUnit.Point, 136);
            l_ScanModeState.Location = new Point(40, 155);
            l_ScanModeState.Name = "l_ScanModeState";
            l_ScanModeState.Size = new Size(183, 27);
            l_ScanModeState.TabIndex = 2;
            l_ScanModeState.Text = "l_ScanModeState";
            // 
            // l_ScanModeEra
            // 
            l_ScanModeEra.AutoSize = true;
            l_ScanModeEra.Font = new Font("微軟正黑體", 9f, FontStyle.Regular, GraphicsUnit.Point, 136);
            l_ScanModeEra.Location = new Point(40, 90);
            l_ScanModeEra.Name = "l_ScanModeEra";
            l_ScanModeEra.Size = new Size(162, 27);
            l_ScanModeEra.TabIndex = 1;
            l_ScanModeEra.Text = "l_ScanModeEra";
            // 
            // p_ManualMode
            // 
            p_ManualMode.Controls.Add(b_ManualEra);
            p_ManualMode.Controls.Add(l_ManualState);
            p_ManualMode.Controls.Add(l_ManualEra);
            p_ManualMode.Controls.Add(l_ManualMode);
            p_ManualMode.Location = new Point(20, 285);
            p_ManualMode.Name = "p_ManualMode";
            p_ManualMode.Size = new Size(575, 226);
            p_ManualMode.TabIndex = 3;
            // 
            // l_ManualState
            // 
            l_ManualState.AutoSize = true;
            l_ManualState.Font = new Font("微軟正黑體", 9f, FontStyle.Regular, GraphicsUnit.Point, 136);
            l_ManualState.Location = new Point(40, 155);
            l_ManualState.Name = "l_ManualState";
            l_ManualState.Size = new Size(153, 27);
            l_ManualState.TabIndex = 2;
            l_ManualState.Text = "l_ManualState";
            // 
            // l_ManualEra
            // 
            l_ManualEra.AutoSize = true;
            l_ManualEra.Font = new Font("微軟正黑體", 9f, FontStyle.Regular, GraphicsUnit.Point, 136);
            l_ManualEra.Location = new Point(40, 90);
            l_ManualEra.Name = "l_ManualEra";
            l_ManualEra.Size = new Size(132, 27);
            l_ManualEra.TabIndex = 1;
            l_ManualEra.Text = "l_ManualEra";
            // 
            // l_ManualMode
            // 
            l_ManualMode.AutoSize = true;
            l_ManualMode.Font = new Font("微軟正黑體", 9f, FontStyle.Regular, GraphicsUnit.Point, 136);
            l_ManualMode.Location = new Point(40, 25);
            l_ManualMode.Name = "l_ManualMode";
            l_ManualMode.Size = new Size(159, 27);
            l_ManualMode.TabIndex = 0;
            l_ManualMode.Text = "l_ManualMode";
            // 
            // b_ManualEra
            // 
            b_ManualEra.Font = new Font("微軟正黑體", 9f, FontStyle.Regular, GraphicsUnit.Point, 136);
            b_ManualEra.Location = new Point(268, 87);
            b_ManualEra.Name = "b_ManualEra";
            b_ManualEra.Size = new Size(124, 35);
            b_ManualEra.TabIndex = 4;
            b_ManualEra.Text = "b_ManualEra";
            b_ManualEra.UseVisualStyleBackColor = true;
            b_ManualEra.Click += b_ManualEra_Click;
            // 
            // b_Close
            // 
            b_Close.Font = new Font("微軟正黑體", 9f, FontStyle.Regular, GraphicsUnit.Point, 136);
            b_Close.Location = new Point(471, 526);
            b_Close.Name = "b_Close";
            b_Close.Size = new Size(124, 35);
            b_Close.TabIndex = 5;
            b_Close.Text = "b_Close";
            b_Close.UseVisualStyleBackColor = true;
            // 
            // frm_ScanPrint
            // 
            AutoScaleDimensions = new SizeF(11f, 21f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(623, 573);
            Controls.Add(b_Close);
            Controls.Add(p_ManualMode);
            Controls.Add(p_ScanMode);
            Name = "frm_ScanPrint";
            Text = "frm_ScanPrint";
            Load += frm_ScanPrint_Load;
            p_ScanMode.ResumeLayout(false);
            p_ScanMode.PerformLayout();
            p_ManualMode.ResumeLayout(false);
            p_ManualMode.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
        private Label l_ScanMode;
        private Panel p_ScanMode;
        private TextBox t_ScanModeEra;
        private Label l_ScanModeState;
        private Label l_ScanModeEra;
        private Panel p_ManualMode;
        private Label l_ManualState;
        private Label l_ManualEra;
        private Label l_ManualMode;
        private Button b_ManualEra;
        private Button b_Close;
    }
}
