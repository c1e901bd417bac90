namespace RensaRel
{
    partial class frm_Main
    {
        /// <summary>
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置 Managed 資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form 設計工具產生的程式碼

        /// <summary>
        /// 此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frm_Main));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.ToolStripMenuItem_File = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_File_Save = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_File_SaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.ToolStripMenuItem_File_Open = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_File_OpenRecent = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_File_OpenRecentPic = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_Close = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_File_Import1 = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_File_Import2 = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_File_Import3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.ToolStripMenuItem_Print = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.ToolStripMenuItem_Preference = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.ToolStripMenuItem_Exit = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_Windows = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_NewEditor = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.ToolStripMenuItem_Lang = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_Lang_TC = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_Lang_SC = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_Lang_EN = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_Edit = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_Font = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_BarCode = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_Picture = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_Help = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_Help_Users_manual = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_Help_Change_Log = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.ToolStripMenuItem_Help_TP_Info = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_Help_About = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButton9 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton3 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton4 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton5 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton6 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton7 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton8 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton10 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton11 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton12 = new System.Windows.Forms.ToolStripButton();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.timer_SQLKeepAlive = new System.Windows.Forms.Timer(this.components);
            this.l_for_Trigger_Main = new System.Windows.Forms.Label();
            this.l_for_Trigger = new System.Windows.Forms.Label();
            this.menuStrip1.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItem_File,
            this.ToolStripMenuItem_Windows,
            this.ToolStripMenuItem_Lang,
            this.ToolStripMenuItem_Edit,
            this.ToolStripMenuItem_Help});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Padding = new System.Windows.Forms.Padding(11, 4, 0, 4);
            this.menuStrip1.Size = new System.Drawing.Size(1923, 38);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // ToolStripMenuItem_File
            // 
            this.ToolStripMenuItem_File.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItem_File_Save,
            this.ToolStripMenuItem_File_SaveAs,
            this.toolStripSeparator3,
            this.ToolStripMenuItem_File_Open,
            this.ToolStripMenuItem_File_OpenRecent,
            this.ToolStripMenuItem_File_OpenRecentPic,
            this.ToolStripMenuItem_Close,
            this.ToolStripMenuItem_File_Import1,
            this.ToolStripMenuItem_File_Import2,
            this.ToolStripMenuItem_File_Import3,
            this.toolStripSeparator2,
            this.ToolStripMenuItem_Print,
            this.toolStripSeparator1,
            this.ToolStripMenuItem_Preference,
            this.toolStripSeparator7,
            this.ToolStripMenuItem_Exit});
            this.ToolStripMenuItem_File.Name = "ToolStripMenuItem_File";
            this.ToolStripMenuItem_File.Size = new System.Drawing.Size(91, 30);
            this.ToolStripMenuItem_File.Text = "檔案(&F)";
            // 
            // ToolStripMenuItem_File_Save
            // 
            this.ToolStripMenuItem_File_Save.Name = "ToolStripMenuItem_File_Save";
            this.ToolStripMenuItem_File_Save.Size = new System.Drawing.Size(295, 34);
            this.ToolStripMenuItem_File_Save.Text = "Save";
            this.ToolStripMenuItem_File_Save.Click += new System.EventHandler(this.ToolStripMenuItem_File_Save_Click);
            // 
            // ToolStripMenuItem_File_SaveAs
            // 
            this.ToolStripMenuItem_File_SaveAs.Name = "ToolStripMenuItem_File_SaveAs";
            this.ToolStripMenuItem_File_SaveAs.Size = new System.Drawing.Size(295, 34);
            this.ToolStripMenuItem_File_SaveAs.Text = "Save As...";
            this.ToolStripMenuItem_File_SaveAs.Click += new System.EventHandler(this.ToolStripMenuItem_File_SaveAs_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(292, 6);
            // 
            // ToolStripMenuItem_File_Open
            // 
            this.ToolStripMenuItem_File_Open.Name = "ToolStripMenuItem_File_Open";
            this.ToolStripMenuItem_File_Open.Size = new System.Drawing.Size(295, 34);
            this.ToolStripMenuItem_File_Open.Text = "File_Open";
            this.ToolStripMenuItem_File_Open.Click += new System.EventHandler(this.ToolStripMenuItem_File_Open_Click);
            // 
            // ToolStripMenuItem_File_OpenRecent
            // 
            this.ToolStripMenuItem_File_OpenRecent.Name = "ToolStripMenuItem_File_OpenRecent";
            this.ToolStripMenuItem_File_OpenRecent.Size = new System.Drawing.Size(295, 34);
            this.ToolStripMenuItem_File_OpenRecent.Text = "File_OpenRecent";
            // 
            // ToolStripMenuItem_File_OpenRecentPic
            // 
            this.ToolStripMenuItem_File_OpenRecentPic.Name = "ToolStripMenuItem_File_OpenRecentPic";
            this.ToolStripMenuItem_File_OpenRecentPic.Size = new System.Drawing.Size(295, 34);
            this.ToolStripMenuItem_File_OpenRecentPic.Text = "File_OpenRecentPic";
            // 
            // ToolStripMenuItem_Close
            // 
            this.ToolStripMenuItem_Close.Name = "ToolStripMenuItem_Close";
            this.ToolStripMenuItem_Close.Size = new System.Drawing.Size(295, 34);
            this.ToolStripMenuItem_Close.Text = "Close";
            this.ToolStripMenuItem_Close.Click += new System.EventHandler(this.ToolStripMenuItem_Close_Click);
            // 
            // ToolStripMenuItem_File_Import1
            // 
            this.ToolStripMenuItem_File_Import1.Name = "ToolStripMenuItem_File_Import1";
            this.ToolStripMenuItem_File_Import1.Size = new System.Drawing.Size(295, 34);
            this.ToolStripMenuItem_File_Import1.Text = "File_Import1";
            this.ToolStripMenuItem_File_Import1.Click += new System.EventHandler(this.ToolStripMenuItem_File_Import1_Click);
            // 
            // ToolStripMenuItem_File_Import2
            // 
            this.ToolStripMenuItem_File_Import2.Name = "ToolStripMenuItem_File_Import2";
            this.ToolStripMenuItem_File_Import2.Size = new System.Drawing.Size(295, 34);
            this.ToolStripMenuItem_File_Import2.Text = "File_Import2";
            this.ToolStripMenuItem_File_Import2.Click += new System.EventHandler(this.ToolStripMenuItem_File_Import2_Click);
            // 
            // ToolStripMenuItem_File_Import3
            // 
            this.ToolStripMenuItem_File_Import3.Name = "ToolStripMenuItem_File_Import3";
            this.ToolStripMenuItem_File_Import3.Size = new System.Drawing.Size(295, 34);
            this.ToolStripMenuItem_File_Import3.Text = "File_Import3";
            this.ToolStripMenuItem_File_Import3.Click += new System.EventHandler(this.ToolStripMenuItem_File_Import3_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(292, 6);
            // 
            // ToolStripMenuItem_Print
            // 
            this.ToolStripMenuItem_Print.Name = "ToolStripMenuItem_Print";
            this.ToolStripMenuItem_Print.Size = new System.Drawing.Size(295, 34);
            this.ToolStripMenuItem_Print.Text = "Print";
            this.ToolStripMenuItem_Print.Click += new System.EventHandler(this.ToolStripMenuItem_Print_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(292, 6);
            // 
            // ToolStripMenuItem_Preference
            // 
            this.ToolStripMenuItem_Preference.Name = "ToolStripMenuItem_Preference";
            this.ToolStripMenuItem_Preference.Size = new System.Drawing.Size(295, 34);
            this.ToolStripMenuItem_Preference.Text = "Preference";
            this.ToolStripMenuItem_Preference.Click += new System.EventHandler(this.ToolStripMenuItem_Preference_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(292, 6);
            // 
            // ToolStripMenuItem_Exit
            // 
            this.ToolStripMenuItem_Exit.Name = "ToolStripMenuItem_Exit";
            this.ToolStripMenuItem_Exit.Size = new System.Drawing.Size(295, 34);
            this.ToolStripMenuItem_Exit.Text = "Exit";
            this.ToolStripMenuItem_Exit.Click += new System.EventHandler(this.ToolStripMenuItem_Exit_Click);
            // 
            // ToolStripMenuItem_Windows
            // 
            this.ToolStripMenuItem_Windows.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItem_NewEditor,
            this.toolStripSeparator6});
            this.ToolStripMenuItem_Windows.Name = "ToolStripMenuItem_Windows";
            this.ToolStripMenuItem_Windows.Size = new System.Drawing.Size(101, 30);
            this.ToolStripMenuItem_Windows.Text = "視窗(&W)";
            // 
            // ToolStripMenuItem_NewEditor
            // 
            this.ToolStripMenuItem_NewEditor.Name = "ToolStripMenuItem_NewEditor";
            this.ToolStripMenuItem_NewEditor.Size = new System.Drawing.Size(205, 34);
            this.ToolStripMenuItem_NewEditor.Text = "NewEditor";
            this.ToolStripMenuItem_NewEditor.Click += new System.EventHandler(this.ToolStripMenuItem_NewEditor_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(202, 6);
            // 
            // ToolStripMenuItem_Lang
            // 
            this.ToolStripMenuItem_Lang.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItem_Lang_TC,
            this.ToolStripMenuItem_Lang_SC,
            this.ToolStripMenuItem_Lang_EN});
            this.ToolStripMenuItem_Lang.Name = "ToolStripMenuItem_Lang";
            this.ToolStripMenuItem_Lang.Size = new System.Drawing.Size(66, 30);
            this.ToolStripMenuItem_Lang.Text = "語言";
            // 
            // ToolStripMenuItem_Lang_TC
            // 
            this.ToolStripMenuItem_Lang_TC.Name = "ToolStripMenuItem_Lang_TC";
            this.ToolStripMenuItem_Lang_TC.Size = new System.Drawing.Size(186, 34);
            this.ToolStripMenuItem_Lang_TC.Text = "繁體中文";
            this.ToolStripMenuItem_Lang_TC.Click += new System.EventHandler(this.ToolStripMenuItem_TC_Click);
            // 
            // ToolStripMenuItem_Lang_SC
            // 
            this.ToolStripMenuItem_Lang_SC.Name = "ToolStripMenuItem_Lang_SC";
            this.ToolStripMenuItem_Lang_SC.Size = new System.Drawing.Size(186, 34);
            this.ToolStripMenuItem_Lang_SC.Text = "简体中文";
            this.ToolStripMenuItem_Lang_SC.Click += new System.EventHandler(this.ToolStripMenuItem_SC_Click);
            // 
            // ToolStripMenuItem_Lang_EN
            // 
            this.ToolStripMenuItem_Lang_EN.Name = "ToolStripMenuItem_Lang_EN";
            this.ToolStripMenuItem_Lang_EN.Size = new System.Drawing.Size(186, 34);
            this.ToolStripMenuItem_Lang_EN.Text = "English";
            this.ToolStripMenuItem_Lang_EN.Click += new System.EventHandler(this.ToolStripMenuItem_EN_Click);
            // 
            // ToolStripMenuItem_Edit
            // 
            this.ToolStripMenuItem_Edit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItem_Font,
            this.ToolStripMenuItem_BarCode,
            this.ToolStripMenuItem_Picture});
            this.ToolStripMenuItem_Edit.Name = "ToolStripMenuItem_Edit";
            this.ToolStripMenuItem_Edit.Size = new System.Drawing.Size(91, 30);
            this.ToolStripMenuItem_Edit.Text = "編輯(E)";
            // 
            // ToolStripMenuItem_Font
            // 
            this.ToolStripMenuItem_Font.Name = "ToolStripMenuItem_Font";
            this.ToolStripMenuItem_Font.Size = new System.Drawing.Size(388, 34);
            this.ToolStripMenuItem_Font.Text = "字型";
            this.ToolStripMenuItem_Font.Click += new System.EventHandler(this.ToolStripMenuItem_Font_Click);
            // 
            // ToolStripMenuItem_BarCode
            // 
            this.ToolStripMenuItem_BarCode.Enabled = false;
            this.ToolStripMenuItem_BarCode.Name = "ToolStripMenuItem_BarCode";
            this.ToolStripMenuItem_BarCode.Size = new System.Drawing.Size(388, 34);
            this.ToolStripMenuItem_BarCode.Text = "ToolStripMenuItem_BarCode";
            this.ToolStripMenuItem_BarCode.Visible = false;
            this.ToolStripMenuItem_BarCode.Click += new System.EventHandler(this.ToolStripMenuItem_BarCode_Click);
            // 
            // ToolStripMenuItem_Picture
            // 
            this.ToolStripMenuItem_Picture.Name = "ToolStripMenuItem_Picture";
            this.ToolStripMenuItem_Picture.Size = new System.Drawing.Size(388, 34);
            this.ToolStripMenuItem_Picture.Text = "ToolStripMenuItem_Picture";
            this.ToolStripMenuItem_Picture.Click += new System.EventHandler(this.ToolStripMenuItem_Picture_Click);
            // 
            // ToolStripMenuItem_Help
            // 
            this.ToolStripMenuItem_Help.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItem_Help_Users_manual,
            this.ToolStripMenuItem_Help_Change_Log,
            this.toolStripSeparator4,
            this.ToolStripMenuItem_Help_TP_Info,
            this.ToolStripMenuItem_Help_About});
            this.ToolStripMenuItem_Help.Name = "ToolStripMenuItem_Help";
            this.ToolStripMenuItem_Help.Size = new System.Drawing.Size(100, 30);
            this.ToolStripMenuItem_Help.Text = "Help(H)";
            // 
            // ToolStripMenuItem_Help_Users_manual
            // 
            this.ToolStripMenuItem_Help_Users_manual.Name = "ToolStripMenuItem_Help_Users_manual";
            this.ToolStripMenuItem_Help_Users_manual.Size = new System.Drawing.Size(224, 34);
            this.ToolStripMenuItem_Help_Users_manual.Text = "user manual";
            this.ToolStripMenuItem_Help_Users_manual.Click += new System.EventHandler(this.ToolStripMenuItem_Help_Users_manual_Click);
            // 
            // ToolStripMenuItem_Help_Change_Log
            // 
            this.ToolStripMenuItem_Help_Change_Log.Name = "ToolStripMenuItem_Help_Change_Log";
            this.ToolStripMenuItem_Help_Change_Log.Size = new System.Drawing.Size(224, 34);
            this.ToolStripMenuItem_Help_Change_Log.Text = "ChangeLog";
            this.ToolStripMenuItem_Help_Change_Log.Click += new System.EventHandler(this.ToolStripMenuItem_Help_Change_Log_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(221, 6);
            // 
            // ToolStripMenuItem_Help_TP_Info
            // 
            this.ToolStripMenuItem_Help_TP_Info.Name = "ToolStripMenuItem_Help_TP_Info";
            this.ToolStripMenuItem_Help_TP_Info.Size = new System.Drawing.Size(224, 34);
            this.ToolStripMenuItem_Help_TP_Info.Text = "TP_Info";
            this.ToolStripMenuItem_Help_TP_Info.Click += new System.EventHandler(this.ToolStripMenuItem_Help_TP_Info_Click);
            // 
            // ToolStripMenuItem_Help_About
            // 
            this.ToolStripMenuItem_Help_About.Name = "ToolStripMenuItem_Help_About";
            this.ToolStripMenuItem_Help_About.Size = new System.Drawing.Size(224, 34);
            this.ToolStripMenuItem_Help_About.Text = "About";
            this.ToolStripMenuItem_Help_About.Click += new System.EventHandler(this.ToolStripMenuItem_Help_About_Click);
            // 
            // toolStripContainer1
            // 
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(1923, 21);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 38);
            this.toolStripContainer1.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.Size = new System.Drawing.Size(1923, 52);
            this.toolStripContainer1.TabIndex = 5;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton9,
            this.toolStripButton2,
            this.toolStripButton3,
            this.toolStripButton4,
            this.toolStripButton1,
            this.toolStripButton5,
            this.toolStripButton6,
            this.toolStripSeparator5,
            this.toolStripButton7,
            this.toolStripButton8,
            this.toolStripButton10,
            this.toolStripButton11,
            this.toolStripButton12});
            this.toolStrip1.Location = new System.Drawing.Point(3, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(326, 31);
            this.toolStrip1.TabIndex = 0;
            // 
            // toolStripButton9
            // 
            this.toolStripButton9.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton9.Image = global::RensaRel.Properties.Resources.TS_71;
            this.toolStripButton9.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton9.Name = "toolStripButton9";
            this.toolStripButton9.Size = new System.Drawing.Size(28, 28);
            this.toolStripButton9.Text = "toolStripButton9";
            this.toolStripButton9.Click += new System.EventHandler(this.toolStripButton9_Click);
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton2.Image = global::RensaRel.Properties.Resources.TS_21;
            this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new System.Drawing.Size(28, 28);
            this.toolStripButton2.Text = "線號機資訊";
            this.toolStripButton2.Click += new System.EventHandler(this.toolStripButton2_Click);
            // 
            // toolStripButton3
            // 
            this.toolStripButton3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton3.Image = global::RensaRel.Properties.Resources.TS_31;
            this.toolStripButton3.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton3.Name = "toolStripButton3";
            this.toolStripButton3.Size = new System.Drawing.Size(28, 28);
            this.toolStripButton3.Text = "欄位資訊";
            this.toolStripButton3.Click += new System.EventHandler(this.toolStripButton3_Click);
            // 
            // toolStripButton4
            // 
            this.toolStripButton4.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton4.Image = global::RensaRel.Properties.Resources.TS_41;
            this.toolStripButton4.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton4.Name = "toolStripButton4";
            this.toolStripButton4.Size = new System.Drawing.Size(28, 28);
            this.toolStripButton4.Text = "欄位項目";
            this.toolStripButton4.Click += new System.EventHandler(this.toolStripButton4_Click);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = global::RensaRel.Properties.Resources.TS_11;
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(28, 28);
            this.toolStripButton1.Text = "列印項目";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // toolStripButton5
            // 
            this.toolStripButton5.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton5.Image = global::RensaRel.Properties.Resources.TS_51;
            this.toolStripButton5.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton5.Name = "toolStripButton5";
            this.toolStripButton5.Size = new System.Drawing.Size(28, 28);
            this.toolStripButton5.Text = "裝置資訊";
            this.toolStripButton5.Click += new System.EventHandler(this.toolStripButton5_Click);
            // 
            // toolStripButton6
            // 
            this.toolStripButton6.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton6.Image = global::RensaRel.Properties.Resources.TS_61;
            this.toolStripButton6.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton6.Name = "toolStripButton6";
            this.toolStripButton6.Size = new System.Drawing.Size(28, 28);
            this.toolStripButton6.Text = "匯入項目";
            this.toolStripButton6.Click += new System.EventHandler(this.toolStripButton6_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 31);
            // 
            // toolStripButton7
            // 
            this.toolStripButton7.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton7.Image = global::RensaRel.Properties.Resources.TS_111;
            this.toolStripButton7.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton7.Name = "toolStripButton7";
            this.toolStripButton7.Size = new System.Drawing.Size(28, 28);
            this.toolStripButton7.Text = "特殊符號";
            this.toolStripButton7.Click += new System.EventHandler(this.toolStripButton7_Click);
            // 
            // toolStripButton8
            // 
            this.toolStripButton8.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton8.Image = global::RensaRel.Properties.Resources.TS_101;
            this.toolStripButton8.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton8.Name = "toolStripButton8";
            this.toolStripButton8.Size = new System.Drawing.Size(28, 28);
            this.toolStripButton8.Text = "連續數字";
            this.toolStripButton8.Click += new System.EventHandler(this.toolStripButton8_Click);
            // 
            // toolStripButton10
            // 
            this.toolStripButton10.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton10.Image = global::RensaRel.Properties.Resources.TS_81;
            this.toolStripButton10.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton10.Name = "toolStripButton10";
            this.toolStripButton10.Size = new System.Drawing.Size(28, 28);
            this.toolStripButton10.Text = "X²";
            this.toolStripButton10.Click += new System.EventHandler(this.toolStripButton10_Click);
            // 
            // toolStripButton11
            // 
            this.toolStripButton11.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton11.Image = global::RensaRel.Properties.Resources.TS_91;
            this.toolStripButton11.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton11.Name = "toolStripButton11";
            this.toolStripButton11.Size = new System.Drawing.Size(28, 28);
            this.toolStripButton11.Text = "X₂";
            this.toolStripButton11.Click += new System.EventHandler(this.toolStripButton11_Click);
            // 
            // toolStripButton12
            // 
            this.toolStripButton12.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton12.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton12.Image")));
            this.toolStripButton12.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton12.Name = "toolStripButton12";
            this.toolStripButton12.Size = new System.Drawing.Size(28, 28);
            this.toolStripButton12.Text = "快速列印";
            this.toolStripButton12.Visible = false;
            this.toolStripButton12.Click += new System.EventHandler(this.toolStripButton12_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.ImageScalingSize = new System.Drawing.Size(28, 28);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 1029);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Padding = new System.Windows.Forms.Padding(2, 0, 26, 0);
            this.statusStrip1.Size = new System.Drawing.Size(1923, 31);
            this.statusStrip1.TabIndex = 7;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(1895, 26);
            this.toolStripStatusLabel1.Spring = true;
            this.toolStripStatusLabel1.Text = "Vision : 0.00.29R";
            this.toolStripStatusLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // timer_SQLKeepAlive
            // 
            this.timer_SQLKeepAlive.Interval = 1000;
            this.timer_SQLKeepAlive.Tick += new System.EventHandler(this.timer_SQLKeepAlive_Tick);
            // 
            // l_for_Trigger_Main
            // 
            this.l_for_Trigger_Main.AutoSize = true;
            this.l_for_Trigger_Main.Location = new System.Drawing.Point(1859, 863);
            this.l_for_Trigger_Main.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.l_for_Trigger_Main.Name = "l_for_Trigger_Main";
            this.l_for_Trigger_Main.Size = new System.Drawing.Size(171, 21);
            this.l_for_Trigger_Main.TabIndex = 9;
            this.l_for_Trigger_Main.Text = "l_for_Trigger_Main";
            this.l_for_Trigger_Main.Visible = false;
            this.l_for_Trigger_Main.TextChanged += new System.EventHandler(this.l_for_Trigger_Main_TextChanged);
            // 
            // l_for_Trigger
            // 
            this.l_for_Trigger.AutoSize = true;
            this.l_for_Trigger.Location = new System.Drawing.Point(1876, 16);
            this.l_for_Trigger.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.l_for_Trigger.Name = "l_for_Trigger";
            this.l_for_Trigger.Size = new System.Drawing.Size(119, 21);
            this.l_for_Trigger.TabIndex = 25;
            this.l_for_Trigger.Text = "l_for_Trigger";
            this.l_for_Trigger.Visible = false;
            this.l_for_Trigger.TextChanged += new System.EventHandler(this.l_for_Trigger_TextChanged);
            // 
            // frm_Main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 21F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1923, 1060);
            this.Controls.Add(this.l_for_Trigger);
            this.Controls.Add(this.l_for_Trigger_Main);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStripContainer1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.menuStrip1;
            this.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.Name = "frm_Main";
            this.Text = "Welvitia Printer";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frm_Main_FormClosing);
            this.Load += new System.EventHandler(this.frm_Main_Load);
            this.Shown += new System.EventHandler(this.frm_Main_Shown);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_File;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_Windows;
        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.ToolStripButton toolStripButton2;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.Timer timer_SQLKeepAlive;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_Lang;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_Lang_TC;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_Lang_SC;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_Lang_EN;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripButton toolStripButton3;
        private System.Windows.Forms.ToolStripButton toolStripButton4;
        private System.Windows.Forms.ToolStripButton toolStripButton5;
        private System.Windows.Forms.ToolStripButton toolStripButton6;
        private System.Windows.Forms.Label l_for_Trigger_Main;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_File_Open;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_File_Import1;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_File_Import2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_Preference;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_File_Save;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_Exit;
        private System.Windows.Forms.Label l_for_Trigger;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_Help;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_Help_Users_manual;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_Help_About;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton toolStripButton7;
        private System.Windows.Forms.ToolStripButton toolStripButton8;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_NewEditor;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_File_SaveAs;
        private System.Windows.Forms.ToolStripButton toolStripButton9;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_Edit;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_Font;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_BarCode;
        private System.Windows.Forms.ToolStripButton toolStripButton10;
        private System.Windows.Forms.ToolStripButton toolStripButton11;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_Print;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_Help_TP_Info;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_File_Import3;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_Picture;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_Help_Change_Log;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_File_OpenRecent;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_Close;
        private System.Windows.Forms.ToolStripButton toolStripButton12;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_File_OpenRecentPic;
    }
}
