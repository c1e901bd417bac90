/*
 * Holds plain data for a device's settings, hardware and machine status, board records, usage
 * statistics and RFID ribbon records, plus one method that writes a single MCUID column to MySQL.
 * The data classes only carry values; the only rule among them is the clamp in the EnableLowSpeed
 * setter. SQL_UpdateMCUIDPARM picks a column by a type string and builds the UPDATE for the given
 * MCU row. It then runs the statement on the connection owned by the SQL helper passed in and logs
 * the change to that helper's two log sinks.
 */
using System;
using SolveRio;
using System.IO.Ports;

namespace GarleDor
{
    /// <summary>
    /// Plain settings holder; every property except EnableLowSpeed stores whatever byte it is
    /// given.
    /// </summary>
    public class Device_Configuration
    {
        public byte OffsetDarkness { get; set; }
        public byte LCDBrightness { get; set; }
        public byte Language { get; set; }
        /// <summary>
        /// The backing field starts at 0, so EnableLowSpeed reads 0 until it is set.
        /// </summary>
        private byte _EnableLowSpeed = 0;
        public byte EnableLowSpeed
        {
            get { return _EnableLowSpeed; }
            set
            {
                // Only 0 and 1 are kept; any other byte, such as 5, stores 0 rather than being
                // capped to 1.
                if (value < 0 || value > 1)
                    _EnableLowSpeed = 0;
                else
                    _EnableLowSpeed = value;
            }
        }
        public byte EnableBeeper { get; set; }
        public byte PowerSavingMode { get; set; }
    }

    public class Hardware_Status
    {
        public byte SDRAMStatus { get; set; }
        public byte NANDStatus { get; set; }
        public byte USBDiskIn { get; set; }
        public byte RFIDReaderStatus { get; set; }
        public byte RFIDReaderVersion { get; set; }
        public byte FRAMChipType { get; set; }
        public uint SDRAMSize { get; set; }
    }

    public class Machine_Status
    {
        public byte Action_State { get; set; }
        public byte Ribbon_State { get; set; }
        public byte Cassette_State { get; set; }
        public byte Material_State { get; set; }
        public byte UpperCase_State { get; set; }
        public double dThermal_Head_T { get; set; }
        public byte Initialize_Error_Flag { get; set; }
    }

    public class PCB
    {
        public bool bInsert { get; set; }
        public uint lPCBIDSN { get; set; }
        public uint lMCUIDSN { get; set; }
        public string sPCBSNPR { get; set; }
        public string sTPSNPR { get; set; }
        public string sMachine_Code { get; set; }
        public string sNOTEdb { get; set; }          //PCB table NOTE
        public string sFWIDdb { get; set; }          //PCB table sFWIDdb
        public string sFWVERdb { get; set; }         //PCB table sFWVERdb
        public string sFWID_PCBdb { get; set; }      //PCB table FWID_PCB
        public string sFWVER_PCBdb { get; set; }     //PCB table FWVER_PCB
    }

