#!/usr/bin/env bash
# Starts the web application as the README says (start.sh) and checks over HTTP on loopback that
# the start ran to its end, that a page, a download and .ajax calls are answered and that the client's
# start loads its configuration from it; then stops it.
#   bash GalreLix/host/check.sh [PORT]
set -euo pipefail
cd "$(dirname "$0")/../.."
PORT=${1:-8080}
BASE=http://127.0.0.1:$PORT
LOG=$(mktemp)
# The download pages serve files under the site folder only.
FILE=$(mktemp -p "$PWD/GalreLix")
bash GalreLix/host/start.sh "$PORT" > "$LOG" 2>&1 &
WEB=$!
trap 'kill $WEB 2>/dev/null || true; wait $WEB 2>/dev/null || true; rm -f "$LOG" "$FILE"' EXIT
fail() { echo "web application check failed: $1"; cat "$LOG"; exit 1; }
post() { curl -sf -X POST -H 'Content-Type: application/json; charset=utf-8' -d "$2" "$BASE/$1"; }

for i in $(seq 60); do curl -sf -o /dev/null "$BASE/" && break; sleep 2; done

# The start ran to its end: Application_Start set the client's settings, the dongle gave no key,
# so the online verification ran and its stand-in refused it.
curl -sf "$BASE/" | grep -q '"__FileDividePluginName":true' || fail "Default page"
for i in $(seq 30); do grep -q 'MainProduct/Validate ->' "$LOG" && break; sleep 1; done
grep -q 'MainProduct/Validate -> {"result":6' "$LOG" || fail "online verification"
post MainFaceServer/MainFaceServer.SystemInfo.LogOnService.ajax '{}' | grep -q '"OnlineVerify":true' || fail ".ajax page"

# A web method, and a download page serving a file put in place.
post MainFaceServer/MainFaceServer.MainService.ajax/CheckCurrentUser '{"etypeid":"00001","dbName":"CM"}' \
  | grep -qx '{"result":false}' || fail ".ajax web method"
echo SN0001 > "$FILE"
curl -sf "$BASE/DownloadSerialNumber.gspx?url=$FILE" | grep -qx SN0001 || fail "download"
# The print client's setup download: no installer ships in setup/, so it answers 404 with its message.
curl -s "$BASE/_FW/UI/Report/SetupDownload.gspx" | grep -q "setup/任我行打印管理器.exe 文件不存在" || fail "setup download"

# The client's start (the example that does Silverlight's part) loads the configuration zip served here.
CLIENT=$(mono stubs/Silverlight/Host/bin/Debug/SilverlightHost.exe "$BASE/Default.gspx") || fail "client start"
echo "$CLIENT" | grep -q "plugin MainFaceClient" || fail "client configuration"
echo "web application check passed"
