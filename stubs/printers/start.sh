#!/usr/bin/env bash
# Stand-in for the printers: CUPS with printer-driver-cups-pdf, queue "PDF" (the default) writing PDFs to $PDF_OUT.
# Idempotent; run as root. Installs what is missing, starts cupsd, sets up the queue.
set -euo pipefail
PDF_OUT=/tmp/renlavia-pdf

need=()
[ -x /usr/sbin/cupsd ] || need+=(cups)
command -v lpadmin >/dev/null || need+=(cups-client)
[ -e /usr/lib/cups/backend/cups-pdf ] || need+=(printer-driver-cups-pdf)
command -v pdftotext >/dev/null || need+=(poppler-utils)
if [ ${#need[@]} -gt 0 ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq --no-install-recommends "${need[@]}" >/dev/null
fi

if ! LC_ALL=C lpstat -r 2>/dev/null | grep -q "is running"; then
  /usr/sbin/cupsd
  for _ in $(seq 50); do LC_ALL=C lpstat -r 2>/dev/null | grep -q "is running" && break; sleep 0.2; done
fi

mkdir -p "$PDF_OUT" && chmod 1777 "$PDF_OUT"
# Label 2: every file name carries its job id, so each job gets its own PDF.
printf 'Out %s\nAnonDirName %s\nLabel 2\n' "$PDF_OUT" "$PDF_OUT" > /etc/cups/cups-pdf-PDF.conf
lpadmin -p PDF -v cups-pdf:/PDF -E -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd -o printer-error-policy=abort-job
lpadmin -d PDF
