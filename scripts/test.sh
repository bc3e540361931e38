#!/bin/bash
# Builds the solution, starts the service as scripts/start.sh does, on free ports and with its data in a temporary
# folder, runs the tests against it, stops what it started and exits with the tests' status.
ROOT="$(cd "$(dirname "$0")/.." && pwd)"
cd "$ROOT"
dotnet build Backend.sln -nologo -v q || exit 1
RUN=$(mktemp -d)
read -r PORT TDS_PORT DB_PORT FCGI_PORT < <(python3 -c '
import socket
s = [socket.socket() for _ in range(4)]
for x in s: x.bind(("127.0.0.1", 0))
print(*[x.getsockname()[1] for x in s])')
export PORT TDS_PORT DB_PORT FCGI_PORT DATA="$RUN/data" MAIL_DIR="$RUN/mail" NO_BUILD=1
bash scripts/start.sh > "$RUN/start.log" 2>&1 &
START=$!
for _ in $(seq 1 300); do
  grep -q "Service on" "$RUN/start.log" && curl -sf -o /dev/null "http://127.0.0.1:$PORT/api/Campaign/0" && break
  kill -0 $START 2>/dev/null || break
  sleep 1
done
if ! curl -sf -o /dev/null "http://127.0.0.1:$PORT/api/Campaign/0"; then
  echo "The service did not start:"; cat "$RUN/start.log" "$DATA"/*.log; kill $START; wait $START; exit 1
fi
BACKEND_URL="http://127.0.0.1:$PORT/" DB_SOCKET="$DATA/mysql.sock" dotnet test tests/Backend.Tests --no-build
STATUS=$?
kill $START; wait $START
rm -rf "$RUN"
exit $STATUS
