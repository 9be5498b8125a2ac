#!/usr/bin/env bash
# Builds the program, the stand-ins and the tests, then runs the tests under Xvfb (they make windows)
# with the USB stand-in library and the pseudo-terminal shim from stubs/.
set -eu
top=$(cd "$(dirname "$0")/.." && pwd)
make -s -C "$top/stubs/usb"
make -s -C "$top/stubs/ptyshim"
dotnet build "$top/PS21.slnx" -nologo -v q
LD_LIBRARY_PATH="$top/stubs/usb/bin" LD_PRELOAD="$top/stubs/ptyshim/bin/ptyshim.so" xvfb-run -a \
    mono ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe \
    "$top/tests/PS21_Configuration.Tests/bin/Debug/net48/PS21_Configuration.Tests.dll" "$@"
