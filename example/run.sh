#!/usr/bin/env bash
# Builds Common, puts Common.dll in the example site's bin/, and serves the site on
# http://127.0.0.1:8080/captcha.ashx through nginx and fastcgi-mono-server4 until Ctrl-C.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
dotnet build "$here/../src/Common.csproj" -c Release -o "$here/.run/build"
mkdir -p "$here/bin" "$here/.run"
cp "$here/.run/build/Common.dll" "$here/bin/"
fastcgi-mono-server4 /applications=/:"$here" /socket=tcp:127.0.0.1:9000 &
mono_pid=$!
nginx -p "$here/" -c nginx.conf &
nginx_pid=$!
trap 'kill $nginx_pid $mono_pid 2>/dev/null; wait' INT TERM EXIT
echo "The example site: http://127.0.0.1:8080/captcha.ashx (Ctrl-C stops it)"
wait
