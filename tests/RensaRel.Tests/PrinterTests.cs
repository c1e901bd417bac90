/*
 * Tests TubePrinter's serial frames, its signed-byte conversions, the JSON it sends for segments,
 * how it recovers a port and what it returns when the device is silent. One database test covers
 * TP_SQL against a local MariaDB. Most tests wrap a fresh TubePrinter's port with
 * SerialPortCapture so the written bytes can be parsed back. A frame is read as FE 55, a
 * big-endian length that counts the command plus the payload, the command, the payload and one XOR
 * byte.
 */
using System;
using System.Linq;
using System.Text;
using GarleDor;
using MySql.Data.MySqlClient;
using Newtonsoft.Json.Linq;
using SolveRio;
using Stubs;
using Xunit;

namespace RensaRel.Tests
{
    /// <summary>
    /// xUnit runs tests of one collection one after another, so these never run alongside
    /// PrintTests, which uses the same serial links.
    /// </summary>
    [Collection("printer")]
    public class PrinterTests
    {
        [Fact]
        public void SetFrameData_PutsLengthCommandPayloadAndXor()
        {
            TubePrinter tp = new TubePrinter();
            byte[] frame = new byte[0];
            tp.SetFrameData(MCUCMD.Heartbeat, new byte[0], ref frame);
            // The length 1 counts only the command byte. The last byte is the XOR of length,
            // command and payload, leaving out FE 55: 0x00 ^ 0x01 ^ 0x11 = 0x10.
            Assert.Equal(new byte[] { 0xFE, 0x55, 0x00, 0x01, 0x11, 0x10 }, frame);

            tp.SetFrameData(MCUCMD.Read_Material_Printing_Parameters, new byte[] { 0x00, 0x02 }, ref frame);
            // 0x00 ^ 0x03 ^ 0x1F ^ 0x00 ^ 0x02 = 0x1E, with the length 3 being one command byte
            // plus two payload bytes.
            Assert.Equal(new byte[] { 0xFE, 0x55, 0x00, 0x03, 0x1F, 0x00, 0x02, 0x1E }, frame);
        }

        [Fact]
        public void SetFrameData_LengthAbove255_IsBigEndian()
        {
            byte[] frame = new byte[0];
            new TubePrinter().SetFrameData(MCUCMD.Print_a_Segment, new byte[300], ref frame);
            // 2 header + 2 length + 1 command + 300 payload + 1 XOR = 306 bytes.
            Assert.Equal(306, frame.Length);
            // 300 payload bytes plus the command give 301 = 0x012D, high byte first.
            Assert.Equal(new byte[] { 0x01, 0x2D, 0x40 }, frame.Skip(2).Take(3));
            // The payload is all zeros, so only the length and command bytes change the XOR.
            Assert.Equal(0x01 ^ 0x2D ^ 0x40, frame[305]);
        }

        [Fact]
        public void SignedAdjustment_TwosComplementByte()
        {
            TubePrinter tp = new TubePrinter();
            // A negative value is stored as 256 minus its magnitude: 256 - 3 = 0xFD.
            Assert.Equal(0xFD, tp.ConvertSignedStringtoByte("-3"));
            Assert.Equal(0x7F, tp.ConvertSignedStringtoByte("127"));
            Assert.Equal("-3", tp.ConvertSignedBytetoString(0xFD));
            Assert.Equal("-128", tp.ConvertSignedBytetoString(0x80));
            // Positive values get an explicit "+", while zero has no sign.
            Assert.Equal("+5", tp.ConvertSignedBytetoString(5));
            Assert.Equal("0", tp.ConvertSignedBytetoString(0));
            // 128 is one above the signed-byte range, so the conversion throws rather than
            // wrapping.
            Assert.Throws<OverflowException>(() => tp.ConvertSignedStringtoByte("128"));
        }

