#!/bin/bash
# Builds and starts Zenranix Studio Pro (src/MainWindow) under Mono.
set -e
cd "$(dirname "$0")"
dotnet build src/MainWindow/MainWindow.csproj -nologo -v q
export DESKTOP_SESSION=kde MONO_IOMAP=all
exec mono src/MainWindow/bin/Debug/net48/Zenranix.Modeler.MainWindow.exe "$@"
