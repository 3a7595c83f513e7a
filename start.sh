#!/usr/bin/env bash
# Starts the stand-in game server (stubs/GameServer) on a free loopback port, then the game against
# it; the game's console reads commands from standard input. The server stops when the game ends.
# Usage: ./start.sh [run directory, default ./run]
set -e
cd "$(dirname "$0")"
dotnet build -nologo -v q -clp:ErrorsOnly Game.csproj >&2
dotnet build -nologo -v q -clp:ErrorsOnly stubs/GameServer/GameServer.csproj >&2
port=$(python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')
run="${1:-run}"
mkdir -p "$run"
exec 3< <(dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll "$port" "$run/server-players.json")
server=$!
trap 'kill $server 2>/dev/null' EXIT
read -r ready <&3; echo "$ready" >&2
dotnet bin/Debug/net10.0/Game.dll --server "http://127.0.0.1:$port" --run "$run"
