#!/usr/bin/env bash
# Printer stand-in: starts CUPS and makes Debian's cups-pdf virtual printer the default queue,
# so that printing and preview have a printer. Printed pages land as PDF under ~/PDF.
set -e
running()
{
    lpstat -r 2>/dev/null | grep -q "scheduler is running"
}
if ! running; then
    cupsd
    for i in $(seq 50); do running && break; sleep 0.2; done
fi
if ! lpstat -p PDF >/dev/null 2>&1; then
    lpadmin -p PDF -E -v cups-pdf:/ -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd
fi
lpadmin -d PDF
