#!/usr/bin/env python3
"""Stand-in for the eQSL ADIF upload page (ImportADIF.cfm), serving on 127.0.0.1 only.

It takes the multipart form that UploadeQSL.Send posts (EQSL_USER, EQSL_PSWD, FileName,
AsyncMode), refuses an unknown account with an Error: line, parses the uploaded ADIF records,
keeps the good ones in memory and answers with a Warning: line for each record it refuses
(a duplicate of one it holds, or one without its date or call) and a Result: line.

    python3 stubs/eqsl_server.py [--port N] [--user USER] [--password PASSWORD]

It prints "listening on 127.0.0.1:PORT" once it listens (--port 0 takes a free port).
"""
import argparse
import email.parser
import email.policy
import re
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

from adif import records as adif_records


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        body = self.rfile.read(int(self.headers["Content-Length"]))
        message = email.parser.BytesParser(policy=email.policy.HTTP).parsebytes(
            b"Content-Type: " + self.headers["Content-Type"].encode() + b"\r\n\r\n" + body)
        form = {part.get_param("name", header="content-disposition"): part.get_content()
                for part in message.iter_parts()}
        lines = []
        if (form.get("EQSL_USER"), form.get("EQSL_PSWD")) != (self.server.user, self.server.password):
            lines.append("Error: No match on EQSL_USER/EQSL_PSWD\n")
        elif "FileName" not in form:
            lines.append("Error: No file uploaded\n")
        else:
            adif = form["FileName"]
            records = list(adif_records(adif.decode("latin-1") if isinstance(adif, bytes) else adif))
            added = 0
            for record in records:
                call, date = record.get("CALL", "").upper(), record.get("QSO_DATE", "")
                key = (call, date, record.get("TIME_ON", "")[:4], record.get("BAND", "").upper(),
                       record.get("MODE", "").upper())
                if not re.fullmatch(r"\d{8}", date) or not call:
                    lines.append(f"Warning: {call} Bad or missing QSO_DATE or CALL<BR>\n")
                elif key in self.server.held:
                    lines.append(f"Warning: Y={date[:4]} M={date[4:6]} D={date[6:]} {call} "
                                 f"Duplicate of a QSO already uploaded<BR>\n")
                else:
                    self.server.held.add(key)
                    added += 1
            lines.append(f"Result: {added} out of {len(records)} records added<BR>\n")
        page = "<HTML><BODY>\n" + "".join(lines) + "</BODY></HTML>\n"
        self.send_response(200)
        self.send_header("Content-Type", "text/html")
        self.end_headers()
        self.wfile.write(page.encode())


def main():
    parser = argparse.ArgumentParser()
    parser.add_argument("--port", type=int, default=8081)
    parser.add_argument("--user", default="K1ABC")
    parser.add_argument("--password", default="secret")
    args = parser.parse_args()
    server = ThreadingHTTPServer(("127.0.0.1", args.port), Handler)
    server.user, server.password, server.held = args.user, args.password, set()
    print(f"listening on 127.0.0.1:{server.server_port}", flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
