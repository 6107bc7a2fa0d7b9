#!/usr/bin/env bash
# Stand-in for SQL Server: starts PostgreSQL 15 on 127.0.0.1 and creates the databases RESTAURANT and FLAP from the scripts beside this file
# where they are missing; databases that exist keep their rows. `start.sh fresh` (the tests) drops and recreates them.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
fresh=${1:-}
port=${SQLSTANDIN_PORT:-55433}
data=${SQLSTANDIN_DATA:-/tmp/renlavia-pg}
bin=/usr/lib/postgresql/15/bin

if [ ! -x "$bin/pg_ctl" ] || [ ! -f /usr/share/postgresql/15/extension/unaccent.control ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq --no-install-recommends postgresql-15 >/dev/null
fi

# the server runs as the postgres user (as root: through runuser)
as=()
if [ "$(id -u)" = 0 ]; then as=(runuser -u postgres --); fi
if ! "${as[@]}" "$bin/pg_ctl" -D "$data" status >/dev/null 2>&1; then
  if [ ! -f "$data/PG_VERSION" ]; then
    mkdir -p "$data"
    if [ "$(id -u)" = 0 ]; then chown postgres: "$data"; fi
    chmod 700 "$data"
    "${as[@]}" "$bin/initdb" -D "$data" -U postgres -A trust -E UTF8 --locale=C.UTF-8 --no-sync >/dev/null
  fi
  "${as[@]}" "$bin/pg_ctl" -D "$data" -l "$data/server.log" -w -s \
    -o "-p $port -k $data -c listen_addresses=127.0.0.1 -c fsync=off -c synchronous_commit=off -c full_page_writes=off" start
fi

psql() { PGOPTIONS="-c client_min_messages=warning" "$bin/psql" -h 127.0.0.1 -p "$port" -U postgres -X -q -v ON_ERROR_STOP=1 "$@"; }
psql -d postgres <<'SQL'
DO $$ BEGIN IF NOT EXISTS (SELECT FROM pg_roles WHERE rolname = 'sa') THEN CREATE ROLE sa SUPERUSER LOGIN; END IF; END $$;
SQL

# each database: the T-SQL emulation, its scripts, and their text in sqlstandin_names (the library reads names' spelling from it)
load() {
  local db=$1; shift
  if [ "$fresh" = fresh ]; then psql -d postgres -c "DROP DATABASE IF EXISTS \"$db\" WITH (FORCE)"; fi
  if [ -n "$(psql -d postgres -tAc "SELECT 1 FROM pg_database WHERE datname = '$db'")" ]; then return; fi
  psql -d postgres -c "CREATE DATABASE \"$db\""
  local args=(-d "$db" -f "$here/tsql.sql") f
  for f in "$@"; do args+=(-f "$f"); done
  {
    echo "CREATE TABLE sqlstandin_names (src text);"
    for f in "$@"; do printf '\\set src `cat %q`\nINSERT INTO sqlstandin_names VALUES (:'"'"'src'"'"');\n' "$f"; done
  } | psql "${args[@]}" -f -
}
load RESTAURANT "$here/restaurant.sql" "$here/minetra.sql"
load FLAP "$here/flap.sql"
# master (PostgreSQL's own database) lists the databases through sys.databases
psql -d postgres -f "$here/tsql.sql"
