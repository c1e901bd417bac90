namespace GarleDor
{
    /// <summary>
    /// State of the printer's MCU as read over the serial protocol, the matching MCUID columns and
    /// the update info copied from the web API. TubePrinter's constructor creates
    /// Device_Configuration, Hardware_Status, Machine_Status and Adju.
    /// </summary>
    public class MCU
    {
        public uint lMCUIDSN { get; set; }
        public uint lPrinterID { get; set; }

        public string sFWID { get; set; }
        public FWIDClass iFWIDClass { get; set; } = FWIDClass.UNKNOWN;
        public string sFirmwareVer { get; set; }
        public string sBuilt_Date { get; set; }
        public string sBMP_Version { get; set; }
        public byte bModel { get; set; }
        public bool bFWGE0106 { get; set; }
        public bool bFWGE0120 { get; set; }
        public bool bFWGE0136 { get; set; }
        public string sMachine_Code { get; set; }
        public byte iDeviceLocation { get; set; }

        public string sMO { get; set; }
        public string sCORESN { get; set; }
        public string sTPSNPR { get; set; }
        public string sPrinterSN { get; set; }
        public string sMechnismSN { get; set; }
        public string sPrinterName { get; set; }
        public string sSalesArea { get; set; }
        public ushort iFactoryState { get; set; }
        public byte BLEModuleType { get; set; }
        public byte LanguageVersion { get; set; }

        public byte Calib_H { get; set; }
        public byte Calib_V { get; set; }
        public byte Calib_Cutter_Half { get; set; }
        public byte Calib_Cutter_Full { get; set; }
        public byte Calib_Darkness { get; set; }
        public byte Calib_H_Tube { get; set; }

        public byte Sensor_State { get; set; }
        public byte Sensor_StateHB { get; set; }
        public byte Ribbon_State { get; set; }
        public int Thermal_Head_T_Mul10 { get; set; }
        public double dRibbon_Available_Percent { get; set; }
        public int iCheckSumErrorCount { get; set; }

        public Machine_Status Machine_Status { get; set; }
        public Device_Configuration Device_Configuration { get; set; }
        public Hardware_Status Hardware_Status { get; set; }
        /// <summary>
        /// Per material × size adjustments, shaped by TubePrinter.iMAX_PrintSize.
        /// </summary>
        public MCU_Adjustment_Data[][] Adju { get; set; }

        public string FWDB_sFirmwareVer { get; set; }
        public string FWDB_sMDB5 { get; set; }
        public string FWDB_sURL { get; set; }
        public string BMPDB_sFirmwareVer { get; set; }
        public string BMPDB_sMDB5 { get; set; }
        public string BMPDB_sURL { get; set; }
    }

    /// <summary>
    /// One material/size slot of fine adjustments. The offsets are signed values stored as
    /// two's-complement bytes.
    /// </summary>
    public class MCU_Adjustment_Data
    {
        public byte bHorizontal { get; set; }
        public byte bVertical { get; set; }
        public byte bHalf_Cut { get; set; }
        public byte bFull_Cut { get; set; }
        public bool bMCURead { get; set; }
    }

    /// <summary>
    /// Bits of Machine_Status.Initialize_Error_Flag.
    /// </summary>
    public static class e_ML_Machine_Status
    {
        public const byte Cut_Knife_Error = 0x01;
    }
}