        [Fact]
        public void BitmapSegment_SentAsJsonWithoutBitmapNulls()
        {
            TubePrinter tp = new TubePrinter();
            SerialPortCapture port = SerialPortCapture.Attach(tp.COMport);
            tp.bPrinting_flag_ForceStop = true; // the wait for the printer's state ends at once
            TP_Segment seg = new TP_Segment { PrintMode = PrintMode.QR_CODE, Text = "AB12", Length_mm = 20 };

            tp.Print(seg);

            byte[] frame = port.Written.ToArray();
            // n counts the command plus the JSON, so the frame is n plus 2 header, 2 length and 1
            // XOR bytes.
            int n = frame[2] * 256 + frame[3];
            Assert.Equal(n + 5, frame.Length);
            Assert.Equal((byte)MCUCMD.Print_a_Segment, frame[4]);
            // The JSON starts after the command byte and is n - 1 bytes long.
            string json = Encoding.ASCII.GetString(frame, 5, n - 1);
            Assert.DoesNotContain("BXBE", json);
            Assert.DoesNotContain("\"BXBT\":null", json);

            JObject pr = JObject.Parse(json);
            // The key order is checked as well as the set of keys.
            Assert.Equal(new[] { "BM", "MT", "IOX", "IOY", "MS", "ED", "SR", "SO", "SB", "SP", "ST", "NB", "BK" },
                pr.Properties().Select(p => p.Name));
            JToken bm = pr["BK"][0]["BM"][0];
            Assert.Equal(new[] { "BOX", "BOY", "BSX", "BSY", "BEF", "BXD" }, ((JObject)bm).Properties().Select(p => p.Name));
            Assert.Equal(128, (int)bm["BSX"]);
            // There is one BXD entry for each of the 128 columns.
            Assert.Equal(128, bm["BXD"].Count());
            // 128 dots per column, 8 per byte, two hex digits per byte
            Assert.All(bm["BXD"], d => Assert.Matches("^[0-9A-F]{32}$", (string)d["BXBT"]));
        }

        [Fact]
        public void OpenPortNoLongerListed_IsClosedAndSearchedAgain()
        {
            TubePrinter tp = new TubePrinter { PortName = "/dev/ttyUSB79" };
            SerialPortCapture.Attach(tp.COMport);   // opened, then unplugged
            Assert.False(tp.open());
            // After a failed open the port name goes back to "Search" and the port is closed, so
            // the next open scans again.
            Assert.Equal(new object[] { "Search", false }, new object[] { tp.PortName, tp.COMport.IsOpen });
        }

        [Fact]
        public void Scan_PortThatDoesNotAnswer_IsClosedAndSearchedAgain()
        {
            // The StandinPrinter is paused, so the port exists but never answers the scan.
            using (StandinPrinter quiet = new StandinPrinter(79))
            {
                quiet.Pause();
                TubePrinter tp = new TubePrinter();
                Assert.False(tp.open());
                Assert.Equal(new object[] { "Search", false }, new object[] { tp.PortName, tp.COMport.IsOpen });
            }
        }

        [Fact]
        public void DeviceThatDoesNotAnswer_ReadsAndSetsFail()
        {
            // The port is attached but nothing answers, so every read and write below takes its
            // failure path.
            TubePrinter tp = new TubePrinter { Log = new Log("TE") };
            SerialPortCapture.Attach(tp.COMport);
            Assert.Equal(0u, tp.lGet_lPrinterID());
            Assert.False(tp.bSet_lPrinterID());
            Assert.Equal("", tp.sGet_Machine_Code());
            // No clock read gives the PC's time, here also the server's, so nothing is set.
            Assert.InRange(tp.dSet_DateTime(DateTime.Now, tp.Log, null, 1, ""), -2, 2);
            Assert.False(tp.BLE_JDY_Conn(new BLE_JDY { ID = "1" }));
        }

