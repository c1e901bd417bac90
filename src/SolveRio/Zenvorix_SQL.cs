using System;
using System.IO;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;

namespace SolveRio
{
    // ───────────────────────────────────────────────
    // Zenvorix_SQL 클래스
    // ───────────────────────────────────────────────
    /// <summary>
    /// The program's database on MySQL/MariaDB. The connection comes from dat/SQL.Json; without the
    /// file or with an empty sServer the program stays offline. The UI thread, the keep-alive timer
    /// and the USB event thread share conn, so every command of this class runs inside a lock on
    /// oBusy.
    /// </summary>
    public class Zenvorix_SQL
    {
        #region 프로퍼티
        public MySqlConnection conn;
        public Log Log;
        public PCID PCID;
        public bool bOpen = false;
        public bool Open_Finish = false;
        public bool bServerAtChina = false;
        #endregion
        private readonly object oBusy = new object();

        public Zenvorix_SQL()
        {
            PCID = new PCID();
        }

        /// <summary>
        /// Keeps the OS version in PCID.OS for open() and writes it to sTempFile.
        /// </summary>
        public void GenCmdOSVersion(string sTempFile)
        {
            PCID.OS = Environment.OSVersion.VersionString;
            File.WriteAllText(sTempFile, PCID.OS);
        }

