using System.Windows.Forms;

namespace RensaRel
{
    partial class frm_About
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

        private void InitializeComponent()
        {
            this.Line_1 = new System.Windows.Forms.Label();
            this.Line_2 = new System.Windows.Forms.Label();
            this.Line_3 = new System.Windows.Forms.Label();
            this.b_OK = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // Line_1
            // 
            this.Line_1.Location = new System.Drawing.Point(164, 24);
            this.Line_1.Name = "Line_1";
            this.Line_1.Size = new System.Drawing.Size(357, 19);
            this.Line_1.TabIndex = 0;
            this.Line_1.Text = "label1";
            this.Line_1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Line_2
            // 
            this.Line_2.Location = new System.Drawing.Point(164, 43);
            this.Line_2.Name = "Line_2";
            this.Line_2.Size = new System.Drawing.Size(357, 19);
            this.Line_2.TabIndex = 1;
            this.Line_2.Text = "label1";
            this.Line_2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Line_3
            // 
            this.Line_3.Location = new System.Drawing.Point(164, 62);
            this.Line_3.Name = "Line_3";
            this.Line_3.Size = new System.Drawing.Size(357, 19);
            this.Line_3.TabIndex = 2;
            this.Line_3.Text = "label2";
            this.Line_3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // b_OK
            // 
            this.b_OK.Location = new System.Drawing.Point(543, 62);
            this.b_OK.Name = "b_OK";
            this.b_OK.Size = new System.Drawing.Size(69, 23);
            this.b_OK.TabIndex = 3;
            this.b_OK.Text = "button1";
            this.b_OK.UseVisualStyleBackColor = true;
            this.b_OK.Click += new System.EventHandler(this.button1_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::RensaRel.Properties.Resources.logo;
            this.pictureBox1.Location = new System.Drawing.Point(12, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(137, 49);
            this.pictureBox1.TabIndex = 4;
            this.pictureBox1.TabStop = false;
            // 
            // frm_About
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(624, 111);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.b_OK);
            this.Controls.Add(this.Line_3);
            this.Controls.Add(this.Line_2);
            this.Controls.Add(this.Line_1);
            this.Name = "frm_About";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "frm_About";
            this.Load += new System.EventHandler(this.frm_About_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }

        private Label Line_1;
        private Label Line_2;
        private Label Line_3;
        private Button b_OK;
        private PictureBox pictureBox1;
    }
}
