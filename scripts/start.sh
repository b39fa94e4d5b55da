#!/usr/bin/env bash
# Starts BralaNex with all it needs: packages, build, database and DSNs, the web-service
# stand-in, a display when there is none, windir, and "/" as current directory.
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
bash "$root/scripts/install.sh"
dotnet build "$root/BralaNex.slnx" -nologo -v q
bash "$root/scripts/setup.sh"
source "$root/scripts/servicios.sh"
cd /
exec mono "$root/BralaNex/bin/Debug/net48/BralaNex.exe"
