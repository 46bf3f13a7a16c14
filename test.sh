#!/usr/bin/env bash
# Starts the page with ./run.sh, loads the test rows and runs the tests against http://127.0.0.1:8080/
set -euo pipefail
cd "$(dirname "$0")"
./run.sh
mysql inventory < tests/data.sql
dotnet test tests/MaterialListDataXML.Tests.csproj
