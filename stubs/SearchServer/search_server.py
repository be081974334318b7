#!/usr/bin/env python3
"""Stands in for the outside search server of the search (005, asked through the Seal service's SearchHelper): a small
working replacement on this machine.

Searches its catalogue (catalogue.json beside this file, or the file --data names; read anew on every request) for
the keyword a request carries (its "sentence" parameter) and answers in the form the search reads,
{"rsp": {"stat": "ok", ...}}:
  /searchall/service/v5/domains       the catalogue's result categories ("domains": [{"domain", "name"}]);
  /searchall/service/v5/autokeywords  the titles that hold the keyword ("completions": [{"completion"}], at most 10);
  /searchall/service/v5/programs      the best match: the first page of every category's items that hold the keyword
                                      ("tvcontent", each item with its "type" and "domain" [category]);
  /searchall/service/v5/<category>s   one category's page "pagenum" of "pagesize" items ("tvcontent", and "page":
                                      {"last_page"}); a POST body {"search": {"domain": …}} names the category too;
  /searchall/service/v5/sentences     no recommended sentences ("sentences": []).
An item holds the keyword when one of its texts does, case aside. A path it does not serve is not found (404).
Listens on the loopback address, on the port --port gives (0, the default, picks a free one), and prints
"listening on http://127.0.0.1:PORT" when ready. Each request is logged to standard error.
"""
import argparse
import json
import os
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qs, urlsplit

PREFIX = "/searchall/service/v5/"
# The category of each per-category path (the search's own path names).
PATHS = {"apps": "app", "channels": "channel", "epgs": "epg", "webs": "web", "vcs": "vc", "vctvods": "vc_tvod",
         "youtubes": "youtube", "pooqs": "pooq", "umdchannels": "umd_channel", "umdshows": "umd_show",
         "umdmovies": "umd_movie", "umdsports": "umd_sport", "umdepgs": "umd_epg", "cntvs": "cntv", "pptvs": "pptv",
         "imgos": "imgo", "intertvs": "intertv", "youkus": "youku"}


def texts(value):
    if isinstance(value, dict):
        for v in value.values():
            yield from texts(v)
    elif isinstance(value, list):
        for v in value:
            yield from texts(v)
    elif isinstance(value, str):
        yield value


def titles(item):
    for key in ("app_info", "program", "web_info"):
        part = item.get(key) or {}
        for name in ("title", "web_link"):
            if isinstance(part.get(name), str):
                yield part[name]
    channel = item.get("channel") or {}
    if isinstance(channel.get("channel_name"), str):
        yield channel["channel_name"]


class SearchHandler(BaseHTTPRequestHandler):
    data_file = None

    def do_GET(self):
        self.search(None)

    def do_POST(self):
        length = int(self.headers.get("Content-Length") or 0)
        body = self.rfile.read(length).decode("utf-8") if length else ""
        try:
            body = json.loads(body) if body else None
        except ValueError:
            body = None
        self.search(body)

    def search(self, body):
        url = urlsplit(self.path)
        query = {k: v[0] for k, v in parse_qs(url.query).items()}
        name = url.path[len(PREFIX):] if url.path.startswith(PREFIX) else None
        if name not in PATHS and name not in ("domains", "autokeywords", "programs", "sentences"):
            return self.answer(404, {"rsp": {"stat": "fail", "err": {"code": "404"}}})
        with open(self.data_file, encoding="utf-8") as f:
            catalogue = json.load(f)
        keyword = query.get("sentence", "").strip().lower()
        domains = [d["domain"] for d in catalogue.get("domains", [])]
        found = {d: [dict(i, type=d, domain=[d]) for i in catalogue.get(d, [])
                     if keyword and any(keyword in t.lower() for t in texts(i))] for d in domains}
        size = int(query.get("pagesize") or 20)
        rsp = {"stat": "ok"}
        if name == "domains":
            rsp["domains"] = catalogue.get("domains", [])
        elif name == "sentences":
            rsp["sentences"] = []
        elif name == "autokeywords":
            seen = []
            for d in domains:
                for item in found[d]:
                    for t in titles(item):
                        if keyword in t.lower() and t not in seen:
                            seen.append(t)
            rsp["completions"] = [{"completion": t} for t in seen[:10]]
        elif name == "programs":
            rsp["tvcontent"] = [i for d in domains for i in found[d][:size]]
        else:
            domain = PATHS[name]
            if isinstance(body, dict) and isinstance(body.get("search"), dict) and body["search"].get("domain"):
                domain = body["search"]["domain"]
            page = max(int(query.get("pagenum") or 1), 1)
            items = found.get(domain, [])
            rsp["tvcontent"] = items[(page - 1) * size:page * size]
            rsp["page"] = {"page_num": page, "last_page": page * size >= len(items)}
        self.answer(200, {"rsp": rsp})

    def answer(self, status, value):
        body = json.dumps(value).encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", "application/json; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, fmt, *args):
        sys.stderr.write("I/SearchServer: %s\n" % (fmt % args))


def main():
    parser = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    parser.add_argument("--port", type=int, default=0)
    parser.add_argument("--data", default=os.path.join(os.path.dirname(os.path.abspath(__file__)), "catalogue.json"))
    args = parser.parse_args()
    SearchHandler.data_file = args.data
    server = HTTPServer(("127.0.0.1", args.port), SearchHandler)
    print("listening on http://127.0.0.1:%d" % server.server_port, flush=True)
    try:
        server.serve_forever()
    except KeyboardInterrupt:
        pass


if __name__ == "__main__":
    main()
