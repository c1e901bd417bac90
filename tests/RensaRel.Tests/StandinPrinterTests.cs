/*
 * Runs TubePrinter, set up as the main window's printer check sets it up, against a StandinPrinter
 * process, each test on its own /dev/ttyUSB<n>. Each test opens the printer through Found, which
 * scans the ports. The tests check that open finds the port and holds it, that the detection reads
 * fill MCU, that adjustment data written through one open can be read back through a fresh one,
 * and that printing a text segment grows the statistics by the length of the frame that was
 * logged. Every TubePrinter is closed before the next open, because a held port refuses a second
 * open.
 */
using System;
using System.Diagnostics;
using System.Linq;
using GarleDor;
using Newtonsoft.Json.Linq;
using SolveRio;
using Xunit;

namespace RensaRel.Tests
{
    // TubePrinter as frm_Main.MCU_INIT uses it, against the stand-in printer (StandinPrinter.cs:
    // root, the pty shim preloaded); each test on its own /dev/ttyUSB<n>.
    [Collection("printer")]
    public class StandinPrinterTests
    {
        // As frm_Main.tpCheckTubePrinter creates it.
        static TubePrinter Found()
        {
            TubePrinter tp = new TubePrinter();
            tp.Log = new Log("test");
            // open() scans the serial ports and returns false when no device answers, so the
            // message points at the usual cause.
            Assert.True(tp.open(), "no printer found: is stubs/ptyshim.so preloaded?");
            return tp;
        }

        [Fact]
        public void Open_FindsThePrinterByHeartbeat_HeldPortRefusesASecondOpen()
        {
            using (StandinPrinter printer = new StandinPrinter(42))
            {
                TubePrinter tp = Found();
                // Link is the device path the StandinPrinter process reported in its "ready" line,
                // so the scan chose that process's port.
                Assert.Equal(printer.Link, tp.PortName);
                Assert.True(tp.bGet_Heartbeat());

                // MCU_INIT's loop ends because the found printer's port refuses a second open.
                TubePrinter tp2 = new TubePrinter();
                Assert.False(tp2.open());
                // After a failed scan, PortName keeps the value "Search".
                Assert.Equal("Search", tp2.PortName);
                tp.close();
            }
        }

        [Fact]
        public void DetectionReads_FillMCU()
        {
            // With --cut-knife-error, the status read below carries Cut_Knife_Error in
            // Initialize_Error_Flag.
            using (new StandinPrinter(43, "--cut-knife-error"))
            {
                TubePrinter tp = Found();
                Assert.Equal("5354414E44494E3030303031", tp.sGet_Machine_Code());
                tp.Read_Factory_Device_Information();
                tp.iRead_Machine_Status();
                tp.close();

                Assert.Equal("STANDIN0001", tp.MCU.sPrinterSN);
                Assert.Equal("01.40", tp.MCU.sFirmwareVer);
                Assert.Equal(FWIDClass.ME_1_Series, tp.MCU.iFWIDClass);
                // The flag is one bit of the enum, so a nonzero AND means the bit is set.
                Assert.NotEqual(0, tp.MCU.Machine_Status.Initialize_Error_Flag & e_ML_Machine_Status.Cut_Knife_Error);
            }
        }

        [Fact]
        public void AdjustmentSet_ReadsBack()
        {
            using (new StandinPrinter(44))
            {
                TubePrinter tp = Found();
                // The same indices 3 and 5 are passed to Set_Adjustment_Data and
                // Read_Adjustment_Data.
                MCU_Adjustment_Data slot = tp.MCU.Adju[3][5];
                // "-3" becomes its two's-complement byte, 256 - 3 = 253 = 0xFD, which is the first
                // byte asserted below.
                slot.bHorizontal = tp.ConvertSignedStringtoByte("-3");
                slot.bVertical = 2;
                slot.bHalf_Cut = 5;
                slot.bFull_Cut = 1;
                tp.Set_Adjustment_Data(3, 5);
                tp.close();

                // A fresh TubePrinter has its own MCU, so the values below must come from the
                // device and not from the slot written above.
                TubePrinter tp2 = Found();
                tp2.Read_Adjustment_Data(3, 5);
                tp2.close();
                MCU_Adjustment_Data read = tp2.MCU.Adju[3][5];
                Assert.True(read.bMCURead);
                Assert.Equal(new byte[] { 0xFD, 2, 5, 1 }, new[] { read.bHorizontal, read.bVertical, read.bHalf_Cut, read.bFull_Cut });
            }
        }

        [Fact]
        public void TextSegment_PrintEndsOnTheSegmentsLastFrame_StatisticsGrowByItsLength()
        {
            using (StandinPrinter printer = new StandinPrinter(45))
            {
                TubePrinter tp = Found();
                tp.Read_Statistics_Summary();
                // The baseline for the length difference asserted at the end.
                uint before = tp.TP_Statistics_Summary.lTotal_Length;
                TP_Segment seg = new TP_Segment { Text = "AB", Length_mm = 20 };
                seg.CS[0].CSFS = 3;

                Stopwatch sw = Stopwatch.StartNew();
                tp.Print(seg);
                // The wait ended on the printer's B1 05, not on the 10 s silence limit.
                Assert.True(sw.Elapsed.TotalSeconds < 10);

                tp.Read_Statistics_Summary();
                tp.close();
                // Single also asserts that the print sent exactly one 0x40 frame.
                JObject sent = (JObject)printer.LogLines().Single(l => (string)l["cmd"] == "0x40")["segment"];
                // CSCD holds the text as four hex digits per character, for example "AB" as
                // 00410042.
                Assert.Equal("00410042", (string)sent["BK"][0]["CS"][0]["CSCD"]);
                // The statistics grow by SR + BP of the first block + SO of the sent segment; for
                // example, SR 5, BP 20 and SO 5 give a difference of 30.
                Assert.Equal((uint)sent["SR"] + (uint)sent["BK"][0]["BP"] + (uint)sent["SO"], tp.TP_Statistics_Summary.lTotal_Length - before);
            }
        }
    }
}
