#!/usr/bin/env bash
# The project's commands (see README.md):
#   ./run.sh build   builds every project of the repository; the site is laid out in site/
#   ./run.sh start   builds, starts PostgreSQL, the SQL Server stand-in, fastcgi-mono-server4 and
#                    nginx on 127.0.0.1:8080, prints the sign-in address and waits; Ctrl-C stops
#                    what it started
#   ./run.sh test    builds, starts the same, runs the tests in tests/ and stops what it started
set -euo pipefail
cd "$(dirname "$0")"
root=$PWD
export LANG=C.UTF-8
pids=()
pg_started=

stop() {
    for pid in "${pids[@]}"; do kill "$pid" 2>/dev/null || true; done
    wait 2>/dev/null || true
    if [ -n "$pg_started" ]; then pg_ctlcluster $pg_started stop || true; fi
}

wait_port() {
    for _ in $(seq 1 60); do
        (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null && return 0
        sleep 1
    done
    echo "nothing answers on port $1" >&2
    return 1
}

build() {
    dotnet build --nologo -v q -nodeReuse:false -p:UseSharedCompilation=false BrokerageCharges.slnx
}

start() {
    build
    trap stop EXIT
    trap 'exit 130' INT TERM
    read -r version name _ status _ < <(pg_lsclusters -h | head -n 1)
    if [ "$status" != online ]; then
        pg_ctlcluster "$version" "$name" start
        pg_started="$version $name"
    fi
    # The SQL Server stand-in signs in to PostgreSQL as this user (root) over the socket.
    if [ -z "$(su postgres -c "psql -Atc \"select 1 from pg_roles where rolname = '$(id -un)'\"")" ]; then
        su postgres -c "psql -qc 'create role \"$(id -un)\" superuser login'"
    fi
    if [ -z "$(su postgres -c "psql -Atc \"select 1 from pg_database where datname = 'brokerage'\"")" ]; then
        su postgres -c "createdb brokerage"
        cat stubs/SqlServer/tsql.sql db/*.sql | su postgres -c "psql -q -v ON_ERROR_STOP=1 -d brokerage"
    fi
    dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll > site/sqlserver.log 2>&1 &
    pids+=($!)
    wait_port 1433
    (cd site && exec fastcgi-mono-server4 /applications=/:"$root/site" /socket=tcp:127.0.0.1:9000) > site/fastcgi.log 2>&1 &
    pids+=($!)
    wait_port 9000
    sed "s|@ROOT@|$root/site|" nginx.conf > site/nginx.conf
    nginx -c "$root/site/nginx.conf" &
    pids+=($!)
    wait_port 8080
}

case "${1:-}" in
    build) build ;;
    start)
        start
        echo "Sign in: http://127.0.0.1:8080/SignIn.aspx?userid=1&LastCompany=COR0000001&userlastsegment=1&SegmentName=NSE-CM&ExchangeSegmentID=1&KeyVal1=1&id=1"
        echo "Ctrl-C stops the site."
        wait ;;
    test)
        start
        dotnet test --nologo --no-build tests/BrokerageCharges.Tests ;;
    *) echo "usage: $0 build|start|test" >&2; exit 2 ;;
esac
