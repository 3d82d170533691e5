#!/bin/bash
# Builds the program, every stand-in and the tests, then runs the tests under Xvfb.
set -o pipefail
cd "$(dirname "$0")"
dotnet build tests/IxroVio.Tests.csproj -nologo -v q || exit 1
export MONO_IOMAP=all LOCALAPPDATA="${LOCALAPPDATA:-$HOME/.local/share}"
mkdir -p "$LOCALAPPDATA"
runner=~/.nuget/packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe
cd tests/bin/Debug/net48
xvfb-run -a mono "$runner" IxroVio.Tests.dll -parallel none "$@" | tee /tmp/ixrovio-tests.log
status=$?
line=$(grep -E "Total: [0-9]+" /tmp/ixrovio-tests.log | tail -1)
total=$(echo "$line" | sed -E 's/.*Total: ([0-9]+).*/\1/')
errors=$(echo "$line" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
failed=$(echo "$line" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
skipped=$(echo "$line" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
[ -z "$line" ] && { echo "0 passed, 1 failed"; exit 1; }
echo "$((total - failed - skipped)) passed, $((failed + errors)) failed"
exit $status
