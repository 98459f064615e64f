#!/bin/sh
# Starts the update-server stand-in in the background and prints its process id (stop it with: kill <pid>).
# Usage: stubs/UpdateServer/start.sh <port> <packages folder>; log: /tmp/UpdateServer.log
here=$(cd "$(dirname "$0")" && pwd)
[ -f "$here/bin/Debug/net48/UpdateServer.exe" ] || dotnet build "$here" >/dev/null || exit 1
mono "$here/bin/Debug/net48/UpdateServer.exe" "$1" "$2" >/tmp/UpdateServer.log 2>&1 &
echo $!
