/*
 * Drives a tube printer's microcontroller over a serial port with a framed binary protocol, and
 * also drives a JDY-style BLE serial module with plain-text AT commands on the same port. Public
 * wrappers call private Get_/Set_ routines, most of which build a frame with SetFrameData, send it
 * through iRunCommand and then decode the shared bRecv buffer into the MCU, TP_Statistics_Summary
 * or JDY_Scan objects after checking the reply's length and its command byte at index 4. Every
 * command reuses bRecv and bSend, so calls must run one at a time on one thread. The port must be
 * opened with open or BLE_Module_open first; a few wrappers such as Get_Adjustment_Value, the
 * *_String darkness methods, bGet_LowSpeed, Set_LowSpeed_Value and Read_Statistics_Summary open
 * and close it themselves, and the rest assume it is open. Printing takes a different path, where
 * bGetReply and GetOneReplyPacket carve frames out of a stream while bGetReply_Printing_State
 * reacts to state, progress and error reports.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Management;
using TellaZo;
using System.IO.Ports;
using System.Threading;
using SolveRio;

namespace GarleDor
{
    /// <summary>
    /// Each instance owns one port, one MCU cache and one set of send and receive buffers, and
    /// nothing here is synchronized.
    /// </summary>
    public class TubePrinter
    {
        /// <summary>
        /// Single port used both for the framed MCU protocol and for the BLE module's AT text. Its
        /// PortName doubles as a mode flag, holding "Search" or "Virtual" instead of a real port
        /// name.
        /// </summary>
        public SerialPort COMport;  

        public Log Log;

        /// <summary>
        /// Records which AT step failed last. The BLE methods here only set it on failure, so a
        /// success leaves the previous value in place.
        /// </summary>
        public JDY25State JDY25State = JDY25State.None;
        // BLE Module Scan
        public BLE_JDY[] JDY_Scan = new BLE_JDY[0];
        
        public MCU MCU;
        public TP_SQL TP_SQL;
        /// <summary>
        /// Polling interval in milliseconds while iRunCommand and bRunCommand_Text wait for the
        /// first byte of a reply.
        /// </summary>
        ushort iDelay_bRunCommand_One = 10;
        /// <summary>
        /// Pause in milliseconds after bytes appear and before Read is called, so more of the reply
        /// is already buffered when it is read.
        /// </summary>
        ushort iDelay_bRunCommand_Last = 25;

        public Printer_CoreType Printer_CoreType;
        /// <summary>
        /// While false, bGetReply_Printing_State keeps waiting instead of ending on a 10-second
        /// silence. An error report sets it false, and a status-0 report sets it true again unless
        /// printing is paused.
        /// </summary>
        public bool bPR_TimeOutEnable = true;
        /// <summary>
        /// When true, bGetReply stops waiting early and bGetReply_Printing_State ends its loop on
        /// the next empty wait.
        /// </summary>
        public bool bPrinting_Action_Control_0x06_Stop = false;
        public string BLE_Name_from_Read_BLE_Module_State ;

        /// <summary>
        /// Pause and ForceStop make bGetReply_Printing_State use a zero-length wait, so each poll
        /// returns at once instead of blocking for 10 seconds. ForceStop is also set when the user
        /// cancels a ribbon error.
        /// </summary>
        public bool bPrinting_flag_Pause ;
        public bool bPrinting_flag_ForceStop;
        public int iDebug_SendSegmentCTR = 0;
        

        public TP_Statistics_Summary TP_Statistics_Summary;

        public TP_RFID TP_RFID;

        string sFileName_Virtual;

        /// <summary>
        /// Millisecond pauses used by bGetReply: this one before each read, the next one between
        /// polls for the first byte.
        /// </summary>
        int iDelay_GetReply_Last = 3;
        int iDelay_GetReply_One = 1;
        /// <summary>
        /// Number of 32-bit counters in the device statistics reply. It fixes both the array size
        /// and the expected reply length of 6 + 16 * 4 = 70 bytes.
        /// </summary>
        int MAX_Device_Statistics = 16;

        /// <summary>
        /// Slot counts per material type. The adjustment table has four rows of 7, 3, 3 and 7
        /// entries, 20 in all, indexed as Adju[MT][MS].
        /// </summary>
        public int[] iMAX_PrintSize = new int[]{7, 3, 3, 7};
        

        /// <summary>
        /// Shared receive buffer. iRunCommand and bRunCommand_Text resize it to exactly the bytes
        /// received, so after a call its Length is the reply length, and it is 0 after a silent
        /// timeout; the Get_ routines check that Length before decoding.
        /// </summary>
        byte[] bRecv = new byte[1024];
        /// <summary>
        /// Frame or AT text last sent; SetFrameData resizes it in place for each command.
        /// </summary>
        byte[] bSend = new byte[0];
        /// <summary>
        /// Holds the most recent whole frame extracted by GetOneReplyPacket during printing;
        /// iReplyLength says how many of its bytes are valid.
        /// </summary>
        byte[] bReply = new byte[1024];
        /// <summary>
        /// Count of buffered stream bytes not yet turned into a reply. It is kept between bGetReply
        /// calls so that a partial frame survives to the next call.
        /// </summary>
        int iRecvLength = 0;
        int iReplyLength = 0;

        byte[] bSend2 = new byte[0];

        /// <summary>
        /// Log writer used only in Virtual mode; it stays null until open() runs with PortName
        /// "Virtual".
        /// </summary>
        StreamWriter sw_Virtual = null;

        short iPRSkipSeg=0;

        /// <summary>
        /// Presets 115200 baud, no parity and one stop bit, and sets PortName to "Search" so the
        /// first open() scans for a printer. It also builds every MCU sub-object and the adjustment
        /// table, so the Get_ routines can write into them without null checks.
        /// </summary>
        public TubePrinter()
        {
            COMport = new SerialPort();

            COMport.PortName = "Search";
            COMport.BaudRate = 115200;
            COMport.Parity = Parity.None;
            COMport.StopBits = StopBits.One;

            MCU = new MCU();
            MCU.Device_Configuration = new Device_Configuration();
            MCU.Hardware_Status = new Hardware_Status();
            MCU.Machine_Status = new Machine_Status();

            // Jagged table shaped by iMAX_PrintSize. Each slot gets its own object because
            // Get_Read_Adjustment_Data fills the passed instance in place.
            MCU.Adju = new MCU_Adjustment_Data[iMAX_PrintSize.Length][];


            for (var i = 0; i < iMAX_PrintSize.Length; i++)
            {
                MCU.Adju[i] = new MCU_Adjustment_Data[iMAX_PrintSize[i]];
                for (var j = 0; j < iMAX_PrintSize[i]; j++)
                    MCU.Adju[i][j] = new MCU_Adjustment_Data();
            }

            TP_Statistics_Summary = new TP_Statistics_Summary();
            // Sized to MAX_Device_Statistics so that Get_Read_Device_Statistics can write all 16
            // counters by index.
            TP_Statistics_Summary.lDevice_Statistics = new uint[MAX_Device_Statistics];

            TP_RFID = new TP_RFID();

            TP_SQL = new TP_SQL();
        }

        public static ushort iDPI = 300;


        // //////////////////////public function
        public string PortName
        {
            get { return COMport.PortName; }
            // The setter quietly ignores changes while the port is open, so callers must close()
            // before switching ports. open() relies on this by closing first and only then
            // resetting the name to "Search".
            set
            {
                if (COMport.IsOpen == false)
                    COMport.PortName = value;
            }
        }

        /// <summary>
        /// Acts on PortName: "Search" scans USB ports, "Virtual" creates a log file instead of
        /// touching hardware, and any other value is treated as a real port name. A real port that
        /// is already open must still be listed and must answer a heartbeat; a closed one is only
        /// opened, with no heartbeat. Any failure closes the port and resets PortName to "Search",
        /// so the next call rescans.
        /// </summary>
        public bool open()
        {

            bool bOpen = false;

            if (PortName == "Search")
                return bTryTubePrinterPort();
            else if (PortName == "Virtual")
            {
                // The file name is the local time formatted as yyyyMMdd HHmmss followed by PR.log,
                // created in the working directory; FileMode.Create overwrites a file of the same
                // name.
                sFileName_Virtual = DateTime.Now.ToString("yyyyMMdd HHmmss ") + "PR.log";

                FileStream fs = new FileStream(sFileName_Virtual, FileMode.Create, FileAccess.Write);

                sw_Virtual = new StreamWriter(fs);
                return true;
            }
            else
            {
                // An open port that is no longer listed as a USB device falls through, returns
                // false, is closed and resets to Search.
                if (COMport.IsOpen)
                {
                    if (bFullComputerDevicesCOMContainsUSB(PortName))
                    {
                        bOpen = bGet_Heartbeat();
                        if (bOpen == false)
                        {
                            close();
                            PortName = "Search";
                        }

                        return bOpen;
                    }
                }
                else
                {
                    // An exception here, such as a port that is absent or held by another program,
                    // counts as a failed open and does not propagate.
                    try
                    {
                        COMport.Open();
                        bOpen = true;
                    }
                    catch (Exception ex)
                    {
                        bOpen = false;
                    }
                }

                if (bOpen == false)
                {
                    close();
                    PortName = "Search";
                }
                return bOpen;
            }
        }

        /// <summary>
        /// Returns true at once if any port is already open, even one with a different name,
        /// because PortName cannot change while the port is open.
        /// </summary>
        public bool open(string sCompPortName)
        {
            if (COMport.IsOpen == true)
            {
                return true;
            }
            else
            {
                PortName = sCompPortName;
                return open();
            }
        }

        /// <summary>
        /// Tries each USB COM port in the system's order and keeps the first one that answers a
        /// heartbeat. A port that opens but does not answer is closed again.
        /// </summary>
        public bool bTryTubePrinterPort()
        {
            bool bOpen = false;

            // GetPortNames gives the order. The first USB-listed port that answers wins, and later
            // ports are not tried.
            string[] ports = SerialPort.GetPortNames();
            for (int i = 0; i <= ports.Length - 1; i++)
            {
                if (bFullComputerDevicesCOMContainsUSB(ports[i]))
                {
                    PortName = ports[i];
                    try
                    {
                        // PortName now holds a concrete, closed port, so open() takes its
                        // plain-open branch; the heartbeat below is what proves a printer is
                        // attached.
                        open();
                        if (bGet_Heartbeat())
                        {
                            bOpen = true;
                            break;
                        }
                        close();
                    }
                    catch (InvalidOperationException ex)
                    {
                        // "通訊埠已開啟" 
                        Console.WriteLine(PortName + "通訊埠已開啟");
                    }
                    catch (Exception ex)
                    {
                        // 無法存取通訊埠 ex.HResult = -2147024891
                        if (ex.HResult == -2147024891)
                        {
                            // 請拔掉印表機USB線，等10秒鐘，再重新插上 ex.HResult = -2146233083
                            if (ex.HResult == -2146233083)
                            {
                                MessageBox.Show("通訊埠:" + PortName);
                            }
                        }
                    }
                }
            }

            // Leaves PortName at "Search" after a failed scan, so that a later open() scans again.
            if (bOpen == false)
                PortName = "Search";
            
            return bOpen;
        }

        /// <summary>
        /// Only valid in Virtual mode after open(), because sw_Virtual is null otherwise.
        /// </summary>
        public void swWriteLine(string JsonStr_Indented)
        {
            sw_Virtual.WriteLine(JsonStr_Indented);
        }


        /// <summary>
        /// Same three-way logic as open(), but for a BLE serial adapter. In "Search" mode it looks
        /// for a port whose device name contains "USB-SERIAL CH340" and checks it with a bare AT,
        /// then sends AT+ROLE1 and AT+RESET. bRunCommand_Text returns true on timeout, so each if
        /// below on its result is a failure branch.
        /// </summary>
        public bool BLE_Module_open()
        {

            bool bOpen = false;

            if (PortName == "Search")
            {
                if (bBLE_Module_TryTubePrinterPort("USB-SERIAL CH340"))
                {
                    // Uses a 0.5-second window with no extra delay, and the reply must start with
                    // OK.
                    if (bRunCommand_Text("AT+ROLE1\r\n", 0.5))
                    {
                        JDY25State = JDY25State.AT_ROLE1_TimeOut;
                        return false;
                    }

                    if (Encoding.Default.GetString(bRecv).Substring(0, 2) != "OK")
                    {
                        JDY25State = JDY25State.AT_ROLE1_noOK;
                        return false;
                    }

                    // The 2-second extra delay is slept after sending and before the 0.5-second
                    // window starts, so the total wait is about 2.5 seconds.
                    if (bRunCommand_Text("AT+RESET\r\n", 0.5, 2))
                    {
                        JDY25State = JDY25State.AT_RESET_TimeOut;
                        return false;
                    }

                    if (Encoding.Default.GetString(bRecv).Substring(0, 2) != "OK")
                    {
                        JDY25State = JDY25State.AT_RESET_noOK;
                        return false;
                    }

                    return true;
                }
                else
                    return false;
            }

            else
            {
                if (COMport.IsOpen)
                {
                    // An open port passes only if it is still listed as a CH340 device and answers
                    // AT. Otherwise it is closed and the mode returns to "Search".
                    if (bFullComputerDevicesCOMContainsUSB(PortName, "USB-SERIAL CH340"))
                    {
                        bOpen = bBLE_Module_Get_Heartbeat_JDY();
                        if (bOpen == false)
                        {
                            close();
                            PortName = "Search";
                        }

                        return bOpen;
                    }
                }
                else
                {
                    // A closed named port is only opened; no AT check is made on this path.
                    try
                    {
                        COMport.Open();
                        bOpen = true;
                    }
                    catch (Exception ex)
                    {
                        bOpen = false;
                    }
                }

                if (bOpen == false)
                {
                    close();
                    PortName = "Search";
                }
                return bOpen;
            }
        }

        /// <summary>
        /// Returns true if any port is already open, without checking which one.
        /// </summary>
        public bool BLE_Module_open(string sCompPortName)
        {
            if (COMport.IsOpen == true)
            {
                return true;
            }
            else
            {
                PortName = sCompPortName;
                return BLE_Module_open();
            }
        }

        /// <summary>
        /// The default filter matches any device name that contains "USB".
        /// </summary>
        public bool bBLE_Module_TryTubePrinterPort()
        {
            return bBLE_Module_TryTubePrinterPort("USB");
        }
        /// <summary>
        /// Scans ports like bTryTubePrinterPort but proves each one with the AT heartbeat instead
        /// of the framed heartbeat. It calls COMport.Close directly, so the Virtual-mode handling
        /// in close() is not involved.
        /// </summary>
        public bool bBLE_Module_TryTubePrinterPort(string sContainsString)
        {

            bool bOpen = false;

            string[] ports = SerialPort.GetPortNames();
            for (int i = 0; i <= ports.Length - 1; i++)
            {
                if (bFullComputerDevicesCOMContainsUSB(ports[i], sContainsString))
              {
                    PortName = ports[i];
                    try
                    {
                        // open() here opens the concrete port, and an exception thrown during the
                        // attempt is caught below.
                        open();
                        if (bBLE_Module_Get_Heartbeat_JDY())
                        {
                            bOpen = true;
                            break;
                        }
                        COMport.Close();
                    }
                    catch (InvalidOperationException ex)
                    {
                        // "通訊埠已開啟" 
                        Console.WriteLine(PortName + "通訊埠已開啟");
                    }
                    catch (Exception ex)
                    {
                        // 無法存取通訊埠 ex.HResult = -2147024891
                        if (ex.HResult == -2147024891)
                        {
                            // 請拔掉印表機USB線，等10秒鐘，再重新插上 ex.HResult = -2146233083
                            if (ex.HResult == -2146233083)
                            {
                                MessageBox.Show("通訊埠:" + PortName);
                            }
                        }
                    }
                }
            }

            // Closes any port left open by a failed attempt before resetting PortName, since the
            // setter ignores changes while the port is open.
            if (bOpen == false)
            {
                if (COMport.IsOpen)
                  COMport.Close();
                PortName = "Search";
            }
            return bOpen;
        }
        /// <summary>
        /// Sends AT and expects a reply starting with OK within 0.5 seconds. A timeout or any other
        /// text sets JDY25State and returns false.
        /// </summary>
        public bool bBLE_Module_Get_Heartbeat_JDY()
        {
            bool bHeartBeat = false;
            
            if (bRunCommand_Text("AT\r\n", 0.5) == true)
            {
                JDY25State = JDY25State.AT_TimeOut;
                return false;
            }

            if (Encoding.Default.GetString(bRecv).Substring(0, 2) == "OK")
                bHeartBeat = true;
            else
            {
                JDY25State = JDY25State.AT_noOK;
                bHeartBeat = false;
            }


            return bHeartBeat;
        }

        /// <summary>
        /// Scans for BLE devices in up to three rounds, moving on only while JDY_Scan is still
        /// empty: AT+INQ (1 s delay, then a 3 s window), AT+INQ0 (3 s, then 3 s) and AT+INQ2 (5 s,
        /// then 5 s), up to about 20 seconds in all. A timeout in any round sets JDY25State and
        /// stops, leaving JDY_Scan as the previous parse left it.
        /// </summary>
        public void BLE_JDYINQ()
        {
            if (bRunCommand_Text("AT+INQ\r\n", 3.0, 1) == true)
            {
                JDY25State = JDY25State.AT_INQ_TimeOut;
                return ;
            }
            BLE_JDYINQ_Paser();
            
            if (JDY_Scan.Length == 0)
            {

                if (bRunCommand_Text("AT+INQ0\r\n", 3.0, 3) == true)
                {
                    JDY25State = JDY25State.AT_INQ0_TimeOut;
                    return ;
                }

                BLE_JDYINQ_Paser();

                if (JDY_Scan.Length == 0)
                {
                    if (bRunCommand_Text("AT+INQ2\r\n", 5.0, 5) == true)
                    {
                        JDY25State = JDY25State.AT_INQ2_TimeOut;
                        return;
                    }

                    BLE_JDYINQ_Paser();
                }
            }


        }

        /// <summary>
        /// Rebuilds JDY_Scan from the text in bRecv. Lines are split on CR and LF separately with
        /// empty pieces dropped, and only lines longer than 20 characters that start with "+DEV:"
        /// are used. From the first comma field it takes one character after the marker as ID and
        /// everything from offset 7 as MAC, skipping the character between them; the second and
        /// third fields become RSSI and NAME. For example, "+DEV:3?ABCDEF012345,-70,Tag" gives ID
        /// "3", MAC "ABCDEF012345", RSSI "-70" and NAME "Tag".
        /// </summary>
        public void BLE_JDYINQ_Paser()
        {
            string[] sArry = Encoding.Default.GetString(bRecv).Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            // Cleared first, so a reply without device lines leaves an empty list, and BLE_JDYINQ
            // then runs its next scan round.
            Array.Resize(ref JDY_Scan, 0);
            for (int i = 0; i <= sArry.Length - 1; i++)
            {
                if (sArry[i].Length > 20)
                    if (sArry[i].Substring(0, 5) == "+DEV:")
                    {
                        // Grows by one element per device line, keeping JDY_Scan exactly as long
                        // as the number of devices found.
                        Array.Resize(ref JDY_Scan, JDY_Scan.Length + 1);
                        JDY_Scan[JDY_Scan.Length - 1] = new BLE_JDY();
                        string[] spLit = sArry[i].Split(',');
                        JDY_Scan[JDY_Scan.Length - 1].ID = spLit[0].Substring(spLit[0].IndexOf("+DEV:") + 5, 1);
                        JDY_Scan[JDY_Scan.Length - 1].MAC = spLit[0].Substring(spLit[0].IndexOf("+DEV:") + 7);
                        JDY_Scan[JDY_Scan.Length - 1].RSSI = spLit[1];
                        JDY_Scan[JDY_Scan.Length - 1].NAME = spLit[2];
                    }
            }
        }

        /// <summary>
        /// Connects to a scanned module. Every failure path sets JDY25State and returns false. After
        /// a verified connect, the result is that of bBLE_Connect, which is true on success.
        /// </summary>
        public bool BLE_JDY_Conn(BLE_JDY JDY_Conn)
        {
            // Connects by the scan ID with a 3-second extra delay before a 3-second window. The
            // reply is checked in order: it must contain OK, then the "+CONNECTED>>0x" marker, and
            // the text right after the marker must equal the MAC from the scan.
            if (bRunCommand_Text("AT+CONN" + JDY_Conn.ID + "\r\n", 3.0, 3))
            {
                JDY25State = JDY25State.AT_CONN_TimeOut;
                return false;
            }

            string sAT_CONN = Encoding.Default.GetString(bRecv);
            string[] sArry = sAT_CONN.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

            if (sAT_CONN.IndexOf("OK") == -1)
            {
                JDY25State = JDY25State.AT_CONN_noOK;
                return false;
            }

            int pos = sAT_CONN.IndexOf("+CONNECTED>>0x");
            if (pos == -1)
            {
                JDY25State = JDY25State.AT_CONN_noCONNECTED;
                return false;
            }

            // pos + 14 skips the 14-character marker, so the comparison covers the 12 characters
            // that follow it.
            if (sAT_CONN.Substring(pos+14, 12) != JDY_Conn.MAC)
            {
                JDY25State = JDY25State.AT_CONN_MACDiff;
                return false;
            }

            Debug.Print(Encoding.Default.GetString(bRecv));

            // The port now carries the printer's framed protocol through the BLE link, so
            // bBLE_Connect talks with iRunCommand rather than AT text.
            return bBLE_Connect();
        }


        /// <summary>
        /// Short form with no extra delay. Like the full form, it returns true on timeout.
        /// </summary>
        bool bRunCommand_Text(string sATSend, double dTimeOut)
        {
            return bRunCommand_Text(sATSend, dTimeOut, 0);
        }

        /// <summary>
        /// 單純指令收發到字串收発 BLE版使用
        /// </summary>
        /// <param name="sATSend"></param>
        /// <param name="dTimeOut"></param>
        /// <returns></returns>
        bool bRunCommand_Text(string sATSend, double dTimeOut, int iExtraDelay)
        {
            // Returns true when no reply line finished in time or when the write or read threw,
            // and false when a CR LF arrived first; callers then read the text from bRecv. The
            // timer starts only after the extra delay, so the total wait is iExtraDelay plus
            // dTimeOut seconds.
            int css;
            bool bTimeOut = false;

            bSend = Encoding.ASCII.GetBytes(sATSend);

            try
            {
                // Resized to 1024 before the write and then to zero, so that bRecv ends up holding
                // only the bytes of this reply.
                Array.Resize(ref bRecv, 1024);
                COMport.Write(bSend, 0, bSend.Length);
                // Blocks the calling thread for whole seconds; UI messages are only pumped in the
                // polling loop below.
                Thread.Sleep(1000 * iExtraDelay);
                DateTime dtStart = DateTime.Now;
                double dTime = 0.0d;
                bool bRecvOne = false;
                int iTemp1 = 0; ;

                Array.Resize(ref bRecv, iTemp1);

                // The outer loop gathers chunks until a CR LF pair is seen or the window ends. The
                // inner loop polls every iDelay_bRunCommand_One milliseconds and calls
                // Application.DoEvents, so a WinForms UI keeps processing messages while it waits.
                while (bRecvOne == false & dTime <= dTimeOut * 1000)
                {
                    while (COMport.BytesToRead == 0 & dTime <= dTimeOut * 1000.0)
                    {
                        Thread.Sleep(iDelay_bRunCommand_One);
                        Application.DoEvents();
                        dTime = (DateTime.Now - dtStart).TotalMilliseconds;
                    }

                    if (COMport.BytesToRead != 0)
                    {
                        byte[] bRecvTemp = new byte[1024];
                        Thread.Sleep(iDelay_bRunCommand_Last);
                        css = COMport.Read(bRecvTemp, 0, bRecvTemp.Length);
                        // bRecv grows by each chunk's size, so its Length stays equal to the total
                        // number of bytes received.
                        Array.Resize(ref bRecv, bRecv.Length + css);
                        for (int iTemp2 = 0; iTemp2 <= css - 1; iTemp2++)
                        {
                            bRecv[iTemp1 + iTemp2] = bRecvTemp[iTemp2];
                            //((0x0D)(0x0A))
                            if (iTemp2 > 0)
                            {
                                if (bRecv[iTemp2 - 1] == 0x0D)
                                    if (bRecv[iTemp2] == 0x0A)
                                        bRecvOne = true;
                            }
                        }

                        iTemp1 = iTemp1 + css;
                    }
                }

                // The timeout is judged from elapsed time: a CR LF seen inside the window leaves
                // dTime within the limit, while an expired window gives true.
                if (dTime <= dTimeOut * 1000.0)
                {
                    bTimeOut = false;
                }

                else
                {
                    bTimeOut = true;
                }
            }

            catch (Exception ex)
            {
                // Any exception, such as a write to a closed port, is reported as a timeout.
                bTimeOut = true;
            }

            return bTimeOut;
        }

        /// <summary>
        /// Uses a 5-second window.
        /// </summary>
        public bool bGet_Heartbeat()
        {
            return bGet_Get_Heartbeat(5.0d);
        }
        public bool bGet_Heartbeat(double dTimeOut)
        {
            return bGet_Get_Heartbeat(dTimeOut);
        }

        /// <summary>
        /// In Virtual mode it closes the log writer and hands the file name to Process.Start. The
        /// serial port is closed in every mode.
        /// </summary>
        public void close()
        {
            if (PortName == "Virtual")
            {
                sw_Virtual.Close();

                Process process = new Process();

                process.StartInfo.FileName = sFileName_Virtual;
                process.Start();
            }
            COMport.Close();
        }


        /// <summary>
        /// Skips a segment whose first BK entry has NCS + NBM equal to zero; otherwise the segment
        /// prints itself through this printer.
        /// </summary>
        public void Print(TP_Segment SEG)
        {
            if (SEG.PR_Segment.BK[0].NCS + SEG.PR_Segment.BK[0].NBM > 0)
            {
                SEG.Print(this);
            }
        }

        public void Print(TP_Segment SEG, STMode ST)
        {
            if (SEG.PR_Segment.BK[0].NCS + SEG.PR_Segment.BK[0].NBM > 0)
            {
                // Overwrites the segment's ST before printing, so the caller's mode replaces any
                // value already stored.
                SEG.PR_Segment.ST = ST;

                SEG.Print(this);
            }
        }


        /// <summary>
        /// Uses a 20-second window. After a failed read MCU.sMachine_Code is "", and that is what
        /// the caller gets.
        /// </summary>
        public string sGet_Machine_Code()
        {
            Get_Read_MCU_Information(20);
            return MCU.sMachine_Code;
        }
        public UInt32 lGet_lPrinterID()
        {
            // A failed read forces lPrinterID to 0 so that callers can test for zero; a successful
            // read has already filled it.
            if (Get_Read_Factory_Device_Information() == false)
                MCU.lPrinterID = 0;

            return MCU.lPrinterID;
        }
        public void Read_Factory_Device_Information()
        {
            Get_Read_Factory_Device_Information();
        }

        public void Set_Factory_Device_Information()
        {
            Set_Set_Factory_Device_Information();
        }
        public string sGet_sMechnismSN()
        {
            // A failure zeroes lPrinterID, not sMechnismSN, so a failed read returns whatever
            // serial was cached before.
            if (Get_Read_Factory_Device_Information() == false)
                MCU.lPrinterID = 0;

            return MCU.sMechnismSN;
        }

        public bool bSet_lPrinterID()
        {
            return Set_Set_Factory_Device_Information();
        }

        /// <summary>
        /// Stores the new ID in lMCUIDSN and copies the cached printer and mechanism serials into
        /// the send fields, so the write below keeps both serials and changes only the ID.
        /// </summary>
        public bool lSet_lPrinterID(UInt32 lPrinterID)
        {
            MCU.lMCUIDSN = lPrinterID;


            MCU.sTPSNPR = MCU.sPrinterSN;
            MCU.sCORESN = MCU.sMechnismSN;

            return Set_Set_Factory_Device_Information();
        }

        /// <summary>
        /// Reads the printer clock, computes printer time minus sSQLNow in seconds, and rewrites
        /// the clock only when the gap is 5 seconds or more either way. For example, a printer 7
        /// seconds ahead gives +7: the clock is set, and the line is logged with a Do prefix to the
        /// FTP log, to a monthly Clock log and to SQL. A 3-second gap only logs the No line. The
        /// returned value is the gap measured before any correction.
        /// </summary>
        public double dSet_DateTime(DateTime sSQLNow, Log Log, Zenvorix_SQL E_SQL, UInt32 lPCBIDSN, string sTPSNPR)
        {
            DateTime dtSend = DateTime.Now;
            double iTimeDiff;
            string s_Title_PCB_MCU;
            // Only chooses the label in the log text: IDs of 180000000 or more are labelled MCU,
            // smaller ones PCB.
            s_Title_PCB_MCU = (lPCBIDSN >= 180000000 ? "MCU" : "PCB");
            string sTxt;

            // If the read fails, Get_Read_Date_and_Time returns the PC's current time, so the gap
            // then compares the PC clock with sSQLNow.
            dtSend = Get_Read_Date_and_Time();
            iTimeDiff = (dtSend - sSQLNow).TotalMilliseconds / 1000;

            // ToString("N0") rounds to whole seconds with group separators, and the plus sign is
            // added by hand for positive values, giving text such as "+7 Sec".
            sTxt = "_CaliDateTime " + s_Title_PCB_MCU + "(" + lPCBIDSN + ", " + sTPSNPR + "): " + (iTimeDiff > 0 ? "+" : "") + iTimeDiff.ToString("N0") + " Sec";

            if ((Math.Abs(iTimeDiff) >= 5))
            {
                Set_Set_Date_and_Time(sSQLNow);
                Debug.Print("TimeDiff=" + iTimeDiff.ToString() + " Sec");
                Log.WriteFtp("Do" + sTxt);
                Log.WriteFtp("Do" + sTxt, System.DateTime.Now.ToString("yyyyMM") + "Clock");

                E_SQL.SQL_MSGLOG("Calibration RTC: " + (iTimeDiff > 0 ? "+" : "") + iTimeDiff.ToString() + " Sec", lPCBIDSN);
            }
            else
            {
                Log.WriteFtp("No" + sTxt);
            }

            return iTimeDiff;
        }

        /// <summary>
        /// Reads all 20 adjustment slots, then the device configuration, which holds the darkness
        /// offset. Needs an open port.
        /// </summary>
        public void Read_Adjustment_Data()
        {
            for (var i = 0; i < iMAX_PrintSize.Length; i++)
            {
                for (var j = 0; j < iMAX_PrintSize[i]; j++)
                    Read_Adjustment_Data(i, j);
            }

            // 讀取[調色深度]
            Get_Read_Device_Configuration();
        }
        public void Read_Adjustment_Data(int MT, int MS)
        {
            Get_Read_Adjustment_Data(MT, MS, MCU.Adju[MT][MS]);
        }

        /// <summary>
        /// Opens the port, reads one slot, closes it and formats the requested field as a signed
        /// number. Cut values are plain (for example "-2"), while Horizontal and Vertical get a
        /// leading plus when positive (for example "+3"); an unknown sType returns "". A failed
        /// read leaves the slot's cached bytes, and those are formatted.
        /// </summary>
        public string Get_Adjustment_Value(string sType, int MT, int MS)
        {
            string sRet = "";

            // 要先開才有戲
            open();
            Get_Read_Adjustment_Data(MT, MS, MCU.Adju[MT][MS]);
            close();
            switch (sType)
            {
                case "Half_Cut":
                    {
                        sRet = ConvertSignedBytetoInt16(MCU.Adju[MT][MS].bHalf_Cut).ToString();
                        break;
                    }
                case "Full_Cut":
                    {
                        sRet = ConvertSignedBytetoInt16(MCU.Adju[MT][MS].bFull_Cut).ToString();
                        break;
                    }
                case "Horizontal":
                    {
                        sRet = (ConvertSignedBytetoInt16(MCU.Adju[MT][MS].bHorizontal) > 0 ? "+" : "") + ConvertSignedBytetoInt16(MCU.Adju[MT][MS].bHorizontal).ToString();
                        break;
                    }
                case "Vertical":
                    {
                        sRet = (ConvertSignedBytetoInt16(MCU.Adju[MT][MS].bVertical) > 0 ? "+" : "") + ConvertSignedBytetoInt16(MCU.Adju[MT][MS].bVertical).ToString();
                        break;
                    }
            }

            return sRet;
        }
        /// <summary>
        /// Zeroes the four fields of every slot in memory and writes each slot, then writes a zero
        /// darkness offset through the full configuration frame. Needs an open port.
        /// </summary>
        public void Set_Adjustment_Data_Zero()
        {
            for (var i = 0; i < iMAX_PrintSize.Length; i++)
            {
                for (var j = 0; j < iMAX_PrintSize[i]; j++)
                {
                    MCU.Adju[i][j].bHorizontal = 0;
                    MCU.Adju[i][j].bVertical = 0;
                    MCU.Adju[i][j].bHalf_Cut = 0;
                    MCU.Adju[i][j].bFull_Cut = 0;
                    Set_Adjustment_Data(i, j);
                }
            }

            // 最後再寄給[調色深度]
            Set_Adjustment_Darkness(0);
        }
        public void Set_Adjustment_Data(int MT, int MS)
        {
            Set_Set_Adjustment_Data(MT, MS, MCU.Adju[MT][MS]);
        }
        /// <summary>
        /// Converts sValue from the range -128..127 to its byte form ("-3" becomes 253), stores it
        /// in the chosen field, then opens the port, writes the whole slot and closes. An unknown
        /// sType still writes the slot unchanged, and a value outside the sbyte range throws before
        /// the port is touched.
        /// </summary>
        public void Set_Adjustment_Value(string sType, int MT, int MS, string sValue)
        {
            switch (sType)
            {
                case "Half_Cut":
                    {
                        MCU.Adju[MT][MS].bHalf_Cut = ConvertSignedStringtoByte(sValue);
                        break;
                    }
                case "Full_Cut":
                    {
                        MCU.Adju[MT][MS].bFull_Cut = ConvertSignedStringtoByte(sValue);
                        break;
                    }
                case "Horizontal":
                    {
                        MCU.Adju[MT][MS].bHorizontal = ConvertSignedStringtoByte(sValue);
                        break;
                    }
                case "Vertical":
                    {
                        MCU.Adju[MT][MS].bVertical = ConvertSignedStringtoByte(sValue);
                        break;
                    }
            }

            open();
            Set_Set_Adjustment_Data(MT, MS, MCU.Adju[MT][MS]);
            close();
        }

        /// <summary>
        /// 讀取[調色深度]
        /// </summary>
        /// <returns></returns>
        public string Get_Adjustment_Darkness_String()
        {
            // Opens, reads the configuration and closes, so it works without a prior open(). The
            // result is formatted with a sign, so 0xFB gives "-5".
            open();
            Get_Read_Device_Configuration();
            close();
            return ConvertSignedBytetoString(MCU.Device_Configuration.OffsetDarkness);
        }

        /// <summary>
        /// Needs an open port, and returns the cached byte even when the read failed.
        /// </summary>
        public byte Get_Adjustment_Darkness()
        {
            Get_Read_Device_Configuration();
            return MCU.Device_Configuration.OffsetDarkness;
        }

        /// <summary>
        /// Writes all six configuration fields, so the other five go out with whatever
        /// MCU.Device_Configuration currently caches; reading the configuration first keeps them
        /// unchanged on the device.
        /// </summary>
        public void Set_Adjustment_Darkness_String(string n)
        {
            MCU.Device_Configuration.OffsetDarkness = ConvertSignedStringtoByte(n);
            open();
            Set_Set_Device_Configuration();
            close();
        }

        /// <summary>
        /// Byte variant of the method above; it assumes the port is already open.
        /// </summary>
        public void Set_Adjustment_Darkness(byte n)
        {
            MCU.Device_Configuration.OffsetDarkness = n;
            Set_Set_Device_Configuration();
        }

        /// <summary>
        /// 讀取檔號機[低速列印設定]
        /// </summary>
        /// <returns></returns>
        public bool bGet_LowSpeed()
        {
            // Opens and closes the port around the read. Only a value of exactly 1 counts as
            // enabled.
            open();
            Get_Read_Device_Configuration();
            close();
            return MCU.Device_Configuration.EnableLowSpeed == 1 ? true : false;
        }

        /// <summary>
        /// Needs an open port; this method does no open or close.
        /// </summary>
        public byte Get_LowSpeed()
        {
            Get_Read_Device_Configuration();
            return MCU.Device_Configuration.EnableLowSpeed;
        }

        /// <summary>
        /// Sends the whole configuration frame, with the cached values for the other five fields,
        /// opening and closing the port around it.
        /// </summary>
        public void Set_LowSpeed_Value(byte n)
        {
            MCU.Device_Configuration.EnableLowSpeed = n;
            open();
            Set_Set_Device_Configuration();
            close();
        }
        /// <summary>
        /// Same write without opening or closing the port.
        /// </summary>
        public void Set_LowSpeed(byte n)
        {
            MCU.Device_Configuration.EnableLowSpeed = n;
            Set_Set_Device_Configuration();
        }

        public void Read_Calibration_Data()
        {
            Get_Read_Factory_Calibration();
        }
        /// <summary>
        /// Opens the port only if it was closed, and closes it again only in that case, so a
        /// caller's existing connection stays open.
        /// </summary>
        public void Read_Statistics_Summary()
        {
            bool bcs;
            bcs = COMport.IsOpen;
            if (bcs == false)
                open();
            Get_Read_Statistics_Summary();
            if (bcs == false)
                close();
        }
        public void Set_Calibration_Data()
        {
            Set_Set_Factory_Calibration();
        }

        public int iRead_Sensor_State()
        {
            return Get_Read_Sensor_State();
        }

        public int iRead_Ribbon_Available_Percent()
        {
            return Get_Read_Ribbon_Available_Percent();
        }

        public int iRead_Machine_Status()
        {
            return iGet_Read_Machine_Status();
        }
        /// <summary>
        /// Both wrappers return true only when a 7-byte acknowledgement arrives.
        /// </summary>
        public bool bSetConnection_Request_Start()
        {
            return Set_Connection_Request(1);
        }
        public bool bSetConnection_Request_Stop()
        {
            return Set_Connection_Request(0);
        }



        /// <summary>
        /// Sends the action code and returns without waiting. Any reply stays in the port's buffer
        /// for the print-state loop to read.
        /// </summary>
        public void Printing_Action(byte iAction)
        {
            Debug.Print("Printing_Action_Control:" + iAction);
            Printing_Action_Control(iAction);
        }


        /// <summary>
        /// Returns 255 when the reply is absent or unexpected; a 33-byte reply also updates
        /// BLE_Name_from_Read_BLE_Module_State.
        /// </summary>
        public byte Read_BLE_Module_State()
        {
            return Get_Read_BLE_Module_State();
        }



        public void Set_BLE_Module_Off()
        {
            Set_Enable_BLE_Module(0);
        }


        // 韌體 1.29 20201105
        public void Get_Hardware_Status()
        {
            Get_Read_Hardware_Status();
        }
        public void Set_BLE_Display_On()
        {
            Set_Set_BLE_Display_State(true);
        }

        // //////////////////////Helper Functions
        public void SetFrameData(MCUCMD Command, byte[] PayLoad, ref byte[] bSendData)
        {
            // A frame is FE 55, a two-byte big-endian length counting the command byte plus the
            // payload, the command, the payload and a one-byte XOR checksum. For command C with
            // payload {01}, the frame is FE 55 00 02 C 01 K with K = 00 ^ 02 ^ C ^ 01, 7 bytes in
            // all; an empty payload gives a 6-byte frame.
            Array.Resize(ref bSendData, PayLoad.Length + 6);
            bSendData[0] = 0xFE;
            bSendData[1] = 0x55;
            bSendData[2] = Convert.ToByte((PayLoad.Length + 1) / 256);
            bSendData[3] = Convert.ToByte((PayLoad.Length + 1) % 256);
            bSendData[4] = (byte)Command;
            for (int i = 0; i < PayLoad.Length; i++)
                bSendData[i + 5] = PayLoad[i];
            // The full frame length is passed, so the XOR covers index 2 up to the byte just
            // before the checksum slot.
            bSendData[PayLoad.Length + 5] = CalculateCheckSum(bSendData, bSendData.Length);
        }

        /// <summary>
        /// XORs byteData from index 2 through Length - 2, so the FE 55 header is never included.
        /// Senders pass the frame length to leave out the checksum slot, while receivers pass the
        /// frame length plus one so that the received checksum is folded in, and a consistent frame
        /// then yields 0.
        /// </summary>
        byte CalculateCheckSum(byte[] byteData, int Length)
        {
            byte CheckSum = 0;
            for (int I = 2; I < Length - 1; I++)
                CheckSum = Convert.ToByte(CheckSum ^ byteData[I]);
            return CheckSum;
        }

        /// <summary>
        /// Reads four bytes big-endian: bytes 00 00 01 2C at iStartByte give 300.
        /// </summary>
        UInt32 lBytetoUInt32_HB1st(byte[] bData, int iStartByte)
        {
            // 高位在前
            UInt32 lData = 0;
            lData = lData + ((UInt32)bData[iStartByte] << 24);
            lData = lData + ((UInt32)bData[iStartByte + 1] << 16);
            lData = lData + ((UInt32)bData[iStartByte + 2] << 8);
            lData = lData + bData[iStartByte + 3];
            return lData;
        }

        /// <summary>
        /// Writes lVal as four big-endian bytes, the inverse of lBytetoUInt32_HB1st, so 300 becomes
        /// 00 00 01 2C.
        /// </summary>
        void SetUInt32ByteArrayHB1st(byte[] bData, int iStartByte, UInt32 lVal)
        {
            // 高位在前
            bData[iStartByte + 3] = Convert.ToByte(lVal & 0xFF);
            bData[iStartByte + 2] = Convert.ToByte((lVal & 0xFF00) >> 8);
            bData[iStartByte + 1] = Convert.ToByte((lVal & 0xFF0000) >> 16);
            bData[iStartByte] = Convert.ToByte((lVal & 0xFF000000) >> 24);
        }

        /// <summary>
        /// Treats the byte as two's complement: 0..127 stay as they are and 128..255 map to
        /// -128..-1, so 0xFE gives -2.
        /// </summary>
        public short ConvertSignedBytetoInt16(byte bData)
        {
            short iRet = Convert.ToInt16(bData);
            if (iRet >= 128)
                iRet -= 256;
            return iRet;
        }

        /// <summary>
        /// Same mapping as ConvertSignedBytetoInt16, plus a leading plus for positive values: 5
        /// gives "+5", 0 gives "0" and 0xFB gives "-5".
        /// </summary>
        public string ConvertSignedBytetoString(byte bData)
        {
            short iRet = Convert.ToInt16(bData);
            if (iRet >= 128)
                iRet -= 256;
            return (iRet > 0 ? "+" : "") + iRet.ToString();
        }

        /// <summary>
        /// Parses text in the range -128..127 and throws for anything out of range or not numeric.
        /// Negatives are stored in two's complement, so "-3" gives 253.
        /// </summary>
        public byte ConvertSignedStringtoByte(string sText)
        {
            int iRet = Convert.ToSByte(sText);
            if (iRet < 0)
                iRet += 256;
            return (byte)iRet;
        }

        /// <summary>
        /// Adds 256 to negatives: -3 gives 253, while 200 stays 200.
        /// </summary>
        public byte ConvertSignedInttoByte(int iRet)
        {
            if (iRet < 0)
                iRet += 256;
            return (byte)iRet;
        }

        /// <summary>
        /// The default filter "USB" accepts any device whose name contains that text.
        /// </summary>
        bool bFullComputerDevicesCOMContainsUSB(string COMn)
        {
            return bFullComputerDevicesCOMContainsUSB(COMn, "USB");
        }

        /// <summary>
        /// Queries WMI for every Plug and Play device and checks all their names without stopping
        /// at the first hit, so each call is a full device enumeration. A port matches when a name
        /// contains sContainsString and either ends with "(COMn)" or yields COMn through the
        /// parsing below.
        /// </summary>
        bool bFullComputerDevicesCOMContainsUSB (string COMn, string sContainsString)
        {
            ManagementClass mc;
            mc = new ManagementClass("Win32_PnPEntity");
            ManagementObjectCollection devices;
            devices = mc.GetInstances();
            bool bContainsUSB = false;
            foreach (ManagementObject tempMO in devices)
            {
                if (tempMO.GetPropertyValue("Name") != null)
                {
                    if (tempMO.GetPropertyValue("Name").ToString().Contains(sContainsString) && tempMO.GetPropertyValue("Name").ToString().EndsWith("(" + COMn + ")"))
                        bContainsUSB = true;
                    if (tempMO.GetPropertyValue("Name").ToString().Contains("COM"))
                    {
                        string s;
                        s = tempMO.GetPropertyValue("Name").ToString();
                        if (s.Contains(sContainsString))
                        {
                            string COMString = tempMO.GetPropertyValue("Name").ToString();
                            // Takes the text from the first "COM" onward and drops any trailing
                            // ')'. If that is longer than 6 characters, "COM" appeared earlier in
                            // the name, so one character is dropped and the search repeats.
                            // "XCOMBUS (COM7)" first gives "COMBUS (COM7", which is too long, and
                            // then "COM7"; "Adapter (COM12)" gives "COM12" in one pass.
                            COMString = COMString.Substring(COMString.IndexOf("COM")).TrimEnd(')');
                            if (COMString.Length > 6)
                            {
                                COMString = COMString.Substring(1);
                                COMString = COMString.Substring(COMString.IndexOf("COM")).TrimEnd(')');
                            }
                            if (COMn == COMString)
                                bContainsUSB = true;
                        }
                    }
                }
            }

            return bContainsUSB;
        }
        /// <summary>
        /// Finds the first device whose name contains sName and whose WMI path contains sVIDPID. On
        /// a match it assigns sName itself to PortName, which only takes effect while the port is
        /// closed.
        /// </summary>
        public bool bFullComputerDevicesCOMContainsNameVIDPID(string sName, string sVIDPID)
        {
            ManagementClass mc;
            mc = new ManagementClass("Win32_PnPEntity");
            ManagementObjectCollection devices;
            devices = mc.GetInstances();
            bool bContainsUSB1 = false;
            foreach (ManagementObject tempMO in devices)
            {
                if (tempMO.GetPropertyValue("Name") != null)
                {
                    if (tempMO.GetPropertyValue("Name").ToString().Contains(sName) && tempMO.Path.ToString().Contains(sVIDPID))
                    {
                        PortName = sName;
                        bContainsUSB1 = true;
                        break;
                    }
                }
            }

            return bContainsUSB1;
        }

        /// <summary>
        /// Sends an empty Heartbeat frame. Success needs a 0 return from iRunCommand and a 6-byte
        /// reply, which has no payload, whose command byte is Reply_Heartbeat or 0x80.
        /// </summary>
        bool bGet_Get_Heartbeat(double dTimeOut)
        {
            bool retBool = false;
            byte[] bData = new byte[0];

            if (iRunCommand(MCUCMD.Heartbeat, bData, dTimeOut) == 0)
            {
                if (bRecv.Length == 6)
                    if (bRecv[4] == (int)MCUCMD.Reply_Heartbeat)
                      retBool = true;

                if (bRecv.Length == 6)
                    if (bRecv[4] == 0x80)
                        retBool = true;
            }
            return retBool;
        }

        /// <summary>
        /// 機械狀態
        /// </summary>
        /// <returns></returns>
        int iGet_Read_Machine_Status()
        {
            // Returns iRunCommand's code. When the reply carries Reply_Machine_Status, it also
            // copies six status bytes and the head temperature into MCU.Machine_Status.
            byte[] bData = new byte[0];
            int iRet;
            iRet = iRunCommand(MCUCMD.Read_Machine_Status, bData, 5.0d);
            if (iRet == 0)
            {
                if (bRecv[4] == (int)MCUCMD.Reply_Machine_Status)
                {
                    MCU.Machine_Status.Action_State = bRecv[5];
                    MCU.Machine_Status.Ribbon_State = bRecv[6];
                    MCU.Machine_Status.Cassette_State = bRecv[7];
                    MCU.Machine_Status.Material_State = bRecv[8];
                    MCU.Machine_Status.UpperCase_State = bRecv[9];
                    // The temperature is a big-endian value divided by 10, so bytes 01 2C are 300
                    // and are stored as 30.0.
                    MCU.Machine_Status.dThermal_Head_T = ((bRecv[10]* 256 + bRecv[11])) / 10.0f;
                    MCU.Machine_Status.Initialize_Error_Flag = bRecv[12];
                }
            }
            return iRet;
        }

        void Set_Set_Factory_Calibration()
        {
            byte[] bData;

            // Firmware class and version choose the payload size. ME_1 firmware at 01.36 or later
            // and every ME_2 device take six bytes including Calib_H_Tube; older ME_1 and other
            // classes take five. bFWGE0136 and iFWIDClass come from Get_Read_MCU_Information, so
            // that method must run first.
            if ( (MCU.iFWIDClass == FWIDClass.ME_1_Series && MCU.bFWGE0136 ) || MCU.iFWIDClass == FWIDClass.ME_2_Series)
            {
                bData = new byte[6];
                bData[0] = MCU.Calib_H;
                bData[1] = MCU.Calib_V;
                bData[2] = MCU.Calib_Cutter_Half;
                bData[3] = MCU.Calib_Cutter_Full;
                bData[4] = MCU.Calib_Darkness;
                bData[5] = MCU.Calib_H_Tube;

                iRunCommand(MCUCMD.Set_Factory_Calibration, bData, 5.0d);
                // Only a 6-byte frame with the acknowledgement command counts as success; anything
                // else writes the reply's command byte to the FTP log.
                if (bRecv.Length == 6 && bRecv[4] == (int)MCUCMD.Ack_Factory_Calibration)
                {
                }
                else
                {
                    string sTemp = "●Ack_Factory_Calibration: bRecv[4]~[4]=";
                    for (int c = 4; c <= 4; c++)
                        sTemp += bRecv[c].ToString("X2") + " ";

                    Log.WriteFtp(sTemp);
                }
            }
            else
            {
                bData = new byte[5];
                bData[0] = MCU.Calib_H;
                bData[1] = MCU.Calib_V;
                bData[2] = MCU.Calib_Cutter_Half;
                bData[3] = MCU.Calib_Cutter_Full;
                bData[4] = MCU.Calib_Darkness;

                iRunCommand(MCUCMD.Set_Factory_Calibration, bData, 5.0d);
                if (bRecv.Length == 6 && bRecv[4] == (int)MCUCMD.Ack_Factory_Calibration)
                {
                }
                else
                {
                    string sTemp = "●Ack_Factory_Calibration: bRecv[4]~[4]=";
                    for (int c = 4; c <= 4; c++)
                        sTemp += bRecv[c].ToString("X2") + " ";

                    Log.WriteFtp(sTemp);
                }

            }

        }

        /// <summary>
        /// Uses a 5-second window.
        /// </summary>
        void Get_Read_MCU_Information()
        {
            Get_Read_MCU_Information(5.0d);
        }

        void Get_Read_MCU_Information(double dTimeOut)
        {
            // Decodes a 40-byte reply. Bytes 5-16 become a 24-digit hex machine code, byte 17 the
            // device location, bytes 25-26 the firmware version as two hex pairs, bytes 27-33 the
            // build time and byte 34 the model. The firmware flags at the end are recomputed on
            // every call, even after a failed read, from whatever sFirmwareVer holds at that
            // point.
            byte[] bData = new byte[0];

            iRunCommand(MCUCMD.Read_MCU_Information, bData, dTimeOut);
            // The length is checked first, so an empty reply (timeout) leaves MCU as it is.
            if (bRecv.Length == 40 && bRecv[4] == (int)MCUCMD.Ack_MCU_Information)
            {
                MCU.sMachine_Code = "";
                for (int c = 0; c < 12; c++)
                    MCU.sMachine_Code += Convert.ToString(bRecv[c + 5], 16).ToUpper().PadLeft(2, '0');

                MCU.iDeviceLocation = bRecv[17];

                // Each byte is printed as two uppercase hex digits, so 0x01 and 0x36 give "01.36".
                // This fixed width is what lets the string comparisons below order versions.
                MCU.sFirmwareVer = "";
                MCU.sFirmwareVer += Convert.ToString(bRecv[25], 16).ToUpper().PadLeft(2, '0');
                MCU.sFirmwareVer += "." + Convert.ToString(bRecv[26], 16).ToUpper().PadLeft(2, '0');

                // The year is big-endian in bytes 27-28, followed by month, day, hour, minute and
                // second, each padded to two digits.
                MCU.sBuilt_Date = "";
                MCU.sBuilt_Date += (bRecv[27] * 256 + bRecv[28]).ToString();
                MCU.sBuilt_Date += "/" + bRecv[29].ToString().PadLeft(2, '0');
                MCU.sBuilt_Date += "/" + bRecv[30].ToString().PadLeft(2, '0');
                MCU.sBuilt_Date += " " + bRecv[31].ToString().PadLeft(2, '0');
                MCU.sBuilt_Date += ":" + bRecv[32].ToString().PadLeft(2, '0');
                MCU.sBuilt_Date += ":" + bRecv[33].ToString().PadLeft(2, '0');

                MCU.bModel = bRecv[34];
                // The model byte becomes two hex digits after "ET", so 0x81 gives "ET81", which
                // i_GetModelClass maps to ME_1_Series.
                MCU.sFWID = "ET" + Convert.ToString(MCU.bModel, 16).ToUpper().PadLeft(2, '0');
                MCU.iFWIDClass = i_GetModelClass(MCU.sFWID);

                // BMP檔版本從韌體 v1.28 開始會傳出來
                MCU.sBMP_Version = "0000";


                // Any zero among bytes 35-38 gives "0001"; otherwise the four bytes are read as
                // UTF-8 text.
                if ((bRecv[35] == 0 || bRecv[36] == 0 || bRecv[37] == 0 || bRecv[38] == 0))
                    MCU.sBMP_Version = "0001";
                else
                    MCU.sBMP_Version = Encoding.UTF8.GetString(bRecv, 35, 4);
            }
            else
                MCU.sMachine_Code = "";

            // 判斷韌體版本大於還是小於，目的在判斷MCU是否可以送FactoryState
            if (!(String.Compare(MCU.sFirmwareVer, "01.06") < 0))
                MCU.bFWGE0106 = true;
            else
                MCU.bFWGE0106 = false;

            // String.Compare treats a null version as smaller than any string, so before the first
            // successful read all three flags end up false.
            if (!(String.Compare(MCU.sFirmwareVer, "01.20") < 0))
                MCU.bFWGE0120 = true;
            else
                MCU.bFWGE0120 = false;

            if (!(String.Compare(MCU.sFirmwareVer, "01.36") < 0))
                MCU.bFWGE0136 = true;
            else
                MCU.bFWGE0136 = false;

        }


        /// <summary>
        /// Decodes according to the firmware class. ME_1 accepts an 11-byte reply with five values,
        /// or, with firmware 01.36 or later, a 12-byte reply that adds Calib_H_Tube; ME_2 accepts
        /// only the 12-byte form. A mismatched reply logs bytes 4 to 10, and an unknown class shows
        /// a message box, so Get_Read_MCU_Information must have set iFWIDClass first.
        /// </summary>
        void Get_Read_Factory_Calibration()
        {
            byte[] bData = new byte[0];

            iRunCommand(MCUCMD.Read_Factory_Calibration, bData, 5.0d);

            if (MCU.iFWIDClass == FWIDClass.ME_1_Series)
            {
                if (bRecv.Length == 11 && bRecv[4] == (int)MCUCMD.Reply_Factory_Calibration)
                {
                    MCU.Calib_H = bRecv[5];
                    MCU.Calib_V = bRecv[6];
                    MCU.Calib_Cutter_Half = bRecv[7];
                    MCU.Calib_Cutter_Full = bRecv[8];
                    MCU.Calib_Darkness = bRecv[9];
                }
                else if (MCU.bFWGE0136 && (bRecv.Length == 12 && bRecv[4] == (int)MCUCMD.Reply_Factory_Calibration)) 
                {
                    MCU.Calib_H = bRecv[5];
                    MCU.Calib_V = bRecv[6];
                    MCU.Calib_Cutter_Half = bRecv[7];
                    MCU.Calib_Cutter_Full = bRecv[8];
                    MCU.Calib_Darkness = bRecv[9];
                    MCU.Calib_H_Tube = bRecv[10];
                }
                else
                {
                    string sTemp = "●Get_Read_Factory_Calibration: bRecv[4]~[9]=";
                    for (int c = 4; c <= 10; c++)
                        sTemp += bRecv[c].ToString("X2") + " ";


                    Log.WriteFtp(sTemp);
                }
            }

            else if (MCU.iFWIDClass == FWIDClass.ME_2_Series)
            {
                if (bRecv.Length == 12 && bRecv[4] == (int)MCUCMD.Reply_Factory_Calibration)
                {
                    MCU.Calib_H = bRecv[5];
                    MCU.Calib_V = bRecv[6];
                    MCU.Calib_Cutter_Half = bRecv[7];
                    MCU.Calib_Cutter_Full = bRecv[8];
                    MCU.Calib_Darkness = bRecv[9];
                    MCU.Calib_H_Tube = bRecv[10];
                } 
                else
                {
                    string sTemp = "●Get_Read_Factory_Calibration: bRecv[4]~[9]=";
                    for (int c = 4; c <= 10; c++)
                        sTemp += bRecv[c].ToString("X2") + " ";


                    Log.WriteFtp(sTemp);
                }


            }
             else
                MessageBox.Show("Unknown FWIDClass");
        }
        /// <summary>
        /// A 45-byte reply holds the power-on time in bytes 5-11 (big-endian year, then month, day,
        /// hour, minute and second) and eight big-endian 32-bit counters at offsets 12, 16, ...,
        /// 40. Success chains straight into Get_Read_Device_Statistics; failure clears
        /// bTotal_Length_Read_OK and lTotal_Length and leaves the other counters as they were.
        /// </summary>
        void Get_Read_Statistics_Summary()
        {
            byte[] bData = new byte[0];

            iRunCommand(MCUCMD.Read_Statistics_Summary, bData, 5.0d);

            if (bRecv.Length == 45 && bRecv[4] == (int)MCUCMD.Ack_Statistics_Summary)
            {
                TP_Statistics_Summary.sPowerOn_Time = (bRecv[5] * 256 + bRecv[6]).ToString();
                TP_Statistics_Summary.sPowerOn_Time += "/" + bRecv[7].ToString().PadLeft(2, '0');
                TP_Statistics_Summary.sPowerOn_Time += "/" + bRecv[8].ToString().PadLeft(2, '0');
                TP_Statistics_Summary.sPowerOn_Time += " " + bRecv[9].ToString().PadLeft(2, '0');
                TP_Statistics_Summary.sPowerOn_Time += ":" + bRecv[10].ToString().PadLeft(2, '0');
                TP_Statistics_Summary.sPowerOn_Time += ":" + bRecv[11].ToString().PadLeft(2, '0');
                TP_Statistics_Summary.lTotal_Length = lBytetoUInt32_HB1st(bRecv, 12);
                // A zero total is logged but still kept.
                if (TP_Statistics_Summary.lTotal_Length == 0)
                    Log.WriteFtp("●正常封包 Total_Length 讀出來就是 0, , MCU:" + MCU.lMCUIDSN.ToString());

                TP_Statistics_Summary.lOperation_Hour = lBytetoUInt32_HB1st(bRecv, 16);
                TP_Statistics_Summary.lLength_Tube = lBytetoUInt32_HB1st(bRecv, 20);
                TP_Statistics_Summary.lLength_Label = lBytetoUInt32_HB1st(bRecv, 24);
                TP_Statistics_Summary.lLength_Plate = lBytetoUInt32_HB1st(bRecv, 28);
                TP_Statistics_Summary.lLength_Shrinkable = lBytetoUInt32_HB1st(bRecv, 32);
                TP_Statistics_Summary.lHalfCut_Count = lBytetoUInt32_HB1st(bRecv, 36);
                TP_Statistics_Summary.lFullCut_Count = lBytetoUInt32_HB1st(bRecv, 40);
                Get_Read_Device_Statistics();
            }
            else
            {
               TP_Statistics_Summary.bTotal_Length_Read_OK = false;
               TP_Statistics_Summary.lTotal_Length = 0;
            }
        }

        /// <summary>
        /// 啟/關-藍牙功能(Power Off/原廠使用)
        /// </summary>
        /// <param name="BLE_State"></param>
        void Set_Enable_BLE_Module(byte BLE_State)
        {
            // Drains any bytes waiting in the port before the command goes out, reading them into
            // bRecv and discarding them.
            Array.Resize(ref bRecv, 1024);
            while (COMport.BytesToRead != 0)
                iRecvLength = COMport.Read(bRecv, 0, bRecv.Length);

            byte[] bData = { 0 };
            iRunCommand(MCUCMD.Enable_BLE_Module, bData, 5.0d);
            if (bRecv.Length == 6 && bRecv[4] == (int)MCUCMD.Ack_BLE_Module_State)
            {
            }
        }

        /// <summary>
        /// 設定印檢號機的機台時間
        /// </summary>
        /// <param name="dtSend">
        /// 印表機機台時間
        /// </param>
        /// <returns></returns>
        DateTime Set_Set_Date_and_Time(DateTime dtSend)
        {
            string dtTemp;
            DateTime dtRet = DateTime.Now;
            // The payload is the year split big-endian over two bytes, then month, day, hour,
            // minute and second at one byte each. A 13-byte acknowledgement echoes a time in the
            // same layout, which is rebuilt as "yyyy/MM/dd HH:mm:ss" text and parsed with the
            // current culture; without it, the PC's current time is returned.
            byte[] bData = new byte[7];

            dtTemp = "";
            bData[0] = Convert.ToByte(dtSend.Year / 256);
            bData[1] = Convert.ToByte(dtSend.Year % 256);
            bData[2] = Convert.ToByte(dtSend.Month);
            bData[3] = Convert.ToByte(dtSend.Day);
            bData[4] = Convert.ToByte(dtSend.Hour);
            bData[5] = Convert.ToByte(dtSend.Minute);
            bData[6] = Convert.ToByte(dtSend.Second);

            iRunCommand(MCUCMD.Set_Date_and_Time, bData, 5.0d);
            if (bRecv.Length == 13 && bRecv[4] == (int)MCUCMD.Ack_Date_and_Time)
            {
                dtTemp += (bRecv[5] * 256 + bRecv[6]).ToString();
                dtTemp += @"/" + bRecv[7].ToString().PadLeft(2, '0');
                dtTemp += @"/" + bRecv[8].ToString().PadLeft(2, '0');
                dtTemp += " " + bRecv[9].ToString().PadLeft(2, '0');
                dtTemp += @":" + bRecv[10].ToString().PadLeft(2, '0');
                dtTemp += @":" + bRecv[11].ToString().PadLeft(2, '0');
                dtRet = System.Convert.ToDateTime(dtTemp);
            }
            return dtRet;
        }

        /// <summary>
        /// 印檢號機的機台時間
        /// </summary>
        /// <returns>
        /// 印表機機台時間
        /// </returns>
        DateTime Get_Read_Date_and_Time()
        {
            // Uses the same 13-byte layout as the set acknowledgement, but with
            // Report_Date_and_Time as the command byte. On any other reply the PC's current time
            // is returned.
            DateTime dtRet = DateTime.Now;
            string dtTemp = "";
            byte[] bData = new byte[0];

            iRunCommand(MCUCMD.Read_Date_and_Time, bData, 5.0d);
            if (bRecv.Length == 13 && bRecv[4] == (int)MCUCMD.Report_Date_and_Time)
            {
                dtTemp += (bRecv[5] * 256 + bRecv[6]).ToString();
                dtTemp += "/" + bRecv[7].ToString().PadLeft(2, '0');
                dtTemp += @"/" + bRecv[8].ToString().PadLeft(2, '0');
                dtTemp += " " + bRecv[9].ToString().PadLeft(2, '0');
                dtTemp += @":" + bRecv[10].ToString().PadLeft(2, '0');
                dtTemp += @":" + bRecv[11].ToString().PadLeft(2, '0');
                dtRet = System.Convert.ToDateTime(dtTemp);
            }
            return dtRet;
        }

        void Set_Set_Adjustment_Data(int MT, int MS, MCU_Adjustment_Data Adju)
        {
            // The payload is MT, MS, then the horizontal, vertical, half-cut and full-cut bytes in
            // that order. Convert.ToByte throws if MT or MS is outside 0..255.
            byte[] bData = new byte[6];

            bData[0] = Convert.ToByte(MT);
            bData[1] = Convert.ToByte(MS);
            bData[2] = Adju.bHorizontal;
            bData[3] = Adju.bVertical;
            bData[4] = Adju.bHalf_Cut;
            bData[5] = Adju.bFull_Cut;
            iRunCommand(MCUCMD.Set_Material_Printing_Parameters, bData, 5.0d);

            if (bRecv.Length == 6)
                if (bRecv[4] == (int)MCUCMD.Ack_Material_Printing_Parameters)
                {
                }
                else
                {
                }
        }

        /// <summary>
        /// 讀取印表機微調
        /// </summary>
        /// <param name="MT"></param>
        /// <param name="MS"></param>
        /// <param name="Adju"></param>
        void Get_Read_Adjustment_Data(int MT, int MS, MCU_Adjustment_Data Adju)
        {
            // Sends MT and MS. A 12-byte reply with the report command fills the passed object
            // from bytes 7-10 and sets bMCURead; any other reply leaves the object untouched,
            // bMCURead included.
            byte[] bData = new byte[2];

            bData[0] = Convert.ToByte(MT);
            bData[1] = Convert.ToByte(MS);

            iRunCommand(MCUCMD.Read_Material_Printing_Parameters, bData, 5.0d);
            if (bRecv.Length == 12)
                if (bRecv[4] == (int)MCUCMD.Report_Material_Printing_Parameters)
                {
                    Adju.bHorizontal = bRecv[7];
                    Adju.bVertical = bRecv[8];
                    Adju.bHalf_Cut = bRecv[9];
                    Adju.bFull_Cut = bRecv[10];
                    Adju.bMCURead = true;
                }
        }

        byte Get_Read_BLE_Module_State()
        {
            byte bRet = 0;
            byte[] bData = new byte[0];

            iRunCommand(MCUCMD.Read_BLE_Module_State, bData, 5.0d);
            // A 7-byte reply carries only the state byte. A 33-byte reply also carries a name of
            // up to 24 ASCII bytes from index 8, cut at the first zero: if bytes 8-11 are non-zero
            // and byte 12 is zero the name has 4 characters, and with no zero in range all 24 are
            // taken.
            if (bRecv.Length == 7 || bRecv.Length == 33)
                if (bRecv[4] == (int)MCUCMD.Report_BLE_Module_State)
                {
                    bRet = bRecv[5];
                    if (bRecv.Length == 33)
                    {
                        int i;
                        for (i = 0; i <= 23; i++)
                            if (bRecv[8 + i] == 0)
                                break;
                        BLE_Name_from_Read_BLE_Module_State = Encoding.ASCII.GetString(bRecv, 8, i);
                    }
                }
                else
                    bRet = 255;
            else
                bRet = 255;

            return bRet;
        }

        /// <summary>
        /// 不隨著幾線變化的
        /// </summary>
        /// <returns>State=0x00：待命 state=0x01：等待連線中或是配對完成，可進行撕線機數據資料的讀取</returns>
        bool Set_Connection_Request(byte State)
        {
            bool bRet = false;
            byte[] bData = new byte[1];
            bData[0] = State;

            // The payload is the single State byte, which the public wrappers pass as 1 or 0.
            iRunCommand(MCUCMD.Connection_Request, bData, 5.0d);
            if (bRecv.Length == 7 && bRecv[4] == (int)MCUCMD.Ack_Connection_Request)
                bRet = true;
            else
                bRet = false;

            return bRet;
        }

        void Get_Read_Device_Statistics()
        {
            byte[] bData = new byte[0];

            iRunCommand(MCUCMD.Read_Device_Statistics, bData, 5.0d);
            // Expects 6 + 16 * 4 = 70 bytes. Counter i is big-endian at 5 + 4i, so counter 0 sits
            // at bytes 5-8 and counter 15 at 65-68. Any other reply zeroes all counters.
            if (bRecv.Length == 6L + MAX_Device_Statistics * 4 && bRecv[4] == (int)MCUCMD.Ack_Device_Statistics)
            {
                for (int i = 0; i < MAX_Device_Statistics; i++)
                    TP_Statistics_Summary.lDevice_Statistics[i] = lBytetoUInt32_HB1st(bRecv, 5 + i * 4);
            }
            else
            {
                for (int i = 0; i < MAX_Device_Statistics; i++)
                    TP_Statistics_Summary.lDevice_Statistics[i] = 0;
            }
        }

        bool Set_Set_Factory_Device_Information()
        {
            bool bRet = false;

            // Packs a 76-byte payload: bytes 0-3 hold lMCUIDSN big-endian, 4-19 sTPSNPR, 20-59
            // zeros and 60-75 sCORESN. Before packing, nulls become "" and the non-empty send
            // fields are mirrored into the cached read fields, so the cache matches what is sent.
            byte[] bData = new byte[76];


            // A zero ID is still sent, but it is not copied over lPrinterID.
            if (MCU.lMCUIDSN != 0)
                MCU.lPrinterID = MCU.lMCUIDSN;
            if (MCU.sTPSNPR == null)
                MCU.sTPSNPR = "";
            if (MCU.sPrinterSN == null)
                MCU.sPrinterSN = "";
            if (MCU.sCORESN == null)
                MCU.sCORESN = "";
            if (MCU.sMechnismSN == null)
                MCU.sMechnismSN = "";
            if (MCU.sTPSNPR.Length > 0)
                MCU.sPrinterSN = MCU.sTPSNPR;
            if (MCU.sCORESN.Length > 0)
                MCU.sMechnismSN = MCU.sCORESN;


            SetUInt32ByteArrayHB1st(bData, 0, MCU.lMCUIDSN);

            // A 20-character serial is cut to its first 16 bytes, and a 5-character one is
            // followed by 11 zeros.
            byte[] bTemp = Encoding.ASCII.GetBytes(MCU.sTPSNPR);
            for (int i = 0; i < 16; i++)
            {
                if (i < bTemp.Length)
                    bData[4 + i] = bTemp[i];
                else
                    bData[4 + i] = 0;
            }

            for (int i = 20; i < 60; i++)
                bData[i] = 0;

            bTemp = Encoding.ASCII.GetBytes(MCU.sCORESN);
            for (int i = 0; i < 16; i++)
            {
                if (i < bTemp.Length)
                    bData[60 + i] = bTemp[i];
                else
                    bData[60 + i] = 0;
            }


            iRunCommand(MCUCMD.Set_Factory_Device_Information, bData, 5.0d);


            // Success is judged only by the ack byte; a reply too short to hold it (no reply) is a
            // failure.
            if (bRecv.Length > 4 && bRecv[4] == (int)MCUCMD.Ack_Factory_Device_Information_setting)
            {
                Log.WriteFtp("Print, MCU:" + MCU.lMCUIDSN + " Set_Factory_Device_Information");

                bRet = true;
            }
            else
                bRet = false;
            return bRet;
        }


        /// <summary>
        /// 讀取印表機的歌NOTE 資訊
        /// </summary>
        /// <returns></returns>
        bool Get_Read_Factory_Device_Information()
        {

            // Accepts the reply only if its command byte matches, and the length and firmware
            // flags then decide which parts are decoded. The flags and iFWIDClass come from
            // Get_Read_MCU_Information, so that method has to run first.
            bool bRet = false;
            Int32 i;
            byte[] bData = new byte[0];

            iRunCommand(MCUCMD.Read_Factory_Device_Information, bData, 5.0d);


            // The two accepted reply sizes; the 86-byte form has one more byte, at index 84.
            int iLength_ME1woFS = 85;
            int iLength_ME1wFS =  86;

            if (bRecv.Length > 4 && bRecv[4] == (int)MCUCMD.Reply_Factory_Device_Information)
            {
                // && binds tighter than ||, so three cases pass: ME_1 with 85 bytes and firmware
                // 01.06 or later, any class with 86 bytes and firmware 01.20 or later, and ME_2
                // with 86 bytes.
                if ( MCU.iFWIDClass == FWIDClass.ME_1_Series &&
                     bRecv.Length == iLength_ME1woFS && MCU.bFWGE0106 || 
                     bRecv.Length == iLength_ME1wFS && MCU.bFWGE0120 ||
                     MCU.iFWIDClass == FWIDClass.ME_2_Series && bRecv.Length == iLength_ME1wFS)
                {
                    // Bytes 5-8 give the ID, 9-24 the printer serial (cut at the first zero),
                    // 25-56 the name as 64 hex digits, 57-64 the sales area as 16 hex digits and
                    // 65-80 the mechanism serial.
                    MCU.lPrinterID = lBytetoUInt32_HB1st(bRecv, 5);
                    int j;
                    for (j = 0; j <= 16L - 1; j++)
                        if (bRecv[9 + j] == 0)
                            break;
                    MCU.sPrinterSN = Encoding.ASCII.GetString(bRecv, 9, j);

                    MCU.sPrinterName = "";
                    for (i = 0; i <= 32L - 1; i++)
                        MCU.sPrinterName += Convert.ToString(bRecv[i + 25], 16).ToUpper().PadLeft(2, '0');
                    MCU.sSalesArea = "";
                    for (i = 0; i <= 8L - 1; i++)
                        MCU.sSalesArea += Convert.ToString(bRecv[i + 57], 16).ToUpper().PadLeft(2, '0');
                    for (j = 0; j <= 16L - 1; j++)
                        if (bRecv[65 + j] == 0)
                            break;
                    MCU.sMechnismSN = Encoding.ASCII.GetString(bRecv, 65, j);

                    bRet = true;
                    // Mirrors the values read into the send fields used by
                    // Set_Set_Factory_Device_Information, so a read followed by a write sends them
                    // back. A zero ID or an empty printer serial does not overwrite its send
                    // field, but sCORESN is replaced even when empty.
                    if (MCU.lPrinterID != 0)
                        MCU.lMCUIDSN = MCU.lPrinterID;
                    if (MCU.sPrinterSN.Length > 0)
                        MCU.sTPSNPR = MCU.sPrinterSN;
                    MCU.sCORESN = MCU.sMechnismSN;
                }

                // The factory state is big-endian at bytes 81-82 and the BLE module type is at 83.
                // This block is decoded even when the class check above did not pass.
                if (bRecv.Length == iLength_ME1woFS && MCU.bFWGE0106 || bRecv.Length == iLength_ME1wFS && MCU.bFWGE0120)
                {
                    int x;
                    x = 81;
                    MCU.iFactoryState = (ushort)(bRecv[x] * 256 + bRecv[x + 1]);
                    MCU.BLEModuleType = bRecv[x + 2];
                }

                // Only the 86-byte form with firmware 01.20 or later carries the language byte at
                // index 84.
                if (bRecv.Length == iLength_ME1wFS && MCU.bFWGE0120 )
                {
                    int x;
                    x = 84; 
                    MCU.LanguageVersion = bRecv[x]; //存查
                }
            }
            else
                bRet = false;
            return bRet;
        }

        /// <summary>
        /// 取得機種編號希麻所需要特定字的回傳形式
        /// </summary>
        /// <param name="sFWID"></param>
        /// <returns></returns>
        FWIDClass i_GetModelClass(string sFWID)
        {
            // Maps the "ET" + hex model string from Get_Read_MCU_Information to a class. Unlisted
            // models stay UNKNOWN, which sends the calibration and sensor reads down their error
            // paths.
            FWIDClass iRet = FWIDClass.UNKNOWN;
            switch (sFWID)
            {
                case "ET80":
                    {
                        iRet = FWIDClass.TEST;
                        break;
                    }


                case "ET81":
                case "ET82":
                case "ET83":
                case "ET84":
                case "ET41":
                case "ET42":
                case "ET43":
                case "ET44":
                    {
                        iRet = FWIDClass.ME_1_Series;
                        break;
                    }

                case "ET85":
                case "ET45":
                    {
                        iRet = FWIDClass.ME_2_Series;
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
            return iRet;
        }

        void Set_Set_Device_Configuration()
        {
            // The payload order matches bytes 5-10 of the 12-byte configuration report, so values
            // read by Get_Read_Device_Configuration go back unchanged in the same positions.
            byte[] bData = new byte[6];

            bData[0] = MCU.Device_Configuration.OffsetDarkness;
            bData[1] = MCU.Device_Configuration.LCDBrightness;
            bData[2] = MCU.Device_Configuration.Language;
            bData[3] = MCU.Device_Configuration.EnableLowSpeed;
            bData[4] = MCU.Device_Configuration.EnableBeeper;
            bData[5] = MCU.Device_Configuration.PowerSavingMode;
            iRunCommand(MCUCMD.Set_Device_Configuration, bData, 5.0d);
            if (bRecv.Length == 6)
                if (bRecv[4] == (int)MCUCMD.Ack_Device_Configuration)
                {
                }
                else
                {
                }
        }

        void Get_Read_Device_Configuration()
        {
            byte[] bData = new byte[0];

            iRunCommand(MCUCMD.Read_Device_Configuration, bData, 5.0d);
            // All six cached fields are filled only from a 12-byte report; otherwise the cache is
            // kept and an error line goes to the FTP log.
            if (bRecv.Length == 12 && bRecv[4] == (int)MCUCMD.Report_Device_Configuration)
            {
                MCU.Device_Configuration.OffsetDarkness = bRecv[5];
                MCU.Device_Configuration.LCDBrightness = bRecv[6];
                MCU.Device_Configuration.Language = bRecv[7];
                MCU.Device_Configuration.EnableLowSpeed = bRecv[8];
                MCU.Device_Configuration.EnableBeeper = bRecv[9];
                MCU.Device_Configuration.PowerSavingMode = bRecv[10];
            }
            else
            {
                Log.WriteFtp("Get_Read_Device_Configuration Error");
            }
        }

        // 韌體 1.29 20201105
        void Get_Read_Hardware_Status()
        {
            // A 16-byte report gives six status bytes at 5-10 and the SDRAM size as a big-endian
            // 32-bit value at 11-14. Any other reply leaves MCU.Hardware_Status unchanged.
            byte[] bData = new byte[0];
            iRunCommand(MCUCMD.Read_Hardware_Status, bData, 5.0d);
            if (bRecv.Length == 16)
                if (bRecv[4] == (int)MCUCMD.Report_Hardware_Status)
                {
                    MCU.Hardware_Status.SDRAMStatus = bRecv[5];
                    MCU.Hardware_Status.NANDStatus = bRecv[6];
                    MCU.Hardware_Status.USBDiskIn = bRecv[7];
                    MCU.Hardware_Status.RFIDReaderStatus = bRecv[8];
                    MCU.Hardware_Status.RFIDReaderVersion = bRecv[9];
                    MCU.Hardware_Status.FRAMChipType = bRecv[10];
                    MCU.Hardware_Status.SDRAMSize = lBytetoUInt32_HB1st(bRecv, 11);
                }
        }

        void Set_Set_BLE_Display_State(bool OnOff)
        {
            byte[] bData = new byte[1];
            // The payload is 1 for on and 0 for off.
            bData[0] = Convert.ToByte(OnOff == true ? 1 : 0);
            iRunCommand(MCUCMD.Set_BLE_Display_State, bData, 5.0d);
            if (bRecv.Length == 6)
                if (bRecv[4] == (int)MCUCMD.Ack_BLE_Display_State)
                {
                }
        }

        void Printing_Action_Control(byte iAction)
        {

            // Unlike iRunCommand, this writes the frame straight to the port with no drain and no
            // wait, so replies already queued or still to come stay in the port for bGetReply to
            // parse.
            byte[] bAction = { iAction };

            SetFrameData(MCUCMD.Printing_Action_Control, bAction, ref bSend);
            COMport.Write(bSend, 0, bSend.Length);

            string sT = "T:";
            // bSend[3] is the low length byte, 2 here, so the trace shows the command byte and the
            // action byte, with action 5 printed as "05".
            for (int i = 0; i < bSend[3]; i++)
                sT += ((bSend[4 + i] < 0x10) ? "0" : "") + bSend[4 + i].ToString("X") + " ";
            Debug.Print(sT);
        }

        int Get_Read_Sensor_State()
        {
            int iRet = 0;

            byte[] bData = new byte[0];
            // The reply size depends on the class. ME_1 gives 10 bytes with sensor, ribbon and
            // head temperature; ME_2 gives 11 bytes with an extra sensor byte at 5 that shifts the
            // rest by one. The temperature is stored undivided in Thermal_Head_T_Mul10, and the
            // returned value is iRunCommand's code whatever was decoded.
            iRet = iRunCommand(MCUCMD.Read_Sensor_State, bData, 5.0d);
            switch (MCU.iFWIDClass)
            {
                case FWIDClass.ME_1_Series:
                    {
                        if (bRecv.Length == 10)
                        {
                            if (bRecv[4] == (int)MCUCMD.Reply_Sensor_State)
                            {
                                MCU.Sensor_State = bRecv[5];
                                MCU.Ribbon_State = bRecv[6];
                                MCU.Thermal_Head_T_Mul10 = bRecv[7] * 256 + bRecv[8];
                            }

                        }
                        break;
                    }

                case FWIDClass.ME_2_Series:
                    {
                        if (bRecv.Length == 11)
                        {
                            if (bRecv[4] == (int)MCUCMD.Reply_Sensor_State)
                            {
                                MCU.Sensor_StateHB = bRecv[5];
                                MCU.Sensor_State = bRecv[6];
                                MCU.Ribbon_State = bRecv[7];
                                MCU.Thermal_Head_T_Mul10 = bRecv[8] * 256 + bRecv[9];
                            }
                        }
                        break;
                    }

                // An unknown class shows a message box on every call.
                default:
                    {
                        MessageBox.Show("FWIDClass Error Error" + MCU.iFWIDClass);
                        break;
                    }
            }

            return iRet;
        }
        int Get_Read_Ribbon_Available_Percent()
        {
            int iRet = 0;

            byte[] bData = new byte[0];
            iRet = iRunCommand(MCUCMD.Read_Ribbon_Available_Percent, bData, 5.0d);
            if (bRecv.Length == 8)
            {
                if (bRecv[4] == (int)MCUCMD.Ack_Ribbon_Available_Percent)
                {
                    // Big-endian hundredths: bytes 1F 40 are 8000 and are stored as 80.0.
                    MCU.dRibbon_Available_Percent = (bRecv[5] * 256 + bRecv[6]) / 100.0d;
                }
            }

            return iRet;
        }

        // 面板指示用
        private bool bBLE_Connect()
        {

            // Three-step handshake over the framed protocol: send this PC's machine name, answer
            // with an access code derived from the two bytes in the 8-byte acknowledgement, and
            // after a 6-byte acknowledgement send an empty confirm frame. The result is true once
            // the access-code acknowledgement arrives.
            int iRet = 0;

            bool bOK = false;
            byte[] bData = new byte[32];
            byte[] bTmp;


            // The machine name is sent as ASCII, zero-padded to the fixed 32-byte payload.
            bTmp = Encoding.ASCII.GetBytes(Environment.MachineName);
            int i;
            for (i = 0; i < bTmp.Length; i++)
                bData[i] = bTmp[i];
            for (; i < 32; i++)
                bData[i] = 0;

            iRet = iRunCommand(MCUCMD.BLE_Connect_Request, bData, 5);
            if (bRecv.Length == 8 && bRecv[4] == (int)MCUCMD.Ack_BLE_Connect_Request)
            {
                byte AC_Param1;
                byte AC_Param2;

                AC_Param1 = bRecv[5];
                AC_Param2 = bRecv[6];

                // Each send through iRunCommand clears bRecv first, so both parameters have to be
                // taken from this reply before the next send.
                bData = Get_ConnectAccessCode("ACCESS_CODE_PLACEHOLDER", AC_Param1, AC_Param2);


                iRet = iRunCommand(MCUCMD.BLE_Connect_AccessCode, bData, 5);

                if(bRecv.Length == 6)
                    if(bRecv[4] == (int)MCUCMD.Ack_BLE_Connect_AccessCode)
                    {

                        bData = new byte[0];
                        iRet = iRunCommand(MCUCMD.BLE_Connect_Confirm, bData, 5);
                        bOK = true;
                    }
            }
            else
            {
                bOK = false;
            }
            return bOK;
        }

        /// <summary>
        /// Transforms each ASCII byte of InputString with an XOR against Param1 and then adds
        /// Param2 modulo 256. With Param1 0x0F and Param2 0x20, byte 0x41 gives 0x4E and then 0x6E;
        /// with Param1 0x85, byte 0x7A gives 0xFF, and adding 0x20 gives 0x11F, kept as 0x1F.
        /// </summary>
        private byte[] Get_ConnectAccessCode(string InputString, byte Param1, byte Param2)
        {
            byte[] InputData = Encoding.ASCII.GetBytes(InputString);

            byte[] OutputData;

            OutputData = new byte[InputData.Length];
            
            for (int i = 0; i < InputData.Length; i++)
            {
                OutputData[i] = Convert.ToByte(((InputData[i] ^ Param1) + Param2) % 256);
            }
            return OutputData;
        }

        int iRunCommand(MCUCMD Command, byte[] PayLoad, double dTimeOut)
        {
            // Sends one frame and collects one reply into bRecv. It returns 0 when a whole frame
            // arrives in time, 2 on timeout or when the first chunk does not begin with FE 55, 1
            // for an exception whose HResult is 0x80131509, and the exception's own HResult for
            // any other exception. Most callers check bRecv.Length and bRecv[4] instead of the
            // code, since bRecv is empty after a silent timeout.
            int iRet = 0;
            int css;

            SetFrameData(Command, PayLoad, ref bSend);
            try
            {
                // Drains stale bytes left in the port before writing, so a late reply to an
                // earlier command is not taken as this command's answer.
                Array.Resize(ref bRecv, 1024);
                while (COMport.BytesToRead != 0)
                    css = COMport.Read(bRecv, 0, bRecv.Length);

                COMport.Write(bSend, 0, bSend.Length);
                DateTime dtStart = DateTime.Now;
                double dTime = 0.0d;
                bool bRecvOne = false;
                int iTemp1 = 0; ;

                // Cut to zero so that bRecv holds only this reply and its Length tells callers
                // whether anything arrived.
                Array.Resize(ref bRecv, iTemp1);
                while ((bRecvOne == false) & (dTime <= dTimeOut * 1000.0d))
                {
                    while (COMport.BytesToRead == 0 & dTime <= dTimeOut * 1000.0d)
                    {
                        Thread.Sleep(iDelay_bRunCommand_One);
                        Application.DoEvents();

                        dTime = (DateTime.Now - dtStart).TotalMilliseconds;
                    }
                    if (COMport.BytesToRead != 0)
                    {
                        byte[] bRecvTemp = new byte[1024];
                        Thread.Sleep(iDelay_bRunCommand_Last);
                        css = COMport.Read(bRecvTemp, 0, bRecvTemp.Length);
                        Array.Resize(ref bRecv, bRecv.Length + css);
                        for (int iTemp2 = 0; iTemp2 <= css - 1; iTemp2++)
                            bRecv[iTemp1 + iTemp2] = bRecvTemp[iTemp2];
                        iTemp1 = iTemp1 + css;

                        // The frame is complete once Length reaches the length field plus 5
                        // (header, length bytes and checksum), so a reply with length field 1
                        // finishes at 6 bytes. Until then the timer restarts with each chunk, so a
                        // slow frame keeps waiting as long as chunks keep arriving.
                        if (bRecv[0] == 0xFE && bRecv[1] == 0x55)
                        {
                            int iCheck = bRecv[2] * 256 + bRecv[3];
                            if (bRecv.Length >= iCheck + 5)
                            {
                                bRecvOne = true;
                            }
                            else 
                                dtStart = DateTime.Now;
                        } else {
                            // A first chunk that does not start with the frame header ends the
                            // call at once with code 2, leaving those bytes in bRecv.
                            iRet = 2;
                            return iRet;
                        }
                    }
                }

                if (dTime <= dTimeOut * 1000.0d)
                {
                    byte CheckRecv = CalculateCheckSum(bRecv, bRecv.Length + 1);
                    if (CheckRecv!=0)
                    {
                    }
                }
                else
                {
                    iRet = 2;
                }
            }

            catch (Exception ex)
            {
                if (ex.HResult == unchecked((int)0x80131509))
                    iRet = 1;
                else
                    iRet = ex.HResult;
            }

            return iRet;
        }

        /// <summary>
        /// 其實不太會用到了，因為SDK會自己送Reply_0x07給APP
        /// </summary>
        /// <param name="ST"></param>
        /// <param name="dPRTimeOut"></param>
        /// <param name="Callback_PR_UpdatePanel"></param>
        /// <returns></returns>
        public bool bGetReply_Printing_State(STMode ST, double dPRTimeOut = 10, Callback_PR_UpdatePanel Callback_PR_UpdatePanel = null)
        {
            // Waits on the port during printing and reacts to each frame until the job ends. Each
            // wait lasts 10 seconds, or zero while paused or force-stopped, so those states poll
            // instead of blocking. The loop ends on a finished or stopped state report, on an
            // empty wait after a stop or finish, or on a 10-second silence while timeouts are
            // enabled; the result is the last value bGetReply returned. Virtual mode returns true
            // at once.
            if (PortName == "Virtual")
                return true;

            bool bRet = false;
            ushort wSegmentAckNum, wSegmentAckNum1;

            // A local 1024-byte buffer shadows the bRecv field, so this stream buffer is separate
            // from the one iRunCommand uses, while the iRecvLength field and bReply are still
            // shared.
            byte[] bRecv = new byte[1024];

            DateTime dtStart = DateTime.Now;
            bool bRecvOne = false;
            bool bPRFinish = false;

            while ((bRecvOne == false))
            {
                double dPRTimeOutTemp;
                if (bPrinting_flag_ForceStop == false && bPrinting_flag_Pause == false)
                {
                    dPRTimeOutTemp = 10;
                }
                else
                    dPRTimeOutTemp = 0;                // ForceStop 或是 Pause

                // A false result means a whole frame now sits in bReply.
                bRet = bGetReply(ref bRecv, ref iRecvLength, ref bReply, ref iReplyLength, dPRTimeOutTemp, null);

                if (bRet == false)
                {
                    // Debug trace of the command byte and the payload. bReply[3] is the low length
                    // byte, so a length of 3 prints bytes 4 to 6.
                    string sR = "R:";
                    for (int i = 0; i < bReply[3]; i++)
                        sR += ((bReply[4 + i] < 0x10) ? "0" : "") + bReply[4 + i].ToString("X") + " ";
                    Debug.Print(sR);

                    dtStart = DateTime.Now;
                    // Dispatches on the frame's command byte; unlisted commands are ignored.
                    switch (bReply[4])
                    {
                        case (int) MCUCMD.Reply_Printing_State:     // 0x07:
                            switch (bReply[5])
                            {
                                case (int) Reply_Printing_State.Reply_Printing_01 :
                                    break;
                                case (int)Reply_Printing_State.Start_Printing_02:
                                    break;
                                // Buffer-cleared ends the job unless the mode is FullCut, which
                                // waits for the finished-with-full-cut state instead; the stop
                                // state ends any mode.
                                case (int)Reply_Printing_State.ClearBuffer_ReadytoRecv_03:
                                    // 已結束 
                                    if (ST != STMode.FullCut)
                                        bRecvOne = true;
                                    else
                                        bRecvOne = false;

                                    break;
                                case (int)Reply_Printing_State.Print_to_Queue_04:
                                    break;
                                case (int)Reply_Printing_State.Finish_Printing_FullCut_05:
                                    // 已結束
                                    if (ST == STMode.FullCut)
                                        bRecvOne = true;
                                    break;
                                case (int)Reply_Printing_State.Pause_Printing_06:
                                    break;
                                case (int)Reply_Printing_State.Stop_Printing_07:
                                    bRecvOne = true;
                                    break;
                            }


                            break;
                        case (int)MCUCMD.Report_Repeating_Schedule:     // 0x85
                            // Progress is the big-endian acknowledged segment number plus
                            // iPRSkipSeg, never below 1. With no skip, ack 0 reports "1" and ack
                            // 12 reports "12".
                            wSegmentAckNum = Convert.ToUInt16(bReply[5] * 256 + bReply[6]);


                            if (wSegmentAckNum + iPRSkipSeg < 1)
                                wSegmentAckNum1 = 1;
                            else
                                wSegmentAckNum1 = Convert.ToUInt16(wSegmentAckNum + iPRSkipSeg);

                            if (!(Callback_PR_UpdatePanel == null))
                                Callback_PR_UpdatePanel("Update_Progress", wSegmentAckNum1.ToString());


                            break;
                        case (int)MCUCMD.Reply_Printer_Error_Status: // 0x09
                            Debug.Print(bReply[4].ToString("X") + " " + bReply[5].ToString("X") + " " + bReply[6].ToString("X"));
                            // Status 0 means no error: the panel message is cleared and the
                            // silence timeout is enabled again, unless printing is paused, in
                            // which case a message box appears instead.
                            if (bReply[5] == 0)
                            {
                                if (bPrinting_flag_ForceStop == false)
                                {
                                    Debug.Print("x");


                                    if (Callback_PR_UpdatePanel != null)
                                    {
                                        Callback_PR_UpdatePanel("Show_Message", "");
                                        Debug.Print("Show_Message Off");
                                    }


                                    if (bPrinting_flag_Pause)
                                    {
                                        MessageBox.Show("手動暫停中...(還沒處理)");
                                    }
                                    else
                                        bPR_TimeOutEnable = true;
                                }
                            }
                            else
                            {
                                // Ribbon runout (bit 0x02) and ribbon breaking (bit 0x04) each ask
                                // the user to continue or cancel. OK discards pending port bytes
                                // and sends action 0x05; Cancel sends 0x06 and sets the force-stop
                                // flag, which makes later waits zero-length, so the loop ends on
                                // the next empty read.
                                if ((bReply[5] & 0x02) != 0)
                                {
                                    if (Callback_PR_UpdatePanel != null)
                                        Callback_PR_UpdatePanel("Show_Message", "Ribbon_Runout_MSG");

                                    if (MessageBox.Show(Zenvorix_Language.sLang("Ribbon_Runout_ContCancel"), Zenvorix_Language.sLang("Ribbon_Runout_MSG"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                                    {
                                        // Discards every byte waiting in the port by reading them
                                        // into the local buffer before action 0x05 is sent.
                                        while (COMport.BytesToRead != 0)
                                            iRecvLength = COMport.Read(bRecv, 0, bRecv.Length);
                                        Printing_Action(0x05);
                                    }
                                    else
                                    {
                                        if (Callback_PR_UpdatePanel != null)
                                            Callback_PR_UpdatePanel("Show_Message", "Ribbon_Runout_Canceling");
                                        Printing_Action(0x06);
                                        bPrinting_flag_ForceStop = true;
                                        bPrinting_flag_Pause = false;
                                    }
                                }

                                if ((bReply[5] & 0x04) != 0)
                                {

                                    if (Callback_PR_UpdatePanel != null)
                                        Callback_PR_UpdatePanel("Show_Message", "Ribbon_Breaking_MSG");

                                    if (MessageBox.Show(Zenvorix_Language.sLang("Ribbon_Breaking_ContCancel"), Zenvorix_Language.sLang("Ribbon_Breaking_MSG"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                                    {
                                        while (COMport.BytesToRead != 0)
                                            iRecvLength = COMport.Read(bRecv, 0, bRecv.Length);


                                        Printing_Action(0x05);
                                    }
                                    else
                                    {
                                        if (Callback_PR_UpdatePanel != null)
                                            Callback_PR_UpdatePanel("Show_Message", "Ribbon_Breaking_Canceling");
                                        Printing_Action(0x06);
                                        bPrinting_flag_ForceStop = true;
                                        bPrinting_flag_Pause = false;
                                    }
                                }

                                // Bits 0x01, 0x08 and 0x10 are handled only for ME_1 printers, and
                                // bit 0x20 adds its text only when one of those three is also set.
                                // The joined message goes to the panel with a continue prompt, and
                                // the silence timeout is turned off so the loop keeps waiting
                                // while the user deals with it.
                                if ((bReply[5] & 0x01) != 0 || (bReply[5] & 0x08) != 0 || (bReply[5] & 0x10) != 0)
                                {
                                    if (MCU.iFWIDClass == FWIDClass.ME_1_Series)
                                    {
                                        string sTemp = "";
                                        if (!(Callback_PR_UpdatePanel == null))
                                            Callback_PR_UpdatePanel("Show_Message", "");


                                        if ((bReply[5] & 0x01) != 0)
                                            sTemp = sTemp + Zenvorix_Language.sLang("Error_1_OutofMaterial");
                                        if ((bReply[5] & 0x08) != 0)
                                            sTemp = sTemp + Zenvorix_Language.sLang(" Error_2_PrintHeadOverheated");
                                        if ((bReply[5] & 0x10) != 0)
                                            sTemp = sTemp + Zenvorix_Language.sLang("Error_3_TopCoverOpen");
                                        if ((bReply[5] & 0x20) != 0)
                                            sTemp = sTemp + Zenvorix_Language.sLang("Error_4_RibbonCartridgeError");

                                        if (sTemp.Length != 0 && !(Callback_PR_UpdatePanel == null))
                                        {

                                            sTemp = sTemp + Zenvorix_Language.sLang("Error_5_Continue");
                                            Callback_PR_UpdatePanel("Show_Message", sTemp);
                                            bPR_TimeOutEnable = false;
                                        }
                                    }

                                }
                            }
                            break;
                        case (int)MCUCMD.Report_Machine_Status: // 0x82
                            break;
                        case (int)MCUCMD.Reply_Sensor_State:

                            // Assumes the ME_1 layout: sensor at 5, ribbon at 6 and temperature at
                            // 7-8.
                            if (bReply[4] == (int)MCUCMD.Reply_Sensor_State)
                            {
                                MCU.Sensor_State = bReply[5];
                                MCU.Ribbon_State = bReply[6];
                                MCU.Thermal_Head_T_Mul10 = bReply[7] * 256 + bReply[8];
                                if (bReply[7] > 2)
                                    MessageBox.Show("Pause");
                            }

                            break;
                        case (int)MCUCMD.Reply_Motor_Speed:
                            break;
                        case (int)MCUCMD.Reply_Cutter_Depth:
                            break;
                    }
                    // Marks bReply as consumed before the next wait.
                    iReplyLength = 0;
                }
                else
                {
                    // (0x04:強制暫停), (0x05:資料重送), (0x06:強制結束)
                    if (bPrinting_flag_ForceStop || bPrinting_Action_Control_0x06_Stop || bPRFinish)
                    {
                        // After a force stop, a 0x06 stop or a finish, an empty wait ends the
                        // loop.
                        bRecvOne = true;
                    }
                    // A 10-second silence ends the loop with a message only when the timeout is
                    // enabled and no pause or stop is active; otherwise the loop simply waits
                    // again.
                    if (dPRTimeOutTemp != 0)
                        if (bPR_TimeOutEnable == true)
                            if (bPrinting_flag_ForceStop == false)
                                if (bPrinting_flag_Pause == false)
                                    if (bPrinting_Action_Control_0x06_Stop == false)
                                    {
                                    MessageBox.Show("線號機訊號等候逾時！");
                                    bRecvOne = true;
                                    }
                }
            }

            return bRet;
        }


        /// <summary>
        /// 輪函數
        /// </summary>
        /// <param name="bRecv"></param>
        /// <param name="iRecvLength"></param>
        /// <param name="bReply"></param>
        /// <param name="iReplyLength"></param>
        /// <param name="dTimeOut"></param>
        /// <param name="sw"></param>
        /// <returns></returns>
        bool bGetReply(ref byte[] bRecv, ref int iRecvLength, ref byte[] bReply, ref int iReplyLength, double dTimeOut, StreamWriter sw)
        {
            // Puts the next whole frame in bReply, first from bytes already buffered and then by
            // reading more from the port. It returns true when dTimeOut passes with no whole
            // frame, and false when a frame was found or the 0x06 stop flag was seen, in which
            // case iReplyLength stays 0. The clock is not restarted between chunks, so dTimeOut
            // bounds the whole call; with dTimeOut 0 and nothing buffered, it polls once for about
            // a millisecond and reports a timeout.
            bool bTimeOut = false;
            int css;
            double dTime = 0.0d;
            GetOneReplyPacket(ref bRecv, ref iRecvLength, ref bReply, ref iReplyLength);
            DateTime dtStart = DateTime.Now;
            while (iReplyLength == 0)
            {
                while (COMport.BytesToRead == 0 & dTime <= dTimeOut * 1000.0d & bTimeOut==false)
                {
                    Thread.Sleep(iDelay_GetReply_One);
                    Application.DoEvents();
                    dTime = (DateTime.Now - dtStart).TotalMilliseconds;
                }
                if (dTime > dTimeOut * 1000.0d)
                {
                    bTimeOut = true;
                    break;
                }
                else if (bPrinting_Action_Control_0x06_Stop)
                { 
                    bTimeOut = false;
                    break;
                }

                // Brief pause so that more of the frame has arrived before Read is called.
                Thread.Sleep(iDelay_GetReply_Last);
                // Appends after the bytes still held from earlier reads, limited to the space left
                // in the buffer.
                css = COMport.Read(bRecv, iRecvLength, bRecv.Length - iRecvLength);
                iRecvLength = iRecvLength + css;
                GetOneReplyPacket(ref bRecv, ref iRecvLength, ref bReply, ref iReplyLength);
            }

            if (sw != null)
                if (iReplyLength > 0)
                {
                    string sSend = null;
                    sw.WriteLine("Recv:");
                    sw.WriteLine(sSend);
                }
            return bTimeOut;
        }

        /// <summary>
        /// Extracts at most one frame from the front of the first iRecvLength bytes of bRecv. It
        /// first shifts the buffer so that it starts at the first FE 55; then, once at least 6
        /// bytes are buffered, it takes the length field plus 5 as the frame size. If that many
        /// bytes are present it copies them to bReply and shifts the rest down; otherwise
        /// iReplyLength becomes 0 and the bytes wait for the next call.
        /// </summary>
        void GetOneReplyPacket(ref byte[] bRecv, ref int iRecvLength, ref byte[] bReply, ref int iReplyLength)
        {
            int i, j;
            for (i = 0; i <= iRecvLength - 2L; i++)
                if (bRecv[i] == 0xFE)
                    if (bRecv[i + 1] == 0x55)
                        break;
            // When no header is found, the scan stops at iRecvLength - 1 and the whole buffer is
            // dropped. For example, 00 FE 55 00 01 C0 K gives i = 1, and the buffer becomes FE 55
            // 00 01 C0 K, a complete 6-byte frame.
            if (i != 0)
            {
                if (i == iRecvLength - 1)
                    iRecvLength = 0;
                else
                {
                    for (j = 0; j <= iRecvLength - i - 1; j++)
                        bRecv[j] = bRecv[j + i];
                    iRecvLength = iRecvLength - i;
                }
            }
            if (iRecvLength >= 6)
            {
                iReplyLength = bRecv[2] * 256 + bRecv[3] + 5;
                if (iReplyLength > iRecvLength)
                    iReplyLength = 0;
                else
                {
                    for (i = 0; i <= iReplyLength - 1; i++)
                        bReply[i] = bRecv[i];
                    for (i = 0; i <= iRecvLength - iReplyLength - 1; i++)
                        bRecv[i] = bRecv[i + iReplyLength];
                    iRecvLength = iRecvLength - iReplyLength;
                    byte CheckSum;
                    // Passing the length plus one folds the received checksum into the XOR, so a
                    // consistent frame gives 0. A mismatch only increases MCU.iCheckSumErrorCount,
                    // and the frame is still returned.
                    CheckSum = CalculateCheckSum(bReply, iReplyLength + 1);
                    if (CheckSum != 0)
                    {
                        Debug.Print("CheckSum Error!");
                        MCU.iCheckSumErrorCount += 1;
                    }
                }
            }
        }


    }

}
