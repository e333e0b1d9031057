#!/usr/bin/env bash
# Starts the stand-in messenger server on a loopback port, points the built program's settings
# (ApiAddress, WeldelioApiAddress) at it, and starts the program. PORT picks the port (8080).
set -e
cd "$(dirname "$0")/.."
port=${PORT:-8080}
dotnet build stubs/MessengerServer -v q -nologo
dotnet build src -v q -nologo
mono stubs/MessengerServer/bin/Debug/net48/MessengerServer.exe "http://127.0.0.1:$port/" &
trap "kill $!" EXIT
sed -i '/name="ApiAddress"\|name="WeldelioApiAddress"/{n;s|<value>.*</value>|<value>http://127.0.0.1:'"$port"'</value>|}' src/bin/Debug/net48/Metro_Alert.exe.config
mono src/bin/Debug/net48/Metro_Alert.exe
