/*
 * Starts the program's main window on an STA thread of its own, with settings files that point at
 * the local MariaDB and at a python web service process on a free loopback port, and with a
 * StandinPrinter on /dev/ttyUSB70. The tests drive the UI through Ui, which marshals each call
 * onto the window's thread. They read the web service's received bodies from /requests and the
 * printer's received frames from its log. All tests of the class share one WebApiProgram, so each
 * test takes its baselines (request counts, log line counts) before it acts. Dispose clears the
 * statics, sets the PC's group flag back and rewrites the shipped settings files.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Xunit;

namespace RensaRel.Tests
{
    /// <summary>
    /// The program as it starts (frm_Main and its Shown, on a UI thread of its own) on a group PC,
    /// with the local MariaDB (as ZenvorixSQLTests), the web service stand-in
    /// (stubs/webapi/webapi_standin.py, which knows firmware 0150 for ET81) and a stand-in printer
    /// (ET81, firmware 01.40, printer id 7001) on /dev/ttyUSB70. dat/SQL.Json and dat/WebAPI.Json
    /// are written for the run and put back afterwards. Needs root, python3 and the pty shim
    /// preloaded, as .ci/run does.
    /// </summary>
    public class WebApiProgram : IDisposable
    {
        /// <summary>
        /// Printer id 7001 is what the tests expect in the lMCUIDSN fields of the web requests.
        /// </summary>
        public readonly StandinPrinter Printer;
        public frm_Main Main;
        public frm_TP_Editor Editor;
        /// <summary>
        /// Tests read Boxes.Texts as the message box texts seen so far, both for failure messages
        /// and to count new boxes.
        /// </summary>
        public MessageBoxCloser Boxes;
        readonly Process web;
        /// <summary>
        /// The web service's base URL; it is used for the boot URL and for reading /requests.
        /// </summary>
        readonly string sBase;
        /// <summary>
        /// These paths are relative to the current directory, which the constructor sets to the
        /// test output directory.
        /// </summary>
        readonly string[] settings = { "dat/SQL.Json", "dat/WebAPI.Json" };
        /// <summary>
        /// Read from the repository's src folder, so a run always ends with the shipped contents,
        /// whatever an earlier run left behind.
        /// </summary>
        readonly string[] shipped;
        readonly Thread ui;

        public WebApiProgram()
        {
            // Makes dat/... and the .ETB names written by WriteETB resolve in the output
            // directory.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            // The loop that follows climbs parent directories until one holds stubs/webapi.
            string repo = Directory.GetCurrentDirectory();
            while (!Directory.Exists(Path.Combine(repo, "stubs", "webapi"))) repo = Path.GetDirectoryName(repo);
            Printer = new StandinPrinter(70, "--printer-id", "7001", "--speed", "400");

            // Binding port 0 lets the system choose a free port; the listener is stopped so that
            // the python process can bind that port.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            string table = Path.GetTempFileName();
            // The firmware table for the web service; 0150 for ET81 is what the firmware check
            // test expects to bring up b_FWUpdate.
            File.WriteAllText(table, "{ \"ET81\": { \"FWDB_sFirmwareVer\": \"0150\", \"FWDB_sMDB5\": \"md5\", \"FWDB_sURL\": \"fw.bin\"," +
                " \"BMPDB_sFirmwareVer\": \"0105\", \"BMPDB_sMDB5\": \"\", \"BMPDB_sURL\": \"\" } }");
            ProcessStartInfo psi = new ProcessStartInfo("python3", "\"" + Path.Combine(repo, "stubs", "webapi", "webapi_standin.py") +
                "\" --port " + port + " --firmware \"" + table + "\"");
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            web = Process.Start(psi);
            // Blocks until the service writes its first line, so it is up before the program
            // starts calling it.
            web.StandardOutput.ReadLine();
            sBase = "http://127.0.0.1:" + port;

            // Put back from the shipped files, also after a run that crashed before it put them back.
            shipped = settings.Select(f => File.ReadAllText(Path.Combine(repo, "src", f))).ToArray();
            File.WriteAllText(settings[0], "{ \"sServer\": \"127.0.0.1\", \"iPort\": 3306, \"sDatabase\": \"zenvorix\", \"sUser\": \"zenvorix\", \"sPassword\": \"zenvorix\", \"bServerAtChina\": false }");
            // sBootURL points the program's web API at /sURL.html on the local service.
            File.WriteAllText(settings[1], "{ \"sBootURL\": \"" + sBase + "/sURL.html\" }");
            // The administrator has put this PC into the group.
            ZenvorixSQLTests.Exec("INSERT INTO PCID (PCID, ZenvorixGroup) VALUES (@p0, 1) ON DUPLICATE KEY UPDATE ZenvorixGroup=1", Environment.MachineName);

            // Editors and printers that earlier tests left in the static lists belong to other threads.
            frm_Main.MDIED = new MDIEditor[0];
            frm_Main.ToolStripMenuItem_Windows_Edit = new ToolStripMenuItem[0];
            // The printer list is cleared as well, so the program's USB scan on this thread builds
            // it anew.
            frm_Main.TP = new TPInfo[0];
            ManualResetEvent shown = new ManualResetEvent(false);
            ui = new Thread(() =>
            {
                // The first thread of this test host that uses WinForms: Mono's
                // WindowsFormsSynchronizationContext posts every continuation to a control of it.
                Boxes = new MessageBoxCloser();
                // Created on the UI thread, so the window's handle belongs to that thread and Ui
                // can marshal onto it.
                Main = new frm_Main();
                // Subscribed before Application.Run, so the first Shown is not missed.
                Main.Shown += (s, e) => shown.Set();
                Application.Run(Main);
            });
            // A background thread cannot keep the test process alive if the window never closes.
            ui.IsBackground = true;
            // WinForms windows and their dialogs need a single-threaded apartment.
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            if (!shown.WaitOne(60000))
            {
                // The caller gets no object when the constructor throws, so the constructor cleans
                // up itself.
                Dispose();
                throw new TimeoutException("the program did not start");
            }
            // MDIED is read on the UI thread, where the program changes it.
            Editor = Ui(() => frm_Main.MDIED[0].mdi);
        }

        /// <summary>
        /// A new, empty editor, as File -> New makes it.
        /// </summary>
        public frm_TP_Editor NewEditor()
        {
            frm_TP_Editor ed = Ui(() =>
            {
                // The private parameterless NewEditor, looked up by name, as the menu's New calls
                // it.
                typeof(frm_Main).GetMethod("NewEditor", BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null).Invoke(Main, null);
                // The new editor is appended, so it is the last entry in MDIED.
                return frm_Main.MDIED.Last().mdi;
            });
            FieldInfo shown = typeof(frm_TP_Editor).GetField("b_frm_TP_Editor_Shown_Finish", BindingFlags.NonPublic | BindingFlags.Instance);
            // Waits for the editor's Shown handler to finish, so that tests do not act on an
            // editor that is still loading.
            Until(() => Ui(() => (bool)shown.GetValue(ed)));
            return ed;
        }

        public T Ui<T>(Func<T> f)
        {
            // Control.Invoke blocks until f has run on the window's thread and rethrows here any
            // exception f throws.
            return (T)Main.Invoke(f);
        }

        public static T Find<T>(Control c, string sName) where T : Control
        {
            // Searches all descendants; indexing [0] throws when no control has that name.
            return (T)c.Controls.Find(sName, true)[0];
        }

        public static void Until(Func<bool> done)
        {
            // At most 300 checks 100 ms apart, about 30 s; on timeout it returns without throwing,
            // so the assertion that follows reports the failure.
            for (int i = 0; i < 300 && !done(); i++) Thread.Sleep(100);
        }

        /// <summary>
        /// The bodies the web service stand-in received for fName, oldest first.
        /// </summary>
        public JObject[] Requests(string fName)
        {
            // /requests lists every call received, each with fName and the body as a string, which
            // is then parsed as JSON.
            using (WebClient wc = new WebClient())
                return JArray.Parse(wc.DownloadString(sBase + "/requests")).Where(r => (string)r["fName"] == fName)
                    .Select(r => JObject.Parse((string)r["body"])).ToArray();
        }

        /// <summary>
        /// A one-row .ETB document with this text, in the current directory.
        /// </summary>
        public static string WriteETB(string sName, string sText)
        {
            // sText goes into the JSON unescaped, so it must hold no quote or backslash; TA has
            // one dash per character of TX.
            File.WriteAllText(sName, "{ \"NSG\": 1, \"CO\": 0, \"MT\": 0, \"MS\": 2, \"ED\": 1, \"DU\": 1, \"CS69\": 0, \"CSIJ\": 0, \"AL\": 1, \"SLMIN\": 50," +
                " \"SG\": [ { \"MU\": 1, \"SL\": 0, \"LS\": 3, \"BFT\": 0, \"CSLO\": 0, \"INV\": 0, \"CN\": 0, \"CA\": \"\", \"CZ\": \"\", \"CSTP\": 1, \"NC\": false," +
                " \"TX\": \"" + sText + "\", \"TA\": \"" + new string('-', sText.Length) + "\", \"L\": [ { \"CSFS\": 4, \"CSCW\": 1, \"CSLS\": 3 } ] } ], \"PIC\": [] }");
            // Returned as given, a name relative to the current directory.
            return sName;
        }

        public void Dispose()
        {
            try
            {
                // Runs on the UI thread, because the timer and E_SQL belong to it.
                Ui(() =>
                {
                    ((System.Windows.Forms.Timer)typeof(frm_Main).GetField("timer_SQLKeepAlive", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Main)).Enabled = false;
                    // A fresh database object: the group flag alone opens diagnostic boxes elsewhere.
                    frm_Main.E_SQL.close();
                    // Replacing E_SQL with a fresh object after closing it drops the group state
                    // the run had set.
                    frm_Main.E_SQL = new SolveRio.Zenvorix_SQL();
                    frm_Main.TP = new TPInfo[0];
                    return 0;
                });
            }
            finally
            {
                // As PrintApp: the main window closes and its thread ends. The program's USB watchers
                // cannot be stopped; with the lists empty, the unplug they see next tells no window.
                try { Main.BeginInvoke((Action)Application.ExitThread); } catch (Exception) { }
                // Waits up to 10 s for Application.Run to return.
                ui.Join(10000);
                // Cleared again after the thread ends, so that later test classes start with empty
                // lists.
                frm_Main.MDIED = new MDIEditor[0];
                frm_Main.ToolStripMenuItem_Windows_Edit = new ToolStripMenuItem[0];
                Printer.Dispose();
                // The python service is stopped and never closed in any other way.
                web.Kill();
                // Sets back the group flag that the constructor set for this PC.
                ZenvorixSQLTests.Exec("UPDATE PCID SET ZenvorixGroup=0 WHERE PCID=@p0", Environment.MachineName);
                // Writes back the shipped contents read in the constructor.
                for (int i = 0; i < settings.Length; i++) File.WriteAllText(settings[i], shipped[i]);
            }
        }
    }

    /// <summary>
    /// In the printer collection, so no other class that scans /dev/ttyUSB* runs at the same time.
    /// </summary>
    [Collection("printer")]
    public class WebApiTests : IClassFixture<WebApiProgram>
    {
        readonly WebApiProgram app;

        /// <summary>
        /// xUnit passes the one shared WebApiProgram instance to every test of the class.
        /// </summary>
        public WebApiTests(WebApiProgram app)
        {
            this.app = app;
        }

        [Fact]
        public void EditorWithPrinter_PostsCHECK_PROG_VER_NewerFirmwareShowsFWUpdate()
        {
            // The button's own Visible (Mono's is_visible): Control.Visible is also false while
            // the editor is behind a newer one.
            Button b = app.Ui(() => WebApiProgram.Find<Button>(app.Editor, "b_FWUpdate"));
            // is_visible is Mono's private field behind the Visible that the control sets for
            // itself.
            FieldInfo isVisible = typeof(Control).GetField("is_visible", BindingFlags.Instance | BindingFlags.NonPublic);
            // The button appears only after the version check's answer has been handled, so the
            // test polls for it.
            WebApiProgram.Until(() => app.Ui(() => (bool)isVisible.GetValue(b)));

            // The first CHECK_PROG_VER the service received, sent for the printer found at start.
            JObject req = app.Requests("CHECK_PROG_VER").First();
            Assert.Equal(new[] { frm_Main.E_SQL.PCID.lPCIDSN.ToString(), "7001", "ET81" }, new[] { (string)req["lPCIDSN"], (string)req["lMCUIDSN"], (string)req["sFWID"] });
            // The program has recorded the printer id 7001 for this PC.
            Assert.Equal(7001u, frm_Main.E_SQL.PCID.lPCMCUSN);
            Assert.True(app.Ui(() => (bool)isVisible.GetValue(b)), string.Join(" / ", app.Boxes.Texts));
        }

        [Fact]
        public void Print_SendsUPDA_TPSTSUM_WithPrintersStatistics()
        {
            // Waits until the program has posted at least one UPDA_TPSTSUM, so the baseline below
            // is not empty.
            WebApiProgram.Until(() => app.Requests("UPDA_TPSTSUM").Length > 0);
            JObject[] before = app.Requests("UPDA_TPSTSUM");
            string sFile = WebApiProgram.WriteETB("webapi_print.ETB", "PRINT-70");
            frm_TP_Editor ed = app.NewEditor();
            app.Ui(() =>
            {
                ed.ETB.FileLoad_Json(sFile);
                PrintApp.Press(ed, "b_Print_Click");
                return 0;
            });
            // Polls until one more UPDA_TPSTSUM has arrived than before the print.
            WebApiProgram.Until(() => app.Requests("UPDA_TPSTSUM").Length > before.Length);
            File.Delete(sFile);

            JObject after = app.Requests("UPDA_TPSTSUM").Last();
            Assert.Equal("7001", (string)after["lMCUIDSN"]);
            // The statistics in the newest post exceed the last one before the print, because the
            // print added length.
            Assert.True((long)after["TP_S"]["lTotal_Length"] > (long)before.Last()["TP_S"]["lTotal_Length"], after.ToString());
        }

        /// <summary>
        /// Runs the web calls on the UI thread as the editor does, with their continuations posted
        /// back to it; keeps what they throw instead of letting it end the program.
        /// </summary>
        class UiContext : SynchronizationContext
        {
            readonly Control ui;
            public Exception Thrown;
            public int iCompleted;
            public UiContext(Control ui) { this.ui = ui; }
            public override void Post(SendOrPostCallback d, object state)
            {
                // BeginInvoke queues each continuation on the window's thread, as the editor's own
                // context would.
                ui.BeginInvoke((Action)(() => { try { d(state); } catch (Exception e) { Thrown = e; } }));
            }
            /// <summary>
            /// Counted once per finished asynchronous operation; the test waits for two of them.
            /// </summary>
            public override void OperationCompleted() { Interlocked.Increment(ref iCompleted); }
        }

        [Fact]
        public void ServerUnreachable_CallsEndWithoutThrowing_VersionCheckShowsMessage()
        {
            // Nothing is expected to listen on loopback port 1, so the connections fail.
            DallaVia.Zenvorix_WebAPI api = new DallaVia.Zenvorix_WebAPI(false) { sURL = "http://127.0.0.1:1" };
            GarleDor.TubePrinter tp = new GarleDor.TubePrinter();
            // Used by CHECK_PROG_VER for the printer it reports.
            tp.MCU.lMCUIDSN = 7001;
            UiContext ctx = new UiContext(app.Main);
            int iBoxes = app.Boxes.Texts.Length;
            app.Ui(() =>
            {
                SynchronizationContext old = SynchronizationContext.Current;
                // The context is swapped only around the two calls and restored after them, so the
                // window's later work keeps its own context.
                SynchronizationContext.SetSynchronizationContext(ctx);
                api.PCMCUCTR(1, 7001);
                api.CHECK_PROG_VER(1, tp);
                SynchronizationContext.SetSynchronizationContext(old);
                return 0;
            });
            // && binds tighter than ||: it waits for both operations to complete and a new box to
            // appear, or for an exception.
            WebApiProgram.Until(() => ctx.iCompleted == 2 && app.Boxes.Texts.Length > iBoxes || ctx.Thrown != null);

            Assert.Null(ctx.Thrown);
            // Exactly one new box, the version check's message; the other call adds none.
            Assert.Equal(iBoxes + 1, app.Boxes.Texts.Length);
        }

        /// <summary>
        /// Toolbar 12: the scan print window.
        /// </summary>
        frm_ScanPrint OpenScanPrint()
        {
            // Queued with BeginInvoke and then polled for, so this thread does not wait inside the
            // button's click handler.
            app.Main.BeginInvoke((Action)(() => ((ToolStripButton)typeof(frm_Main).GetField("toolStripButton12", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(app.Main)).PerformClick()));
            frm_ScanPrint scan = null;
            // The assignment inside the lambda keeps the window that was found as well as testing
            // it.
            WebApiProgram.Until(() => (scan = app.Ui(() => Application.OpenForms.OfType<frm_ScanPrint>().FirstOrDefault())) != null);
            return scan;
        }

        /// <summary>
        /// As a scanner does: the name, then Enter.
        /// </summary>
        void Scan(TextBox t, string sText)
        {
            app.Ui(() =>
            {
                t.Text = sText;
                // OnKeyPress is protected, so it is called by reflection; '\r' stands for the
                // scanner's Enter.
                typeof(Control).GetMethod("OnKeyPress", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(t, new object[] { new KeyPressEventArgs('\r') });
                return 0;
            });
        }

        /// <summary>
        /// The frames of the segments the stand-in printer received since iBefore.
        /// </summary>
        string[] Printed(int iBefore)
        {
            // Log lines before iBefore belong to earlier actions; only 0x40 frames carry segments.
            return app.Printer.LogLines().Skip(iBefore).Where(l => (string)l["cmd"] == "0x40").Select(l => l.ToString()).ToArray();
        }

        static string Hex(string sText)
        {
            // UTF-16 big-endian as hex, four digits per character: "AB" gives 00410042, the same
            // form the frames' CSCD uses.
            return BitConverter.ToString(Encoding.BigEndianUnicode.GetBytes(sText)).Replace("-", "");
        }

        [Fact]
        public void LoadLastRUN_AfterAPrint_OpensThePrintedRowsInANewEditor()
        {
            string sFile = WebApiProgram.WriteETB("webapi_last.ETB", "LAST-70");
            frm_TP_Editor ed = app.NewEditor();
            string[] before = null, after = null;
            frm_TP_Editor loaded = app.Ui(() =>
            {
                ed.ETB.FileLoad_Json(sFile);
                // The caption and file name before printing; the print must leave both as they
                // were.
                before = new[] { ed.Text, ed.ETB.sFileName };
                PrintApp.Press(ed, "b_Print_Click");
                after = new[] { ed.Text, ed.ETB.sFileName };
                WebApiProgram.Find<CheckBox>(ed, "cb_Load_LastRUN").Checked = true;
                PrintApp.Press(ed, "b_Load_Click");
                // Loading opens a new editor, which is appended to MDIED.
                return frm_Main.MDIED.Last().mdi;
            });
            File.Delete(sFile);

            Assert.Equal(before, after);
            // The rows of the last print open in another window, not in the editor that printed
            // them.
            Assert.NotSame(ed, loaded);
            // The file's one row comes back with its text.
            Assert.Equal("LAST-70", loaded.ETB.Data.dSeg.Single().Line[0].sText);
        }

        [Fact]
        public void ScanPrint_ManualChoice_WithRowsInTheEditor_PrintsTheChosenFile()
        {
            string sOld = WebApiProgram.WriteETB("MANUAL-OLD.ETB", "MANUAL-OLD");
            // A full path, so the dialog finds the file whatever folder it opens in.
            string sChosen = Path.GetFullPath(WebApiProgram.WriteETB("MANUAL-NEW.ETB", "MANUAL-NEW"));
            frm_TP_Editor ed = app.NewEditor();
            // The editor now holds rows, which the manual choice must not print instead of the
            // chosen file.
            app.Ui(() => { ed.ETB.FileLoad_Json(sOld); return 0; });
            frm_ScanPrint scan = OpenScanPrint();
            // Frames logged from here on belong to this print.
            int iBefore = app.Printer.LogLines().Length;
            try
            {
                app.Ui(() =>
                {
                    // The file dialog, answered as a user types the name and presses Open.
                    System.Windows.Forms.Timer pick = new System.Windows.Forms.Timer { Interval = 200 };
                    pick.Tick += (s, e) =>
                    {
                        // Mono shows FileDialog inside a form of type DialogForm; its private
                        // owner field holds the FileDialog.
                        Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "DialogForm");
                        if (dialog == null) return;
                        // Disposed at once, so that the dialog is answered only one time.
                        pick.Dispose();
                        object fd = dialog.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
                        ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(fd)).Text = sChosen;
                        ((Button)typeof(FileDialog).GetField("openSaveButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(fd)).PerformClick();
                    };
                    pick.Start();
                    // Returns only after the dialog has been answered and the handler has
                    // finished.
                    PrintApp.Press(scan, "b_ManualEra_Click");
                    return 0;
                });
            }
            finally
            {
                // Closed and the files deleted even when the steps above throw.
                app.Ui(() => { scan.Close(); return 0; });
                File.Delete(sOld);
                File.Delete(sChosen);
            }

            string[] printed = Printed(iBefore);
            // Exactly one segment frame, and it holds the chosen file's text, not the text of the
            // editor's rows.
            Assert.True(printed.Length == 1 && printed[0].Contains(Hex("MANUAL-NEW")), string.Join(" / ", app.Boxes.Texts) + string.Join("\n", printed));
            // The completion box names the chosen file.
            Assert.Contains("檔案 MANUAL-NEW.ETB 列印完成!", app.Boxes.Texts);
        }

        [Fact]
        public void ScanPrint_EachScannedFileName_PrintsThatFile()
        {
            // The scan needs an open editor; this one starts empty.
            app.NewEditor();
            frm_ScanPrint scan = OpenScanPrint();
            TextBox t = app.Ui(() => WebApiProgram.Find<TextBox>(scan, "t_ScanModeEra"));

            // At the second scan the editor holds a document.
            try
            {
                foreach (string sText in new[] { "SCAN-A", "SCAN-B" })
                {
                    string sFile = WebApiProgram.WriteETB(sText + ".ETB", sText);
                    int iBefore = app.Printer.LogLines().Length;
                    // Scan returns after the key handler has run on the UI thread, so the file can
                    // be deleted next.
                    Scan(t, sFile);
                    File.Delete(sFile);

                    string[] printed = Printed(iBefore);
                    // Each scan prints exactly its own file, including the second one, when the
                    // editor already holds the first.
                    Assert.True(printed.Length == 1 && printed[0].Contains(Hex(sText)),
                        sText + ": " + string.Join(" / ", app.Boxes.Texts) + string.Join("\n", printed));
                }
            }
            finally
            {
                app.Ui(() => { scan.Close(); return 0; });
            }
        }

        [Fact]
        public void ScanPrint_NameOfNoFile_PrintsNothingAndKeepsTheEditorsName()
        {
            frm_TP_Editor ed = app.NewEditor();
            // The name before the scan, which a failed scan must leave unchanged.
            string sName = app.Ui(() => ed.ETB.sFileName);
            frm_ScanPrint scan = OpenScanPrint();
            int iBefore = app.Printer.LogLines().Length;
            try
            {
                // No file has this name, so the scan finds nothing to load.
                Scan(app.Ui(() => WebApiProgram.Find<TextBox>(scan, "t_ScanModeEra")), "NO-SUCH.ETB");
            }
            finally
            {
                app.Ui(() => { scan.Close(); return 0; });
            }

            // No segment frame reached the printer.
            Assert.Empty(Printed(iBefore));
            Assert.Equal(sName, app.Ui(() => ed.ETB.sFileName));
        }
    }
}
