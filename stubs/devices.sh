#!/bin/sh
# Starts the device stand-in (stubs/Devices) in the firmware tool's folder, in the background, and prints its process
# id; stop it (unplug the device) with: kill <pid>. Arguments as Devices.exe takes them, e.g.
#   stubs/devices.sh COM7 FeNObreath fw=V3.01      stubs/devices.sh COM8 Multilyzer model=5
cd "$(dirname "$0")/../002_FirmwareUpdate/bin/Debug/net48" || exit 1
rm -f "$1.dev"
mono Devices.exe "$@" > "$1.log" 2>&1 &
while [ ! -e "$1.dev" ] && kill -0 $! 2>/dev/null; do sleep 0.2; done
echo $!
