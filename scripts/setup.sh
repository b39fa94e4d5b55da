#!/usr/bin/env bash
# Prepares this machine for BralaNex: MariaDB as the Windows MySQL server the program was written
# for (table names case-insensitive), its databases and user, the ODBC DSNs in /etc/odbc.ini, and
# the same DSNs in Mono's registry, where the settings screen lists them. Safe to run again.
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)

cat > /etc/mysql/mariadb.conf.d/99-bralanex.cnf <<'CNF'
[mysqld]
lower_case_table_names = 1
CNF
if ! mariadb-admin ping >/dev/null 2>&1; then
    service mariadb start >/dev/null
elif [ "$(mariadb -N -e 'SELECT @@lower_case_table_names')" != 1 ]; then
    service mariadb restart >/dev/null
fi

mariadb <<'SQL'
CREATE DATABASE IF NOT EXISTS psrh;
CREATE DATABASE IF NOT EXISTS psrh_hist;
CREATE DATABASE IF NOT EXISTS psglobal;
CREATE DATABASE IF NOT EXISTS psvalidaciones;
CREATE USER IF NOT EXISTS 'bralanex'@'localhost' IDENTIFIED BY 'bralanex';
GRANT ALL ON `psrh%`.* TO 'bralanex'@'localhost';
GRANT ALL ON psglobal.* TO 'bralanex'@'localhost';
GRANT ALL ON psvalidaciones.* TO 'bralanex'@'localhost';
SQL
mariadb psglobal < "$root/stubs/globaldb.sql"
mariadb psvalidaciones < "$root/stubs/PSValidacionesCFDi/catalog.sql"

# The program recognises MySQL DSNs by a driver file named myodbc*: the MariaDB driver under
# that name.
driver=/usr/lib/x86_64-linux-gnu/odbc/myodbc-mariadb.so
ln -sf libmaodbc.so "$driver"
odbcinst -i -d -r >/dev/null <<INI
[MySQL ODBC]
Driver = $driver
INI
# As on Windows, an empty DSN names no data source (unixODBC would take the first one).
touch /etc/odbc.ini
if ! grep -q '^\[Default\]' /etc/odbc.ini; then
    { printf '[Default]\nDriver = none\n\n'; cat /etc/odbc.ini; } > /etc/odbc.ini.new && mv /etc/odbc.ini.new /etc/odbc.ini
fi
dsns="psrh psrh_hist psrh_test psglobal psvalidaciones"
for dsn in $dsns; do
    odbcinst -i -s -l -r >/dev/null <<INI
[$dsn]
Driver = MySQL ODBC
Server = localhost
Database = $dsn
User = bralanex
Password = bralanex
Charset = utf8mb4
INI
done

# Mono keeps HKEY_CURRENT_USER under ~/.mono/registry; Windows stores the driver path there.
csharp -e "
foreach (var dsn in \"$dsns\".Split(' ')) {
    var k = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@\"Software\ODBC\ODBC.INI\\\" + dsn);
    k.SetValue(\"Driver\", \"$driver\".Replace('/', '\\\\'));
    k.Close();
    Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@\"Software\ODBC\ODBC.INI\ODBC Data Sources\").SetValue(dsn, \"MySQL ODBC\");
}" >/dev/null
