#!/usr/bin/env python3
"""Stand-in tube printer: a stand-in for the USB tube printer, for running the program and its
tests on a Linux machine without one.

It opens a pseudo-terminal, links its slave as a USB-serial-looking node (/dev/ttyUSB<n>, which
Mono's SerialPort.GetPortNames() and the WMI stand-in in stubs/System.Management list), and answers
the printer's serial protocol (frames FE 55, length, command, payload, XOR): heartbeat, MCU and
factory information, machine status, calibration, material adjustments, device configuration,
clock, statistics, hardware and sensor state, ribbon percent, and for each Print_a_Segment the
print-state stream, with pause, continue and stop. Every answer comes from its own state, which
printing changes (statistics, ribbon); only the identity is set by options.

It writes one JSON line per frame received to the --log file (the segment JSON parsed for 0x40),
so tests can check what the program sent. The program opens the port through the pty shim
(stubs/ptyshim.so, LD_PRELOAD). Linking under /dev needs root.

    python3 stubs/standin_printer.py --link /dev/ttyUSB0 --log printer.log [--ribbon 0] ...

It prints "ready <link>" once the link exists and removes the link when it ends (SIGTERM/SIGINT).
"""
import argparse
import datetime
import errno
import json
import os
import select
import signal
import sys
import time
import tty

PX_PER_MM = 11.811          # 300 dpi
KEEPALIVE_S = 2.0           # a print-state frame at least this often while a segment prints
ROWS = [7, 3, 3, 7]         # adjustment slots per material type


def u16(n):
    return bytes([(n >> 8) & 0xFF, n & 0xFF])


def u32(n):
    n &= 0xFFFFFFFF
    return bytes([(n >> 24) & 0xFF, (n >> 16) & 0xFF, (n >> 8) & 0xFF, n & 0xFF])


def clock_bytes(t):
    return u16(t.year) + bytes([t.month, t.day, t.hour, t.minute, t.second])


def ascii_field(s, size):
    b = s.encode("ascii")[:size]
    return b + bytes(size - len(b))


def frame(cmd, payload=b""):
    n = 1 + len(payload)
    body = u16(n) + bytes([cmd]) + payload
    x = 0
    for b in body:
        x ^= b
    return b"\xFE\x55" + body + bytes([x])


