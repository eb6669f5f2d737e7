#!/usr/bin/env bash
# Installs MariaDB when it is missing, starts it, creates the database and user that
# src/appsettings.json names, and loads db/schema.sql. Safe to run again.
set -euo pipefail
cd "$(dirname "$0")"
if [ ! -x /usr/sbin/mariadbd ]; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y mariadb-server
fi
if ! mariadb-admin ping >/dev/null 2>&1; then
  /etc/init.d/mariadb start
fi
mariadb <<'SQL'
CREATE DATABASE IF NOT EXISTS garriria CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS 'garriria'@'localhost' IDENTIFIED BY 'garriria';
GRANT ALL PRIVILEGES ON garriria.* TO 'garriria'@'localhost';
SQL
mariadb garriria < schema.sql
