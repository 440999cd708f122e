#!/bin/bash
# The README's test command: builds everything and runs the tests.
set -e
cd "$(dirname "$0")/.."
export TMPDIR="${TMPDIR:-/tmp}/torsavel"; mkdir -p "$TMPDIR"
export MONO_IOMAP=all
dotnet build TorsaVel.slnx
bash stubs/printers.sh
dotnet test tests/TorsaVel.Tests --no-build
