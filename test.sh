#!/bin/bash
# Builds the program, every stand-in and the tests, then runs the tests under Xvfb.
cd "$(dirname "$0")"
dotnet build tests/IxroVio.Tests.csproj -nologo -v q || exit 1
export MONO_IOMAP=all LOCALAPPDATA="${LOCALAPPDATA:-$HOME/.local/share}"
mkdir -p "$LOCALAPPDATA"
runner=~/.nuget/packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe
out=$(mktemp -d)
cd tests/bin/Debug/net48
xvfb-run -a mono "$runner" IxroVio.Tests.dll -parallel none -xml "$out/results.xml" "$@" 2>&1
# The summary comes from the runner's XML, which is written even when Mono stumbles while
# shutting the runner down.
attrs=$(grep -oE '<assembly [^>]*' "$out/results.xml" 2>/dev/null)
count() { echo "$attrs" | grep -oE " $1=\"[0-9]+\"" | grep -oE '[0-9]+'; }
total=$(count total) failed=$(count failed) passed=$(count passed) errors=$(count errors)
if [ -z "$total" ] || [ "$total" = 0 ]; then
    echo "0 passed, 1 failed"
    exit 1
fi
echo "$passed passed, $((failed + errors)) failed"
[ "$failed" = 0 ] && [ "$errors" = 0 ]
