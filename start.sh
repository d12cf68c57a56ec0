#!/usr/bin/env bash
# Usage: ./start.sh <part folder>   Builds that part and runs it under Mono with the stand-ins.
set -e
cd "$(dirname "$0")"
part="${1%/}"
project=$(ls "$part"/src/*.csproj 2>/dev/null | head -n 1)
[ -n "$project" ] || { echo "usage: ./start.sh <part folder, e.g. 006_SaaSOfficialWebSiteRuler>" >&2; exit 2; }
source ./env.sh
trap stop_xvfb EXIT
dotnet build "$project"
name=$(basename "$project" .csproj)
if [ "$(basename "$part")" = 005_SaaSOfficialWebSiteScreenshot ]; then
    # The OCR stand-in on a free local port, and the built exe's config pointed at it.
    port=$(python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')
    python3 stubs/ocr-server/server.py "$port" &
    OCR_PID=$!
    trap 'stop_xvfb; kill $OCR_PID 2>/dev/null' EXIT
    sed -i "s#<value>http://[^<]*/ocr/file</value>#<value>http://127.0.0.1:$port/ocr/file</value>#" "$part/src/bin/Debug/net48/$name.exe.config"
fi
mono "$part/src/bin/Debug/net48/$name.exe"
