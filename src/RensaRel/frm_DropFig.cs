/*
 * Lets the user drop or pick one image file, shows each accepted image as a thumbnail tile, and
 * returns one chosen picture to the caller. Every picture goes into tempPictures and gets a tile
 * in flowLayoutPanel_DisplayPic at the same position, and the click handlers depend on that: they
 * turn a tile's position into a list index. A caller can set PreloadedPictures and
 * LastSelectedFileName before showing the form. A successful import, the Insert button or a
 * double-click puts one picture in ImportedPictures, sets DialogResult to OK and closes the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using TellaZo;



namespace RensaRel
{
    public class frm_DropFig : Form
    {
        // 按鈕與布局控制項
        private Button b_Insert;
        private Button b_Cancel;
        private FlowLayoutPanel flowLayoutPanel_DisplayPic;
        private Button b_SelectFiles;
        private Panel panel_DropPic;
        private Label l_DropPic;
        private Label l_DisplayPic;

        // 儲存已加入的圖片 List<TempPicture>
        private List<TempPicture> tempPictures = new List<TempPicture>();
        /// <summary>
        /// The picture that Insert returns. It is set by SelectImage, by a successful import and by
        /// a double-click, and it stays null until one of these runs.
        /// </summary>
        private TempPicture selectedPicture = null;

        // Designer 用到的 Container
        private IContainer components = null;

        public frm_DropFig()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 呼叫表單時可帶入前次匯入檔案，以顯示圖片
        /// </summary>
        public List<TempPicture> PreloadedPictures { get; set; }
        /// <summary>
        /// Compared with each preloaded picture's FileName at load to decide which tile starts
        /// highlighted.
        /// </summary>
        public string LastSelectedFileName { get; set; }

        // 表單載入事件，若有前次匯入資料則顯示，否則不做任何事
        private void frm_DropFig_Load(object sender, EventArgs e)
        {
            // tempPictures is still empty here, so the duplicate check below only drops preloaded
            // entries that repeat an earlier preloaded one. For example, if two entries have equal
            // Base64, only the first gets a tile.
            if (PreloadedPictures != null && PreloadedPictures.Count > 0)
            {
                // 合併前次圖片到目前清單（避免重複）
                foreach (var pic in PreloadedPictures)
                {
                    if (!tempPictures.Any(p => p.FileName == pic.FileName || p.Base64 == pic.Base64))
                    {
                        tempPictures.Add(pic);
                        AddPictureBox(pic);
                    }
                }

                // 選取前次選擇的圖片（可選）
                var lastSelected = PreloadedPictures.FirstOrDefault(p => p.FileName == LastSelectedFileName);
                // This searches PreloadedPictures, not tempPictures. If the match was skipped as a
                // duplicate, SelectImage cannot find it by reference and returns with nothing
                // highlighted.
                if (lastSelected != null)
                {
                    SelectImage(lastSelected);
                }
                else {
                    // 反白顯示第1個項次
                    SelectImage(tempPictures[0]);
                }
                
            }
            //多國語言切換
            this.Text = Zenvorix_Language.sLang("ToolStripMenuItem_Picture");
            l_DropPic.Text = Zenvorix_Language.sLang("l_DropPic");
            b_SelectFiles.Text = Zenvorix_Language.sLang("b_SelectFiles");
            l_DisplayPic.Text = Zenvorix_Language.sLang("l_DisplayPic");
            b_Insert.Text = Zenvorix_Language.sLang("b_Insert");
            b_Cancel.Text = Zenvorix_Language.sLang("b_cancel");
        }
        // 拖曳區域：允許拖曳檔案進入
        private void panel_DropPic_DragEnter(object sender, DragEventArgs e)
        {
            // Only file drops get the Copy effect. Any other data leaves the effect at None, so
            // Windows refuses the drop.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
            }
        }
        // 拖曳區域：拖放圖片後執行匯入

        private void panel_DropPic_DragDrop(object sender, DragEventArgs e)
        {
            string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
            if (files != null && files.Length > 0)
            {
                // Only the first path is imported. Dropping three files imports files[0] and
                // ignores the other two.
                ImportImage(files[0]);
            }
        }

        /// <summary>
        /// 合併匯入檔案程序 (from 拖曳及選取檔案)，顯示清單、選取項次，並結束表單 傳回 List 供呼叫端使用
        /// </summary>
        private void ImportImage(string file)
        {
            // Lowercasing lets ".JPG" match ".jpg". Any extension not in the list, ".tif" for
            // example, is rejected here without a message.
            string ext = Path.GetExtension(file).ToLower();
            string[] allowedExt = { ".jpg", ".jpeg", ".png", ".bmp", ".gif", ".tiff" };

            if (!allowedExt.Contains(ext))
            {
                return ;
            }

            byte[] bytes;
            try
            {
                bytes = File.ReadAllBytes(file);
                // Decoding the bytes once and disposing the result only proves they form a
                // readable image. The tile builds its own Image later from the Base64 copy.
                using (MemoryStream ms = new MemoryStream(bytes)) Image.FromStream(ms).Dispose();
            }
            catch
            {
                // Any read failure, such as missing access or a locked file, or bytes that are not
                // a picture, shows one message and imports nothing.
                MessageBox.Show(Zenvorix_Language.sLang("DropFig_Error_1"));
                return ;
            }

            // This string is both the stored image and the key for the content duplicate check
            // that follows.
            string base64 = Convert.ToBase64String(bytes);

            // A picture counts as a duplicate if it has the same content or the same bare file
            // name. Two different "a.png" files from different folders collide.
            if (tempPictures.Any(p => p.Base64 == base64 || p.FileName == Path.GetFileName(file)))
            {
                MessageBox.Show(Zenvorix_Language.sLang("DropFig_Error_2"));
            }
            else {
                // 合併原本拖曳處理與按鈕匯入，加入選取狀態與事件
                string fileName = Path.GetFileName(file);

                // 建立含路徑資訊的 TempPicture
                var newPic = new TempPicture(fileName, base64);
                // FullPath is set only on this path. Preloaded pictures keep whatever the caller
                // gave them.
                newPic.FullPath = file;

                // 加入清單與控件
                tempPictures.Add(newPic);
                // The picture goes into the list and its tile goes into the panel in the same
                // order, which keeps tile position equal to list index.
                AddPictureBox(newPic);
                // 選取新匯入的圖片並自動送出
                selectedPicture = newPic;
                // A successful import ends the dialog at once and returns only the new picture,
                // not the whole list.
                ImportedPictures = new List<TempPicture> { newPic };
                this.DialogResult = DialogResult.OK;
                Close();

            }

        }
        // 選取圖片並反白，左上方顯示圖片檔名
        private void SelectImage(TempPicture pic) {
            // reset all backgrounds
            foreach (Control ctrl in flowLayoutPanel_DisplayPic.Controls)
            {
                //修改非周邊底色
                ctrl.BackColor = Color.White;
            }

            // 改用 tempPictures.IndexOf 而不是 FindIndex

            int index = tempPictures.IndexOf(pic);

            // IndexOf compares references because TempPicture does not override Equals. A separate
            // instance with identical data is therefore not found.
            if (index < 0)
                return;

            // 找到對應的外層 Panel
            Control container = flowLayoutPanel_DisplayPic.Controls[index];

            // The tile at the list's index is the outer Panel built by AddPictureBox. Its
            // BackColor shows only in the padding ring around the picture, so red marks the
            // selection.
            if (container is Panel panelOuter)
            {
                // 反白顯示選取的圖片
                panelOuter.BackColor = Color.Red;

                // 實際選擇的圖片參考
                selectedPicture = pic;

                // 顯示檔名提示訊息
                l_DisplayPic.Text = Zenvorix_Language.sLang("l_DisplayPic_2") + pic.FileName;
            }
        }

        // 建立 PictureBox 並加入顯示區
        private void AddPictureBox(TempPicture pic)
        {
            // 建立一個承載圖像的容器 panel
            Panel panelOuter = new Panel();
            // With a 70×70 tile and 3px padding, the picture gets a 64×64 area. The 4px margin
            // separates tiles inside the flow panel.
            panelOuter.Width = 70;
            panelOuter.Height = 70;
            panelOuter.Padding = new Padding(3); // 設定 3px 白框
            panelOuter.BackColor = Color.White; // 白色框框（可調成其他顏色）
            panelOuter.Margin = new Padding(4);

            // 建立圖片
            PictureBox pb = new PictureBox();

            //用panel容器的屬性，可使用Dock來填滿容器即可
            pb.Dock = DockStyle.Fill;

            pb.SizeMode = PictureBoxSizeMode.Zoom;
            // A white PictureBox hides the panel color everywhere except the padding, so the
            // selection color shows as a frame.
            pb.BackColor = Color.White;

            byte[] bytes = Convert.FromBase64String(pic.Base64);
            // The image reads its stream again when painted (GIF, TIFF), so the stream stays open.
            MemoryStream ms = new MemoryStream(bytes);
            pb.Image = Image.FromStream(ms);

            // A click on the PictureBox does not reach its parent panel, so both controls need the
            // handler to make the whole tile clickable.
            panelOuter.Click += PictureBox_Click;
            pb.Click += PictureBox_Click;

            // 雙擊直接選取並送出
            panelOuter.DoubleClick += PictureBox_DoubleClick;
            pb.DoubleClick += PictureBox_DoubleClick;

            // 加入外層 panel
            panelOuter.Controls.Add(pb);

            // 加到畫面顯示
            flowLayoutPanel_DisplayPic.Controls.Add(panelOuter);
        }

        private void PictureBox_Click(object sender, EventArgs e)
        {
            // The sender is either the outer panel or its PictureBox, whose Parent is that panel.
            // Both cases resolve to the same tile.
            Control ctrl = sender as Control;

            // 找最外層容器 panel
            Panel panelOuter = ctrl as Panel ?? ctrl.Parent as Panel;
            if (panelOuter == null) return;

            // 取得 panel 在 FlowLayoutPanel 裡的 index
            int index = flowLayoutPanel_DisplayPic.Controls.GetChildIndex(panelOuter);

            // 呼叫原本的 SelectImage（參數是 TempPicture）
            SelectImage(tempPictures[index]);
        }
        // 拖曳區虛線框
        private void panel_DropPic_Paint(object sender, PaintEventArgs e)
        {
            // DrawRectangle covers width+1 by height+1 pixels, so the -1 keeps the right and
            // bottom edges visible. A 1138-wide client gives a rectangle spanning x 0 to 1137.
            using (Pen dashedPen = new Pen(Color.Black, 1))
            {
                dashedPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                e.Graphics.DrawRectangle(dashedPen, 0, 0, panel_DropPic.ClientSize.Width - 1, panel_DropPic.ClientSize.Height - 1);
            }
        }
        // 按下「選擇檔案」按鈕，開啟 OpenFileDialog
        private void b_SelectFiles_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Title = "選取圖片";
                ofd.Filter = "圖片檔案|*.jpg;*.jpeg;*.png;*.bmp;*.gif;*.tiff";
                ofd.Multiselect = false;
                // The filter only narrows what the dialog lists. The extension check below still
                // runs and, unlike the drop path, shows a message on rejection.
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    // Multiselect is off, so FileNames holds exactly one path after OK.
                    string selectedFile = ofd.FileNames[0];

                    //檢查圖檔類型
                    string ext = Path.GetExtension(selectedFile).ToLower();
                    string[] allowedExt = { ".jpg", ".jpeg", ".png", ".bmp", ".gif", ".tiff" };
                    if (!allowedExt.Contains(ext))
                    {
                        MessageBox.Show(Zenvorix_Language.sLang("DropFig_Error_3"));
                        return;
                    }

                    //檢查與原本圖檔是否重複
                    string base64;
                    // The file is read here for the duplicate check. ImportImage then reads it
                    // again, decodes it and repeats both checks before adding it.
                    try { base64 = Convert.ToBase64String(File.ReadAllBytes(selectedFile)); }
                    catch { MessageBox.Show(Zenvorix_Language.sLang("DropFig_Error_1")); return; }
                    if (tempPictures.Any(p => p.Base64 == base64 || p.FileName == Path.GetFileName(selectedFile)))
                    {
                        MessageBox.Show(Zenvorix_Language.sLang("DropFig_Error_2"));
                        return;
                    }

                    // On success ImportImage closes the form with DialogResult OK.
                    ImportImage(selectedFile); // 使用已拆分共用方法
                }
            }
        }
        /// <summary>
        /// 傳回所選圖片供呼叫端使用
        /// </summary>
        public List<TempPicture> ImportedPictures { get; private set; }

        // 按下「插入」按鈕，驗證選取後將圖片傳回表單。
        private void b_Insert_Click(object sender, EventArgs e)
        {
            // Nothing is returned until a picture has been selected by a click, an import or a
            // preloaded default.
            if (selectedPicture != null)
            {
                ImportedPictures = new List<TempPicture> { selectedPicture };
                this.DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                MessageBox.Show(Zenvorix_Language.sLang("DropFig_Error_4"));
            }

        }

        // 取消操作，關閉檔選對話方塊
        private void b_Cancel_Click(object sender, EventArgs e)
        {
            panel_DropPic.Controls.Clear(); // 清除中間控件，防止阻塞關閉
            l_DropPic.Dispose();
            b_SelectFiles.Dispose();
            // No DialogResult is set, so a modal caller gets Cancel, and ImportedPictures stays
            // null because it is only assigned on the paths that close with OK.
            Close();
        }

        /// <summary>
        /// 雙擊圖片：選取該圖片並直接送出
        /// </summary>
        private void PictureBox_DoubleClick(object sender, EventArgs e)
        {
            Control ctrl = sender as Control;
            Panel panelOuter = ctrl as Panel ?? ctrl.Parent as Panel;
            if (panelOuter == null) return;

            int index = flowLayoutPanel_DisplayPic.Controls.GetChildIndex(panelOuter);

            // The tile's position in the flow panel is used directly as the index into
            // tempPictures.
            selectedPicture = tempPictures[index];

            if (selectedPicture != null)
            {
                ImportedPictures = new List<TempPicture> { selectedPicture };
                this.DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Form表單的移動事件，讓子表單不可出規定範圍
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMove(EventArgs e)
        {
            // The form is kept inside its owner's outer bounds. When Left or Top is set here, Move
            // fires again, and that second pass finds the position in range and changes nothing.
            base.OnMove(e);

            var owner = this.Owner;
            if (owner == null) return;

            int minX = owner.Left;
            int minY = owner.Top;
            int maxX = owner.Left + owner.Width;
            int maxY = owner.Top + owner.Height;

            // Math.Min covers a form wider than its owner. For an owner at Left 100 and Width 800
            // and a form 1000 wide, Left becomes -100, which aligns the form's right edge with the
            // owner's right edge at 900.
            if (this.Left < minX) this.Left = Math.Min(minX, maxX - this.Width);
            // For an owner spanning x 100 to 900 and a form 300 wide at Left 700, the right edge
            // is 1000, so Left becomes 600.
            if (this.Left + this.Width > maxX) this.Left = maxX - this.Width;
            if (this.Top < minY) this.Top = Math.Min(minY, maxY - this.Height);
            if (this.Top + this.Height > maxY) this.Top = maxY - this.Height;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // Each tile's first child is the PictureBox from AddPictureBox. Its Image and the
            // stream behind it were created by this form, so the form releases them.
            if (disposing)
                foreach (Control tile in flowLayoutPanel_DisplayPic.Controls)
                    ((PictureBox)tile.Controls[0]).Image.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Control texts start as their key names, and the Load handler replaces them with
        /// localized strings. AllowDrop on panel_DropPic is what lets its DragEnter and DragDrop
        /// handlers run.
        /// </summary>
        private void InitializeComponent()
        {
            this.b_Insert = new Button();
            this.b_Cancel = new Button();
            this.flowLayoutPanel_DisplayPic = new FlowLayoutPanel();
            this.b_SelectFiles = new Button();
            this.panel_DropPic = new Panel();
            this.l_DropPic = new Label();
            this.l_DisplayPic = new Label();
            this.panel_DropPic.SuspendLayout();
            this.SuspendLayout();
            // 
            // b_Insert
            // 
            this.b_Insert.Location = new Point(946, 680);
            this.b_Insert.Name = "b_Insert";
            this.b_Insert.Size = new Size(98, 34);
            this.b_Insert.TabIndex = 2;
            this.b_Insert.Text = "b_Insert";
            this.b_Insert.UseVisualStyleBackColor = true;
            this.b_Insert.Click += new EventHandler(this.b_Insert_Click);
            // 
            // b_Cancel
            // 
            this.b_Cancel.Location = new Point(1067, 680);
            this.b_Cancel.Name = "b_Cancel";
            this.b_Cancel.Size = new Size(98, 34);
            this.b_Cancel.TabIndex = 3;
            this.b_Cancel.Text = "b_Cancel";
            this.b_Cancel.UseVisualStyleBackColor = true;
            this.b_Cancel.Click += new EventHandler(this.b_Cancel_Click);
            // 
            // flowLayoutPanel_DisplayPic
            // 
            this.flowLayoutPanel_DisplayPic.AutoScroll = true;
            this.flowLayoutPanel_DisplayPic.BorderStyle = BorderStyle.FixedSingle;
            this.flowLayoutPanel_DisplayPic.Location = new Point(27, 399);
            this.flowLayoutPanel_DisplayPic.Name = "flowLayoutPanel_DisplayPic";
            this.flowLayoutPanel_DisplayPic.Size = new Size(1138, 271);
            this.flowLayoutPanel_DisplayPic.TabIndex = 7;
            // 
            // b_SelectFiles
            // 
            this.b_SelectFiles.Font = new Font("微軟正黑體", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(136)));
            this.b_SelectFiles.Location = new Point(593, 154);
            this.b_SelectFiles.Name = "b_SelectFiles";
            this.b_SelectFiles.Size = new Size(172, 41);
            this.b_SelectFiles.TabIndex = 4;
            this.b_SelectFiles.Text = "b_SelectFiles";
            this.b_SelectFiles.UseVisualStyleBackColor = true;
            this.b_SelectFiles.Click += new EventHandler(this.b_SelectFiles_Click);
            // 
            // panel_DropPic
            // 
            this.panel_DropPic.AllowDrop = true;
            this.panel_DropPic.AutoScroll = true;
            this.panel_DropPic.Controls.Add(this.l_DropPic);
            this.panel_DropPic.Controls.Add(this.b_SelectFiles);
            this.panel_DropPic.Location = new Point(27, 23);
            this.panel_DropPic.Name = "panel_DropPic";
            this.panel_DropPic.Size = new Size(1138, 321);
            this.panel_DropPic.TabIndex = 6;
            this.panel_DropPic.DragDrop += new DragEventHandler(this.panel_DropPic_DragDrop);
            this.panel_DropPic.DragEnter += new DragEventHandler(this.panel_DropPic_DragEnter);
            this.panel_DropPic.Paint += new PaintEventHandler(this.panel_DropPic_Paint);
            // 
            // l_DropPic
            // 
            this.l_DropPic.AutoSize = true;
            this.l_DropPic.Font = new Font("微軟正黑體", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(136)));
            this.l_DropPic.Location = new Point(334, 161);
            this.l_DropPic.Name = "l_DropPic";
            this.l_DropPic.Size = new Size(104, 27);
            this.l_DropPic.TabIndex = 5;
            this.l_DropPic.Text = "l_DropPic";
            // 
            // l_DisplayPic
            // 
            this.l_DisplayPic.AutoSize = true;
            this.l_DisplayPic.Font = new Font("微軟正黑體", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(136)));
            this.l_DisplayPic.Location = new Point(22, 359);
            this.l_DisplayPic.Name = "l_DisplayPic";
            this.l_DisplayPic.Size = new Size(126, 27);
            this.l_DisplayPic.TabIndex = 6;
            this.l_DisplayPic.Text = "l_DisplayPic";
            // 
            // frm_DropFig
            // 
            this.AutoScaleDimensions = new SizeF(11F, 21F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1190, 726);
            this.Controls.Add(this.l_DisplayPic);
            this.Controls.Add(this.panel_DropPic);
            this.Controls.Add(this.flowLayoutPanel_DisplayPic);
            this.Controls.Add(this.b_Cancel);
            this.Controls.Add(this.b_Insert);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "frm_DropFig";
            this.Text = "Form1";
            this.Load += new EventHandler(this.frm_DropFig_Load);
            this.panel_DropPic.ResumeLayout(false);
            this.panel_DropPic.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
