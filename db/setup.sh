#!/usr/bin/env bash
# Installs MariaDB when missing, starts it, creates the database and its user and loads the schema
# and seed rows. Running it again changes nothing. Usage: bash db/setup.sh [database]
set -e
cd "$(dirname "$0")"
DB="${1:-lanvafen}"
if ! command -v mysqld >/dev/null 2>&1; then
  apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mariadb-server >/dev/null
fi
if ! mysqladmin ping --silent >/dev/null 2>&1; then
  service mariadb start >/dev/null 2>&1 || service mysql start >/dev/null 2>&1 || (mysqld_safe >/dev/null 2>&1 &)
  for _ in $(seq 60); do mysqladmin ping --silent >/dev/null 2>&1 && break; sleep 1; done
fi
mysql -uroot <<SQL
CREATE DATABASE IF NOT EXISTS \`$DB\` CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
CREATE USER IF NOT EXISTS 'lanvafen'@'localhost' IDENTIFIED BY 'lanvafen';
CREATE USER IF NOT EXISTS 'lanvafen'@'127.0.0.1' IDENTIFIED BY 'lanvafen';
GRANT ALL ON \`lanvafen%\`.* TO 'lanvafen'@'localhost';
GRANT ALL ON \`lanvafen%\`.* TO 'lanvafen'@'127.0.0.1';
SQL
mysql -uroot --default-character-set=utf8mb4 "$DB" < schema.sql
mysql -uroot --default-character-set=utf8mb4 "$DB" < seed.sql
echo "database $DB ready"
