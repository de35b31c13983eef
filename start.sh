#!/usr/bin/env bash
# Starts the app: builds, runs the services replacement on 127.0.0.1:5080 and the phone stand-in
# reading commands from standard input (see README). The services stop when the phone does.
set -euo pipefail
cd "$(dirname "$0")"
log=$(mktemp)
dotnet build dorvira.slnx -v q -nologo >"$log" 2>&1 || { cat "$log" >&2; exit 1; }
dotnet stubs/Servicios/bin/Debug/net10.0/Servicios.dll --urls http://127.0.0.1:5080 >/dev/null 2>&1 &
servicios=$!
trap 'kill $servicios' EXIT
until (exec 3<>/dev/tcp/127.0.0.1/5080) 2>/dev/null; do sleep 0.2; done
DORVIRA_WS=http://127.0.0.1:5080 dotnet stubs/Host/bin/Debug/net10.0/Host.dll
