#!/usr/bin/env bash
# Stand-in for the Android head: starts the app on this machine with what it needs from stubs/. It builds the host
# and the backend stand-in, makes the machine trust the backend's certificate (stubs/Backend/trust-cert.sh, as
# root), starts the backend on 127.0.0.1:5001, and runs the console host in the foreground (the backend stops with it).
# Settings: NIRS_DATA_DIR (default ~/.nirs-brinelix), NIRS_SPECTRUM_FILE (default the simulated spectrometer's sample).
set -euo pipefail
root=$(cd "$(dirname "$0")/../.." && pwd)
export NIRS_DATA_DIR=${NIRS_DATA_DIR:-$HOME/.nirs-brinelix}
export NIRS_SPECTRUM_FILE=${NIRS_SPECTRUM_FILE:-$root/stubs/Spectrometer/sample_spectrum.txt}
mkdir -p "$NIRS_DATA_DIR"
build() { out=$(dotnet build "$1" -nologo -v q 2>&1) || { echo "$out" >&2; exit 1; }; }
build "$root/stubs/Backend/Backend.csproj"
build "$root/stubs/Host/Host.csproj"
$([ "$(id -u)" = 0 ] || echo sudo) "$root/stubs/Backend/trust-cert.sh" >/dev/null
dotnet "$root/stubs/Backend/bin/Debug/net10.0/NIRSbrineLix.Backend.dll" >>"$NIRS_DATA_DIR/backend.log" 2>&1 &
backend=$!
trap 'kill $backend 2>/dev/null' EXIT
for _ in $(seq 100); do
  (exec 3<>/dev/tcp/127.0.0.1/5001) 2>/dev/null && break
  kill -0 $backend 2>/dev/null || { echo "backend did not start, see $NIRS_DATA_DIR/backend.log" >&2; exit 1; }
  sleep 0.2
done
dotnet "$root/stubs/Host/bin/Debug/net10.0/NIRS_brineLix_Mobile.Host.dll"
