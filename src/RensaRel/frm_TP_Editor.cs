/*
 * Declares the editor window's controls and state fields and runs its start-up in a fixed order.
 * The constructor builds the controls and attaches the focus handlers. On load, the setup control,
 * defaults, grid, combo boxes and language text are prepared, and the saved window state is
 * restored. Splitter and picture sizing are queued until layout has settled and are repeated on
 * every resize. When the window is first shown, the helper object is initialised with the form,
 * group-based and computer-based features are revealed, the side panels are hidden, and the core
 * selection handler is replayed to set printing availability.
 */
using GarleDor;
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Text;
using System.Threading;
using System.Windows.Forms;
using Color = System.Drawing.Color;
using DataTable = System.Data.DataTable;
using DateTime = System.DateTime;
using Timer = System.Windows.Forms.Timer;

namespace RensaRel
{
    public partial class frm_TP_Editor : Form
    {
        #region 控制項
        private System.ComponentModel.IContainer components = null;
        private SplitContainer splitContainer1;
        private Label l_TPName;
        private Label l_TubePrinter;
        private Label l_Material;
        private ComboBox cb_Material;
        private Label l_Size;
        private ComboBox cb_Size;
        private Label l_PRPriority;
        private ComboBox cb_PRPriority;
        private Label l_69Style;
        private ComboBox cb_69Style;
        private Label l_Align;
        private ComboBox cb_Align;
        private Label l_SegMark;
        private ComboBox cb_SegMark;
        private ComboBox cb_TPName;
        private Label l_for_Trigger;
        private Panel panel_setting;
        private CheckBox all_checkBox;
        private TextBox input_textBox;
        private Label input_label;
        private Button b_Load;
        private Button b_Test;
        private CheckBox col_Line4_Text;
        private CheckBox col_Line3_Text;
        private CheckBox col_Line2_Text;
        private Label col_charspace;
        private Label col_charwidth;
        private Label col_text;
        private Label I_Line4_Label;
        private Label I_Line3_Label;
        private Label I_Line2_Label;
        private CheckBox col_Line4_FontSize;
        private CheckBox col_Line3_FontSize;
        private CheckBox col_Line2_FontSize;
        private CheckBox col_Copies;
        private CheckBox col_SegLength;
        private CheckBox col_Line4_CharSpace;
        private CheckBox col_Line3_CharSpace;
        private CheckBox col_Line2_CharSpace;
        private CheckBox col_Line4_CharWidth;
        private CheckBox col_Line3_CharWidth;
        private CheckBox col_Line2_CharWidth;
        private CheckBox col_Line1_CharSpace;
        private CheckBox col_Line1_CharWidth;
        private CheckBox col_Line1_FontSize;
        private CheckBox col_Line1_Text;
        private Label I_Line1_Label;
        private Label col_fontsize;
        private CheckBox col_LS;
        private CheckBox cb_Load_LastRUN;
        private Button display_button;
        private Panel panel_column;
        private Button column_button;
        private SplitContainer splitContainer2;
        private SplitContainer splitContainer3;
        private DataGridView dataGridView1;
        private Button del_button;
        private PictureBox p_Logo;
        private Panel panel_display;
        private Label l_Line2_FontSize;
        private TextBox t_select;
        private Label I_select;
        private Label l_Line4_CharWidth;
        private Label l_Line3_CharWidth;
        private Label l_Line2_CharWidth;
        private Label l_Line1_CharWidth;
        private TextBox t_Line4_FontSize;
        private Label l_Line4_FontSize;
        private TextBox t_Line3_FontSize;
        private Label l_Line3_FontSize;
        private TextBox t_Line2_FontSize;
        private TextBox t_Line1_FontSize;
        private Label l_Line1_FontSize;
        private Button b_select;
        private ComboBox c_select;
        private ComboBox c_Line4_CharWidth;
        private ComboBox c_Line3_CharWidth;
        private ComboBox c_Line2_CharWidth;
        private ComboBox c_Line1_CharWidth;
        private ComboBox c_Line4_CharSpace;
        private ComboBox c_Line3_CharSpace;
        private ComboBox c_Line2_CharSpace;
        private ComboBox c_Line1_CharSpace;
        private Label I_Line4_CharSpace;
        private Label I_Line3_CharSpace;
        private Label I_Line2_CharSpace;
        private Label I_Line1_CharSpace;
        private PictureBox p_Bitmap;
        private PictureBox p_Background;
        private TextBox t_SegLength_MIN;
        private Label l_SegLength_MIN;
        private CheckBox c_SegLength_MIN;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private ToolStripStatusLabel toolStripStatusLabel2;
        private Panel panel_print;
        private RadioButton r_print_range;
        private RadioButton r_print_checked;
        private RadioButton r_print_all;
        private Button b_Print;
        private CheckBox c_NoFCBetweenSet;
        private TextBox t_end;
        private Label l_end;
        private TextBox t_start;
        private Label l_start;
        private Label l_Total2;
        private Label l_Total;
        private Label l_PerSet2;
        private Label l_PerSet;
        private Label l_Available2;
        private Label l_Available;
        private TextBox t_Compensation;
        private Label l_Compensation;
        private TextBox t_Sets;
        private Label l_Sets;
        private Label l_SegLength_MIN2;
        private Button print_button;
        private Panel input_panel;
        private Panel panel_all;
        private Panel panel_device;
        private Button device_button;
        private Label l_LeftRight;
        private Label l_UpDown;
        private Button b_Position_minus1;
        private Button b_Position_plus2;
        private Button b_Position_minus2;
        private Button b_Position_plus1;
        private Panel panel_file;
        private Button file_button;
        private Button b_Import2;
        private Button b_Import1;
        private Button b_Open;
        private Button b_Save;
        private Panel panel3;
        private Label l_Import1;
        private Label l_Open;
        private Label l_Save2;
        private Label l_Import2;
        private Button b_Sample;
        private ComboBox c_HalfCutDepth;
        private PictureBox p_CutDepth_1;
        private Label l_device;
        private Panel panel_device_control;
        private Label l_device2;
        private Panel p_Position;
        private Panel panel_HalfCutDepth;
        private Button setting_button;
        private Panel panel_connect;
        private ComboBox c_Darkness;
        private ComboBox c_FullCutDepth;
        private PictureBox p_CutDepth_2;
        private RadioButton r_LowTemp_off;
        private RadioButton r_LowTemp_on;
        private Panel panel_printing;
        private Button b_Print_Stop;
        private Button b_Print_Pause;
        private Label l_Print_Error_Status;
        private ProgressBar progressBar_Print;
        private Label l_Print_MTMS;
        private Label l_Print_Progress;
        private Button b_SegLength_MIN;
        private Label l_VerticalValue;
        private Label l_HorizontalValue;
        private CheckBox col_CharHV;
        private CheckBox col_FrameType;
        private Label l_explanation;
        private Label l_AddStringTitle;
        private Label l_HalfCutDepth_status;
        private ComboBox cb_Core;
        private Label l_CutMaterialSize;
        private ComboBox cb_IJStyle;
        private Label l_IJStyle;
        private Button b_FWUpdate;
        private Label l_Core;
        private Button b_HalfCutDepth;
        private Button b_Position;
        private Button b_Darkness;
        private Button b_LowTemp;
        private Button b_FullCutDepth;
        private CheckBox c_NoCutNoLine;
        #endregion

