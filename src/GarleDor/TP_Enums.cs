/*
 * Declares the shared enumerations and one two-string callback delegate. Several enums give two
 * names to one value, so converting such a value back to text may return either name. No two names
 * with the same value can both be case labels in one switch statement. MCUCMD is byte-based, so
 * every code fits 0–255. Reply_Printing_State is int-based, and every other enum here is
 * uint-based.
 */
namespace GarleDor
{
    public enum AlignMode : uint
    {
        AlignLeft = 0,
        AlignCenter = 1,
        AlignRight = 2,
    }

    public delegate void Callback_PR_UpdatePanel(string sType, string sParm);

    public enum EDMode : uint
    {
        None = 0,
        /// <summary>
        /// Normal is an alias of None, so both compare equal, and 0 is also the value of any unset
        /// EDMode.
        /// </summary>
        Normal = None,
        HalfCut = 1,
        DotLine = 2,
        SolidLine = 3,
    }

    /// <summary>
    /// No member is 0, so default(FWIDClass) or an unset field holds a value with no name. 99 and
    /// 999 sit well apart from the series values 1 and 2.
    /// </summary>
    public enum FWIDClass : uint
    {
        ME_1_Series = 1,
        ME_2_Series = 2,
        TEST = 99,
        UNKNOWN = 999,
    }

    /// <summary>
    /// None is 0. Every other value joins an AT step with an outcome such as a timeout or a missing
    /// OK. The CONN step alone has four outcomes, 10 through 13.
    /// </summary>
    public enum JDY25State : uint
    {
        None = 0,
        AT_TimeOut = 1,
        AT_noOK = 2,
        AT_ROLE1_TimeOut = 3,
        AT_ROLE1_noOK = 4,
        AT_RESET_TimeOut = 5,
        AT_RESET_noOK = 6,
        AT_INQ_TimeOut = 7,
        AT_INQ0_TimeOut = 8,
        AT_INQ2_TimeOut = 9,
        AT_CONN_TimeOut = 10,
        AT_CONN_noOK = 11,
        AT_CONN_noCONNECTED = 12,
        AT_CONN_MACDiff = 13,
    }

