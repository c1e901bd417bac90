using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using GarleDor;
using Newtonsoft.Json.Linq;
using Xunit;

namespace RensaRel.Tests
{
    // The program's main window runs on its own UI thread and finds the stand-in printer
    // (StandinPrinter.cs) at start; each test opens a document in a new editor and presses Print
    // (b_Print_Click). The stand-in logs every frame it receives. Message boxes are read and closed
    // as they appear.
    public class PrintApp : IDisposable
    {
        const int N = 48;           // the stand-in's /dev/ttyUSB<N>
        public frm_Main Main;
        MessageBoxCloser boxes;
        int iBoxStart;
        readonly string sDir;
        int iLogStart;
        StandinPrinter printer;

        public PrintApp()
        {
            sDir = AppDomain.CurrentDomain.BaseDirectory;
            Directory.SetCurrentDirectory(sDir);
            StartPrinter();
            try { Start(); }
            catch (Exception) { Dispose(); throw; }
        }

        void Start()
        {
            ManualResetEvent shown = new ManualResetEvent(false);
            Exception uiError = null;
            Thread ui = new Thread(() =>
            {
                try
                {
                    // Closes every message box as it appears and keeps its text.
                    boxes = new MessageBoxCloser();
                    Main = new frm_Main();
                    Main.Shown += (s, e) => shown.Set();
                    Application.Run(Main);
                }
                catch (Exception ex)
                {
                    uiError = ex;
                    shown.Set();
                }
            });
            ui.IsBackground = true;
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            shown.WaitOne(60000);
            Assert.True(uiError == null, "the main window failed: " + uiError);

            for (int i = 0; i < 600 && !Ui(() => frm_Main.TP.Length > 0 && frm_Main.MDIED.Length > 0); i++)
                Thread.Sleep(100);
            Assert.True(Ui(() => frm_Main.TP.Length > 0), "no printer found: is stubs/ptyshim.so preloaded?");
        }

        /// <summary>
        /// The texts of the message boxes shown since the last Print began.
        /// </summary>
        public string[] Messages
        {
            get { return boxes.Texts.Skip(iBoxStart).ToArray(); }
        }

        /// <summary>
        /// A new stand-in on the same link, with its own log; the old one ends after the link has
        /// moved, so the program's USB watcher sees no change.
        /// </summary>
        public void StartPrinter(params string[] options)
        {
            StandinPrinter old = printer;
            printer = new StandinPrinter(N, new[] { "--speed", "400" }.Concat(options).ToArray());
            if (old != null) old.Dispose();
        }

        public T Ui<T>(Func<T> f)
        {
            return (T)Main.Invoke(f);
        }

        public static T Find<T>(Form form, string sName) where T : Control
        {
            return (T)form.Controls.Find(sName, true).First();
        }

        /// <summary>
        /// Writes the .ETB document and opens it as File → Open does with an editor in use: a new
        /// editor loads it. Returns that editor.
        /// </summary>
        public frm_TP_Editor Open(string sETB)
        {
            string sFile = Path.Combine(sDir, "print_" + Guid.NewGuid().ToString("N") + ".ETB");
            File.WriteAllText(sFile, sETB);
            return Ui(() =>
            {
                Label l = Find<Label>(Main, "l_for_Trigger_Main");
                l.Text = (l.Text.StartsWith("NEW+") ? "NEW-" : "NEW+") + sFile;
                return frm_Main.MDIED.Select(m => m.mdi).Last(ed => ed.ETB.sFileName == Path.GetFileName(sFile));
            });
        }

        /// <summary>
        /// Presses Print on the editor; while it prints, whileRunning runs on the test thread.
        /// </summary>
        public void Print(frm_TP_Editor ed, Action whileRunning = null)
        {
            iBoxStart = boxes.Texts.Length;
            iLogStart = printer.LogLines().Length;
            // Only this stand-in, should other USB serial nodes answer on the machine.
            Ui(() => frm_Main.TP = frm_Main.TP.Where(t => t.sPortName == printer.Link).ToArray());
            ManualResetEvent done = new ManualResetEvent(false);
            Main.BeginInvoke((Action)(() =>
            {
                try { Press(ed, "b_Print_Click"); }
                finally { done.Set(); }
            }));
            if (whileRunning != null) whileRunning();
            Assert.True(done.WaitOne(120000), "the print did not end");
        }

        public static void Press(Form form, string sHandler)
        {
            form.GetType().GetMethod(sHandler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
        }

        /// <summary>
        /// The frames the stand-in received since the last Print began: one JSON object each.
        /// </summary>
        public JObject[] Frames()
        {
            return printer.LogLines().Skip(iLogStart).ToArray();
        }

        public JObject[] Segments()
        {
            return Frames().Where(f => (string)f["cmd"] == "0x40").Select(f => (JObject)f["segment"]).ToArray();
        }

        public void Dispose()
        {
            if (printer != null) printer.Dispose();
            try { Main.BeginInvoke((Action)Application.ExitThread); } catch (Exception) { }
        }
    }

