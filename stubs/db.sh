#!/usr/bin/env bash
# Starts a local MariaDB if none runs, creates the database cn2405b and its user, and loads the
# page's tables and procedures (sql/CN2405B.sql) and the sample data (stubs/seed.sql). Running it
# again gives the same state.
set -euo pipefail
here=$(cd "$(dirname "$0")/.." && pwd)
if ! mysqladmin ping --silent >/dev/null 2>&1; then
    mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld
    [ -d /var/lib/mysql/mysql ] || mariadb-install-db --user=mysql --datadir=/var/lib/mysql >/dev/null
    (mysqld_safe --user=mysql >/dev/null 2>&1 &)
    for _ in $(seq 60); do mysqladmin ping --silent >/dev/null 2>&1 && break; sleep 1; done
fi
mysql -uroot <<'SQL'
DROP DATABASE IF EXISTS cn2405b;
CREATE DATABASE cn2405b CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
CREATE USER IF NOT EXISTS 'cn2405b'@'localhost' IDENTIFIED BY 'cn2405b';
CREATE USER IF NOT EXISTS 'cn2405b'@'127.0.0.1' IDENTIFIED BY 'cn2405b';
GRANT ALL PRIVILEGES ON cn2405b.* TO 'cn2405b'@'localhost';
GRANT ALL PRIVILEGES ON cn2405b.* TO 'cn2405b'@'127.0.0.1';
SQL
mysql -uroot --default-character-set=utf8mb4 cn2405b < "$here/sql/CN2405B.sql"
mysql -uroot --default-character-set=utf8mb4 cn2405b < "$here/stubs/seed.sql"
echo "db: cn2405b loaded"
