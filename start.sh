#!/usr/bin/env bash
# Starts the game on this machine: the game server stand-in (started once, then kept running in
# the background so that its player data lives on between starts) and the player, which boots
# the first scene and reads its commands from the file given, else from standard input.
# Settings: settings.env, made on the first start (random AES keys shared by client and server,
# GAME_HOST, PLAYERPREFS_FILE); `./start.sh stop` stops the server.
set -e
cd "$(dirname "$0")"
if [ ! -f settings.env ]; then
  for k in DESCRYPT_KEY DESCRYPT_IV POST_DESCRYPT_KEY POST_DESCRYPT_IV; do
    echo "export $k=$(head -c 16 /dev/urandom | base64)"
  done > settings.env
  { echo "export GAME_SERVER_PORT=8780"; echo "export GAME_HOST=127.0.0.1:8780"
    echo "export GAME_SERVER_CERT=$PWD/server-cert.pem"; echo "export PLAYERPREFS_FILE=$PWD/playerprefs.json"; } >> settings.env
fi
. ./settings.env
if [ "$1" = stop ]; then
  [ -f server.pid ] && kill -- "-$(cat server.pid)" 2>/dev/null; rm -f server.pid; exit 0
fi
if ! { [ -f server.pid ] && kill -0 "$(cat server.pid)" 2>/dev/null; }; then
  dotnet build stubs/Server -v q -nologo >/dev/null
  rm -f server.log
  setsid nohup dotnet run --no-build --project stubs/Server >server.log 2>&1 &
  echo $! >server.pid
  for _ in $(seq 100); do grep -q listening server.log 2>/dev/null && break; kill -0 "$(cat server.pid)" 2>/dev/null || break; sleep 0.2; done
  grep -q listening server.log || { cat server.log; echo "error: the game server stand-in did not start" >&2; exit 1; }
fi
dotnet run --project stubs/Player -- "$@"
