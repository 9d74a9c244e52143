#!/bin/bash
# Starts the service: MariaDB (loading schema.sql), the build, fastcgi-mono-server4 and nginx on 127.0.0.1:80. stop.sh stops it.
set -e
dir="$(cd "$(dirname "$0")" && pwd)"
if [ -f /tmp/bookcommunity-fastcgi.pid ]; then bash "$dir/stop.sh"; fi
service mariadb start
mysql < "$dir/schema.sql"
dotnet build "$dir/src" -nologo -v q
fastcgi-mono-server4 /applications=/BookCommunityService:"$dir" /socket=tcp:127.0.0.1:9000 > /tmp/bookcommunity-fastcgi.log 2>&1 &
echo $! > /tmp/bookcommunity-fastcgi.pid
nginx -p "$dir" -c "$dir/nginx.conf"
for i in $(seq 120); do
	curl -sf -o /dev/null "http://localhost/BookCommunityService/AuthService.asmx?WSDL" && exit 0
	sleep 1
done
echo "the service does not answer (see /tmp/bookcommunity-fastcgi.log)" >&2
exit 1
