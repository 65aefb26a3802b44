#!/bin/bash
# Stand-in for a serial cable: a socat pty pair per NAME, program end /tmp/shinenet/NAME and
# device end /tmp/shinenet/NAME.dev. Usage: line.sh [NAME...]
# Prints the path of ptyserial.so (set LD_PRELOAD to it for Mono's SerialPort), then "NAME PID"
# for each line started; kill PID to take the line down.
set -e
dir=$(cd "$(dirname "$0")" && pwd)
so=$dir/ptyserial.so
if [ ! -f "$so" ]; then
    gcc -shared -fPIC -O2 -o "$so.$$" "$dir/ptyserial.c" -ldl
    mv "$so.$$" "$so"
fi
echo "$so"
mkdir -p /tmp/shinenet
for name in "$@"; do
    rm -f "/tmp/shinenet/$name" "/tmp/shinenet/$name.dev"
    socat "pty,raw,echo=0,link=/tmp/shinenet/$name" "pty,raw,echo=0,link=/tmp/shinenet/$name.dev" >/dev/null 2>&1 &
    pid=$!
    for i in $(seq 50); do
        [ -e "/tmp/shinenet/$name" ] && [ -e "/tmp/shinenet/$name.dev" ] && break
        sleep 0.1
    done
    echo "$name $pid"
done
