/*
 * Runs the main MDI window. It creates child editors (frm_TP_Editor) and keeps the Windows menu in
 * step with them, watches WMI USB events to rescan attached devices, keeps the database connection
 * alive on a timer, and passes File, Edit, language and help commands to the active editor. Most
 * commands reach an editor by writing a coded string into that editor's hidden l_for_Trigger
 * label, whose TextChanged handler acts on it; this form reacts in the same way to text in its own
 * two hidden trigger labels. Shared state sits in static fields, where MDIED[i] and
 * ToolStripMenuItem_Windows_Edit[i] stay paired by index. The CSV/Excel import builds a preview
 * dialog in code whose checkbox column headers record the order in which columns were ticked, and
 * that order decides which editor line each column fills.
 */
using SolvaTo;
using SolveRio;
using TellaZo;
using GarleDor;
using DallaVia;
using ExtensionMethods;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Management;
using System.Diagnostics;
using System.Data;
using RensaRel.Properties;

namespace RensaRel
{

    public partial class frm_Main : Form
    {
        /// <summary>
        /// Version tag used in three places: its first ten characters plus its tail form the window
        /// title, the tail goes to E_SQL.open, and the whole string goes to the new-version check.
        /// </summary>
        public const string s_Ver = "20260315_V1.02.00R";

        /// <summary>
        /// Static so other forms can reach it. It is assigned in frm_Main_Shown after the
        /// connection attempt, so it is null until then.
        /// </summary>
        public static Zenvorix_WebAPI WebAPI;

        /// <summary>
        /// Times the span from the start of Load to the start of Shown; Shown writes it to
        /// Record_Time.txt next to Program's two watches.
        /// </summary>
        private Stopwatch uiWatch = new Stopwatch();
        /// <summary>
        /// The same Log instance is given to E_SQL and to every TubePrinter made in
        /// tpCheckTubePrinter, so all of them write to one log.
        /// </summary>
        private Log Log = new Log("TE");
        /// <summary>
        /// Shared database helper. Its bOpen flag decides the title suffix, whether the barcode
        /// menu and quick print button appear, and whether the cutter check in MCU_INIT reports
        /// anything.
        /// </summary>
        public static SolveRio.Zenvorix_SQL E_SQL = new SolveRio.Zenvorix_SQL();
        /// <summary>
        /// Starts empty and is only replaced or resized inside MCU_INIT under TPLock. Its length
        /// decides whether each editor's b_Print button is enabled after a scan.
        /// </summary>
        public static TPInfo[] TP = new TPInfo[0];
        /// <summary>
        /// Serialises MCU_INIT's rescan. That rescan runs on the UI thread at start and on WMI
        /// threads when USB events arrive, and both paths resize TP.
        /// </summary>
        private static readonly object TPLock = new object();
        /// <summary>
        /// Open editors in creation order. Entry i pairs with ToolStripMenuItem_Windows_Edit[i],
        /// and the RMDI case of l_for_Trigger_TextChanged shifts both arrays together to keep that
        /// pairing.
        /// </summary>
        public static MDIEditor[] MDIED = new MDIEditor[0];
        public static GarleDor.TP_Core[] TP_Core;
        /// <summary>
        /// Starts empty. LoadSpecCharFile fills it on the first use of the symbols button and again
        /// on every language change, because each entry's name comes from the current language.
        /// </summary>
        public static RensaRel.frm_Main.struct_SpecChar[] stSpecChar = new RensaRel.frm_Main.struct_SpecChar[0];
        public static GarleDor.Preference Preference;
        /// <summary>
        /// Supplies sdatPath (preferences, language table, manuals, change logs) and sAppDataPath
        /// (leftover cutter-check files read in MCU_INIT).
        /// </summary>
        public static ETB_Path TP_Path = new ETB_Path();
        /// <summary>
        /// Holds one Windows-menu item per editor; these items sit after NewEditor and the
        /// separator. Each item's Name is its editor's iToolStripItemIndex, and clicks and trigger
        /// messages look entries up by that Name.
        /// </summary>
        public static ToolStripMenuItem[] ToolStripMenuItem_Windows_Edit = new ToolStripMenuItem[0];
        /// <summary>
        /// Read after the symbols dialog closes. A null or empty value means no symbol is inserted
        /// into the editor.
        /// </summary>
        public static string sSpecChar;
        /// <summary>
        /// Set once in frm_Main_Shown from bCheckbElecSymbol.
        /// </summary>
        public static bool bElecSymbolExist = false;
        /// <summary>
        /// Set only when the machine name equals one of two fixed names. It then shows the barcode
        /// menu and the quick print button even without a database connection.
        /// </summary>
        public static bool bOffLineDemoPC = false;
        /// <summary>
        /// Static, so values stored here survive from one opening of the symbols dialog to the
        /// next.
        /// </summary>
        public static int LastSelectedSpecCharPage = 0;
        public static int LastSelectedSpecCharIndex = 0;

        /// <summary>
        /// Created on the first Import3 and reused by every later import.
        /// </summary>
        public GarleDor.Zenvorix_ETB myETB;

        /// <summary>
        /// USBWatcherSetUp overwrites this and watcherQuery on each call. After AddUsbDectionEvent
        /// they therefore refer to the removal watcher, and the insertion watcher, already started,
        /// is no longer referenced from here.
        /// </summary>
        private static ManagementEventWatcher watchingObect = null;
        private static WqlEventQuery watcherQuery = null;
        private static ManagementScope scope = null;
        /// <summary>
        /// Paths that arrive before OnShown sets uiReady. OnShown drains them in arrival order.
        /// </summary>
        private Queue<string> pendingFiles = new Queue<string>();
        /// <summary>
        /// Becomes true only in OnShown; until then OpenFileAtStartup queues paths instead of
        /// opening them.
        /// </summary>
        private bool uiReady = false;

        /// <summary>
        /// Starts at 1 and only grows. Every editor therefore gets a distinct number, used in its
        /// default file name and as its menu item Name, even after other editors close.
        /// </summary>
        private static int _iEditorCounter_forFileName = 1;

        /// <summary>
        /// Cap on the recent-pictures list; AddRecentPicture drops the oldest entry when a new one
        /// pushes the count past it.
        /// </summary>
        private const int MaxRecentPictures = 10;
        /// <summary>
        /// Recent pictures and recent files, most recent first. Load fills both from Preference,
        /// and every change is written back at once.
        /// </summary>
        private List<string> recentPictures = new List<string>();
        private List<string> _recentFiles = new List<string>();

        /// <summary>
        /// Set while UpdatePreview runs, so a nested call raised by an event during the rebuild
        /// returns at once instead of rebuilding a half-built grid.
        /// </summary>
        private bool _isUpdatingPreview = false;
        /// <summary>
        /// The sheet previewed last. When the selection moves to another sheet, the static
        /// CheckedOrder is cleared so tick order from the old sheet is not carried over.
        /// </summary>
        private string _lastSheetName = null;

        /// <summary>
        /// Builds the designer controls and accepts files dropped onto the window. Dropped paths go
        /// through OpenFileAtStartup, which holds them back until the form has been shown.
        /// </summary>
        public frm_Main()  //=== Program Start === //
        {

            InitializeComponent();

            this.AllowDrop = true;

            // Only file drops get the Copy effect; anything else gets None, so DragDrop is raised
            // only for files.
            this.DragEnter += (sender, e) =>
            {
                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                    e.Effect = DragDropEffects.Copy;
                else
                    e.Effect = DragDropEffects.None;
            };

            this.DragDrop += (sender, e) =>
            {
                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    // FileDrop data is an array of full paths, so dropping several files opens
                    // several editors in one pass.
                    string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
                    OpenFileAtStartup(files);
                }
            };
        }

        /// <summary>
        /// Restores window size, window state and language, and draws the two recent-item menus
        /// before the form first appears. Preference has to be loaded before any of these steps.
        /// </summary>
        private void frm_Main_Load(object sender, EventArgs e)
        {
            // Stops the pre-UI watch and starts uiWatch here, so the two spans recorded in Shown
            // follow each other without overlapping.
            Program.LogicWatch.Stop();
            uiWatch.Start();


            Preference = new Preference(TP_Path.sdatPath);

            // Only Maximized is restored as saved. Any other saved state, including Minimized,
            // becomes Normal with the saved size.
            if (Preference.PF.MainWindowState == FormWindowState.Maximized) WindowState = FormWindowState.Maximized;
            else
            {
                WindowState = FormWindowState.Normal;
                Size = Preference.PF.MainWindowSize;
            }


            // Marks the offline demo machines by exact machine name.
            if (Environment.MachineName == "demo-nb.example" ||
                Environment.MachineName == "demo-laptop.example") bOffLineDemoPC = true;

            //1080510 因為 Main沒有SDAT故要飛入 += TP_Path.sdatPath; 否則當在udate明細表時 sdat會剛是空白
            Zenvorix_Language.Initial(TP_Path.sdatPath);

            // Preference is rebuilt after the language table is initialised, and the saved
            // language below is read from this fresh copy.
            Preference = new Preference(TP_Path.sdatPath);                      //1080929

            // 9999 means no language was saved, so the language left by Initial stays. Any other
            // value (0, 1 or 2 in UpdateLanguage) is applied before any caption is set.
            if (Preference.PF.iLanguage != 9999) Zenvorix_Language.iLanguage = Preference.PF.iLanguage;   //1080602
            // Captions are filled once here; later changes go through UpdateLanguage_AllWindows.
            UpdateLanguage();

            //初始載入MRU(Recent Files)
            _recentFiles = Preference.PF.RecentFiles ?? new List<string>();
            // The ?? above gives the menu an empty list when Preference has none saved, so the
            // placeholder item is shown instead of a null error.
            UpdateRecentFilesMenu();

            //初始載入MRU(Recent Pictures)
            recentPictures = Preference.PF.RecentPictures ?? new List<string>();
            // Same null guard as for recent files: no saved list shows the disabled placeholder.
            UpdateRecentPictureMenu();
        }

        /// <summary>
        /// Runs once after the window first appears. It records startup timing, connects to the
        /// database, starts USB watching, opens the first editor, scans devices and decides which
        /// extra features are visible.
        /// </summary>
        private void frm_Main_Shown(object sender, EventArgs e)
        {
            // Both watches stop before the file write, so the time spent writing the log is not
            // counted.
            Program.TotalWatch.Stop();
            uiWatch.Stop();
            //==紀錄啟動時間一定要在前面==
            try
            {
                // One block per start is appended to Record_Time.txt next to the executable. A
                // failure goes only to Debug output, so startup continues.
                string logPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Record_Time.txt");
                string timeStr = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");

                string[] lines = new string[]
                {
                    "===========" + timeStr + "===========",
                    "1. 程式啟動時間: " + Program.LogicWatch.Elapsed.TotalSeconds.ToString("0.000") + " s",
                    "2. UI 初始化時間: " + uiWatch.Elapsed.TotalSeconds.ToString("0.000") + " s",
                    "3. 總體啟動時間: " + Program.TotalWatch.Elapsed.TotalSeconds.ToString("0.000") + " s",
                    ""
                };

                File.AppendAllLines(logPath, lines, Encoding.UTF8);
            }
            catch (Exception ex)
            {
                Debug.WriteLine("寫入啟動時間紀錄失敗：" + ex.Message);
            }
            E_SQL.GenCmdOSVersion(Path.GetTempPath() + "$$$.txt");
            E_SQL.Log = Log;                                    //把此 Log 指定給E_SQL 才會去搵用 這個 Log
            // The connection call gets the version tail, 15 and true. Only on success are the
            // new-version check run and the keep-alive timer enabled; an offline start never
            // starts the timer.
            if (E_SQL.open(s_Ver.Right(8), 15, true))
            {
                E_SQL.SQL_CheckNewProgVer_fromPROG(s_Ver);
                timer_SQLKeepAlive.Enabled = true;
            }
            WebAPI = new Zenvorix_WebAPI(E_SQL.bServerAtChina);   //1080929 要在上面建好 WebAPI 後才能傳進去
            AddUsbDectionEvent();
            // Offline, the version tail loses its last character, so the title shows whether the
            // database is connected. For example a tail ABCDEFGH shows as ABCDEFG.
            // timer_SQLKeepAlive_Tick repeats the same formula.
            string sState = E_SQL.bOpen ? s_Ver.Right(8) : s_Ver.Right(8).Substring(0, 7);
            // The title is the fixed name followed, in brackets, by the first ten characters of
            // s_Ver and the tail chosen above.
            this.Text = "Welvitia Printer (" + s_Ver.Substring(0, 10) + sState + ")";
            toolStripStatusLabel1.Text = this.Text; //1080930 因為上面有重建Preference把英文檔覆蓋為中文了
            // The first editor is created before MCU_INIT, so the scan's trigger toggles and the
            // b_Print update reach it.
            NewEditor();
            MCU_INIT("USBAdded");
            // && binds tighter than ||, so the test is (connected and in the group) or a demo
            // machine.
            if (E_SQL.bOpen && E_SQL.PCID.bZenvorixGroup ||
                bOffLineDemoPC)
            {
                ToolStripMenuItem_BarCode.Visible = true;
                toolStripButton12.Visible = true;
            }
            bElecSymbolExist = bCheckbElecSymbol();
        }