        /// <summary>
        /// Field initializers run before the constructor body, so this object already exists, built
        /// from the main form's static path, when InitializeComponent and the later Load code set
        /// its file name.
        /// </summary>
        public GarleDor.Zenvorix_ETB ETB = new GarleDor.Zenvorix_ETB(frm_Main.TP_Path);
        #region 變數
        private FormWindowState _lastState;
        /// <summary>
        /// Turns true only at the end of the Shown handler, after the side panels are hidden. Code
        /// that checks it can tell whether first-display setup has run; the replayed core selection
        /// call below already sees it as true.
        /// </summary>
        bool b_frm_TP_Editor_Shown_Finish = false;

        frm_Main frm_Main_ = new frm_Main();

        // 定義一個靜態實例
        public static frm_TP_Editor ActiveEditor { get; private set; }

        #region 字型
        /// <summary>
        /// Holds null until a TextBox is being edited.
        /// </summary>
        TextBox editingTextBox = null; // 儲存目前正在編輯的 TextBox
        /// <summary>
        /// Starts at -1, which is not a valid caret position, so "no previous selection" cannot be
        /// mistaken for position zero.
        /// </summary>
        int lastSelectionPosition = -1; // 儲存上次選取的位置
        private bool isUpdating = false; // 防止遞歸觸發

