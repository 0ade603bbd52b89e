#!/usr/bin/env bash
# Starts the game with the stand-in ranking server (stubs/HuoGuoWeb) on port 8080, the game's
# requests for api.example:8080 sent to it through HTTP_PROXY. Arguments go to the host
# (e.g. --data saves); the server stops when the game ends (end of input or Ctrl-C).
cd "$(dirname "$0")"
dotnet build stubs/HuoGuoWeb -nologo -v q >/dev/null || exit 1
dotnet stubs/HuoGuoWeb/bin/Debug/net10.0/HuoGuoWeb.dll >stubs/HuoGuoWeb/bin/HuoGuoWeb.log 2>&1 &
trap 'kill $!' EXIT
HTTP_PROXY=http://127.0.0.1:8080 dotnet run --project host -- "$@"
