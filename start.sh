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
mono "$part/src/bin/Debug/net48/$name.exe"
