#!/usr/bin/env python3
"""Stand-in for the DX Summit spots API (/api/v1/spots), serving on 127.0.0.1 only.

It answers GET /api/v1/spots?content_type=json&limit=N with the spots of a data file, newest
first (by time, then id), no more than limit (25 when not given), as a JSON array of objects
with id, de_call, dx_call, frequency (kHz), time, info and dx_country. The data file holds one
such JSON object a line and is read again for each request, so lines added between requests
are new spots.

    python3 stubs/dxsummit_server.py --spots FILE [--port N]

It prints "listening on 127.0.0.1:PORT" once it listens (--port 0 takes a free port).
"""
import argparse
import json
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlparse


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlparse(self.path)
        if url.path != "/api/v1/spots":
            self.send_error(404)
            return
        limit = int(parse_qs(url.query).get("limit", ["25"])[0])
        with open(self.server.spots, encoding="utf-8") as lines:
            spots = [json.loads(line) for line in lines if line.strip()]
        spots.sort(key=lambda spot: (spot["time"], spot["id"]), reverse=True)
        body = json.dumps(spots[:limit]).encode()
        self.send_response(200)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


def main():
    parser = argparse.ArgumentParser()
    parser.add_argument("--port", type=int, default=8083)
    parser.add_argument("--spots", required=True)
    args = parser.parse_args()
    server = ThreadingHTTPServer(("127.0.0.1", args.port), Handler)
    server.spots = args.spots
    print(f"listening on 127.0.0.1:{server.server_port}", flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