        [Fact]
        public void TextSegment_AfterABitmapPrint_SendsItsText()
        {
            TubePrinter tp = new TubePrinter();
            SerialPortCapture port = SerialPortCapture.Attach(tp.COMport);
            tp.bPrinting_flag_ForceStop = true;
            TP_Segment seg = new TP_Segment { PrintMode = PrintMode.QR_CODE, Text = "AB12", Length_mm = 20 };
            tp.Print(seg);
            // Clears the first frame's bytes so that only the text frame is parsed below.
            port.Written.SetLength(0);

            seg.PrintMode = PrintMode.Text;
            tp.Print(seg);

            byte[] frame = port.Written.ToArray();
            JToken bk = JObject.Parse(Encoding.ASCII.GetString(frame, 5, frame[2] * 256 + frame[3] - 1))["BK"][0];
            Assert.Equal(new[] { 1, 0 }, new[] { (int)bk["NCS"], (int)bk["NBM"] });
            // CSCD holds the text as UTF-16 big-endian hex, four digits per character: A, B, 1, 2.
            Assert.Equal("0041004200310032", (string)bk["CS"][0]["CSCD"]);
        }

        // The local MariaDB of .ci/run (schema src/SolveRio/Zenvorix_SQL.sql).
        const string sConn = "Server=127.0.0.1;Port=3306;Database=zenvorix;User Id=zenvorix;Password=zenvorix;SslMode=Disabled";

        static object Exec(MySqlConnection c, string sSQL, uint lMCUIDSN)
        {
            using (MySqlCommand cmd = new MySqlCommand(sSQL, c))
            {
                cmd.Parameters.AddWithValue("@SN", lMCUIDSN);
                return cmd.ExecuteScalar();
            }
        }

        [Theory]
        [InlineData("MO", "MO", "WO-2026-0815")]
        [InlineData("MO", "MO", null)]          // a null MO is written as ""
        [InlineData("Calib_H", "Calib_H", "253")]
        public void SQL_UpdateMCUIDPARM_WritesMCUIDRow(string sType, string sColumn, string sExpected)
        {
            // A fixed serial used only by this test, whose rows are removed in finally.
            const uint lSN = 180000777;
            // Calib_H is 0xFD, so the "253" case expects the unsigned byte value, not the signed
            // "-3".
            MCU mcu = new MCU { lMCUIDSN = lSN, sMO = sExpected, Calib_H = 0xFD };
            Zenvorix_SQL sql = new Zenvorix_SQL { Log = new Log("TE"), conn = new MySqlConnection(sConn) };
            sql.conn.Open();
            try
            {
                // Seeds the row with MO 'old', so the test can pass only if the update overwrites
                // it.
                Exec(sql.conn, "REPLACE INTO MCUID (MCUIDSN, MO) VALUES (@SN, 'old')", lSN);
                // Clears the log so that the single MSG read back comes from this call.
                Exec(sql.conn, "DELETE FROM MSGLOG WHERE MCUIDSN=@SN", lSN);

                // The text " unit test" is appended to "UpdateMCUIDPARM" in the MSGLOG entry.
                new TP_SQL().SQL_UpdateMCUIDPARM(sType, " unit test", mcu, sql);

                Assert.Equal(sExpected ?? "", Exec(sql.conn, "SELECT " + sColumn + " FROM MCUID WHERE MCUIDSN=@SN", lSN).ToString());
                Assert.Equal("UpdateMCUIDPARM unit test", Exec(sql.conn, "SELECT MSG FROM MSGLOG WHERE MCUIDSN=@SN", lSN));
            }
            finally
            {
                // Runs even when an assertion fails, so a later run starts without leftover rows.
                Exec(sql.conn, "DELETE FROM MCUID WHERE MCUIDSN=@SN", lSN);
                Exec(sql.conn, "DELETE FROM MSGLOG WHERE MCUIDSN=@SN", lSN);
                sql.conn.Close();
            }
        }
    }
}
