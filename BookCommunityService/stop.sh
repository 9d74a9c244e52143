#!/bin/bash
# Stops what start.sh started: nginx, fastcgi-mono-server4 (by its saved PID) and MariaDB.
dir="$(cd "$(dirname "$0")" && pwd)"
nginx -p "$dir" -c "$dir/nginx.conf" -s stop
if [ -f /tmp/bookcommunity-fastcgi.pid ]; then kill "$(cat /tmp/bookcommunity-fastcgi.pid)"; rm -f /tmp/bookcommunity-fastcgi.pid; fi
service mariadb stop
