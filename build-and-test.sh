#!/usr/bin/env bash
# Builds the solution and runs every test project; ends with one "N passed, N failed" line. The app's
# jobs (tests/Launcher.Tests) talk to the cloud stand-in: it is started for the run unless already up.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Evritro.sln -nologo -v q
if ! curl -sf https://api.insights.partner.example/SecurePullPrintMobileDataService/status-check >/dev/null 2>&1; then
    stubs/Cloud/start.sh --background >/dev/null
    trap 'stubs/Cloud/start.sh --stop' EXIT
fi
log=$(mktemp)
status=0
dotnet test Evritro.sln --no-build -nologo 2>&1 | tee "$log" || status=$?
awk '/(Passed|Failed)! +- +Failed:/ { gsub(",", ""); f += $4; p += $6 } END { printf "%d passed, %d failed\n", p, f }' "$log"
rm -f "$log"
exit $status
