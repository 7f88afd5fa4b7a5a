#!/usr/bin/env bash
# Builds MiteNia and runs its tests against a MariaDB server on 127.0.0.1:3306,
# installing and starting the server first where it is missing or stopped.
set -euo pipefail
cd "$(dirname "$0")"

if ! command -v mariadbd >/dev/null 2>&1; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mariadb-server >/dev/null
fi

if ! mariadb-admin ping >/dev/null 2>&1; then
  mkdir -p /run/mysqld
  chown mysql:mysql /run/mysqld
  (mysqld_safe --bind-address=127.0.0.1 --port=3306 >/dev/null 2>&1 &)
  for _ in $(seq 60); do
    mariadb-admin ping >/dev/null 2>&1 && break
    sleep 1
  done
fi

mariadb <<'SQL'
CREATE USER IF NOT EXISTS 'mitenia'@'127.0.0.1' IDENTIFIED BY 'mitenia';
CREATE USER IF NOT EXISTS 'mitenia'@'localhost' IDENTIFIED BY 'mitenia';
GRANT ALL PRIVILEGES ON *.* TO 'mitenia'@'127.0.0.1' WITH GRANT OPTION;
GRANT ALL PRIVILEGES ON *.* TO 'mitenia'@'localhost' WITH GRANT OPTION;
FLUSH PRIVILEGES;
SQL

dotnet test MiteNia.sln
