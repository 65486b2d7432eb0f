#!/usr/bin/env python3
# Stands in for the update server of AutoUpdate (the folder Settings.UpdateUrl names): writes an
# update into a folder that a static web server then serves on 127.0.0.1:
#   DIR/AutoUpdate.xml              the update document read by AutoUpdateWorker.CheckForUpdates
#   DIR/APP/<M>_<m>_<b>_<r>.zip     the update read by AutoUpdateWorker.DownloadUpdate
# The document offers this one update; its CrcSize and Crc32 are the zip's length and CRC-32.
# The zip holds setup.exe (the --installer file, else Setup.cs beside this file built with mcs)
# and version.txt.
# Usage: make_update.py VERSION [--dir DIR] [--app KSpect] [--licence 1000] [--changes TEXT]
#                       [--forced] [--installer FILE]
# then:  python3 -m http.server --bind 127.0.0.1 PORT --directory DIR
import argparse
import datetime
import os
import subprocess
import tempfile
import zipfile
import zlib
from xml.sax.saxutils import quoteattr

HERE = os.path.dirname(os.path.abspath(__file__))

parser = argparse.ArgumentParser()
parser.add_argument("version", help="a.b.c.d")
parser.add_argument("--dir", default=os.path.join(HERE, "www"))
parser.add_argument("--app", default="KSpect", help="ProgramInformation.ApplicationFolderName")
parser.add_argument("--licence", type=int, default=1000)
parser.add_argument("--changes", default="")
parser.add_argument("--forced", action="store_true")
parser.add_argument("--installer")
args = parser.parse_args()

parts = [int(p) for p in args.version.split(".")]
parts += [0] * (4 - len(parts))
os.makedirs(os.path.join(args.dir, args.app), exist_ok=True)
zip_path = os.path.join(args.dir, args.app, "_".join(str(p) for p in parts) + ".zip")

with tempfile.TemporaryDirectory() as work:
	installer = args.installer
	if not installer:
		installer = os.path.join(work, "setup.exe")
		subprocess.run(["mcs", "-out:" + installer, os.path.join(HERE, "Setup.cs")], check=True)
	with zipfile.ZipFile(zip_path, "w", zipfile.ZIP_DEFLATED) as z:
		z.write(installer, "setup.exe")
		z.writestr("version.txt", args.version + "\n")

with open(zip_path, "rb") as f:
	data = f.read()
version = "".join("<%s>%d</%s>" % (n, p, n) for n, p in zip(("Major", "Minor", "Build", "Revision"), parts))
document = """<?xml version="1.0" encoding="utf-8"?>
<Document>
  <Applications>
    <Application ApplicationName=%s>
      <Updates>
        <Update CrcSize="%d" Crc32="%d" ChangesText=%s Forced="%s">
          <UpdateVersion>%s</UpdateVersion>
          <LicenceVersion>%d</LicenceVersion>
          <ReleaseDate>%s</ReleaseDate>
        </Update>
      </Updates>
    </Application>
  </Applications>
</Document>
""" % (quoteattr(args.app), len(data), zlib.crc32(data), quoteattr(args.changes), str(args.forced).lower(),
       version, args.licence, datetime.date.today().isoformat() + "T00:00:00")
with open(os.path.join(args.dir, "AutoUpdate.xml"), "w") as f:
	f.write(document)
print(zip_path)
