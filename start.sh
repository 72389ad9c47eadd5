#!/bin/bash
# Builds, starts the Talvenia server stand-in (stubs/TalveniaServer, 127.0.0.1:8731) and then the program
# (Talvenia.exe, with any arguments given here); the server stops when the program ends.
set -e
cd "$(dirname "$0")"
dotnet build Talvenia.slnx -nologo -v q
export MONO_IOMAP=all
mono stubs/TalveniaServer/bin/Debug/net48/TalveniaServer.exe &
server=$!
trap 'kill $server' EXIT
for i in $(seq 50); do (echo > /dev/tcp/127.0.0.1/8731) 2>/dev/null && break; sleep 0.2; done
mono bin/Debug/net48/Talvenia.exe "$@"
