#!/usr/bin/env bash
# The start: brings up the cloud stand-in (stubs/Cloud, in the background) and runs the app from
# MainApplication in the launcher (stubs/Launcher), which plays the Android host and the device and
# reads its commands from standard input. Extra arguments go to the launcher (e.g. --data DIR).
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
"$here/Cloud/start.sh" --background
dotnet build "$here/Launcher/Launcher.csproj" --nologo -v q >/dev/null
exec dotnet "$here/Launcher/bin/Debug/net10.0/Launcher.dll" "$@"
