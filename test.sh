#!/usr/bin/env bash
# Installs what is missing (Debian's Mono and Xvfb), builds everything and runs all the tests under
# Mono and Xvfb. The tests get a fresh home: Mono keeps the user's registry under it.
set -euo pipefail
cd "$(dirname "$0")"

packages="mono-devel libmono-system-windows-forms4.0-cil xvfb xauth"
if ! dpkg -s $packages >/dev/null 2>&1; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y $packages
fi

dotnet build tests/Tests.csproj -c Release
dotnet build MIDIKinetics/example/Example.csproj -c Release

runner="$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
home=$(mktemp -d)
trap 'rm -rf "$home"' EXIT
HOME="$home" MONO_REGISTRY_PATH="$home/registry" xvfb-run -a mono "$runner" tests/bin/Release/net48/Tests.dll -parallel none
