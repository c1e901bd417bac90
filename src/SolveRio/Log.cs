/*
 * Holds a logging class and plain data classes. Log appends timestamped lines to a local file
 * (WriteDebug) or sends a ping to a host (the two-argument WriteFtp). Its private WriteFtp2
 * appends one line to a file on an FTP server; that line is built from fields of the PCID object
 * Log holds. PCID, IpInfo with its IpinfoError, and CheckPROGNewVer carry only settable values and
 * have no logic of their own.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Windows.Forms;

namespace SolveRio
{
    // ───────────────────────────────────────────────
    // 로그 클래스
    // ───────────────────────────────────────────────
    public class Log
    {
        #region 프로퍼티
        /// <summary>
        /// Must be assigned before WriteFtp2 runs, because that method reads four of its properties
        /// before its try block, so a null here throws to the caller.
        /// </summary>
        public PCID PCID;
        #endregion
        public string sLogClass = "";

        /// <summary>
        /// Only stores the label; no file or connection is opened.
        /// </summary>
        public Log(string sLogClass_)
        {
            this.sLogClass = sLogClass_;
        }

        /// <summary>
        /// FileMode.Append creates the file when it is missing and writes at its end; each call
        /// adds the local time, a comma and msg.
        /// </summary>
        public void WriteDebug(string sFileName, string msg)
        {
            FileStream FS = null;
            FS = new FileStream(sFileName, FileMode.Append, FileAccess.Write);
            StreamWriter writer = new StreamWriter(FS);
            writer.WriteLine(DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + ", " + msg);
            // Closing the writer flushes its buffered text and also closes FS, so the next Close
            // has nothing left to release.
            writer.Close();
            FS.Close();
        }

        public void WriteFtp(string msg)
        {
        }

        /// <param name="msg">기록 내용</param>
        /// <param name="sFileName">로그 파일명을 선언</param>
        public void WriteFtp(string msg, string sFileName)
        {
            Ping pingSender = new Ping();
            // Sets a hop limit of 64, below the default given in the next comment, and asks that
            // packets not be fragmented.
            PingOptions options = new PingOptions();

            // Use the default Ttl value which is 128,
            // but change the fragmentation behavior.
            options.Ttl = 64;
            // A packet too large for the path fails instead of being split. The eight-byte payload
            // stays well below that.
            options.DontFragment = true;

            // Create a buffer of 32 bytes of data to be transmitted.
            string data = "Zenvorix";
            byte[] buffer = Encoding.ASCII.GetBytes(data);
            // Ping.Send takes this timeout in milliseconds.
            int timeout = 120;
            // Blocks the calling thread until a reply arrives or 120 ms pass.
            PingReply reply = pingSender.Send("ftp.example", timeout, buffer, options);
        }

        /// <summary>
        /// Appends one formatted line to a remote file, then deletes a local file of the same name
        /// if one exists.
        /// </summary>
        private void WriteFtp2(string msg, string sFileName)
        {
            // The UTC time is followed directly by bracketed PCID fields with no separators; for
            // example, bPRIV 3 and lPCMCUSN 17 give "[3][17]".
            string sMessage1 = DateTime.UtcNow.ToString("yy/MM/dd HH:mm:ss");
            string sMessage2 = "[" + PCID.bPRIV.ToString() + "]";
            string sMessage3 = "[" + PCID.lPCMCUSN.ToString() + "]";
            // NA and sPCID are joined inside a single pair of brackets.
            string sMessage5 = "[" +PCID.NA+ PCID.sPCID + "]";
            Uri uri1 = null;
            FtpWebRequest ftp = null;
            Stream writeStream = null;
            // The trailing CRLF puts each appended record on its own line in the remote file.
            byte[] newFile = Encoding.UTF8.GetBytes(sMessage1 + sMessage2 + sMessage3 + sMessage5 + " " + msg + "\r\n");
            try
            {
                // 어디에 파일을 넣을 것인지 결정한다.
                uri1 = new Uri(@"ftp://" + @"lt.example" + "/" + @"Uploading/lp100/" + sFileName);

                ftp  = (FtpWebRequest)WebRequest.Create(uri1);
                // Leaves the control connection open after the request so it can be reused.
                ftp.KeepAlive = true;
                // 클라이언트와 서버간의 전송 모드 : Bynary=image, ASCII=text 
                ftp.UseBinary = true;
                ftp.Credentials = new NetworkCredential(@"<FTP_USER>", @"<FTP_PASSWORD>");

                // Ftp Server callback cannot support ssl
                ftp.EnableSsl = false;

                // A null proxy makes the request connect directly instead of through the system
                // proxy.
                ftp.Proxy = null;
                //  파일 추가 업로드 옵션 활성화
                ftp.Method = WebRequestMethods.Ftp.AppendFile;
                // 전송 처리
                ftp.ContentOffset = 0;

                // Opening the request stream connects and starts the append, so login or path
                // failures surface here and jump to the catch.
                writeStream = ftp.GetRequestStream();
                // 파일에 대한 스트리밍 전송 처리
                writeStream.Write(newFile, 0, newFile.Length);
                // Ftp 스트림을 닫는다.
                writeStream.Close();

                // GetResponse finishes the transfer and reads the server's final status; closing
                // it releases the connection.
                FtpWebResponse resFtp = (FtpWebResponse)ftp.GetResponse();
                resFtp.Close();

            }
            catch (Exception e)
            {
                // The exception is not rethrown, so the caller sees no failure apart from debug
                // output.
                e.ToString();
                Debug.WriteLine("Log WriteFtp2: uri = " + uri1.ToString());
            }
            finally
            {
                ftp = null;
                // The stream can still be open if Write threw; closing it here releases it.
                if (writeStream != null)
                    writeStream.Close();
                writeStream = null;
                ftp = null;
                    // Runs whether or not the upload succeeded; a relative name is resolved
                    // against the current directory.
                    if (File.Exists(sFileName) == true)
                    {
                    try
                    {
                        File.Delete(sFileName);
                    }
                    catch (IOException e)
                    {
                        // Only an IOException, such as the file being in use, is caught here;
                        // other exceptions from Delete propagate out of finally.
                        Debug.WriteLine(e.ToString());
                    }
                }
            }
        }
    }

    // ───────────────────────────────────────────────
    // PCID 클래스
    // ───────────────────────────────────────────────
    public class PCID
    {
        #region properties
        /// <summary>
        /// bPRIV, lPCMCUSN, NA and sPCID are written into every FTP log line, with bPRIV printed in
        /// decimal.
        /// </summary>
        public uint lPCIDSN { get; set; }
        public string NA { get; set; }
        public string sPCID { get; set; }
        public string SW { get; set; }
        public string OS { get; set; }

        public uint IP { get; set; }
        public uint lCTR { get; set; }
        public uint lPCMCUCTR { get; set; }
        public uint lPCMCUSN { get; set; }

        public byte bPRIV { get; set; }
        public bool bZenvorixGroup { get; set; }
        public bool bFirmwareUpdateEnable { get; set; }
        public bool bSoftwareUpdateEnable { get; set; }
        public bool bSetCORESNEnable { get; set; }
        public bool bSetDeviceLocationEnable { get; set; }
        #endregion
    }

    // ───────────────────────────────────────────────
    // IPINFO 클래스
    // ───────────────────────────────────────────────
    public class IpInfo
    {
        #region 프로퍼티 구조
        public string ip { get; set; }
        public uint iip { get; set; }
        public string city { get; set; }
        public string region { get; set; }
        public string country { get; set; }
        public string loc { get; set; }
        public string org { get; set; }
        public uint asn { get; set; }
        public string timezone { get; set; }
        public int status { get; set; }
        /// <summary>
        /// Null unless assigned; it groups a title and a message.
        /// </summary>
        public IpinfoError Error { get; set; }
        #endregion
    }

    // ───────────────────────────────────────────────
    // IPINFOERROR 클래스
    // ───────────────────────────────────────────────
    public class IpinfoError
    {
        #region 프로퍼티 구조
        public string title { get; set; }
        public string message { get; set; }
        #endregion
    }

    // ───────────────────────────────────────────────
    // CHECKPROGNEWVER 클래스
    // ───────────────────────────────────────────────
    public class CheckPROGNewVer
    {
        /// <summary>
        /// Backs bUpdatefromCN and starts false, while the string properties start null.
        /// </summary>
        bool _bUpdatefromCN = false;
        #region Porerty 구조
        public bool bNotAskProgUpdate { get; set; }
        public string sAppDataLocalZenvorix { get; set; }
        public string sLocalFullName { get; set; }
        public string sDBVER { get; set; }
        public string sPROGID { get; set; }
        public string sVerDB { get; set; }
        public string sVerLocal { get; set; }
        public string sFullPathEXE { get; set; }
        public string sPathProgBak { get; set; }
        public bool bUpdatefromCN { get { return _bUpdatefromCN; } set { this._bUpdatefromCN = value; } }
        public string sShortPathWorking { get; set; }
        public string sShortPathWorking_Target { get; set; }
        public string sPathBase { get; set; }
        public string sMD5 { get; set; }
        public string sURL { get; set; }
        #endregion
    }
}
