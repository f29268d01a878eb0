#!/usr/bin/env bash
# Builds the parts and the example and runs the tests under Mono; windows need a display
# (xvfb-run gives one, as .ci/run does).
set -e
cd "$(dirname "$0")/.."
dotnet build tests/Tests.csproj -nologo -v quiet
dotnet build example/Example.csproj -nologo -v quiet
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" tests/bin/Debug/Tests.dll -parallel none -noshadow -noappdomain "$@"