class Printer:
    def __init__(self, args, master, log):
        self.a = args
        self.master = master
        self.log = log
        self.buf = b""
        self.me2 = args.model in (0x85, 0x45)
        self.fw = bytes(int(p, 16) for p in args.firmware.split("."))
        # identity (0x27 changes ID and serials)
        self.printer_id = args.printer_id
        self.sn = args.sn
        self.core_sn = args.core_sn
        # state
        self.calib = [0, 0, 0, 0, 0, 0]
        self.adju = [[[0, 0, 0, 0] for _ in range(r)] for r in ROWS]
        self.config = [0, 3, 0, 0, 1, 0]  # OffsetDarkness, LCDBrightness, Language, LowSpeed, Beeper, PowerSaving
        self.clock_offset = 0.0           # printer clock = system clock + offset
        self.started = time.time()
        self.power_on = self.now()
        self.ble_state = 1
        self.ble_display = 0
        self.ribbon = args.ribbon         # percent
        self.stats = {"total": max(1, args.total_length), "seconds": 0, "mt": [0, 0, 0, 0],
                      "half": 0, "full": 0, "pieces": 0, "segments": 0}
        # printing
        self.job_count = 0                # segments done since 0x23 [01] (B2 count)
        self.held = []                    # segments waiting
        self.cur = None                   # segment printing
        self.paused = False
        self.stopped = False              # after 0x41 [06], until 0x23 [01]
        self.ribbon_error = False

    def now(self):
        return datetime.datetime.now() + datetime.timedelta(seconds=self.clock_offset)

    def record(self, entry):
        if self.log:
            entry["t"] = round(time.time(), 3)
            self.log.write(json.dumps(entry, ensure_ascii=False) + "\n")
            self.log.flush()

    def send(self, cmd, payload=b""):
        data = frame(cmd, payload)
        try:
            os.write(self.master, data)    # one write per frame
        except OSError as e:
            if e.errno not in (errno.EAGAIN, errno.EIO):
                raise
            self.record({"dropped": data.hex()})

    # ---- input ----

    def feed(self, data):
        self.buf += data
        while True:
            i = self.buf.find(b"\xFE\x55")
            if i < 0:
                self.buf = self.buf[-1:] if self.buf.endswith(b"\xFE") else b""
                return
            self.buf = self.buf[i:]
            if len(self.buf) < 5:
                return
            n = self.buf[2] * 256 + self.buf[3]
            if len(self.buf) < n + 5:
                return
            cmd = self.buf[4]
            payload = self.buf[5:4 + n]
            self.buf = self.buf[n + 5:]
            self.request(cmd, payload)

    def request(self, cmd, p):
        entry = {"cmd": "0x%02X" % cmd}
        if cmd == 0x40:
            try:
                entry["segment"] = json.loads(p.decode("ascii"))
            except (UnicodeDecodeError, ValueError):
                entry["segment"] = None
                entry["payload"] = p.hex()
        else:
            entry["payload"] = p.hex()
        self.record(entry)
        handler = getattr(self, "cmd_%02X" % cmd, None)
        if handler:
            handler(p)
        elif 0x10 <= cmd <= 0x2F:
            self.send(cmd + 0x70)

    # ---- requests and replies ----

    def cmd_11(self, p):            # Heartbeat
        self.send(0x81)

    def cmd_12(self, p):            # Read_Machine_Status
        self.send(0x82, bytes([1 if self.cur else 0, 0 if self.ribbon > 0 else 1, 0, 1, 0])
                  + u16(self.a.head_temp) + bytes([0x01 if self.a.cut_knife_error else 0]))

    def cmd_13(self, p):            # Set_Factory_Calibration
        self.calib[:len(p)] = list(p[:6])
        self.send(0x83)

    def cmd_15(self, p):            # Read_MCU_Information
        self.send(0x85, bytes.fromhex(self.a.machine_code) + bytes([self.a.device_location]) + bytes(7)
                  + self.fw + clock_bytes(self.a.built) + bytes([self.a.model])
                  + self.a.bmp_version.encode("ascii")[:4])

    def cmd_19(self, p):            # Read_Factory_Calibration
        six = self.me2 or self.fw >= b"\x01\x36"
        self.send(0x89, bytes(self.calib[:6 if six else 5]))

    def cmd_1A(self, p):            # Read_Statistics_Summary
        s = self.stats
        seconds = s["seconds"] + int(time.time() - self.started)
        self.send(0x8A, clock_bytes(self.power_on) + u32(s["total"]) + u32(seconds)
                  + b"".join(u32(v) for v in s["mt"]) + u32(s["half"]) + u32(s["full"]))

    def cmd_1B(self, p):            # Enable_BLE_Module
        self.ble_state = p[0] if p else 0
        self.send(0x8B)

    def cmd_1C(self, p):            # Set_Date_and_Time
        t = datetime.datetime(p[0] * 256 + p[1], p[2], p[3], p[4], p[5], p[6])
        self.clock_offset = (t - datetime.datetime.now()).total_seconds()
        self.send(0x8C, clock_bytes(self.now()))

    def cmd_1D(self, p):            # Read_Date_and_Time
        self.send(0x8D, clock_bytes(self.now()))

    def cmd_1E(self, p):            # Set_Material_Printing_Parameters
        mt, ms = p[0], p[1]
        if mt < len(ROWS) and ms < ROWS[mt]:
            self.adju[mt][ms] = list(p[2:6])
        self.send(0x8E)

    def cmd_1F(self, p):            # Read_Material_Printing_Parameters
        mt, ms = p[0], p[1]
        values = self.adju[mt][ms] if mt < len(ROWS) and ms < ROWS[mt] else [0, 0, 0, 0]
        self.send(0x8F, bytes([mt, ms]) + bytes(values))

    def cmd_20(self, p):            # Read_BLE_Module_State
        self.send(0x90, bytes([self.ble_state]))

    def cmd_23(self, p):            # Connection_Request: [01] job start, [00] job end
        if p and p[0] == 1:
            self.job_count = 0
            self.stopped = False
        self.send(0x93, p[:1])

    def cmd_26(self, p):            # Read_Device_Statistics
        s = self.stats
        values = [s["pieces"], s["segments"], s["half"], s["full"]] + [0] * 12
        self.send(0x96, b"".join(u32(v) for v in values))

    def cmd_27(self, p):            # Set_Factory_Device_Information
        self.printer_id = int.from_bytes(p[0:4], "big")
        self.sn = p[4:20].split(b"\0")[0].decode("ascii", "replace")
        self.core_sn = p[60:76].split(b"\0")[0].decode("ascii", "replace")
        self.send(0x97)

    def cmd_28(self, p):            # Read_Factory_Device_Information
        payload = (u32(self.printer_id) + ascii_field(self.sn, 16) + bytes(32) + bytes(8)
                   + ascii_field(self.core_sn, 16) + u16(0) + bytes([0]))
        if self.me2 or self.fw >= b"\x01\x20":
            payload += bytes([self.config[2]])   # language version, 86-byte form
        self.send(0x98, payload)

    def cmd_2A(self, p):            # Set_Device_Configuration
        self.config = list(p[:6])
        self.send(0x9A)

    def cmd_2B(self, p):            # Read_Device_Configuration
        self.send(0x9B, bytes(self.config))

    def cmd_2C(self, p):            # Read_Hardware_Status
        self.send(0x9C, bytes([0, 0, 0, 0, 0, 0]) + u32(64 * 1024 * 1024))

    def cmd_2F(self, p):            # Set_BLE_Display_State
        self.ble_display = p[0] if p else 0
        self.send(0x9F)

    def cmd_46(self, p):            # Read_Sensor_State
        ribbon_state = 0 if self.ribbon > 0 else 1
        if self.me2:
            self.send(0xB5, bytes([0, self.a.sensor, ribbon_state]) + u16(self.a.head_temp))
        else:
            self.send(0xB5, bytes([self.a.sensor, ribbon_state]) + u16(self.a.head_temp))

    def cmd_49(self, p):            # Read_Ribbon_Available_Percent
        self.send(0xB7, u16(int(round(max(0.0, self.ribbon) * 100))))

    # ---- printing ----

    def cmd_40(self, p):            # Print_a_Segment
        if self.stopped:
            return
        seg = self.record_segment(p)
        self.send(0xB1, b"\x01")
        self.held.append(seg)
        if self.cur is None and not self.paused:
            self.start_next()

    def record_segment(self, p):
        try:
            j = json.loads(p.decode("ascii"))
            piece = j.get("SR", 0) + j.get("SO", 0) + sum(b.get("BP", 0) for b in (j.get("BK") or []))
            sp = max(1, j.get("SP", 1))
            return {"mt": j.get("MT", 0), "ed": j.get("ED", 0), "st": j.get("ST", 0), "sp": sp,
                    "px": piece * sp, "mm": piece * sp / PX_PER_MM}
        except (UnicodeDecodeError, ValueError, AttributeError, TypeError):
            return {"mt": 0, "ed": 0, "st": 0, "sp": 1, "px": 0, "mm": 0.0}

    def start_next(self):
        if not self.held:
            return
        self.cur = self.held.pop(0)
        self.cur["done_mm"] = 0.0
        self.cur["last"] = time.time()
        self.cur["alive"] = time.time()
        self.send(0xB1, b"\x02")

    def cmd_41(self, p):            # Printing_Action_Control
        action = p[0] if p else 0
        if action == 0x00:          # pause
            self.paused = True
            if self.cur:
                self.send(0xB1, b"\x06")
        elif action == 0x05:        # continue / resend
            self.paused = False
            if self.ribbon_error:   # the operator has put in a new ribbon
                self.ribbon_error = False
                self.ribbon = 100.0
                self.send(0xB0, b"\x00\x00")
            if self.cur:
                self.cur["last"] = time.time()
            else:
                self.start_next()
        elif action == 0x06:        # stop
            busy = self.cur is not None or self.held
            self.cur = None
            self.held = []
            self.paused = False
            self.ribbon_error = False
            self.stopped = True
            if busy:
                self.send(0xB1, b"\x07")

    def tick(self):
        seg = self.cur
        if seg is None:
            return
        now = time.time()
        if self.paused or self.ribbon_error:
            seg["last"] = now
            return
        step = min((now - seg["last"]) * self.a.speed, seg["mm"] - seg["done_mm"])
        seg["last"] = now
        seg["done_mm"] += step
        self.ribbon -= step / (self.a.ribbon_metres * 1000.0) * 100.0
        if self.ribbon <= 0 and seg["done_mm"] < seg["mm"]:
            self.ribbon = 0.0
            self.ribbon_error = True
            self.send(0xB0, b"\x02\x00")     # ribbon runout: held until 05 or 06
            return
        if seg["done_mm"] >= seg["mm"]:
            self.finish(seg)
        elif now - seg["alive"] >= KEEPALIVE_S:
            seg["alive"] = now
            self.send(0xB1, b"\x02")

    def finish(self, seg):
        s = self.stats
        s["total"] = (s["total"] + seg["px"]) & 0xFFFFFFFF
        if seg["mt"] < 4:
            s["mt"][seg["mt"]] += seg["px"]
        if seg["ed"] == 1:
            s["half"] += seg["sp"]
        if seg["st"] == 0:
            s["full"] += 1
        s["pieces"] += seg["sp"]
        s["segments"] += 1
        self.job_count += 1
        self.cur = None
        self.send(0xB2, u16(self.job_count))
        self.send(0xB1, b"\x05" if seg["st"] == 0 else b"\x03")   # the segment's last frame
        if not self.paused:
            self.start_next()

    def next_wakeup(self):
        return 0.02 if self.cur is not None else 0.5


