/*
 * A dialog for picking one special character. On Load it creates one category button for each
 * entry of frm_Main.stSpecChar and a fixed pool of 150 character labels, then reopens the
 * last-used category and highlights the last-picked label. Clicking a category button fills the
 * labels with that category's characters, one per label, and hides the unused ones. Clicking a
 * label writes its text and index back to frm_Main's static fields and closes the dialog. Resize
 * scales every position and font from a 980×960 reference grid, and OnLocationChanged keeps the
 * window inside FormSize_ref.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using static TellaZo.Zenvorix_Language;

namespace RensaRel
{
    public class frm_SpecChar : System.Windows.Forms.Form
    {
        /// <summary>
        /// Size of the label pool; only the first 150 characters of a category can be shown.
        /// </summary>
        private const int MAX_SPECCHAR_PPAGE = 150;
        private int iSelectClass = 0;
        /// <summary>
        /// Starts empty and is sized in Load to one button per category; Resize uses its length to
        /// tell whether Load has run yet.
        /// </summary>
        private Button[] b_SpecChar = new Button[0];
        /// <summary>
        /// One pool of labels is reused for every category; only each label's text and visibility
        /// change between categories.
        /// </summary>
        private Label[] l_SpecChar = new Label[MAX_SPECCHAR_PPAGE];

        public frm_SpecChar()
        {
            InitializeComponent();                       
        }

        private void frm_SpecChar_Load(object sender, EventArgs e)
        {
            int symbolToSelect;
            Color Lc = Color.White;
            Color Bc = Color.FromArgb(128, 128, 255);

            // A symbol picked on an earlier open is not picked again when this one is closed
            // without a click.
            frm_Main.sSpecChar = null;

            // Layout is suspended while the panels and the 150 labels are added, so no layout pass
            // runs for each one; it is resumed near the end of Load.
            SuspendLayout();

            flp_SpecCharBtn = new System.Windows.Forms.FlowLayoutPanel();
            flp_SpecCharBtn.AutoScroll = true;
            flp_SpecCharBtn.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            flp_SpecCharBtn.Name = "flp_SpecCharBtn";

            Controls.Add(flp_SpecCharBtn);

            // This has to run before CreateBtnAndLabel, which writes b_SpecChar[i] for every
            // category.
            Array.Resize(ref b_SpecChar, frm_Main.stSpecChar.Length); // 找到特殊符號的空間            

            flp_SpecChar = new System.Windows.Forms.FlowLayoutPanel();
            flp_SpecChar.AutoScroll = true;
            flp_SpecChar.FlowDirection = System.Windows.Forms.FlowDirection.LeftToRight;
            flp_SpecChar.Name = "flp_SpecChar";

            Controls.Add(flp_SpecChar);

            Array.Resize(ref l_SpecChar, MAX_SPECCHAR_PPAGE);
            flp_SpecCharBtn.SuspendLayout();
            flp_SpecChar.SuspendLayout();

            // Has to come before b_SpecChar_Click below, because that call reads the buttons and
            // labels created here.
            CreateBtnAndLabel();

            symbolToSelect = frm_Main.LastSelectedSpecCharPage;
            // The saved page is used directly as an index into frm_Main.stSpecChar, so it has to
            // be a valid category index.
            b_SpecChar_Click(symbolToSelect);

            // 選取先前選過的符號
            symbolToSelect = frm_Main.LastSelectedSpecCharIndex;
            // The saved index is only checked against the pool size, and a negative value skips
            // the highlight.
            if (symbolToSelect >= 0 && symbolToSelect < MAX_SPECCHAR_PPAGE)
            {
                l_SpecChar[symbolToSelect].BackColor = Color.LightBlue;
                // BeginInvoke delays the scroll until the message loop runs, after layout has
                // resumed, so the label is at its final position.
                this.BeginInvoke(new Action(() => this.flp_SpecChar.ScrollControlIntoView(this.l_SpecChar[symbolToSelect])));
            }

            flp_SpecChar.ResumeLayout(false);
            flp_SpecCharBtn.ResumeLayout(false);
            ResumeLayout(false);

            p_ElecSymbol.Image = Image.FromFile("dat/ElecSymbol.jpg");
            // Image.FromFile keeps the file open until the image is disposed, so the image is
            // released when the dialog closes.
            FormClosed += (s, ev) => p_ElecSymbol.Image.Dispose();
            p_ElecSymbol.SizeMode = PictureBoxSizeMode.StretchImage;
            
            l_ElecSymbol.Text = "電設符號需要安裝造字檔方能使用";
            l_ElecSymbol.AutoSize = false;
            l_ElecSymbol.TextAlign = ContentAlignment.MiddleCenter;
            l_ElecSymbol.ForeColor = Lc;
            l_ElecSymbol.BackColor = Bc;

            b_ElecSymbol.Text = "安裝電設符號";
            b_ElecSymbol.ForeColor = Lc;
            b_ElecSymbol.BackColor = Bc;

            // The panels and labels are created in code after the designer layout, so the resize
            // handler is called once to give them their first sizes and fonts.
            frm_SpecChar_Resize(sender, e);
            // The border and box settings are applied after sizing, so the user can't resize the
            // dialog afterwards.
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            SizeGripStyle = SizeGripStyle.Hide;
        }
        private void CreateBtnAndLabel()
        {
            int i=0;
            while (i < frm_Main.stSpecChar.Length)
            {
                // Each lambda captures this copy. Capturing the shared i would give every button
                // the final value of i, which is one past the last index.
                var index = i; // 樣式 Index               
                b_SpecChar[i] = new Button();                
                b_SpecChar[i].TextAlign = ContentAlignment.MiddleCenter;
                b_SpecChar[i].Text = frm_Main.stSpecChar[i].sName;
                flp_SpecCharBtn.Controls.Add(b_SpecChar[i]);
                b_SpecChar[i].Click += (sender1, ex) => b_SpecChar_Click(index);
                i++;
            }

            i = 0;  
            while (i < MAX_SPECCHAR_PPAGE)
            {
                var index = i;
                l_SpecChar[i] = new Label();                
                l_SpecChar[i].BackColor = Color.Transparent;
                l_SpecChar[i].TextAlign = ContentAlignment.MiddleCenter;                
                flp_SpecChar.Controls.Add(l_SpecChar[i]);
                l_SpecChar[i].Click += (sender1, ex) => l_SpecChar_Click(index);
                i++;
            }            
        }
        /// <summary>
        /// The picked character leaves through frm_Main's static fields rather than a return value,
        /// and the index is saved so that Load can highlight it on the next open.
        /// </summary>
        private void l_SpecChar_Click(int index)
        {            
            frm_Main.sSpecChar = l_SpecChar[index].Text;       
            frm_Main.LastSelectedSpecCharIndex = index;
            this.Close();            
        }       
        /// <summary>
        /// The install overlay appears only when frm_Main.bElecSymbolExist is false and the
        /// category name equals the localized SpecChar_Electric text; every other category hides
        /// it.
        /// </summary>
        private void b_SpecChar_Click(int index)
        {       
            if (!frm_Main.bElecSymbolExist && frm_Main.stSpecChar[index].sName == sLang("SpecChar_Electric"))
            {
                p_ElecSymbol.Visible = true;
                b_ElecSymbol.Visible = true;
                l_ElecSymbol.Visible = true;
            }
            else
            {
                p_ElecSymbol.Visible = false;
                b_ElecSymbol.Visible = false;
                l_ElecSymbol.Visible = false;
            }

            iSelectClass = index;
            // Saved so that the next Load reopens this category.
            frm_Main.LastSelectedSpecCharPage = index;

            for (int i=0; i<MAX_SPECCHAR_PPAGE; i++)
            {                                                                               
                // For example, with a 40-character category string, labels 0–39 each get one
                // character and labels 40–149 are hidden. Substring counts UTF-16 units, so each
                // label holds one code unit.
                if (i < frm_Main.stSpecChar[index].sSpecChar.Length)
                { // 如果 特殊符號的長度足夠就顯示                                     
                    l_SpecChar[i].Text = frm_Main.stSpecChar[index].sSpecChar.Substring(i, 1);
                    l_SpecChar[i].Visible = true;
                }
                else
                    l_SpecChar[i].Visible = false;
            }

            for (int i = 0; i < b_SpecChar.Length; i++) // 選定按鈕要反白
                b_SpecChar[i].BackColor = i == index ? Color.LightBlue : SystemColors.Control;

            // The scroll is deferred as in Load, so it also works during Load, before the form is
            // shown.
            this.BeginInvoke(new Action(() => this.flp_SpecCharBtn.ScrollControlIntoView(this.b_SpecChar[index])));
        }
        /// <summary>
        /// Fonts scale with the outer form height. At a height of 960, the character labels get
        /// 960/14 ≈ 68.6 pt, the category buttons 960/33 ≈ 29.1 pt and the overlay 960/23 ≈ 41.7
        /// pt.
        /// </summary>
        private void frm_SpecChar_Resize(object sender, EventArgs e)
        {
            Font NotoFont = new System.Drawing.Font("Noto Sans Mono CJK TC Regular",
                this.Size.Height / 14.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(136)));
            Font wordFont = new System.Drawing.Font("微軟正黑體",
                this.Size.Height / 33.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(136)));
            Font elecFont = new System.Drawing.Font("微軟正黑體",
                this.Size.Height/23.0f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(136)));
            // b_SpecChar is empty and the flow panels don't exist until Load has run, so this
            // guard keeps an early Resize from touching them.
            if (this.b_SpecChar.Length > 0)
            {
                flp_SpecChar.Location = Point_Calc(20, 0);
                flp_SpecChar.Size = Size_Calc(950, 775); // 給 特殊符號排版使用              
                flp_SpecCharBtn.Location = Point_Calc(20, 775);
                flp_SpecCharBtn.Size = Size_Calc(950, 135); // 給 特殊符號的分類鈕使用

                // Integer division of the reference width by the category count; seven categories
                // give 136 units each. The guard above keeps the count from being zero here.
                int btnSize = 955 / frm_Main.stSpecChar.Length; // 要佔寬

                for (int i = 0; i < frm_Main.stSpecChar.Length; i++)
                {
                    b_SpecChar[i].Font = wordFont;
                    b_SpecChar[i].Location = Point_Calc(i * btnSize + 20, 830);
                    b_SpecChar[i].Size = Size_Calc(140, 90);
                    flp_SpecCharBtn.FlowDirection = FlowDirection.LeftToRight;
                    flp_SpecCharBtn.WrapContents = false;
                    flp_SpecCharBtn.Height = 70;
                }

                for (int i = 0; i < MAX_SPECCHAR_PPAGE; i++)
                {                    
                    l_SpecChar[i].Font = NotoFont;
                    // Each character cell is 85×140 reference units, scaled to the current window
                    // size.
                    l_SpecChar[i].Size = Size_Calc(85, 140);
                }

                // 修改電設符號擺放位置和大小
                p_ElecSymbol.Location = Point_Calc(30, 18);
                p_ElecSymbol.Size = Size_Calc(885, 762);

                l_ElecSymbol.Location = Point_Calc(50, 150);
                l_ElecSymbol.Size = Size_Calc(880, 200);
                l_ElecSymbol.Font = elecFont;
                b_ElecSymbol.Location = Point_Calc(330, 550);
                b_ElecSymbol.Size = Size_Calc(300,120);
                b_ElecSymbol.Font = elecFont;


            }
        }
        /// <summary>
        /// Maps a point on the 980×960 reference grid to pixels, using the outer size minus 20 in
        /// width and 40 in height. Multiplying before dividing keeps the integer result accurate.
        /// For example, with a width of 1510, X = 20 becomes 20 × 1490 / 980 = 30.
        /// </summary>
        private Point Point_Calc(int X, int Y)
        {
            return new Point(X * (Size.Width - 20) / 980, Y * (Size.Height-40) / 960);
        }
        /// <summary>
        /// Same scaling as Point_Calc, applied to widths and heights.
        /// </summary>
        private Size Size_Calc(int X, int Y)
        {
            return new Size(X * (Size.Width - 20) / 980, Y * (Size.Height - 40) / 960);
        }
        /// <summary>
        /// Starts the symbol installer with bin/ as its working directory and returns at once,
        /// without waiting for it to finish.
        /// </summary>
        private void b_ElecSymbol_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
            {
                FileName = "Zenvorix_Symbol.exe",
                WorkingDirectory = "bin/"
            });
        }

        // 傳回 frm_Main
        private Form formSizeRef;

        /// <summary>
        /// The form that OnLocationChanged clamps this dialog inside; while it is null, the dialog
        /// can move freely.
        /// </summary>
        public Form FormSize_ref
        {
            get { return formSizeRef; }
            set { formSizeRef = value; }
        }

        /// <summary>
        /// Keeps the dialog inside FormSize_ref. Setting Location re-enters this method, and the
        /// second pass finds the same position, so it stops there. The right and bottom
        /// checks run last, so a dialog larger than the parent is aligned to the parent's right and
        /// bottom edges.
        /// </summary>
        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged(e); // 呼叫父類別中原有的函式(更新視窗位置)

            if (FormSize_ref == null) return; // 如果第二個視窗不存在，直接離開
            Rectangle parentBounds = FormSize_ref.Bounds;
            Rectangle childBounds = this.Bounds;
            int newX = childBounds.X;
            int newY = childBounds.Y;
            if (childBounds.Left < parentBounds.Left) newX = parentBounds.Left;
            if (childBounds.Top < parentBounds.Top) newY = parentBounds.Top;
            // For example, with a parent spanning 100–1100 and a child 400 wide at X = 900, 900 +
            // 400 > 1100, so newX becomes 700.
            if (newX + childBounds.Width > parentBounds.Right) newX = parentBounds.Right - childBounds.Width;
            if (newY + childBounds.Height > parentBounds.Bottom) newY = parentBounds.Bottom - childBounds.Height;
            if (newX != childBounds.X || newY != childBounds.Y)
            {
                this.Location = new Point(newX, newY);
            }
        }

        /// <summary>
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置 Managed 資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form 設計工具產生的程式碼

        /// <summary>
        /// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器
        /// 修改這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.b_ElecSymbol = new System.Windows.Forms.Button();
            this.l_ElecSymbol = new System.Windows.Forms.Label();
            this.p_ElecSymbol = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.p_ElecSymbol)).BeginInit();
            this.SuspendLayout();
            // 
            // b_ElecSymbol
            // 
            this.b_ElecSymbol.Location = new System.Drawing.Point(698, 493);
            this.b_ElecSymbol.Name = "b_ElecSymbol";
            this.b_ElecSymbol.Size = new System.Drawing.Size(88, 35);
            this.b_ElecSymbol.TabIndex = 1;
            this.b_ElecSymbol.Text = "b_ElecSymbol";
            this.b_ElecSymbol.UseVisualStyleBackColor = true;
            this.b_ElecSymbol.Click += new System.EventHandler(this.b_ElecSymbol_Click);
            // 
            // l_ElecSymbol
            // 
            this.l_ElecSymbol.AutoSize = true;
            this.l_ElecSymbol.Location = new System.Drawing.Point(505, 278);
            this.l_ElecSymbol.Name = "l_ElecSymbol";
            this.l_ElecSymbol.Size = new System.Drawing.Size(121, 21);
            this.l_ElecSymbol.TabIndex = 0;
            this.l_ElecSymbol.Text = "l_ElecSymbol";
            // 
            // p_ElecSymbol
            // 
            this.p_ElecSymbol.Location = new System.Drawing.Point(283, 163);
            this.p_ElecSymbol.Name = "p_ElecSymbol";
            this.p_ElecSymbol.Size = new System.Drawing.Size(1000, 600);
            this.p_ElecSymbol.TabIndex = 2;
            this.p_ElecSymbol.TabStop = false;
            // 
            // frm_SpecChar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 21F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1570, 833);
            this.Controls.Add(this.b_ElecSymbol);
            this.Controls.Add(this.l_ElecSymbol);
            this.Controls.Add(this.p_ElecSymbol);
            this.Name = "frm_SpecChar";
            this.Text = "frm_SpecChar";
            this.Load += new System.EventHandler(this.frm_SpecChar_Load);
            this.Resize += new System.EventHandler(this.frm_SpecChar_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.p_ElecSymbol)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        /// <summary>
        /// Both flow panels are created in Load rather than in InitializeComponent, so they stay
        /// null until Load runs.
        /// </summary>
        private System.Windows.Forms.FlowLayoutPanel flp_SpecCharBtn;
        private System.Windows.Forms.FlowLayoutPanel flp_SpecChar;
        private System.Windows.Forms.Button b_ElecSymbol;
        private System.Windows.Forms.Label l_ElecSymbol;
        private System.Windows.Forms.PictureBox p_ElecSymbol;

        /// <summary>
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
    }

        
}
