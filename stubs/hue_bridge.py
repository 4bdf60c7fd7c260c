# Stand-in for a Philips Hue bridge: on 127.0.0.1:PORT (argument) it answers
# each PUT with 200 and prints its path and JSON body.
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer


class Bridge(BaseHTTPRequestHandler):
    def do_PUT(self):
        body = self.rfile.read(int(self.headers['Content-Length']))
        print(self.path, body.decode(), flush=True)
        self.send_response(200)
        self.end_headers()


HTTPServer(('127.0.0.1', int(sys.argv[1])), Bridge).serve_forever()
