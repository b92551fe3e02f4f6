#!/usr/bin/env bash
# Stand-in for PullGITCode.bat USER PASSWORD, the script that pulls the POS repositories from the
# git server into GIT\ of the workspace (its working directory). It lays out the trees that the
# automation job and the other stand-ins use: SytaVio with its automation config and input file,
# HeartSIP's Ingenico resources, Mirage and POSLibs.
set -eu
if [ $# -lt 2 ] || [ -z "$1" ] || [ -z "$2" ]; then
  echo "PullGITCode.bat: usage: PullGITCode.bat USER PASSWORD" >&2
  exit 1
fi
echo "PullGITCode.bat: pulling POS_Apps and POS_Libs as $1"
automation=GIT/POS_Apps/SytaVio/Automation
mkdir -p "$automation" GIT/POS_Apps/HeartSIP/Software/res/Ingenico/iSC250 GIT/POS_Apps/Mirage/Software GIT/POS_Libs/POSLibs
printf 'IPAddress=10.18.26.62\r\nPort=12345\r\nInputFile=Sale_Input.txt\r\n' > "$automation/Test1_Config.txt"
printf 'SALE 10.00\r\nSALE 25.50\r\nREFUND 5.00\r\nSALE 1O.00\r\n' > "$automation/Sale_Input.txt"
