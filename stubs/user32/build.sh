#!/usr/bin/env bash
# Builds the user32.dll stand-in as libuser32.so beside its source.
set -e
cd "$(dirname "$0")"
if [ ! -f libuser32.so ] || [ user32.c -nt libuser32.so ]; then
    gcc -shared -fPIC -O2 -Wall -o libuser32.so user32.c -lX11 -lXfixes -lXtst -lpthread
fi
