/*
 * Integration tests that drive Zenvorix_SQL against a live database, covering PC registration,
 * message logging, keep-alive detection, offline failure and program version comparison. Each test
 * writes or deletes dat/SQL.Json, opens through OpenOnline or open, and seeds or removes rows with
 * Exec on a separate connection. xUnit builds a fresh instance per test and disposes it
 * afterwards, so the constructor and Dispose bracket every single test.
 */
using System;
using System.Diagnostics;
using System.IO;
using MySql.Data.MySqlClient;
using SolveRio;
using Xunit;

namespace RensaRel.Tests
{
    // Against the local MariaDB that .ci/run starts: database zenvorix from src/SolveRio/Zenvorix_SQL.sql,
    // user zenvorix/zenvorix on 127.0.0.1:3306. Each test writes the dat/SQL.Json it needs; the
    // shipped file is put back afterwards.
    public class ZenvorixSQLTests : IDisposable
    {
        const string sSQLJson = "dat/SQL.Json";
        const string sConn = "Server=127.0.0.1;Port=3306;Database=zenvorix;User Id=zenvorix;Password=zenvorix;SslMode=Disabled";
        readonly string sShipped;

        public ZenvorixSQLTests()
        {
            // A null here records that no settings file existed, which makes Dispose delete the
            // file instead of restoring it.
            sShipped = File.Exists(sSQLJson) ? File.ReadAllText(sSQLJson) : null;
        }

        public void Dispose()
        {
            if (sShipped != null) File.WriteAllText(sSQLJson, sShipped);
            else File.Delete(sSQLJson);
        }

        static void WriteSettings(string sServer, uint iPort)
        {
            Directory.CreateDirectory("dat");
            // sServer is placed into the JSON text as is, without escaping. bServerAtChina is
            // written as true, and the first test expects to read it back from the opened object.
            File.WriteAllText(sSQLJson, "{ \"sServer\": \"" + sServer + "\", \"iPort\": " + iPort +
                ", \"sDatabase\": \"zenvorix\", \"sUser\": \"zenvorix\", \"sPassword\": \"zenvorix\", \"bServerAtChina\": true }");
        }

        internal static object Exec(string sSQL, params object[] values)
        {
            using (MySqlConnection c = new MySqlConnection(sConn))
            using (MySqlCommand cmd = new MySqlCommand(sSQL, c))
            {
                c.Open();
                // Parameters are named @p0, @p1 and so on in argument order, so the SQL text must
                // use exactly those names. ExecuteScalar returns the first column of the first
                // row, or null when there is none.
                for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("@p" + i, values[i]);
                return cmd.ExecuteScalar();
            }
        }

        static Zenvorix_SQL OpenOnline(string sLogClass)
        {
            WriteSettings("127.0.0.1", 3306);
            Zenvorix_SQL sql = new Zenvorix_SQL();
            sql.Log = new Log(sLogClass);
            sql.GenCmdOSVersion(Path.GetTempPath() + "$$$.txt");
            // Every online test depends on this open succeeding, so a failure stops the test here.
            Assert.True(sql.open("1.02.00R", 15, true));
            return sql;
        }

        [Fact]
        public void Open_RegistersThisPC_SecondOpenFindsSameRow()
        {
            // Removing any leftover row for this machine makes the first open insert a fresh one,
            // so lCTR starts at 1.
            Exec("DELETE FROM PCID WHERE PCID=@p0", Environment.MachineName);

            Zenvorix_SQL first = OpenOnline("TE");
            Assert.True(first.bOpen && first.Open_Finish && first.bServerAtChina);
            Assert.NotEqual(0u, first.PCID.lPCIDSN);
            Assert.Equal(Environment.MachineName, first.PCID.sPCID);
            Assert.Equal("1.02.00R", first.PCID.SW);
            Assert.Equal(Environment.OSVersion.VersionString, first.PCID.OS);
            Assert.Equal(1u, first.PCID.lCTR);
            Assert.False(first.PCID.bZenvorixGroup);
            // This serial is stored on the PC row, and the second open must read it back as
            // lPCMCUSN with lPCMCUCTR at 1.
            first.SQL_PCID_UpdateMCUIDSN(180000123);
            first.close();
            Assert.False(first.bOpen || first.Open_Finish);

            // The administrator puts the PC into the group; the next start reads it from the row.
            Exec("UPDATE PCID SET ZenvorixGroup=1 WHERE PCID=@p0", Environment.MachineName);
            Zenvorix_SQL second = OpenOnline("TE");
            Assert.Equal(first.PCID.lPCIDSN, second.PCID.lPCIDSN);
            // The counter grows by one per open of the same PC: 1 after the first, 2 after this
            // one.
            Assert.Equal(2u, second.PCID.lCTR);
            Assert.Equal(180000123u, second.PCID.lPCMCUSN);
            Assert.Equal(1u, second.PCID.lPCMCUCTR);
            Assert.True(second.PCID.bZenvorixGroup);
            second.close();
            Exec("DELETE FROM PCID WHERE PCID=@p0", Environment.MachineName);
        }

