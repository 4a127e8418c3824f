#!/usr/bin/env bash
# Stand-in for the maker's two MySQL databases (licence and versions) on port 3380: installs what
# is missing (Mono, mono-service, MariaDB), starts a MariaDB server on 127.0.0.1:3380 with its data
# in a temporary folder, loads stubs/bazy.sql and points the host names that the code names at
# 127.0.0.1. It can run again without harm.
set -e
here=$(cd "$(dirname "$0")" && pwd)
data=${TMPDIR:-/tmp}/przeglady_kas_mariadb
socket=$data/mysqld.sock

need=""
for package in mono-devel mono-4.0-service mariadb-server; do
  dpkg -s "$package" >/dev/null 2>&1 || need="$need $package"
done
if [ -n "$need" ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $need >/dev/null
fi

for host in sql.licencje.example db.licencje.example sql.example; do
  grep -qE "^127\.0\.0\.1[[:space:]].*\b$host\b" /etc/hosts || echo "127.0.0.1 $host" >> /etc/hosts
done

if ! mariadb-admin --socket="$socket" ping >/dev/null 2>&1; then
  [ -d "$data/mysql" ] || mariadb-install-db --user=root --datadir="$data" >/dev/null
  mariadbd --user=root --datadir="$data" --socket="$socket" --pid-file="$data/mysqld.pid" \
    --port=3380 --bind-address=127.0.0.1 --skip-name-resolve >"$data/mysqld.log" 2>&1 &
  for i in $(seq 1 60); do
    mariadb-admin --socket="$socket" ping >/dev/null 2>&1 && break
    sleep 1
  done
fi

mariadb --socket="$socket" < "$here/bazy.sql"
echo "stubs: MariaDB na 127.0.0.1:3380"
