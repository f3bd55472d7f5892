#!/bin/bash
# Builds the program, starts the back-end replacement (stubs/ApiServer) on 127.0.0.1:5080 and then
# the program. Without a display it runs inside xvfb-run.
set -e
cd "$(dirname "$0")"
stubs/cups/start-cups.sh
dotnet build IxroVio.slnx -v q -nologo
mono stubs/ApiServer/bin/Debug/net48/ApiServer.exe 5080 &
API_PID=$!
trap 'kill $API_PID' EXIT
sleep 2
if [ -n "$DISPLAY" ]; then
  mono 004_IxroVio/bin/Debug/net48/IxroVio.exe
else
  xvfb-run -a mono 004_IxroVio/bin/Debug/net48/IxroVio.exe
fi