        /// <summary>
        /// Checks exactly one language item for index 0, 1 or 2, and leaves the check marks as they
        /// are for any other index. Then it reloads every menu and toolbar caption from
        /// Zenvorix_Language.sLang. Buttons 10 to 12 keep their designer text.
        /// </summary>
        private void UpdateLanguage()
        {

            if (Zenvorix_Language.iLanguage == 0)
            {
                ToolStripMenuItem_Lang_TC.Checked = true;
                ToolStripMenuItem_Lang_SC.Checked = false;
                ToolStripMenuItem_Lang_EN.Checked = false;
            }
            else if (Zenvorix_Language.iLanguage == 1)
            {
                ToolStripMenuItem_Lang_TC.Checked = false;
                ToolStripMenuItem_Lang_SC.Checked = true;
                ToolStripMenuItem_Lang_EN.Checked = false;
            }
            else if (Zenvorix_Language.iLanguage == 2)
            {
                ToolStripMenuItem_Lang_TC.Checked = false;
                ToolStripMenuItem_Lang_SC.Checked = false;
                ToolStripMenuItem_Lang_EN.Checked = true;
            }

            //菜單欄
            ToolStripMenuItem_Windows.Text = Zenvorix_Language.sLang("ToolStrip_Windows");
            ToolStripMenuItem_NewEditor.Text = Zenvorix_Language.sLang("ToolStrip_TPEditor");
            ToolStripMenuItem_File.Text = Zenvorix_Language.sLang("ToolStrip_File");
            ToolStripMenuItem_Lang.Text = Zenvorix_Language.sLang("ToolStrip_Language");

            //文件選單
            ToolStripMenuItem_File_Open.Text = Zenvorix_Language.sLang("ToolStrip_File_Open");
            ToolStripMenuItem_Close.Text = Zenvorix_Language.sLang("ToolStripMenuItem_Close");
            ToolStripMenuItem_File_OpenRecent.Text = Zenvorix_Language.sLang("ToolStripMenuItem_File_OpenRecent");
            ToolStripMenuItem_File_OpenRecentPic.Text = Zenvorix_Language.sLang("ToolStripMenuItem_File_OpenRecentPic");
            
            ToolStripMenuItem_File_Import1.Text = Zenvorix_Language.sLang("ToolStrip_File_Import1");
            ToolStripMenuItem_File_Import2.Text = Zenvorix_Language.sLang("ToolStrip_File_Import2");
            ToolStripMenuItem_File_Import3.Text = Zenvorix_Language.sLang("ToolStrip_File_Import3");
            ToolStripMenuItem_File_Save.Text = Zenvorix_Language.sLang("ToolStrip_File_Save");
            ToolStripMenuItem_File_SaveAs.Text = Zenvorix_Language.sLang("ToolStrip_File_SaveAs");

            ToolStripMenuItem_Print.Text = Zenvorix_Language.sLang("ToolStrip_Print");

            ToolStripMenuItem_Preference.Text = Zenvorix_Language.sLang("ToolStrip_Preference");
            ToolStripMenuItem_Exit.Text = Zenvorix_Language.sLang("ToolStrip_Exit");

            //幫助選單
            ToolStripMenuItem_Help.Text = Zenvorix_Language.sLang("ToolStrip_Help");
            ToolStripMenuItem_Help_Users_manual.Text = Zenvorix_Language.sLang("ToolStrip_Users_manual");
            ToolStripMenuItem_Help_Change_Log.Text = Zenvorix_Language.sLang("ToolStrip_Change_Log");
            ToolStripMenuItem_Help_TP_Info.Text = Zenvorix_Language.sLang("ToolStrip_TP_Info");
            ToolStripMenuItem_Help_About.Text = Zenvorix_Language.sLang("ToolStrip_About");

            //語言選單
            ToolStripMenuItem_Lang_TC.Text = Zenvorix_Language.sLang("ToolStripMenuItem_Lang_TC");
            ToolStripMenuItem_Lang_SC.Text = Zenvorix_Language.sLang("ToolStripMenuItem_Lang_SC");
            ToolStripMenuItem_Lang_EN.Text = Zenvorix_Language.sLang("ToolStripMenuItem_Lang_EN");

            //編輯選單
            ToolStripMenuItem_Edit.Text = Zenvorix_Language.sLang("ToolStripMenuItem_Edit");
            ToolStripMenuItem_Font.Text = Zenvorix_Language.sLang("ToolStripMenuItem_Font");
            ToolStripMenuItem_BarCode.Text = Zenvorix_Language.sLang("ToolStripMenuItem_BarCode");
            ToolStripMenuItem_Picture.Text = Zenvorix_Language.sLang("ToolStripMenuItem_Picture");


            //工具欄
            toolStripButton1.Text = Zenvorix_Language.sLang("print_button");
            toolStripButton2.Text = Zenvorix_Language.sLang("setting_button");
            toolStripButton3.Text = Zenvorix_Language.sLang("display_button");
            toolStripButton4.Text = Zenvorix_Language.sLang("column_button");
            toolStripButton5.Text = Zenvorix_Language.sLang("device_button");
            toolStripButton6.Text = Zenvorix_Language.sLang("file_button");

            toolStripButton7.Text = Zenvorix_Language.sLang("symbols_button");
            toolStripButton8.Text = Zenvorix_Language.sLang("sequence_button");

            // toolStripButton9 takes the NewEditor menu caption because its click also opens a new
            // editor.
            toolStripButton9.Text = Zenvorix_Language.sLang("ToolStrip_TPEditor");

        }

        #region USBRemoved
        //1100408 
        private void AddUsbDectionEvent()
        {
            // WMI scope on the local root\CIMV2 namespace with privileges enabled. USBWatcherSetUp
            // reads this static, so it has to be set before either handler is added.
            scope = new ManagementScope(@"root\CIMV2");
            scope.Options.EnablePrivileges = true;

            //偵測USB插入
            AddInsetUSBHandler();

            //偵測USB拔出
            AddRemoveUSBHandler();
        }

        /// <summary>
        /// Starts a watcher for deletion events. Any WMI failure is printed to the console and the
        /// watcher stopped, and the form then runs without removal detection.
        /// </summary>
        public void AddRemoveUSBHandler()
        {
            try
            {
                USBWatcherSetUp("__InstanceDeletionEvent");
                watchingObect.EventArrived +=
                    new EventArrivedEventHandler(USBRemoved);
                watchingObect.Start();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                if (watchingObect != null)
                    watchingObect.Stop();
            }
        }

        /// <summary>
        /// Starts a watcher for creation events. As in the removal case, a failure only disables
        /// insertion detection.
        /// </summary>
        private void AddInsetUSBHandler()
        {
            try
            {
                USBWatcherSetUp("__InstanceCreationEvent");
                watchingObect.EventArrived +=
                new EventArrivedEventHandler(USBAdded);
                watchingObect.Start();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                if (watchingObect != null)
                    watchingObect.Stop();
            }
        }

        /// <summary>
        /// Builds a WQL event query that WMI polls every 2 seconds for Win32_USBControllerDevice
        /// instances being created or deleted, depending on eventType. Each instance links a USB
        /// controller to a device, so any device attaching or leaving raises an event.
        /// </summary>
        private static void USBWatcherSetUp(string eventType)
        {

            watcherQuery = new WqlEventQuery();
            watcherQuery.EventClassName = eventType;
            watcherQuery.WithinInterval = new TimeSpan(0, 0, 2);
            watcherQuery.Condition = "TargetInstance ISA 'Win32_USBControllerdevice'";
            watchingObect = new ManagementEventWatcher(scope, watcherQuery);
        }

        /// <summary>
        /// WMI raises EventArrived on its own thread, so MCU_INIT runs off the UI thread here. That
        /// is why its label updates go through the Control_UpdateCallBack helpers.
        /// </summary>
        private void USBAdded(object sender, EventArgs e)
        {
            MCU_INIT("USBAdded");
        }

        private void USBRemoved(object sender, EventArgs e)
        {
            MCU_INIT("USBRemoved");
        }
        #endregion

        #region ==Control.Invoke～InvokeRequired=是UI執行緒需要做一下的跨執行緒存取控制工作.==
        /// <summary>
        /// Sets a control's Text from any thread. Off the UI thread it calls itself again through
        /// this.Invoke, which blocks until the UI thread has run it. On the UI thread it writes
        /// obj.ToString() and repaints the form. A null control or value is ignored.
        /// </summary>
        private void Control_UpdateCallBack(Control ctrl, object obj)
        {
            if (ctrl == null || obj == null) return;

            if (ctrl.InvokeRequired)
            {
                SetTextCallback d = new SetTextCallback(Control_UpdateCallBack);   //建立委派
                this.Invoke(d, new object[] { ctrl, obj });
            }
            else
            {
                ctrl.Text = obj.ToString();
                this.Refresh();
            }
        }

        /// <summary>
        /// Same marshalling as Control_UpdateCallBack, but sets Enabled. obj must be text that
        /// Convert.ToBoolean accepts; MCU_INIT passes bool.ToString(), which gives "True" or
        /// "False".
        /// </summary>
        private void Control_UpdateCallBack_forCtrlEnable(Control ctrl, object obj)
        {
            if (ctrl == null || obj == null) return;

            if (ctrl.InvokeRequired)
            {
                SetTextCallback d = new SetTextCallback(Control_UpdateCallBack_forCtrlEnable);   //建立委派
                this.Invoke(d, new object[] { ctrl, obj });
            }
            else
            {
                ctrl.Enabled = Convert.ToBoolean(obj.ToString());
                this.Refresh();
            }
        }

        #endregion
        /// <summary>
        /// Rescans devices and notifies every editor. The order is: toggle each editor's trigger
        /// between REG+ and REG-, then under TPLock drop entries whose open() now fails, append
        /// every device tpCheckTubePrinter can open, and close all of them. Last, toggle TP++/TP--
        /// in each editor and set b_Print from whether TP is empty.
        /// </summary>
        private void MCU_INIT(string sEvent)
        {
            GarleDor.TubePrinter myTP;

            for (int i = 0; i < MDIED.Length; i++)
            {
                // Each editor's hidden label is found by name anywhere in its control tree.
                // Toggling between two values always changes its Text, so the editor's TextChanged
                // handler runs even when the same message was sent last time.
                Label l_for_Trigger_forMainLoop
                    = MDIED[i].mdi.Controls.Find("l_for_Trigger", true).FirstOrDefault() as Label;
                Control_UpdateCallBack(l_for_Trigger_forMainLoop,
                    l_for_Trigger_forMainLoop.Text == "REG+" ? "REG-" : "REG+");
            }

            // One scan at a time: the start and each USB event (on a WMI thread) run this, and the
            // scans below resize and fill the shared TP array.
            lock (TPLock)
            {
                //先把舊的TP檢查一遍，看看有沒有被拔掉，被拔掉就刪掉
                for (int i = 0; i < TP.Length; i++)
                {
                    // An entry that still opens stays, with bIsOpen true. One that fails is
                    // removed by shifting the later entries down and shrinking the array, and i--
                    // re-examines the entry moved into slot i. For example, with three entries and
                    // slot 1 failing, slot 2 moves to 1, the length becomes 2 and i returns to 1.
                    if (TP[i].tp.open()) TP[i].bIsOpen = true;
                    else //代表被拔掉了，做刪除
                    {
                        for (int j = i + 1; j < TP.Length; j++) TP[j - 1] = TP[j];
                        Array.Resize(ref TP, TP.Length - 1);
                        i--;
                    }
                }

                //偵測新插入的TP
                while ((myTP = tpCheckTubePrinter()) != null)
                {
                    // Grow TP by one and fill the new last slot. Existing entries stay open until
                    // the closing loop, so each further open() must find a device not yet held.
                    int i = TP.Length;
                    Array.Resize(ref TP, TP.Length + 1);
                    TP[i] = new TPInfo();
                    TP[i].tp = myTP;
                    string sMachineCode = TP[i].tp.sGet_Machine_Code();
                    TP[i].tp.Read_Factory_Device_Information();
                    TP[i].sFWID = TP[i].tp.MCU.sFWID;
                    TP[i].sFWVER = TP[i].tp.MCU.sFirmwareVer;
                    TP[i].sPortName = TP[i].tp.PortName;
                    TP[i].sTPSNPR = TP[i].tp.MCU.sPrinterSN;     //1091102
                    // The display string is the serial, two spaces, FW: and the firmware version;
                    // for example serial S1 and version 2.0 give "S1  FW:2.0".
                    TP[i].sTPSNPR_Show = TP[i].sTPSNPR + "  FW:" + TP[i].sFWVER;//1091102   //1110407
                    TP[i].tp.iRead_Machine_Status();//1110707

                    //==裁刀檢查機制Start==

                    if (E_SQL.bOpen)
                    {
                        // A leftover file named after the serial with _CBCHK.txt in the app-data
                        // folder forces a report. Its text is appended in square brackets, and the
                        // file is deleted so the same content is sent only once.
                        string sFilePath = TP_Path.sAppDataPath + "\\" + TP[i].tp.MCU.sTPSNPR + "_CBCHK.txt";
                        string sReplace = "";
                        bool bSendFail = false;
                        if (File.Exists(sFilePath))
                        {
                            bSendFail = true;
                            StreamReader sr = new StreamReader(sFilePath);
                            sReplace = " [" + sr.ReadToEnd() + "]";
                            sr.Close();
                            File.Delete(sFilePath);
                        }

                        string 裁刀 = "Cutting_Board: ";
                        // Bitwise test for Cut_Knife_Error in the initialisation error flags. A
                        // message goes to the database only when that bit is set or a leftover
                        // file was found; a clean [OK] result with no file is not sent.
                        if ((TP[i].tp.MCU.Machine_Status.Initialize_Error_Flag & e_ML_Machine_Status.Cut_Knife_Error) != 0)
                        {
                            bSendFail = true;
                            裁刀 += "[Fail](TE)";
                        }
                        else 裁刀 += "[OK](TE)";
                        裁刀 += sReplace;

                        if (bSendFail)
                            E_SQL.SQL_MSGLOG(裁刀, TP[i].tp.MCU.lMCUIDSN);
                    }
                    //==裁刀檢查機制End==
                    TP[i].tp.iRead_Ribbon_Available_Percent();//1110707

                    TP[i].bIsOpen = true;   //代表被打開
                }
                //統一關掉
                for (int i = 0; i < TP.Length; i++)
                {
                    // Every entry is closed at the end of a scan, so each has bIsOpen false
                    // afterwards and no port stays held between scans.
                    TP[i].tp.close();
                    TP[i].bIsOpen = false;
                }
            }

            // Second round of editor notifications after the list has changed. b_Print is enabled
            // only while at least one device is listed.
            for (int i = 0; i < MDIED.Length; i++)
            {
                Label l_for_Trigger_forMainLoop
                    = MDIED[i].mdi.Controls.Find("l_for_Trigger", true).FirstOrDefault() as Label;
                Control_UpdateCallBack(l_for_Trigger_forMainLoop,
                    l_for_Trigger_forMainLoop.Text == "TP++" ? "TP--" : "TP++");

                Button b_Print_forMainLoop
                    = MDIED[i].mdi.Controls.Find("b_Print", true).FirstOrDefault() as Button;
                //2020110804
                Control_UpdateCallBack_forCtrlEnable(b_Print_forMainLoop,
                    TP.Length == 0 ? false.ToString() : true.ToString());
            }
        }

