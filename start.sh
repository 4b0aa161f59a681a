#!/usr/bin/env bash
# Builds SmartBudget, starts the stand-in application server on 127.0.0.1:1714 (the address the shipped
# SmartBudget.exe.config names) and then the program; under xvfb-run when there is no display.
# The user's settings and cache go to $APPDATA/SBD (APPDATA defaults to ~/.local/share/SmartBudget),
# the server keeps its data in $APPDATA/server.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build SmartBudget.sln -c Release -v q -nologo
export APPDATA="${APPDATA:-$HOME/.local/share/SmartBudget}" MONO_IOMAP=all
mkdir -p "$APPDATA"
mono stubs/SyroNixServer/bin/Release/SyroNixServer.exe 1714 "$APPDATA/server" < /dev/null &
SERVER=$!
trap 'kill $SERVER' EXIT
sleep 1
cd VALSANO.Web.SmartBudget/bin/Release
if [ -n "${DISPLAY:-}" ]; then mono SmartBudget.exe; else xvfb-run -a mono SmartBudget.exe; fi
