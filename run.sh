#!/usr/bin/env bash
# Starts Chosa as a user runs it here: builds it, starts the SkyView stand-in (stubs/skyview) on 127.0.0.1,
# runs the program through it with MONO_IOMAP=all, and stops the stand-in when the program ends.
set -e
cd "$(dirname "$0")"
dotnet build src/chosa.csproj -nologo -v q
dotnet build stubs/skyview/skyview.csproj -nologo -v q
port=${SKYVIEW_PORT:-8642}
mono stubs/skyview/bin/Debug/net48/skyview.exe "$port" src/objects &
skyview=$!
trap 'kill $skyview' EXIT
# The browser stand-in (stubs/browser) where Program > Download CAB looks for Internet Explorer, under MONO_IOMAP=all
# the desktop's and the Pocket PC's; where that cannot be written, Chosa starts without it.
for folder in "/program files/internet explorer" /windows; do
	mkdir -p "$folder" 2>/dev/null && cp stubs/browser/iexplore.exe "$folder/" 2>/dev/null || true
done
sleep 1
MONO_IOMAP=all http_proxy=http://127.0.0.1:$port mono src/bin/Debug/net48/chosa.exe "$@"