        private TubePrinter tpCheckTubePrinter()
        {
            // Returns a new TubePrinter that shares this form's Log if its open() succeeds.
            // Otherwise it returns null, which ends MCU_INIT's discovery loop.
            GarleDor.TubePrinter tp = new GarleDor.TubePrinter();
            tp.Log = Log;
            if (tp.open()) return tp;
            else return null;
        }

        private TubePrinter tpCheckVIDPIDPrinter(string sName, string sVIDPID)
        {
            // Returns a fresh TubePrinter when bFullComputerDevicesCOMContainsNameVIDPID reports a
            // match for the name and VID/PID, and null otherwise. The returned object is not
            // opened here.
            GarleDor.TubePrinter tp = new GarleDor.TubePrinter();
            if (tp.bFullComputerDevicesCOMContainsNameVIDPID(sName, sVIDPID)) return tp;
            else return null;
        }

        #region == 編輯視窗 ==
        public static int iEditorCounter_forFileName
        {
            get { return _iEditorCounter_forFileName; }
            set { _iEditorCounter_forFileName = value; }
        }

        private void ToolStripMenuItem_NewEditor_Click(object sender, EventArgs e)
        {
            // The menu command renumbers again after NewEditor; the toolbar button
            // (toolStripButton9) calls NewEditor alone.
            NewEditor();
            UpdateMenuNumbers();
        }

        /// <summary>
        /// Opens an empty editor and then asks it to load sFileName by writing NEW+ or NEW-
        /// followed by the path into its trigger label. The prefix is NEW- only when the label
        /// reads exactly NEW+. Either way the appended path makes the text differ from a fresh
        /// label's, so TextChanged fires.
        /// </summary>
        private void NewEditor(string sFileName)
        {
            NewEditor();
            Label l = MDIED[MDIED.Length - 1].mdi.Controls.Find("l_for_Trigger", true).FirstOrDefault() as Label;
            l.Text = (l.Text == "NEW+" ? "NEW-" : "NEW+") + sFileName;
            UpdateMenuNumbers();
        }

        /// <summary>
        /// Creates an editor child and names it after its index. It gets a default title of today's
        /// date, the counter and .ETB, is shown, and receives a checked entry under the Windows
        /// menu.
        /// </summary>
        private void NewEditor()
        {
            // Writing SVON enables Save and Save As through l_for_Trigger_TextChanged. It fires
            // only if the label held something else, such as SVOF or an RMDI message; otherwise
            // Save keeps its current state.
            l_for_Trigger.Text = "SVON";
            int iIndex = MDIED.Length;
            Array.Resize(ref MDIED, MDIED.Length + 1);
            MDIED[iIndex] = new MDIEditor();
            MDIED[iIndex].mdi = new frm_TP_Editor(this);
            MDIED[iIndex].mdi.MdiParent = this;
            // Name is the array index at creation. Closes shift MDIED without renaming, so later
            // it can differ from the current index, while iToolStripItemIndex stays the stable
            // key.
            MDIED[iIndex].mdi.Name = iIndex.ToString();
            MDIED[iIndex].imdiIndex = iIndex;
            MDIED[iIndex].iToolStripItemIndex = iEditorCounter_forFileName;

            // For example, with counter 3 the title is today's date in yyyyMMdd, a dash, 3 and
            // .ETB. The post-increment hands 4 to the next editor.
            string sNewFileName = DateTime.Now.ToString("yyyyMMdd-") + (iEditorCounter_forFileName++).ToString() + ".ETB";
            MDIED[iIndex].mdi.Text = sNewFileName;
            MDIED[iIndex].mdi.Show();

            // The menu array is grown to match MDIED so the pairing by index holds. Earlier items
            // are unchecked, so only the new editor is marked.
            Array.Resize(ref ToolStripMenuItem_Windows_Edit, MDIED.Length);
            ToolStripMenuItem_Windows_Edit[iIndex] = new ToolStripMenuItem();
            for (int i = 0; i < ToolStripMenuItem_Windows_Edit.Length - 1; i++)
                if (ToolStripMenuItem_Windows_Edit[i].Checked) ToolStripMenuItem_Windows_Edit[i].Checked = false;
            ToolStripMenuItem_Windows_Edit[iIndex].Checked = true;
            ToolStripMenuItem_Windows_Edit[iIndex].Name = MDIED[iIndex].iToolStripItemIndex.ToString();
            ToolStripMenuItem_Windows_Edit[iIndex].Size = new System.Drawing.Size(152, 22);
            // The ampersand makes the first character of the mnemonic the menu access key.
            ToolStripMenuItem_Windows_Edit[iIndex].Text = string.Format("&{0} {1}", MenuMnemonic(iIndex), sNewFileName);
            ToolStripMenuItem_Windows_Edit[iIndex].Click += ToolStripMenuItem_Windows_Edit_Click;
            ToolStripMenuItem_Windows.DropDownItems.Add(ToolStripMenuItem_Windows_Edit[iIndex]);
            UpdateMenuNumbers();
        }

        //視窗選單的快速鍵：1~9、A~Z、a~z，之後為兩個大寫字母
        private static string MenuMnemonic(int index)
        {
            // Worked values: index 0 gives 1, 8 gives 9, 9 gives A, 34 gives Z, 35 gives a, 61
            // gives AA, 62 gives AB and 87 gives BA. For two-letter mnemonics only the first
            // letter is the access key.
            if (index < 9) return (index + 1).ToString();
            if (index < 35) return ((char)('A' + (index - 9))).ToString();
            if (index < 61) return ((char)('a' + (index - 35))).ToString();
            int rest = index - 61;
            return string.Format("{0}{1}", (char)('A' + rest / 26), (char)('A' + rest % 26));
        }

        /// <summary>
        /// Renumbers every Windows entry from its position, so mnemonics stay contiguous after a
        /// close, and refreshes titles from each editor's Text. Math.Min stops indexing at the
        /// shorter array. Close and the three imports are enabled only while an editor exists.
        /// </summary>
        public void UpdateMenuNumbers()
        {
            int count = Math.Min(MDIED.Length, ToolStripMenuItem_Windows_Edit.Length);
            for (int i = 0; i < count; i++)
            {
                ToolStripMenuItem_Windows_Edit[i].Text = string.Format("&{0} {1}", MenuMnemonic(i), MDIED[i].mdi.Text);
            }

            ToolStripMenuItem_Close.Enabled = MDIED.Length > 0;
            ToolStripMenuItem_File_Import1.Enabled = MDIED.Length > 0;
            ToolStripMenuItem_File_Import2.Enabled = MDIED.Length > 0;
            ToolStripMenuItem_File_Import3.Enabled = MDIED.Length > 0;
        }

        /// <summary>
        /// Activates the editor step places away and wraps in both directions; if no editor is
        /// active, it counts from the first. For example, with 3 editors, current 0 and step -1,
        /// the result is (0 - 1 + 3) % 3 = 2. The check mark moves by array index.
        /// </summary>
        private void SwitchEditor(int step)
        {
            if (MDIED.Length == 0) return;

            int current = Array.FindIndex(MDIED, x => x.mdi == ActiveMdiChild);
            if (current == -1) current = 0;

            int next = (current + step + MDIED.Length) % MDIED.Length;
            MDIED[next].mdi.Activate();

            for (int i = 0; i < ToolStripMenuItem_Windows_Edit.Length; i++)
                ToolStripMenuItem_Windows_Edit[i].Checked = i == next;
        }

        /// <summary>
        /// base.OnShown raises Shown first, so frm_Main_Shown has already created the first editor
        /// before the queued files are opened.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            uiReady = true;

