using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace RensaRel.Tests
{
    /// <summary>
    /// Program.Main, run as starting the program runs it, in an application domain of its own: the
    /// program's statics (editors, printers) start fresh, and unloading the domain ends the USB
    /// watchers and the pipe listener that the run leaves behind. Offline because the shipped
    /// dat/SQL.Json has an empty sServer.
    /// </summary>
    [Collection("printer")]
    public class StartTests
    {
        [Serializable]
        public class Seen
        {
            public string sTitle, sWindowsEntry, sPrinters;
            public int nEditors;
            public string[] Columns;
            public bool bWindowsEntryChecked, bPrintEnabled;
        }

        /// <summary>
        /// Runs Program.Main in this domain; a timer on the UI thread reads the main window once its
        /// first editor has been shown, then closes the window, which ends Application.Run. With
        /// nPlug, a stand-in printer on /dev/ttyUSB&lt;nPlug&gt; is plugged then, and the window is read
        /// once its detection has ended for the editor.
        /// </summary>
        public class MainRun : MarshalByRefObject
        {
            public Seen Run(int nPlug)
            {
                Seen seen = null;
                int nTicks = 0;
                bool bDetected = false;
                StandinPrinter plugged = null;
                Timer timer = new Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    frm_Main main = Application.OpenForms.OfType<frm_Main>().FirstOrDefault();
                    if (main == null) return;
                    frm_TP_Editor editor = frm_Main.MDIED.Length > 0 ? frm_Main.MDIED[0].mdi : null;
                    FieldInfo shown = typeof(frm_TP_Editor).GetField("b_frm_TP_Editor_Shown_Finish", BindingFlags.NonPublic | BindingFlags.Instance);
                    // uiReady: frm_Main_Shown (database, USB scan, first editor) has returned.
                    bool bReady = (bool)typeof(frm_Main).GetField("uiReady", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main);
                    if ((!bReady || editor == null || !(bool)shown.GetValue(editor)) && ++nTicks < 300) return;
                    if (nPlug != 0 && editor != null)
                    {
                        Control print = editor.Controls.Find("b_Print", true)[0];
                        if (plugged == null)
                        {
                            // The editor's TP++ handler asks the printer for its ribbon, which
                            // runs this timer from Application.DoEvents, and MCU_INIT enables
                            // b_Print once more after the handler, the last thing it does for the
                            // editor. A handler of the test's own, after the editor's, disables it
                            // so that the window is closed only once MCU_INIT no longer reads
                            // MDIED, which the close changes.
                            Control trigger = editor.Controls.Find("l_for_Trigger", true)[0];
                            trigger.TextChanged += (s2, e2) =>
                            {
                                if (!trigger.Text.StartsWith("TP")) return;
                                bDetected = true;
                                print.Enabled = false;
                            };
                            plugged = new StandinPrinter(nPlug, "--sn", "PLUG" + nPlug);
                        }
                        if ((!bDetected || !print.Enabled) && ++nTicks < 300) return;
                    }
                    timer.Stop();
                    if (editor != null)
                    {
                        ToolStripMenuItem windows = (ToolStripMenuItem)main.Controls.OfType<MenuStrip>().First().Items.Find("ToolStripMenuItem_Windows", false)[0];
                        ToolStripMenuItem entry = frm_Main.ToolStripMenuItem_Windows_Edit[0];
                        DataGridView grid = (DataGridView)editor.Controls.Find("dataGridView1", true)[0];
                        ComboBox cb_TPName = (ComboBox)editor.Controls.Find("cb_TPName", true)[0];
                        seen = new Seen
                        {
                            sTitle = main.Text,
                            nEditors = main.MdiChildren.Length,
                            Columns = grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).Select(c => c.Name).ToArray(),
                            sWindowsEntry = windows.DropDownItems.Contains(entry) ? entry.Text : null,
                            bWindowsEntryChecked = entry.Checked,
                            bPrintEnabled = editor.Controls.Find("b_Print", true)[0].Enabled,
                            sPrinters = editor.Controls.Find("l_TPName", true)[0].Text + "|" + string.Join("|", cb_TPName.Items.Cast<object>()),
                        };
                    }
                    main.Close();
                };
                timer.Start();
                typeof(frm_Main).Assembly.GetType("RensaRel.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new string[0] });
                timer.Dispose();
                if (plugged != null) plugged.Dispose();
                return seen;
            }
        }

        static Seen StartProgram(int nPlug = 0)
        {
            AppDomain domain = AppDomain.CreateDomain("RensaRel", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                MainRun run = (MainRun)domain.CreateInstanceAndUnwrap(typeof(MainRun).Assembly.FullName, typeof(MainRun).FullName);
                Seen seen = run.Run(nPlug);
                Assert.NotNull(seen);
                return seen;
            }
            finally { AppDomain.Unload(domain); }
        }

        [Fact]
        public void Start_Offline_MainWindowWithFirstEditor()
        {
            Seen seen = StartProgram();

            Assert.Equal("Welvitia Printer (20260315_V1.02.00)", seen.sTitle);
            Assert.Equal(1, seen.nEditors);
            Assert.Equal(new[] { "col_CheckBox", "col_Sequence", "col_Line1_Text", "col_Line1_FontSize", "col_SegLength", "col_Copies" }, seen.Columns);
            Assert.Equal("&1 " + DateTime.Now.ToString("yyyyMMdd-") + "1.ETB", seen.sWindowsEntry);
            Assert.True(seen.bWindowsEntryChecked);
        }

        [Fact]
        public void Start_WithStandinPrinter_PrintEnabledAndSerialListed()
        {
            using (new StandinPrinter(60, "--sn", "START0060", "--firmware", "01.42"))
            {
                Seen seen = StartProgram();

                Assert.True(seen.bPrintEnabled);
                Assert.Contains("START0060  FW:01.42", seen.sPrinters);
            }
        }

        [Fact]
        public void PrinterPluggedWhileTheProgramRuns_IsListedInTheEditor()
        {
            Seen seen = StartProgram(61);

            Assert.Contains("PLUG61  FW:01.40", seen.sPrinters);
            Assert.True(seen.bPrintEnabled);
        }
    }
}
