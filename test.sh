#!/bin/bash
# Builds and runs the tests on fresh databases, with the services they need started and
# stopped afterwards.
cd "$(dirname "$0")" && source scripts/services.sh
build && dotnet build tests -v q -nologo || exit 1
start_mariadb && load_db fresh || exit 1
mariadb iERP < tests/fixtures.sql || exit 1
stop_services; trap stop_services EXIT; trap exit INT TERM
start_services || { cat "$RUN"/*.log; exit 1; }
mono tests/bin/xunit.console.exe tests/bin/iERP.Tests.dll -parallel none -noappdomain | tee "$RUN/tests.log"
status=${PIPESTATUS[0]}
summary=$(grep -o 'Total: [0-9]*, Errors: [0-9]*, Failed: [0-9]*' "$RUN/tests.log" | tr -dc '0-9 ' | tr -s ' ')
read total errors failed <<< "$summary"
echo "tests: $((total - errors - failed)) passed, $((errors + failed)) failed"
[ $status -ne 0 ] && tail -n 50 "$RUN/web.log" "$RUN/sqlserver.log"
exit $status
