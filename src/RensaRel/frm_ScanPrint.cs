using System;
using System.Windows.Forms;

namespace RensaRel
{
    public partial class frm_ScanPrint : Form
    {
        public frm_ScanPrint()
        {
            InitializeComponent();
        }

        private void frm_ScanPrint_Load(object sender, EventArgs e)
        {
            t_ScanModeEra.Focus();
        }

        /// <summary>
        /// Enter ends a scan. Trimmed blank input is ignored, and the box is always cleared and
        /// refocused so the next scan lands in an empty box.
        /// </summary>
        private void t_ScanModeEra_KeyPress(object sender, KeyPressEventArgs e)
        {
            //ಥ_ಥ 讓條碼 "一氣呵成"
            if (e.KeyChar == '\r')
            {
                string fileName = t_ScanModeEra.Text.Trim();
                if (!string.IsNullOrEmpty(fileName))
                {
                    QuickPrint(fileName);
                }
                t_ScanModeEra.Clear();
                t_ScanModeEra.Focus();
            }
        }

        private void b_ManualEra_Click(object sender, EventArgs e)
        {
            try
            {
                //挑檔案對話盒
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Title = "Select ETB file to print";
                ofd.InitialDirectory = ".\\";
                ofd.Filter = "Zenvorix files" + "|*.ETB;*.EMWD";

                if (ofd.ShowDialog() != DialogResult.OK) return;

                string path = ofd.FileName;

                // 借用編輯器觸發列印
                if (QuickPrint(path))
                    MessageBox.Show("檔案 " + System.IO.Path.GetFileName(path) + " 列印完成!");
            }
            catch (Exception ex)
            {
                // Any load or print failure ends here and the dialog stays open.
                MessageBox.Show("列印失敗: " + ex.Message);
            }
        }

        /// <summary>
        /// Prints an ETB file whole, the scanned name or the file chosen in b_ManualEra_Click.
        /// Printing goes through the active editor's ETB, so nothing is loaded without one. False
        /// when nothing was printed.
        /// </summary>
        private bool QuickPrint(string fileName)
        {
            var editor = frm_TP_Editor.ActiveEditor;
            if (editor == null) { MessageBox.Show("請先開啟 TP Editor 視窗!"); return false; }
            try
            {
                // An editor that already holds segments opens the file in a new editor, the last one.
                bool bNewEditor = editor.ETB.Data.dSeg.Length != 0;
                editor.ETB.FileLoad_Json(fileName);
                if (bNewEditor) editor = frm_Main.MDIED[frm_Main.MDIED.Length - 1].mdi;
                // A file that could not be read (its message is shown) leaves the editor empty.
                if (editor.ETB.Data.dSeg.Length == 0) return false;
                // Only the bare file name, without its folder, is kept in sFileName.
                editor.ETB.sFileName = System.IO.Path.GetFileName(fileName);
                editor.ETB.Print("All", editor.tp_GetTubePrinter());//列印
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("列印失敗: " + ex.Message);
                return false;
            }
        }
    }
}
