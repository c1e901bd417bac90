// Stand-in tube printer: a stand-in for the USB tube printer, for running the program and its tests
// on a Linux machine without one. A console program, run with mono (stubs/StandinPrinter, built
// with `dotnet build`).
//
// It opens a pseudo-terminal, links its slave as a USB-serial-looking node (/dev/ttyUSB<n>, which
// Mono's SerialPort.GetPortNames() and the WMI stand-in in stubs/System.Management list), and answers
// the printer's serial protocol (frames FE 55, length, command, payload, XOR): one reply frame per
// request, in one write, of the length the program checks. Heartbeat, MCU and factory information,
// machine status, calibration, material adjustments, device configuration, clock, statistics,
// hardware and sensor state, ribbon percent, and for each Print_a_Segment the print-state stream
// (B1 01, B1 02, B2 progress, then B1 05 for ST 0, else B1 03), with pause, continue and stop. Every
// answer comes from its own state, which printing changes (statistics, ribbon); options set the
// identity and the starting ribbon percent and error bits.
//
// It prints "ready <link>" once the link exists, then one line per command it served; --log gets
// one JSON line per frame received (the segment JSON parsed for 0x40). The program opens the port
// through the pty shim (stubs/ptyshim.so, LD_PRELOAD). Linking under /dev needs root. It removes the
// link when it ends (SIGTERM/SIGINT).
//
//     mono StandinPrinter.exe [n | --link /dev/ttyUSB<n>] [--log printer.log] [--ribbon 0] ...
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using Mono.Unix;
using Mono.Unix.Native;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Stubs
{
    static class Libc
    {
        public const int O_RDWR = 2, O_NOCTTY = 0x100, O_NONBLOCK = 0x800, EIO = 5, EAGAIN = 11;

        [StructLayout(LayoutKind.Sequential)]
        public struct PollFd { public int fd; public short events, revents; }

        [DllImport("libc", SetLastError = true)] public static extern int posix_openpt(int flags);
        [DllImport("libc", SetLastError = true)] public static extern int grantpt(int fd);
        [DllImport("libc", SetLastError = true)] public static extern int unlockpt(int fd);
        [DllImport("libc")] public static extern IntPtr ptsname(int fd);
        [DllImport("libc", SetLastError = true)] public static extern int open(string path, int flags);
        [DllImport("libc", SetLastError = true)] public static extern int tcgetattr(int fd, byte[] termios);
        [DllImport("libc")] public static extern void cfmakeraw(byte[] termios);
        [DllImport("libc", SetLastError = true)] public static extern int tcsetattr(int fd, int when, byte[] termios);
        [DllImport("libc", SetLastError = true)] public static extern int symlink(string target, string link);
        [DllImport("libc", SetLastError = true)] public static extern int unlink(string path);
        [DllImport("libc", SetLastError = true)] public static extern IntPtr readlink(string path, byte[] buf, IntPtr size);
        [DllImport("libc", SetLastError = true)] public static extern IntPtr read(int fd, byte[] buf, IntPtr count);
        [DllImport("libc", SetLastError = true)] public static extern IntPtr write(int fd, byte[] buf, IntPtr count);
        [DllImport("libc", SetLastError = true)] public static extern int poll(PollFd[] fds, uint nfds, int timeout);

        // The link's target, or null when path is no symbolic link.
        public static string ReadLink(string path)
        {
            byte[] buf = new byte[4096];
            int n = (int)readlink(path, buf, (IntPtr)buf.Length);
            return n < 0 ? null : Encoding.ASCII.GetString(buf, 0, n);
        }

        public static Exception Error(string what)
        {
            return new IOException(what + " failed, errno " + Marshal.GetLastWin32Error());
        }
    }

    class Segment
    {
        public int mt, ed, st, sp = 1;
        public long px;
        public double mm, done_mm, last, alive;
    }

    class Printer
    {
        const double PX_PER_MM = 11.811;    // 300 dpi
        const double KEEPALIVE_S = 2.0;     // a print-state frame at least this often while a segment prints
        static readonly int[] ROWS = { 7, 3, 3, 7 };    // adjustment slots per material type

        readonly Dictionary<string, string> a;
        readonly int master;
        readonly FileStream log;
        readonly Dictionary<byte, MethodInfo> handlers = new Dictionary<byte, MethodInfo>();
        readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        List<byte> buf = new List<byte>();
        List<string> served;                // replies sent while serving a request, for stdout
        readonly bool me2;
        readonly byte[] fw;
        readonly byte model, sensor;
        readonly int headTemp;
        readonly double speed, ribbonMetres;
        // identity (0x27 changes ID and serials)
        uint printerId;
        string sn, coreSn;
        // state
        byte[] calib = new byte[6];
        byte[][][] adju = ROWS.Select(r => Enumerable.Range(0, r).Select(i => new byte[4]).ToArray()).ToArray();
        byte[] config = { 0, 3, 0, 0, 1, 0 };  // OffsetDarkness, LCDBrightness, Language, LowSpeed, Beeper, PowerSaving
        double clockOffset;                 // printer clock = system clock + offset, seconds
        readonly double started;
        readonly DateTime powerOn;
        byte bleState = 1, bleDisplay;
        double ribbon;                      // percent
        uint total;
        uint[] mtLength = new uint[4];
        uint half, full, pieces, segments;
        // printing
        int jobCount;                       // pieces done since 0x23 [01], SP per segment (B2, the repeating schedule)
        List<Segment> held = new List<Segment>();  // segments waiting
        Segment cur;                        // segment printing
        bool paused, stopped, ribbonError;  // stopped: after 0x41 [06], until 0x23 [01]

        public Printer(Dictionary<string, string> args, int master, FileStream log)
        {
            a = args;
            this.master = master;
            this.log = log;
            foreach (MethodInfo m in typeof(Printer).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic))
                if (m.Name.StartsWith("Cmd"))
                    handlers[Convert.ToByte(m.Name.Substring(3, 2), 16)] = m;
            model = Convert.ToByte(a["model"], 16);
            me2 = model == 0x85 || model == 0x45;
            fw = a["firmware"].Split('.').Select(p => Convert.ToByte(p, 16)).ToArray();
            sensor = a["sensor"] == null ? (byte)(me2 ? 0 : 0x08) : (byte)Int(a["sensor"]);
            headTemp = Int(a["head-temp"]);
            speed = Double(a["speed"]);
            ribbonMetres = Double(a["ribbon-metres"]);
            printerId = uint.Parse(a["printer-id"]);
            sn = a["sn"];
            coreSn = a["core-sn"];
            started = Time();
            powerOn = Now();
            ribbon = Double(a["ribbon"]);
            total = (uint)Math.Max(1, long.Parse(a["total-length"]));
        }

        static int Int(string s)
        {
            return s.StartsWith("0x") ? Convert.ToInt32(s.Substring(2), 16) : int.Parse(s);
        }

        static double Double(string s)
        {
            return double.Parse(s, CultureInfo.InvariantCulture);
        }

        double Time()
        {
            return (DateTime.UtcNow - epoch).TotalSeconds;
        }

        DateTime Now()
        {
            return DateTime.Now.AddSeconds(clockOffset);
        }

        static byte[] U16(long n)
        {
            return new[] { (byte)(n >> 8), (byte)n };
        }

        static byte[] U32(long n)
        {
            return new[] { (byte)(n >> 24), (byte)(n >> 16), (byte)(n >> 8), (byte)n };
        }

        static byte[] ClockBytes(DateTime t)
        {
            return U16(t.Year).Concat(new[] { (byte)t.Month, (byte)t.Day, (byte)t.Hour, (byte)t.Minute, (byte)t.Second }).ToArray();
        }

        static byte[] AsciiField(string s, int size)
        {
            byte[] b = new byte[size];
            Encoding.ASCII.GetBytes(s, 0, Math.Min(s.Length, size), b, 0);
            return b;
        }

        // ASCII up to the first 0 in p[from..from+size), as far as p goes.
        static string AsciiAt(byte[] p, int from, int size)
        {
            byte[] b = p.Skip(from).Take(size).TakeWhile(x => x != 0).ToArray();
            return Encoding.ASCII.GetString(b);
        }

        static string Hex(IEnumerable<byte> b)
        {
            return string.Concat(b.Select(x => x.ToString("x2")));
        }

        static byte[] Cat(params byte[][] parts)
        {
            return parts.SelectMany(p => p).ToArray();
        }

        static byte[] Frame(byte cmd, byte[] payload)
        {
            byte[] body = Cat(U16(1 + payload.Length), new[] { cmd }, payload);
            byte x = 0;
            foreach (byte b in body)
                x ^= b;
            return Cat(new byte[] { 0xFE, 0x55 }, body, new[] { x });
        }

        void Record(JObject entry)
        {
            if (log == null)
                return;
            entry["t"] = Math.Round(Time(), 3);
            byte[] line = Encoding.UTF8.GetBytes(entry.ToString(Formatting.None) + "\n");
            log.Write(line, 0, line.Length);   // one write per line
            log.Flush();
        }

        void Send(byte cmd, params byte[] payload)
        {
            byte[] data = Frame(cmd, payload);
            if ((long)Libc.write(master, data, (IntPtr)data.Length) < 0)     // one write per frame
            {
                int errno = Marshal.GetLastWin32Error();
                if (errno != Libc.EAGAIN && errno != Libc.EIO)
                    throw Libc.Error("write");
                Record(new JObject { { "dropped", Hex(data) } });
            }
            string s = (cmd.ToString("X2") + " " + Hex(payload)).Trim();
            if (served != null)
                served.Add(s);
            else
                Console.WriteLine("  -> " + s);
        }

        // ---- input ----

        public void Feed(byte[] data, int n)
        {
            buf.AddRange(data.Take(n));
            while (true)
            {
                int i = 0;
                while (i + 1 < buf.Count && !(buf[i] == 0xFE && buf[i + 1] == 0x55))
                    i++;
                if (i + 1 >= buf.Count)
                {
                    buf = buf.Count > 0 && buf[buf.Count - 1] == 0xFE ? new List<byte> { 0xFE } : new List<byte>();
                    return;
                }
                buf.RemoveRange(0, i);
                if (buf.Count < 5)
                    return;
                int len = buf[2] * 256 + buf[3];
                if (buf.Count < len + 5)
                    return;
                byte cmd = buf[4];
                byte[] payload = buf.Skip(5).Take(Math.Max(0, len - 1)).ToArray();
                buf.RemoveRange(0, len + 5);
                Request(cmd, payload);
            }
        }

        void Request(byte cmd, byte[] p)
        {
            JObject entry = new JObject { { "cmd", "0x" + cmd.ToString("X2") } };
            if (cmd == 0x40)
            {
                try
                {
                    entry["segment"] = JToken.Parse(Encoding.ASCII.GetString(p));
                }
                catch (JsonException)
                {
                    entry["segment"] = null;
                    entry["payload"] = Hex(p);
                }
            }
            else
                entry["payload"] = Hex(p);
            Record(entry);
            served = new List<string>();
            MethodInfo handler;
            string name = "";
            if (handlers.TryGetValue(cmd, out handler))
            {
                name = handler.Name.Substring(6);
                handler.Invoke(this, new object[] { p });
            }
            else if (cmd >= 0x10 && cmd <= 0x2F)
                Send((byte)(cmd + 0x70));
            Console.WriteLine("0x{0:X2} {1}{2} -> {3}", cmd, name, cmd == 0x40 ? " " + p.Length + " bytes" : p.Length > 0 ? " " + Hex(p) : "", string.Join(", ", served));
            served = null;
        }

        // ---- requests and replies ----

        void Cmd11_Heartbeat(byte[] p)
        {
            Send(0x81);
        }

        void Cmd12_Read_Machine_Status(byte[] p)
        {
            Send(0x82, Cat(new byte[] { (byte)(cur != null ? 1 : 0), (byte)(ribbon > 0 ? 0 : 1), 0, 1, 0 },
                U16(headTemp), new[] { (byte)(a["cut-knife-error"] != null ? 0x01 : 0) }));
        }

        void Cmd13_Set_Factory_Calibration(byte[] p)
        {
            Array.Copy(p, calib, Math.Min(6, p.Length));
            Send(0x83);
        }

        void Cmd15_Read_MCU_Information(byte[] p)
        {
            byte[] code = Enumerable.Range(0, a["machine-code"].Length / 2).Select(i => Convert.ToByte(a["machine-code"].Substring(i * 2, 2), 16)).ToArray();
            Send(0x85, Cat(code, new[] { (byte)Int(a["device-location"]) }, new byte[7], fw,
                ClockBytes(DateTime.ParseExact(a["built"], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)),
                new[] { model }, AsciiField(a["bmp-version"], 4)));
        }

        void Cmd19_Read_Factory_Calibration(byte[] p)
        {
            bool six = me2 || fw[0] * 256 + fw[1] >= 0x0136;
            Send(0x89, calib.Take(six ? 6 : 5).ToArray());
        }

        void Cmd1A_Read_Statistics_Summary(byte[] p)
        {
            Send(0x8A, Cat(ClockBytes(powerOn), U32(total), U32((long)(Time() - started)),
                Cat(mtLength.Select(v => U32(v)).ToArray()), U32(half), U32(full)));
        }

        void Cmd1B_Enable_BLE_Module(byte[] p)
        {
            bleState = p.Length > 0 ? p[0] : (byte)0;
            Send(0x8B);
        }

        void Cmd1C_Set_Date_and_Time(byte[] p)
        {
            DateTime t = new DateTime(p[0] * 256 + p[1], p[2], p[3], p[4], p[5], p[6]);
            clockOffset = (t - DateTime.Now).TotalSeconds;
            Send(0x8C, ClockBytes(Now()));
        }

        void Cmd1D_Read_Date_and_Time(byte[] p)
        {
            Send(0x8D, ClockBytes(Now()));
        }

        void Cmd1E_Set_Material_Printing_Parameters(byte[] p)
        {
            int mt = p[0], ms = p[1];
            if (mt < ROWS.Length && ms < ROWS[mt])
                Array.Copy(p, 2, adju[mt][ms], 0, Math.Min(4, p.Length - 2));
            Send(0x8E);
        }

        void Cmd1F_Read_Material_Printing_Parameters(byte[] p)
        {
            int mt = p[0], ms = p[1];
            byte[] values = mt < ROWS.Length && ms < ROWS[mt] ? adju[mt][ms] : new byte[4];
            Send(0x8F, Cat(new[] { p[0], p[1] }, values));
        }

        void Cmd20_Read_BLE_Module_State(byte[] p)
        {
            Send(0x90, bleState);
        }

        void Cmd23_Connection_Request(byte[] p)      // [01] job start, [00] job end
        {
            if (p.Length > 0 && p[0] == 1)
            {
                jobCount = 0;
                stopped = false;
            }
            Send(0x93, p.Take(1).ToArray());
        }

        void Cmd26_Read_Device_Statistics(byte[] p)
        {
            Send(0x96, Cat(new uint[] { pieces, segments, half, full }.Concat(new uint[12]).Select(v => U32(v)).ToArray()));
        }

        void Cmd27_Set_Factory_Device_Information(byte[] p)
        {
            printerId = (uint)(p[0] << 24 | p[1] << 16 | p[2] << 8 | p[3]);
            sn = AsciiAt(p, 4, 16);
            coreSn = AsciiAt(p, 60, 16);
            Send(0x97);
        }

        void Cmd28_Read_Factory_Device_Information(byte[] p)
        {
            byte[] payload = Cat(U32(printerId), AsciiField(sn, 16), new byte[32], new byte[8], AsciiField(coreSn, 16), U16(0), new byte[1]);
            if (me2 || fw[0] * 256 + fw[1] >= 0x0120)
                payload = Cat(payload, new[] { config[2] });     // language version, 86-byte form
            Send(0x98, payload);
        }

        void Cmd2A_Set_Device_Configuration(byte[] p)
        {
            config = p.Take(6).ToArray();
            Send(0x9A);
        }

        void Cmd2B_Read_Device_Configuration(byte[] p)
        {
            Send(0x9B, config);
        }

        void Cmd2C_Read_Hardware_Status(byte[] p)
        {
            Send(0x9C, Cat(new byte[6], U32(64 * 1024 * 1024)));
        }

        void Cmd2F_Set_BLE_Display_State(byte[] p)
        {
            bleDisplay = p.Length > 0 ? p[0] : (byte)0;
            Send(0x9F);
        }

        void Cmd46_Read_Sensor_State(byte[] p)
        {
            byte ribbonState = (byte)(ribbon > 0 ? 0 : 1);
            if (me2)
                Send(0xB5, Cat(new byte[] { 0, sensor, ribbonState }, U16(headTemp)));
            else
                Send(0xB5, Cat(new[] { sensor, ribbonState }, U16(headTemp)));
        }

        void Cmd49_Read_Ribbon_Available_Percent(byte[] p)
        {
            Send(0xB7, U16((long)Math.Round(Math.Max(0.0, ribbon) * 100)));
        }

        // ---- printing ----

        void Cmd40_Print_a_Segment(byte[] p)
        {
            if (stopped)
                return;
            Segment seg = ParseSegment(p);
            Send(0xB1, 0x01);
            held.Add(seg);
            if (cur == null && !paused)
                StartNext();
        }

        // One piece is SR + BP of each block + SO pixels, SP pieces per segment.
        static Segment ParseSegment(byte[] p)
        {
            try
            {
                JObject j = (JObject)JToken.Parse(Encoding.ASCII.GetString(p));
                long piece = ((long?)j["SR"] ?? 0) + ((long?)j["SO"] ?? 0)
                    + (j["BK"] is JArray bk ? bk.Sum(b => (long?)b["BP"] ?? 0) : 0);
                int sp = Math.Max(1, (int?)j["SP"] ?? 1);
                return new Segment { mt = (int?)j["MT"] ?? 0, ed = (int?)j["ED"] ?? 0, st = (int?)j["ST"] ?? 0, sp = sp,
                    px = piece * sp, mm = piece * sp / PX_PER_MM };
            }
            catch (Exception)
            {
                return new Segment();
            }
        }

        void StartNext()
        {
            if (held.Count == 0)
                return;
            cur = held[0];
            held.RemoveAt(0);
            cur.done_mm = 0.0;
            cur.last = cur.alive = Time();
            Send(0xB1, 0x02);
        }

        void Cmd41_Printing_Action_Control(byte[] p)
        {
            byte action = p.Length > 0 ? p[0] : (byte)0;
            if (action == 0x00)             // pause
            {
                paused = true;
                if (cur != null)
                    Send(0xB1, 0x06);
            }
            else if (action == 0x05)        // continue / resend
            {
                paused = false;
                if (ribbonError)            // the operator has put in a new ribbon
                {
                    ribbonError = false;
                    ribbon = 100.0;
                    Send(0xB0, 0x00, 0x00);
                }
                if (cur != null)
                    cur.last = Time();
                else
                    StartNext();
            }
            else if (action == 0x06)        // stop
            {
                bool busy = cur != null || held.Count > 0;
                cur = null;
                held.Clear();
                paused = ribbonError = false;
                stopped = true;
                if (busy)
                    Send(0xB1, 0x07);
            }
        }

        public void Tick()
        {
            Segment seg = cur;
            if (seg == null)
                return;
            double now = Time();
            if (paused || ribbonError)
            {
                seg.last = now;
                return;
            }
            double step = Math.Min((now - seg.last) * speed, seg.mm - seg.done_mm);
            seg.last = now;
            seg.done_mm += step;
            ribbon -= step / (ribbonMetres * 1000.0) * 100.0;
            if (ribbon <= 0 && seg.done_mm < seg.mm)
            {
                ribbon = 0.0;
                ribbonError = true;
                Send(0xB0, 0x02, 0x00);     // ribbon runout: held until 05 or 06
                return;
            }
            if (seg.done_mm >= seg.mm)
                Finish(seg);
            else if (now - seg.alive >= KEEPALIVE_S)
            {
                seg.alive = now;
                Send(0xB1, 0x02);
            }
        }

        void Finish(Segment seg)
        {
            total = (uint)(total + seg.px);
            if (seg.mt < 4)
                mtLength[seg.mt] += (uint)seg.px;
            if (seg.ed == 1)
                half += (uint)seg.sp;
            if (seg.st == 0)
                full += 1;
            pieces += (uint)seg.sp;
            segments += 1;
            jobCount += seg.sp;
            cur = null;
            Send(0xB2, U16(jobCount));
            Send(0xB1, (byte)(seg.st == 0 ? 0x05 : 0x03));     // the segment's last frame
            if (!paused)
                StartNext();
        }

        public int NextWakeupMs()
        {
            return cur != null ? 20 : 100;
        }
    }

    static class Program
    {
        // name, default, help; a null default is unset (a flag for cut-knife-error)
        static readonly string[][] Options =
        {
            new[] { "link", null, "node to link to the pty slave (default: first free /dev/ttyUSB<n>; a bare argument n means /dev/ttyUSB<n>)" },
            new[] { "log", null, "file for one JSON line per frame received" },
            new[] { "model", "81", "model byte, hex (81 = ME_1 ET81, 85 = ME_2)" },
            new[] { "firmware", "01.40", "firmware version, two hex bytes as 01.40" },
            new[] { "bmp-version", "0105", "four ASCII characters" },
            new[] { "machine-code", "5354414E44494E3030303031", "12 bytes as 24 hex digits" },
            new[] { "device-location", "0", "" },
            new[] { "printer-id", "1001", "" },
            new[] { "sn", "STANDIN0001", "" },
            new[] { "core-sn", "CORE0001", "" },
            new[] { "built", "2024-01-15 10:30:00", "firmware build time, 'YYYY-MM-DD hh:mm:ss'" },
            new[] { "ribbon", "85.5", "ribbon available at start, percent (0 refuses printing)" },
            new[] { "ribbon-metres", "100", "length a full ribbon prints, metres" },
            new[] { "total-length", "118110", "starting total printed length, pixels" },
            new[] { "speed", "40", "print speed, mm/s" },
            new[] { "sensor", null, "sensor state byte (default 0x08 for ME_1, 0 for ME_2)" },
            new[] { "head-temp", "253", "head temperature x10" },
            new[] { "cut-knife-error", null, "(flag) report the cut-knife bit in Initialize_Error_Flag" },
        };

        static int Main(string[] argv)
        {
            Dictionary<string, string> a = Options.ToDictionary(o => o[0], o => o[1]);
            for (int i = 0; i < argv.Length; i++)
            {
                string arg = argv[i], value = null;
                if (arg.All(char.IsDigit))
                {
                    a["link"] = "/dev/ttyUSB" + arg;
                    continue;
                }
                if (arg.Contains("="))
                {
                    value = arg.Substring(arg.IndexOf('=') + 1);
                    arg = arg.Substring(0, arg.IndexOf('='));
                }
                string name = arg.StartsWith("--") ? arg.Substring(2) : null;
                if (name == null || !a.ContainsKey(name))
                {
                    Console.WriteLine("Stand-in tube printer on a pty.\nusage: mono StandinPrinter.exe [n] [--option value] ...");
                    foreach (string[] o in Options)
                        Console.WriteLine("  --{0,-16} {1}{2}", o[0], o[2], o[1] != null ? " (default " + o[1] + ")" : "");
                    return arg == "--help" || arg == "-h" ? 0 : 2;
                }
                a[name] = name == "cut-knife-error" ? "1" : value ?? argv[++i];
            }

            int master = Libc.posix_openpt(Libc.O_RDWR | Libc.O_NOCTTY | Libc.O_NONBLOCK);
            if (master < 0 || Libc.grantpt(master) != 0 || Libc.unlockpt(master) != 0)
                throw Libc.Error("posix_openpt");
            string slaveName = Marshal.PtrToStringAnsi(Libc.ptsname(master));
            // Kept open: the master reads EIO once no slave fd is open.
            int slave = Libc.open(slaveName, Libc.O_RDWR | Libc.O_NOCTTY);
            byte[] termios = new byte[256];
            if (slave < 0 || Libc.tcgetattr(slave, termios) != 0)
                throw Libc.Error("open " + slaveName);
            Libc.cfmakeraw(termios);
            Libc.tcsetattr(slave, 0, termios);

            string link = a["link"];
            for (int n = 0; link == null; n++)
                if (!File.Exists("/dev/ttyUSB" + n) && Libc.ReadLink("/dev/ttyUSB" + n) == null)
                    link = "/dev/ttyUSB" + n;
            if (Libc.ReadLink(link) != null)
                Libc.unlink(link);
            if (Libc.symlink(slaveName, link) != 0)
                throw Libc.Error("symlink " + link);

            UnixSignal[] signals = { new UnixSignal(Signum.SIGTERM), new UnixSignal(Signum.SIGINT) };
            FileStream log = a["log"] != null ? new FileStream(a["log"], FileMode.Append, FileAccess.Write, FileShare.ReadWrite) : null;
            Printer printer = new Printer(a, master, log);
            try
            {
                Console.WriteLine("ready " + link);
                Libc.PollFd[] fds = { new Libc.PollFd { fd = master, events = 1 } };   // POLLIN
                byte[] data = new byte[65536];
                while (!signals.Any(s => s.IsSet))
                {
                    if (Libc.poll(fds, 1, printer.NextWakeupMs()) > 0 && (fds[0].revents & 1) != 0)
                    {
                        int n = (int)Libc.read(master, data, (IntPtr)data.Length);
                        if (n < 0 && Marshal.GetLastWin32Error() != Libc.EAGAIN && Marshal.GetLastWin32Error() != Libc.EIO)
                            throw Libc.Error("read");
                        if (n > 0)
                            printer.Feed(data, n);
                    }
                    printer.Tick();
                }
            }
            finally
            {
                if (Libc.ReadLink(link) == slaveName)
                    Libc.unlink(link);
                if (log != null)
                    log.Close();
            }
            return 0;
        }
    }
}
