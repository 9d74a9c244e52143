#!/bin/bash
# Installs from Debian's packages what the project needs to build, run and test.
set -e
export DEBIAN_FRONTEND=noninteractive
apt-get update
apt-get install -y --no-install-recommends mono-complete xvfb xauth mariadb-server mono-fastcgi-server4 nginx curl
