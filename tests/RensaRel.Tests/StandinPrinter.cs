using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;

namespace RensaRel.Tests
{
    /// <summary>
    /// Test classes that start a stand-in printer: they never run at the same time, because the
    /// program's scan takes any answering /dev/ttyUSB*.
    /// </summary>
    [CollectionDefinition("printer")]
    public class PrinterCollection
    {
    }

    /// <summary>
    /// Starts the stand-in printer (stubs/StandinPrinter, built beside the tests) with mono on
    /// /dev/ttyUSB&lt;n&gt; with the given options, and ends it with SIGTERM. Needs root and the pty shim
    /// preloaded for the test run (LD_PRELOAD=stubs/ptyshim.so, as .ci/run does).
    /// </summary>
    public class StandinPrinter : IDisposable
    {
        [DllImport("libc")]
        static extern int kill(int pid, int sig);

        readonly Process process;
        readonly string sLog;

        public string Link { get; private set; }

        public StandinPrinter(int n, params string[] options)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            sLog = Path.Combine(dir, "standin" + n + "_" + Guid.NewGuid().ToString("N") + ".log");
            string[] args = new[] { Path.Combine(dir, "StandinPrinter.exe"), "--link", "/dev/ttyUSB" + n, "--log", sLog }.Concat(options).ToArray();
            process = new Process();
            process.StartInfo = new ProcessStartInfo("mono", string.Join(" ", args.Select(a => "\"" + a + "\"")));
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.RedirectStandardError = true;
            ManualResetEvent ready = new ManualResetEvent(false);
            // Read to the end, so the served-command lines never fill the pipe.
            process.OutputDataReceived += (s, e) =>
            {
                if (e.Data == null || e.Data.StartsWith("ready "))
                {
                    if (e.Data != null) Link = e.Data.Substring("ready ".Length);
                    ready.Set();
                }
            };
            process.Start();
            process.BeginOutputReadLine();
            if (!ready.WaitOne(30000) || Link == null)
            {
                Dispose();
                throw new InvalidOperationException("the stand-in printer on /dev/ttyUSB" + n + " did not start: " + process.StandardError.ReadToEnd());
            }
        }

        /// <summary>
        /// One JSON object per frame the stand-in received: "cmd" ("0x40"), "segment" (the parsed
        /// segment JSON of a 0x40) or "payload" (hex), "t".
        /// </summary>
        public JObject[] LogLines()
        {
            return File.Exists(sLog) ? File.ReadAllLines(sLog).Select(JObject.Parse).ToArray() : new JObject[0];
        }

        /// <summary>
        /// Stops the stand-in (SIGSTOP): its device stays listed and opens, and answers nothing.
        /// </summary>
        public void Pause()
        {
            kill(process.Id, 19);
        }

        public void Dispose()
        {
            if (!process.HasExited)
            {
                kill(process.Id, 15);   // SIGTERM: the stand-in removes its link
                kill(process.Id, 18);   // SIGCONT, so a paused one gets it
            }
            process.WaitForExit(5000);
        }
    }
}