        [Fact]
        public void SQL_MSGLOG_WritesRowForThisPCAndPrinter()
        {
            Zenvorix_SQL sql = OpenOnline("TE");
            string sMsg = "Cutting_Board: [Fail](TE) " + Guid.NewGuid();
            sql.SQL_MSGLOG(sMsg, 180000123);
            Assert.True(sql.bKeepAlive());
            sql.close();

            // The Guid makes the message unique, so the query finds only this row. If PCIDSN were
            // 42, the expected text would be "42/180000123/TE".
            Assert.Equal(sql.PCID.lPCIDSN + "/180000123/TE",
                Exec("SELECT CONCAT(PCIDSN, '/', MCUIDSN, '/', CLASS) FROM MSGLOG WHERE MSG=@p0", sMsg));
            Exec("DELETE FROM MSGLOG WHERE MSG=@p0", sMsg);
        }

        [Fact]
        public void bKeepAlive_FalseOnceServerEndsTheConnection()
        {
            Zenvorix_SQL sql = OpenOnline("TE");
            Assert.True(sql.bKeepAlive());
            // KILL from a second connection ends the session whose thread id the object's own
            // connection reports. bKeepAlive must notice this and clear both open flags.
            Exec("KILL @p0", sql.conn.ServerThread);
            Assert.False(sql.bKeepAlive());
            Assert.False(sql.bOpen || sql.Open_Finish);
        }

        [Theory]
        [InlineData(null, 3306u)]        // no dat/SQL.Json
        [InlineData("", 3306u)]          // empty sServer
        [InlineData("127.0.0.1", 1u)]    // nothing answers
        public void Open_ReturnsFalse_OfflineOrUnreachable(string sServer, uint iPort)
        {
            // null stands for a missing settings file rather than a server name.
            if (sServer == null) File.Delete(sSQLJson);
            else WriteSettings(sServer, iPort);
            Zenvorix_SQL sql = new Zenvorix_SQL();
            sql.Log = new Log("TE");

            Stopwatch sw = Stopwatch.StartNew();
            Assert.False(sql.open("1.02.00R", 15, true));
            // The time bound checks that an unreachable port fails quickly instead of waiting out
            // a long connect timeout.
            Assert.True(sw.Elapsed.TotalSeconds < 5);
            Assert.False(sql.bOpen || sql.Open_Finish);
            // PCID must exist even after a failed open, with the group flag left false.
            Assert.NotNull(sql.PCID);
            Assert.False(sql.PCID.bZenvorixGroup);
        }

        [Theory]
        [InlineData("20260401_V1.03.00R", VERSION_Mode.VER_NEW, true)]
        [InlineData("20260315_V1.02.00R", VERSION_Mode.VER_SAME, false)]
        [InlineData(null, VERSION_Mode.VER_DB_NOData, false)]
        public void SQL_CheckNewProgVer_fromPROG_ComparesWithPROG(string sDBVer, VERSION_Mode expected, bool bMessage)
        {
            // A program id of its own, so the program's "TE" row is left alone.
            Exec("DELETE FROM PROG WHERE PROGID='UT'");
            // With a null version no PROG row is inserted, which should yield VER_DB_NOData.
            if (sDBVer != null) Exec("INSERT INTO PROG (PROGID, VER) VALUES ('UT', @p0)", sDBVer);
            Zenvorix_SQL sql = OpenOnline("UT");

            VERSION_Mode mode;
            MessageBoxCloser boxes = new MessageBoxCloser();
            // The running version is passed in. For example, a stored 20260401_V1.03.00R against
            // 20260315_V1.02.00R gives VER_NEW, and only that case expects a message box.
            using (boxes) mode = sql.SQL_CheckNewProgVer_fromPROG("20260315_V1.02.00R");
            sql.close();
            // Cleanup runs before the asserts, so a failing assert cannot leave the UT row behind.
            Exec("DELETE FROM PROG WHERE PROGID='UT'");

            Assert.Equal(expected, mode);
            Assert.Equal(bMessage, boxes.Texts.Length > 0);
        }
    }
}