    /// <summary>
    /// Command codes 16–47 are host requests, and adding 112 gives the matching reply (17→129,
    /// 18→130), so 16 pairs with Reset_Completely at 128. 64–73 pair with 176–183 on the same
    /// +112 scheme. The BLE handshake uses 80–82 and 192–193. Codes 45 and 74–75 are unused,
    /// so new values must keep these pairings.
    /// </summary>
    public enum MCUCMD : byte
    {
        Machine_Reset = 16,
        Heartbeat = 17,
        Read_Machine_Status = 18,
        Set_Factory_Calibration = 19,
        Motor_Move_ControlAction_Control = 20,
        Read_MCU_Information = 21,
        Read_Font_File_Information = 22,
        Read_Font_Type_Information = 23,
        Read_Unique_Code_of_Ribbon_Cassette = 24,
        Read_Factory_Calibration = 25,
        Read_Statistics_Summary = 26,
        Enable_BLE_Module = 27,
        Set_Date_and_Time = 28,
        Read_Date_and_Time = 29,
        Set_Material_Printing_Parameters = 30,
        Read_Material_Printing_Parameters = 31,
        Read_BLE_Module_State = 32,
        Read_BLE_Connection_State = 33,
        Set_BLE_Connection_State = 34,
        Connection_Request = 35,
        Read_RFID_Content = 36,
        Read_Material_Statistics = 37,
        Read_Device_Statistics = 38,
        Set_Factory_Device_Information = 39,
        Read_Factory_Device_Information = 40,
        Read_Used_Cassette_List = 41,
        Set_Device_Configuration = 42,
        Read_Device_Configuration = 43,
        Read_Hardware_Status = 44,
        Read_BLE_Display_State = 46,
        Set_BLE_Display_State = 47,
        Reset_Completely = 128,
        Reply_Heartbeat = 129,
        Report_Machine_Status = 130,
        /// <summary>
        /// Each alias takes the value of the name above it, so Reply_Machine_Status and
        /// Report_Machine_Status are both 130.
        /// </summary>
        Reply_Machine_Status = Report_Machine_Status,
        Ack_Factory_Calibration = 131,
        Ack_Action_Control = 132,
        Reply_MCU_Information = 133,
        Ack_MCU_Information = Reply_MCU_Information,
        Reply_Font_File_Information = 134,
        Reply_Font_Type_Information = 135,
        Reply_Ribbon_Cassette_Unique_Code = 136,
        Reply_Factory_Calibration = 137,
        Reply_Statistics_Summary = 138,
        Ack_Statistics_Summary = Reply_Statistics_Summary,
        Reply_Enable_BLE_Module = 139,
        Ack_BLE_Module_State = Reply_Enable_BLE_Module,
        Ack_DateTime_Setting = 140,
        Ack_Date_and_Time = Ack_DateTime_Setting,
        Reply_Date_Time = 141,
        Report_Date_and_Time = Reply_Date_Time,
        Ack_Material_Printing_Parameters_Setting = 142,
        Ack_Material_Printing_Parameters = Ack_Material_Printing_Parameters_Setting,
        Reply_Material_Printing_Parameters = 143,
        Report_Material_Printing_Parameters = Reply_Material_Printing_Parameters,
        Reply_BLE_Module_State = 144,
        Report_BLE_Module_State = Reply_BLE_Module_State,
        Report_BLE_Connection_State = 145,
        Ack_Set_BLE_Connection_State = 146,
        Ack_Connection_Request = 147,
        Reply_RFID_Content = 148,
        Reply_Material_Statistics = 149,
        Reply_Device_Statistic = 150,
        Ack_Device_Statistics = Reply_Device_Statistic,
        Ack_Factory_Device_Information_setting = 151,
        Reply_Factory_Device_Information = 152,
        Reply_Used_Cassette_List = 153,
        Ack_Device_Configuration_setting = 154,
        Ack_Device_Configuration = Ack_Device_Configuration_setting,
        Reply_Device_Configuration = 155,
        Report_Device_Configuration = Reply_Device_Configuration,
        Reply_Hardware_Status = 156,
        Report_Hardware_Status = Reply_Hardware_Status,
        Reply_BLE_Display_State = 158,
        Ack_BLE_Display_State_Setting = 159,
        Ack_BLE_Display_State = Ack_BLE_Display_State_Setting,
        /// <summary>
        /// Update_Acknowledge at 160 has no request partner in this enum, because 160 − 112 is 48
        /// and no member uses 48.
        /// </summary>
        Update_Acknowledge = 160,
        /// <summary>
        /// This group is declared after the replies, but declaration order does not change any
        /// value. For example, Read_Cutter_Depth at 68 plus 112 gives 180, which is
        /// Reply_Cutter_Depth.
        /// </summary>
        Print_a_Segment = 64,
        Printing_Action_Control = 65,
        Motor_Speed_Control = 66,
        Read_Motor_Speed = 67,
        Read_Cutter_Depth = 68,
        Set_Cutter_Depth = 69,
        Read_Sensor_State = 70,
        Read_TPH_Strobe_Parameters = 71,
        Set_TPH_Strobe_Parameters = 72,
        Read_Ribbon_Available_Percent = 73,
        Set_to_Default = 76,
        Reply_Printer_Error_Status = 176,
        Reply_Printing_State = 177,
        Report_Repeating_Schedule = 178,
        Reply_Motor_Speed = 179,
        Reply_Cutter_Depth = 180,
        Reply_Sensor_State = 181,
        Reply_TPH_Strobe_Parameters = 182,
        Reply_Ribbon_Available_Percent = 183,
        Ack_Ribbon_Available_Percent = Reply_Ribbon_Available_Percent,
        /// <summary>
        /// Here 80 + 112 gives 192 and 81 + 112 gives 193, and their Ack_ aliases name the same two
        /// codes. No member is 194, the value that would pair with 82.
        /// </summary>
        BLE_Connect_Request = 80,
        BLE_Connect_AccessCode = 81,
        BLE_Connect_Confirm = 82,
        BLE_Connect_Reply = 192,
        Ack_BLE_Connect_Request = BLE_Connect_Reply,
        BLE_Connect_Accept = 193,
        Ack_BLE_Connect_AccessCode = BLE_Connect_Accept,
    }