        private bool BatchUpdating = false;

        // 全局 HashSet
        HashSet<string> fontSizeColumns = new HashSet<string> { "col_Line1_FontSize", "col_Line2_FontSize", "col_Line3_FontSize", "col_Line4_FontSize" };
        HashSet<string> charSpaceColumns = new HashSet<string> { "col_Line1_CharSpace", "col_Line2_CharSpace", "col_Line3_CharSpace", "col_Line4_CharSpace" };
        HashSet<string> charWidthColumns = new HashSet<string> { "col_Line1_CharWidth", "col_Line2_CharWidth", "col_Line3_CharWidth", "col_Line4_CharWidth" };
        HashSet<string> frameTypeColumns = new HashSet<string> { "col_FrameType" };
        HashSet<string> charHVColumns = new HashSet<string> { "col_CharHV" };
        HashSet<string> segLengthColumns = new HashSet<string> { "col_SegLength" };
        HashSet<string> copiesColumns = new HashSet<string> { "col_Copies" };
        HashSet<string> charLSColumns = new HashSet<string> { "col_LS" };
        /// <summary>
        /// The four per-line text columns are kept apart from the numeric groups, so a lookup never
        /// treats a text column as a size, spacing or width column.
        /// </summary>
        HashSet<string> textColumns = new HashSet<string> { "col_Line1_Text", "col_Line2_Text", "col_Line3_Text", "col_Line4_Text" };
        // 在類別頂部添加一個全域變數來控制刷新
        private bool _isBatchUpdating = false;
        #endregion

        #region 計算機
        private bool isInternalChange = false; // 防止遞歸調用

        private bool isAutoMode = false;
        // 添加一個旗標來追蹤是否已註冊事件處理程序
        private bool isKeyPressEventRegistered = false;
        #endregion

        private bool t_select_Updating = false; // 防止遞歸調用
        /// <summary>
        /// Starts empty, so the first edit is checked against an empty previous value.
        /// </summary>
        private string t_select_previousValidText = ""; // 用於驗證下一次輸入

        Dictionary<string, int> _fontSizeCache = new Dictionary<string, int>(); // 緩存測量結果
        private bool isApplyingFontStyle = false; // 防止字型更改時遞歸處理

        private Dictionary<int, string> insertedColNames = new Dictionary<int, string>();

        private bool isSuperscript = false;
        private bool isSubscript = false;

        public BarcodeSetting PendingBarCodeSetting = null;

        private bool isLoading = false;

        #endregion
        /// <summary>
        /// Constructor; it receives the main form that opens this editor.
        /// </summary>
        public frm_TP_Editor(frm_Main frm_Main_)
        {
            // Must come first, because the handlers attached below and every later step use
            // controls created here.
            InitializeComponent();
            // Replaces the instance created by the field initializer with the caller's main form,
            // so later calls through this field reach the window that opened the editor.
            this.frm_Main_ = frm_Main_; // 將傳遞過來的 frm_Main_ 類別實例化
            #region 焦點管理事件
            // Attached after InitializeComponent, so the designer's own wiring of the form's
            // events is already in place.
            this.Activated += Frm_TP_Editor_Activated;     // 獲得焦點
            this.Deactivate += Frm_TP_Editor_Deactivated; // 失去焦點
            #endregion
        }

