#!/bin/bash
# Stand-in printers, from Debian's cups and printer-driver-cups-pdf: starts cupsd if it is not
# running and sets up two queues whose jobs land as PDF files in $TORSAVEL_PRINT_DIR/<queue>/
# (default /tmp/torsavel-print):
#   LabelWriter-Twin-Turbo  the roll label printer (stubs/label-printer.ppd: 30334 label,
#                           2.25 x 1.25 in; Left Roll and Right Roll sources)
#   Sheet-Printer           a sheet printer on letter paper (cups-pdf's own PPD)
# Each driver name is put where PrinterAttributeHelper.GetDriverNameFromRegistry reads it, in
# Mono's machine registry (HKLM, key names lower-cased as Mono keeps them).
# Run as root (the README's start command and stubs/test.sh do); running it again changes nothing.
set -e
cd "$(dirname "$0")"
out="${TORSAVEL_PRINT_DIR:-/tmp/torsavel-print}"
lpstat -r 2>/dev/null | grep -q "is running" || /usr/sbin/cupsd
for i in $(seq 1 50); do lpstat -r 2>/dev/null | grep -q "is running" && break; sleep 0.2; done
queue() { # queue name, PPD, driver name, lpadmin options
	local name=$1 ppd=$2 driver=$3; shift 3
	local key="/etc/mono/registry/LocalMachine/software/microsoft/windows nt/currentversion/print/printers/${name,,}/dsspooler"
	mkdir -p "$out/$name" "$key"
	chmod 1777 "$out/$name"
	printf 'Out %s\nAnonDirName %s\nLabel 1\n' "$out/$name" "$out/$name" >"/etc/cups/cups-pdf-$name.conf"
	lpadmin -p "$name" -E -v "cups-pdf:/$name" -P "$ppd" "$@" 2>/dev/null
	printf '<values>\n<value name="driverName"\ntype="string">%s</value>\n</values>\n' "$driver" >"$key/values.xml"
}
queue LabelWriter-Twin-Turbo label-printer.ppd "DYMO LabelWriter Twin Turbo"
queue Sheet-Printer /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd "Generic CUPS-PDF Printer" -o PageSize=Letter
# The sheet printer is the default: a Mono PrintDocument keeps the page settings of the default
# printer after its PrinterSettings are replaced (the sheet print does so), and Mono shares paper
# lists between PrinterSettings; so made, roll and sheet prints each get their own paper.
lpadmin -d Sheet-Printer
