#!/bin/bash
# Builds, starts the Talvenia server stand-in (stubs/TalveniaServer, 127.0.0.1:8731) and then the program
# (Talvenia.exe, with any arguments given here); the server stops when the program ends.
set -e
cd "$(dirname "$0")"
dotnet build Talvenia.slnx -nologo -v q
export MONO_IOMAP=all
log=$(mktemp)
mono stubs/TalveniaServer/bin/Debug/net48/TalveniaServer.exe > "$log" 2>&1 &
server=$!
trap 'kill $server 2>/dev/null; sed -n "/listening/!p" "$log"; rm -f "$log"' EXIT
until grep -q "listening" "$log"; do
    kill -0 $server 2>/dev/null || { echo "The server stand-in did not start:" >&2; cat "$log" >&2; exit 1; }
    sleep 0.2
done
mono bin/Debug/net48/Talvenia.exe "$@"
