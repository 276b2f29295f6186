#!/usr/bin/env python3
"""Stand-in for the IP location service that TaoBaoIPHelper asks
(http://ip.taobao.com/service/getIpInfo.php?ip=...), which can't be reached from here.

Started as `python3 stubs/ip_location.py PORT`, it listens on 127.0.0.1 only. A run points the
library's URL at it with `http_proxy=http://127.0.0.1:PORT`, so it also takes the absolute URL
that a proxy receives. Every answer comes from the table ip_ranges.csv beside this file:
an address inside a row gives {"code": 0, "data": that row}; a malformed or unknown address
gives a non-zero code.
"""
import csv
import ipaddress
import json
import os
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit

FIELDS = ("country", "country_id", "area", "area_id", "region")


def load_ranges():
    path = os.path.join(os.path.dirname(os.path.abspath(__file__)), "ip_ranges.csv")
    with open(path, encoding="utf-8", newline="") as f:
        return [(ipaddress.ip_address(row["start"]), ipaddress.ip_address(row["end"]),
                 {k: row[k] for k in FIELDS}) for row in csv.DictReader(f)]


RANGES = load_ranges()


def locate(ip):
    try:
        address = ipaddress.ip_address(ip)
    except ValueError:
        return {"code": 1}
    for start, end, data in RANGES:
        if start.version == address.version and start <= address <= end:
            return {"code": 0, "data": data}
    return {"code": 1}


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlsplit(self.path)
        if url.path != "/service/getIpInfo.php":
            self.send_error(404)
            return
        ip = parse_qs(url.query).get("ip", [""])[0]
        body = json.dumps(locate(ip), ensure_ascii=False).encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "application/json; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, format, *args):
        pass


if __name__ == "__main__":
    ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
