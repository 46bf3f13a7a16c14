#!/usr/bin/env bash
# Installs what is missing, starts MariaDB, builds and serves src/ at http://127.0.0.1:8080/
set -euo pipefail
cd "$(dirname "$0")"
SRC="$(pwd)/src"

missing=""
for pkg in mono-devel mono-fastcgi-server4 nginx-light mariadb-server curl; do
    dpkg -s "$pkg" >/dev/null 2>&1 || missing="$missing $pkg"
done
if [ -n "$missing" ]; then
    apt-get update -q
    DEBIAN_FRONTEND=noninteractive apt-get install -y -q $missing
fi

mysqladmin ping >/dev/null 2>&1 || service mariadb start
mysql -e "CREATE DATABASE IF NOT EXISTS inventory CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS 'inventory'@'localhost' IDENTIFIED BY 'inventory';
CREATE USER IF NOT EXISTS 'inventory'@'127.0.0.1' IDENTIFIED BY 'inventory';
GRANT ALL ON inventory.* TO 'inventory'@'localhost';
GRANT ALL ON inventory.* TO 'inventory'@'127.0.0.1';"
mysql inventory < db/schema.sql

dotnet build "$SRC/Inventory.csproj" -nologo -v q

pkill -f fastcgi-mono-server4 || true
while pgrep -f fastcgi-mono-server4 >/dev/null; do sleep 1; done
setsid nohup fastcgi-mono-server4 /applications=/:"$SRC" /socket=tcp:127.0.0.1:9000 > /var/log/fastcgi-mono-inventory.log 2>&1 < /dev/null &

cat > /etc/nginx/conf.d/inventory.conf <<NGINX
server {
    listen 127.0.0.1:8080;
    root $SRC;
    location / {
        include /etc/nginx/fastcgi_params;
        fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
        fastcgi_param PATH_INFO "";
        fastcgi_pass 127.0.0.1:9000;
    }
}
NGINX
if pgrep -x nginx >/dev/null; then nginx -s reload; else nginx; fi

URL="http://127.0.0.1:8080/Inventory/DataXML/MaterialListDataXML.aspx?action=ListMaterialGroupJson&staffId=1&staffRole=1&langId=2"
for i in $(seq 1 60); do
    curl -sf -o /dev/null "$URL" && break
    sleep 2
done
curl -sf -o /dev/null "$URL"
echo "Serving $URL"
