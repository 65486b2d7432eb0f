#!/usr/bin/env python3
# Stands in for the licence activation server that ActivateLicenceForm sends a licence key to
# (USBSpect/src/ActivateLicenceForm.cs; its address is the LicenceServerUrl app setting).
# POST /activate with the form fields key, name, organisation and product: a request without a
# key gets 400; every key is refused ("activated": false) with the reason, since no licence
# exists that this stand-in could grant.
# Usage: licence_server.py [--port N]   (0 picks a free port; the port in use is printed first)
import argparse
import json
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qs


class ActivationHandler(BaseHTTPRequestHandler):
	def do_POST(self):
		length = int(self.headers.get("Content-Length", 0))
		fields = parse_qs(self.rfile.read(length).decode("utf-8"))
		key = fields.get("key", [""])[0].strip()
		if self.path.split("?")[0] != "/activate":
			self.answer(404, {"activated": False, "message": "Unknown request."})
		elif not key:
			self.answer(400, {"activated": False, "message": "No licence key was given."})
		else:
			product = fields.get("product", [""])[0]
			self.answer(200, {"activated": False, "message": "The licence key %s is not registered for %s." % (key, product or "this product")})

	def answer(self, status, body):
		data = json.dumps(body).encode("utf-8")
		self.send_response(status)
		self.send_header("Content-Type", "application/json")
		self.send_header("Content-Length", str(len(data)))
		self.end_headers()
		self.wfile.write(data)

	def log_message(self, format, *args):
		pass


def main():
	parser = argparse.ArgumentParser()
	parser.add_argument("--port", type=int, default=47190)
	args = parser.parse_args()
	server = HTTPServer(("127.0.0.1", args.port), ActivationHandler)
	print(server.server_port, flush=True)
	server.serve_forever()


if __name__ == "__main__":
	main()
