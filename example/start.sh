#!/usr/bin/env bash
# Starts the example site: builds, puts the libraries' assemblies with MySqlConnector into example/bin,
# loads the database with the demo rows and serves http://127.0.0.1:8080/Pages/MainPage.aspx through
# fastcgi-mono-server4 and nginx, each in the background with its pid and output in .run/.
set -euo pipefail
cd "$(dirname "$0")/.."
root="$PWD"
run="$root/.run"
url=http://127.0.0.1:8080/Pages/MainPage.aspx
mkdir -p "$run"

for project in 002_MELRANEXSurveyBusinessLayer/MELRANEX.Survey.BusinessLayer.csproj \
               003_MELRANEXDashboardBusinessLayer/MELRANEX.Dashboard.BusinessLayer.csproj; do
  dotnet publish "$project" -o example/bin -nologo
done

database/start.sh
mariadb --no-defaults --protocol=tcp -h 127.0.0.1 -P 3307 -u root melranex < example/data.sql

# A site started from here before is stopped first.
for name in nginx fastcgi; do
  if [ -f "$run/$name.pid" ]; then kill "$(cat "$run/$name.pid")" 2>/dev/null || true; rm -f "$run/$name.pid"; fi
done
sleep 1

fastcgi-mono-server4 --applications=/:"$root/example" --socket=tcp:127.0.0.1:9081 --printlog >"$run/fastcgi.log" 2>&1 &
echo $! >"$run/fastcgi.pid"
nginx -p "$root/" -c example/nginx.conf -e "$run/nginx-error.log" >"$run/nginx.log" 2>&1 &

for _ in $(seq 120); do
  curl -fsS -o /dev/null "$url" 2>/dev/null && break
  sleep 1
done
if ! curl -fsS -o /dev/null "$url"; then
  tail -n 40 "$run/fastcgi.log" "$run/nginx-error.log" >&2
  exit 1
fi
echo "Serving $url (log in as demo, password demo)"
