#!/bin/sh
# Starts the console (bin/ESEC.exe) under Mono, with the SQL Server stand-in the default database
# settings name (127.0.0.1,14330, sa/Security1; databases in bin/Data/Databases/, shared with
# 003_EsecService/esecservice.sh). The build puts the install folder in place:
# the pages' assemblies, crmiini.xml, branding.xml, the string tables and the default data
# folder (bin/Data/) beside ESEC.exe. With no display the console runs under Xvfb.
# Usage: 002_ESEC/esec.sh [--no-build]
set -e
root=$(cd "$(dirname "$0")/.." && pwd)
if [ "$1" != "--no-build" ]; then
    dotnet build "$root/Security.sln" -nologo -v q
fi
cd "$root/bin"
export MONO_IOMAP=all
mkdir -p Data/Databases Logs
# the SQL Server stand-in, unless one runs already
if [ ! -f Data/Databases/SqlServer.pid ] || ! kill -0 "$(cat Data/Databases/SqlServer.pid)" 2>/dev/null; then
    nohup mono SqlServer.exe 14330 Data/Databases sa Security1 >Logs/SqlServer.log 2>&1 &
    echo $! >Data/Databases/SqlServer.pid
fi
if [ -n "$DISPLAY" ]; then
    exec mono ESEC.exe
else
    exec xvfb-run -a -s "-screen 0 1280x1024x24" mono ESEC.exe
fi
