#!/usr/bin/env bash
# Starts the SQL Server stand-in (stubs/) with a fresh database, runs the example against it, stops the stand-in.
cd "$(dirname "$0")/.." || exit 1
log=$(mktemp)
mono stubs/SqlServerStandIn/bin/Debug/net48/SqlServerStandIn.exe --port 14330 --schema DotBBS.Data/DotBBS.sql > "$log" 2>&1 &
server=$!
trap 'kill $server 2>/dev/null; rm -f "$log"' EXIT
for i in $(seq 100); do grep -q listening "$log" && break; kill -0 $server 2>/dev/null || { cat "$log"; exit 1; }; sleep 0.1; done
mono example/bin/Debug/net48/DotBBS.Example.exe