    /// <summary>
    /// Holds the database write for per-machine MCUID values. It uses the connection and logging
    /// owned by the Zenvorix_SQL instance passed in.
    /// </summary>
    public class TP_SQL
    {
        //---------------------------------------------------------------------
        public void SQL_UpdateMCUIDPARM(string sType, string sMsg, MCU MCU, Zenvorix_SQL E_SQL)
        {
            // The busy check on the shared helper runs before any command is built on its
            // connection.
            E_SQL.CheckMySQLNoBusy();
            string sMySQL = "";
            // sValue stays null for the calibration cases, and that null decides below whether a
            // @Value parameter is bound.
            string sValue = null;
            // Matching is exact and case-sensitive, so "mo" does not select the MO column.
            switch (sType)
            {
                // Text columns go through the @Value parameter; a null MO or CORESN is written as
                // an empty string, not NULL.
                case "MO":
                    sMySQL = "UPDATE MCUID SET MO=@Value WHERE MCUIDSN = " + MCU.lMCUIDSN.ToString();
                    sValue = MCU.sMO ?? "";
                    break;
                case "CORESN":
                    sMySQL = "UPDATE MCUID SET CORESN=@Value WHERE MCUIDSN = " + MCU.lMCUIDSN.ToString();
                    sValue = MCU.sCORESN ?? "";
                    break;
                //Calib_H、Calib_V、Calib_Cutter_Half、Calib_Cutter_Full、Calib_Darkness、
                case "Calib_H":
                    sMySQL = "UPDATE MCUID SET Calib_H=" + MCU.Calib_H.ToString() + " WHERE MCUIDSN = " + MCU.lMCUIDSN.ToString();
                    break;
                case "Calib_V":
                    sMySQL = "UPDATE MCUID SET Calib_V=" + MCU.Calib_V.ToString() + " WHERE MCUIDSN = " + MCU.lMCUIDSN.ToString();
                    break;
                case "Calib_Cutter_Half":
                    sMySQL = "UPDATE MCUID SET Calib_Cutter_Half=" + MCU.Calib_Cutter_Half.ToString() + " WHERE MCUIDSN = " + MCU.lMCUIDSN.ToString();
                    break;
                case "Calib_Cutter_Full":
                    sMySQL = "UPDATE MCUID SET Calib_Cutter_Full=" + MCU.Calib_Cutter_Full.ToString() + " WHERE MCUIDSN = " + MCU.lMCUIDSN.ToString();
                    break;
                case "Calib_Darkness":
                    sMySQL = "UPDATE MCUID SET Calib_Darkness=" + MCU.Calib_Darkness.ToString() + " WHERE MCUIDSN = " + MCU.lMCUIDSN.ToString();
                    break;
                case "Calib_H_Tube":
                    sMySQL = "UPDATE MCUID SET Calib_H_Tube=" + MCU.Calib_H_Tube.ToString() + " WHERE MCUIDSN = " + MCU.lMCUIDSN.ToString();
                    break;
            }

            // The using block disposes only the command; the connection belongs to the helper and
            // stays open for later calls.
            using (var cmd = new MySql.Data.MySqlClient.MySqlCommand(sMySQL, E_SQL.conn))
            {
                cmd.CommandType = System.Data.CommandType.Text;  //CommandType.Text, CommandType.StoredProcedure
                // Only MO and CORESN statements contain @Value, so binding is skipped whenever no
                // text value was chosen.
                if (sValue != null)
                    cmd.Parameters.AddWithValue("@Value", sValue);
                cmd.ExecuteNonQuery();
            };
            // Both log writes run only after ExecuteNonQuery returns; if it throws, nothing is
            // logged. sMsg is appended with no separator, so callers must supply their own leading
            // text.
            E_SQL.Log.WriteFtp("UpdateMCUIDPARM, MCUID=" + MCU.lMCUIDSN.ToString() + sMsg);
            E_SQL.SQL_MSGLOG("UpdateMCUIDPARM" + sMsg, MCU.lMCUIDSN);
        }
        //---------------------------------------------------------------------
    }

    public class TP_Statistics_Summary
    {
        public string sPowerOn_Time { get; set; }
        public uint lTotal_Length { get; set; }
        public uint lOperation_Hour { get; set; }
        public uint lLength_Tube { get; set; }
        public uint lLength_Label { get; set; }
        public uint lLength_Plate { get; set; }
        public uint lLength_Shrinkable { get; set; }
        public uint lHalfCut_Count { get; set; }
        public uint lFullCut_Count { get; set; }
        public uint lTPSTSUMLOGSN { get; set; }
        public DateTime dTSF1 { get; set; }
        public uint lTotal_Lengthdb { get; set; }
        public uint lTotal_Lengthdb2 { get; set; }
        public bool bTotal_Length_Read_OK { get; set; }
        /// <summary>
        /// The array is not sized here; whoever fills the statistics must allocate it before
        /// indexing.
        /// </summary>
        public uint[] lDevice_Statistics { get; set; }
        public uint lLength_Tubedb { get; set; }
        public uint lLength_Labeldb { get; set; }
        public uint lLength_Platedb { get; set; }
        public uint lLength_Shrinkabledb { get; set; }
    }
    
    /// <summary>
    /// Plain field holder for one RFID ribbon record; the Machine array is not created here and
    /// must be allocated before use.
    /// </summary>
    public class TP_RFID
    {
        public int MAX_Machine;

        public uint lRSN;
        public string sRSNPR;
        public string sUID;
        public string sUID2;
        public byte bEM;
        public byte bAR;
        public byte bCO;
        public byte bLID;
        public uint lLENC;
        public uint lLENU;
        public uint lDTM;
        public uint lDTF;
        public uint lDTL;
        public byte bMII;
        public byte bWR;
        public byte bPR;
        public byte bACT;
        public uint lDTU;
        public DateTime TSF;
        public DateTime TSS;
        public TP_Machane_Ribbon_Usage[] Machine;
        public uint lRBUPD_PX;
        public uint lRBUPD_SEC;
        public uint lRBLOGSN;
        public DateTime dTSF1;
        public uint lLENUdb;
        public uint lLENUdb2;
        public bool bLENUdb_Read_OK;
    }

    /// <summary>
    /// Each entry pairs a machine's MCUIDSN, as a number and as text, with a ribbon usage length
    /// and log fields.
    /// </summary>
    public class TP_Machane_Ribbon_Usage
    {
        public uint lMCUIDSN;
        public uint lLENU;
        public string sMCUIDSN;
        public uint lRBMLOGSN;
        public DateTime dTSF1;
        public uint lLENUdb;
        public uint lLENUdb2;
    }

    /// <summary>
    /// Maps a machine's MCUIDSN to an MCUID_MCUCode value; the class keeps no lookup of its own.
    /// </summary>
    public class TP_MCUCode_MCUIDSN_Table
    {
        public uint lMCUIDSN;
        public uint lMCUID_MCUCode;
    }   
}
