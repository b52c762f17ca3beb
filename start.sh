#!/bin/bash
# Builds and starts the program: MariaDB, the databases, Xvfb, the SQL Server stand-in and the
# web host. Stops with Ctrl+C.
cd "$(dirname "$0")" && source scripts/services.sh
build && start_mariadb && load_db || exit 1
trap stop_services EXIT
trap exit INT TERM
start_services || { cat "$RUN"/*.log; exit 1; }
echo "iERP runs at http://127.0.0.1:8080/"
wait
