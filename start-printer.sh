#!/usr/bin/env bash
# Makes sure CUPS runs with a cups-pdf queue "PDF" as the default printer:
# on these machines it stands in for a real printer (jobs land as PDF files in ~/PDF).
set -e
if ! lpstat -r >/dev/null 2>&1; then
  /usr/sbin/cupsd
  for i in $(seq 1 50); do lpstat -r >/dev/null 2>&1 && break; sleep 0.2; done
fi
if ! lpstat -p PDF >/dev/null 2>&1; then
  lpadmin -p PDF -v cups-pdf:/ -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd -E 2>/dev/null
fi
lpadmin -d PDF