    [Collection("printer")]
    public class PrintTests : IClassFixture<PrintApp>
    {
        readonly PrintApp app;

        public PrintTests(PrintApp app)
        {
            this.app = app;
        }

        // A document of rows {copies, text, attributes, line-1 font, counter type, from, to}, print
        // order du, tube 3.0 mm², half cut, centred.
        static string Etb(int du, params object[][] rows)
        {
            return new JObject(
                new JProperty("NSG", rows.Length), new JProperty("CO", 0), new JProperty("MT", 0), new JProperty("MS", 2),
                new JProperty("ED", 1), new JProperty("DU", du), new JProperty("CS69", 0), new JProperty("CSIJ", 0),
                new JProperty("AL", 1), new JProperty("SLMIN", 50), new JProperty("PIC", new JArray()),
                new JProperty("SG", new JArray(rows.Select(r => new JObject(
                    new JProperty("MU", r[0]), new JProperty("SL", 0), new JProperty("LS", 3), new JProperty("BFT", 0),
                    new JProperty("CSLO", 0), new JProperty("INV", 0), new JProperty("CN", r.Length > 4 ? r[4] : 0),
                    new JProperty("CA", r.Length > 4 ? r[5] : ""), new JProperty("CZ", r.Length > 4 ? r[6] : ""),
                    new JProperty("CSTP", 1), new JProperty("NC", false), new JProperty("TX", r[1]), new JProperty("TA", r[2]),
                    new JProperty("L", new JArray(new JObject(new JProperty("CSFS", 4), new JProperty("CSCW", 1),
                        new JProperty("CSLS", 3), new JProperty("FN", r.Length > 3 ? r[3] : null))))))))).ToString();
        }

        // The text of a text segment, its character strings joined with "|".
        static string Text(JObject seg)
        {
            return string.Join("|", seg["BK"][0]["CS"].Select(cs => Encoding.BigEndianUnicode.GetString(
                Enumerable.Range(0, ((string)cs["CSCD"]).Length / 2).Select(i => Convert.ToByte(((string)cs["CSCD"]).Substring(i * 2, 2), 16)).ToArray())));
        }

        // Priority 0 sends each number once with SP = copies (the printer repeats it), priority 1
        // every copy on its own. The printer's repeating schedule counts every copy, so the bar
        // reaches its maximum (copies in the set) either way.
        [Theory]
        [InlineData(0, "A,1,1,2,2", 3)]
        [InlineData(1, "A,1,2,1,2", 5)]
        public void TwoRows_EveryCopyInPriorityOrder_ProgressReachesItsMaximum(int du, string sLabels, int iSegments)
        {
            frm_TP_Editor ed = app.Open(Etb(du, new object[] { 1, "A", "-" }, new object[] { 2, "N", "N", null, 2, "1", "2" }));

            app.Print(ed);

            JObject[] segs = app.Segments();
            Assert.Equal(sLabels, string.Join(",", segs.SelectMany(s => Enumerable.Repeat(Text(s), (int)s["SP"]))));
            Assert.Equal(iSegments, segs.Length);
            Assert.Equal(0, (int)segs.Last()["ST"]);
            Assert.All(segs.Take(segs.Length - 1), s => Assert.Equal(1, (int)s["ST"]));
            ProgressBar bar = app.Ui(() => PrintApp.Find<ProgressBar>(ed, "progressBar_Print"));
            Assert.Equal(5, app.Ui(() => bar.Maximum));
            Assert.Equal(5, app.Ui(() => bar.Value));
        }

        [Fact]
        public void Superscript_SentAsItsOwnCharacterString_InTheSubFont()
        {
            frm_TP_Editor ed = app.Open(Etb(0, new object[] { 1, "PANEL-3", "------U" }));

            app.Print(ed);

            JObject seg = app.Segments().Single();
            JToken cs = seg["BK"][0]["CS"];
            Assert.Equal("PANEL-|3", Text(seg));
            Assert.True((int)cs[1]["CSFS"] < (int)cs[0]["CSFS"]);
        }

        [Fact]
        public void PCFontRow_GoesAsChainedBitmapSlices()
        {
            frm_TP_Editor ed = app.Open(Etb(0, new object[] { 1, "PC FONT BITMAP ROW", "------------------", "DejaVu Sans" }));

            app.Print(ed);

            JObject[] segs = app.Segments();
            Assert.True(segs.Length > 1);
            Assert.All(segs, s =>
            {
                JToken bm = s["BK"][0]["BM"][0];
                Assert.Equal(0, (int)s["BK"][0]["NCS"]);
                Assert.Equal((int)bm["BSX"], bm["BXD"].Count());
                Assert.Equal((int)s["BK"][0]["BP"], (int)bm["BSX"]);
            });
            Assert.Contains(segs.SelectMany(s => s["BK"][0]["BM"][0]["BXD"]), d => ((string)d["BXBT"]).Trim('0') != "");
            // Only the first slice has the lead, only the last the trail, the half cut and the full cut.
            Assert.Equal(segs.Select((s, i) => i == segs.Length - 1 ? "0 1" : "1 0"), segs.Select(s => (int)s["ST"] + " " + (int)s["ED"]));
            Assert.True((int)segs[0]["SR"] > 0 && (int)segs.Last()["SO"] > 0);
            Assert.All(segs.Skip(1), s => Assert.Equal(0, (int)s["SR"]));
            Assert.All(segs.Take(segs.Length - 1), s => Assert.Equal(0, (int)s["SO"]));
        }

