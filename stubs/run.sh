#!/usr/bin/env bash
# Starts the program with the stand-ins of stubs/: the library that stands in for Windows' USB
# API and the USB devices (usb/), and the shim that lets Mono open a pseudo-terminal as a serial
# port (ptyshim/). The USB device present at start is the first argument (none, amp or
# bootloader; default none); stubs/usb/usbplug changes it while the program runs.
# The program's working directory (PS21_Parameters.xml, the plug file usb-device) is the current one.
set -eu
here="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
exe="$here/../src/bin/Debug/net48/PS21_Configuration.exe"
make -s -C "$here/usb"
make -s -C "$here/ptyshim"
[ -f "$exe" ] || dotnet build "$here/../PS21.slnx" -nologo -v q >&2
"$here/usb/usbplug" "${1:-none}"
LD_LIBRARY_PATH="$here/usb/bin" LD_PRELOAD="$here/ptyshim/bin/ptyshim.so" exec mono "$exe"
