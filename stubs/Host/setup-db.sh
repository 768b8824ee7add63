#!/usr/bin/env bash
# Stand-in for the host's database server: starts the local PostgreSQL server, makes the role and the
# database "enhancement", and loads the plug-in's table and the host's tables with their sample.
set -e
cd "$(dirname "$0")"
pg_ctlcluster 15 main start >/dev/null 2>&1 || pg_ctlcluster 15 main status >/dev/null
psql_admin() { su postgres -c "psql -qtA -c \"$1\""; }
[ "$(psql_admin "SELECT 1 FROM pg_roles WHERE rolname = 'enhancement'")" = 1 ] || psql_admin "CREATE ROLE enhancement LOGIN PASSWORD 'enhancement'"
[ "$(psql_admin "SELECT 1 FROM pg_database WHERE datname = 'enhancement'")" = 1 ] || psql_admin "CREATE DATABASE enhancement OWNER enhancement"
PGPASSWORD=enhancement PGOPTIONS="-c client_min_messages=warning" psql -q -h 127.0.0.1 -U enhancement -d enhancement -v ON_ERROR_STOP=1 -f ../../src/IntegralAmount.sql -f host.sql
