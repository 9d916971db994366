#!/usr/bin/env bash
# Builds every project and runs every test: the web app's and the mod's with dotnet test, the
# Windows Forms programs' with the xunit console runner under mono in a virtual display.
set -e
cd "$(dirname "$0")"
# The tests' own MariaDB starts anew each run.
mariadb-admin --socket=.db-test/mysqld.sock -uroot shutdown 2>/dev/null || true
rm -rf .db-test
db/start.sh 3308 .db-test
trap 'mariadb-admin --socket=.db-test/mysqld.sock -uroot shutdown' EXIT
dotnet test Payroll.slnx
dotnet build tests/Desktop.Tests
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
MONO_IOMAP=all xvfb-run -a mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
    tests/Desktop.Tests/bin/Debug/net48/Desktop.Tests.dll -parallel none
