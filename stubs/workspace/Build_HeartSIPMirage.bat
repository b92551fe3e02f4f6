#!/usr/bin/env bash
# Stand-in for Build_HeartSIPMirage.bat, the build of HeartSIP and its simulator Mirage in the
# workspace (its working directory): fails when the trees were not pulled, reports the
# DEV_PARMS.TXT it builds with, and puts the Mirage stand-in (Mirage.exe, beside this script) at
# GIT\POS_Apps\Mirage\Software\bld\pos\Mirage.exe.
set -eu
res=GIT/POS_Apps/HeartSIP/Software/res/Ingenico/iSC250
[ -d "$res" ] && [ -d GIT/POS_Apps/Mirage ] || { echo "Build_HeartSIPMirage.bat: no HeartSIP or Mirage source" >&2; exit 1; }
if [ -f "$res/DEV_PARMS.TXT" ]; then
  echo "Build_HeartSIPMirage.bat: building with DEV_PARMS.TXT: $(head -n 1 "$res/DEV_PARMS.TXT" | tr -d '\r')"
else
  echo "Build_HeartSIPMirage.bat: building without DEV_PARMS.TXT"
fi
mkdir -p GIT/POS_Apps/Mirage/Software/bld/pos
cp "$(dirname "$(readlink -f "$0")")/Mirage.exe" GIT/POS_Apps/Mirage/Software/bld/pos/Mirage.exe
