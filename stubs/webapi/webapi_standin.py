#!/usr/bin/env python3
"""Stand-in for the vendor web service (not the real service): serves sURL.html and WebAPI.php
on 127.0.0.1 for runs and tests on this machine.

  GET  /sURL.html      -> this server's base address, no trailing newline
  POST //WebAPI.php    -> dispatches on fName: PCMCUCTR, UPDA_TPSTSUM, CHECK_PROG_VER; else 400
  GET  /requests       -> every request received so far (time, fName, body) as JSON
  GET  /state          -> pairing counters and stored statistics as JSON

Usage: webapi_standin.py [--port 8080] [--firmware table.json] [--log requests.log]
The firmware table maps sFWID to the six WebAPI_UpdateFW fields (firmware version without dots).
"""
import argparse, json, threading, time
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

FIELDS = ["FWDB_sFirmwareVer", "FWDB_sMDB5", "FWDB_sURL", "BMPDB_sFirmwareVer", "BMPDB_sMDB5", "BMPDB_sURL"]


class State:
    def __init__(self, firmware, log):
        self.lock = threading.Lock()
        self.firmware = firmware
        self.log = log
        self.requests = []
        self.pairs = {}       # "lPCIDSN/lMCUIDSN" -> count
        self.statistics = {}  # lMCUIDSN -> {"lPCIDSN", "time", "TP_S"}

    def record(self, fname, body):
        entry = {"time": time.strftime("%Y/%m/%d %H:%M:%S"), "fName": fname, "body": body}
        self.requests.append(entry)
        if self.log:
            with open(self.log, "a", encoding="utf-8") as f:
                f.write(json.dumps(entry, ensure_ascii=False) + "\n")

    def handle(self, req):
        fname = req.get("fName")
        if fname == "PCMCUCTR":
            key = "%s/%s" % (req["lPCIDSN"], req["lMCUIDSN"])
            self.pairs[key] = self.pairs.get(key, 0) + 1
            return 200, self.pairs[key]
        if fname == "UPDA_TPSTSUM":
            self.statistics[req["lMCUIDSN"]] = {"lPCIDSN": req["lPCIDSN"],
                                                "time": time.strftime("%Y/%m/%d %H:%M:%S"),
                                                "TP_S": req["TP_S"]}
            return 200, "OK"
        if fname == "CHECK_PROG_VER":
            known = self.firmware.get(req.get("sFWID"), {})
            return 200, {k: known.get(k, "") for k in FIELDS}
        return 400, "unknown fName"


def make_handler(state, base):
    class Handler(BaseHTTPRequestHandler):
        def answer(self, code, payload):
            data = (payload if isinstance(payload, str) else json.dumps(payload)).encode("utf-8")
            self.send_response(code)
            self.send_header("Content-Length", str(len(data)))
            self.end_headers()
            self.wfile.write(data)

        def do_GET(self):
            path = "/" + self.path.lstrip("/")
            with state.lock:
                if path == "/sURL.html":
                    return self.answer(200, base)
                if path == "/requests":
                    return self.answer(200, state.requests)
                if path == "/state":
                    return self.answer(200, {"pairs": state.pairs, "statistics": state.statistics})
            self.answer(404, "not found")

        def do_POST(self):
            path = "/" + self.path.lstrip("/")
            body = self.rfile.read(int(self.headers.get("Content-Length", 0))).decode("utf-8")
            if path != "/WebAPI.php":
                return self.answer(404, "not found")
            try:
                req = json.loads(body)
            except ValueError:
                return self.answer(400, "bad json")
            with state.lock:
                state.record(req.get("fName"), body)
                try:
                    code, payload = state.handle(req)
                except KeyError as e:
                    code, payload = 400, "missing %s" % e
            self.answer(code, payload)

        def log_message(self, *args):
            pass
    return Handler


def main():
    ap = argparse.ArgumentParser()
    ap.add_argument("--port", type=int, default=8080)
    ap.add_argument("--firmware", help="JSON file: {sFWID: {six WebAPI_UpdateFW fields}}")
    ap.add_argument("--log", help="append each request to this file")
    a = ap.parse_args()
    firmware = {}
    if a.firmware:
        with open(a.firmware, encoding="utf-8") as f:
            firmware = json.load(f)
    base = "http://127.0.0.1:%d" % a.port
    server = ThreadingHTTPServer(("127.0.0.1", a.port), make_handler(State(firmware, a.log), base))
    print("web service stand-in on " + base, flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
