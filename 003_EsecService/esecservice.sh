#!/bin/sh
# Starts the service (bin/EsecService.exe) under mono-service, in the background, with the SQL
# Server stand-in the default database settings name (127.0.0.1,14330, sa/Security1; databases
# in bin/Data/Databases/). The build puts the install folder in place: the service, its
# plug-ins, crmiini.xml and the default data folder (bin/Data/). The service's log is in bin/Logs/.
# Usage: 003_EsecService/esecservice.sh [--no-build]   start
#        003_EsecService/esecservice.sh stop            stop the service (OnStop) and the stand-in
set -e
root=$(cd "$(dirname "$0")/.." && pwd)
bin="$root/bin"
lock="$bin/EsecService.lock"
sqlpid="$bin/Data/Databases/SqlServer.pid"

if [ "$1" = "stop" ]; then
    if [ -f "$lock" ]; then
        pid=$(cat "$lock")
        kill "$pid" 2>/dev/null || true
        while kill -0 "$pid" 2>/dev/null; do sleep 1; done
        rm -f "$lock"
    fi
    if [ -f "$sqlpid" ]; then
        kill "$(cat "$sqlpid")" 2>/dev/null || true
        rm -f "$sqlpid"
    fi
    exit 0
fi

if [ "$1" != "--no-build" ]; then
    dotnet build "$root/Security.sln" -nologo -v q
fi
export MONO_IOMAP=all
mkdir -p "$bin/Data/Databases" "$bin/Logs"

# the SQL Server stand-in, unless one runs already
if [ ! -f "$sqlpid" ] || ! kill -0 "$(cat "$sqlpid")" 2>/dev/null; then
    nohup mono "$bin/SqlServer.exe" 14330 "$bin/Data/Databases" sa Security1 >"$bin/Logs/SqlServer.log" 2>&1 &
    echo $! >"$sqlpid"
fi

mono-service -l:"$lock" -d:"$bin" "$bin/EsecService.exe"
echo "EsecService started (lock file $lock); stop it with: $0 stop (or kill \$(cat $lock))"
