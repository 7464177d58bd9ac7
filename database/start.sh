#!/usr/bin/env bash
# Starts the project's private MariaDB (127.0.0.1:3307, data in .db/) unless one answers there,
# then drops and recreates the database melranex and loads common.sql, survey.sql and dashboard.sql.
set -euo pipefail
cd "$(dirname "$0")/.."
db="$PWD/.db"
client() { mariadb --no-defaults --protocol=tcp -h 127.0.0.1 -P 3307 -u root "$@"; }

if [ ! -d "$db/data/mysql" ]; then
  mkdir -p "$db/data"
  mariadb-install-db --no-defaults --datadir="$db/data" --user="$(id -un)" \
    --auth-root-authentication-method=normal >"$db/install.log" 2>&1
fi
if ! client -e 'SELECT 1' >/dev/null 2>&1; then
  mariadbd --no-defaults --datadir="$db/data" --socket="$db/mariadbd.sock" --pid-file="$db/mariadbd.pid" \
    --bind-address=127.0.0.1 --port=3307 --user="$(id -un)" >"$db/mariadbd.log" 2>&1 &
  for _ in $(seq 60); do
    client -e 'SELECT 1' >/dev/null 2>&1 && break
    sleep 1
  done
fi
client -e 'SELECT 1' >/dev/null || { cat "$db/mariadbd.log" >&2; exit 1; }

client -e 'DROP DATABASE IF EXISTS melranex; CREATE DATABASE melranex'
for f in common survey dashboard; do
  if [ -f "database/$f.sql" ]; then client melranex < "database/$f.sql"; fi
done
