#!/usr/bin/env bash
# Builds the solution and runs every test project; ends with one "N passed, N failed" line.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Evritro.sln -nologo -v q
log=$(mktemp)
status=0
dotnet test Evritro.sln --no-build -nologo 2>&1 | tee "$log" || status=$?
awk '/(Passed|Failed)! +- +Failed:/ { gsub(",", ""); f += $4; p += $6 } END { printf "%d passed, %d failed\n", p, f }' "$log"
rm -f "$log"
exit $status
