#!/usr/bin/env bash
# Starts the Welravia site for one project: ./start.sh P947 (or 947). Serves http://127.0.0.1:8080/
# PostgreSQL 15 (cluster 15/main) is started when down; the site's role and database are made from db/ when missing.
# WELRAVIA_FRESH_DB=1 makes the database anew from db/. Runs in the foreground until stopped (Ctrl-C or SIGTERM); build first with: dotnet build tests/Tests.csproj
set -euo pipefail
cd "$(dirname "$0")"
root=$(pwd)
project=${1:-P10}
[[ "$project" =~ ^[0-9]+$ ]] && project="P$project"

# database
if ! pg_lsclusters -h | awk '$1=="15" && $2=="main" {print $4}' | grep -q online; then
  pg_ctlcluster 15 main start
fi
psql_pg() { su postgres -c "psql -v ON_ERROR_STOP=1 -qtA $*"; }
if [ "${WELRAVIA_FRESH_DB:-0}" = 1 ]; then   # the test command starts from db/ each time
  su postgres -c "dropdb --if-exists welravia"
fi
if [ -z "$(psql_pg "-c \"SELECT 1 FROM pg_roles WHERE rolname='welravia'\"")" ]; then
  psql_pg "-c \"CREATE ROLE welravia LOGIN PASSWORD 'welravia'\""
fi
if [ -z "$(psql_pg "-c \"SELECT 1 FROM pg_database WHERE datname='welravia'\"")" ]; then
  psql_pg "-c \"CREATE DATABASE welravia OWNER welravia\""
  PGPASSWORD=welravia psql -h 127.0.0.1 -U welravia -d welravia -v ON_ERROR_STOP=1 -q -f db/schema.sql
  PGPASSWORD=welravia psql -h 127.0.0.1 -U welravia -d welravia -v ON_ERROR_STOP=1 -q -f db/seed.sql
fi

# the settings of this machine
mkdir -p run site/App_Data/files site/App_Data/mail
cat > site/local.config <<CFG
<appSettings>
  <add key="InternalProjectNo" value="$project"/>
  <add key="FilePathBase" value="$root/site/App_Data/files/"/>
  <add key="WebsitePathBase" value="$root/site/"/>
  <add key="ExternalModelResourceURL" value="http://127.0.0.1:8080/resources/model_resource.pdf"/>
</appSettings>
CFG
cat > site/smtp.config <<CFG
<smtp deliveryMethod="SpecifiedPickupDirectory" from="postmaster@welravia.local">
  <specifiedPickupDirectory pickupDirectoryLocation="$root/site/App_Data/mail"/>
</smtp>
CFG

# web server: fastcgi-mono-server4 behind nginx (Debian's xsp4 is broken on Mono 6.8)
pids=()
stop() { kill "${pids[@]}" 2>/dev/null || true; wait 2>/dev/null || true; }
trap stop EXIT INT TERM
fastcgi-mono-server4 /applications=/:"$root/site" /socket=tcp:127.0.0.1:9000 > run/mono.log 2>&1 &
pids+=($!)
nginx -c "$root/nginx.conf" -p "$root/" &
pids+=($!)
echo "Welravia $project on http://127.0.0.1:8080/"
wait -n