        protected override void OnLoad(EventArgs e)
        {
            // The base call raises the Load event to its subscribers before the deferred layout
            // work is queued.
            base.OnLoad(e);
            // 等版面完成後再套用分割比例與圖片大小
            this.BeginInvoke(new MethodInvoker(() =>
            {
                ApplySplitContainerRatio();
                // The resize routine is called directly with null sender and arguments, so it must
                // not read either of them.
                Picturebox_Resize(null, null);
            }));
        }

        protected override void OnResize(EventArgs e)
        {
            // The base call runs first so Resize subscribers see the new size. The ratio is then
            // reapplied after every size change, including maximize and restore.
            base.OnResize(e);
            ApplySplitContainerRatio();
        }

        #region 視窗Load事件
        private void frm_TP_Editor_Load(object sender, EventArgs e)
        {
            // 傳遞啟用參數給主程式
            ETB.sFileName = this.Text;
            // 動態替換特定控制項
            InitializeSetupControl();

            // Runs after the setup control is replaced, so defaults land on the controls now in
            // use.
            SetControlDefaultValue();

            // The grid's columns must exist before the loop below can walk them.
            InitializeDataGridView();


            // 檢查每個列是否啟用排序並關閉
            foreach (DataGridViewColumn column in dataGridView1.Columns)
            {
                // Turning off sorting on each column keeps header clicks from reordering rows, so
                // row order stays as the code built it.
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            // Runs only after sorting is fixed and before the combo box lists are filled.
            ColumnCheckStates();

            //設定comboBox清單
            SetupComboBoxes();

            //載入多國語言文案
            UpdateLanguage();

            l_for_Trigger.Text = "TP++";
            // Print panel defaults are one set and zero compensation; the select-all box starts
            // cleared.
            t_Sets.Text = "1";
            t_Compensation.Text = "0";
            all_checkBox.Checked = false;

            // 套用編輯器位置視窗
            if (frm_Main.Preference.PF.EditorWindowState == FormWindowState.Maximized) this.WindowState = FormWindowState.Maximized;
            else
            {
                this.WindowState = FormWindowState.Normal;
                this.Size = frm_Main.Preference.PF.EditorWindowSize;
            }
        }
        #endregion
        #region 視窗Shown事件
        private void frm_TP_Editor_Shown(object sender, EventArgs e)
        {
            // Runs on first display, after Load has finished, and hands the whole form to the
            // helper object.
            ETB.Initial(this);
            #region 依照群組切換功能使用權
            // Both conditions must hold: the database link is open and this PC belongs to the
            // group. Only then are the test and load buttons and the last-run option shown and the
            // core list enabled; otherwise they keep their designer settings.
            if (frm_Main.E_SQL.bOpen && frm_Main.E_SQL.PCID.bZenvorixGroup)
            {
                b_Test.Visible = true;
                b_Load.Visible = true;
                cb_Load_LastRUN.Visible = true;
                cb_Core.Enabled = true;
            }
            #endregion

            #region 依電腦開啟切換功能可見性
            // Separate from the group check above, an offline demo PC gets a visible core list
            // even when it is not enabled.
            if (frm_Main.bOffLineDemoPC)
            {
                cb_Core.Visible = true;
            }
            #endregion

            // All three side panels start hidden on every first show, whatever the designer set.
            panel_print.Visible = false;
            panel_file.Visible = false;
            panel_device.Visible = false;
            b_frm_TP_Editor_Shown_Finish = true;

            // 設定進度通知
            l_Print_MTMS.BackColor = Color.LightGreen;
            l_Print_Error_Status.BackColor = Color.Orange;
            #region 列印功能顯示旗標，判斷機器是否能列印
            // Replays the core selection handler with null arguments so printing availability
            // matches the current core choice; the handler must therefore cope with a null sender
            // and null event data.
            cb_Core_SelectedIndexChanged(null, null);
            #endregion
        }
        #endregion
    }
}
