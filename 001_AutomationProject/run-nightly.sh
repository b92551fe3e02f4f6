#!/usr/bin/env bash
# Runs the nightly job once as it runs at night, in a workspace laid out in a temporary folder:
# starts an SMTP server on this machine (Debian's python3-aiosmtpd, port 25, needs root), runs
# AutomationProject.exe under Mono, then shows the mail received.
set -eu
here="$(cd "$(dirname "$0")" && pwd)"
dotnet build "$here/src/AutomationProject.csproj" -c Release -v q
root="$(mktemp -d)"
"$here/layout-workspace.sh" "$root" "nightly@example.com"
mkdir -p "$root/mail/cur" "$root/mail/new" "$root/mail/tmp"
/usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:25 -c aiosmtpd.handlers.Mailbox "$root/mail" &
smtp=$!
trap 'kill $smtp' EXIT
cd "$root/AutomationProject/AutomationProject/bin/Release"
PATH="$root:$PATH" MONO_IOMAP=all mono AutomationProject.exe
echo "== Mail received =="
/usr/bin/python3 "$here/show-mail.py" "$root"/mail/new/*