    /// <summary>
    /// Sizes restart at 0 within each material group, so a size value only has meaning beside a
    /// MaterialType. For example, 2 is Tube_1_25mm2, Label_12mm, Plate_10_0mm and
    /// Shrinkable_1_25mm2 at once. Tube and Shrinkable share the same seven steps, 0–6.
    /// </summary>
    public enum MaterialSize : uint
    {
        Tube_0_5mm2 = 0,
        Tube_0_75mm2 = 1,
        Tube_1_25mm2 = 2,
        Tube_2_0mm2 = 3,
        Tube_3_5mm2 = 4,
        Tube_5_5mm2 = 5,
        Tube_8_0mm2 = 6,
        Label_6mm = 0,
        Label_9mm = 1,
        Label_12mm = 2,
        Plate_7_4mm = 0,
        Plate_9_0mm = 1,
        Plate_10_0mm = 2,
        Shrinkable_0_5mm2 = 0,
        Shrinkable_0_75mm2 = 1,
        Shrinkable_1_25mm2 = 2,
        Shrinkable_2_0mm2 = 3,
        Shrinkable_3_5mm2 = 4,
        Shrinkable_5_5mm2 = 5,
        Shrinkable_8_0mm2 = 6,
    }

    public enum MaterialType : uint
    {
        /// <summary>
        /// The four values 0–3 follow the four name groups of MaterialSize, in the same order.
        /// </summary>
        Tube = 0,
        Label = 1,
        Plate = 2,
        Shrinkable = 3,
    }

    public enum PrintMode : uint
    {
        Text = 0,
        /// <summary>
        /// THERMALTRANSFER equals Text, and both are 0, so it is also the default PrintMode.
        /// </summary>
        THERMALTRANSFER = Text,
        QR_CODE = 1,
        CODE_128 = 2,
        CODE_39 = 3,
        PR_Json = 4,
        Logo_Files = 5,
        Logo_dPictures = 6,
        ComputerFONT = 7,
    }

    public enum Printer_CoreType : uint
    {
        TubePrinter = 0,
        LabelPrinter = 1,
    }

    /// <summary>
    /// Values start at 1 and each name ends with its own number, so 0 has no name here.
    /// </summary>
    public enum Reply_Printing_State : int
    {
        Reply_Printing_01 = 1,
        Start_Printing_02 = 2,
        ClearBuffer_ReadytoRecv_03 = 3,
        Print_to_Queue_04 = 4,
        Finish_Printing_FullCut_05 = 5,
        Pause_Printing_06 = 6,
        Stop_Printing_07 = 7,
    }

    public enum RowsAddedMode : uint
    {
        NONE = 0,
        FileLoading = 1,
        InsertRows = 2,
        CheckAll = 3,
        SetLanguage = 4,
    }

    public enum STMode : uint
    {
        FullCut = 0,
        WithNextSegment = 1,
        /// <summary>
        /// END and ROW are aliases of FullCut (0) and WithNextSegment (1).
        /// </summary>
        END = FullCut,
        ROW = WithNextSegment,
    }

    public enum Style69 : uint
    {
        Normal = 0,
        Underline = 1,
        Dot = 2,
    }

    public enum StyleIJ : uint
    {
        Normal = 0,
        NoHead = 1,
    }

    public enum ViolationMode : uint
    {
        NONE = 0,
        VIOLATION = 1,
        FLAGOK = 2,
        COMPLETEOK = 3,
    }
}
