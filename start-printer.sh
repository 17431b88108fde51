#!/usr/bin/env bash
# Makes sure CUPS runs with a cups-pdf queue "PDF" as the default printer:
# on these machines it stands in for a real printer (jobs land as PDF files in ~/PDF).
set -e
running() { lpstat -r 2>/dev/null | grep -q "is running"; }
if ! running; then
  /usr/sbin/cupsd
  for i in $(seq 1 50); do running && break; sleep 0.2; done
fi
if ! lpstat -p PDF >/dev/null 2>&1; then
  lpadmin -p PDF -v cups-pdf:/ -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd -E 2>/dev/null
fi
lpadmin -d PDF
