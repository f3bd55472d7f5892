#!/bin/bash
# Stand-in printer: starts cupsd (if not running) and adds the cups-pdf queue "PDF" that the
# settings file names (PrinterName/TicketPrinterName). A printed ticket or label becomes a PDF in
# cups-pdf's output folder (Out in /etc/cups/cups-pdf.conf; for jobs of root:
# /var/spool/cups-pdf/ANONYMOUS, else ~/PDF).
QUEUE="${1:-PDF}"
# Label 2: every PDF gets its job id in its name, so jobs of the same title do not overwrite.
grep -q "^Label" /etc/cups/cups-pdf.conf || echo "Label 2" >> /etc/cups/cups-pdf.conf
if ! lpstat -r >/dev/null 2>&1 || lpstat -r 2>/dev/null | grep -q "not running"; then
  mkdir -p /run/cups
  cupsd
  for i in $(seq 1 50); do lpstat -r 2>/dev/null | grep -q "is running" && break; sleep 0.2; done
fi
if ! lpstat -p "$QUEUE" >/dev/null 2>&1; then
  PPD=$(ls /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd /usr/share/ppd/cups-pdf/*.ppd 2>/dev/null | head -n 1)
  lpadmin -p "$QUEUE" -E -v cups-pdf:/ -P "$PPD"
fi
cupsenable "$QUEUE" && cupsaccept "$QUEUE"
