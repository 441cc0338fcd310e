#!/usr/bin/env python3
"""Stand-in for the registration server, which is a licence server: it always refuses and never answers AUTH:.

It takes the form-encoded POST that RegistrationForm.PostInfo sends, prints the fields it got, one
post a line, and answers "ERROR: missing <field>" when FirstName, LastName or Email is empty, else
"FAIL: not authorized".

Usage: python3 stubs/registration_server.py PORT   (listens on 127.0.0.1:PORT, any path)
"""
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qsl


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0))).decode("cp1252")
        fields = dict(parse_qsl(body, keep_blank_values=True))
        print(" ".join(f"{name}={value}" for name, value in fields.items()), flush=True)
        missing = [name for name in ("FirstName", "LastName", "Email") if not fields.get(name)]
        reply = (f"ERROR: missing {missing[0]}" if missing else "FAIL: not authorized").encode("cp1252")
        self.send_response(200)
        self.send_header("Content-Type", "text/plain")
        self.send_header("Content-Length", str(len(reply)))
        self.end_headers()
        self.wfile.write(reply)

    def log_message(self, format, *args):
        pass


if __name__ == "__main__":
    HTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
