#!/usr/bin/env bash
# Installs what is missing, builds everything, prepares the database and the web-service stand-in,
# and runs the tests under Mono; ends with the line "N passed, N failed".
set -uo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
bash "$root/scripts/install.sh" || exit 1
dotnet build "$root/BralaNex.slnx" -nologo -v q || exit 1
bash "$root/scripts/setup.sh" || exit 1
source "$root/scripts/servicios.sh"
runner=$(ls -d ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net472)/xunit.console.exe
# clsXml's paths are relative to the current directory under Mono: run from /.
cd /
timeout 1800 mono "$runner" "$root/tests/BralaNex.Tests/bin/Debug/net48/BralaNex.Tests.dll" -noshadow -parallel none "$@" 2>&1 | tee /tmp/bralanex-tests.log
summary=$(grep -E "Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+" /tmp/bralanex-tests.log | tail -1)
[ -n "$summary" ] || { echo "0 passed, 1 failed"; exit 1; }
total=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<< "$summary")
errors=$(sed -E 's/.*Errors: ([0-9]+).*/\1/' <<< "$summary")
failed=$(sed -E 's/.*Failed: ([0-9]+).*/\1/' <<< "$summary")
skipped=$(sed -E 's/.*Skipped: ([0-9]+).*/\1/' <<< "$summary")
echo "$((total - failed - skipped)) passed, $((failed + errors)) failed"
[ "$((failed + errors))" -eq 0 ]
