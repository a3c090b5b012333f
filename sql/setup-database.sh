#!/usr/bin/env bash
# Makes the service's databases ready on this machine; safe to run again.
# Installs MariaDB from Debian's packages when missing, starts it, lets root log in over TCP from
# localhost with the empty password, then loads sql/schema.sql. Also installs faketime, which the
# tests use to run the service at a set date and hour.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)

if ! command -v mariadbd >/dev/null 2>&1 || ! command -v faketime >/dev/null 2>&1; then
  apt-get update -q
  DEBIAN_FRONTEND=noninteractive apt-get install -y -q mariadb-server faketime
fi

if ! mariadb-admin ping --silent >/dev/null 2>&1; then
  service mariadb start
fi

mariadb -uroot <<'SQL'
ALTER USER 'root'@'localhost' IDENTIFIED VIA unix_socket OR mysql_native_password USING PASSWORD('');
CREATE USER IF NOT EXISTS 'root'@'127.0.0.1' IDENTIFIED BY '';
CREATE USER IF NOT EXISTS 'root'@'::1' IDENTIFIED BY '';
GRANT ALL PRIVILEGES ON *.* TO 'root'@'127.0.0.1' WITH GRANT OPTION;
GRANT ALL PRIVILEGES ON *.* TO 'root'@'::1' WITH GRANT OPTION;
FLUSH PRIVILEGES;
SQL

mariadb -uroot < "$here/schema.sql"
