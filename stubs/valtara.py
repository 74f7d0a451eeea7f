# Stand-in for Evvovik Valtara: answers 200 to each post and prints its path and body.
import json, sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import urlsplit

class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        print(self.path, self.rfile.read(int(self.headers['Content-Length'])).decode(), flush=True)
        self.send_response(200)
        self.end_headers()

url = urlsplit(json.load(open(sys.path[0] + '/../appsettings.json'))['Valtara'])
HTTPServer((url.hostname, url.port), Handler).serve_forever()
