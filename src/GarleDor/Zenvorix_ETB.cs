/*
 * Holds the state of one ETB document editor: the file contents in FI, the working data in Data,
 * font info, and handles to the editor form's controls, which it finds by name. The constructors
 * run Initial(), which creates empty data and reads the shared print-size table into
 * RensaRel.frm_Main.TP_Core. Initial(Form) binds the controls and fills the grid, and it must run
 * before any load or import. FileLoad_Json and FileImport read a file into FI, convert it into
 * Data, refill the grid and recalculate, marking the grid as loading in between. The class also
 * declares bindings to a native USB library.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using TellaZo;
using SolvaTo;
using RensaRel;
using ExtensionMethods;
using Microsoft.VisualBasic;
using Newtonsoft.Json;

namespace GarleDor
{
    public partial class Zenvorix_ETB
    {
        public const int MAX_LINE = 6;
        private const int MIN_BARCODE1D_FACTOR = 2;

        /// <summary>
        /// sdatPath is joined to file names by plain string concatenation, so it must end with a
        /// directory separator for PrintSize.Json and the font data to be found.
        /// </summary>
        public ETB_Path TP_Path;



   /// <summary>
   /// These entry points are bound by name in Zenvorix_usb.dll with Cdecl. The device handle is
   /// passed around as a 32-bit uint.
   /// </summary>
   [DllImport(DllFilePath, EntryPoint = "main_", CallingConvention = CallingConvention.Cdecl)]
        public static extern int main_();
        [DllImport(DllFilePath, EntryPoint = "Zenvorix_libusb_open_device_with_vid_pid", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint Zenvorix_libusb_open_device_with_vid_pid(ushort vid, ushort pid);
        [DllImport(DllFilePath, EntryPoint = "Zenvorix_libusb_close", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Zenvorix_libusb_close(uint handle);
        [DllImport(DllFilePath, EntryPoint = "Zenvorix_libusb_bulk_transfer", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Zenvorix_libusb_bulk_transfer(uint handle, byte[] buff, int length);
        private const string DllFilePath = "Zenvorix_usb.dll";



        
        
        /// <summary>
        /// FileLoad_Json and FileImport set this to FileLoading while they rebuild the grid and set
        /// it back to NONE afterwards. An exception in between leaves it at FileLoading.
        /// </summary>
        private RowsAddedMode _RowsAddedMode = RowsAddedMode.NONE;
        //*******************************************************************************************************************************************************


        // File path.

        public bool bDataChange_For_Save = false;
        /// <summary>
        /// FileLoad_Json sets this together with sFilePath, and the two are joined again for the
        /// window title, so sFilePath keeps its trailing separator.
        /// </summary>
        public string sFileName = "";
        public string sFilePath = "";

        //*******************************************************************************************************************************************************

        private string[] sLS_ORG = {"0.00 mm", "0.25 mm", "0.50 mm", "0.75 mm", "CharSpace_Foreign"};
        /// <summary>
        /// These are filled by the language lookup when the object is constructed, so the language
        /// table must be loaded before any editor is made. Each entry matches sLS_ORG at the same
        /// index, so the two arrays must keep the same order and length.
        /// </summary>
        private string[] sLS = {Zenvorix_Language.sLang("0.00 mm"), Zenvorix_Language.sLang("0.25 mm"), Zenvorix_Language.sLang("0.50 mm"), Zenvorix_Language.sLang("0.75 mm"), Zenvorix_Language.sLang("CharSpace_Foreign")};

        private string[] sCW_ORG = {"75%", "100%", "150%"};
        /// <summary>
        /// Index-matched with sCW_ORG: index 1 is the localized text for "100%".
        /// </summary>
        private string[] sCW = {Zenvorix_Language.sLang("75%"), Zenvorix_Language.sLang("100%"), Zenvorix_Language.sLang("150%")};

        private string[] sHV_ORG = {"CharHV_Horizontal", "CharHV_VerticalType1", "CharHV_VerticalType2"};
        /// <summary>
        /// Index-matched with sHV_ORG, in the same way as sLS and sCW.
        /// </summary>
        private string[] sHV = {Zenvorix_Language.sLang("CharHV_Horizontal"), Zenvorix_Language.sLang("CharHV_VerticalType1"), Zenvorix_Language.sLang("CharHV_VerticalType2")};

        private string[] sFT_ORG =
        {
            "FrameType_None", "FrameType_UnderLine", "FrameType_Square", "FrameType_Roundedbox",
            "FrameType_CutCornerBox", "FrameType_DoubleArrowFrame", "FrameType_RightArrowBox", "FrameType_LeftArrowBox"
        };
        
        /// <summary>
        /// Index-matched with sFT_ORG; all eight entries must stay in the same order in both
        /// arrays.
        /// </summary>
        private string[] sFT =
        {
            Zenvorix_Language.sLang("FrameType_None"), Zenvorix_Language.sLang("FrameType_UnderLine"), Zenvorix_Language.sLang("FrameType_Square"), Zenvorix_Language.sLang("FrameType_Roundedbox"),
            Zenvorix_Language.sLang("FrameType_CutCornerBox"), Zenvorix_Language.sLang("FrameType_DoubleArrowFrame"), Zenvorix_Language.sLang("FrameType_RightArrowBox"), Zenvorix_Language.sLang("FrameType_LeftArrowBox")
        };
        //*******************************************************************************************************************************************************
        public PR_Segment[] PR_Segment_inETB;
        private DataGridView dataGridView1;
        private ComboBox cb_Material;
        private ComboBox cb_MTSize;
        private ComboBox cb_SegMark;
        private ComboBox cb_69Style;
        private ComboBox cb_IJStyle;
        private ComboBox cb_Align;
        private ComboBox cb_PRPriority;
        private ComboBox cb_Core;
        private PictureBox p_Background;
        private PictureBox p_Bitmap;
        private double dCalc_TTL_PRLength_mmd10_Acc = 0;
        private double dCalc_TTL_PRLength_mmd10_Acc_Comp = 0;
        private uint lCalc_TTL_PRLength_px_Acc_Comp_Priv = 0;
        private uint lCalc_TTL_PRLength_px_Acc_Comp = 0;
        private Panel panel_device_control;
        private Panel panel_print;
        private RadioButton r_print_all;
        private RadioButton r_print_range;
        private RadioButton r_print_checked;
        private Label l_PerSet2;
        private Label l_Total2;
        private TextBox t_start;
        private TextBox t_end;
        private TextBox t_Sets;


        private CheckBox c_NoFCBetweenSet;

        private int i_SetCtr = 0;
        private int i_Setinput = 0;
        private TextBox t_Compensation;

        private Label l_Available;
        private Label l_Available2;

        private Panel panel_printing;
        private Button b_Print_Stop;
        private Button b_Print_Pause;
        private ProgressBar progressBar_Print;
        private Label l_Print_Progress;
        private Label l_Print_MTMS;
        private Label l_Print_Error_Status;

        private ComboBox c_Line1_CharWidth;
        private ComboBox c_Line2_CharWidth;
        private ComboBox c_Line3_CharWidth;
        private ComboBox c_Line4_CharWidth;
        private ComboBox c_Line1_CharSpace;
        private ComboBox c_Line2_CharSpace;
        private ComboBox c_Line3_CharSpace;
        private ComboBox c_Line4_CharSpace;
        private ComboBox col_CharHV;

        private ComboBox col_FrameType;
        private FI_Set _FI;

        public FI_Set FI
        {
            get { return _FI; }
            set { _FI = value; }
        }

        /// <summary>
        /// Working form of the document, built from FI by the FI_2_Data conversions and shown in
        /// the grid.
        /// </summary>
        private Data_Set _Data;

        public Data_Set Data
        {
            get { return _Data; }
            set { _Data = value; }
        }

        private FontFileInfo _FontFileInfo;

        public FontFileInfo FontFileInfo
        {
            get { return _FontFileInfo; }
            set { _FontFileInfo = value; }
        }

        private Form _frm_TP_Editor;

        public Form frm_TP_Editor
        {
            get { return _frm_TP_Editor; }
            set { _frm_TP_Editor = value; }
        }

        private Form _frm_Main_Control;

        public Form frm_Main_Control
        {
            get { return _frm_Main_Control; }
            set { _frm_Main_Control = value; }
        }

        private Set_Length Set_Length = null;

        /// <summary>
        /// Entry i has only bit i set (1 &lt;&lt; i), least significant bit first: bit_mask[3] is
        /// 8.
        /// </summary>
        private byte[] bit_mask = {1, 2, 4, 8, 16, 32, 64, 128};

        public RowsAddedMode RowsAddedMode
        {
            get { return _RowsAddedMode; }
            set { _RowsAddedMode = value; }
        }

        /// <summary>
        /// Reverse order of bit_mask, most significant bit first: bit_maskR[3] is 16 and
        /// bit_maskR[0] is 128.
        /// </summary>
        private byte[] bit_maskR = {128, 64, 32, 16, 8, 4, 2, 1};
        public double dComp_Ratio = 0;
        public bool b_GenSegBitmap_Running = false;

        /// <summary>
        /// The given paths are used at once: Initial() reads PrintSize.Json and the font data from
        /// Path.sdatPath.
        /// </summary>
        public Zenvorix_ETB(ETB_Path Path)
        {
            TP_Path = Path;
            Initial();
        }

        /// <summary>
        /// Uses the default ETB_Path values for every file location.
        /// </summary>
        public Zenvorix_ETB()
        {
            TP_Path = new ETB_Path();
            Initial();
        }

        /// <summary>
        /// Runs in a fixed order: fresh FI and Data, font info from the data path, an empty segment
        /// array, then the print-size table.
        /// </summary>
        private void Initial()
        {
            FI = new FI_Set();
            Data = new Data_Set();
            // TP_Path must be set before this runs; the parameterless constructor sets the default
            // paths.
            FontFileInfo = new FontFileInfo(TP_Path.sdatPath);

            // An empty array rather than null, so FileLoad_Json can read Data.dSeg.Length and sees
            // 0 for a new editor.
            Data.dSeg = new Data_Seg[0];

            TP_Core_PrintSize_Read();
        }

        /// <summary>
        /// Binds this object to an editor form. It must run before FileLoad_Json, FileImport or
        /// Set___iPXHeight can use the controls.
        /// </summary>
        public void Initial(Form form)
        {
            frm_TP_Editor = form;
            // FileLoad_Json and UpdateToolStripMenuItem search this parent form for their trigger
            // labels.
            frm_Main_Control = frm_TP_Editor.MdiParent;


            // Find with true searches controls nested inside panels too; FirstOrDefault with as
            // leaves the field null when no control has that name or its type differs, instead of
            // throwing.
            cb_Material = frm_TP_Editor.Controls.Find("cb_Material", true).FirstOrDefault() as ComboBox;
            // The field cb_MTSize is bound to the control named "cb_Size", not to one named after
            // the field.
            cb_MTSize = frm_TP_Editor.Controls.Find("cb_Size", true).FirstOrDefault() as ComboBox;
            cb_SegMark = frm_TP_Editor.Controls.Find("cb_SegMark", true).FirstOrDefault() as ComboBox;
            cb_69Style = frm_TP_Editor.Controls.Find("cb_69Style", true).FirstOrDefault() as ComboBox;
            cb_IJStyle = frm_TP_Editor.Controls.Find("cb_IJStyle", true).FirstOrDefault() as ComboBox;
            cb_Align = frm_TP_Editor.Controls.Find("cb_Align", true).FirstOrDefault() as ComboBox;
            cb_PRPriority = frm_TP_Editor.Controls.Find("cb_PRPriority", true).FirstOrDefault() as ComboBox;
            cb_Core = frm_TP_Editor.Controls.Find("cb_Core", true).FirstOrDefault() as ComboBox;
            dataGridView1 = frm_TP_Editor.Controls.Find("dataGridView1", true).FirstOrDefault() as DataGridView;
            p_Background = frm_TP_Editor.Controls.Find("p_Background", true).FirstOrDefault() as PictureBox;
            p_Bitmap = frm_TP_Editor.Controls.Find("p_Bitmap", true).FirstOrDefault() as PictureBox;

            panel_device_control = frm_TP_Editor.Controls.Find("panel_device_control", true).FirstOrDefault() as Panel;
            panel_print = frm_TP_Editor.Controls.Find("panel_print", true).FirstOrDefault() as Panel;
            r_print_all = frm_TP_Editor.Controls.Find("r_print_all", true).FirstOrDefault() as RadioButton;
            r_print_range = frm_TP_Editor.Controls.Find("r_print_range", true).FirstOrDefault() as RadioButton;
            r_print_checked = frm_TP_Editor.Controls.Find("r_print_checked", true).FirstOrDefault() as RadioButton;
            l_PerSet2 = frm_TP_Editor.Controls.Find("l_PerSet2", true).FirstOrDefault() as Label;
            l_Total2 = frm_TP_Editor.Controls.Find("l_Total2", true).FirstOrDefault() as Label;
            t_start = frm_TP_Editor.Controls.Find("t_start", true).FirstOrDefault() as TextBox;
            t_end = frm_TP_Editor.Controls.Find("t_end", true).FirstOrDefault() as TextBox;
            t_Sets = frm_TP_Editor.Controls.Find("t_Sets", true).FirstOrDefault() as TextBox;
            c_NoFCBetweenSet = frm_TP_Editor.Controls.Find("c_NoFCBetweenSet", true).FirstOrDefault() as CheckBox;
            // t_Compensation and the other print-panel controls are bound in the same way.
            t_Compensation = frm_TP_Editor.Controls.Find("t_Compensation", true).FirstOrDefault() as TextBox;

            l_Available = frm_TP_Editor.Controls.Find("l_Available", true).FirstOrDefault() as Label;
            l_Available2 = frm_TP_Editor.Controls.Find("l_Available2", true).FirstOrDefault() as Label;

            panel_printing = frm_TP_Editor.Controls.Find("panel_printing", true).FirstOrDefault() as Panel;
            b_Print_Stop = frm_TP_Editor.Controls.Find("b_Print_Stop", true).FirstOrDefault() as Button;
            b_Print_Pause = frm_TP_Editor.Controls.Find("b_Print_Pause", true).FirstOrDefault() as Button;
            progressBar_Print = frm_TP_Editor.Controls.Find("progressBar_Print", true).FirstOrDefault() as ProgressBar;
            l_Print_Progress = frm_TP_Editor.Controls.Find("l_Print_Progress", true).FirstOrDefault() as Label;
            l_Print_MTMS = frm_TP_Editor.Controls.Find("l_Print_MTMS", true).FirstOrDefault() as Label;
            l_Print_Error_Status = frm_TP_Editor.Controls.Find("l_Print_Error_Status", true).FirstOrDefault() as Label;

            c_Line1_CharWidth = frm_TP_Editor.Controls.Find("c_Line1_CharWidth", true).FirstOrDefault() as ComboBox;
            c_Line2_CharWidth = frm_TP_Editor.Controls.Find("c_Line2_CharWidth", true).FirstOrDefault() as ComboBox;
            c_Line3_CharWidth = frm_TP_Editor.Controls.Find("c_Line3_CharWidth", true).FirstOrDefault() as ComboBox;
            c_Line4_CharWidth = frm_TP_Editor.Controls.Find("c_Line4_CharWidth", true).FirstOrDefault() as ComboBox;
            c_Line1_CharSpace = frm_TP_Editor.Controls.Find("c_Line1_CharSpace", true).FirstOrDefault() as ComboBox;
            c_Line2_CharSpace = frm_TP_Editor.Controls.Find("c_Line2_CharSpace", true).FirstOrDefault() as ComboBox;
            c_Line3_CharSpace = frm_TP_Editor.Controls.Find("c_Line3_CharSpace", true).FirstOrDefault() as ComboBox;
            c_Line4_CharSpace = frm_TP_Editor.Controls.Find("c_Line4_CharSpace", true).FirstOrDefault() as ComboBox;
            col_CharHV = frm_TP_Editor.Controls.Find("col_CharHV", true).FirstOrDefault() as ComboBox;

            col_FrameType = frm_TP_Editor.Controls.Find("col_FrameType", true).FirstOrDefault() as ComboBox;

            // The grid is filled from Data only after every control field has been bound.
            Data_2_dataGridView1();
        }

        /// <summary>
        /// Copies the pixel height and start for the current core, material and size from the
        /// shared print-size table into Data.
        /// </summary>
        public void Set___iPXHeight()
        {
            if (cb_Core == null && frm_TP_Editor == null)
                return;
            // Before Initial(Form) has bound the controls, cb_Core is null, so the method returns
            // and the existing values stay unchanged.
            if (cb_Core == null)
                return;

            // The lookup goes TP_Core[selected
            // core].TP_Material[Data.iMaterial].TP_MTSize[Data.iMTSize]. For example, with core 1,
            // material 0 and size 2 selected, it reads TP_Core[1].TP_Material[0].TP_MTSize[2].
            Data.__iPXHeight = RensaRel.frm_Main.TP_Core[cb_Core.SelectedIndex].TP_Material[Data.iMaterial]
                .TP_MTSize[Data.iMTSize].iPXHeight;
            Data.__iPXStart =
                RensaRel.frm_Main.TP_Core[cb_Core.SelectedIndex].TP_Material[Data.iMaterial].TP_MTSize[
                    Data.iMTSize].iPXStart;
        }

        /// <summary>
        /// Reads the table into a static field, so every editor instance replaces the one table
        /// that all editors share.
        /// </summary>
        private void TP_Core_PrintSize_Read()
        {
            StreamReader stm = null;
            try
            {
                stm = new StreamReader(TP_Path.sdatPath + "PrintSize.Json");
                string jstr = stm.ReadToEnd();
                stm.Close();
                RensaRel.frm_Main.TP_Core = JsonConvert.DeserializeObject<TP_Core[]>(jstr);
            }
            catch (Exception exc)
            {
                // The failure is shown. Without a size table read before, no editor can be made,
                // so the program ends, as it does when its language file cannot be read.
                MessageBox.Show(TP_Path.sdatPath + "PrintSize.Json" + Environment.NewLine + Environment.NewLine + exc.Message);
                if (RensaRel.frm_Main.TP_Core == null) Environment.Exit(0);
            }

            // If the JSON read above failed, TP_Core keeps the table read before.
            for (var c = 0; c < RensaRel.frm_Main.TP_Core.Length; c++)
            {
                // Treats the margins as tenths of a millimetre (254 per inch) at iDPI dots per
                // inch. A margin of 30 at 203 DPI gives 30 * 203 / 254 ≈ 23.98, which
                // Convert.ToUInt16 rounds to 24. A negative result, or one above 65535, makes
                // Convert.ToUInt16 throw.
                RensaRel.frm_Main.TP_Core[c].__iMARGIN_PIXEL_LR =
                    Convert.ToUInt16(RensaRel.frm_Main.TP_Core[c].iMARGIN_LR *
                                     RensaRel.frm_Main.TP_Core[c].iDPI / 254.0);
                RensaRel.frm_Main.TP_Core[c].__iMARGIN_PIXEL_TB =
                    Convert.ToUInt16(RensaRel.frm_Main.TP_Core[c].iMARGIN_TB *
                                     RensaRel.frm_Main.TP_Core[c].iDPI / 254.0);
            }
        }


        /// <summary>
        /// When this editor already holds segments, the file is not loaded here. Instead, the file
        /// name is written to the main form's trigger label. Otherwise the file is read into FI and
        /// the whole editor is rebuilt from it.
        /// </summary>
        public void FileLoad_Json(string sFilename_Parm)
        {
            if (Data.dSeg.Length != 0)
            {
                Label pl2 = frm_Main_Control.Controls.Find("l_for_Trigger_Main", true).FirstOrDefault() as Label;
                // The prefix alternates between NEW- and NEW+, so the label text changes even when
                // the same file name is given twice in a row. This requires the label text to have
                // at least four characters.
                pl2.Text = (pl2.Text.Substring(0, 4) == "NEW-" ? "NEW+" : "NEW-") + sFilename_Parm;
            }
            else if (FileLoad_Json_ETB(sFilename_Parm))
            {
                // The split is made after the last separator. With no separator, index is 0, so
                // the path is empty and the whole string becomes the name.
                int index = sFilename_Parm.LastIndexOf(Path.DirectorySeparatorChar) + 1;
                sFilePath = sFilename_Parm.Substring(0, index);
                sFileName = sFilename_Parm.Substring(index);
                UpdateToolStripMenuItem(sFilePath + sFileName);

                // The grid is marked as loading for the whole rebuild, from filling the grid
                // through all the recalculations below.
                RowsAddedMode = RowsAddedMode.FileLoading;

                FI_2_Data_Format();
                Data_2_dataGridView1();
                Set___iPXHeight();

                Set_ReCalc_Violation();

                // Only segments whose continuous mode is not NONE get their maximum digit count
                // calculated. This runs after Set_ReCalc_Violation and before
                // ReCalc_Violation_if_NONE.
                for (int i = 0; i < Data.dSeg.Length; i++)
                    if (Data.dSeg[i].iContType != ContinuousMode.NONE)
                        Calc_Cont_MUL_MAXDigit(i);
                ReCalc_Violation_if_NONE();


                RowsAddedMode = RowsAddedMode.NONE;

                // The print panel is refreshed after the mode is back to NONE and every segment
                // has been recalculated.
                Reflash_panel_print();

                // Both assignments need row 0 to exist, so a loaded file must produce at least one
                // grid row.
                dataGridView1.CurrentCell = dataGridView1.Rows[0].Cells["col_CheckBox"];
                dataGridView1.CurrentCell = dataGridView1.Rows[0].Cells["col_Line1_Text"];
            }
        }

        /// <summary>
        /// Returns true only when the file was read and deserialized; FI is replaced only in that
        /// case.
        /// </summary>
        private bool FileLoad_Json_ETB(string sFilename)
        {
            StreamReader stm = null;
            try
            {
                stm = new StreamReader(sFilename);
                string jstr = stm.ReadToEnd();
                stm.Close();
                FI = JsonConvert.DeserializeObject<FI_Set>(jstr);
            }
            catch (Exception exc)
            {
                // An unreadable or malformed file loads nothing; the editor keeps its document.
                MessageBox.Show(sFilename + Environment.NewLine + Environment.NewLine + exc.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sets the form title to the full path and, when this form is in the main form's MDIED
        /// list, passes its menu index and name to the main form through a label. Index 2 with name
        /// b.etb gives "UPDA2&lt;b.etb".
        /// </summary>
        private void UpdateToolStripMenuItem(string sFileName)
        {
            frm_TP_Editor.Text = sFileName;
            RensaRel.MDIEditor mdi = RensaRel.frm_Main.MDIED.FirstOrDefault(x => x.mdi == frm_TP_Editor);
            if (mdi == null)
                return;

            Label pl2 = frm_Main_Control.Controls.Find("l_for_Trigger", true).FirstOrDefault() as Label;
            pl2.Text = "UPDA" + mdi.iToolStripItemIndex + "<" + sFileName;
        }

        /// <summary>
        /// "V1" and "V2" choose the reader. Any other version string reads nothing, but
        /// FI_2_Data_Append_NoFormat still runs with the current FI. Unlike FileLoad_Json, the file
        /// name, path and title are left unchanged.
        /// </summary>
        public void FileImport(string sFilename, string sVersion)
        {
            RowsAddedMode = RowsAddedMode.FileLoading;

            if (sVersion == "V1")
                FileLoad_CSV_Ver1(sFilename);
            if (sVersion == "V2")
                FileLoad_CSV_Ver2(sFilename);
            FI_2_Data_Append_NoFormat(sVersion);

            Data_2_dataGridView1();
            Set___iPXHeight();

            Set_ReCalc_Violation();
            ReCalc_Violation_if_NONE();

            RowsAddedMode = RowsAddedMode.NONE;

            Reflash_panel_print();

            // The bitmap for index 0 is shown after the grid and violations are rebuilt.
            Show_p_Bitmap(0);
        }

        /// <summary>
        /// A name whose Right(9), upper-cased, contains ".ETB" is read as JSON into FI. Any other
        /// file is read as text, with one segment per non-empty line.
        /// </summary>
        private void FileLoad_CSV_Ver1(string sFilename)
        {
            StreamReader stm = null;
            try
            {
                if (sFilename.Right(9).ToUpper().Contains(".ETB")) //ETB file
                {
                    stm = new StreamReader(sFilename);
                    string jstr = stm.ReadToEnd();
                    stm.Close();
                    FI = JsonConvert.DeserializeObject<FI_Set>(jstr);
                }
                else //CSV file 
                {
                    FileInfo jFile = new FileInfo(sFilename);
                    Encoding Enc = null;

                    Stream jFileStream = File.Open(sFilename, FileMode.Open, FileAccess.Read);

                    // A file shorter than three bytes leaves the remaining pBOM bytes at zero, so
                    // no BOM matches and it is read as ANSI.
                    byte[] pBOM = new byte[3]; //BOM header check.
                    jFileStream.Read(pBOM, 0, 3);
                    if (pBOM[0] == 0xff && pBOM[1] == 0xfe) //UTF-16 Writer_LE [ BOM indicator ] FF FE
                    {
                        jFileStream.Position = 2;
                        Enc = Encoding.Unicode;
                    }
                    else if (pBOM[0] == 0xfe && pBOM[1] == 0xff) //UTF-16 Writer_BE [ BOM indicator ] FE FF
                    {
                        jFileStream.Position = 2;
                        Enc = Encoding.BigEndianUnicode;
                    }
                    else if (pBOM[0] == 0xef && pBOM[1] == 0xbb && pBOM[2] == 0xbf) //UTF-8 [ BOM indicator ] EF BB BF
                    {
                        jFileStream.Position = 3;
                        Enc = Encoding.UTF8;
                    }
                    else //ANSI
                    {
                        jFileStream.Position = 0;
                        // Encoding.Default gives a code page that depends on the runtime and the
                        // system, so a file without a BOM may decode differently on another
                        // machine.
                        Enc = Encoding.Default;
                    }
                    // The buffer is sized to the bytes after the BOM, because Position has already
                    // been moved past it.
                    byte[] ppText = new byte[jFile.Length - jFileStream.Position];
                    int nBytesRead = jFileStream.Read(ppText, 0, Convert.ToInt32(jFile.Length - jFileStream.Position));
                    // Decoding uses only the count actually read (nBytesRead), not the full buffer
                    // length.
                    string sData = Enc.GetString(ppText, 0, nBytesRead);
                    jFileStream.Close();

                    // Tabs are removed entirely, not turned into separators, so "A\tB" becomes
                    // "AB".
                    sData = sData.Replace("\t", "");

                    // Splitting on both CR and LF with RemoveEmptyEntries means CRLF pairs and
                    // blank lines make no segments. For example, "A,B\r\n\r\nC" gives two lines,
                    // "A,B" and "C".
                    string[] InputAnsi = sData.Split(new[] { '\r', '\n' },
                        StringSplitOptions.RemoveEmptyEntries);

                    FI = new FI_Set();

                    FI.SG = new FI_Segment[InputAnsi.Length];
                    for (int i = 0; i < InputAnsi.Length; i++)
                    {
                        FI.SG[i] = new FI_Segment();
                        // Commas become line breaks within a segment: "A,B" gives TX "A\nB" and TA
                        // "---", since the line break counts as a character.
                        FI.SG[i].TX = InputAnsi[i].Replace(",", "\n");
                        // TA gets one '-' per character of TX.
                        FI.SG[i].TA = new string('-', FI.SG[i].TX.Length);
                    }

                    jFileStream.Close();
                    // The cast keeps only the low 16 bits, so a file with more than 65535 lines
                    // gives a smaller count than SG.Length.
                    FI.NSG = (ushort) FI.SG.Length;
                }
            }
            catch (Exception exc)
            {
                // One error code shows only "EOF", the second code shows nothing, and any other
                // failure shows its message. FI stays as it was before unless the failure came
                // after it was replaced.
                if (exc.HResult == -2147024858)
                    MessageBox.Show("EOF");
                if (exc.HResult != -2147024894 && exc.HResult != -2147024858)
                    MessageBox.Show("ImportError:" + exc.Message);
            }
        }
    }
}
