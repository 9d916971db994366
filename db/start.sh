#!/usr/bin/env bash
# Starts this project's own MariaDB (data in .db/, 127.0.0.1:3307; the tests' one with
# "db/start.sh 3308 .db-test") when it is not up, creates the app's user and loads schema.sql and
# seed.sql on a new data folder. Running it again does no harm.
set -e
cd "$(dirname "$0")/.."
port=${1:-3307}
data="$PWD/${2:-.db}"
client() { mariadb --protocol=socket --socket="$data/mysqld.sock" -uroot "$@"; }
if client -e "SELECT 1" >/dev/null 2>&1; then exit 0; fi
fresh=false
if [ ! -f "$data/loaded" ]; then
    rm -rf "$data" && mkdir -p "$data"
    mariadb-install-db --no-defaults --datadir="$data/data" --auth-root-authentication-method=socket --user=root >/dev/null
    fresh=true
fi
mariadbd --no-defaults --user=root --datadir="$data/data" --socket="$data/mysqld.sock" --pid-file="$data/mysqld.pid" \
    --port=$port --bind-address=127.0.0.1 --log-error="$data/error.log" >/dev/null 2>&1 &
for _ in $(seq 60); do client -e "SELECT 1" >/dev/null 2>&1 && break; sleep 0.5; done
if $fresh; then
    client < db/schema.sql
    client < db/seed.sql
    client -e "CREATE USER IF NOT EXISTS 'payroll'@'127.0.0.1' IDENTIFIED BY 'payroll';
        GRANT ALL ON pis.* TO 'payroll'@'127.0.0.1'; GRANT ALL ON dts.* TO 'payroll'@'127.0.0.1';
        GRANT ALL ON dohdtr.* TO 'payroll'@'127.0.0.1'; GRANT ALL ON payroll.* TO 'payroll'@'127.0.0.1';
        GRANT ALL ON lorvarix.* TO 'payroll'@'127.0.0.1';"
    touch "$data/loaded"
fi
