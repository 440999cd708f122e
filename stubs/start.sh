#!/bin/bash
# The README's start command: builds TorsaVel and the stand-in server (stubs/server), sets up the
# stand-in printers (stubs/printers.sh, if there), starts the server on a free loopback port and
# points the program at it (Environments/StandIn.xml in its data folder and the registry value
# "Server Environment"), then runs TorsaVel.exe under Mono on $DISPLAY, or on its own Xvfb when
# DISPLAY is unset. The server stops when the program exits. Its log and its copy of the accounts
# (pass phrase changes) are in $TORSAVEL_STATE (default ~/.local/state/torsavel).
set -e
# A job file (TorsaVel.exe job.xml) is named from where the command runs; the program runs in its bin folder.
[ -e "$1" ] && set -- "$(realpath "$1")" "${@:2}"
cd "$(dirname "$0")/.."
export TMPDIR="${TMPDIR:-/tmp}/torsavel"; mkdir -p "$TMPDIR"
export MONO_IOMAP=all
state="${TORSAVEL_STATE:-${XDG_STATE_HOME:-$HOME/.local/state}/torsavel}"
mkdir -p "$state"

dotnet build src/TorsaVel
dotnet build stubs/server
[ -f stubs/printers.sh ] && bash stubs/printers.sh

pids=()
trap 'for p in "${pids[@]}"; do kill "$p" 2>/dev/null || true; done' EXIT

mono stubs/server/bin/Debug/net48/StandInServer.exe 0 --state "$state" --environment StandIn >"$state/server.log" 2>&1 &
pids+=($!)
for i in $(seq 1 100); do grep -q "listening" "$state/server.log" && break; sleep 0.1; done
grep "listening" "$state/server.log" || { cat "$state/server.log"; exit 1; }

if [ -z "$DISPLAY" ]; then
	n=90; while [ -e "/tmp/.X11-unix/X$n" ]; do n=$((n + 1)); done
	Xvfb ":$n" -screen 0 1280x1024x24 -nolisten tcp &
	pids+=($!)
	for i in $(seq 1 50); do [ -e "/tmp/.X11-unix/X$n" ] && break; sleep 0.2; done
	export DISPLAY=":$n"
	echo "TorsaVel runs on its own Xvfb display $DISPLAY"
fi

export TORSAVEL_HID_ROOT="${TORSAVEL_HID_ROOT:-$PWD/stubs/scale}"
cd src/TorsaVel/bin/Debug/net48
mono TorsaVel.exe "$@"
