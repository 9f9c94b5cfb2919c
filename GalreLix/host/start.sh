#!/usr/bin/env bash
# Starts the web application on http://127.0.0.1:PORT/ (default 8080), after `dotnet build GalreLix.sln`:
# the stand-ins of the vendor's servers (stubs/OnlineVerify on 8082, stubs/VendorServers on 8081,
# the proxy that Web.config names), Debian's Mono FastCGI server running GalreLix, and nginx
# in front of it. Runs until stopped (Ctrl+C or a signal), then stops all of them.
#   bash GalreLix/host/start.sh [PORT] [ADDRESS]
set -euo pipefail
cd "$(dirname "$0")/../.."
PORT=${1:-8080}
ADDRESS=${2:-127.0.0.1}
FASTCGI_PORT=$((PORT + 1000))
ROOT=$(pwd)/GalreLix
RUN=${TMPDIR:-/tmp}/galrelix-$PORT
export MONO_IOMAP=all
# The dongle's native libraries: the stand-in that finds no key (stubs/Dog, built by make); the
# settings files' kernel32 calls: their stand-in (stubs/Kernel32, built by make).
export LD_LIBRARY_PATH=$(pwd)/stubs/Dog/bin:$(pwd)/stubs/Kernel32/bin${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}

mkdir -p "$RUN"
chmod 1777 "$RUN"   # nginx's workers keep request bodies there
sed -e "s|@RUN@|$RUN|g" -e "s|@ROOT@|$ROOT|g" -e "s|@PORT@|$PORT|g" -e "s|@ADDRESS@|$ADDRESS|g" \
    -e "s|@FASTCGI_PORT@|$FASTCGI_PORT|g" GalreLix/host/nginx.conf > "$RUN/nginx.conf"

trap 'kill $(jobs -p) 2>/dev/null; wait' EXIT INT TERM
mono stubs/OnlineVerify/bin/OnlineVerify.exe 8082 &
mono stubs/VendorServers/bin/VendorServers.exe 8081 &
# Debian's FastCGI server, run as a copy beside its configuration (fastcgi-mono-server4.exe.config).
cp /usr/lib/mono/4.5/fastcgi-mono-server4.exe "$RUN/"
cp GalreLix/host/fastcgi-mono-server4.exe.config "$RUN/"
mono "$RUN/fastcgi-mono-server4.exe" /applications=/:"$ROOT" /socket=tcp:127.0.0.1:$FASTCGI_PORT /printlog /loglevels=Standard &
nginx -c "$RUN/nginx.conf" &
echo "web application: http://$ADDRESS:$PORT/"
wait
