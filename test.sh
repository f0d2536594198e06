#!/usr/bin/env bash
# Builds the site, stubs and tests, starts the site (start.sh) for a project, runs the tests against it, stops it.
# ./test.sh [P10]
set -uo pipefail
cd "$(dirname "$0")"
dotnet build tests/Tests.csproj -nologo -v q || exit 1
mkdir -p run
WELRAVIA_FRESH_DB=1 ./start.sh "${1:-P10}" > run/start.log 2>&1 &
site=$!
trap 'kill $site 2>/dev/null; wait $site 2>/dev/null' EXIT
for i in $(seq 1 60); do
  curl -s -o /dev/null http://127.0.0.1:8080/ && break
  sleep 1
done
dotnet test tests/Tests.csproj --no-build -nologo --logger "console;verbosity=normal" | tee run/test.log
rc=${PIPESTATUS[0]}
passed=$(grep -oE '^ +Passed: +[0-9]+' run/test.log | grep -oE '[0-9]+' | tail -1)
failed=$(grep -oE '^ +Failed: +[0-9]+' run/test.log | grep -oE '[0-9]+' | tail -1)
echo "${passed:-0} passed, ${failed:-0} failed"
exit $rc
