#!/usr/bin/env bash
# Builds the site, stubs and tests, then for each project that tests name ([Trait("Project", "P947")]) starts the site
# on that project (start.sh, database made anew from db/), runs that project's tests against it and stops it.
# ./test.sh [P10 P947 ...]   (default: every project the tests name)
set -uo pipefail
cd "$(dirname "$0")"
dotnet build tests/Tests.csproj -nologo -v q || exit 1
mkdir -p run
projects=${*:-$(grep -rhoE 'Trait\("Project", "P[0-9]+"\)' tests | grep -oE 'P[0-9]+' | sort -u)}
rc=0; passed=0; failed=0
for p in $projects; do
  WELRAVIA_FRESH_DB=1 ./start.sh "$p" > "run/start-$p.log" 2>&1 &
  site=$!
  for i in $(seq 1 90); do [ "$(curl -s -o /dev/null -w "%{http_code}" http://127.0.0.1:8080/global/login.aspx)" = 200 ] && break; sleep 1; done
  dotnet test tests/Tests.csproj --no-build -nologo --filter "Project=$p" --logger "console;verbosity=normal" | tee run/test.log
  [ "${PIPESTATUS[0]}" = 0 ] || rc=1
  n=$(grep -oE '^ +Passed: +[0-9]+' run/test.log | grep -oE '[0-9]+' | tail -1); passed=$((passed + ${n:-0}))
  n=$(grep -oE '^ +Failed: +[0-9]+' run/test.log | grep -oE '[0-9]+' | tail -1); failed=$((failed + ${n:-0}))
  kill $site 2>/dev/null; wait $site 2>/dev/null
done
echo "$passed passed, $failed failed"
exit $rc
