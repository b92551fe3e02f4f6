#!/usr/bin/env bash
# Builds the whole solution, then runs every test under Mono with xunit's console runner, under
# Xvfb, with MONO_IOMAP=all, inside a network namespace of the run's own with lo up.
set -eu
cd "$(dirname "$0")"
dotnet build Toolset.sln -c Release
runner="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
ns="toolset-tests-$$"
ip netns add "$ns"
trap 'ip netns del "$ns"' EXIT
ip netns exec "$ns" ip link set lo up
results="$(mktemp -d)/results.xml"
status=0
ip netns exec "$ns" env MONO_IOMAP=all xvfb-run -a mono "$runner" tests/bin/Release/net48/Tests.dll \
  -parallel none -noshadow -xml "$results" || status=$?
passed=$(grep -o ' passed="[0-9]*"' "$results" | head -1 | grep -o '[0-9]*' || echo 0)
failed=$(grep -o ' failed="[0-9]*"' "$results" | head -1 | grep -o '[0-9]*' || echo 0)
echo "$passed passed, $failed failed"
exit $status
