#!/usr/bin/env bash
# Stand-in for the vendor's cloud: sets this machine up so the app's cloud host names reach the
# stand-in server, then starts it. Safe to run again.
#  1. hosts-file entries pointing the api/login names of the app's cloud environments at 127.0.0.1;
#  2. a self-signed TLS certificate for those names, trusted by the machine (update-ca-certificates);
#  3. builds and starts stubs/Cloud on https://127.0.0.1:443 (the app drops the port of the
#     identity host, and its sign-in addresses are https on the default port).
# Usage: start.sh                 run in the foreground (Ctrl+C stops it)
#        start.sh --background    start (unless already up), wait until it answers, print the codes
#        start.sh --stop          stop the server that --background started
# Extra arguments go to the server, e.g. --Stub:User=bob@example.com. Needs root (hosts file,
# trust store, port 443).
set -euo pipefail

here="$(cd "$(dirname "$0")" && pwd)"
state="${CLOUD_STUB_STATE:-${XDG_STATE_HOME:-$HOME/.local/state}/cloud-stub}"
server="${CLOUD_STUB_SERVER:-https://api.insights.partner.example}"
# api and login host of each environment in Evritro.Mobile.ServiceProxy CloudEnvironments.HpInsights (the list IXVEVO.Droid registers).
names=(
    api.insights.partner.example login.insights.partner.example
    api-eu.insights.partner.example login-eu.insights.partner.example
    api.beaconalpha.vendor.example login.beaconalpha.vendor.example
    api.partnerdev.aws.vendor.example login.partnerdev.aws.vendor.example
)
mkdir -p "$state"
pidfile="$state/server.pid"
log="$state/server.log"

running() { [ -f "$pidfile" ] && kill -0 "$(cat "$pidfile")" 2>/dev/null; }

if [ "${1:-}" = "--stop" ]; then
    if running; then kill "$(cat "$pidfile")"; fi
    rm -f "$pidfile"
    exit 0
fi

# 1. Hosts file: one marked line, rewritten in place (the file may be a bind mount).
marker="# cloud-stub"
hosts_line="127.0.0.1 ${names[*]} $marker"
if ! grep -qxF "$hosts_line" /etc/hosts; then
    others="$(grep -vF "$marker" /etc/hosts || true)"
    printf '%s\n%s\n' "$others" "$hosts_line" > /etc/hosts
fi

# 2. Certificate for the names, made again when the names change or it is about to expire.
crt="$state/cloud-stub.crt"
key="$state/cloud-stub.key"
san="$(printf 'DNS:%s,' "${names[@]}")IP:127.0.0.1"
if [ ! -f "$crt" ] || [ "$(cat "$state/san" 2>/dev/null)" != "$san" ] || ! openssl x509 -checkend 86400 -noout -in "$crt" >/dev/null; then
    openssl req -x509 -newkey rsa:2048 -nodes -days 365 -subj "/CN=Cloud stand-in" \
        -addext "subjectAltName=$san" -keyout "$key" -out "$crt" 2>/dev/null
    echo "$san" > "$state/san"
fi
if ! cmp -s "$crt" /usr/local/share/ca-certificates/cloud-stub.crt; then
    cp "$crt" /usr/local/share/ca-certificates/cloud-stub.crt
    update-ca-certificates >/dev/null 2>&1
fi

# 3. Build and start.
dotnet build "$here/Cloud.Stub.csproj" --nologo -v q >/dev/null
run=(dotnet "$here/bin/Debug/net10.0/Cloud.Stub.dll" --urls https://127.0.0.1:443
     --Kestrel:Certificates:Default:Path="$crt" --Kestrel:Certificates:Default:KeyPath="$key"
     --Stub:Server="$server")

if [ "${1:-}" != "--background" ]; then
    exec "${run[@]}" "$@"
fi
shift
if ! running; then
    nohup "${run[@]}" "$@" > "$log" 2>&1 &
    echo $! > "$pidfile"
fi
# Ready once the status check answers over the hosts entry and the trusted certificate.
for _ in $(seq 60); do
    if curl -sf "$server/SecurePullPrintMobileDataService/status-check" >/dev/null; then
        sed -n '/^Cloud stand-in/,/^PC print queue/p' "$log"
        exit 0
    fi
    running || { cat "$log"; exit 1; }
    sleep 1
done
echo "cloud stand-in did not answer at $server" >&2
exit 1
