#!/usr/bin/python3
# Stand-in for the Portico payment gateway: an HTTP server on this machine holding session keys in
# memory. PUT /portico/sessionkeys/KEY holds back responses for KEY (adds it); DELETE
# /portico/sessionkeys/KEY deletes it, and is refused (404) for an unknown key. Prints each request.
# Usage: portico_gateway.py PORT [KEY ...]  (the keys given are held from the start)
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import unquote

PREFIX = "/portico/sessionkeys/"
held = set(sys.argv[2:])


class Gateway(BaseHTTPRequestHandler):
    def answer(self, status, text):
        print("Portico: %s %s -> %d %s (held: %s)" % (self.command, self.path, status, text, sorted(held)), flush=True)
        body = (text + "\n").encode()
        self.send_response(status)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def key(self):
        return unquote(self.path[len(PREFIX):]) if self.path.startswith(PREFIX) and len(self.path) > len(PREFIX) else None

    def do_PUT(self):
        self.rfile.read(int(self.headers.get("Content-Length") or 0))
        key = self.key()
        if key is None:
            return self.answer(404, "not found")
        held.add(key)
        self.answer(200, "holding back responses for " + key)

    def do_DELETE(self):
        key = self.key()
        if key not in held:
            return self.answer(404, "unknown session key")
        held.remove(key)
        self.answer(200, "deleted " + key)

    def log_message(self, *args):
        pass


print("Portico: listening on port %s" % sys.argv[1], flush=True)
ThreadingHTTPServer(("localhost", int(sys.argv[1])), Gateway).serve_forever()
