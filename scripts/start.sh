#!/bin/bash
# Starts the service on 127.0.0.1: MariaDB, stubs/SqlServer (the stand-in for SQL Server), and the web application
# through fastcgi-mono-server4 behind nginx. Ctrl-C stops all of them.
# Settings (environment): PORT (8080), TDS_PORT (14330), DB_PORT (13306), FCGI_PORT (9080),
# DATA (.data of the checkout: MariaDB's files and the logs), MAIL_DIR (/tmp/webshop-mail: the mails that the service sends).
set -e
ROOT="$(cd "$(dirname "$0")/.." && pwd)"
PORT=${PORT:-8080} TDS_PORT=${TDS_PORT:-14330} DB_PORT=${DB_PORT:-13306} FCGI_PORT=${FCGI_PORT:-9080}
DATA=${DATA:-$ROOT/.data} MAIL_DIR=${MAIL_DIR:-/tmp/webshop-mail}
WEB="$ROOT/WebService"
PIDS=()
stop() { kill "${PIDS[@]}" 2>/dev/null; wait "${PIDS[@]}" 2>/dev/null; exit 0; }
trap stop INT TERM
wait_port() { for _ in $(seq 1 120); do (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null && return 0; sleep 0.5; done; echo "port $1 did not open" >&2; stop; }

mkdir -p "$DATA" "$MAIL_DIR"
[ -n "$NO_BUILD" ] || dotnet build "$ROOT/Backend.sln" -v q -nologo

if [ ! -d "$DATA/mysql" ]; then mariadb-install-db --user=root --datadir="$DATA/mysql" > "$DATA/mariadb-install.log"; fi
mariadbd --user=root --datadir="$DATA/mysql" --socket="$DATA/mysql.sock" --port="$DB_PORT" --bind-address=127.0.0.1 \
  --pid-file="$DATA/mariadb.pid" > "$DATA/mariadb.log" 2>&1 &
PIDS+=($!)
wait_port "$DB_PORT"
SQL="mariadb --socket=$DATA/mysql.sock -uroot"
if [ -z "$($SQL -N -e "SHOW DATABASES LIKE 'webshop'")" ]; then
  $SQL -e "CREATE DATABASE webshop; CREATE USER 'webshop'@'localhost' IDENTIFIED BY 'webshop';
           CREATE USER 'webshop'@'%' IDENTIFIED BY 'webshop'; GRANT ALL ON webshop.* TO 'webshop'@'localhost', 'webshop'@'%';"
  $SQL webshop < "$ROOT/Database/Webshop.sql"
fi

dotnet "$ROOT/stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll" "$TDS_PORT" "127.0.0.1:$DB_PORT" > "$DATA/sqlserver.log" 2>&1 &
PIDS+=($!)
wait_port "$TDS_PORT"

# Web.config names the stand-in's default port and the default mail folder; other settings serve a copy.
if [ "$TDS_PORT" != 14330 ] || [ "$MAIL_DIR" != /tmp/webshop-mail ]; then
  rm -rf "$DATA/web" && mkdir -p "$DATA/web"
  cp -r "$WEB/bin" "$WEB/Global.asax" "$WEB/EmailTemplates" "$DATA/web/"
  sed -e "s/127.0.0.1,14330/127.0.0.1,$TDS_PORT/" -e "s#/tmp/webshop-mail#$MAIL_DIR#" "$WEB/Web.config" > "$DATA/web/Web.config"
  WEB="$DATA/web"
fi
fastcgi-mono-server4 /socket=tcp:127.0.0.1:$FCGI_PORT /applications=/:"$WEB" > "$DATA/fastcgi.log" 2>&1 &
PIDS+=($!)

mkdir -p "$DATA/nginx"
cat > "$DATA/nginx/nginx.conf" <<CONF
daemon off;
pid $DATA/nginx/nginx.pid;
error_log $DATA/nginx/error.log;
events {}
http {
  access_log $DATA/nginx/access.log;
  client_body_temp_path $DATA/nginx/body; proxy_temp_path $DATA/nginx/proxy; fastcgi_temp_path $DATA/nginx/fastcgi;
  uwsgi_temp_path $DATA/nginx/uwsgi; scgi_temp_path $DATA/nginx/scgi;
  server {
    listen 127.0.0.1:$PORT;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME $WEB\$fastcgi_script_name;
      fastcgi_pass 127.0.0.1:$FCGI_PORT;
    }
  }
}
CONF
nginx -c "$DATA/nginx/nginx.conf" -p "$DATA/nginx" &
PIDS+=($!)
wait_port "$PORT"
echo "Service on http://127.0.0.1:$PORT/ ; mails land in $MAIL_DIR ; logs in $DATA. Ctrl-C stops it."
wait
