#!/usr/bin/env bash
# Builds the user32 stand-in and SaaS.sln, then runs every part's tests on an X display.
set -e
cd "$(dirname "$0")"
source ./env.sh
trap stop_xvfb EXIT
dotnet build SaaS.sln
# One test project at a time: the UI tests share one display, pointer and clipboard.
dotnet test SaaS.sln --no-build -m:1
