#!/usr/bin/env python3
# Stands in for the IP geolocation web service that ZenreRel.GeoLocation.GetMyIPLocation reads
# (ZenreRel/src/GeoLocation.cs; its address is the GeoLocationUrl app setting).
# GET /geo_data.js answers with the location of the caller's address, looked up in networks.txt
# beside this file; an address in no listed network gets 404.
# Usage: geo_service.py [--port N]   (0 picks a free port; the port in use is printed first)
import argparse
import ipaddress
import os
from http.server import BaseHTTPRequestHandler, HTTPServer


def load_networks(path):
	networks = []
	with open(path) as f:
		for line in f:
			fields = line.split("#")[0].split()
			if len(fields) == 3:
				networks.append((ipaddress.ip_network(fields[0]), float(fields[1]), float(fields[2])))
	return networks


NETWORKS = load_networks(os.path.join(os.path.dirname(os.path.abspath(__file__)), "networks.txt"))


class GeoDataHandler(BaseHTTPRequestHandler):
	def do_GET(self):
		address = ipaddress.ip_address(self.client_address[0])
		found = [n for n in NETWORKS if address in n[0]]
		if self.path.split("?")[0] != "/geo_data.js" or not found:
			self.send_error(404)
			return
		# the most specific network wins
		network, latitude, longitude = max(found, key=lambda n: n[0].prefixlen)
		body = 'geo_data = {"lat": %r, "long": %r, "ip": "%s"};\n' % (latitude, longitude, address)
		data = body.encode("ascii")
		self.send_response(200)
		self.send_header("Content-Type", "application/javascript")
		self.send_header("Content-Length", str(len(data)))
		self.end_headers()
		self.wfile.write(data)

	def log_message(self, format, *args):
		pass


if __name__ == "__main__":
	parser = argparse.ArgumentParser()
	parser.add_argument("--port", type=int, default=47180)
	server = HTTPServer(("127.0.0.1", parser.parse_args().port), GeoDataHandler)
	print("serving http://127.0.0.1:%d/geo_data.js" % server.server_address[1], flush=True)
	server.serve_forever()
