#!/usr/bin/env python3
"""Stands in for the TV's music recogniser, the device service the home screen's music ID layer asks on
ws://localhost:9012 (a plain stand-in: it hears nothing and asks no recognition server).

Accepts WebSocket connections on the loopback address, port 9012 (--port gives another), echoing the sub-protocol
the client asks for. Each text message is a request {"id", "module", "func"}; the answer is one text message
{"rsp": {...}}. device.json's "musicRecognised" list holds the songs the TV recognises, in turn, the first being
the one recognised before the start: "getLastDetectHistory" answers the song last recognised, "detectMusic" the
next one of the list (after the last, the first again); each song is answered as {"stat": "ok", "songTitle",
"imageURL"} with the list entry's fields. An empty or missing list, or another func, is answered {"stat": "fail"}. device.json is the file TV_DEVICE_JSON names, else stubs/device.json,
read anew on every request. Prints "listening on ws://127.0.0.1:PORT" when ready; each request is logged to
standard error.
"""
import argparse
import base64
import hashlib
import json
import os
import socketserver
import struct
import sys

GUID = "258EAFA5-E914-47DA-95CA-C5AB0DC85B11"


class Recogniser:
    def __init__(self):
        self.last = 0

    def songs(self):
        path = os.environ.get("TV_DEVICE_JSON") or os.path.join(os.path.dirname(os.path.abspath(__file__)), "..", "device.json")
        with open(path, encoding="utf-8") as f:
            return json.load(f).get("musicRecognised") or []

    def answer(self, request):
        songs = self.songs()
        func = request.get("func")
        if func == "detectMusic" and songs:
            self.last += 1
        if func in ("detectMusic", "getLastDetectHistory") and songs:
            song = songs[self.last % len(songs)]
        else:
            return {"rsp": {"stat": "fail"}}
        return {"rsp": {"stat": "ok", "songTitle": song.get("songTitle"), "imageURL": song.get("imageURL")}}


def read_frame(rfile):
    head = rfile.read(2)
    if len(head) < 2:
        return None, b""
    opcode, length = head[0] & 0x0F, head[1] & 0x7F
    if length == 126:
        length = struct.unpack(">H", rfile.read(2))[0]
    elif length == 127:
        length = struct.unpack(">Q", rfile.read(8))[0]
    mask = rfile.read(4) if head[1] & 0x80 else b"\0\0\0\0"
    payload = rfile.read(length)
    return opcode, bytes(b ^ mask[i % 4] for i, b in enumerate(payload))


def frame(opcode, payload):
    if len(payload) < 126:
        head = struct.pack(">BB", 0x80 | opcode, len(payload))
    elif len(payload) < 65536:
        head = struct.pack(">BBH", 0x80 | opcode, 126, len(payload))
    else:
        head = struct.pack(">BBQ", 0x80 | opcode, 127, len(payload))
    return head + payload


class Handler(socketserver.StreamRequestHandler):
    recogniser = Recogniser()

    def handle(self):
        headers = {}
        self.rfile.readline()
        for line in iter(self.rfile.readline, b"\r\n"):
            if not line:
                return
            name, _, value = line.decode("latin-1").partition(":")
            headers[name.strip().lower()] = value.strip()
        accept = base64.b64encode(hashlib.sha1((headers.get("sec-websocket-key", "") + GUID).encode()).digest()).decode()
        reply = "HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\nSec-WebSocket-Accept: " + accept + "\r\n"
        if "sec-websocket-protocol" in headers:
            reply += "Sec-WebSocket-Protocol: " + headers["sec-websocket-protocol"].split(",")[0].strip() + "\r\n"
        self.wfile.write((reply + "\r\n").encode("latin-1"))
        while True:
            opcode, payload = read_frame(self.rfile)
            if opcode is None or opcode == 0x8:
                if opcode == 0x8:
                    self.wfile.write(frame(0x8, b""))
                return
            if opcode == 0x1:
                request = json.loads(payload.decode("utf-8"))
                answer = json.dumps(self.recogniser.answer(request))
                print("I/MusicHelper: " + str(request.get("func")) + " -> " + answer, file=sys.stderr, flush=True)
                self.wfile.write(frame(0x1, answer.encode("utf-8")))


class Server(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


if __name__ == "__main__":
    parser = argparse.ArgumentParser()
    parser.add_argument("--port", type=int, default=9012)
    port = parser.parse_args().port
    with Server(("127.0.0.1", port), Handler) as server:
        print("listening on ws://127.0.0.1:%d" % server.server_address[1], flush=True)
        server.serve_forever()
