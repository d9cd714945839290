#!/usr/bin/env bash
# Installs what is missing, starts the printer stand-in, builds the library, the example and the
# tests, and runs the tests under Mono in Xvfb.
set -e
cd "$(dirname "$0")/.."
missing=""
for p in mono-complete xvfb xauth cups printer-driver-cups-pdf; do
    dpkg -s $p >/dev/null 2>&1 || missing="$missing $p"
done
if [ -n "$missing" ]; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y $missing
fi
bash stubs/printer.sh
dotnet build examples
dotnet build tests
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
MONO_IOMAP=all timeout 600 xvfb-run -a mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
    tests/bin/Debug/net48/prinezo.Tests.dll -noshadow
