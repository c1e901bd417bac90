using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using GarleDor;
using SolveRio;
using Xunit;

namespace RensaRel.Tests
{
    // Needs root (the stand-in printer links /dev/ttyUSB<n>), python3 and the pty shim preloaded
    // (LD_PRELOAD=stubs/ptyshim.so, as .ci/run does); no other USB serial node answering on the machine.
    public class PrinterDetectionTests
    {
        [DllImport("libc")]
        static extern int kill(int pid, int sig);

        [Fact]
        public void Scan_FindsStandinPrinter_HeldPortRefusesSecondScan()
        {
            string dir = Directory.GetCurrentDirectory();
            while (!File.Exists(Path.Combine(dir, "stubs", "standin_printer.py")))
                dir = Path.GetDirectoryName(dir);
            ProcessStartInfo psi = new ProcessStartInfo("python3", "\"" + Path.Combine(dir, "stubs", "standin_printer.py") + "\"");
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            Process printer = Process.Start(psi);
            try
            {
                string link = printer.StandardOutput.ReadLine().Substring("ready ".Length);

                TubePrinter tp = new TubePrinter();
                tp.Log = new Log("test");
                Assert.True(tp.open(), "no printer found: is stubs/ptyshim.so preloaded?");
                Assert.Equal(link, tp.PortName);
                Assert.Equal("5354414E44494E3030303031", tp.sGet_Machine_Code());

                // MCU_INIT's loop ends because the found printer's port refuses a second open.
                TubePrinter tp2 = new TubePrinter();
                tp2.Log = tp.Log;
                Assert.False(tp2.open());
                Assert.Equal("Search", tp2.PortName);
                tp.close();
            }
            finally
            {
                kill(printer.Id, 15);   // SIGTERM: the stand-in removes its link
                printer.WaitForExit(5000);
            }
        }
    }
}
