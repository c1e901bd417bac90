using System;

namespace RensaRel
{
    partial class frm_TP_Editor
    {
        private UInt16 _contType;
        private string _contStart;
        private string _contStop;
        private UInt16 _contStep;
        private string _symbolBase;
        private string _valuesString;
        private frm_Font.FontSetting _lastUsedFontSetting;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.l_TPName = new System.Windows.Forms.Label();
            this.l_TubePrinter = new System.Windows.Forms.Label();
            this.l_Material = new System.Windows.Forms.Label();
            this.cb_Material = new System.Windows.Forms.ComboBox();
            this.l_Size = new System.Windows.Forms.Label();
            this.cb_Size = new System.Windows.Forms.ComboBox();
            this.l_PRPriority = new System.Windows.Forms.Label();
            this.cb_PRPriority = new System.Windows.Forms.ComboBox();
            this.l_69Style = new System.Windows.Forms.Label();
            this.cb_69Style = new System.Windows.Forms.ComboBox();
            this.l_Align = new System.Windows.Forms.Label();
            this.cb_Align = new System.Windows.Forms.ComboBox();
            this.l_SegMark = new System.Windows.Forms.Label();
            this.cb_SegMark = new System.Windows.Forms.ComboBox();
            this.cb_TPName = new System.Windows.Forms.ComboBox();
            this.l_for_Trigger = new System.Windows.Forms.Label();
            this.panel_setting = new System.Windows.Forms.Panel();
            this.all_checkBox = new System.Windows.Forms.CheckBox();
            this.input_textBox = new System.Windows.Forms.TextBox();
            this.input_label = new System.Windows.Forms.Label();
            this.b_Load = new System.Windows.Forms.Button();
            this.b_Test = new System.Windows.Forms.Button();
            this.col_Line4_Text = new System.Windows.Forms.CheckBox();
            this.col_Line3_Text = new System.Windows.Forms.CheckBox();
            this.col_Line2_Text = new System.Windows.Forms.CheckBox();
            this.col_charspace = new System.Windows.Forms.Label();
            this.col_charwidth = new System.Windows.Forms.Label();
            this.col_text = new System.Windows.Forms.Label();
            this.I_Line4_Label = new System.Windows.Forms.Label();
            this.I_Line3_Label = new System.Windows.Forms.Label();
            this.I_Line2_Label = new System.Windows.Forms.Label();
            this.col_Line4_FontSize = new System.Windows.Forms.CheckBox();
            this.col_Line3_FontSize = new System.Windows.Forms.CheckBox();
            this.col_Line2_FontSize = new System.Windows.Forms.CheckBox();
            this.col_Copies = new System.Windows.Forms.CheckBox();
            this.col_SegLength = new System.Windows.Forms.CheckBox();
            this.col_Line4_CharSpace = new System.Windows.Forms.CheckBox();
            this.col_Line3_CharSpace = new System.Windows.Forms.CheckBox();
            this.col_Line2_CharSpace = new System.Windows.Forms.CheckBox();
            this.col_Line4_CharWidth = new System.Windows.Forms.CheckBox();
            this.col_Line3_CharWidth = new System.Windows.Forms.CheckBox();
            this.col_Line2_CharWidth = new System.Windows.Forms.CheckBox();
            this.col_Line1_CharSpace = new System.Windows.Forms.CheckBox();
            this.col_Line1_CharWidth = new System.Windows.Forms.CheckBox();
            this.col_Line1_FontSize = new System.Windows.Forms.CheckBox();
            this.col_Line1_Text = new System.Windows.Forms.CheckBox();
            this.I_Line1_Label = new System.Windows.Forms.Label();
            this.col_fontsize = new System.Windows.Forms.Label();
            this.col_LS = new System.Windows.Forms.CheckBox();
            this.cb_Load_LastRUN = new System.Windows.Forms.CheckBox();
            this.display_button = new System.Windows.Forms.Button();
            this.panel_column = new System.Windows.Forms.Panel();
            this.column_button = new System.Windows.Forms.Button();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.del_button = new System.Windows.Forms.Button();
            this.p_Logo = new System.Windows.Forms.PictureBox();
            this.panel_display = new System.Windows.Forms.Panel();
            this.l_Line2_FontSize = new System.Windows.Forms.Label();
            this.t_select = new System.Windows.Forms.TextBox();
            this.I_select = new System.Windows.Forms.Label();
            this.l_Line4_CharWidth = new System.Windows.Forms.Label();
            this.l_Line3_CharWidth = new System.Windows.Forms.Label();
            this.l_Line2_CharWidth = new System.Windows.Forms.Label();
            this.l_Line1_CharWidth = new System.Windows.Forms.Label();
            this.t_Line4_FontSize = new System.Windows.Forms.TextBox();
            this.l_Line4_FontSize = new System.Windows.Forms.Label();
            this.t_Line3_FontSize = new System.Windows.Forms.TextBox();
            this.l_Line3_FontSize = new System.Windows.Forms.Label();
            this.t_Line2_FontSize = new System.Windows.Forms.TextBox();
            this.t_Line1_FontSize = new System.Windows.Forms.TextBox();
            this.l_Line1_FontSize = new System.Windows.Forms.Label();
            this.b_select = new System.Windows.Forms.Button();
            this.c_select = new System.Windows.Forms.ComboBox();
            this.c_Line4_CharWidth = new System.Windows.Forms.ComboBox();
            this.c_Line3_CharWidth = new System.Windows.Forms.ComboBox();
            this.c_Line2_CharWidth = new System.Windows.Forms.ComboBox();
            this.c_Line1_CharWidth = new System.Windows.Forms.ComboBox();
            this.c_Line4_CharSpace = new System.Windows.Forms.ComboBox();
            this.c_Line3_CharSpace = new System.Windows.Forms.ComboBox();
            this.c_Line2_CharSpace = new System.Windows.Forms.ComboBox();
            this.c_Line1_CharSpace = new System.Windows.Forms.ComboBox();
            this.I_Line4_CharSpace = new System.Windows.Forms.Label();
            this.I_Line3_CharSpace = new System.Windows.Forms.Label();
            this.I_Line2_CharSpace = new System.Windows.Forms.Label();
            this.I_Line1_CharSpace = new System.Windows.Forms.Label();
            this.p_Bitmap = new System.Windows.Forms.PictureBox();
            this.p_Background = new System.Windows.Forms.PictureBox();
            this.t_SegLength_MIN = new System.Windows.Forms.TextBox();
            this.l_SegLength_MIN = new System.Windows.Forms.Label();
            this.c_SegLength_MIN = new System.Windows.Forms.CheckBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.panel_print = new System.Windows.Forms.Panel();
            this.r_print_range = new System.Windows.Forms.RadioButton();
            this.r_print_checked = new System.Windows.Forms.RadioButton();
            this.r_print_all = new System.Windows.Forms.RadioButton();
            this.b_Print = new System.Windows.Forms.Button();
            this.c_NoFCBetweenSet = new System.Windows.Forms.CheckBox();
            this.t_end = new System.Windows.Forms.TextBox();
            this.l_end = new System.Windows.Forms.Label();
            this.t_start = new System.Windows.Forms.TextBox();
            this.l_start = new System.Windows.Forms.Label();
            this.l_Total2 = new System.Windows.Forms.Label();
            this.l_Total = new System.Windows.Forms.Label();
            this.l_PerSet2 = new System.Windows.Forms.Label();
            this.l_PerSet = new System.Windows.Forms.Label();
            this.l_Available2 = new System.Windows.Forms.Label();
            this.l_Available = new System.Windows.Forms.Label();
            this.t_Compensation = new System.Windows.Forms.TextBox();
            this.l_Compensation = new System.Windows.Forms.Label();
            this.t_Sets = new System.Windows.Forms.TextBox();
            this.l_Sets = new System.Windows.Forms.Label();
            this.l_SegLength_MIN2 = new System.Windows.Forms.Label();
            this.print_button = new System.Windows.Forms.Button();
            this.input_panel = new System.Windows.Forms.Panel();
            this.panel_all = new System.Windows.Forms.Panel();
            this.panel_device = new System.Windows.Forms.Panel();
            this.device_button = new System.Windows.Forms.Button();
            this.l_LeftRight = new System.Windows.Forms.Label();
            this.l_UpDown = new System.Windows.Forms.Label();
            this.b_Position_minus1 = new System.Windows.Forms.Button();
            this.b_Position_plus2 = new System.Windows.Forms.Button();
            this.b_Position_minus2 = new System.Windows.Forms.Button();
            this.b_Position_plus1 = new System.Windows.Forms.Button();
            this.panel_file = new System.Windows.Forms.Panel();
            this.file_button = new System.Windows.Forms.Button();
            this.b_Import2 = new System.Windows.Forms.Button();
            this.b_Import1 = new System.Windows.Forms.Button();
            this.b_Open = new System.Windows.Forms.Button();
            this.b_Save = new System.Windows.Forms.Button();
            this.panel3 = new System.Windows.Forms.Panel();
            this.l_Import1 = new System.Windows.Forms.Label();
            this.l_Open = new System.Windows.Forms.Label();
            this.l_Save2 = new System.Windows.Forms.Label();
            this.l_Import2 = new System.Windows.Forms.Label();
            this.b_Sample = new System.Windows.Forms.Button();
            this.c_HalfCutDepth = new System.Windows.Forms.ComboBox();
            this.p_CutDepth_1 = new System.Windows.Forms.PictureBox();
            this.l_device = new System.Windows.Forms.Label();
            this.panel_device_control = new System.Windows.Forms.Panel();
            this.l_device2 = new System.Windows.Forms.Label();
            this.p_Position = new System.Windows.Forms.Panel();
            this.panel_HalfCutDepth = new System.Windows.Forms.Panel();
            this.setting_button = new System.Windows.Forms.Button();
            this.panel_connect = new System.Windows.Forms.Panel();
            this.c_Darkness = new System.Windows.Forms.ComboBox();
            this.c_FullCutDepth = new System.Windows.Forms.ComboBox();
            this.p_CutDepth_2 = new System.Windows.Forms.PictureBox();
            this.r_LowTemp_off = new System.Windows.Forms.RadioButton();
            this.r_LowTemp_on = new System.Windows.Forms.RadioButton();
            this.panel_printing = new System.Windows.Forms.Panel();
            this.b_Print_Stop = new System.Windows.Forms.Button();
            this.b_Print_Pause = new System.Windows.Forms.Button();
            this.l_Print_Error_Status = new System.Windows.Forms.Label();
            this.progressBar_Print = new System.Windows.Forms.ProgressBar();
            this.l_Print_MTMS = new System.Windows.Forms.Label();
            this.l_Print_Progress = new System.Windows.Forms.Label();
            this.b_SegLength_MIN = new System.Windows.Forms.Button();
            this.l_VerticalValue = new System.Windows.Forms.Label();
            this.l_HorizontalValue = new System.Windows.Forms.Label();
            this.col_CharHV = new System.Windows.Forms.CheckBox();
            this.col_FrameType = new System.Windows.Forms.CheckBox();
            this.l_explanation = new System.Windows.Forms.Label();
            this.l_AddStringTitle = new System.Windows.Forms.Label();
            this.l_HalfCutDepth_status = new System.Windows.Forms.Label();
            this.cb_Core = new System.Windows.Forms.ComboBox();
            this.l_CutMaterialSize = new System.Windows.Forms.Label();
            this.cb_IJStyle = new System.Windows.Forms.ComboBox();
            this.l_IJStyle = new System.Windows.Forms.Label();
            this.b_FWUpdate = new System.Windows.Forms.Button();
            this.l_Core = new System.Windows.Forms.Label();
            this.b_HalfCutDepth = new System.Windows.Forms.Button();
            this.b_Position = new System.Windows.Forms.Button();
            this.b_Darkness = new System.Windows.Forms.Button();
            this.b_LowTemp = new System.Windows.Forms.Button();
            this.b_FullCutDepth = new System.Windows.Forms.Button();
            this.c_NoCutNoLine = new System.Windows.Forms.CheckBox();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.input_panel.SuspendLayout();
            this.panel_all.SuspendLayout();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.panel_connect.SuspendLayout();
            this.panel_setting.SuspendLayout();
            this.panel_display.SuspendLayout();
            this.panel_column.SuspendLayout();
            this.panel_print.SuspendLayout();
            this.panel_printing.SuspendLayout();
            this.panel_device.SuspendLayout();
            this.panel_device_control.SuspendLayout();
            this.p_Position.SuspendLayout();
            this.panel_HalfCutDepth.SuspendLayout();
            this.panel_file.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.p_Background)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.p_Bitmap)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.p_Logo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.p_CutDepth_2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.p_CutDepth_1)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.AutoScroll = true;
            this.splitContainer1.Panel2.Controls.Add(this.panel_file);
            this.splitContainer1.Panel2.Controls.Add(this.file_button);
            this.splitContainer1.Panel2.Controls.Add(this.panel_device);
            this.splitContainer1.Panel2.Controls.Add(this.device_button);
            this.splitContainer1.Panel2.Controls.Add(this.panel_print);
            this.splitContainer1.Panel2.Controls.Add(this.print_button);
            this.splitContainer1.Panel2.Controls.Add(this.panel_column);
            this.splitContainer1.Panel2.Controls.Add(this.column_button);
            this.splitContainer1.Panel2.Controls.Add(this.panel_display);
            this.splitContainer1.Panel2.Controls.Add(this.display_button);
            this.splitContainer1.Panel2.Controls.Add(this.panel_setting);
            this.splitContainer1.Panel2.Controls.Add(this.setting_button);
            this.splitContainer1.Panel2.Controls.Add(this.panel_connect);
            this.splitContainer1.Size = new System.Drawing.Size(1184, 739);
            this.splitContainer1.SplitterDistance = 780;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.toolStripStatusLabel2});
            this.statusStrip1.Location = new System.Drawing.Point(0, 739);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1184, 22);
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(135, 17);
            this.toolStripStatusLabel1.Text = "toolStripStatusLabel1";
            // 
            // toolStripStatusLabel2
            // 
            this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            this.toolStripStatusLabel2.Size = new System.Drawing.Size(0, 17);
            // 
            // l_for_Trigger
            // 
            this.l_for_Trigger.AutoSize = true;
            this.l_for_Trigger.Location = new System.Drawing.Point(1100, 5);
            this.l_for_Trigger.Name = "l_for_Trigger";
            this.l_for_Trigger.Size = new System.Drawing.Size(71, 12);
            this.l_for_Trigger.Text = "l_for_Trigger";
            this.l_for_Trigger.Visible = false;
            this.l_for_Trigger.TextChanged += new System.EventHandler(this.l_for_Trigger_TextChanged);
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.input_panel);
            this.splitContainer2.Panel1.Controls.Add(this.panel_all);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.splitContainer3);
            this.splitContainer2.Size = new System.Drawing.Size(780, 739);
            this.splitContainer2.SplitterDistance = 50;
            // 
            // input_panel
            // 
            this.input_panel.Controls.Add(this.input_label);
            this.input_panel.Controls.Add(this.input_textBox);
            this.input_panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.input_panel.Location = new System.Drawing.Point(170, 0);
            this.input_panel.Name = "input_panel";
            this.input_panel.Size = new System.Drawing.Size(610, 50);
            // 
            // panel_all
            // 
            this.panel_all.Controls.Add(this.all_checkBox);
            this.panel_all.Controls.Add(this.del_button);
            this.panel_all.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel_all.Location = new System.Drawing.Point(0, 0);
            this.panel_all.Name = "panel_all";
            this.panel_all.Size = new System.Drawing.Size(170, 50);
            // 
            // all_checkBox
            // 
            this.all_checkBox.AutoSize = true;
            this.all_checkBox.Location = new System.Drawing.Point(8, 16);
            this.all_checkBox.Name = "all_checkBox";
            this.all_checkBox.Size = new System.Drawing.Size(42, 16);
            this.all_checkBox.Text = "All";
            // 
            // del_button
            // 
            this.del_button.Enabled = false;
            this.del_button.Location = new System.Drawing.Point(80, 11);
            this.del_button.Name = "del_button";
            this.del_button.Size = new System.Drawing.Size(80, 28);
            this.del_button.Text = "Delete";
            this.del_button.Click += new System.EventHandler(this.DeleteItem_Click);
            // 
            // input_label
            // 
            this.input_label.AutoSize = true;
            this.input_label.Location = new System.Drawing.Point(5, 17);
            this.input_label.Name = "input_label";
            this.input_label.Size = new System.Drawing.Size(65, 12);
            this.input_label.Text = "input_label";
            // 
            // input_textBox
            // 
            this.input_textBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.input_textBox.Location = new System.Drawing.Point(130, 13);
            this.input_textBox.Name = "input_textBox";
            this.input_textBox.Size = new System.Drawing.Size(470, 22);
            // 
            // splitContainer3
            // 
            this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer3.Location = new System.Drawing.Point(0, 0);
            this.splitContainer3.Name = "splitContainer3";
            this.splitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(this.dataGridView1);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.p_Background);
            this.splitContainer3.Size = new System.Drawing.Size(780, 685);
            this.splitContainer3.SplitterDistance = 561;
            // 
            // dataGridView1
            // 
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Location = new System.Drawing.Point(0, 0);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.Size = new System.Drawing.Size(780, 561);
            this.dataGridView1.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellDoubleClick);
            this.dataGridView1.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellEnter);
            this.dataGridView1.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dataGridView1_CellFormatting);
            this.dataGridView1.CellLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellLeave);
            this.dataGridView1.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellValueChanged);
            this.dataGridView1.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView1_ColumnHeaderMouseClick);
            this.dataGridView1.CurrentCellDirtyStateChanged += new System.EventHandler(this.dataGridView1_CurrentCellDirtyStateChanged);
            this.dataGridView1.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dataGridView1_EditingControlShowing);
            this.dataGridView1.SelectionChanged += new System.EventHandler(this.dataGridView1_SelectionChanged);
            this.dataGridView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGridView1_MouseDown);
            // 
            // p_Background
            // 
            this.p_Background.Controls.Add(this.p_Bitmap);
            this.p_Background.Location = new System.Drawing.Point(78, 6);
            this.p_Background.Name = "p_Background";
            this.p_Background.Size = new System.Drawing.Size(624, 108);
            this.p_Background.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // p_Bitmap
            // 
            this.p_Bitmap.BackColor = System.Drawing.Color.Transparent;
            this.p_Bitmap.Location = new System.Drawing.Point(94, 5);
            this.p_Bitmap.Name = "p_Bitmap";
            this.p_Bitmap.Size = new System.Drawing.Size(436, 97);
            this.p_Bitmap.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // panel_connect
            // 
            this.panel_connect.Controls.Add(this.p_Logo);
            this.panel_connect.Controls.Add(this.l_TubePrinter);
            this.panel_connect.Controls.Add(this.cb_TPName);
            this.panel_connect.Controls.Add(this.l_TPName);
            this.panel_connect.Controls.Add(this.b_FWUpdate);
            this.panel_connect.Controls.Add(this.b_Load);
            this.panel_connect.Controls.Add(this.cb_Load_LastRUN);
            this.panel_connect.Controls.Add(this.b_Test);
            this.panel_connect.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_connect.Location = new System.Drawing.Point(0, 0);
            this.panel_connect.Name = "panel_connect";
            this.panel_connect.Size = new System.Drawing.Size(400, 95);
            // 
            // p_Logo
            // 
            this.p_Logo.Image = global::RensaRel.Properties.Resources.me_1;
            this.p_Logo.Location = new System.Drawing.Point(5, 5);
            this.p_Logo.Name = "p_Logo";
            this.p_Logo.Size = new System.Drawing.Size(80, 60);
            this.p_Logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // l_TubePrinter
            // 
            this.l_TubePrinter.AutoSize = true;
            this.l_TubePrinter.Location = new System.Drawing.Point(95, 8);
            this.l_TubePrinter.Name = "l_TubePrinter";
            this.l_TubePrinter.Size = new System.Drawing.Size(71, 12);
            this.l_TubePrinter.Text = "Tube Printer";
            // 
            // cb_TPName
            // 
            this.cb_TPName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_TPName.Location = new System.Drawing.Point(95, 26);
            this.cb_TPName.Name = "cb_TPName";
            this.cb_TPName.Size = new System.Drawing.Size(200, 20);
            this.cb_TPName.Visible = false;
            this.cb_TPName.SelectedIndexChanged += new System.EventHandler(this.cb_TPName_SelectedIndexChanged);
            // 
            // l_TPName
            // 
            this.l_TPName.AutoSize = true;
            this.l_TPName.Location = new System.Drawing.Point(95, 30);
            this.l_TPName.Name = "l_TPName";
            this.l_TPName.Size = new System.Drawing.Size(41, 12);
            this.l_TPName.Text = "Offline";
            // 
            // b_FWUpdate
            // 
            this.b_FWUpdate.Location = new System.Drawing.Point(285, 5);
            this.b_FWUpdate.Name = "b_FWUpdate";
            this.b_FWUpdate.Size = new System.Drawing.Size(85, 25);
            this.b_FWUpdate.Text = "FW Update";
            this.b_FWUpdate.Visible = false;
            this.b_FWUpdate.Click += new System.EventHandler(this.b_FWUpdate_Click);
            // 
            // b_Load
            // 
            this.b_Load.Location = new System.Drawing.Point(95, 60);
            this.b_Load.Name = "b_Load";
            this.b_Load.Size = new System.Drawing.Size(70, 25);
            this.b_Load.Text = "Load";
            this.b_Load.Visible = false;
            this.b_Load.Click += new System.EventHandler(this.b_Load_Click);
            // 
            // cb_Load_LastRUN
            // 
            this.cb_Load_LastRUN.AutoSize = true;
            this.cb_Load_LastRUN.Location = new System.Drawing.Point(170, 64);
            this.cb_Load_LastRUN.Name = "cb_Load_LastRUN";
            this.cb_Load_LastRUN.Size = new System.Drawing.Size(66, 16);
            this.cb_Load_LastRUN.Text = "LastRUN";
            this.cb_Load_LastRUN.Visible = false;
            // 
            // b_Test
            // 
            this.b_Test.Location = new System.Drawing.Point(285, 60);
            this.b_Test.Name = "b_Test";
            this.b_Test.Size = new System.Drawing.Size(85, 25);
            this.b_Test.Text = "Test";
            this.b_Test.Visible = false;
            this.b_Test.Click += new System.EventHandler(this.b_Test_Click);
            // 
            // setting_button
            // 
            this.setting_button.Dock = System.Windows.Forms.DockStyle.Top;
            this.setting_button.Location = new System.Drawing.Point(0, 0);
            this.setting_button.Name = "setting_button";
            this.setting_button.Size = new System.Drawing.Size(400, 30);
            this.setting_button.Text = "Setting";
            this.setting_button.Click += new System.EventHandler(this.setting_button_Click);
            // 
            // panel_setting
            // 
            this.panel_setting.Controls.Add(this.l_Core);
            this.panel_setting.Controls.Add(this.cb_Core);
            this.panel_setting.Controls.Add(this.l_Material);
            this.panel_setting.Controls.Add(this.cb_Material);
            this.panel_setting.Controls.Add(this.l_Size);
            this.panel_setting.Controls.Add(this.cb_Size);
            this.panel_setting.Controls.Add(this.l_SegMark);
            this.panel_setting.Controls.Add(this.cb_SegMark);
            this.panel_setting.Controls.Add(this.l_PRPriority);
            this.panel_setting.Controls.Add(this.cb_PRPriority);
            this.panel_setting.Controls.Add(this.l_69Style);
            this.panel_setting.Controls.Add(this.cb_69Style);
            this.panel_setting.Controls.Add(this.l_IJStyle);
            this.panel_setting.Controls.Add(this.cb_IJStyle);
            this.panel_setting.Controls.Add(this.l_Align);
            this.panel_setting.Controls.Add(this.cb_Align);
            this.panel_setting.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_setting.Location = new System.Drawing.Point(0, 0);
            this.panel_setting.Name = "panel_setting";
            this.panel_setting.Size = new System.Drawing.Size(400, 250);
            // 
            // l_Core
            // 
            this.l_Core.AutoSize = true;
            this.l_Core.Location = new System.Drawing.Point(10, 12);
            this.l_Core.Name = "l_Core";
            this.l_Core.Size = new System.Drawing.Size(60, 12);
            this.l_Core.Text = "Core";
            // 
            // cb_Core
            // 
            this.cb_Core.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_Core.Enabled = false;
            this.cb_Core.Location = new System.Drawing.Point(150, 8);
            this.cb_Core.Name = "cb_Core";
            this.cb_Core.Size = new System.Drawing.Size(220, 20);
            this.cb_Core.Visible = false;
            this.cb_Core.SelectedIndexChanged += new System.EventHandler(this.cb_Core_SelectedIndexChanged);
            // 
            // l_Material
            // 
            this.l_Material.AutoSize = true;
            this.l_Material.Location = new System.Drawing.Point(10, 42);
            this.l_Material.Name = "l_Material";
            this.l_Material.Size = new System.Drawing.Size(60, 12);
            this.l_Material.Text = "Material";
            // 
            // cb_Material
            // 
            this.cb_Material.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_Material.Location = new System.Drawing.Point(150, 38);
            this.cb_Material.Name = "cb_Material";
            this.cb_Material.Size = new System.Drawing.Size(220, 20);
            this.cb_Material.SelectedIndexChanged += new System.EventHandler(this.cb_Material_SelectedIndexChanged);
            // 
            // l_Size
            // 
            this.l_Size.AutoSize = true;
            this.l_Size.Location = new System.Drawing.Point(10, 72);
            this.l_Size.Name = "l_Size";
            this.l_Size.Size = new System.Drawing.Size(60, 12);
            this.l_Size.Text = "Size";
            // 
            // cb_Size
            // 
            this.cb_Size.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_Size.Location = new System.Drawing.Point(150, 68);
            this.cb_Size.Name = "cb_Size";
            this.cb_Size.Size = new System.Drawing.Size(220, 20);
            this.cb_Size.SelectedIndexChanged += new System.EventHandler(this.cb_Size_SelectedIndexChanged);
            // 
            // l_SegMark
            // 
            this.l_SegMark.AutoSize = true;
            this.l_SegMark.Location = new System.Drawing.Point(10, 102);
            this.l_SegMark.Name = "l_SegMark";
            this.l_SegMark.Size = new System.Drawing.Size(60, 12);
            this.l_SegMark.Text = "Segment mark";
            // 
            // cb_SegMark
            // 
            this.cb_SegMark.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_SegMark.Location = new System.Drawing.Point(150, 98);
            this.cb_SegMark.Name = "cb_SegMark";
            this.cb_SegMark.Size = new System.Drawing.Size(220, 20);
            this.cb_SegMark.SelectedIndexChanged += new System.EventHandler(this.cb_SegMark_SelectedIndexChanged);
            // 
            // l_PRPriority
            // 
            this.l_PRPriority.AutoSize = true;
            this.l_PRPriority.Location = new System.Drawing.Point(10, 132);
            this.l_PRPriority.Name = "l_PRPriority";
            this.l_PRPriority.Size = new System.Drawing.Size(60, 12);
            this.l_PRPriority.Text = "Print priority";
            // 
            // cb_PRPriority
            // 
            this.cb_PRPriority.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_PRPriority.Location = new System.Drawing.Point(150, 128);
            this.cb_PRPriority.Name = "cb_PRPriority";
            this.cb_PRPriority.Size = new System.Drawing.Size(220, 20);
            // 
            // l_69Style
            // 
            this.l_69Style.AutoSize = true;
            this.l_69Style.Location = new System.Drawing.Point(10, 162);
            this.l_69Style.Name = "l_69Style";
            this.l_69Style.Size = new System.Drawing.Size(60, 12);
            this.l_69Style.Text = "6/9 style";
            // 
            // cb_69Style
            // 
            this.cb_69Style.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_69Style.Location = new System.Drawing.Point(150, 158);
            this.cb_69Style.Name = "cb_69Style";
            this.cb_69Style.Size = new System.Drawing.Size(220, 20);
            this.cb_69Style.SelectedIndexChanged += new System.EventHandler(this.cb_69Style_SelectedIndexChanged);
            // 
            // l_IJStyle
            // 
            this.l_IJStyle.AutoSize = true;
            this.l_IJStyle.Location = new System.Drawing.Point(10, 192);
            this.l_IJStyle.Name = "l_IJStyle";
            this.l_IJStyle.Size = new System.Drawing.Size(60, 12);
            this.l_IJStyle.Text = "I/J style";
            // 
            // cb_IJStyle
            // 
            this.cb_IJStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_IJStyle.Location = new System.Drawing.Point(150, 188);
            this.cb_IJStyle.Name = "cb_IJStyle";
            this.cb_IJStyle.Size = new System.Drawing.Size(220, 20);
            this.cb_IJStyle.SelectedIndexChanged += new System.EventHandler(this.cb_IJStyle_SelectedIndexChanged);
            // 
            // l_Align
            // 
            this.l_Align.AutoSize = true;
            this.l_Align.Location = new System.Drawing.Point(10, 222);
            this.l_Align.Name = "l_Align";
            this.l_Align.Size = new System.Drawing.Size(60, 12);
            this.l_Align.Text = "Align";
            // 
            // cb_Align
            // 
            this.cb_Align.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_Align.Location = new System.Drawing.Point(150, 218);
            this.cb_Align.Name = "cb_Align";
            this.cb_Align.Size = new System.Drawing.Size(220, 20);
            this.cb_Align.SelectedIndexChanged += new System.EventHandler(this.cb_Align_SelectedIndexChanged);
            // 
            // display_button
            // 
            this.display_button.Dock = System.Windows.Forms.DockStyle.Top;
            this.display_button.Location = new System.Drawing.Point(0, 0);
            this.display_button.Name = "display_button";
            this.display_button.Size = new System.Drawing.Size(400, 30);
            this.display_button.Text = "Display";
            this.display_button.Click += new System.EventHandler(this.display_button_Click);
            // 
            // panel_display
            // 
            this.panel_display.Controls.Add(this.l_Line1_FontSize);
            this.panel_display.Controls.Add(this.t_Line1_FontSize);
            this.panel_display.Controls.Add(this.l_Line1_CharWidth);
            this.panel_display.Controls.Add(this.c_Line1_CharWidth);
            this.panel_display.Controls.Add(this.I_Line1_CharSpace);
            this.panel_display.Controls.Add(this.c_Line1_CharSpace);
            this.panel_display.Controls.Add(this.l_Line2_FontSize);
            this.panel_display.Controls.Add(this.t_Line2_FontSize);
            this.panel_display.Controls.Add(this.l_Line2_CharWidth);
            this.panel_display.Controls.Add(this.c_Line2_CharWidth);
            this.panel_display.Controls.Add(this.I_Line2_CharSpace);
            this.panel_display.Controls.Add(this.c_Line2_CharSpace);
            this.panel_display.Controls.Add(this.l_Line3_FontSize);
            this.panel_display.Controls.Add(this.t_Line3_FontSize);
            this.panel_display.Controls.Add(this.l_Line3_CharWidth);
            this.panel_display.Controls.Add(this.c_Line3_CharWidth);
            this.panel_display.Controls.Add(this.I_Line3_CharSpace);
            this.panel_display.Controls.Add(this.c_Line3_CharSpace);
            this.panel_display.Controls.Add(this.l_Line4_FontSize);
            this.panel_display.Controls.Add(this.t_Line4_FontSize);
            this.panel_display.Controls.Add(this.l_Line4_CharWidth);
            this.panel_display.Controls.Add(this.c_Line4_CharWidth);
            this.panel_display.Controls.Add(this.I_Line4_CharSpace);
            this.panel_display.Controls.Add(this.c_Line4_CharSpace);
            this.panel_display.Controls.Add(this.c_NoCutNoLine);
            this.panel_display.Controls.Add(this.I_select);
            this.panel_display.Controls.Add(this.t_select);
            this.panel_display.Controls.Add(this.c_select);
            this.panel_display.Controls.Add(this.b_select);
            this.panel_display.Controls.Add(this.c_SegLength_MIN);
            this.panel_display.Controls.Add(this.t_SegLength_MIN);
            this.panel_display.Controls.Add(this.l_SegLength_MIN2);
            this.panel_display.Controls.Add(this.b_SegLength_MIN);
            this.panel_display.Controls.Add(this.l_SegLength_MIN);
            this.panel_display.Controls.Add(this.l_explanation);
            this.panel_display.Controls.Add(this.l_AddStringTitle);
            this.panel_display.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_display.Location = new System.Drawing.Point(0, 0);
            this.panel_display.Name = "panel_display";
            this.panel_display.Size = new System.Drawing.Size(400, 285);
            // 
            // l_Line1_FontSize
            // 
            this.l_Line1_FontSize.AutoSize = true;
            this.l_Line1_FontSize.Location = new System.Drawing.Point(5, 5);
            this.l_Line1_FontSize.Name = "l_Line1_FontSize";
            this.l_Line1_FontSize.Size = new System.Drawing.Size(95, 12);
            this.l_Line1_FontSize.Text = "Line1 font size";
            this.l_Line1_FontSize.Visible = false;
            // 
            // t_Line1_FontSize
            // 
            this.t_Line1_FontSize.Location = new System.Drawing.Point(5, 22);
            this.t_Line1_FontSize.Name = "t_Line1_FontSize";
            this.t_Line1_FontSize.Size = new System.Drawing.Size(115, 22);
            this.t_Line1_FontSize.Visible = false;
            this.t_Line1_FontSize.TextChanged += new System.EventHandler(this.TextBox_TextChanged);
            this.t_Line1_FontSize.Leave += new System.EventHandler(this.TextBox_Leave);
            // 
            // l_Line1_CharWidth
            // 
            this.l_Line1_CharWidth.AutoSize = true;
            this.l_Line1_CharWidth.Location = new System.Drawing.Point(130, 5);
            this.l_Line1_CharWidth.Name = "l_Line1_CharWidth";
            this.l_Line1_CharWidth.Size = new System.Drawing.Size(95, 12);
            this.l_Line1_CharWidth.Text = "Line1 char width";
            this.l_Line1_CharWidth.Visible = false;
            // 
            // c_Line1_CharWidth
            // 
            this.c_Line1_CharWidth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.c_Line1_CharWidth.Location = new System.Drawing.Point(130, 22);
            this.c_Line1_CharWidth.Name = "c_Line1_CharWidth";
            this.c_Line1_CharWidth.Size = new System.Drawing.Size(115, 20);
            this.c_Line1_CharWidth.Visible = false;
            // 
            // I_Line1_CharSpace
            // 
            this.I_Line1_CharSpace.AutoSize = true;
            this.I_Line1_CharSpace.Location = new System.Drawing.Point(255, 5);
            this.I_Line1_CharSpace.Name = "I_Line1_CharSpace";
            this.I_Line1_CharSpace.Size = new System.Drawing.Size(95, 12);
            this.I_Line1_CharSpace.Text = "Line1 char space";
            this.I_Line1_CharSpace.Visible = false;
            // 
            // c_Line1_CharSpace
            // 
            this.c_Line1_CharSpace.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.c_Line1_CharSpace.Location = new System.Drawing.Point(255, 22);
            this.c_Line1_CharSpace.Name = "c_Line1_CharSpace";
            this.c_Line1_CharSpace.Size = new System.Drawing.Size(115, 20);
            this.c_Line1_CharSpace.Visible = false;
            // 
            // l_Line2_FontSize
            // 
            this.l_Line2_FontSize.AutoSize = true;
            this.l_Line2_FontSize.Location = new System.Drawing.Point(5, 47);
            this.l_Line2_FontSize.Name = "l_Line2_FontSize";
            this.l_Line2_FontSize.Size = new System.Drawing.Size(95, 12);
            this.l_Line2_FontSize.Text = "Line2 font size";
            this.l_Line2_FontSize.Visible = false;
            // 
            // t_Line2_FontSize
            // 
            this.t_Line2_FontSize.Location = new System.Drawing.Point(5, 64);
            this.t_Line2_FontSize.Name = "t_Line2_FontSize";
            this.t_Line2_FontSize.Size = new System.Drawing.Size(115, 22);
            this.t_Line2_FontSize.Visible = false;
            this.t_Line2_FontSize.TextChanged += new System.EventHandler(this.TextBox_TextChanged);
            this.t_Line2_FontSize.Leave += new System.EventHandler(this.TextBox_Leave);
            // 
            // l_Line2_CharWidth
            // 
            this.l_Line2_CharWidth.AutoSize = true;
            this.l_Line2_CharWidth.Location = new System.Drawing.Point(130, 47);
            this.l_Line2_CharWidth.Name = "l_Line2_CharWidth";
            this.l_Line2_CharWidth.Size = new System.Drawing.Size(95, 12);
            this.l_Line2_CharWidth.Text = "Line2 char width";
            this.l_Line2_CharWidth.Visible = false;
            // 
            // c_Line2_CharWidth
            // 
            this.c_Line2_CharWidth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.c_Line2_CharWidth.Location = new System.Drawing.Point(130, 64);
            this.c_Line2_CharWidth.Name = "c_Line2_CharWidth";
            this.c_Line2_CharWidth.Size = new System.Drawing.Size(115, 20);
            this.c_Line2_CharWidth.Visible = false;
            // 
            // I_Line2_CharSpace
            // 
            this.I_Line2_CharSpace.AutoSize = true;
            this.I_Line2_CharSpace.Location = new System.Drawing.Point(255, 47);
            this.I_Line2_CharSpace.Name = "I_Line2_CharSpace";
            this.I_Line2_CharSpace.Size = new System.Drawing.Size(95, 12);
            this.I_Line2_CharSpace.Text = "Line2 char space";
            this.I_Line2_CharSpace.Visible = false;
            // 
            // c_Line2_CharSpace
            // 
            this.c_Line2_CharSpace.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.c_Line2_CharSpace.Location = new System.Drawing.Point(255, 64);
            this.c_Line2_CharSpace.Name = "c_Line2_CharSpace";
            this.c_Line2_CharSpace.Size = new System.Drawing.Size(115, 20);
            this.c_Line2_CharSpace.Visible = false;
            // 
            // l_Line3_FontSize
            // 
            this.l_Line3_FontSize.AutoSize = true;
            this.l_Line3_FontSize.Location = new System.Drawing.Point(5, 89);
            this.l_Line3_FontSize.Name = "l_Line3_FontSize";
            this.l_Line3_FontSize.Size = new System.Drawing.Size(95, 12);
            this.l_Line3_FontSize.Text = "Line3 font size";
            this.l_Line3_FontSize.Visible = false;
            // 
            // t_Line3_FontSize
            // 
            this.t_Line3_FontSize.Location = new System.Drawing.Point(5, 106);
            this.t_Line3_FontSize.Name = "t_Line3_FontSize";
            this.t_Line3_FontSize.Size = new System.Drawing.Size(115, 22);
            this.t_Line3_FontSize.Visible = false;
            this.t_Line3_FontSize.TextChanged += new System.EventHandler(this.TextBox_TextChanged);
            this.t_Line3_FontSize.Leave += new System.EventHandler(this.TextBox_Leave);
            // 
            // l_Line3_CharWidth
            // 
            this.l_Line3_CharWidth.AutoSize = true;
            this.l_Line3_CharWidth.Location = new System.Drawing.Point(130, 89);
            this.l_Line3_CharWidth.Name = "l_Line3_CharWidth";
            this.l_Line3_CharWidth.Size = new System.Drawing.Size(95, 12);
            this.l_Line3_CharWidth.Text = "Line3 char width";
            this.l_Line3_CharWidth.Visible = false;
            // 
            // c_Line3_CharWidth
            // 
            this.c_Line3_CharWidth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.c_Line3_CharWidth.Location = new System.Drawing.Point(130, 106);
            this.c_Line3_CharWidth.Name = "c_Line3_CharWidth";
            this.c_Line3_CharWidth.Size = new System.Drawing.Size(115, 20);
            this.c_Line3_CharWidth.Visible = false;
            // 
            // I_Line3_CharSpace
            // 
            this.I_Line3_CharSpace.AutoSize = true;
            this.I_Line3_CharSpace.Location = new System.Drawing.Point(255, 89);
            this.I_Line3_CharSpace.Name = "I_Line3_CharSpace";
            this.I_Line3_CharSpace.Size = new System.Drawing.Size(95, 12);
            this.I_Line3_CharSpace.Text = "Line3 char space";
            this.I_Line3_CharSpace.Visible = false;
            // 
            // c_Line3_CharSpace
            // 
            this.c_Line3_CharSpace.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.c_Line3_CharSpace.Location = new System.Drawing.Point(255, 106);
            this.c_Line3_CharSpace.Name = "c_Line3_CharSpace";
            this.c_Line3_CharSpace.Size = new System.Drawing.Size(115, 20);
            this.c_Line3_CharSpace.Visible = false;
            // 
            // l_Line4_FontSize
            // 
            this.l_Line4_FontSize.AutoSize = true;
            this.l_Line4_FontSize.Location = new System.Drawing.Point(5, 131);
            this.l_Line4_FontSize.Name = "l_Line4_FontSize";
            this.l_Line4_FontSize.Size = new System.Drawing.Size(95, 12);
            this.l_Line4_FontSize.Text = "Line4 font size";
            this.l_Line4_FontSize.Visible = false;
            // 
            // t_Line4_FontSize
            // 
            this.t_Line4_FontSize.Location = new System.Drawing.Point(5, 148);
            this.t_Line4_FontSize.Name = "t_Line4_FontSize";
            this.t_Line4_FontSize.Size = new System.Drawing.Size(115, 22);
            this.t_Line4_FontSize.Visible = false;
            this.t_Line4_FontSize.TextChanged += new System.EventHandler(this.TextBox_TextChanged);
            this.t_Line4_FontSize.Leave += new System.EventHandler(this.TextBox_Leave);
            // 
            // l_Line4_CharWidth
            // 
            this.l_Line4_CharWidth.AutoSize = true;
            this.l_Line4_CharWidth.Location = new System.Drawing.Point(130, 131);
            this.l_Line4_CharWidth.Name = "l_Line4_CharWidth";
            this.l_Line4_CharWidth.Size = new System.Drawing.Size(95, 12);
            this.l_Line4_CharWidth.Text = "Line4 char width";
            this.l_Line4_CharWidth.Visible = false;
            // 
            // c_Line4_CharWidth
            // 
            this.c_Line4_CharWidth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.c_Line4_CharWidth.Location = new System.Drawing.Point(130, 148);
            this.c_Line4_CharWidth.Name = "c_Line4_CharWidth";
            this.c_Line4_CharWidth.Size = new System.Drawing.Size(115, 20);
            this.c_Line4_CharWidth.Visible = false;
            // 
            // I_Line4_CharSpace
            // 
            this.I_Line4_CharSpace.AutoSize = true;
            this.I_Line4_CharSpace.Location = new System.Drawing.Point(255, 131);
            this.I_Line4_CharSpace.Name = "I_Line4_CharSpace";
            this.I_Line4_CharSpace.Size = new System.Drawing.Size(95, 12);
            this.I_Line4_CharSpace.Text = "Line4 char space";
            this.I_Line4_CharSpace.Visible = false;
            // 
            // c_Line4_CharSpace
            // 
            this.c_Line4_CharSpace.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.c_Line4_CharSpace.Location = new System.Drawing.Point(255, 148);
            this.c_Line4_CharSpace.Name = "c_Line4_CharSpace";
            this.c_Line4_CharSpace.Size = new System.Drawing.Size(115, 20);
            this.c_Line4_CharSpace.Visible = false;
            // 
            // c_NoCutNoLine
            // 
            this.c_NoCutNoLine.AutoSize = true;
            this.c_NoCutNoLine.Location = new System.Drawing.Point(5, 173);
            this.c_NoCutNoLine.Name = "c_NoCutNoLine";
            this.c_NoCutNoLine.Size = new System.Drawing.Size(96, 16);
            this.c_NoCutNoLine.Text = "No cut, no line";
            this.c_NoCutNoLine.Visible = false;
            this.c_NoCutNoLine.CheckedChanged += new System.EventHandler(this.c_NoCutNoLine_CheckedChanged);
            // 
            // I_select
            // 
            this.I_select.AutoSize = true;
            this.I_select.Location = new System.Drawing.Point(5, 10);
            this.I_select.Name = "I_select";
            this.I_select.Size = new System.Drawing.Size(41, 12);
            this.I_select.Text = "I_select";
            this.I_select.Visible = false;
            // 
            // t_select
            // 
            this.t_select.Location = new System.Drawing.Point(100, 5);
            this.t_select.Name = "t_select";
            this.t_select.Size = new System.Drawing.Size(150, 22);
            this.t_select.Visible = false;
            this.t_select.TextChanged += new System.EventHandler(this.t_select_TextChanged);
            this.t_select.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.t_select_KeyPress);
            // 
            // c_select
            // 
            this.c_select.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.c_select.Location = new System.Drawing.Point(100, 5);
            this.c_select.Name = "c_select";
            this.c_select.Size = new System.Drawing.Size(150, 20);
            this.c_select.Visible = false;
            // 
            // b_select
            // 
            this.b_select.Location = new System.Drawing.Point(260, 5);
            this.b_select.Name = "b_select";
            this.b_select.Size = new System.Drawing.Size(80, 23);
            this.b_select.Text = "OK";
            this.b_select.Visible = false;
            // 
            // c_SegLength_MIN
            // 
            this.c_SegLength_MIN.AutoSize = true;
            this.c_SegLength_MIN.Location = new System.Drawing.Point(5, 39);
            this.c_SegLength_MIN.Name = "c_SegLength_MIN";
            this.c_SegLength_MIN.Size = new System.Drawing.Size(48, 16);
            this.c_SegLength_MIN.Text = "Auto";
            this.c_SegLength_MIN.Visible = false;
            // 
            // t_SegLength_MIN
            // 
            this.t_SegLength_MIN.Location = new System.Drawing.Point(100, 35);
            this.t_SegLength_MIN.Name = "t_SegLength_MIN";
            this.t_SegLength_MIN.Size = new System.Drawing.Size(80, 22);
            this.t_SegLength_MIN.Visible = false;
            // 
            // l_SegLength_MIN2
            // 
            this.l_SegLength_MIN2.AutoSize = true;
            this.l_SegLength_MIN2.Location = new System.Drawing.Point(185, 40);
            this.l_SegLength_MIN2.Name = "l_SegLength_MIN2";
            this.l_SegLength_MIN2.Size = new System.Drawing.Size(23, 12);
            this.l_SegLength_MIN2.Text = "mm";
            this.l_SegLength_MIN2.Visible = false;
            // 
            // b_SegLength_MIN
            // 
            this.b_SegLength_MIN.Location = new System.Drawing.Point(260, 35);
            this.b_SegLength_MIN.Name = "b_SegLength_MIN";
            this.b_SegLength_MIN.Size = new System.Drawing.Size(80, 23);
            this.b_SegLength_MIN.Text = "OK";
            this.b_SegLength_MIN.Visible = false;
            this.b_SegLength_MIN.Click += new System.EventHandler(this.b_SegLength_MIN_Click);
            // 
            // l_SegLength_MIN
            // 
            this.l_SegLength_MIN.AutoSize = true;
            this.l_SegLength_MIN.Location = new System.Drawing.Point(5, 70);
            this.l_SegLength_MIN.Name = "l_SegLength_MIN";
            this.l_SegLength_MIN.Size = new System.Drawing.Size(95, 12);
            this.l_SegLength_MIN.Text = "Segment length";
            this.l_SegLength_MIN.Visible = false;
            // 
            // l_explanation
            // 
            this.l_explanation.AutoSize = true;
            this.l_explanation.Location = new System.Drawing.Point(5, 230);
            this.l_explanation.Name = "l_explanation";
            this.l_explanation.Size = new System.Drawing.Size(65, 12);
            this.l_explanation.Text = "l_explanation";
            this.l_explanation.Visible = false;
            // 
            // l_AddStringTitle
            // 
            this.l_AddStringTitle.AutoSize = true;
            this.l_AddStringTitle.Location = new System.Drawing.Point(5, 255);
            this.l_AddStringTitle.Name = "l_AddStringTitle";
            this.l_AddStringTitle.Size = new System.Drawing.Size(89, 12);
            this.l_AddStringTitle.Text = "l_AddStringTitle";
            this.l_AddStringTitle.Visible = false;
            // 
            // column_button
            // 
            this.column_button.Dock = System.Windows.Forms.DockStyle.Top;
            this.column_button.Location = new System.Drawing.Point(0, 0);
            this.column_button.Name = "column_button";
            this.column_button.Size = new System.Drawing.Size(400, 30);
            this.column_button.Text = "Column";
            this.column_button.Click += new System.EventHandler(this.column_button_Click);
            // 
            // panel_column
            // 
            this.panel_column.Controls.Add(this.col_text);
            this.panel_column.Controls.Add(this.col_fontsize);
            this.panel_column.Controls.Add(this.col_charwidth);
            this.panel_column.Controls.Add(this.col_charspace);
            this.panel_column.Controls.Add(this.I_Line1_Label);
            this.panel_column.Controls.Add(this.col_Line1_Text);
            this.panel_column.Controls.Add(this.col_Line1_FontSize);
            this.panel_column.Controls.Add(this.col_Line1_CharWidth);
            this.panel_column.Controls.Add(this.col_Line1_CharSpace);
            this.panel_column.Controls.Add(this.I_Line2_Label);
            this.panel_column.Controls.Add(this.col_Line2_Text);
            this.panel_column.Controls.Add(this.col_Line2_FontSize);
            this.panel_column.Controls.Add(this.col_Line2_CharWidth);
            this.panel_column.Controls.Add(this.col_Line2_CharSpace);
            this.panel_column.Controls.Add(this.I_Line3_Label);
            this.panel_column.Controls.Add(this.col_Line3_Text);
            this.panel_column.Controls.Add(this.col_Line3_FontSize);
            this.panel_column.Controls.Add(this.col_Line3_CharWidth);
            this.panel_column.Controls.Add(this.col_Line3_CharSpace);
            this.panel_column.Controls.Add(this.I_Line4_Label);
            this.panel_column.Controls.Add(this.col_Line4_Text);
            this.panel_column.Controls.Add(this.col_Line4_FontSize);
            this.panel_column.Controls.Add(this.col_Line4_CharWidth);
            this.panel_column.Controls.Add(this.col_Line4_CharSpace);
            this.panel_column.Controls.Add(this.col_SegLength);
            this.panel_column.Controls.Add(this.col_Copies);
            this.panel_column.Controls.Add(this.col_LS);
            this.panel_column.Controls.Add(this.col_CharHV);
            this.panel_column.Controls.Add(this.col_FrameType);
            this.panel_column.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_column.Location = new System.Drawing.Point(0, 0);
            this.panel_column.Name = "panel_column";
            this.panel_column.Size = new System.Drawing.Size(400, 185);
            // 
            // col_text
            // 
            this.col_text.AutoSize = true;
            this.col_text.Location = new System.Drawing.Point(80, 5);
            this.col_text.Name = "col_text";
            this.col_text.Size = new System.Drawing.Size(53, 12);
            this.col_text.Text = "Text";
            // 
            // col_fontsize
            // 
            this.col_fontsize.AutoSize = true;
            this.col_fontsize.Location = new System.Drawing.Point(150, 5);
            this.col_fontsize.Name = "col_fontsize";
            this.col_fontsize.Size = new System.Drawing.Size(53, 12);
            this.col_fontsize.Text = "Font size";
            // 
            // col_charwidth
            // 
            this.col_charwidth.AutoSize = true;
            this.col_charwidth.Location = new System.Drawing.Point(220, 5);
            this.col_charwidth.Name = "col_charwidth";
            this.col_charwidth.Size = new System.Drawing.Size(53, 12);
            this.col_charwidth.Text = "Char width";
            // 
            // col_charspace
            // 
            this.col_charspace.AutoSize = true;
            this.col_charspace.Location = new System.Drawing.Point(290, 5);
            this.col_charspace.Name = "col_charspace";
            this.col_charspace.Size = new System.Drawing.Size(53, 12);
            this.col_charspace.Text = "Char space";
            // 
            // I_Line1_Label
            // 
            this.I_Line1_Label.AutoSize = true;
            this.I_Line1_Label.Location = new System.Drawing.Point(5, 28);
            this.I_Line1_Label.Name = "I_Line1_Label";
            this.I_Line1_Label.Size = new System.Drawing.Size(35, 12);
            this.I_Line1_Label.Text = "Line1";
            // 
            // col_Line1_Text
            // 
            this.col_Line1_Text.AutoSize = true;
            this.col_Line1_Text.Checked = true;
            this.col_Line1_Text.Location = new System.Drawing.Point(95, 27);
            this.col_Line1_Text.Name = "col_Line1_Text";
            this.col_Line1_Text.Size = new System.Drawing.Size(15, 14);
            // 
            // col_Line1_FontSize
            // 
            this.col_Line1_FontSize.AutoSize = true;
            this.col_Line1_FontSize.Checked = true;
            this.col_Line1_FontSize.Location = new System.Drawing.Point(165, 27);
            this.col_Line1_FontSize.Name = "col_Line1_FontSize";
            this.col_Line1_FontSize.Size = new System.Drawing.Size(15, 14);
            // 
            // col_Line1_CharWidth
            // 
            this.col_Line1_CharWidth.AutoSize = true;
            this.col_Line1_CharWidth.Location = new System.Drawing.Point(235, 27);
            this.col_Line1_CharWidth.Name = "col_Line1_CharWidth";
            this.col_Line1_CharWidth.Size = new System.Drawing.Size(15, 14);
            // 
            // col_Line1_CharSpace
            // 
            this.col_Line1_CharSpace.AutoSize = true;
            this.col_Line1_CharSpace.Location = new System.Drawing.Point(305, 27);
            this.col_Line1_CharSpace.Name = "col_Line1_CharSpace";
            this.col_Line1_CharSpace.Size = new System.Drawing.Size(15, 14);
            // 
            // I_Line2_Label
            // 
            this.I_Line2_Label.AutoSize = true;
            this.I_Line2_Label.Location = new System.Drawing.Point(5, 52);
            this.I_Line2_Label.Name = "I_Line2_Label";
            this.I_Line2_Label.Size = new System.Drawing.Size(35, 12);
            this.I_Line2_Label.Text = "Line2";
            // 
            // col_Line2_Text
            // 
            this.col_Line2_Text.AutoSize = true;
            this.col_Line2_Text.Location = new System.Drawing.Point(95, 51);
            this.col_Line2_Text.Name = "col_Line2_Text";
            this.col_Line2_Text.Size = new System.Drawing.Size(15, 14);
            // 
            // col_Line2_FontSize
            // 
            this.col_Line2_FontSize.AutoSize = true;
            this.col_Line2_FontSize.Location = new System.Drawing.Point(165, 51);
            this.col_Line2_FontSize.Name = "col_Line2_FontSize";
            this.col_Line2_FontSize.Size = new System.Drawing.Size(15, 14);
            // 
            // col_Line2_CharWidth
            // 
            this.col_Line2_CharWidth.AutoSize = true;
            this.col_Line2_CharWidth.Location = new System.Drawing.Point(235, 51);
            this.col_Line2_CharWidth.Name = "col_Line2_CharWidth";
            this.col_Line2_CharWidth.Size = new System.Drawing.Size(15, 14);
            // 
            // col_Line2_CharSpace
            // 
            this.col_Line2_CharSpace.AutoSize = true;
            this.col_Line2_CharSpace.Location = new System.Drawing.Point(305, 51);
            this.col_Line2_CharSpace.Name = "col_Line2_CharSpace";
            this.col_Line2_CharSpace.Size = new System.Drawing.Size(15, 14);
            // 
            // I_Line3_Label
            // 
            this.I_Line3_Label.AutoSize = true;
            this.I_Line3_Label.Location = new System.Drawing.Point(5, 76);
            this.I_Line3_Label.Name = "I_Line3_Label";
            this.I_Line3_Label.Size = new System.Drawing.Size(35, 12);
            this.I_Line3_Label.Text = "Line3";
            // 
            // col_Line3_Text
            // 
            this.col_Line3_Text.AutoSize = true;
            this.col_Line3_Text.Location = new System.Drawing.Point(95, 75);
            this.col_Line3_Text.Name = "col_Line3_Text";
            this.col_Line3_Text.Size = new System.Drawing.Size(15, 14);
            // 
            // col_Line3_FontSize
            // 
            this.col_Line3_FontSize.AutoSize = true;
            this.col_Line3_FontSize.Location = new System.Drawing.Point(165, 75);
            this.col_Line3_FontSize.Name = "col_Line3_FontSize";
            this.col_Line3_FontSize.Size = new System.Drawing.Size(15, 14);
            // 
            // col_Line3_CharWidth
            // 
            this.col_Line3_CharWidth.AutoSize = true;
            this.col_Line3_CharWidth.Location = new System.Drawing.Point(235, 75);
            this.col_Line3_CharWidth.Name = "col_Line3_CharWidth";
            this.col_Line3_CharWidth.Size = new System.Drawing.Size(15, 14);
            // 
            // col_Line3_CharSpace
            // 
            this.col_Line3_CharSpace.AutoSize = true;
            this.col_Line3_CharSpace.Location = new System.Drawing.Point(305, 75);
            this.col_Line3_CharSpace.Name = "col_Line3_CharSpace";
            this.col_Line3_CharSpace.Size = new System.Drawing.Size(15, 14);
            // 
            // I_Line4_Label
            // 
            this.I_Line4_Label.AutoSize = true;
            this.I_Line4_Label.Location = new System.Drawing.Point(5, 100);
            this.I_Line4_Label.Name = "I_Line4_Label";
            this.I_Line4_Label.Size = new System.Drawing.Size(35, 12);
            this.I_Line4_Label.Text = "Line4";
            // 
            // col_Line4_Text
            // 
            this.col_Line4_Text.AutoSize = true;
            this.col_Line4_Text.Location = new System.Drawing.Point(95, 99);
            this.col_Line4_Text.Name = "col_Line4_Text";
            this.col_Line4_Text.Size = new System.Drawing.Size(15, 14);
            // 
            // col_Line4_FontSize
            // 
            this.col_Line4_FontSize.AutoSize = true;
            this.col_Line4_FontSize.Location = new System.Drawing.Point(165, 99);
            this.col_Line4_FontSize.Name = "col_Line4_FontSize";
            this.col_Line4_FontSize.Size = new System.Drawing.Size(15, 14);
            // 
            // col_Line4_CharWidth
            // 
            this.col_Line4_CharWidth.AutoSize = true;
            this.col_Line4_CharWidth.Location = new System.Drawing.Point(235, 99);
            this.col_Line4_CharWidth.Name = "col_Line4_CharWidth";
            this.col_Line4_CharWidth.Size = new System.Drawing.Size(15, 14);
            // 
            // col_Line4_CharSpace
            // 
            this.col_Line4_CharSpace.AutoSize = true;
            this.col_Line4_CharSpace.Location = new System.Drawing.Point(305, 99);
            this.col_Line4_CharSpace.Name = "col_Line4_CharSpace";
            this.col_Line4_CharSpace.Size = new System.Drawing.Size(15, 14);
            // 
            // col_SegLength
            // 
            this.col_SegLength.AutoSize = true;
            this.col_SegLength.Checked = true;
            this.col_SegLength.Location = new System.Drawing.Point(5, 130);
            this.col_SegLength.Name = "col_SegLength";
            this.col_SegLength.Size = new System.Drawing.Size(90, 16);
            this.col_SegLength.Text = "Segment length";
            // 
            // col_Copies
            // 
            this.col_Copies.AutoSize = true;
            this.col_Copies.Checked = true;
            this.col_Copies.Location = new System.Drawing.Point(135, 130);
            this.col_Copies.Name = "col_Copies";
            this.col_Copies.Size = new System.Drawing.Size(90, 16);
            this.col_Copies.Text = "Copies";
            // 
            // col_LS
            // 
            this.col_LS.AutoSize = true;
            this.col_LS.Location = new System.Drawing.Point(265, 130);
            this.col_LS.Name = "col_LS";
            this.col_LS.Size = new System.Drawing.Size(90, 16);
            this.col_LS.Text = "Line space";
            // 
            // col_CharHV
            // 
            this.col_CharHV.AutoSize = true;
            this.col_CharHV.Location = new System.Drawing.Point(5, 155);
            this.col_CharHV.Name = "col_CharHV";
            this.col_CharHV.Size = new System.Drawing.Size(90, 16);
            this.col_CharHV.Text = "Char H/V";
            // 
            // col_FrameType
            // 
            this.col_FrameType.AutoSize = true;
            this.col_FrameType.Location = new System.Drawing.Point(135, 155);
            this.col_FrameType.Name = "col_FrameType";
            this.col_FrameType.Size = new System.Drawing.Size(90, 16);
            this.col_FrameType.Text = "Frame type";
            // 
            // print_button
            // 
            this.print_button.Dock = System.Windows.Forms.DockStyle.Top;
            this.print_button.Location = new System.Drawing.Point(0, 0);
            this.print_button.Name = "print_button";
            this.print_button.Size = new System.Drawing.Size(400, 30);
            this.print_button.Text = "Print";
            this.print_button.Click += new System.EventHandler(this.print_button_Click);
            // 
            // panel_print
            // 
            this.panel_print.Controls.Add(this.r_print_all);
            this.panel_print.Controls.Add(this.r_print_range);
            this.panel_print.Controls.Add(this.l_start);
            this.panel_print.Controls.Add(this.t_start);
            this.panel_print.Controls.Add(this.l_end);
            this.panel_print.Controls.Add(this.t_end);
            this.panel_print.Controls.Add(this.r_print_checked);
            this.panel_print.Controls.Add(this.l_Sets);
            this.panel_print.Controls.Add(this.t_Sets);
            this.panel_print.Controls.Add(this.c_NoFCBetweenSet);
            this.panel_print.Controls.Add(this.l_Compensation);
            this.panel_print.Controls.Add(this.t_Compensation);
            this.panel_print.Controls.Add(this.l_Available);
            this.panel_print.Controls.Add(this.l_Available2);
            this.panel_print.Controls.Add(this.l_PerSet);
            this.panel_print.Controls.Add(this.l_PerSet2);
            this.panel_print.Controls.Add(this.l_Total);
            this.panel_print.Controls.Add(this.l_Total2);
            this.panel_print.Controls.Add(this.b_Print);
            this.panel_print.Controls.Add(this.panel_printing);
            this.panel_print.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_print.Location = new System.Drawing.Point(0, 0);
            this.panel_print.Name = "panel_print";
            this.panel_print.Size = new System.Drawing.Size(400, 375);
            // 
            // r_print_all
            // 
            this.r_print_all.AutoSize = true;
            this.r_print_all.Checked = true;
            this.r_print_all.Location = new System.Drawing.Point(5, 5);
            this.r_print_all.Name = "r_print_all";
            this.r_print_all.Size = new System.Drawing.Size(60, 16);
            this.r_print_all.Text = "Print all";
            this.r_print_all.Click += new System.EventHandler(this.r_print_all_Click);
            // 
            // r_print_range
            // 
            this.r_print_range.AutoSize = true;
            this.r_print_range.Location = new System.Drawing.Point(5, 30);
            this.r_print_range.Name = "r_print_range";
            this.r_print_range.Size = new System.Drawing.Size(60, 16);
            this.r_print_range.Text = "Range";
            // 
            // l_start
            // 
            this.l_start.AutoSize = true;
            this.l_start.Location = new System.Drawing.Point(120, 33);
            this.l_start.Name = "l_start";
            this.l_start.Size = new System.Drawing.Size(29, 12);
            this.l_start.Text = "Start";
            this.l_start.Visible = false;
            // 
            // t_start
            // 
            this.t_start.Location = new System.Drawing.Point(160, 29);
            this.t_start.Name = "t_start";
            this.t_start.Size = new System.Drawing.Size(50, 22);
            this.t_start.Visible = false;
            this.t_start.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.t_start_KeyPress);
            this.t_start.Leave += new System.EventHandler(this.t_start_Leave);
            this.t_start.TextChanged += new System.EventHandler(this.Reflash_panel_print);
            // 
            // l_end
            // 
            this.l_end.AutoSize = true;
            this.l_end.Location = new System.Drawing.Point(220, 33);
            this.l_end.Name = "l_end";
            this.l_end.Size = new System.Drawing.Size(23, 12);
            this.l_end.Text = "End";
            this.l_end.Visible = false;
            // 
            // t_end
            // 
            this.t_end.Location = new System.Drawing.Point(260, 29);
            this.t_end.Name = "t_end";
            this.t_end.Size = new System.Drawing.Size(50, 22);
            this.t_end.Visible = false;
            this.t_end.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.t_end_KeyPress);
            this.t_end.Leave += new System.EventHandler(this.t_end_Leave);
            this.t_end.TextChanged += new System.EventHandler(this.Reflash_panel_print);
            // 
            // r_print_checked
            // 
            this.r_print_checked.AutoSize = true;
            this.r_print_checked.Location = new System.Drawing.Point(5, 55);
            this.r_print_checked.Name = "r_print_checked";
            this.r_print_checked.Size = new System.Drawing.Size(60, 16);
            this.r_print_checked.Text = "Checked rows";
            this.r_print_checked.CheckedChanged += new System.EventHandler(this.Reflash_panel_print);
            // 
            // l_Sets
            // 
            this.l_Sets.AutoSize = true;
            this.l_Sets.Location = new System.Drawing.Point(5, 89);
            this.l_Sets.Name = "l_Sets";
            this.l_Sets.Size = new System.Drawing.Size(29, 12);
            this.l_Sets.Text = "Sets";
            // 
            // t_Sets
            // 
            this.t_Sets.Location = new System.Drawing.Point(120, 85);
            this.t_Sets.Name = "t_Sets";
            this.t_Sets.Size = new System.Drawing.Size(60, 22);
            this.t_Sets.Text = "1";
            this.t_Sets.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.t_Sets_KeyPress);
            this.t_Sets.Leave += new System.EventHandler(this.t_Sets_Leave);
            this.t_Sets.TextChanged += new System.EventHandler(this.Reflash_panel_print);
            // 
            // c_NoFCBetweenSet
            // 
            this.c_NoFCBetweenSet.AutoSize = true;
            this.c_NoFCBetweenSet.Location = new System.Drawing.Point(190, 87);
            this.c_NoFCBetweenSet.Name = "c_NoFCBetweenSet";
            this.c_NoFCBetweenSet.Size = new System.Drawing.Size(150, 16);
            this.c_NoFCBetweenSet.Text = "No full cut between sets";
            this.c_NoFCBetweenSet.CheckedChanged += new System.EventHandler(this.Reflash_panel_print);
            // 
            // l_Compensation
            // 
            this.l_Compensation.AutoSize = true;
            this.l_Compensation.Location = new System.Drawing.Point(5, 119);
            this.l_Compensation.Name = "l_Compensation";
            this.l_Compensation.Size = new System.Drawing.Size(77, 12);
            this.l_Compensation.Text = "Compensation";
            // 
            // t_Compensation
            // 
            this.t_Compensation.Location = new System.Drawing.Point(120, 115);
            this.t_Compensation.Name = "t_Compensation";
            this.t_Compensation.Size = new System.Drawing.Size(60, 22);
            this.t_Compensation.Text = "0";
            this.t_Compensation.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.t_Compensation_KeyPress);
            this.t_Compensation.Leave += new System.EventHandler(this.t_Compensation_Leave);
            this.t_Compensation.TextChanged += new System.EventHandler(this.Reflash_panel_print);
            // 
            // l_Available
            // 
            this.l_Available.AutoSize = true;
            this.l_Available.Location = new System.Drawing.Point(5, 148);
            this.l_Available.Name = "l_Available";
            this.l_Available.Size = new System.Drawing.Size(53, 12);
            this.l_Available.Text = "Ribbon";
            // 
            // l_Available2
            // 
            this.l_Available2.AutoSize = true;
            this.l_Available2.Location = new System.Drawing.Point(200, 148);
            this.l_Available2.Name = "l_Available2";
            this.l_Available2.Size = new System.Drawing.Size(29, 12);
            this.l_Available2.Text = "--%";
            // 
            // l_PerSet
            // 
            this.l_PerSet.AutoSize = true;
            this.l_PerSet.Location = new System.Drawing.Point(5, 173);
            this.l_PerSet.Name = "l_PerSet";
            this.l_PerSet.Size = new System.Drawing.Size(53, 12);
            this.l_PerSet.Text = "Per set";
            // 
            // l_PerSet2
            // 
            this.l_PerSet2.AutoSize = true;
            this.l_PerSet2.Location = new System.Drawing.Point(200, 173);
            this.l_PerSet2.Name = "l_PerSet2";
            this.l_PerSet2.Size = new System.Drawing.Size(11, 12);
            this.l_PerSet2.Text = "0";
            // 
            // l_Total
            // 
            this.l_Total.AutoSize = true;
            this.l_Total.Location = new System.Drawing.Point(5, 198);
            this.l_Total.Name = "l_Total";
            this.l_Total.Size = new System.Drawing.Size(29, 12);
            this.l_Total.Text = "Total";
            // 
            // l_Total2
            // 
            this.l_Total2.AutoSize = true;
            this.l_Total2.Location = new System.Drawing.Point(200, 198);
            this.l_Total2.Name = "l_Total2";
            this.l_Total2.Size = new System.Drawing.Size(11, 12);
            this.l_Total2.Text = "0";
            // 
            // b_Print
            // 
            this.b_Print.Location = new System.Drawing.Point(5, 225);
            this.b_Print.Name = "b_Print";
            this.b_Print.Size = new System.Drawing.Size(370, 35);
            this.b_Print.Text = "Print";
            this.b_Print.Click += new System.EventHandler(this.b_Print_Click);
            // 
            // panel_printing
            // 
            this.panel_printing.Controls.Add(this.l_Print_MTMS);
            this.panel_printing.Controls.Add(this.progressBar_Print);
            this.panel_printing.Controls.Add(this.l_Print_Progress);
            this.panel_printing.Controls.Add(this.l_Print_Error_Status);
            this.panel_printing.Controls.Add(this.b_Print_Pause);
            this.panel_printing.Controls.Add(this.b_Print_Stop);
            this.panel_printing.Location = new System.Drawing.Point(0, 265);
            this.panel_printing.Name = "panel_printing";
            this.panel_printing.Size = new System.Drawing.Size(380, 110);
            this.panel_printing.Visible = false;
            // 
            // l_Print_MTMS
            // 
            this.l_Print_MTMS.AutoSize = true;
            this.l_Print_MTMS.Location = new System.Drawing.Point(5, 5);
            this.l_Print_MTMS.Name = "l_Print_MTMS";
            this.l_Print_MTMS.Size = new System.Drawing.Size(65, 12);
            this.l_Print_MTMS.Text = "l_Print_MTMS";
            // 
            // progressBar_Print
            // 
            this.progressBar_Print.Location = new System.Drawing.Point(5, 25);
            this.progressBar_Print.Name = "progressBar_Print";
            this.progressBar_Print.Size = new System.Drawing.Size(370, 20);
            // 
            // l_Print_Progress
            // 
            this.l_Print_Progress.AutoSize = true;
            this.l_Print_Progress.Location = new System.Drawing.Point(5, 52);
            this.l_Print_Progress.Name = "l_Print_Progress";
            this.l_Print_Progress.Size = new System.Drawing.Size(65, 12);
            this.l_Print_Progress.Text = "l_Print_Progress";
            // 
            // l_Print_Error_Status
            // 
            this.l_Print_Error_Status.AutoSize = true;
            this.l_Print_Error_Status.Location = new System.Drawing.Point(200, 52);
            this.l_Print_Error_Status.Name = "l_Print_Error_Status";
            this.l_Print_Error_Status.Size = new System.Drawing.Size(65, 12);
            this.l_Print_Error_Status.Text = "l_Print_Error_Status";
            // 
            // b_Print_Pause
            // 
            this.b_Print_Pause.Location = new System.Drawing.Point(5, 75);
            this.b_Print_Pause.Name = "b_Print_Pause";
            this.b_Print_Pause.Size = new System.Drawing.Size(180, 28);
            this.b_Print_Pause.Text = "Pause";
            this.b_Print_Pause.Click += new System.EventHandler(this.b_Print_Pause_Click);
            // 
            // b_Print_Stop
            // 
            this.b_Print_Stop.Location = new System.Drawing.Point(195, 75);
            this.b_Print_Stop.Name = "b_Print_Stop";
            this.b_Print_Stop.Size = new System.Drawing.Size(180, 28);
            this.b_Print_Stop.Text = "Stop";
            this.b_Print_Stop.Click += new System.EventHandler(this.b_Print_Stop_Click);
            // 
            // device_button
            // 
            this.device_button.Dock = System.Windows.Forms.DockStyle.Top;
            this.device_button.Location = new System.Drawing.Point(0, 0);
            this.device_button.Name = "device_button";
            this.device_button.Size = new System.Drawing.Size(400, 30);
            this.device_button.Text = "Device";
            this.device_button.Click += new System.EventHandler(this.device_button_Click);
            // 
            // panel_device
            // 
            this.panel_device.Controls.Add(this.panel_device_control);
            this.panel_device.Controls.Add(this.l_device);
            this.panel_device.Controls.Add(this.l_device2);
            this.panel_device.Controls.Add(this.l_CutMaterialSize);
            this.panel_device.Controls.Add(this.l_HalfCutDepth_status);
            this.panel_device.Controls.Add(this.c_HalfCutDepth);
            this.panel_device.Controls.Add(this.c_FullCutDepth);
            this.panel_device.Controls.Add(this.c_Darkness);
            this.panel_device.Controls.Add(this.r_LowTemp_on);
            this.panel_device.Controls.Add(this.r_LowTemp_off);
            this.panel_device.Controls.Add(this.p_Position);
            this.panel_device.Controls.Add(this.panel_HalfCutDepth);
            this.panel_device.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_device.Location = new System.Drawing.Point(0, 0);
            this.panel_device.Name = "panel_device";
            this.panel_device.Size = new System.Drawing.Size(400, 265);
            // 
            // panel_device_control
            // 
            this.panel_device_control.Controls.Add(this.b_HalfCutDepth);
            this.panel_device_control.Controls.Add(this.b_Position);
            this.panel_device_control.Controls.Add(this.b_Darkness);
            this.panel_device_control.Controls.Add(this.b_FullCutDepth);
            this.panel_device_control.Controls.Add(this.b_LowTemp);
            this.panel_device_control.Location = new System.Drawing.Point(0, 0);
            this.panel_device_control.Name = "panel_device_control";
            this.panel_device_control.Size = new System.Drawing.Size(380, 78);
            // 
            // b_HalfCutDepth
            // 
            this.b_HalfCutDepth.BackColor = System.Drawing.Color.Transparent;
            this.b_HalfCutDepth.Location = new System.Drawing.Point(5, 5);
            this.b_HalfCutDepth.Name = "b_HalfCutDepth";
            this.b_HalfCutDepth.Size = new System.Drawing.Size(120, 30);
            this.b_HalfCutDepth.Text = "Half cut depth";
            this.b_HalfCutDepth.Click += new System.EventHandler(this.b_HalfCutDepth_Click);
            // 
            // b_Position
            // 
            this.b_Position.BackColor = System.Drawing.Color.Transparent;
            this.b_Position.Location = new System.Drawing.Point(130, 5);
            this.b_Position.Name = "b_Position";
            this.b_Position.Size = new System.Drawing.Size(120, 30);
            this.b_Position.Text = "Position";
            this.b_Position.Click += new System.EventHandler(this.b_Position_Click);
            // 
            // b_Darkness
            // 
            this.b_Darkness.BackColor = System.Drawing.Color.Transparent;
            this.b_Darkness.Location = new System.Drawing.Point(250, 5);
            this.b_Darkness.Name = "b_Darkness";
            this.b_Darkness.Size = new System.Drawing.Size(120, 30);
            this.b_Darkness.Text = "Darkness";
            this.b_Darkness.Click += new System.EventHandler(this.b_Darkness_Click);
            // 
            // b_FullCutDepth
            // 
            this.b_FullCutDepth.BackColor = System.Drawing.Color.Transparent;
            this.b_FullCutDepth.Location = new System.Drawing.Point(5, 40);
            this.b_FullCutDepth.Name = "b_FullCutDepth";
            this.b_FullCutDepth.Size = new System.Drawing.Size(120, 30);
            this.b_FullCutDepth.Text = "Full cut depth";
            this.b_FullCutDepth.Click += new System.EventHandler(this.b_FullCutDepth_Click);
            // 
            // b_LowTemp
            // 
            this.b_LowTemp.BackColor = System.Drawing.Color.Transparent;
            this.b_LowTemp.Location = new System.Drawing.Point(130, 40);
            this.b_LowTemp.Name = "b_LowTemp";
            this.b_LowTemp.Size = new System.Drawing.Size(120, 30);
            this.b_LowTemp.Text = "Low temperature";
            this.b_LowTemp.Click += new System.EventHandler(this.b_LowTemp_Click);
            // 
            // l_device
            // 
            this.l_device.AutoSize = true;
            this.l_device.Location = new System.Drawing.Point(5, 85);
            this.l_device.Name = "l_device";
            this.l_device.Size = new System.Drawing.Size(41, 12);
            this.l_device.Text = "l_device";
            this.l_device.Visible = false;
            // 
            // l_device2
            // 
            this.l_device2.AutoSize = true;
            this.l_device2.Location = new System.Drawing.Point(200, 85);
            this.l_device2.Name = "l_device2";
            this.l_device2.Size = new System.Drawing.Size(47, 12);
            this.l_device2.Text = "l_device2";
            this.l_device2.Visible = false;
            // 
            // l_CutMaterialSize
            // 
            this.l_CutMaterialSize.AutoSize = true;
            this.l_CutMaterialSize.Location = new System.Drawing.Point(5, 108);
            this.l_CutMaterialSize.Name = "l_CutMaterialSize";
            this.l_CutMaterialSize.Size = new System.Drawing.Size(95, 12);
            this.l_CutMaterialSize.Text = "l_CutMaterialSize";
            this.l_CutMaterialSize.Visible = false;
            // 
            // l_HalfCutDepth_status
            // 
            this.l_HalfCutDepth_status.AutoSize = true;
            this.l_HalfCutDepth_status.Location = new System.Drawing.Point(5, 131);
            this.l_HalfCutDepth_status.Name = "l_HalfCutDepth_status";
            this.l_HalfCutDepth_status.Size = new System.Drawing.Size(119, 12);
            this.l_HalfCutDepth_status.Text = "l_HalfCutDepth_status";
            this.l_HalfCutDepth_status.Visible = false;
            // 
            // c_HalfCutDepth
            // 
            this.c_HalfCutDepth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.c_HalfCutDepth.Items.AddRange(new object[] {
            "-10",
            "-9",
            "-8",
            "-7",
            "-6",
            "-5",
            "-4",
            "-3",
            "-2",
            "-1",
            "0",
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "10"});
            this.c_HalfCutDepth.Location = new System.Drawing.Point(5, 155);
            this.c_HalfCutDepth.Name = "c_HalfCutDepth";
            this.c_HalfCutDepth.Size = new System.Drawing.Size(100, 20);
            this.c_HalfCutDepth.Visible = false;
            this.c_HalfCutDepth.SelectedIndexChanged += new System.EventHandler(this.c_HalfCutDepth_SelectedIndexChanged);
            // 
            // c_FullCutDepth
            // 
            this.c_FullCutDepth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.c_FullCutDepth.Items.AddRange(new object[] {
            "-10",
            "-9",
            "-8",
            "-7",
            "-6",
            "-5",
            "-4",
            "-3",
            "-2",
            "-1",
            "0",
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "10"});
            this.c_FullCutDepth.Location = new System.Drawing.Point(5, 155);
            this.c_FullCutDepth.Name = "c_FullCutDepth";
            this.c_FullCutDepth.Size = new System.Drawing.Size(100, 20);
            this.c_FullCutDepth.Visible = false;
            this.c_FullCutDepth.SelectedIndexChanged += new System.EventHandler(this.c_FullCutDepth_SelectedIndexChanged);
            // 
            // c_Darkness
            // 
            this.c_Darkness.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.c_Darkness.Items.AddRange(new object[] {
            "-5",
            "-4",
            "-3",
            "-2",
            "-1",
            "0",
            "+1",
            "+2",
            "+3",
            "+4",
            "+5"});
            this.c_Darkness.Location = new System.Drawing.Point(5, 155);
            this.c_Darkness.Name = "c_Darkness";
            this.c_Darkness.Size = new System.Drawing.Size(100, 20);
            this.c_Darkness.Visible = false;
            this.c_Darkness.SelectedIndexChanged += new System.EventHandler(this.c_Darkness_SelectedIndexChanged);
            // 
            // r_LowTemp_on
            // 
            this.r_LowTemp_on.AutoSize = true;
            this.r_LowTemp_on.Location = new System.Drawing.Point(5, 156);
            this.r_LowTemp_on.Name = "r_LowTemp_on";
            this.r_LowTemp_on.Size = new System.Drawing.Size(39, 16);
            this.r_LowTemp_on.Text = "ON";
            this.r_LowTemp_on.Visible = false;
            this.r_LowTemp_on.CheckedChanged += new System.EventHandler(this.r_LowTemp_CheckedChanged);
            // 
            // r_LowTemp_off
            // 
            this.r_LowTemp_off.AutoSize = true;
            this.r_LowTemp_off.Location = new System.Drawing.Point(100, 156);
            this.r_LowTemp_off.Name = "r_LowTemp_off";
            this.r_LowTemp_off.Size = new System.Drawing.Size(43, 16);
            this.r_LowTemp_off.Text = "OFF";
            this.r_LowTemp_off.Visible = false;
            this.r_LowTemp_off.CheckedChanged += new System.EventHandler(this.r_LowTemp_CheckedChanged);
            // 
            // p_Position
            // 
            this.p_Position.Controls.Add(this.l_LeftRight);
            this.p_Position.Controls.Add(this.b_Position_minus1);
            this.p_Position.Controls.Add(this.l_HorizontalValue);
            this.p_Position.Controls.Add(this.b_Position_plus1);
            this.p_Position.Controls.Add(this.l_UpDown);
            this.p_Position.Controls.Add(this.b_Position_minus2);
            this.p_Position.Controls.Add(this.l_VerticalValue);
            this.p_Position.Controls.Add(this.b_Position_plus2);
            this.p_Position.Location = new System.Drawing.Point(0, 150);
            this.p_Position.Name = "p_Position";
            this.p_Position.Size = new System.Drawing.Size(380, 70);
            this.p_Position.Visible = false;
            // 
            // l_LeftRight
            // 
            this.l_LeftRight.AutoSize = true;
            this.l_LeftRight.Location = new System.Drawing.Point(5, 11);
            this.l_LeftRight.Name = "l_LeftRight";
            this.l_LeftRight.Size = new System.Drawing.Size(59, 12);
            this.l_LeftRight.Text = "Left/Right";
            // 
            // b_Position_minus1
            // 
            this.b_Position_minus1.Enabled = false;
            this.b_Position_minus1.Location = new System.Drawing.Point(150, 5);
            this.b_Position_minus1.Name = "b_Position_minus1";
            this.b_Position_minus1.Size = new System.Drawing.Size(40, 25);
            this.b_Position_minus1.Text = "-";
            this.b_Position_minus1.Click += new System.EventHandler(this.b_Position_minus1_Click);
            // 
            // l_HorizontalValue
            // 
            this.l_HorizontalValue.Location = new System.Drawing.Point(195, 11);
            this.l_HorizontalValue.Name = "l_HorizontalValue";
            this.l_HorizontalValue.Size = new System.Drawing.Size(50, 12);
            this.l_HorizontalValue.Text = "0";
            this.l_HorizontalValue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // b_Position_plus1
            // 
            this.b_Position_plus1.Enabled = false;
            this.b_Position_plus1.Location = new System.Drawing.Point(250, 5);
            this.b_Position_plus1.Name = "b_Position_plus1";
            this.b_Position_plus1.Size = new System.Drawing.Size(40, 25);
            this.b_Position_plus1.Text = "+";
            this.b_Position_plus1.Click += new System.EventHandler(this.b_Position_plus1_Click);
            // 
            // l_UpDown
            // 
            this.l_UpDown.AutoSize = true;
            this.l_UpDown.Location = new System.Drawing.Point(5, 41);
            this.l_UpDown.Name = "l_UpDown";
            this.l_UpDown.Size = new System.Drawing.Size(47, 12);
            this.l_UpDown.Text = "Up/Down";
            // 
            // b_Position_minus2
            // 
            this.b_Position_minus2.Enabled = false;
            this.b_Position_minus2.Location = new System.Drawing.Point(150, 35);
            this.b_Position_minus2.Name = "b_Position_minus2";
            this.b_Position_minus2.Size = new System.Drawing.Size(40, 25);
            this.b_Position_minus2.Text = "-";
            this.b_Position_minus2.Click += new System.EventHandler(this.b_Position_minus2_Click);
            // 
            // l_VerticalValue
            // 
            this.l_VerticalValue.Location = new System.Drawing.Point(195, 41);
            this.l_VerticalValue.Name = "l_VerticalValue";
            this.l_VerticalValue.Size = new System.Drawing.Size(50, 12);
            this.l_VerticalValue.Text = "0";
            this.l_VerticalValue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // b_Position_plus2
            // 
            this.b_Position_plus2.Enabled = false;
            this.b_Position_plus2.Location = new System.Drawing.Point(250, 35);
            this.b_Position_plus2.Name = "b_Position_plus2";
            this.b_Position_plus2.Size = new System.Drawing.Size(40, 25);
            this.b_Position_plus2.Text = "+";
            this.b_Position_plus2.Click += new System.EventHandler(this.b_Position_plus2_Click);
            // 
            // panel_HalfCutDepth
            // 
            this.panel_HalfCutDepth.Controls.Add(this.p_CutDepth_2);
            this.panel_HalfCutDepth.Controls.Add(this.p_CutDepth_1);
            this.panel_HalfCutDepth.Location = new System.Drawing.Point(0, 180);
            this.panel_HalfCutDepth.Name = "panel_HalfCutDepth";
            this.panel_HalfCutDepth.Size = new System.Drawing.Size(380, 80);
            // 
            // p_CutDepth_2
            // 
            this.p_CutDepth_2.Image = global::RensaRel.Properties.Resources._040_cut2;
            this.p_CutDepth_2.Location = new System.Drawing.Point(80, 0);
            this.p_CutDepth_2.Name = "p_CutDepth_2";
            this.p_CutDepth_2.Size = new System.Drawing.Size(16, 70);
            this.p_CutDepth_2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.p_CutDepth_2.Visible = false;
            // 
            // p_CutDepth_1
            // 
            this.p_CutDepth_1.Image = global::RensaRel.Properties.Resources._040_cut1;
            this.p_CutDepth_1.Location = new System.Drawing.Point(0, 10);
            this.p_CutDepth_1.Name = "p_CutDepth_1";
            this.p_CutDepth_1.Size = new System.Drawing.Size(176, 50);
            this.p_CutDepth_1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.p_CutDepth_1.Visible = false;
            // 
            // file_button
            // 
            this.file_button.Dock = System.Windows.Forms.DockStyle.Top;
            this.file_button.Location = new System.Drawing.Point(0, 0);
            this.file_button.Name = "file_button";
            this.file_button.Size = new System.Drawing.Size(400, 30);
            this.file_button.Text = "File";
            this.file_button.Click += new System.EventHandler(this.file_button_Click);
            // 
            // panel_file
            // 
            this.panel_file.Controls.Add(this.b_Open);
            this.panel_file.Controls.Add(this.l_Open);
            this.panel_file.Controls.Add(this.b_Save);
            this.panel_file.Controls.Add(this.l_Save2);
            this.panel_file.Controls.Add(this.b_Import1);
            this.panel_file.Controls.Add(this.l_Import1);
            this.panel_file.Controls.Add(this.b_Import2);
            this.panel_file.Controls.Add(this.l_Import2);
            this.panel_file.Controls.Add(this.panel3);
            this.panel_file.Controls.Add(this.b_Sample);
            this.panel_file.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_file.Location = new System.Drawing.Point(0, 0);
            this.panel_file.Name = "panel_file";
            this.panel_file.Size = new System.Drawing.Size(400, 180);
            // 
            // b_Open
            // 
            this.b_Open.Location = new System.Drawing.Point(5, 5);
            this.b_Open.Name = "b_Open";
            this.b_Open.Size = new System.Drawing.Size(120, 30);
            this.b_Open.Text = "Open";
            this.b_Open.Click += new System.EventHandler(this.b_Open_Click);
            // 
            // l_Open
            // 
            this.l_Open.AutoSize = true;
            this.l_Open.Location = new System.Drawing.Point(135, 14);
            this.l_Open.Name = "l_Open";
            this.l_Open.Size = new System.Drawing.Size(65, 12);
            this.l_Open.Text = "Open a file";
            // 
            // b_Save
            // 
            this.b_Save.Location = new System.Drawing.Point(5, 40);
            this.b_Save.Name = "b_Save";
            this.b_Save.Size = new System.Drawing.Size(120, 30);
            this.b_Save.Text = "Save";
            this.b_Save.Click += new System.EventHandler(this.b_Save_Click);
            // 
            // l_Save2
            // 
            this.l_Save2.AutoSize = true;
            this.l_Save2.Location = new System.Drawing.Point(135, 49);
            this.l_Save2.Name = "l_Save2";
            this.l_Save2.Size = new System.Drawing.Size(65, 12);
            this.l_Save2.Text = "Save the file";
            // 
            // b_Import1
            // 
            this.b_Import1.Location = new System.Drawing.Point(5, 75);
            this.b_Import1.Name = "b_Import1";
            this.b_Import1.Size = new System.Drawing.Size(120, 30);
            this.b_Import1.Text = "Import 1";
            this.b_Import1.Click += new System.EventHandler(this.b_Import1_Click);
            // 
            // l_Import1
            // 
            this.l_Import1.AutoSize = true;
            this.l_Import1.Location = new System.Drawing.Point(135, 84);
            this.l_Import1.Name = "l_Import1";
            this.l_Import1.Size = new System.Drawing.Size(65, 12);
            this.l_Import1.Text = "Import csv / txt / ETB";
            // 
            // b_Import2
            // 
            this.b_Import2.Location = new System.Drawing.Point(5, 110);
            this.b_Import2.Name = "b_Import2";
            this.b_Import2.Size = new System.Drawing.Size(120, 30);
            this.b_Import2.Text = "Import 2";
            this.b_Import2.Click += new System.EventHandler(this.b_Import2_Click);
            // 
            // l_Import2
            // 
            this.l_Import2.AutoSize = true;
            this.l_Import2.Location = new System.Drawing.Point(135, 119);
            this.l_Import2.Name = "l_Import2";
            this.l_Import2.Size = new System.Drawing.Size(65, 12);
            this.l_Import2.Text = "Import Excel csv";
            // 
            // panel3
            // 
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Location = new System.Drawing.Point(5, 147);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(370, 1);
            // 
            // b_Sample
            // 
            this.b_Sample.Location = new System.Drawing.Point(5, 152);
            this.b_Sample.Name = "b_Sample";
            this.b_Sample.Size = new System.Drawing.Size(120, 25);
            this.b_Sample.Text = "Sample";
            this.b_Sample.Visible = false;
            // 
            // frm_TP_Editor
            // 
            this.ClientSize = new System.Drawing.Size(1184, 761);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.l_for_Trigger);
            this.Name = "frm_TP_Editor";
            this.Text = "frm_TP_Editor";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frm_TP_Editor_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frm_TP_Editor_FormClosed);
            this.Load += new System.EventHandler(this.frm_TP_Editor_Load);
            this.Shown += new System.EventHandler(this.frm_TP_Editor_Shown);
            this.ResizeEnd += new System.EventHandler(this.frm_TP_Editor_ResizeEnd);
            this.SizeChanged += new System.EventHandler(this.frm_TP_Editor_SizeChanged);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.input_panel.ResumeLayout(false);
            this.input_panel.PerformLayout();
            this.panel_all.ResumeLayout(false);
            this.panel_all.PerformLayout();
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            this.splitContainer3.ResumeLayout(false);
            this.panel_connect.ResumeLayout(false);
            this.panel_connect.PerformLayout();
            this.panel_setting.ResumeLayout(false);
            this.panel_setting.PerformLayout();
            this.panel_display.ResumeLayout(false);
            this.panel_display.PerformLayout();
            this.panel_column.ResumeLayout(false);
            this.panel_column.PerformLayout();
            this.panel_print.ResumeLayout(false);
            this.panel_print.PerformLayout();
            this.panel_printing.ResumeLayout(false);
            this.panel_printing.PerformLayout();
            this.panel_device.ResumeLayout(false);
            this.panel_device.PerformLayout();
            this.panel_device_control.ResumeLayout(false);
            this.panel_device_control.PerformLayout();
            this.p_Position.ResumeLayout(false);
            this.p_Position.PerformLayout();
            this.panel_HalfCutDepth.ResumeLayout(false);
            this.panel_HalfCutDepth.PerformLayout();
            this.panel_file.ResumeLayout(false);
            this.panel_file.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.p_Background)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.p_Bitmap)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.p_Logo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.p_CutDepth_2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.p_CutDepth_1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