            while (pendingFiles.Count > 0)
                OpenFileAtStartup(pendingFiles.Dequeue());
        }

        /// <summary>
        /// Moves the work to the UI thread, then handles each path in turn. A path is queued if the
        /// form is not shown yet, skipped without a message if it does not exist, rejected with a
        /// warning if it has an image extension, and otherwise opened in a new editor. A load
        /// exception is shown in a message box and the next path continues.
        /// </summary>
        public void OpenFileAtStartup(params string[] fileNames)
        {
            if (this.InvokeRequired)
            {
                // Invoke blocks the calling thread until the UI thread has handled all the paths.
                this.Invoke(new MethodInvoker(() => OpenFileAtStartup(fileNames)));
                return;
            }

            foreach (string file in fileNames)
            {
                if (!uiReady)
                {
                    //UI 還沒準備好先排隊
                    pendingFiles.Enqueue(file);
                }
                else if (File.Exists(file))
                {
                    if (IsImageFile(file))
                    {
                        MessageBox.Show(string.Format("圖片檔案不支援：{0}", Path.GetExtension(file)), "開啟檔案失敗", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        try
                        {
                            NewEditor(file);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show("載入檔案失敗：" + file + "\n" + ex.Message, "開檔錯誤");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks the extension only, ignoring case both through ToLower and through the comparer,
        /// so "A.PNG" matches. A path without an extension gives an empty string and counts as not
        /// an image.
        /// </summary>
        private bool IsImageFile(string path)
        {
            string[] imageExtensions = new string[] { ".jpg", ".jpeg", ".png", ".bmp", ".gif", ".tiff", ".ico" };
            string ext = Path.GetExtension(path).ToLower();
            return imageExtensions.Contains(ext, StringComparer.InvariantCultureIgnoreCase);
        }

        private void ToolStripMenuItem_Close_Click(object sender, EventArgs e)
        {
            // Does nothing when no child is active.
            Form activeChild = ActiveMdiChild;
            if (activeChild != null)
            {
                activeChild.Close();
                MDIED = MDIED.Where(f => !object.ReferenceEquals(f, activeChild)).ToArray();
                UpdateMenuNumbers();
            }
        }

        /// <summary>
        /// Moves the check mark to the clicked entry and activates the editor whose
        /// iToolStripItemIndex equals the number in the item's Name. If none matches, nothing is
        /// activated. Convert.ToInt16 accepts Names up to 32767.
        /// </summary>
        private void ToolStripMenuItem_Windows_Edit_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            for (int i = 0; i < ToolStripMenuItem_Windows_Edit.Length; i++)
                if (ToolStripMenuItem_Windows_Edit[i].Checked) ToolStripMenuItem_Windows_Edit[i].Checked = false;
            item.Checked = true;

            int iToolStripItemIndex = Convert.ToInt16(item.Name);
            int iMDI = 0;
            for (; iMDI < MDIED.Length; iMDI++) if (MDIED[iMDI].iToolStripItemIndex == iToolStripItemIndex) break;
            if (iMDI != MDIED.Length) MDIED[iMDI].mdi.Activate();
        }

        /// <summary>
        /// Closes the database first and then saves the window layout. The size is stored only when
        /// the window is not maximised, so a later start restores the last normal size.
        /// </summary>
        private void frm_Main_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (E_SQL.bOpen) E_SQL.close();

            if (WindowState != FormWindowState.Maximized)
                Preference.PF.MainWindowSize = Size;
            Preference.PF.MainWindowState = WindowState;
            Preference.Save();
        }
        #endregion

        /// <summary>
        /// Runs every 1000 ms once Shown enables it. When bKeepAlive fails, the timer is switched
        /// off for good, since only Shown turns it on, and the title is rebuilt; it loses the
        /// tail's last character if bOpen is now false.
        /// </summary>
        private void timer_SQLKeepAlive_Tick(object sender, EventArgs e)
        {
            if (!E_SQL.bKeepAlive())
            {
                timer_SQLKeepAlive.Enabled = false;//1080603因為NEU會秀框框不動故要加此句
                string sState = E_SQL.bOpen ? s_Ver.Right(8) : s_Ver.Right(8).Substring(0, 7);
                this.Text = "Welvitia Printer (" + s_Ver.Substring(0, 10) + sState + ")";
                toolStripStatusLabel1.Text = this.Text; //1080930
            }
        }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            Show_Panel("panel_print");
        }
        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            Show_Panel("panel_setting");
        }

        private void toolStripButton3_Click(object sender, EventArgs e)
        {
            Show_Panel("panel_display");
        }

        private void toolStripButton4_Click(object sender, EventArgs e)
        {
            Show_Panel("panel_column");
        }

        private void toolStripButton5_Click(object sender, EventArgs e)
        {
            // After showing the device panel, the active editor, if any, refreshes its material
            // and size.
            Show_Panel("panel_device");
            //1110317
            frm_TP_Editor frm = frm_TP_Editor.ActiveEditor;
            if (frm != null) frm.Update_MaterialAndSize();
        }
        private void toolStripButton6_Click(object sender, EventArgs e)
        {
            Show_Panel("panel_file");
        }


        /// <summary>
        /// Shows the named panel and hides the other five. Each name is looked up through the whole
        /// control tree, including MDI children, and only the first match is changed. A name
        /// outside the list hides all six, and names that are not found are skipped.
        /// </summary>
        private void Show_Panel(string panelToShowName)
        {
            string[] allPanelNames = new[]
            {
            "panel_print", "panel_setting", "panel_display", "panel_column", "panel_device", "panel_file"
            };

            foreach (var panelName in allPanelNames)
            {
                var panel = this.Controls.Find(panelName, true).FirstOrDefault() as Panel;
                if (panel != null)
                {
                    panel.Visible = (panelName == panelToShowName);
                }
            }
        }

        public ToolStripButton ToolStripButton7 { get { return this.toolStripButton7; } }
        /// <summary>
        /// Loads the symbol table on first use and shows the symbol dialog modally at a fixed
        /// point. It then inserts sSpecChar at the caret of the active editor's current cell, as
        /// long as that cell exists and is not read-only.
        /// </summary>
        private void toolStripButton7_Click(object sender, EventArgs e)
        {
            if (stSpecChar.Length == 0)
            {
                LoadSpecCharFile();
            }

            new frm_SpecChar()
            {
                Text = Zenvorix_Language.sLang("Symbols"),
                FormSize_ref = this,
                StartPosition = FormStartPosition.Manual,
                Location = new System.Drawing.Point(150, 180)
            }.ShowDialog();

            if (!string.IsNullOrEmpty(sSpecChar))
            {
                frm_TP_Editor frm = frm_TP_Editor.ActiveEditor;
                if (frm != null)
                {
                    DataGridView dgv1 = frm.EditorDataGridView;
                    DataGridViewCell cell = dgv1.CurrentCell;
                    if (cell != null && !cell.ReadOnly)
                    {
                        dgv1.BeginEdit(true); // 進入編輯狀態

                        // The inserting code runs only when the editing control is a TextBox, as
                        // it is for text cells.
                        TextBox tb = dgv1.EditingControl as TextBox;
                        if (tb != null)
                        {
                            // The caret ends right after the inserted symbol. For example, caret 3
                            // and a two-character symbol give caret 5.
                            int insertPos = tb.SelectionStart;

                            // 插入到游標位置，保留原文
                            tb.SelectedText = sSpecChar;

                            tb.Focus();
                            tb.Select(insertPos + sSpecChar.Length, 0);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Reads dat/SpecChar.Json relative to the working directory and deserialises an array of
        /// SpecChar. stSpecChar is resized to the array's count and filled with each entry's name
        /// for the current language and its data. A missing file shows a message and leaves the
        /// table as it was.
        /// </summary>
        private void LoadSpecCharFile()
        {
            string sFileNameToOpen;
            StreamReader srFileToOpen = null;
            sFileNameToOpen = "dat/SpecChar.Json";
            if (File.Exists(sFileNameToOpen))
            {
                srFileToOpen = new StreamReader(sFileNameToOpen);
                string jsonStr = srFileToOpen.ReadToEnd();
                srFileToOpen.Close();
                SpecChar[] ss = JsonConvert.DeserializeObject<SpecChar[]>(jsonStr);
                Array.Resize(ref stSpecChar, ss.Count());
                for (int i = 0; i < ss.Count(); i++)
                {
                    // Name is indexed by the language number, so every entry needs names for index
                    // 0, 1 and 2.
                    stSpecChar[i].sName = ss[i].Name[Zenvorix_Language.iLanguage];
                    stSpecChar[i].sSpecChar = ss[i].Data;
                }
            }
            else
            {
                MessageBox.Show("找不到特別符號檔案:SpecChar.Json");
            }
        }
        /// <summary>
        /// Returns true only when the system Fonts folder holds both EUDC.TTE and EUDC.EUF, the dat
        /// folder also holds both, and the installed pair has the expected byte lengths and UTC
        /// last-write date. Installed files without the dat copies show a reinstall message; no
        /// installed files return false with no message.
        /// </summary>
        private bool bCheckbElecSymbol()
        {
            bool b = false;
            DateTime Dt = Convert.ToDateTime("2025/04/09");
            string fontsPath = Environment.GetFolderPath(Environment.SpecialFolder.Fonts) + @"\";
            bool b1 = (File.Exists(fontsPath + "EUDC.TTE") && File.Exists(fontsPath + "EUDC.EUF")) ? true : false;
            if (b1)
            {
                bool b2 = (File.Exists("dat/EUDC.TTE") && File.Exists("dat/EUDC.EUF")) ? true : false;
                if (!b2)
                {
                    MessageBox.Show("電設符號造字檔不存在，請重新安裝軟體後方能使用");
                }
                else
                {
                    FileInfo fiTTE = new FileInfo(fontsPath + "EUDC.TTE");
                    FileInfo fiEUF = new FileInfo(fontsPath + "EUDC.EUF");
                    Int64 lTTELength = fiTTE.Length, lEUFLength = fiEUF.Length;
                    DateTime dtTTE = fiTTE.LastWriteTimeUtc.Date, dtEUF = fiEUF.LastWriteTimeUtc.Date;
                    // Lengths and the date part of the UTC write time are compared exactly with
                    // fixed values; any mismatch leaves the result false.
                    if (lTTELength == 107792 && lEUFLength == 81154 && dtTTE == Dt && dtEUF == Dt)
                    {
                        b = true;
                    }
                    return b;
                }
            }
            return b;
        }

        public ToolStripButton ToolStripButton8 { get { return this.toolStripButton8; } }
        /// <summary>
        /// Inserts a sequence number at the active editor's current cell, which needs row and
        /// column indices of 0 or more. If RowHasSymbolBase reports one already in that row, a
        /// warning is shown and nothing is inserted.
        /// </summary>
        private void toolStripButton8_Click(object sender, EventArgs e)
        {
            frm_TP_Editor frm = frm_TP_Editor.ActiveEditor;
            if (frm != null)
            {
                DataGridView dgv = frm.EditorDataGridView;
                DataGridViewCell currentCell = dgv.CurrentCell;

                if (currentCell != null && currentCell.ColumnIndex >= 0 && currentCell.RowIndex >= 0)
                {
                    int rowIdx = currentCell.RowIndex;
                    int colIdx = currentCell.ColumnIndex;

                    // 檢查這一列是否已經有 SymbolBase
                    if (frm.RowHasSymbolBase(rowIdx, colIdx))
                    {
                        MessageBox.Show("每一列只能插入一個連續數字!", "錯誤", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    dgv.BeginEdit(true);
                    frm.Edit_SeqNum();
                }
            }
        }

        private void toolStripButton9_Click(object sender, EventArgs e)
        {
            NewEditor();
        }

        public ToolStripButton ToolStripButton10 { get { return this.toolStripButton10; } }
        public ToolStripButton ToolStripButton11 { get { return this.toolStripButton11; } }
        private void toolStripButton10_Click(object sender, EventArgs e)
        {
            // Toggles superscript and clears subscript, on both the buttons and the editor. It
            // then attaches a one-shot CellEndEdit handler that resets both buttons and turns
            // superscript off once the edit ends.
            var btn = toolStripButton10;
            var otherBtn = toolStripButton11;

            btn.Checked = !btn.Checked;
            // TS_80 is the checked image and TS_81 the normal one; the subscript button uses TS_90
            // and TS_91 in the same way.
            btn.Image = btn.Checked ? Resources.TS_80 : Resources.TS_81;

            if (btn.Checked)
            {
                otherBtn.Checked = false;
                otherBtn.Image = Resources.TS_91;
            }

            frm_TP_Editor editor = frm_TP_Editor.ActiveEditor;
            if (editor != null)
            {
                editor.ApplySuperscript(btn.Checked);
                editor.ApplySubscript(false);

                DataGridViewCellEventHandler handler = null;
                // The handler removes itself after running. The -= below removes only this new
                // delegate, which is not yet attached, so clicks made before an edit ends each add
                // their own handler.
                handler = (s, args) =>
                {
                    btn.Checked = false;
                    btn.Image = Resources.TS_81;
                    otherBtn.Checked = false;
                    otherBtn.Image = Resources.TS_91;

                    editor.ApplySuperscript(false);
                    editor.EditorDataGridView.CellEndEdit -= handler;
                };
                editor.EditorDataGridView.CellEndEdit -= handler;
                editor.EditorDataGridView.CellEndEdit += handler;
            }
        }

        private void toolStripButton11_Click(object sender, EventArgs e)
        {
            // Mirror of toolStripButton10_Click with the roles of superscript and subscript
            // swapped.
            var btn = toolStripButton11;
            var otherBtn = toolStripButton10;

            btn.Checked = !btn.Checked;
            btn.Image = btn.Checked ? Resources.TS_90 : Resources.TS_91;

            if (btn.Checked)
            {
                otherBtn.Checked = false;
                otherBtn.Image = Resources.TS_81;
            }

            frm_TP_Editor editor = frm_TP_Editor.ActiveEditor;
            if (editor != null)
            {
                editor.ApplySubscript(btn.Checked);
                editor.ApplySuperscript(false);

                DataGridViewCellEventHandler handler = null;
                handler = (s, args) =>
                {
                    btn.Checked = false;
                    btn.Image = Resources.TS_91;

                    otherBtn.Checked = false;
                    otherBtn.Image = Resources.TS_81;

                    editor.ApplySubscript(false);
                    editor.EditorDataGridView.CellEndEdit -= handler;
                };
                editor.EditorDataGridView.CellEndEdit -= handler;
                editor.EditorDataGridView.CellEndEdit += handler;
            }
        }

        private void toolStripButton12_Click(object sender, EventArgs e)
        {
            // Shows the quick print dialog modally; its button is hidden unless frm_Main_Shown
            // made it visible.
            frm_ScanPrint frm = new frm_ScanPrint();
            frm.ShowDialog();
        }

        private void ToolStripMenuItem_TC_Click(object sender, EventArgs e)
        {
            // Does nothing if traditional Chinese is already current. Otherwise it sets index 0,
            // saves and relabels every window, reloads the symbol names in the new language, and
            // rebuilds the recent-files menu so its placeholder is translated.
            if (Zenvorix_Language.iLanguage != 0)
            {
                Zenvorix_Language.iLanguage = 0;
                UpdateLanguage_AllWindows();
                //1080930切換多語系後需重讀 SpecChar 檔
                LoadSpecCharFile();
                UpdateRecentFilesMenu();
            }
        }

        private void ToolStripMenuItem_SC_Click(object sender, EventArgs e)
        {
            // Same steps as ToolStripMenuItem_TC_Click for language index 1.
            if (Zenvorix_Language.iLanguage != 1)
            {
                Zenvorix_Language.iLanguage = 1;
                UpdateLanguage_AllWindows();
                //1080930
                LoadSpecCharFile();
                UpdateRecentFilesMenu();
            }
        }

        private void ToolStripMenuItem_EN_Click(object sender, EventArgs e)
        {
            // Same steps as ToolStripMenuItem_TC_Click for language index 2.
            if (Zenvorix_Language.iLanguage != 2)
            {
                Zenvorix_Language.iLanguage = 2;
                UpdateLanguage_AllWindows();
                //1080930
                LoadSpecCharFile();
                UpdateRecentFilesMenu();
            }
        }

        #region == 嘗試調整各窗體的勾選語言與偏好面板保持一致 ==
        /// <summary>
        /// Saves the choice, relabels this form, then flips LAN+/LAN- in each editor's trigger so
        /// every editor relabels itself.
        /// </summary>
        private void UpdateLanguage_AllWindows()
        {
            //偏好要記住
            Preference.PF.iLanguage = Zenvorix_Language.iLanguage;
            Preference.Save();

            UpdateLanguage();   //主視窗的菜單切換成新語言

            //每個打開的編輯視窗都要Label更改
            for (int i = 0; i < MDIED.Length; i++)
            {
                Label l_for_Trigger = MDIED[i].mdi.Controls.Find("l_for_Trigger", true).FirstOrDefault() as Label;
                l_for_Trigger.Text = (l_for_Trigger.Text == "LAN+" ? "LAN-" : "LAN+");      //強制觸發 TextChanged
            }
        }

        #endregion

        //新增窗體包括讀檔的時候會做的事
        private void l_for_Trigger_Main_TextChanged(object sender, EventArgs e)
        {
            // Texts of five or more characters that start with NEW open a new editor for the path
            // after the fourth character. For example, "NEW+C:\a.ETB" opens C:\a.ETB. Shorter
            // texts, including a bare NEW+, are ignored.
            if (l_for_Trigger_Main.Text.Length > 4)
            {
                if (l_for_Trigger_Main.Text.Substring(0, 3) == "NEW")
                {
                    NewEditor(l_for_Trigger_Main.Text.Substring(4));
                }
            }
        }

        /// <summary>
        /// Dispatches on the first four characters, and the rest of the text is the argument, so
        /// the text needs at least four characters. SVON and SVOF switch Save and Save As.
        /// RMDI&lt;id&gt; removes that Windows entry and its MDIED slot, ACTV&lt;id&gt; moves the
        /// check mark there, and UPDA&lt;id&gt;&lt;&lt;title&gt; retitles the entry.
        /// </summary>
        private void l_for_Trigger_TextChanged(object sender, EventArgs e)
        {
            switch (l_for_Trigger.Text.Substring(0, 4))
            {
                case "SVON": ToolStripMenuItem_File_Save.Enabled = true; ToolStripMenuItem_File_SaveAs.Enabled = true; break;
                case "SVOF": ToolStripMenuItem_File_Save.Enabled = false; ToolStripMenuItem_File_SaveAs.Enabled = false; break;
                case "RMDI":
                    // The id is an editor's iToolStripItemIndex, matched against item Names. The
                    // entry leaves the dropdown first and then both arrays, which are shifted down
                    // one and shrunk; an id with no entry stops after the dropdown step.
                    ToolStripItem removeItem = ToolStripMenuItem_Windows.DropDownItems.Cast<ToolStripItem>().FirstOrDefault(i => i.Name == l_for_Trigger.Text.Substring(4));
                    if (removeItem != null) ToolStripMenuItem_Windows.DropDownItems.Remove(removeItem);
                    int iRMDIIndex_forMenu = Array.FindIndex(ToolStripMenuItem_Windows_Edit, item => item.Name == l_for_Trigger.Text.Substring(4));
                    if (iRMDIIndex_forMenu == -1) break;
                    // The shift uses the menu index for MDIED as well, which relies on the two
                    // arrays being index-aligned.
                    for (int i = iRMDIIndex_forMenu; i < MDIED.Length - 1; i++)
                    {
                        MDIED[i] = MDIED[i + 1]; ToolStripMenuItem_Windows_Edit[i] = ToolStripMenuItem_Windows_Edit[i + 1];
                    }
                    Array.Resize(ref MDIED, MDIED.Length - 1);
                    Array.Resize(ref ToolStripMenuItem_Windows_Edit, ToolStripMenuItem_Windows_Edit.Length - 1);

                    // When the last editor closes, every dropdown item after the first is removed,
                    // separator included, leaving only NewEditor.
                    if (MDIED.Length == 0)//最後ㄧ個子視窗被關閉時
                    {
                        for (int i = 1; ToolStripMenuItem_Windows.DropDownItems.Count > i;)
                            ToolStripMenuItem_Windows.DropDownItems.RemoveAt(ToolStripMenuItem_Windows.DropDownItems.Count - 1);

                        Array.Resize(ref MDIED, 0);
                        Array.Resize(ref ToolStripMenuItem_Windows_Edit, 0);
                    }
                    else UpdateMenuNumbers();
                    break;
                case "ACTV":
                    for (int i = 0; i < ToolStripMenuItem_Windows_Edit.Length; i++) if (ToolStripMenuItem_Windows_Edit[i].Checked) ToolStripMenuItem_Windows_Edit[i].Checked = false;
                    int iSelectedToolStripMenuItem_ModeWindows = 0;
                    for (; iSelectedToolStripMenuItem_ModeWindows < ToolStripMenuItem_Windows_Edit.Length; iSelectedToolStripMenuItem_ModeWindows++) if (ToolStripMenuItem_Windows_Edit[iSelectedToolStripMenuItem_ModeWindows].Name == l_for_Trigger.Text.Substring(4)) break;
                    if (iSelectedToolStripMenuItem_ModeWindows != ToolStripMenuItem_Windows_Edit.Length) ToolStripMenuItem_Windows_Edit[iSelectedToolStripMenuItem_ModeWindows].Checked = true;
                    break;
                case "UPDA":
                    int iUpdateIndex = 0;
                    // The id runs from the fifth character up to the last '<', and the new text
                    // follows that '<'. For example, "UPDA7<3 x.ETB" gives id 7 and text "3
                    // x.ETB"; an unknown id changes nothing.
                    for (; iUpdateIndex < ToolStripMenuItem_Windows_Edit.Length; iUpdateIndex++) if (ToolStripMenuItem_Windows_Edit[iUpdateIndex].Name == l_for_Trigger.Text.Substring(4, l_for_Trigger.Text.LastIndexOf("<") - 4)) break;
                    if (iUpdateIndex != ToolStripMenuItem_Windows_Edit.Length) ToolStripMenuItem_Windows_Edit[iUpdateIndex].Text = l_for_Trigger.Text.Substring(l_for_Trigger.Text.LastIndexOf("<") + 1); break;
            }
        }
        #region == FONT ==
        public ToolStripMenuItem FontMenuItem => this.ToolStripMenuItem_Font;

        private void ToolStripMenuItem_Font_Click(object sender, EventArgs e)
        {
            var frm = this.ActiveMdiChild as frm_TP_Editor;

            if (frm == null)
            {
                MessageBox.Show("請先選擇一個編輯視窗。", "提醒", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // 開啟字型設定對話框
            var frmFont = new frm_Font();
            
            frmFont.FormSize_ref = this;
            frmFont.StartPosition = FormStartPosition.Manual;
            frmFont.Location = new System.Drawing.Point(50, 150);
            
            frmFont.SetEditor(frm);

            //2025.03.25 讀當下列的字型設定
            frmFont.LoadFontFromLine(0);

            if (frmFont.ShowDialog() == DialogResult.OK)
            {
                if (frmFont.IsPCFont)
                {
                    if (frmFont.PCFont_All)
                    {
                        frm.Apply_PCFont_All(
                            frmFont.FontName,
                            frmFont.Bold,
                            frmFont.Italic,
                            frmFont.Inverse
                            );
                    }
                    else if (frmFont.PCFont_Select)
                    {
                        frm.Apply_PCFont_Select(
                            frmFont.FontName,
                            frmFont.Bold,
                            frmFont.Italic,
                            frmFont.Inverse
                            );
                    }
                    else if (frmFont.PCFont_Current)
                    {
                        frm.Apply_PCFont_Current(
                            frmFont.SelectedStyleGroup,
                            frmFont.FontName,
                            frmFont.Bold,
                            frmFont.Italic,
                            frmFont.Inverse
                            );
                    }
                }
                else
                {
                    if (frmFont.BuiltIn_All)
                    {
                        frm.Apply_BuiltIn_All();
                    }
                    else if (frmFont.BuiltIn_Select)
                    {
                        frm.Apply_BuiltIn_Select();
                    }
                    else if (frmFont.BuiltIn_Current)
                    {
                        frm.Apply_BuiltIn_Current(
                            frmFont.SelectedStyleGroup
                            );
                    }
                }
            }
        }
        #endregion

        #region == 圖案條碼 ==
        public ToolStripMenuItem BarCode => this.ToolStripMenuItem_BarCode;
        /// <summary>
        /// A barcode can only go into grid column index 2; any other cell, or no cell, shows a
        /// message. On OK the result goes to HandleBarcodeData, and the cell is put back into edit
        /// and ended so the new value is committed.
        /// </summary>
        private void ToolStripMenuItem_BarCode_Click(object sender, EventArgs e)
        {
            frm_TP_Editor frm = ActiveMdiChild as frm_TP_Editor;
            if (frm == null)
            {
                MessageBox.Show("至少一開啟一個視窗");
                return;
            }
            if (frm.EditorDataGridView.CurrentCell == null || frm.EditorDataGridView.CurrentCell.ColumnIndex != 2)
            {
                MessageBox.Show("目前僅開放第1行文字"); 
            }
            else
            {
                frm.EditorDataGridView.BeginEdit(true);
                using (frm_BarCode frmBarCode = new frm_BarCode(frm.GetCurrentBarcodeSetting()))
                {
                    frmBarCode.FormSize_ref = this;
                    frmBarCode.StartPosition = FormStartPosition.Manual;
                    frmBarCode.Location = new System.Drawing.Point(50, 150);
                    if (frmBarCode.ShowDialog() == DialogResult.OK)//產生條碼
                    {
                        frm.HandleBarcodeData(frmBarCode.Result);
                        frm.EditorDataGridView.CurrentCell = frm.EditorDataGridView.CurrentCell;
                        frm.EditorDataGridView.BeginEdit(true);
                        frm.EditorDataGridView.EndEdit();
                    }
                }
            }
        }
        #endregion

        #region == 插入圖片 ==
        /// <summary>
        /// Opens frm_DropFig with the active editor's pictures and, when a cell is selected, that
        /// row's col_Line1_Text as the last name. On OK the imported pictures go in at the current
        /// row (row 0 with no cell), and each with a path is added to the recent-pictures list.
        /// </summary>
        private void ToolStripMenuItem_Picture_Click(object sender, EventArgs e)
        {
            frm_TP_Editor frm = ActiveMdiChild as frm_TP_Editor;

            if (frm == null)
            {
                MessageBox.Show("至少一開啟一個視窗");
                return;
            }

            //2026.03.13 讀取當下已選擇的圖檔列表給新的DIALOG
            using (frm_DropFig dropfig = new frm_DropFig())
            {
                dropfig.Owner = this;

                dropfig.PreloadedPictures = frm.GetAllPictures();

                //讀取當下選中的圖檔 繼續用上一次的檔名開始計算
                if (frm.EditorDataGridView.CurrentCell != null)
                {
                    int currentRow = frm.EditorDataGridView.CurrentCell.RowIndex;
                    object txt = frm.EditorDataGridView.Rows[currentRow].Cells["col_Line1_Text"].Value;

                    if (txt != null)
                        dropfig.LastSelectedFileName = txt.ToString();
                }

                if (dropfig.ShowDialog() == DialogResult.OK)
                {
                    //插入圖片到表格中
                    List<TempPicture> images = dropfig.ImportedPictures;

                    //INSERT process...
                    int targetRow = 0; // 預設插到第一列
                    if (frm.EditorDataGridView.CurrentCell != null)
                    {
                        targetRow = frm.EditorDataGridView.CurrentCell.RowIndex;
                    }

                    frm.InsertPictures(images, targetRow);

                    foreach (var pic in images)
                        if (!string.IsNullOrEmpty(pic.FullPath))
                            AddRecentPicture(pic.FullPath);
                }
            }
        }
        #endregion
        #region == 2026.03.20 改為統一用MRU關係讀取圖檔 (改為插入圖片時記錄到最近圖片列表)==

        private void LoadRecentPictures()
        {
            // Copies the saved list, so later edits to recentPictures leave Preference's list as
            // it was, then redraws the menu.
            if (Preference.PF.RecentPictures != null)
                recentPictures = new List<string>(Preference.PF.RecentPictures);

            UpdateRecentPictureMenu();
        }

        /// <summary>
        /// Moves the path to the front after removing every copy that differs only in case, trims
        /// the list to MaxRecentPictures and saves at once. For example, with ten entries a new
        /// path drops the oldest, while re-adding entry 5 moves it to the front and drops nothing.
        /// </summary>
        private void AddRecentPicture(string path)
        {
            if (string.IsNullOrEmpty(path)) return;

            // 移除舊位置（如果有）
            for (int i = recentPictures.Count - 1; i >= 0; i--)
            {
                if (string.Compare(recentPictures[i], path, true) == 0)
                {
                    recentPictures.RemoveAt(i);
                }
            }
            // 插到最前（最新）
            recentPictures.Insert(0, path);

            // 控制最大數量
            if (recentPictures.Count > MaxRecentPictures)
                recentPictures.RemoveAt(recentPictures.Count - 1);

            // 存檔
            Preference.PF.RecentPictures = new List<string>(recentPictures);
            Preference.Save();

            // 更新菜單
            UpdateRecentPictureMenu();
        }

        /// <summary>
        /// Rebuilds the submenu from scratch. An empty list shows one disabled item carrying the
        /// submenu's own caption. Otherwise entries read like "1. name.png", with the full path in
        /// Tag for the click and in the tooltip.
        /// </summary>
        private void UpdateRecentPictureMenu()
        {
            ToolStripMenuItem_File_OpenRecentPic.DropDownItems.Clear();

            if (recentPictures.Count == 0)
            {
                // 沒有紀錄時顯示灰色提示
                var emptyItem = new ToolStripMenuItem(Zenvorix_Language.sLang("ToolStripMenuItem_File_OpenRecentPic"))
                {
                    Enabled = false
                };
                ToolStripMenuItem_File_OpenRecentPic.DropDownItems.Add(emptyItem);
            }
            else
            {
                for (int i = 0; i < recentPictures.Count; i++)
                {
                    string fullPath = recentPictures[i];
                    string fileName = Path.GetFileName(fullPath);

                    // 顯示格式： [序號] 檔名
                    string menuText = $"{i + 1}. {fileName}";

                    var item = new ToolStripMenuItem(menuText);
                    item.Tag = fullPath; // 存檔案路徑
                    item.ToolTipText = fullPath; // 滑鼠提示顯示完整路徑
                    item.Click += RecentPicture_Click;

                    ToolStripMenuItem_File_OpenRecentPic.DropDownItems.Add(item);
                }
            }
        }

        /// <summary>
        /// A missing file is reported and every case-insensitive copy of its path is removed, saved
        /// and redrawn. An existing file is imported into the active editor.
        /// </summary>
        private void RecentPicture_Click(object sender, EventArgs e)
        {
            var item = sender as ToolStripMenuItem;
            if (item == null) return;

            string filePath = item.Tag.ToString();
            if (!File.Exists(filePath))
            {
                MessageBox.Show(Zenvorix_Language.sLang("DropFig_Error_5")); //"檔案不存在！");

                //刪除這個路徑
                for (int i = recentPictures.Count - 1; i >= 0; i--)
                {
                    if (string.Compare(recentPictures[i], filePath, true) == 0)
                    {
                        recentPictures.RemoveAt(i);
                    }
                }

                // 存檔
                Preference.PF.RecentPictures = new List<string>(recentPictures);
                Preference.Save();

                // 更新菜單
                UpdateRecentPictureMenu();

                return;
            }

            ImportRecentPicture(filePath);
        }

        /// <summary>
        /// Reads the file, Base64-encodes it into a TempPicture named after the file, and inserts
        /// it at the current row (row 0 with no cell). It then moves the path to the front of the
        /// list. Any failure, including an unreadable file, shows one generic message.
        /// </summary>
        private void ImportRecentPicture(string file)
        {
            frm_TP_Editor frm = ActiveMdiChild as frm_TP_Editor;

            if (frm == null)
            {
                MessageBox.Show(Zenvorix_Language.sLang("Import3_Error_1"));
            }
            else
            {
                try
                {
                    //2026.03.20 改成直接生成 TempPicture
                    byte[] arr = File.ReadAllBytes(@file);
                    string picture = Convert.ToBase64String(arr);

                    TempPicture tp = new TempPicture(Path.GetFileName(@file), picture);

                    List<TempPicture> imageList = new List<TempPicture>();
                    imageList.Add(tp);

                    int targetRow = 0; // 預設
                    if (frm.EditorDataGridView.CurrentCell != null)
                        targetRow = frm.EditorDataGridView.CurrentCell.RowIndex;

                    //執行插入
                    frm.InsertPictures(imageList, targetRow);

                    //再強制一次，讓最新選的排在最前面
                    AddRecentPicture(@file);
                }
                catch
                {
                    MessageBox.Show(Zenvorix_Language.sLang("DropFig_Error_1"));
                }

            }
        }

        #endregion

        #region == 檔案 ==
        /// <summary>
        /// Picks an .ETB or .EMWD file. With no editor open, it opens a new one. If the active
        /// editor's grid has exactly one row, the file is loaded into that editor; otherwise a new
        /// editor is opened. The path is then added to recent files.
        /// </summary>
        private void ToolStripMenuItem_File_Open_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Title = "Select file";
            dialog.InitialDirectory = ".\\";
            dialog.Filter = "Zenvorix|*.ETB;*.EMWD";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                if (MDIED.Length == 0) NewEditor(dialog.FileName);
                else
                {
                    Form f = ActiveMdiChild;
                    DataGridView dgv = f.Controls.Find("dataGridView1", true).FirstOrDefault() as DataGridView;
                    // A grid with a single row is reused for the file instead of opening another
                    // window.
                    if (dgv.RowCount == 1)
                    {
                        Label l = f.Controls.Find("l_for_Trigger", true).FirstOrDefault() as Label;
                        // The prefix flips between NEW- and NEW+ from the label's first four
                        // characters and the path follows, so the text always changes and the
                        // editor's handler runs.
                        l.Text = (l.Text.Substring(0, 4) == "NEW-" ? "NEW+" : "NEW-") + dialog.FileName;
                    }
                    else NewEditor(dialog.FileName);
                }
                AddRecentFile(dialog.FileName);
            }
            UpdateMenuNumbers();
        }

        #region MRU == Recent Files ==

        /// <summary>
        /// Cap used by AddRecentFile's trimming loop.
        /// </summary>
        private const int MaxRecentFiles = 10;

        /// <summary>
        /// Ignores blank or whitespace paths. Otherwise it removes any case-insensitive copy,
        /// inserts the path at the front, trims to ten, saves and redraws. The while loop also
        /// trims a saved list that was already longer than ten.
        /// </summary>
        public void AddRecentFile(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath))
                return;

            // 先移除已存在的同檔（不區分大小寫）
            _recentFiles.RemoveAll(f => string.Equals(f, filePath, StringComparison.OrdinalIgnoreCase));

            // 插到最前面
            _recentFiles.Insert(0, filePath);

            // 限制最多 10 筆
            while (_recentFiles.Count > MaxRecentFiles)
                _recentFiles.RemoveAt(_recentFiles.Count - 1);

            // 存到 Preference
            Preference.PF.RecentFiles = new List<string>(_recentFiles);
            Preference.Save();

            // 更新菜單
            UpdateRecentFilesMenu();
        }



        /// <summary>
        /// Same routing as the Open command: a new editor when none is open, reuse of a one-row
        /// editor, otherwise a new editor. A missing or empty path shows a warning, and the recent
        /// list is left unchanged.
        /// </summary>
        private void OpenFileByPath(string filePath)
        {
            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
            {
                MessageBox.Show("檔案不存在:\n" + filePath, "錯誤", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (MDIED.Length == 0) // 沒有任何開啟的編輯視窗
            {
                NewEditor(filePath);
            }
            else
            {
                Form f = ActiveMdiChild;
                DataGridView dgv = (DataGridView)f.Controls.Find("dataGridView1", true).FirstOrDefault();

                if (dgv.RowCount == 1)
                {
                    Label l = f.Controls.Find("l_for_Trigger", true).FirstOrDefault() as Label;
                    if (l != null)
                    {
                        l.Text = (l.Text.Substring(0, 4) == "NEW-" ? "NEW+" : "NEW-") + filePath;
                    }
                }
                else
                {
                    NewEditor(filePath);
                }
            }
        }

        /// <summary>
        /// Same layout as the picture menu, but the path is kept only in ToolTipText, which
        /// RecentFileItem_Click reads back to open the file.
        /// </summary>
        private void UpdateRecentFilesMenu()
        {
            ToolStripMenuItem_File_OpenRecent.DropDownItems.Clear();

            if (_recentFiles.Count == 0)
            {
                // 沒有紀錄時顯示灰色提示
                var emptyItem = new ToolStripMenuItem(Zenvorix_Language.sLang("ToolStripMenuItem_File_OpenRecent"))
                {
                    Enabled = false
                };
                ToolStripMenuItem_File_OpenRecent.DropDownItems.Add(emptyItem);
            }
            else
            {
                for (int i = 0; i < _recentFiles.Count; i++)
                {
                    string fullPath = _recentFiles[i];
                    string fileName = Path.GetFileName(fullPath);

                    var item = new ToolStripMenuItem($"{i + 1}. {fileName}");
                    item.ToolTipText = fullPath; // 滑鼠提示顯示完整路徑，點選時也用它開檔
                    item.Click += RecentFileItem_Click;

                    ToolStripMenuItem_File_OpenRecent.DropDownItems.Add(item);
                }
            }
        }

        private void RecentFileItem_Click(object sender, EventArgs e)
        {
            var item = sender as ToolStripMenuItem;
            if (item == null) return;

            OpenFileByPath(item.ToolTipText);
        }

        #endregion

        /// <summary>
        /// Asks the active editor to save by flipping its trigger between SAV- and SAV+; the editor
        /// does the saving. The command needs an active child window.
        /// </summary>
        private void ToolStripMenuItem_File_Save_Click(object sender, EventArgs e)
        {
            Form f = ActiveMdiChild;
            Label l = f.Controls.Find("l_for_Trigger", true).FirstOrDefault() as Label;
            l.Text = l.Text.Substring(0, 4) == "SAV-" ? "SAV+" : "SAV-";
        }

        /// <summary>
        /// Save As works the same way with SVA- and SVA+.
        /// </summary>
        private void ToolStripMenuItem_File_SaveAs_Click(object sender, EventArgs e)
        {
            Form f = ActiveMdiChild;
            Label l = f.Controls.Find("l_for_Trigger", true).FirstOrDefault() as Label;
            l.Text = l.Text.Substring(0, 4) == "SVA-" ? "SVA+" : "SVA-";
        }

        /// <summary>
        /// Sends IP1+ or IP1- followed by the chosen path to the active editor. The dialog allows
        /// csv, txt, ETB and ETB.Json files.
        /// </summary>
        private void ToolStripMenuItem_File_Import1_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Title = "Select file";
            dialog.InitialDirectory = ".\\";
            dialog.Filter = "Excel csv;Zenvorix|*.csv;*.txt;*.ETB;*.ETB.Json";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                Form f = ActiveMdiChild;
                Label l = f.Controls.Find("l_for_Trigger", true).FirstOrDefault() as Label;
                l.Text = (l.Text.Substring(0, 4) == "IP1-" ? "IP1+" : "IP1-") + dialog.FileName;
            }
        }

        /// <summary>
        /// Same as Import1 with the IP2 prefix, limited to csv files.
        /// </summary>
        private void ToolStripMenuItem_File_Import2_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Title = "Select file";
            dialog.InitialDirectory = ".\\";
            dialog.Filter = "Excel csv|*.csv";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                Form f = ActiveMdiChild;
                Label l = f.Controls.Find("l_for_Trigger", true).FirstOrDefault() as Label;
                l.Text = (l.Text.Substring(0, 4) == "IP2-" ? "IP2+" : "IP2-") + dialog.FileName;
            }
        }

        #region == 報表匯入 (CSV / Excel 預覽) ==
        /// <summary>
        /// Loads a CSV or Excel file through myETB.FileLoad_CSV_Ver3 into tables keyed by sheet
        /// name. A load error shows the localised message with the exception text and stops. The
        /// preview dialog then controls the import.
        /// </summary>
        private void ToolStripMenuItem_File_Import3_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "CSV or Excel Files|*.csv;*.xls;*.xlsx";
            if (dialog.ShowDialog() != DialogResult.OK) return;

            Dictionary<string, DataTable> sheets;
            try
            {
                if (myETB == null) myETB = new GarleDor.Zenvorix_ETB(new ETB_Path());
                sheets = myETB.FileLoad_CSV_Ver3(dialog.FileName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(Zenvorix_Language.sLang("Import3_Failedtoload") + ex.Message, Zenvorix_Language.sLang("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            ShowPreviewForm(sheets);
        }

        /// <summary>
        /// Builds the dialog, adds its buttons and wires sheet selection to UpdatePreview. Setting
        /// SelectedIndex raises that event and builds the preview; the explicit call rebuilds it
        /// again keeping the ticks just made, and returns at once when there are no sheets.
        /// </summary>
        private void ShowPreviewForm(Dictionary<string, DataTable> sheets)
        {
            ListBox lbSheets;
            DataGridView dgvPreview;
            CheckBox chkAutoSplit, chkIncludeHeader, chkSkipEmptyRows;
            ComboBox cmbSplitSymbol;
            Label lblLineMapping;

            Form previewForm = CreatePreviewWindow(sheets, out lbSheets, out dgvPreview, out chkAutoSplit, out chkIncludeHeader, out chkSkipEmptyRows, out cmbSplitSymbol, out lblLineMapping);
            AddButtonPanel(previewForm, lbSheets, chkAutoSplit, chkIncludeHeader, chkSkipEmptyRows, sheets, dgvPreview, cmbSplitSymbol);

            lbSheets.SelectedIndexChanged += (s, args) =>
                UpdatePreview(lbSheets, dgvPreview, sheets, chkIncludeHeader.Checked, chkAutoSplit, chkSkipEmptyRows.Checked, lblLineMapping);

            if (lbSheets.Items.Count > 0) lbSheets.SelectedIndex = 0;
            UpdatePreview(lbSheets, dgvPreview, sheets, chkIncludeHeader.Checked, chkAutoSplit, chkSkipEmptyRows.Checked, lblLineMapping);

            previewForm.ShowDialog();
        }

        /// <summary>
        /// The top 20% holds the sheet list (30%) next to the options (70%), and the options split
        /// 40/60 between the check boxes and the line-mapping label. The bottom 80% is a read-only
        /// grid with hand-built columns. Controls are returned through out parameters, and the
        /// locals below copy them because lambdas cannot capture out parameters.
        /// </summary>
        private Form CreatePreviewWindow(Dictionary<string, DataTable> sheets, out ListBox lbSheets, out DataGridView dgvPreview, out CheckBox chkAutoSplit, out CheckBox chkIncludeHeader, out CheckBox chkSkipEmptyRows, out ComboBox cmbSplitSymbol, out Label lblLineMapping)
        {
            Form previewForm = new Form()
            {
                Text = Zenvorix_Language.sLang("Import3_Preview"),
                Size = new System.Drawing.Size(1000, 700),
                StartPosition = FormStartPosition.CenterParent
            };

            TableLayoutPanel mainLayout = new TableLayoutPanel() { Dock = DockStyle.Fill, RowCount = 2 };
            mainLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 20f));
            mainLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 80f));
            previewForm.Controls.Add(mainLayout);

            lbSheets = new ListBox() { Dock = DockStyle.Fill, SelectionMode = SelectionMode.One };
            lbSheets.Items.AddRange(sheets.Keys.ToArray());

            chkAutoSplit = new CheckBox() { Text = Zenvorix_Language.sLang("Import3_Newline"), AutoSize = true };
            chkIncludeHeader = new CheckBox() { Text = Zenvorix_Language.sLang("Import3_Headers"), AutoSize = true };
            chkSkipEmptyRows = new CheckBox() { Text = Zenvorix_Language.sLang("Import3_Skipblank"), AutoSize = true };

            // Disabled until auto-split is ticked. Its entries are the literal separators, and the
            // two-character text \n stands for a line break, as mapped in SplitCellText.
            cmbSplitSymbol = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList, Width = 100, Enabled = false };
            cmbSplitSymbol.Items.AddRange(new string[] { "\\n", ",", "=", ":" });
            cmbSplitSymbol.SelectedIndex = 0;

            Label lblLineMappingLocal = new Label() { AutoSize = true, TextAlign = System.Drawing.ContentAlignment.TopLeft };
            lblLineMapping = lblLineMappingLocal;

            TableLayoutPanel optionLayout = new TableLayoutPanel() { Dock = DockStyle.Fill, ColumnCount = 2 };
            optionLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40f));
            optionLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 60f));

            TableLayoutPanel checkLayout = new TableLayoutPanel() { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true };
            checkLayout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            checkLayout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            checkLayout.Controls.Add(chkAutoSplit, 0, 0);
            checkLayout.Controls.Add(cmbSplitSymbol, 1, 0);
            checkLayout.Controls.Add(chkIncludeHeader, 0, 1);
            checkLayout.SetColumnSpan(chkIncludeHeader, 2);
            checkLayout.Controls.Add(chkSkipEmptyRows, 0, 2);
            checkLayout.SetColumnSpan(chkSkipEmptyRows, 2);

            Panel mappingPanel = new Panel() { Dock = DockStyle.Fill, Padding = new Padding(10) };
            lblLineMappingLocal.Dock = DockStyle.Top;
            mappingPanel.Controls.Add(lblLineMappingLocal);

            optionLayout.Controls.Add(checkLayout, 0, 0);
            optionLayout.Controls.Add(mappingPanel, 1, 0);

            TableLayoutPanel topLayout = new TableLayoutPanel() { Dock = DockStyle.Fill, ColumnCount = 2 };
            topLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30f));
            topLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 70f));
            topLayout.Controls.Add(lbSheets, 0, 0);
            topLayout.Controls.Add(optionLayout, 1, 0);
            mainLayout.Controls.Add(topLayout, 0, 0);

            dgvPreview = new DataGridView()
            {
                Dock = DockStyle.Fill,
                SelectionMode = DataGridViewSelectionMode.CellSelect,
                AllowUserToAddRows = false,
                AllowUserToOrderColumns = false,
                ReadOnly = true,
                AutoGenerateColumns = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells
            };
            dgvPreview.DefaultCellStyle.Padding = new Padding(15, 0, 0, 0);
            mainLayout.Controls.Add(dgvPreview, 0, 1);

            ListBox localLbSheets = lbSheets;
            DataGridView localDgvPreview = dgvPreview;
            CheckBox localChkIncludeHeader = chkIncludeHeader;
            CheckBox localChkAutoSplit = chkAutoSplit;
            CheckBox localChkSkipEmptyRows = chkSkipEmptyRows;
            ComboBox localCmbSplitSymbol = cmbSplitSymbol;

            // Changing the header, blank-row or split-symbol option rebuilds the preview. Toggling
            // auto-split only enables or disables the symbol combo.
            localChkIncludeHeader.CheckedChanged += (s, args) =>
                UpdatePreview(localLbSheets, localDgvPreview, sheets, localChkIncludeHeader.Checked, localChkAutoSplit, localChkSkipEmptyRows.Checked, lblLineMappingLocal);
            localChkSkipEmptyRows.CheckedChanged += (s, args) =>
                UpdatePreview(localLbSheets, localDgvPreview, sheets, localChkIncludeHeader.Checked, localChkAutoSplit, localChkSkipEmptyRows.Checked, lblLineMappingLocal);
            localCmbSplitSymbol.SelectedIndexChanged += (s, args) =>
                UpdatePreview(localLbSheets, localDgvPreview, sheets, localChkIncludeHeader.Checked, localChkAutoSplit, localChkSkipEmptyRows.Checked, lblLineMappingLocal);
            localChkAutoSplit.CheckedChanged += (s, args) => localCmbSplitSymbol.Enabled = localChkAutoSplit.Checked;
            // Each time binding finishes, sorting is switched off and rows are numbered from 1 in
            // their headers.
            localDgvPreview.DataBindingComplete += (s, args) => SetRowHeaders(localDgvPreview);
            // Mono hands a click on a column header to no header cell; the grid's header click
            // is passed on to the check box header, as Windows does itself.
            if (Type.GetType("Mono.Runtime") != null)
                localDgvPreview.ColumnHeaderMouseClick += (s, args) =>
                    (localDgvPreview.Columns[args.ColumnIndex].HeaderCell as DataGridViewCheckBoxHeaderCell)?.HeaderMouseClick(args);

            return previewForm;
        }

        private void AddButtonPanel(Form previewForm, ListBox lbSheets, CheckBox chkAutoSplit, CheckBox chkIncludeHeader, CheckBox chkSkipEmptyRows, Dictionary<string, DataTable> sheets, DataGridView dgvPreview, ComboBox cmbSplitSymbol)
        {
            // Right-to-left flow puts Cancel at the far right with Import to its left. Import
            // reads the option states and the selected split symbol at click time.
            FlowLayoutPanel buttonPanel = new FlowLayoutPanel() { Dock = DockStyle.Bottom, Height = 50, FlowDirection = FlowDirection.RightToLeft };

            Button btnCancel = new Button() { Text = Zenvorix_Language.sLang("b_cancel") };
            btnCancel.Click += (sender, e) => previewForm.Close();

            Button btnImport = new Button() { Text = Zenvorix_Language.sLang("Import3") };
            btnImport.Click += (sender, e) =>
                ConfirmImport(lbSheets, chkAutoSplit.Checked, chkIncludeHeader.Checked, chkSkipEmptyRows.Checked, sheets, dgvPreview, previewForm, cmbSplitSymbol.SelectedItem.ToString());

            buttonPanel.Controls.Add(btnCancel);
            buttonPanel.Controls.Add(btnImport);
            previewForm.Controls.Add(buttonPanel);
        }

        /// <summary>
        /// Copies every row into columns named by the localised prefix plus a 1-based number.
        /// Without includeHeader, the first row supplies the names and is removed; blank or DBNull
        /// cells keep the generic name, and repeats get _2, _3 and so on. For example, a first row
        /// of "Name", "Name", "" gives Name, Name_2 and the prefix plus 3.
        /// </summary>
        private DataTable CloneAndRenameColumns(DataTable original, bool includeHeader)
        {
            DataTable result = new DataTable();
            for (int i = 0; i < original.Columns.Count; i++)
                result.Columns.Add(Zenvorix_Language.sLang("Import3_HeaderCheck") + (i + 1));

            foreach (DataRow row in original.Rows)
            {
                DataRow newRow = result.NewRow();
                for (int i = 0; i < original.Columns.Count; i++)
                    newRow[i] = row[i];
                result.Rows.Add(newRow);
            }

            //未勾選標題時，以第一列內容作為欄位名稱
            if (!includeHeader && result.Rows.Count > 0)
            {
                Dictionary<string, int> nameCount = new Dictionary<string, int>();
                for (int i = 0; i < result.Columns.Count; i++)
                {
                    string name;
                    object value = result.Rows[0][i];
                    if (value != null && !string.IsNullOrWhiteSpace(value.ToString())) name = value.ToString();
                    else name = Zenvorix_Language.sLang("Import3_HeaderCheck") + (i + 1);

                    if (!nameCount.ContainsKey(name))
                    {
                        nameCount[name] = 1;
                        result.Columns[i].ColumnName = name;
                    }
                    else
                    {
                        nameCount[name]++;
                        result.Columns[i].ColumnName = name + "_" + nameCount[name];
                    }
                }
                result.Rows.RemoveAt(0);
            }
            return result;
        }

        /// <summary>
        /// Sort arrows would reorder rows away from the numbered headers, so every column is made
        /// not sortable before numbering.
        /// </summary>
        private void SetRowHeaders(DataGridView dgv)
        {
            foreach (DataGridViewColumn column in dgv.Columns) column.SortMode = DataGridViewColumnSortMode.NotSortable;
            for (int i = 0; i < dgv.Rows.Count; i++) dgv.Rows[i].HeaderCell.Value = (i + 1).ToString();
        }

        /// <summary>
        /// Needs an active editor. It rebuilds the table with the preview's header rule and takes
        /// columns in tick order, at most four. Each row becomes four lines: with auto-split, the
        /// first ticked column split by the symbol; otherwise one ticked column per line, padded
        /// with empty strings. Rows with all lines blank are dropped when asked, then the editor
        /// imports the rows and the dialog closes.
        /// </summary>
        private void ConfirmImport(ListBox lbSheets, bool autoSplit, bool includeHeader, bool skipEmptyRows, Dictionary<string, DataTable> sheets, DataGridView dgvPreview, Form previewForm, string splitSymbol)
        {
            frm_TP_Editor editor = frm_TP_Editor.ActiveEditor;
            if (editor == null)
            {
                MessageBox.Show(Zenvorix_Language.sLang("Import3_Error_1"), Zenvorix_Language.sLang("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            string sheetName = lbSheets.SelectedItem.ToString();
            DataTable dt = CloneAndRenameColumns(sheets[sheetName], includeHeader);
            // A sheet with no columns cannot fill any line, so it stops here with a warning.
            if (dt.Columns.Count == 0)
            {
                MessageBox.Show(Zenvorix_Language.sLang("Import3_Error_2"), Zenvorix_Language.sLang("Error"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            //依勾選順序取得欄位
            List<int> selectedCols = new List<int>();
            foreach (DataGridViewCheckBoxHeaderCell cell in DataGridViewCheckBoxHeaderCell.CheckedOrder)
                selectedCols.Add(cell.ColumnIndex);

            if (selectedCols.Count == 0)
            {
                MessageBox.Show("請至少勾選一個欄位才能匯入。", Zenvorix_Language.sLang("Error"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Keeps the four earliest ticks; header clicks already refuse a fifth.
            if (selectedCols.Count > 4) selectedCols = selectedCols.GetRange(0, 4);

            List<List<string>> importRows = new List<List<string>>();
            for (int iRow = 0; iRow < dt.Rows.Count; iRow++)
            {
                DataRow row = dt.Rows[iRow];
                List<string> lines = new List<string>();

                if (autoSplit)
                {
                    int col = selectedCols[0];
                    // A DBNull cell gives an empty string through ToString.
                    string text = row[col] != null ? row[col].ToString() : "";
                    List<string> parts = SplitCellText(text, true, splitSymbol);
                    // The first four parts become the lines; further parts are dropped and missing
                    // ones become empty.
                    for (int iLine = 0; iLine < 4; iLine++) lines.Add(iLine < parts.Count ? parts[iLine] : "");
                }
                else
                {
                    foreach (int col in selectedCols)
                    {
                        string text = row[col] != null ? row[col].ToString() : "";
                        // Without auto-split, SplitCellText returns the text untouched in slot 0,
                        // so lines are not trimmed in this mode.
                        lines.Add(SplitCellText(text, false, splitSymbol)[0]);
                    }
                    while (lines.Count < 4) lines.Add("");
                }

                // With skipEmptyRows, a row whose four lines are all null, empty or whitespace is
                // left out of the import.
                if (skipEmptyRows && lines.All(string.IsNullOrWhiteSpace)) continue;

                importRows.Add(lines);
            }

            editor.ImportData(importRows);
            previewForm.Close();
            UpdateMenuNumbers();
        }

        /// <summary>
        /// Converts CR LF and lone CR to LF, then splits on the chosen symbol; an unknown symbol
        /// leaves the text whole. In auto-split mode it always returns exactly four trimmed
        /// strings. For example, "a, b,c,d,e" with "," gives a, b, c, d, and e is dropped.
        /// </summary>
        private List<string> SplitCellText(string text, bool autoSplit, string splitSymbol)
        {
            if (!autoSplit) return new List<string>() { text, "", "", "" };

            text = text.Replace("\r\n", "\n").Replace("\r", "\n");

            string[] parts;
            switch (splitSymbol)
            {
                case "\\n": parts = text.Split(new string[] { "\n" }, StringSplitOptions.None); break;
                case ",": parts = text.Split(new char[] { ',' }, StringSplitOptions.None); break;
                case "=": parts = text.Split(new char[] { '=' }, StringSplitOptions.None); break;
                case ":": parts = text.Split(new char[] { ':' }, StringSplitOptions.None); break;
                default: parts = new string[] { text }; break;
            }

            List<string> result = new List<string>();
            for (int i = 0; i < 4; i++) result.Add(i < parts.Length ? parts[i].Trim() : "");
            return result;
        }

        /// <summary>
        /// Skipped while another update runs or when no sheet is selected. Header ticks are read
        /// from the current grid before it is cleared, so a column with the same name keeps its
        /// tick when options change. A new sheet with matching column names inherits those ticks
        /// too.
        /// </summary>
        private void UpdatePreview(ListBox lbSheets, DataGridView dgvPreview, Dictionary<string, DataTable> sheets, bool includeHeader, CheckBox chkAutoSplit, bool skipEmptyRows, Label lblLineMapping)
        {
            if (_isUpdatingPreview) return;
            if (lbSheets.SelectedItem == null) return;

            _isUpdatingPreview = true;
            try
            {
                string sheetName = lbSheets.SelectedItem.ToString();
                ResetCheckedOrderIfSheetChanged(sheetName);
                Dictionary<string, bool> headerState = GetHeaderCheckedState(dgvPreview);
                DataTable dtPreview = BuildPreviewDataTable(sheets[sheetName], includeHeader, skipEmptyRows);
                RebuildDataGridView(dgvPreview, dtPreview, headerState, chkAutoSplit, lblLineMapping);
            }
            finally
            {
                _isUpdatingPreview = false;
            }
        }

        private void ResetCheckedOrderIfSheetChanged(string sheetName)
        {
            // Any sheet change, including the first preview, clears the static tick order.
            if (_lastSheetName != sheetName)
            {
                DataGridViewCheckBoxHeaderCell.CheckedOrder.Clear();
                _lastSheetName = sheetName;
            }
        }

        /// <summary>
        /// Ticks are keyed by column Name, which is the generated or first-row name from
        /// CloneAndRenameColumns.
        /// </summary>
        private Dictionary<string, bool> GetHeaderCheckedState(DataGridView dgv)
        {
            Dictionary<string, bool> state = new Dictionary<string, bool>();
            foreach (DataGridViewColumn column in dgv.Columns)
            {
                DataGridViewCheckBoxHeaderCell headerCell = column.HeaderCell as DataGridViewCheckBoxHeaderCell;
                if (headerCell != null)
                    state[column.Name] = headerCell.Checked;
            }
            return state;
        }

        /// <summary>
        /// With skipEmptyRows, removes rows in which every cell is null, DBNull or whitespace. It
        /// walks backwards so a removal does not shift an unchecked row into an index already
        /// passed.
        /// </summary>
        private DataTable BuildPreviewDataTable(DataTable source, bool includeHeader, bool skipEmptyRows)
        {
            DataTable dtPreview = CloneAndRenameColumns(source, includeHeader);
            if (skipEmptyRows)
            {
                for (int iRow = dtPreview.Rows.Count - 1; iRow >= 0; iRow--)
                {
                    bool bEmpty = true;
                    for (int iCol = 0; iCol < dtPreview.Columns.Count; iCol++)
                    {
                        object value = dtPreview.Rows[iRow][iCol];
                        if (value != null && !string.IsNullOrWhiteSpace(value.ToString()))
                        {
                            bEmpty = false;
                            break;
                        }
                    }
                    if (bEmpty) dtPreview.Rows.RemoveAt(iRow);
                }
            }
            return dtPreview;
        }

        /// <summary>
        /// Clears the columns, the binding and the static tick order, then adds one text column
        /// with a checkbox header per table column. A column keeps its earlier tick by name, and a
        /// new column is ticked only if it comes first. Ticked headers join CheckedOrder left to
        /// right, so a rebuild replaces click order with column order.
        /// </summary>
        private void RebuildDataGridView(DataGridView dgv, DataTable dtPreview, Dictionary<string, bool> headerState, CheckBox chkAutoSplit, Label lblLineMapping)
        {
            dgv.Columns.Clear();
            dgv.DataSource = null;
            DataGridViewCheckBoxHeaderCell.CheckedOrder.Clear();

            // After any header click, auto-split stays enabled only while at most one column is
            // ticked, and the mapping label is refreshed.
            EventHandler headerCheckedChanged = (s, args) =>
            {
                int checkedCount = 0;
                foreach (DataGridViewColumn dgvColumn in dgv.Columns)
                {
                    DataGridViewCheckBoxHeaderCell cell = dgvColumn.HeaderCell as DataGridViewCheckBoxHeaderCell;
                    if (cell != null && cell.Checked) checkedCount++;
                }
                chkAutoSplit.Enabled = checkedCount <= 1;
                UpdateLineMappingLabel(dgv, lblLineMapping);
            };

            for (int i = 0; i < dtPreview.Columns.Count; i++)
            {
                DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
                column.DataPropertyName = dtPreview.Columns[i].ColumnName;
                column.Name = dtPreview.Columns[i].ColumnName;
                column.SortMode = DataGridViewColumnSortMode.NotSortable;

                DataGridViewCheckBoxHeaderCell headerCell = new DataGridViewCheckBoxHeaderCell();
                headerCell.AutoSplitCheckBox = chkAutoSplit;
                if (headerState.ContainsKey(column.Name)) headerCell.Checked = headerState[column.Name];
                else headerCell.Checked = i == 0;
                if (headerCell.Checked) DataGridViewCheckBoxHeaderCell.CheckedOrder.Add(headerCell);
                headerCell.CheckedChanged += headerCheckedChanged;

                column.HeaderCell = headerCell;
                column.HeaderText = dtPreview.Columns[i].ColumnName;
                dgv.Columns.Add(column);
            }

            chkAutoSplit.Enabled = DataGridViewCheckBoxHeaderCell.CheckedOrder.Count <= 1;
            // Bound after the columns exist. AutoGenerateColumns is false, so only the hand-built
            // columns appear and each takes its values through DataPropertyName.
            dgv.DataSource = dtPreview;
            // Mono sizes DisplayedCells columns before the grid is shown, to a few pixels, and
            // measures cells without their padding; the columns are sized to the bound cells here.
            dgv.AutoResizeColumns();
            // Padding.Horizontal is 15 here, the left padding of 15 plus a right padding of 0.
            foreach (DataGridViewColumn column in dgv.Columns) column.Width += dgv.DefaultCellStyle.Padding.Horizontal;
            SetRowHeaders(dgv);
            UpdateLineMappingLabel(dgv, lblLineMapping);
        }

        /// <summary>
        /// Lists ticked headers in tick order, numbered from 1. With none ticked it shows a fixed
        /// message.
        /// </summary>
        private void UpdateLineMappingLabel(DataGridView dgvPreview, Label lblLineMapping)
        {
            List<string> checkedHeaders = new List<string>();
            foreach (DataGridViewCheckBoxHeaderCell cell in DataGridViewCheckBoxHeaderCell.CheckedOrder)
            {
                if (cell.Checked)
                    checkedHeaders.Add(dgvPreview.Columns[cell.ColumnIndex].HeaderText);
            }

            if (checkedHeaders.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("欄位對應顯示:");
                for (int i = 0; i < checkedHeaders.Count; i++)
                    sb.AppendLine(string.Format("{0}. {1}", i + 1, checkedHeaders[i]));
                lblLineMapping.Text = sb.ToString();
            }
            else
            {
                lblLineMapping.Text = "未選擇欄位";
            }
        }
        #endregion

        private void ToolStripMenuItem_Print_Click(object sender, EventArgs e)
        {
            // Same action as toolStripButton1: shows the print panel.
            Show_Panel("panel_print");
        }

        private void ToolStripMenuItem_Preference_Click(object sender, EventArgs e)
        {
            // Shown modeless but topmost, with the main form disabled until it closes. The user
            // cannot reach the main form meanwhile, while this method returns at once.
            frm_Preference frm = new frm_Preference();
            frm.TopMost = true;
            frm.FormClosed += (s, args) => { this.Enabled = true; };
            frm.Show();
            this.Enabled = false;
        }

        private void ToolStripMenuItem_Exit_Click(object sender, EventArgs e)
        {
            // Application.Exit raises FormClosing for open forms, so frm_Main_FormClosing still
            // closes the database and saves the window layout.
            Application.Exit();
        }

        #endregion

        #region == 幫助 ==
        private void ToolStripMenuItem_Help_Users_manual_Click(object sender, EventArgs e)
        {
            // Opens the manual for the current language with its associated program; e.g. language
            // 2 opens "RensaRel_user manual_2.pdf" from the data folder.
            new Process() { StartInfo = { FileName = TP_Path.sdatPath + "RensaRel_user manual_" + Zenvorix_Language.iLanguage + ".pdf" } }.Start();
        }

        private void ToolStripMenuItem_Help_Change_Log_Click(object sender, EventArgs e)
        {
            // Opens the change log for the current language with its associated program; for
            // example, language 1 opens ChangeLog_1.txt from sdatPath.
            string sFile = TP_Path.sdatPath + "ChangeLog_" + Zenvorix_Language.iLanguage + ".txt";
            new Process() { StartInfo = { FileName = sFile } }.Start();
        }

        private void ToolStripMenuItem_Help_About_Click(object sender, EventArgs e)
        {
            // Same disable-until-closed pattern as the Preference window, with a localised title.
            frm_About frm = new frm_About();
            frm.TopMost = true;
            frm.FormSize_ref = this;
            frm.FormClosed += (s, args) => { this.Enabled = true; };
            frm.Text = Zenvorix_Language.sLang("Title_About");
            frm.Show();
            this.Enabled = false;
        }

        private void ToolStripMenuItem_Help_TP_Info_Click(object sender, EventArgs e)
        {
            // Same pattern as About, but centred on its parent.
            frm_TP_Info frm = new frm_TP_Info();
            frm.TopMost = true;
            frm.FormSize_ref = this;
            frm.FormClosed += (s, args) => { this.Enabled = true; };
            frm.Text = Zenvorix_Language.sLang("Title_TP_Info");
            frm.StartPosition = FormStartPosition.CenterParent;
            frm.Show();
            this.Enabled = false;
        }
        #endregion

        //欄位標題上帶勾選框的儲存格，記錄勾選順序
        public class DataGridViewCheckBoxHeaderCell : DataGridViewColumnHeaderCell
        {
            /// <summary>
            /// Shared by every header cell in the process, so it reflects only the grid built last.
            /// UpdatePreview and RebuildDataGridView clear it.
            /// </summary>
            public static List<DataGridViewCheckBoxHeaderCell> CheckedOrder = new List<DataGridViewCheckBoxHeaderCell>();

            private bool _checked = false;

            /// <summary>
            /// Auto-split check box of the preview; a click that would leave more than one column
            /// ticked unchecks it, since splitting reads one column.
            /// </summary>
            public CheckBox AutoSplitCheckBox { get; set; }

            /// <summary>
            /// Setting this only stores the value and repaints the column. CheckedOrder and
            /// CheckedChanged are updated by clicks alone.
            /// </summary>
            public bool Checked
            {
                get { return _checked; }
                set
                {
                    _checked = value;
                    if (this.DataGridView != null) this.DataGridView.InvalidateColumn(this.ColumnIndex);
                }
            }

            public event EventHandler CheckedChanged;

            /// <summary>
            /// Counts the ticked headers first and refuses a fifth tick with a message. Ticking
            /// while another is ticked clears auto-split, and so does any click when more than one
            /// was ticked. Any click on the header toggles, not only a click on the drawn box. For
            /// example, with two ticked, ticking a third clears auto-split.
            /// </summary>
            protected override void OnMouseClick(DataGridViewCellMouseEventArgs e)
            {
                int checkedCount = 0;
                for (int i = 0; i < this.DataGridView.Columns.Count; i++)
                {
                    DataGridViewCheckBoxHeaderCell cell = this.DataGridView.Columns[i].HeaderCell as DataGridViewCheckBoxHeaderCell;
                    if (cell != null && cell.Checked) checkedCount++;
                }

                if (!Checked && checkedCount >= 4)
                {
                    MessageBox.Show("最多只能勾選4個欄位", Zenvorix_Language.sLang("Error"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                if (AutoSplitCheckBox != null && !Checked && checkedCount >= 1)
                    AutoSplitCheckBox.Checked = false;

                Checked = !Checked;

                if (Checked)
                {
                    if (!CheckedOrder.Contains(this)) CheckedOrder.Add(this);
                }
                else
                {
                    if (CheckedOrder.Contains(this)) CheckedOrder.Remove(this);
                }

                if (AutoSplitCheckBox != null && checkedCount > 1)
                    AutoSplitCheckBox.Checked = false;

                if (this.DataGridView != null) this.DataGridView.InvalidateColumn(this.ColumnIndex);
                CheckedChanged?.Invoke(this, EventArgs.Empty);
                base.OnMouseClick(e);
            }

            /// <summary>
            /// A click on the header that the grid passed on itself (Mono).
            /// </summary>
            public void HeaderMouseClick(DataGridViewCellMouseEventArgs e)
            {
                OnMouseClick(e);
            }

            /// <summary>
            /// Draws the normal header, then a 15-pixel check box 5 pixels from the left edge,
            /// centred vertically. For example, a 30-pixel-high header puts the box at Y + 7.
            /// </summary>
            protected override void Paint(System.Drawing.Graphics graphics, System.Drawing.Rectangle clipBounds, System.Drawing.Rectangle cellBounds, int rowIndex, DataGridViewElementStates dataGridViewElementState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, dataGridViewElementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);

                int boxSize = 15;
                System.Drawing.Rectangle box = new System.Drawing.Rectangle(cellBounds.X + 5, cellBounds.Y + (cellBounds.Height - boxSize) / 2, boxSize, boxSize);
                ControlPaint.DrawCheckBox(graphics, box, _checked ? ButtonState.Checked : ButtonState.Normal);
            }
        }

        /// <summary>
        /// One symbol entry: the text inserted into a cell and its name in the current language,
        /// filled by LoadSpecCharFile.
        /// </summary>
        public struct struct_SpecChar
        {
            public string sSpecChar;
            public string sName;
        }
    }
}
