#!/usr/bin/env bash
# Stands in for the backend's public certificate: makes a self-signed one for localhost/127.0.0.1 (once) in
# /usr/local/share/nirsbrinelix, where the backend stand-in loads it, and adds it to the machine's trust store
# (needs root), so the app's HttpClient trusts https://localhost:<port> without any check being turned off.
set -euo pipefail
dir=/usr/local/share/nirsbrinelix
mkdir -p "$dir"
if [ ! -s "$dir/localhost.crt" ] || [ ! -s "$dir/localhost.key" ]; then
  openssl req -x509 -newkey rsa:2048 -sha256 -days 825 -nodes -subj "/CN=localhost" \
    -addext "subjectAltName=DNS:localhost,IP:127.0.0.1" -addext "basicConstraints=critical,CA:TRUE" \
    -addext "keyUsage=critical,digitalSignature,keyEncipherment,keyCertSign" -addext "extendedKeyUsage=serverAuth" \
    -keyout "$dir/localhost.key" -out "$dir/localhost.crt" 2>/dev/null
  chmod 644 "$dir/localhost.key"
fi
cp "$dir/localhost.crt" /usr/local/share/ca-certificates/nirsbrinelix-backend.crt
update-ca-certificates >/dev/null 2>&1
echo "$dir/localhost.crt"
