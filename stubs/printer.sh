#!/usr/bin/env bash
# Stand-in printer: these machines have no printer, so this sets up CUPS with a PDF queue
# (Debian's cups and printer-driver-cups-pdf) and makes it the default printer.
# ページ設定 and 印刷プレビュー then have a printer, and 印刷 writes the page to ~/PDF/*.pdf.
# Run it as root before starting the program or its tests.
set -euo pipefail
if [ ! -x /usr/lib/cups/backend/cups-pdf ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq cups printer-driver-cups-pdf > /dev/null
fi
pgrep -x cupsd > /dev/null || cupsd
until lpstat -r > /dev/null 2>&1; do sleep 0.2; done
lpadmin -p PDF -v cups-pdf:/ -E -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd 2> /dev/null
lpadmin -d PDF
