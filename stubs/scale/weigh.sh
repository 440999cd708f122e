#!/bin/bash
# Stand-in USB scale: writes what the scale sends into its device file, dev/hidraw0 beside this
# script (found through sys/class/hidraw here when TORSAVEL_HID_ROOT names this folder): 6-byte HID
# weight reports as WeighButton_Click reads them - report 3, status (4 stable weight, 2 zero,
# 5 below zero: tare), unit, power-of-ten exponent, weight (Int16, little-endian).
#   bash stubs/scale/weigh.sh 12.3 oz     units: oz, lb, g, kg
#   bash stubs/scale/weigh.sh tare        the scale asks to be reset to zero
set -e
cd "$(dirname "$0")"
declare -A units=([g]=2 [kg]=3 [oz]=11 [lb]=12)
if [ "$1" = tare ]; then set -- 0 oz; status=5; fi
[[ $1 =~ ^[0-9]+(\.[0-9]+)?$ && -n ${units[$2]} ]] || { echo "usage: weigh.sh WEIGHT oz|lb|g|kg, or weigh.sh tare" >&2; exit 1; }
frac=${BASH_REMATCH[1]#.}
weight=$((10#${1/./}))
status=${status:-$((weight ? 4 : 2))}
report=$(printf '\\x%02x' 3 $status ${units[$2]} $(((256 - ${#frac}) % 256)) $((weight & 255)) $((weight >> 8 & 255)))
mkdir -p dev
for i in 1 2 3 4; do printf "$report"; done >dev/hidraw0
