#!/bin/bash
# Builds the program and the unit stand-in, then starts both inside the LAN stand-in (stubs/lan),
# with the program's unit address at 127.0.0.1; under Xvfb when no DISPLAY is given.
# Usage: ./start.sh [MAC address of the unit stand-in]
set -e
cd "$(dirname "$0")"
dotnet build src -nologo -v q -o .run/app
dotnet build stubs/MG80UnitStub -nologo -v q -o .run/unit
sed -i 's/key="UnitIPAddress" value="[^"]*"/key="UnitIPAddress" value="127.0.0.1"/' .run/app/MG80NE_ParameterTransferTool.exe.config
# Mono names every other mono process "mono-sgen", so Form1_Load's double-start check would not
# see a first copy; a copy of the runtime under the program's name gives each start that name.
cp -u /usr/bin/mono-sgen .run/app/MG80NE_ParameterTransferTool
run=(.run/app/MG80NE_ParameterTransferTool .run/app/MG80NE_ParameterTransferTool.exe)
if [ -z "$DISPLAY" ]; then run=(xvfb-run -a "${run[@]}"); fi
exec stubs/lan bash -c 'mono .run/unit/MG80UnitStub.exe "$0" > .run/unit.log & unit=$!; "$@"; kill $unit' "${1:-00:03:44:89:02:AE}" "${run[@]}"