        /// <summary>
        /// Connects with the settings of dat/SQL.Json (iTimeout seconds), registers this PC by its
        /// machine name when bUpdatePCID, and loads its PCID row. False when offline or the
        /// connection fails.
        /// </summary>
        public bool open(string sSWVer, int iTimeout, bool bUpdatePCID)
        {
            string sSQLJson = "dat/SQL.Json";
            if (!File.Exists(sSQLJson)) return false;
            SQL_File SF = JsonConvert.DeserializeObject<SQL_File>(File.ReadAllText(sSQLJson));
            bServerAtChina = SF.bServerAtChina;
            if (string.IsNullOrEmpty(SF.sServer)) return false;

            MySqlConnectionStringBuilder csb = new MySqlConnectionStringBuilder();
            csb.Server = SF.sServer;
            csb.Port = SF.iPort;
            csb.Database = SF.sDatabase;
            csb.UserID = SF.sUser;
            csb.Password = SF.sPassword;
            csb.ConnectionTimeout = (uint)iTimeout;
            csb.SslMode = MySqlSslMode.Disabled;
            try
            {
                lock (oBusy)
                {
                    conn = new MySqlConnection(csb.ConnectionString);
                    conn.Open();
                    string sPCID = Environment.MachineName;
                    if (bUpdatePCID)
                    {
                        // A new row keeps ZenvorixGroup = 0 from the column default.
                        using (MySqlCommand cmd = new MySqlCommand("INSERT INTO PCID (PCID, SW, OS, CTR) VALUES (@PCID, @SW, @OS, 1) ON DUPLICATE KEY UPDATE SW=VALUES(SW), OS=VALUES(OS), CTR=CTR+1", conn))
                        {
                            cmd.Parameters.AddWithValue("@PCID", sPCID);
                            cmd.Parameters.AddWithValue("@SW", sSWVer);
                            cmd.Parameters.AddWithValue("@OS", PCID.OS ?? "");
                            cmd.ExecuteNonQuery();
                        }
                    }
                    using (MySqlCommand cmd = new MySqlCommand("SELECT PCIDSN, PCID, SW, OS, CTR, PCMCUCTR, PCMCUSN, ZenvorixGroup FROM PCID WHERE PCID=@PCID", conn))
                    {
                        cmd.Parameters.AddWithValue("@PCID", sPCID);
                        using (MySqlDataReader reader = cmd.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                PCID.lPCIDSN = reader.GetUInt32("PCIDSN");
                                PCID.sPCID = reader.GetString("PCID");
                                PCID.SW = reader.GetString("SW");
                                PCID.OS = reader.GetString("OS");
                                PCID.lCTR = reader.GetUInt32("CTR");
                                PCID.lPCMCUCTR = reader.GetUInt32("PCMCUCTR");
                                PCID.lPCMCUSN = reader.GetUInt32("PCMCUSN");
                                PCID.bZenvorixGroup = reader.GetBoolean("ZenvorixGroup");
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                conn.Close();
                return false;
            }
            bOpen = true;
            Open_Finish = true;
            return true;
        }

        /// <summary>
        /// Compares the PROG row of this program (Log.sLogClass) with sVer and tells the user when
        /// the database holds a newer version.
        /// </summary>
        public VERSION_Mode SQL_CheckNewProgVer_fromPROG(string sVer)
        {
            if (string.IsNullOrEmpty(Log.sLogClass)) return VERSION_Mode.VER_sLogClassEMPTY;
            object oVER;
            lock (oBusy)
            {
                using (MySqlCommand cmd = new MySqlCommand("SELECT VER FROM PROG WHERE PROGID=@PROGID", conn))
                {
                    cmd.Parameters.AddWithValue("@PROGID", Log.sLogClass);
                    oVER = cmd.ExecuteScalar();
                }
            }
            if (oVER == null) return VERSION_Mode.VER_DB_NOData;
            string sDBVER = oVER.ToString();
            // Both versions have the form yyyyMMdd_Vx.yy.zzR, so the ordinal order is the version
            // order.
            if (string.CompareOrdinal(sDBVER, sVer) > 0)
            {
                MessageBox.Show("New version: " + sDBVER + "\r\nThis version: " + sVer, "Welvitia Printer");
                return VERSION_Mode.VER_NEW;
            }
            return VERSION_Mode.VER_SAME;
        }

        /// <summary>
        /// Adds one MSGLOG row for this PC and the printer lMCUIDSN; the database stamps the time.
        /// </summary>
        public void SQL_MSGLOG(string sMsg, uint lMCUIDSN)
        {
            lock (oBusy)
            {
                using (MySqlCommand cmd = new MySqlCommand("INSERT INTO MSGLOG (PCIDSN, MCUIDSN, CLASS, MSG) VALUES (@PCIDSN, @MCUIDSN, @CLASS, @MSG)", conn))
                {
                    cmd.Parameters.AddWithValue("@PCIDSN", PCID.lPCIDSN);
                    cmd.Parameters.AddWithValue("@MCUIDSN", lMCUIDSN);
                    cmd.Parameters.AddWithValue("@CLASS", Log.sLogClass);
                    cmd.Parameters.AddWithValue("@MSG", sMsg);
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Records lMCUIDSN as the printer this PC used last and counts it.
        /// </summary>
        public void SQL_PCID_UpdateMCUIDSN(uint lMCUIDSN)
        {
            lock (oBusy)
            {
                using (MySqlCommand cmd = new MySqlCommand("UPDATE PCID SET PCMCUSN=@MCUIDSN, PCMCUCTR=PCMCUCTR+1 WHERE PCIDSN=@PCIDSN", conn))
                {
                    cmd.Parameters.AddWithValue("@MCUIDSN", lMCUIDSN);
                    cmd.Parameters.AddWithValue("@PCIDSN", PCID.lPCIDSN);
                    cmd.ExecuteNonQuery();
                }
            }
            PCID.lPCMCUSN = lMCUIDSN;
            PCID.lPCMCUCTR++;
        }

        /// <summary>
        /// False when the server no longer answers; then bOpen and Open_Finish are cleared. Nothing
        /// reconnects.
        /// </summary>
        public bool bKeepAlive()
        {
            bool bAlive;
            lock (oBusy)
            {
                bAlive = conn.Ping();
            }
            if (!bAlive)
            {
                bOpen = false;
                Open_Finish = false;
            }
            return bAlive;
        }

        public void close()
        {
            lock (oBusy)
            {
                conn.Close();
            }
            bOpen = false;
            Open_Finish = false;
        }

        /// <summary>
        /// Returns once no command of this class is running on conn.
        /// </summary>
        public void CheckMySQLNoBusy()
        {
            lock (oBusy)
            {
            }
        }

        // dat/SQL.Json
        private class SQL_File
        {
            public string sServer = "";
            public uint iPort = 3306;
            public string sDatabase = "";
            public string sUser = "";
            public string sPassword = "";
            public bool bServerAtChina = false;
        }
    }
}
