#!/usr/bin/env python3
"""Stands in for the outside store server of the home screen (a small working replacement on this machine).

Answers GET requests for the paths of its data file (store.json beside this file, or the file --data names), read
anew on every request: the body of a path is its value in the file, as JSON, where "{store}" stands for this
server's address. A path the file does not hold is not found (404); a request without an access token ("AToken"
header) is refused (401). Each body carries an ETag; a request whose If-None-Match names it gets 304 and no body.
The files of its icons/ folder (blank art) are served under /icons/. Listens on the loopback address, on the port
--port gives (0, the default, picks a free one), and prints "listening on http://127.0.0.1:PORT" when ready. Each
request is logged to standard error. Each connection gets its own thread and is closed after its one answer, which
says so (Connection: close).
"""
import argparse
import hashlib
import json
import os
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlsplit


ICONS = os.path.join(os.path.dirname(os.path.abspath(__file__)), "icons")


class StoreHandler(BaseHTTPRequestHandler):
    data_file = None

    def do_GET(self):
        path = urlsplit(self.path).path
        icon = os.path.join(ICONS, os.path.basename(path))
        if path.startswith("/icons/") and os.path.isfile(icon):
            with open(icon, "rb") as f:
                return self.answer(200, path, f.read())
        with open(self.data_file, encoding="utf-8") as f:
            paths = json.load(f)
        if path not in paths:
            return self.answer(404, path)
        if not self.headers.get("AToken"):
            return self.answer(401, path)
        # "{store}" in the data stands for this server's own address (its icons' paths are under it).
        body = json.dumps(paths[path]).replace("{store}", "http://" + self.headers.get("Host", "")).encode("utf-8")
        etag = '"' + hashlib.sha1(body).hexdigest() + '"'
        if self.headers.get("If-None-Match") == etag:
            return self.answer(304, path, etag=etag)
        self.answer(200, path, body, etag)

    def answer(self, status, path, body=b"", etag=None):
        self.send_response(status)
        if etag:
            self.send_header("ETag", etag)
        self.send_header("Content-Type", "application/json; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.send_header("Connection", "close")  # each connection serves one answer (HTTP/1.0): a client must not reuse it
        self.end_headers()
        try:
            self.wfile.write(body)
        except (BrokenPipeError, ConnectionResetError):
            pass  # the program went away before the answer was read
        print(f"store: GET {path} -> {status}", file=sys.stderr, flush=True)

    def log_message(self, format, *args):
        pass


def main():
    parser = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    parser.add_argument("--data", default=os.path.join(os.path.dirname(os.path.abspath(__file__)), "store.json"))
    parser.add_argument("--port", type=int, default=0)
    args = parser.parse_args()
    StoreHandler.data_file = args.data
    server = ThreadingHTTPServer(("127.0.0.1", args.port), StoreHandler)
    print(f"listening on http://127.0.0.1:{server.server_address[1]}", flush=True)
    try:
        server.serve_forever()
    except KeyboardInterrupt:
        pass


if __name__ == "__main__":
    main()
