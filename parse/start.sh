#!/usr/bin/env bash
# Installs what is missing and starts PostgreSQL and parse-server, both on 127.0.0.1 only. Idempotent:
# what is already installed or running is left as it is.
# Usage: parse/start.sh [PORT] [DATABASE]   (defaults: 1337 parse; the tests use their own port and database)
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
port=${1:-1337}
db=${2:-parse}
as_root() { if [ "$(id -u)" = 0 ]; then "$@"; else sudo "$@"; fi; }

if ! ls /usr/lib/postgresql/*/bin/postgres >/dev/null 2>&1; then
  as_root apt-get update
  as_root env DEBIAN_FRONTEND=noninteractive apt-get install -y postgresql
fi
version=$(ls /usr/lib/postgresql | sort -n | tail -n 1)
pg_lsclusters -h | grep -q "^$version main" || as_root pg_createcluster "$version" main
pg_lsclusters -h | grep -q "^$version main .*online" ||
  as_root pg_ctlcluster "$version" main start -o "-c listen_addresses=127.0.0.1"
sql() { as_root su postgres -c "psql -q -tAc \"$1\""; }
[ "$(sql "SELECT 1 FROM pg_roles WHERE rolname='parse'")" = 1 ] || sql "CREATE ROLE parse LOGIN PASSWORD 'parse';"
[ "$(sql "SELECT 1 FROM pg_database WHERE datname='$db'")" = 1 ] || sql "CREATE DATABASE $db OWNER parse;"

[ -x "$here/node_modules/.bin/parse-server" ] || (cd "$here" && npm install --no-audit --no-fund)

url=http://127.0.0.1:$port/parse
if ! curl -sf "$url/health" >/dev/null; then
  (cd "$here" && nohup node_modules/.bin/parse-server --host 127.0.0.1 --port "$port" --mountPath /parse \
    --appId APP --masterKey KEY --databaseURI "postgres://parse:parse@127.0.0.1:5432/$db" \
    --serverURL "$url" --allowClientClassCreation true >"parse-server-$port.log" 2>&1 &)
  for _ in $(seq 1 60); do curl -sf "$url/health" >/dev/null && break; sleep 1; done
fi
curl -sf "$url/health" >/dev/null || { echo "parse-server did not start; see parse/parse-server-$port.log" >&2; exit 1; }
echo "parse-server ready at $url"
