# Functions shared by start.sh and test.sh: build, database, stand-ins, web host.
# Sourced from the repository root.
ROOT=$(pwd)
RUN=${RUN:-/tmp/ierp-run}
mkdir -p "$RUN"
export MONO_IOMAP=all DISPLAY=${DISPLAY:-:99}

build() {
    dotnet build stubs/SqlServer -c Release -v q -nologo || return 1
    dotnet build stubs/WebServer -c Release -v q -nologo || return 1
    dotnet build iERP.csproj -v q -nologo || return 1
    cp stubs/WebServer/bin/WebServer.exe bin/
}

wait_port() {
    for i in $(seq 1 120); do
        (echo > /dev/tcp/127.0.0.1/$1) 2>/dev/null && return 0
        sleep 0.5
    done
    echo "nothing answers on port $1" >&2; return 1
}

start_mariadb() {
    mariadb-admin ping >/dev/null 2>&1 && return 0
    service mariadb start >/dev/null 2>&1 || { mkdir -p /run/mysqld; chown mysql /run/mysqld; (mysqld_safe >/dev/null 2>&1 &); }
    for i in $(seq 1 60); do mariadb-admin ping >/dev/null 2>&1 && return 0; sleep 1; done
    echo "MariaDB does not start" >&2; return 1
}

# load_db [fresh]: creates and loads iERP and iERP_Archive when missing (always, with "fresh"):
# the core files first, then every other db/*.sql in name order.
load_db() {
    for db in iERP iERP_Archive; do
        [ "$1" = fresh ] && mariadb -e "DROP DATABASE IF EXISTS $db"
        if ! mariadb -e "USE $db" 2>/dev/null; then
            mariadb -e "CREATE DATABASE $db" &&
            cat db/tables.sql db/procedures.sql db/seed.sql db/shell.sql $(ls db/*.sql | grep -v -e /tables.sql -e /procedures.sql -e /seed.sql -e /shell.sql) | mariadb "$db" || return 1
        fi
    done
    mariadb <<'SQL'
CREATE USER IF NOT EXISTS 'ierp'@'localhost' IDENTIFIED BY 'ierp';
CREATE USER IF NOT EXISTS 'ierp'@'127.0.0.1' IDENTIFIED BY 'ierp';
GRANT ALL ON iERP.* TO 'ierp'@'localhost';
GRANT ALL ON iERP.* TO 'ierp'@'127.0.0.1';
GRANT ALL ON iERP_Archive.* TO 'ierp'@'localhost';
GRANT ALL ON iERP_Archive.* TO 'ierp'@'127.0.0.1';
GRANT SELECT ON mysql.proc TO 'ierp'@'localhost';
GRANT SELECT ON mysql.proc TO 'ierp'@'127.0.0.1';
SQL
}

start_services() {
    if ! xdpyinfo -display "$DISPLAY" >/dev/null 2>&1 && ! pgrep -f "Xvfb $DISPLAY" >/dev/null; then
        Xvfb "$DISPLAY" -screen 0 1280x1024x24 >/dev/null 2>&1 & echo $! > "$RUN/xvfb.pid"
    fi
    dotnet stubs/SqlServer/bin/Release/net10.0/SqlServer.dll --port 1433 > "$RUN/sqlserver.log" 2>&1 & echo $! > "$RUN/sqlserver.pid"
    wait_port 1433 || return 1
    mono bin/WebServer.exe --root "$ROOT" --port 8080 > "$RUN/web.log" 2>&1 & echo $! > "$RUN/web.pid"
    wait_port 8080
}

stop_services() {
    for p in web sqlserver xvfb; do
        [ -f "$RUN/$p.pid" ] && kill "$(cat "$RUN/$p.pid")" 2>/dev/null; rm -f "$RUN/$p.pid"
    done
    return 0
}
