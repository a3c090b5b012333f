#!/usr/bin/env bash
# Starts the stand-ins in the background (ERP service on localhost:${ERP_STUB_PORT:-8085}, web
# application's mail call on localhost:80) and loads the web application's rows (webapp-seed.sql).
# Output and the recorded mail calls go to stubs/stubs.log and stubs/mail-calls.log.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
dotnet build -v q -nologo "$here/Stubs.csproj" >/dev/null
mariadb -uroot < "$here/webapp-seed.sql"
pkill -f 'bin/Debug/net10.0/Stubs' 2>/dev/null || true
cd "$here"; nohup dotnet bin/Debug/net10.0/Stubs.dll > stubs.log 2>&1 &
for i in $(seq 50); do
  curl -s -o /dev/null -u x:y "http://localhost:${ERP_STUB_PORT:-8085}/serial_lots/list/496396.xml" && exit 0
  sleep 0.2
done
echo "stand-ins did not start, see $here/stubs.log" >&2; exit 1
