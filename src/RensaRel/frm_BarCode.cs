/*
 * Lets the user pick a barcode type with height, width and text-size options, shows a live preview
 * of the sample text "TEST" drawn with ZXing, and returns the choice as a BarcodeSetting. Load
 * fills the four combo boxes from fixed lists, reselects values from an optional starting setting,
 * translates the captions and draws the first preview. Changing the type or text size shows the
 * matching controls and redraws the preview. The form disposes each preview image when it replaces
 * it. Insert copies the selections into Result and the Code* properties and closes with
 * DialogResult.OK, while Cancel closes without assigning Result. When FormSize_ref is set, moving
 * the dialog keeps it inside that form's bounds.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;
using TellaZo; // 引入語言庫
namespace RensaRel
{
    public class frm_BarCode : Form
    {
        /// <summary>
        /// Assigned only by b_Insert_Click, so it stays null when the dialog is cancelled.
        /// </summary>
        private BarcodeSetting result;
        public BarcodeSetting Result
        {
            get { return result; }
        }
        /// <summary>
        /// Null means no earlier setting; Load then preselects the no-barcode entry instead of
        /// restoring values.
        /// </summary>
        private BarcodeSetting initialSetting = null;
        public frm_BarCode()
        {
            InitializeComponent();
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
        }
        /// <summary>
        /// Only stores the setting; Load applies it after the combo boxes have been bound.
        /// </summary>
        public frm_BarCode(BarcodeSetting initial) : this()
        {
            this.initialSetting = initial;
        }
        private void frm_BarCode_Load(object sender, EventArgs e)
        {
            // Each Value is the key that UpdatePreview switches on and that Insert stores as
            // Format; the last entry's empty Value marks "no barcode".
            var list = new List<BarcodeItem> { new BarcodeItem { Display = "Code 128", Value = "CODE_128" }, new BarcodeItem { Display = "Code 39", Value = "CODE_39" }, new BarcodeItem { Display = "QR Code", Value = "QR_CODE" }, //2D
                                 new BarcodeItem { Display = Zenvorix_Language.sLang("barcode_remove"), Value = "" }
                               };
            // Binding the type list can already raise c_BarcodeType_SelectedIndexChanged while the
            // height list is still unbound, so UpdatePreview finds no height item and only clears
            // the preview.
            c_BarcodeType.DataSource = list;
            c_BarcodeType.DisplayMember = "Display";
            c_BarcodeType.ValueMember = "Value";
            c_BarcodeType.SelectedIndex = 0;

            // Only one height, 124, is offered; SelectComboBoxItemByValue falls back to it for any
            // other stored height.
            var heightList = new List<BarcodeItem> { new BarcodeItem { Display = "124", Value = "124" } };
            c_BarCodeHeight.DataSource = heightList;
            c_BarCodeHeight.DisplayMember = "Display";
            c_BarCodeHeight.ValueMember = "Value";
            c_BarCodeHeight.SelectedIndex = 0;

            // Single width entry; the control is hidden and the preview ignores it, but Insert
            // still stores this value as Width.
            var WidthList = new List<BarcodeItem> { new BarcodeItem { Display = "10", Value = "10" } };
            c_BarCodeWidth.DataSource = WidthList;
            c_BarCodeWidth.DisplayMember = "Display";
            c_BarCodeWidth.ValueMember = "Value";
            c_BarCodeWidth.SelectedIndex = 0;

            // Value "0" is the no-caption choice: the preview skips the text when the size is 0 or
            // less.
            var FontSizeList = new List<BarcodeItem> { new BarcodeItem { Display = Zenvorix_Language.sLang("FrameType_None"), Value = "0" }, new BarcodeItem { Display = "12", Value = "12" }, new BarcodeItem { Display = "18", Value = "18" }, new BarcodeItem { Display = "24", Value = "24" }, new BarcodeItem { Display = "36", Value = "36" }, new BarcodeItem { Display = "48", Value = "48" }, new BarcodeItem { Display = "64", Value = "64" } };
            c_BarCodeFontSize.DataSource = FontSizeList;
            c_BarCodeFontSize.DisplayMember = "Display";
            c_BarCodeFontSize.ValueMember = "Value";
            c_BarCodeFontSize.SelectedIndex = 3; // 預設 24

            // ====== 預設選取 ======
            if (initialSetting == null)
            {
                // 預設「不使用條碼」
                SelectComboBoxItemByValue(c_BarcodeType, "");
            }
            else
            {
                // 反向選取舊條碼參數
                SelectComboBoxItemByValue(c_BarcodeType, initialSetting.Format);
                // Numbers are matched as strings, so a stored height of 124 selects the "124" item
                // and an unmatched value falls back to index 0.
                SelectComboBoxItemByValue(c_BarCodeHeight, initialSetting.Height.ToString());
                SelectComboBoxItemByValue(c_BarCodeWidth, initialSetting.Width.ToString());
                SelectComboBoxItemByValue(c_BarCodeFontSize, initialSetting.FontSize.ToString());
            }

            // ===== 多國語言支援 =====
            this.Text = Zenvorix_Language.sLang("ToolStripMenuItem_BarCode");
            l_BarCodeType.Text = Zenvorix_Language.sLang("l_BarCodeType");
            l_BarCodeHeight.Text = Zenvorix_Language.sLang("l_BarCodeHeight");
            l_BarCodeFontSize.Text = Zenvorix_Language.sLang("l_BarCodeFontSize");
            l_BarCodeWidth.Text = Zenvorix_Language.sLang("l_BarCodeWidth");
            b_Insert.Text = Zenvorix_Language.sLang("b_Insert");
            b_Cancel.Text = Zenvorix_Language.sLang("b_close");

            // Selecting an item that is already selected raises no change event, and height has no
            // change handler, so this call makes the first preview match the restored values.
            UpdatePreview();
        }
        // 條碼預覽
        private void UpdatePreview()
        {
            string data = "TEST"; // 預覽用
            var selectedBarcode = c_BarcodeType.SelectedItem as BarcodeItem;
            var selectedHeight = c_BarCodeHeight.SelectedItem as BarcodeItem;
            var selectedFontSize = c_BarCodeFontSize.SelectedItem as BarcodeItem;

            // A null height item occurs while Load is still binding lists; an empty Value is the
            // no-barcode entry. Both leave the picture box empty.
            if (selectedBarcode == null || selectedHeight == null || string.IsNullOrEmpty(selectedBarcode.Value))
            {
                SetPreviewImage(null);
                return;
            }

            int codeHeight = int.Parse(selectedHeight.Value);
            int codeFontSize = int.Parse(selectedFontSize.Value);
            // Linear barcodes and their caption canvas are always 200 pixels wide; the width combo
            // box plays no part in the preview.
            int barcodeWidth = 200;

            //新函式庫參數設定方式
            Bitmap barcodeBitmap;
            try
            {
                BarcodeWriter writer;
                switch (selectedBarcode.Value)
                {
                    case "CODE_128":
                        writer = new BarcodeWriter
                        {
                            Format = BarcodeFormat.CODE_128,
                            Options = new EncodingOptions
                            {
                                Width = barcodeWidth,
                                Height = codeHeight,
                                Margin = 1,
                                PureBarcode = true
                            }
                        };
                        break;
                    case "CODE_39":
                        writer = new BarcodeWriter
                        {
                            Format = BarcodeFormat.CODE_39,
                            Options = new EncodingOptions
                            {
                                Width = barcodeWidth,
                                Height = codeHeight,
                                Margin = 1,
                                PureBarcode = true
                            }
                        };
                        break;
                    case "QR_CODE":
                        // QR Code uses codeHeight for both sides and ignores barcodeWidth; it gets
                        // a wider margin and UTF-8 text.
                        writer = new BarcodeWriter
                        {
                            Format = BarcodeFormat.QR_CODE,
                            Options = new ZXing.QrCode.QrCodeEncodingOptions
                            {
                                Width = codeHeight,
                                Height = codeHeight, // QR Code 要正方形
                                Margin = 2,
                                CharacterSet = "UTF-8"
                            }
                        };
                        break;
                    default:
                        SetPreviewImage(null);
                        return;
                }

                // Write returns a new Bitmap that this method holds until it is passed to
                // SetPreviewImage or disposed below.
                barcodeBitmap = writer.Write(data);
            }
            catch (Exception ex)
            {
                // Any encoding error is shown to the user and leaves the preview empty.
                MessageBox.Show("條碼生成失敗: " + ex.Message);
                SetPreviewImage(null);
                return;
            }

            // ===== 在下方加文字 =====
            if (selectedBarcode.Value == "QR_CODE" || codeFontSize <= 0)
            {
                // QR Code 不加文字，直接顯示
                SetPreviewImage(barcodeBitmap);
            }
            else
            {
                int codePaddingHeight = codeHeight / 3;

                // The caption size comes from a third of the bar height. Example: height 124 gives
                // 41 by integer division, and text size 24 gives 41 * 24 / 64.0 = 15.375 points;
                // size 64 gives 41.
                float fontSize = codePaddingHeight * codeFontSize / 64.0f;
                // Keeps the size at least 1, since a Font cannot be created with a size of 0.
                fontSize = Math.Max(1, fontSize);

                // 中間畫布
                Bitmap finalBitmap = new Bitmap(barcodeWidth, codeHeight);
                // The barcode is stretched to exactly 200 by codeHeight, so the caption is drawn
                // over the bottom of the bars, not below them.
                using (Graphics g = Graphics.FromImage(finalBitmap))
                {
                    g.Clear(Color.White);
                    g.DrawImage(barcodeBitmap, 0, 0, barcodeWidth, codeHeight);
                    g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixelGridFit;

                    using (Font font = new Font("Consolas", fontSize, FontStyle.Regular)) // 等寬字型
                    {
                        var textSize = g.MeasureString(data, font);
                        // If "TEST" measures wider than the canvas, the size is multiplied by
                        // canvas width over text width; otherwise the factor is 1. The font is
                        // then rebuilt and remeasured so the centring uses the final size.
                        float fontScale = Math.Min(1, (float)barcodeWidth / textSize.Width);
                        float newFontSize = Math.Max(1, fontSize * fontScale);

                        using (Font newFont = new Font("Consolas", newFontSize, FontStyle.Regular))
                        {
                            textSize = g.MeasureString(data, newFont);
                            float x = (barcodeWidth - textSize.Width) / 2;
                            // Places the caption flush with the bottom edge and centred; the white
                            // box drawn next hides the bars behind it.
                            float y = codeHeight - textSize.Height; // 條碼下方文字位置

                            // 底色白，遮擋條碼黑色區
                            g.FillRectangle(Brushes.White, x, y, textSize.Width, textSize.Height);

                            g.DrawString(data, newFont, Brushes.Black, x, y);
                        }
                    }
                }

                // The raw ZXing bitmap has been copied into finalBitmap, so only finalBitmap goes
                // to the picture box.
                barcodeBitmap.Dispose();
                SetPreviewImage(finalBitmap);
            }
        }
        //一定要顯示正確的東西到 PictrueBox
        private void SetPreviewImage(Image img)
        {
            // 先釋放舊的，避免記憶體漏失
            if (p_Preview.Image != null)
                p_Preview.Image.Dispose();

            // The picture box now holds img and the next call disposes it, so callers must not
            // dispose or reuse an image after passing it here.
            p_Preview.Image = img;
        }
        /// <summary>
        /// Linear search on BarcodeItem.Value with null treated as empty, so a null Format selects
        /// the no-barcode entry. The first match wins; with no match the first item is selected,
        /// which for the type list is Code 128.
        /// </summary>
        private void SelectComboBoxItemByValue(ComboBox comboBox, string value)
        {
            for (int i = 0; i < comboBox.Items.Count; i++)
            {
                var item = comboBox.Items[i] as BarcodeItem;
                if (item != null && string.Equals(item.Value ?? "", value ?? ""))
                {
                    comboBox.SelectedIndex = i;
                    return;
                }
            }
            comboBox.SelectedIndex = 0; // 預設
        }
        // 🔹 條碼下拉改變 → 更新預覽
        private void c_BarcodeType_SelectedIndexChanged(object sender, EventArgs e)
        {
            var selectedItem = c_BarcodeType.SelectedItem as BarcodeItem;
            string barcodeValue = "";

            if (selectedItem != null)
            {
                barcodeValue = selectedItem.Value;
            }

            // 隱藏所有不適用控件
            l_BarCodeHeight.Visible = false;
            c_BarCodeHeight.Visible = false;
            l_BarCodeFontSize.Visible = false;
            c_BarCodeFontSize.Visible = false;

            // QR Code shows only height, since its preview has no caption; Code 128 and Code 39
            // show height and text size; the no-barcode entry shows neither. The width controls
            // are left hidden.
            if (barcodeValue == "QR_CODE")
            {
                l_BarCodeHeight.Visible = true;
                c_BarCodeHeight.Visible = true;
            }
            else if (!string.IsNullOrEmpty(barcodeValue))
            {
                l_BarCodeHeight.Visible = true;
                c_BarCodeHeight.Visible = true;
                l_BarCodeFontSize.Visible = true;
                c_BarCodeFontSize.Visible = true;
            }

            UpdatePreview();
        }
        // 🔹 文字大小改變 → 更新預覽
        private void c_BarCodeFontSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdatePreview();
        }
        //讓其他類能夠透過 frm_BarCode.CodeType / Height / Width / FontSize 來取得條碼設定。
        public string CodeType { get; private set; }
        /// <summary>
        /// Like CodeType, these mirror Result and are set only by b_Insert_Click; after Cancel they
        /// stay 0.
        /// </summary>
        public ushort CodeHeight { get; private set; }
        public ushort CodeWidth { get; private set; }
        public ushort CodeFontSize { get; private set; }

        private void b_Insert_Click(object sender, EventArgs e)
        {
            var selectedBarcode = c_BarcodeType.SelectedItem as BarcodeItem;

            // "No barcode" is stored as a null Format with all sizes 0, which
            // BarcodeSetting.IsEmpty reports as empty.
            if (selectedBarcode == null || string.IsNullOrEmpty(selectedBarcode.Value))
            {
                // 「不使用條碼」情況
                result = new BarcodeSetting
                {
                    Format = null,  // 明確標示不使用條碼
                    Height = 0,
                    Width = 0,
                    FontSize = 0
                };
            }
            else
            {
                // 正常選到條碼
                result = new BarcodeSetting
                {
                    Format = selectedBarcode.Value
                };

                var heightItem = c_BarCodeHeight.SelectedItem as BarcodeItem;
                var widthItem = c_BarCodeWidth.SelectedItem as BarcodeItem;
                var fontSizeItem = c_BarCodeFontSize.SelectedItem as BarcodeItem;

                ushort height = 0, width = 0, fontSize = 0;
                // A missing item is read as "0", and TryParse leaves 0 in the out value when
                // parsing fails, so each size falls back to 0 instead of throwing.
                ushort.TryParse(heightItem?.Value ?? "0", out height);
                ushort.TryParse(widthItem?.Value ?? "0", out width);
                ushort.TryParse(fontSizeItem?.Value ?? "0", out fontSize);

                result.Height = height;
                result.Width = width;
                result.FontSize = fontSize;
            }

            CodeType = result.Format;
            CodeHeight = result.Height;
            CodeWidth = result.Width;
            CodeFontSize = result.FontSize;
            // Lets a ShowDialog caller tell Insert apart from Cancel before reading Result.
            DialogResult = DialogResult.OK;
            Close();
        }
        private void b_Cancel_Click(object sender, EventArgs e)
        {
            // Result is not assigned here; a modal caller gets DialogResult.Cancel from Close.
            Close();
        }
        //Form拖曳限制
        public Form FormSize_ref
        {
            // Optional bounding form; while null, OnLocationChanged lets the dialog move freely.
            get; set;
        }
        /// <summary>
        /// Clamps each move so the dialog stays inside FormSize_ref. Example: a parent spans x 0 to
        /// 800 and a 300-wide dialog is dragged to x 650; 650 + 300 exceeds 800, so x becomes 500.
        /// </summary>
        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged(e);

            if (FormSize_ref == null)
                return;

            Rectangle parent = FormSize_ref.Bounds;
            Rectangle child = this.Bounds;

            int newX = child.X;
            int newY = child.Y;

            if (child.Left < parent.Left)
                newX = parent.Left;
            if (child.Top < parent.Top)
                newY = parent.Top;
            // Right and bottom are checked after left and top, so a dialog larger than the parent
            // is aligned to the right or bottom edge and extends past the left or top.
            if (newX + child.Width > parent.Right)
                newX = parent.Right - child.Width;
            if (newY + child.Height > parent.Bottom)
                newY = parent.Bottom - child.Height;

            // Setting Location raises this event again. The new position gives the same result, so
            // this check stops the repeat.
            if (newX != child.X || newY != child.Y)
            {
                this.Location = new Point(newX, newY);
            }
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Releases designer components only when disposing is true, then lets the base form clean
        /// up its controls.
        /// </summary>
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.l_BarCodeType = new System.Windows.Forms.Label();
            this.b_Insert = new System.Windows.Forms.Button();
            this.b_Cancel = new System.Windows.Forms.Button();
            this.c_BarcodeType = new System.Windows.Forms.ComboBox();
            this.l_BarCodeHeight = new System.Windows.Forms.Label();
            this.l_BarCodeWidth = new System.Windows.Forms.Label();
            this.l_BarCodeFontSize = new System.Windows.Forms.Label();
            this.c_BarCodeHeight = new System.Windows.Forms.ComboBox();
            this.c_BarCodeWidth = new System.Windows.Forms.ComboBox();
            this.c_BarCodeFontSize = new System.Windows.Forms.ComboBox();
            this.p_Preview = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.p_Preview)).BeginInit();
            this.SuspendLayout();
            // 
            // l_BarCodeType
            // 
            this.l_BarCodeType.AutoSize = true;
            this.l_BarCodeType.Font = new System.Drawing.Font("微軟正黑體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.l_BarCodeType.Location = new System.Drawing.Point(30, 35);
            this.l_BarCodeType.Name = "l_BarCodeType";
            this.l_BarCodeType.Size = new System.Drawing.Size(159, 27);
            this.l_BarCodeType.TabIndex = 0;
            this.l_BarCodeType.Text = "l_BarCodeType";
            // 
            // b_Insert
            // 
            this.b_Insert.Font = new System.Drawing.Font("微軟正黑體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.b_Insert.Location = new System.Drawing.Point(234, 601);
            this.b_Insert.Name = "b_Insert";
            this.b_Insert.Size = new System.Drawing.Size(104, 37);
            this.b_Insert.TabIndex = 7;
            this.b_Insert.Text = "b_Insert";
            this.b_Insert.UseVisualStyleBackColor = true;
            this.b_Insert.Click += new System.EventHandler(this.b_Insert_Click);
            // 
            // b_Cancel
            // 
            this.b_Cancel.Font = new System.Drawing.Font("微軟正黑體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.b_Cancel.Location = new System.Drawing.Point(369, 601);
            this.b_Cancel.Name = "b_Cancel";
            this.b_Cancel.Size = new System.Drawing.Size(104, 37);
            this.b_Cancel.TabIndex = 8;
            this.b_Cancel.Text = "b_Cancel";
            this.b_Cancel.UseVisualStyleBackColor = true;
            this.b_Cancel.Click += new System.EventHandler(this.b_Cancel_Click);
            // 
            // c_BarcodeType
            // 
            this.c_BarcodeType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.c_BarcodeType.Font = new System.Drawing.Font("微軟正黑體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.c_BarcodeType.FormattingEnabled = true;
            this.c_BarcodeType.Location = new System.Drawing.Point(235, 32);
            this.c_BarcodeType.Name = "c_BarcodeType";
            this.c_BarcodeType.Size = new System.Drawing.Size(238, 35);
            this.c_BarcodeType.TabIndex = 10;
            this.c_BarcodeType.SelectedIndexChanged += new System.EventHandler(this.c_BarcodeType_SelectedIndexChanged);
            // 
            // l_BarCodeHeight
            // 
            this.l_BarCodeHeight.AutoSize = true;
            this.l_BarCodeHeight.Font = new System.Drawing.Font("微軟正黑體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.l_BarCodeHeight.Location = new System.Drawing.Point(30, 115);
            this.l_BarCodeHeight.Name = "l_BarCodeHeight";
            this.l_BarCodeHeight.Size = new System.Drawing.Size(96, 27);
            this.l_BarCodeHeight.TabIndex = 11;
            this.l_BarCodeHeight.Text = "條碼密度";
            // 
            // l_BarCodeWidth
            // 
            this.l_BarCodeWidth.AutoSize = true;
            this.l_BarCodeWidth.Font = new System.Drawing.Font("微軟正黑體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.l_BarCodeWidth.Location = new System.Drawing.Point(30, 275);
            this.l_BarCodeWidth.Name = "l_BarCodeWidth";
            this.l_BarCodeWidth.Size = new System.Drawing.Size(96, 27);
            this.l_BarCodeWidth.TabIndex = 12;
            this.l_BarCodeWidth.Text = "條碼寬度";
            this.l_BarCodeWidth.Visible = false;
            // 
            // l_BarCodeFontSize
            // 
            this.l_BarCodeFontSize.AutoSize = true;
            this.l_BarCodeFontSize.Font = new System.Drawing.Font("微軟正黑體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.l_BarCodeFontSize.Location = new System.Drawing.Point(30, 195);
            this.l_BarCodeFontSize.Name = "l_BarCodeFontSize";
            this.l_BarCodeFontSize.Size = new System.Drawing.Size(96, 27);
            this.l_BarCodeFontSize.TabIndex = 13;
            this.l_BarCodeFontSize.Text = "條碼大小";
            // 
            // c_BarCodeHeight
            // 
            this.c_BarCodeHeight.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.c_BarCodeHeight.Font = new System.Drawing.Font("微軟正黑體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.c_BarCodeHeight.FormattingEnabled = true;
            this.c_BarCodeHeight.Location = new System.Drawing.Point(235, 112);
            this.c_BarCodeHeight.Name = "c_BarCodeHeight";
            this.c_BarCodeHeight.Size = new System.Drawing.Size(238, 35);
            this.c_BarCodeHeight.TabIndex = 14;
            // 
            // c_BarCodeWidth
            // 
            this.c_BarCodeWidth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.c_BarCodeWidth.Font = new System.Drawing.Font("微軟正黑體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.c_BarCodeWidth.FormattingEnabled = true;
            this.c_BarCodeWidth.Location = new System.Drawing.Point(235, 272);
            this.c_BarCodeWidth.Name = "c_BarCodeWidth";
            this.c_BarCodeWidth.Size = new System.Drawing.Size(238, 35);
            this.c_BarCodeWidth.TabIndex = 15;
            this.c_BarCodeWidth.Visible = false;
            // 
            // c_BarCodeFontSize
            // 
            this.c_BarCodeFontSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.c_BarCodeFontSize.Font = new System.Drawing.Font("微軟正黑體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.c_BarCodeFontSize.FormattingEnabled = true;
            this.c_BarCodeFontSize.Location = new System.Drawing.Point(235, 192);
            this.c_BarCodeFontSize.Name = "c_BarCodeFontSize";
            this.c_BarCodeFontSize.Size = new System.Drawing.Size(238, 35);
            this.c_BarCodeFontSize.TabIndex = 16;
            this.c_BarCodeFontSize.SelectedIndexChanged += new System.EventHandler(this.c_BarCodeFontSize_SelectedIndexChanged);
            // 
            // p_Preview
            // 
            this.p_Preview.Location = new System.Drawing.Point(35, 331);
            this.p_Preview.Name = "p_Preview";
            this.p_Preview.Size = new System.Drawing.Size(438, 246);
            this.p_Preview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.p_Preview.TabIndex = 17;
            this.p_Preview.TabStop = false;
            // 
            // frm_BarCode
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 21F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(508, 658);
            this.Controls.Add(this.p_Preview);
            this.Controls.Add(this.c_BarCodeFontSize);
            this.Controls.Add(this.c_BarCodeWidth);
            this.Controls.Add(this.c_BarCodeHeight);
            this.Controls.Add(this.l_BarCodeFontSize);
            this.Controls.Add(this.l_BarCodeWidth);
            this.Controls.Add(this.l_BarCodeHeight);
            this.Controls.Add(this.c_BarcodeType);
            this.Controls.Add(this.b_Cancel);
            this.Controls.Add(this.b_Insert);
            this.Controls.Add(this.l_BarCodeType);
            this.Name = "frm_BarCode";
            this.Text = "frm_BarCode";
            this.Load += new System.EventHandler(this.frm_BarCode_Load);
            ((System.ComponentModel.ISupportInitialize)(this.p_Preview)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.Windows.Forms.Label l_BarCodeType;
        private System.Windows.Forms.Button b_Insert;
        private System.Windows.Forms.Button b_Cancel;
        private System.Windows.Forms.ComboBox c_BarcodeType;
        private System.Windows.Forms.Label l_BarCodeHeight;
        private System.Windows.Forms.Label l_BarCodeWidth;
        private System.Windows.Forms.Label l_BarCodeFontSize;
        private System.Windows.Forms.ComboBox c_BarCodeHeight;
        /// <summary>
        /// Hidden by the designer and never shown by the code; its single entry still flows into
        /// BarcodeSetting.Width on Insert.
        /// </summary>
        private System.Windows.Forms.ComboBox c_BarCodeWidth;
        private System.Windows.Forms.ComboBox c_BarCodeFontSize;
        private System.Windows.Forms.PictureBox p_Preview;
    }
    /// <summary>
    /// Pairs the text shown in a combo box with the Value code the form works with; an empty Value
    /// marks the no-barcode entry.
    /// </summary>
    public class BarcodeItem
    {
        public string Display { get; set; }
        public string Value { get; set; }
    }
    /// <summary>
    /// Holder passed into and returned from the dialog; Format holds one of the BarcodeItem codes
    /// or null, and the sizes are list values parsed as ushort.
    /// </summary>
    public class BarcodeSetting
    {
        private string _format;
        private ushort _height;
        private ushort _width;
        private ushort _fontSize;

        public string Format
        {
            get { return _format; }
            set { _format = value; }
        }

        public ushort Height
        {
            get { return _height; }
            set { _height = value; }
        }

        public ushort Width
        {
            get { return _width; }
            set { _width = value; }
        }

        public ushort FontSize
        {
            get { return _fontSize; }
            set { _fontSize = value; }
        }

        // ==============================
        // ⭐ 判斷是不是「不使用條碼」
        // ==============================
        public bool IsEmpty()
        {
            // True for both null and empty Format, so both the no-barcode result from Insert and a
            // fresh instance count as empty.
            return string.IsNullOrEmpty(_format);
        }
    }
}
