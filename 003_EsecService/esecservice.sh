#!/bin/sh
# Starts the service (bin/EsecService.exe) under mono-service, in the background, with the SQL
# Server stand-in the default database settings name (127.0.0.1,14330, sa/Security1; databases
# in bin/Data/Databases/). The build puts the install folder in place: the service, its
# plug-ins, crmiini.xml and the default data folder (bin/Data/). The service's log is in bin/Logs/.
# With no display the service runs under Xvfb, so that the tools it starts (update.exe) can open
# their forms.
# Usage: 003_EsecService/esecservice.sh [--no-build]   start
#        003_EsecService/esecservice.sh stop            stop the service (OnStop), the stand-in and Xvfb
set -e
root=$(cd "$(dirname "$0")/.." && pwd)
bin="$root/bin"
lock="$bin/EsecService.lock"
sqlpid="$bin/Data/Databases/SqlServer.pid"
xvfbpid="$bin/Logs/Xvfb.pid"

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
    if [ -f "$xvfbpid" ]; then
        kill "$(cat "$xvfbpid")" 2>/dev/null || true
        rm -f "$xvfbpid"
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

# a display for the service, unless one is set: Xvfb on the first free display number
if [ -z "$DISPLAY" ]; then
    rm -f "$bin/Logs/Xvfb.display"
    nohup Xvfb -displayfd 3 -screen 0 1280x1024x24 3>"$bin/Logs/Xvfb.display" >"$bin/Logs/Xvfb.log" 2>&1 &
    echo $! >"$xvfbpid"
    while [ ! -s "$bin/Logs/Xvfb.display" ] && kill -0 "$(cat "$xvfbpid")" 2>/dev/null; do sleep 1; done
    export DISPLAY=":$(cat "$bin/Logs/Xvfb.display")"
fi

mono-service -l:"$lock" -d:"$bin" "$bin/EsecService.exe"
echo "EsecService started (lock file $lock); stop it with: $0 stop (or kill \$(cat $lock))"
