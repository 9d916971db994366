#!/usr/bin/env bash
# Builds every project and runs every test.
set -e
cd "$(dirname "$0")"
dotnet test Payroll.slnx
