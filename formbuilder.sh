#!/usr/bin/env bash
# Builds and starts FormBuilder under Mono (in a virtual X display when there is none),
# with CUPS and its cups-pdf queue running as the default printer.
set -e
cd "$(dirname "$0")"
dotnet build FormBuilder/FormBuilder.csproj -nologo -v q
bash ./start-printer.sh
if [ -n "${DISPLAY:-}" ]; then
  exec mono FormBuilder/bin/Debug/net48/FormBuilder.exe
else
  exec xvfb-run -a mono FormBuilder/bin/Debug/net48/FormBuilder.exe
fi
