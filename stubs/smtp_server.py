#!/usr/bin/python3
"""Stand-in SMTP server on 127.0.0.1: Debian's python3-aiosmtpd, wrapped as little as possible.

It takes mail only after a login (PLAIN or LOGIN, no TLS) of the one configured account, refuses
any other login, and stores each message it receives as a file in the Maildir folder (in new/),
with aiosmtpd's X-Peer, X-MailFrom and X-RcptTo headers added.

    /usr/bin/python3 stubs/smtp_server.py [--port N] [--user USER] [--password PASSWORD] [--folder DIR]

It prints "listening on 127.0.0.1:PORT" once it listens (--port 0 takes a free port).
"""
import argparse
import socket
import time

from aiosmtpd.controller import Controller
from aiosmtpd.handlers import Mailbox
from aiosmtpd.smtp import AuthResult


def main():
    parser = argparse.ArgumentParser()
    parser.add_argument("--port", type=int, default=2525)
    parser.add_argument("--user", default="k1abc")
    parser.add_argument("--password", default="secret")
    parser.add_argument("--folder", default="mail")
    args = parser.parse_args()
    account = (args.user.encode(), args.password.encode())

    def authenticator(server, session, envelope, mechanism, auth_data):
        return AuthResult(success=(auth_data.login, auth_data.password) == account, handled=False)

    port = args.port
    if port == 0:
        with socket.socket() as probe:
            probe.bind(("127.0.0.1", 0))
            port = probe.getsockname()[1]
    controller = Controller(Mailbox(args.folder), hostname="127.0.0.1", port=port, authenticator=authenticator,
                            auth_required=True, auth_require_tls=False)
    controller.start()
    print(f"listening on 127.0.0.1:{port}", flush=True)
    while True:
        time.sleep(3600)


if __name__ == "__main__":
    main()
