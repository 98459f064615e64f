#!/bin/sh
# Starts the update-server stand-in in the background and prints its process id (stop it with: kill <pid>).
# Usage: stubs/UpdateServer/start.sh [port (8080)] [packages folder (stubs/UpdateServer/packages)]; log: /tmp/UpdateServer.log
here=$(cd "$(dirname "$0")" && pwd)
[ -f "$here/bin/Debug/net48/UpdateServer.exe" ] || dotnet build "$here" >/dev/null || exit 1
mono "$here/bin/Debug/net48/UpdateServer.exe" "${1:-8080}" "${2:-$here/packages}" >/tmp/UpdateServer.log 2>&1 &
echo $!
