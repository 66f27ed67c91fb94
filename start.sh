#!/bin/bash
# Builds the program and starts it, under Xvfb when no DISPLAY is given.
set -e
cd "$(dirname "$0")"
dotnet build src -nologo -v q -o .run/app
# Mono names every other mono process "mono-sgen", so Form1_Load's double-start check would not
# see a first copy; a copy of the runtime under the program's name gives each start that name.
cp -u /usr/bin/mono-sgen .run/app/MG80NE_ParameterTransferTool
run=(.run/app/MG80NE_ParameterTransferTool .run/app/MG80NE_ParameterTransferTool.exe)
if [ -z "$DISPLAY" ]; then run=(xvfb-run -a "${run[@]}"); fi
exec "${run[@]}"
