#!/usr/bin/env bash
# Stand-in for Build_SytaVio.bat, the build of the SytaVio tool in the workspace (its working
# directory): fails when the SytaVio tree was not pulled, else records the build beside it.
set -eu
[ -f GIT/POS_Apps/SytaVio/Automation/Test1_Config.txt ] || { echo "Build_SytaVio.bat: no SytaVio source" >&2; exit 1; }
mkdir -p GIT/POS_Apps/SytaVio/bin/Release/x86
date > GIT/POS_Apps/SytaVio/bin/Release/x86/build.txt
echo "Build_SytaVio.bat: SytaVio built"
