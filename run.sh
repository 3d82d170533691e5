#!/bin/bash
# Builds and starts IxroVio under Mono, in Xvfb where there is no display.
cd "$(dirname "$0")"
dotnet build src/IxroVio.csproj -nologo -v q || exit 1
export MONO_IOMAP=all LOCALAPPDATA="${LOCALAPPDATA:-$HOME/.local/share}"
mkdir -p "$LOCALAPPDATA"
if [ -z "$DISPLAY" ]; then
    exec xvfb-run -a mono src/bin/Debug/net48/IxroVio.exe "$@"
fi
exec mono src/bin/Debug/net48/IxroVio.exe "$@"
