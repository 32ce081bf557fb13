#!/bin/sh
# Starts the console (bin/ESEC.exe) under Mono. The build puts the install folder in place:
# the pages' assemblies, crmiini.xml, branding.xml, the string tables and the default data
# folder (bin/Data/) beside ESEC.exe. With no display the console runs under Xvfb.
# Usage: 002_ESEC/esec.sh [--no-build]
set -e
root=$(cd "$(dirname "$0")/.." && pwd)
if [ "$1" != "--no-build" ]; then
    dotnet build "$root/Security.sln" -nologo -v q
    dotnet build "$root/002_ESEC/ESEC.csproj" -nologo -v q
fi
cd "$root/bin"
export MONO_IOMAP=all
if [ -n "$DISPLAY" ]; then
    exec mono ESEC.exe
else
    exec xvfb-run -a -s "-screen 0 1280x1024x24" mono ESEC.exe
fi