        [Fact]
        public void CounterRow_PrintsEachNumberPaddedInItsText()
        {
            frm_TP_Editor ed = app.Open(Etb(0, new object[] { 1, "CB-N", "---N", null, 2, "01", "03" }));

            app.Print(ed);

            Assert.Equal(new[] { "CB-01", "CB-02", "CB-03" }, app.Segments().Select(Text));
        }

        [Fact]
        public void TwoSets_NoFullCutBetween_Send20mmSpacer_OneFullCutAtTheEnd()
        {
            frm_TP_Editor ed = app.Open(Etb(0, new object[] { 1, "A", "-" }));
            app.Ui(() =>
            {
                PrintApp.Find<TextBox>(ed, "t_Sets").Text = "2";
                PrintApp.Find<CheckBox>(ed, "c_NoFCBetweenSet").Checked = true;
                return 0;
            });

            app.Print(ed);

            JObject[] segs = app.Segments();
            Assert.Equal(new[] { "A", "", "A" }, segs.Select(Text));
            Assert.Equal(new[] { 1, 1, 0 }, segs.Select(s => (int)s["ST"]));
            // 20 mm at 300 dpi, lead + block + trail
            Assert.Equal(236, (int)segs[1]["SR"] + (int)segs[1]["BK"][0]["BP"] + (int)segs[1]["SO"]);
        }

        [Fact]
        public void EmptyRibbon_RefusesThePrint()
        {
            app.StartPrinter("--ribbon", "0");
            try
            {
                frm_TP_Editor ed = app.Open(Etb(0, new object[] { 1, "A", "-" }));

                app.Print(ed);

                Assert.Contains("請更換新色帶", app.Messages);
                Assert.Empty(app.Segments());
                // The refused print closes the port it opened.
                Assert.False(app.Ui(() => frm_Main.TP.Single().tp.COMport.IsOpen));
            }
            finally
            {
                app.StartPrinter();
            }
        }

        [Fact]
        public void Sticker_SensorMatchingNoSize_WarnsAndPrints()
        {
            // An ME_2 printer with sticker stock whose size sensors (bits 2 and 3) are both set.
            app.StartPrinter("--model", "85", "--sensor", "14");
            TubePrinter tp = app.Ui(() => frm_Main.TP.Single().tp);
            tp.MCU.iFWIDClass = FWIDClass.ME_2_Series;
            try
            {
                JObject etb = JObject.Parse(Etb(0, new object[] { 1, "A", "-" }));
                etb["MT"] = 1; etb["MS"] = 0;
                frm_TP_Editor ed = app.Open(etb.ToString());

                app.Print(ed);

                Assert.Contains(app.Messages, m => m.StartsWith("設定貼紙尺寸(") && m.EndsWith(")與裝置不同()"));
                Assert.Single(app.Segments());
            }
            finally
            {
                tp.MCU.iFWIDClass = FWIDClass.ME_1_Series;
                app.StartPrinter();
            }
        }

        // Two printers: an editor left after another one closes still finds its own choice.
        [Fact]
        public void TwoPrinters_EditorLeftAfterAnotherCloses_PrintsOnItsChoice()
        {
            frm_TP_Editor a = app.Open(Etb(0, new object[] { 1, "A", "-" }));
            frm_TP_Editor b = app.Open(Etb(0, new object[] { 1, "B", "-" }));
            TPInfo[] one = app.Ui(() => frm_Main.TP);
            app.Ui(() => { frm_Main.TP = new[] { one[0], one[0] }; a.Close(); return 0; });
            try { app.Print(b); }
            finally { app.Ui(() => frm_Main.TP = one); }

            Assert.Equal("B", Text(app.Segments().Single()));
        }

        [Fact]
        public void Stop_DuringAJob_EndsIt()
        {
            app.StartPrinter("--speed", "5");
            try
            {
                frm_TP_Editor ed = app.Open(Etb(0, new object[] { 1, "N", "N", null, 2, "1", "20" }));

                app.Print(ed, () =>
                {
                    for (int i = 0; i < 300 && app.Segments().Length == 0; i++)
                        Thread.Sleep(100);
                    app.Ui(() => { PrintApp.Press(ed, "b_Print_Stop_Click"); return 0; });
                });

                Assert.Contains(app.Frames(), f => (string)f["cmd"] == "0x41" && (string)f["payload"] == "06");
                Assert.InRange(app.Segments().Length, 1, 3);
                Assert.Equal("00", (string)app.Frames().Last(f => (string)f["cmd"] == "0x23")["payload"]);
            }
            finally
            {
                app.StartPrinter();
            }
        }
    }
}
