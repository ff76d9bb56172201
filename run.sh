#!/bin/sh
# ./run.sh start  installs what is missing, builds the site, starts MariaDB, fastcgi-mono-server4 and
#                 nginx on 127.0.0.1 and prints the page's URLs.
# ./run.sh test   does the same, then runs the tests against the started page.
set -e
cd "$(dirname "$0")"
ROOT=$PWD

dpkg -s mono-fastcgi-server4 mono-mcs nginx mariadb-server >/dev/null 2>&1 || {
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y mono-fastcgi-server4 mono-mcs nginx mariadb-server
}
(cd src && npm install --no-audit --no-fund)
dotnet build src/Site.csproj

service mariadb start
mariadb -e "CREATE DATABASE IF NOT EXISTS pos; CREATE USER IF NOT EXISTS 'pos'@'localhost' IDENTIFIED BY 'pos';
            GRANT ALL ON pos.* TO 'pos'@'localhost';"
mariadb pos < db/schema.sql

mkdir -p .run
[ -f .run/nginx.pid ] && nginx -p "$ROOT/.run" -c nginx.conf -s stop || true
pkill -f "fastcgi-mono-server4.*$ROOT/src" || true
rm -f .run/fastcgi.sock
cat > .run/nginx.conf <<CONF
user root;
pid nginx.pid;
error_log error.log;
events {}
http {
    access_log off;
    server {
        listen 127.0.0.1:8080;
        root $ROOT/src;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass unix:$ROOT/.run/fastcgi.sock;
        }
    }
}
CONF
nohup fastcgi-mono-server4 /applications=/:"$ROOT/src" /socket=unix:"$ROOT/.run/fastcgi.sock" >.run/fastcgi.log 2>&1 &
for i in $(seq 60); do [ -S .run/fastcgi.sock ] && break; sleep 1; done
nginx -p "$ROOT/.run" -c nginx.conf

URL=http://127.0.0.1:8080/SettingPrepaid_Edit.aspx
echo "Add:  $URL?Action=Add"
echo "Edit: $URL?Action=Edit&ProductLevelID=…&ProductGroupID=…&ProductDeptID=…&ProductID=…"

if [ "$1" = test ]; then
    dotnet test tests/Tests.csproj
fi
