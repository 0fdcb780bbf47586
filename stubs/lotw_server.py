#!/usr/bin/env python3
"""Stand-in for the LoTW report (/lotwuser/lotwreport.adi), serving on 127.0.0.1 only.

It answers the report query from an ADIF data file of QSOs (CALL, QSO_DATE, TIME_ON, BAND, MODE,
STATION_CALLSIGN, QSL_RCVD Y/N, QSLRDATE): a wrong login or password gets a page saying that
the username/password is incorrect; else the QSOs of qso_owncall (all when empty), confirmed
only (qso_qsl=yes) since qso_qslsince by QSLRDATE, or all (qso_qsl=no) since qso_startdate by
QSO_DATE, as ADIF with a <PROGRAMID:4>LoTW header.

    python3 stubs/lotw_server.py --qsos FILE [--port N] [--user USER] [--password PASSWORD]

It prints "listening on 127.0.0.1:PORT" once it listens (--port 0 takes a free port).
"""
import argparse
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlparse

import adif


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlparse(self.path)
        if url.path != "/lotwuser/lotwreport.adi":
            self.send_error(404)
            return
        query = {name: values[0] for name, values in parse_qs(url.query).items()}
        if (query.get("login"), query.get("password")) != (self.server.user, self.server.password):
            self.answer("text/html", "<html><body><p>Username/password incorrect</p></body></html>\n")
            return
        confirmed = query.get("qso_qsl", "yes") == "yes"
        since = (query.get("qso_qslsince") if confirmed else query.get("qso_startdate")) or "1900-01-01"
        owncall = query.get("qso_owncall", "").upper()
        with open(self.server.qsos, encoding="utf-8") as data:
            qsos = [qso for qso in adif.records(data.read())
                    if (not owncall or qso.get("STATION_CALLSIGN", "").upper() == owncall)
                    and (not confirmed or qso.get("QSL_RCVD", "N").upper() == "Y")
                    and qso.get("QSLRDATE" if confirmed else "QSO_DATE", "") >= since.replace("-", "")]
        text = "ARRL Logbook of the World Status Report\n" + adif.field("PROGRAMID", "LoTW") + "\n" + \
               adif.field("APP_LoTW_NUMREC", str(len(qsos))) + "\n<EOH>\n"
        for qso in qsos:
            text += "".join(adif.field(name, value) + "\n" for name, value in qso.items()) + "<EOR>\n"
        self.answer("application/x-arrl-adif", text)

    def answer(self, content_type, text):
        body = text.encode()
        self.send_response(200)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


def main():
    parser = argparse.ArgumentParser()
    parser.add_argument("--port", type=int, default=8084)
    parser.add_argument("--qsos", required=True)
    parser.add_argument("--user", default="K1ABC")
    parser.add_argument("--password", default="secret")
    args = parser.parse_args()
    server = ThreadingHTTPServer(("127.0.0.1", args.port), Handler)
    server.qsos, server.user, server.password = args.qsos, args.user, args.password
    print(f"listening on 127.0.0.1:{server.server_port}", flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
