#!/usr/bin/env bash
# Starts the stand-in login and game servers and the game's host together. The host's console is the
# touch screen and the display: this script taps the title's start button and shows the main page's
# labels, then passes on what you type ("tap NAME", "wait SECONDS", "show"). Ctrl-C ends both.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build host -nologo -v q
dotnet build stubs/GameServer -nologo -v q
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll &
SERVER=$!
trap 'kill $SERVER 2>/dev/null' EXIT
sleep 1
{ echo "tap PanelServer/Button_Start"; echo "wait 5"; echo "show"; cat; } | dotnet host/bin/Debug/net10.0/Host.dll
