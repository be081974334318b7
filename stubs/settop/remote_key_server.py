#!/usr/bin/env python3
# Stands in for the set-top box's remote-key service that the live TV tile's HTTP functions call
# (http://localhost:4000/api/v1/<provider>/remotekeycommand/<key>). No set-top box is here: the key it was sent is
# written to standard error, and the request is answered 200 with an empty JSON object. Port: first argument, else 4000.
import re
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer

PATH = re.compile(r"^/api/v1/([^/]+)/remotekeycommand/([^/?]+)$")


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        match = PATH.match(self.path)
        if not match:
            self.send_error(404)
            return
        sys.stderr.write("I/SetTopBox: provider=%s key=%s\n" % match.groups())
        sys.stderr.flush()
        body = b"{}"
        self.send_response(200)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, *args):
        pass


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 4000
    HTTPServer(("localhost", port), Handler).serve_forever()