def free_link():
    n = 0
    while os.path.lexists("/dev/ttyUSB%d" % n):
        n += 1
    return "/dev/ttyUSB%d" % n


def main():
    ap = argparse.ArgumentParser(description="Stand-in tube printer on a pty.")
    ap.add_argument("--link", help="node to link to the pty slave (default: first free /dev/ttyUSB<n>)")
    ap.add_argument("--log", help="file for one JSON line per frame received")
    ap.add_argument("--model", type=lambda s: int(s, 16), default=0x81, help="model byte, hex (81 = ME_1 ET81, 85 = ME_2)")
    ap.add_argument("--firmware", default="01.40", help="firmware version, two hex bytes as 01.40")
    ap.add_argument("--bmp-version", default="0105", help="four ASCII characters")
    ap.add_argument("--machine-code", default="5354414E44494E3030303031", help="12 bytes as 24 hex digits")
    ap.add_argument("--device-location", type=int, default=0)
    ap.add_argument("--printer-id", type=int, default=1001)
    ap.add_argument("--sn", default="STANDIN0001")
    ap.add_argument("--core-sn", default="CORE0001")
    ap.add_argument("--built", type=lambda s: datetime.datetime.strptime(s, "%Y-%m-%d %H:%M:%S"),
                    default=datetime.datetime(2024, 1, 15, 10, 30, 0), help="firmware build time, 'YYYY-MM-DD hh:mm:ss'")
    ap.add_argument("--ribbon", type=float, default=85.5, help="ribbon available, percent (0 refuses printing)")
    ap.add_argument("--ribbon-metres", type=float, default=100.0, help="length a full ribbon prints, metres")
    ap.add_argument("--total-length", type=int, default=118110, help="starting total printed length, pixels")
    ap.add_argument("--speed", type=float, default=40.0, help="print speed, mm/s")
    ap.add_argument("--sensor", type=lambda s: int(s, 0), default=None, help="sensor state byte (default 0x08 for ME_1, 0 for ME_2)")
    ap.add_argument("--head-temp", type=int, default=253, help="head temperature x10")
    ap.add_argument("--cut-knife-error", action="store_true", help="report the cut-knife bit in Initialize_Error_Flag")
    args = ap.parse_args()
    if args.sensor is None:
        args.sensor = 0 if args.model in (0x85, 0x45) else 0x08

    master, slave = os.openpty()
    tty.setraw(slave)               # kept open: the master reads EIO once no slave fd is open
    os.set_blocking(master, False)
    link = args.link or free_link()
    if os.path.islink(link):
        os.unlink(link)
    os.symlink(os.ttyname(slave), link)

    def end(signum, frm):
        raise SystemExit(0)
    signal.signal(signal.SIGTERM, end)
    signal.signal(signal.SIGINT, end)

    log = open(args.log, "a", encoding="utf-8") if args.log else None
    printer = Printer(args, master, log)
    try:
        print("ready " + link, flush=True)
        while True:
            r, _, _ = select.select([master], [], [], printer.next_wakeup())
            if r:
                try:
                    data = os.read(master, 65536)
                except OSError as e:
                    if e.errno not in (errno.EAGAIN, errno.EIO):
                        raise
                    data = b""
                if data:
                    printer.feed(data)
            printer.tick()
    finally:
        if os.path.islink(link) and os.readlink(link) == os.ttyname(slave):
            os.unlink(link)
        if log:
            log.close()


if __name__ == "__main__":
    main()
