#!/usr/bin/env bash
# Stand-in for a serial cable to the PS21 amplifier: socat makes a pair of linked
# pseudo-terminals, /dev/ttyUSB<N> (default 90) for the program and /dev/ttyUSB<M>
# (default 91) for the amp simulator, which this script then runs on its end.
# Both ends are opened by Mono's SerialPort, which needs the ptyshim LD_PRELOAD library on a pty:
#   stubs/serial.sh [N [M]] &
#   LD_PRELOAD=stubs/ptyshim/bin/ptyshim.so mono <program.exe>    (then pick /dev/ttyUSB90)
# Stopping the script (Ctrl-C, SIGTERM) stops the simulator and socat and removes the links.
set -euo pipefail
here="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
near="/dev/ttyUSB${1:-90}"
far="/dev/ttyUSB${2:-91}"
shim="$here/ptyshim/bin/ptyshim.so"
sim="$here/AmpSimulator/bin/Debug/net48/AmpSimulator.exe"
[ -f "$shim" ] || make -C "$here/ptyshim" >&2
[ -f "$sim" ] || dotnet build "$here/AmpSimulator/AmpSimulator.csproj" >&2

socat_pid=""
sim_pid=""
cleanup() {
    [ -n "$sim_pid" ] && kill "$sim_pid" 2>/dev/null || true
    [ -n "$socat_pid" ] && kill "$socat_pid" 2>/dev/null || true
    wait 2>/dev/null || true
    rm -f "$near" "$far"
}
trap cleanup EXIT
trap 'exit 130' INT TERM

socat "pty,raw,echo=0,link=$near" "pty,raw,echo=0,link=$far" &
socat_pid=$!
for _ in $(seq 50); do
    [ -e "$near" ] && [ -e "$far" ] && break
    sleep 0.1
done
[ -e "$far" ] || { echo "serial.sh: socat made no $near / $far" >&2; exit 1; }
echo "serial.sh: program end $near, simulator end $far" >&2

LD_PRELOAD="$shim" mono "$sim" --serial "$far" &
sim_pid=$!
wait "$sim_pid"
