#!/usr/bin/env bash
# Builds the application, then serves it on http://127.0.0.1:8080/ with fastcgi-mono-server4 behind nginx
set -euo pipefail
cd "$(dirname "$0")"

dotnet build src/FrontOfficeReqFieldHTMLGenerator
mkdir -p obj/nginx

fastcgi-mono-server4 /applications=/:"$PWD/src/FrontOfficeReqFieldHTMLGenerator" /socket=tcp:127.0.0.1:9000 &
trap "kill $!" EXIT

nginx -p "$PWD/" -c "$PWD/nginx.conf"
