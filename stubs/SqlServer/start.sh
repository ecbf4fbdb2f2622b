#!/usr/bin/env bash
# Starts the SQL Server stand-in in the background (it must be built): start.sh [port] [dbfile]
# A missing dbfile is made from the repo's db/schema*.sql and db/data*.sql (and made again after
# they change). Writes dbfile.pid and returns once the port answers; the log goes to dbfile.log.
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
port="${1:-14330}"
db="${2:-$here/bin/site.db}"
mkdir -p "$(dirname "$db")"
db="$(cd "$(dirname "$db")" && pwd)/$(basename "$db")"
# A file made before a change to db/*.sql is made anew; the old one is kept as dbfile.old.
if [ -f "$db" ] && { [ ! -f "$db.built" ] || [ -n "$(find "$here/../../db" -name '*.sql' -newer "$db.built" | head -1)" ]; }; then
  if [ -f "$db.pid" ] && kill -0 "$(cat "$db.pid")" 2>/dev/null; then
    kill "$(cat "$db.pid")"
    for _ in $(seq 1 50); do kill -0 "$(cat "$db.pid")" 2>/dev/null || break; sleep 0.2; done
  fi
  mv -f "$db" "$db.old"
  rm -f "$db-wal" "$db-shm"
fi
if [ -f "$db.pid" ] && kill -0 "$(cat "$db.pid")" 2>/dev/null; then
  exit 0
fi
[ -f "$db" ] || touch "$db.built"
# Another stand-in on this port (e.g. another test run) is waited for, up to five minutes.
for _ in $(seq 1 1500); do
  (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null || break
  sleep 0.2
done
nohup mono "$here/bin/Debug/SqlServer.exe" --port "$port" --db "$db" --schema "$here/../../db" >"$db.log" 2>&1 &
echo $! >"$db.pid"
for _ in $(seq 1 300); do
  if (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; then
    sleep 0.3
    kill -0 "$(cat "$db.pid")" 2>/dev/null && exit 0
    cat "$db.log" >&2; exit 1
  fi
  if ! kill -0 "$(cat "$db.pid")" 2>/dev/null; then cat "$db.log" >&2; exit 1; fi
  sleep 0.2
done
echo "SqlServer stand-in did not answer on port $port" >&2
exit 1
