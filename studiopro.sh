#!/bin/bash
# Builds and starts Zenranix Studio Pro (src/MainWindow) under Mono, with the portal stand-in (stubs/Portal) on port 8123;
# the runtime stand-in (stubs/Runtime) is started by Run Locally.
set -e
cd "$(dirname "$0")"
dotnet build src/MainWindow/MainWindow.csproj -nologo -v q
dotnet build stubs/Portal/Portal.csproj -nologo -v q
dotnet build stubs/Runtime/Runtime.csproj -nologo -v q
export DESKTOP_SESSION=kde MONO_IOMAP=all
mono stubs/Portal/bin/Debug/net48/Zenranix.Stubs.Portal.exe 8123 >/dev/null &
portal=$!
trap 'kill $portal' EXIT
mono src/MainWindow/bin/Debug/net48/Zenranix.Modeler.MainWindow.exe "$@"
