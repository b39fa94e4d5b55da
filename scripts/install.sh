#!/usr/bin/env bash
# Installs the Debian packages that BralaNex needs here, when they are missing: Mono to run it,
# MariaDB with its ODBC driver for the database, Xvfb for a display.
set -euo pipefail
pkgs="mono-complete mariadb-server odbc-mariadb unixodbc xvfb"
missing=$(for p in $pkgs; do dpkg -s "$p" >/dev/null 2>&1 || echo "$p"; done)
if [ -n "$missing" ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing >/dev/null
fi
