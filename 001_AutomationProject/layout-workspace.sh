#!/usr/bin/env bash
# Lays out a workspace for the nightly job at ROOT: the built AutomationProject.exe with its config
# four levels down (ROOT/AutomationProject/AutomationProject/bin/Release), ROOT/AutomationProject/
# Config.txt, ROOT/DEV_PARMS.TXT, the workspace programs' stand-ins (stubs/workspace) in ROOT, and a
# Subversion repository of prompt files at ROOT/svn that Config.txt's SVNURL names.
# Usage: layout-workspace.sh ROOT [EMAIL]
set -eu
here="$(cd "$(dirname "$0")" && pwd)"
root="$(cd "$1" && pwd)"
bin="$root/AutomationProject/AutomationProject/bin/Release"
mkdir -p "$bin"
cp "$here"/src/bin/Release/net48/* "$bin/"
cp "$here"/../stubs/workspace/* "$root/"
svnadmin create "$root/svn"
mkdir -p "$root/prompts"
printf 'PROMPT_WELCOME=Welcome\r\nPROMPT_INSERT_CARD=Insert card\r\n' > "$root/prompts/Prompts.txt"
svn import -q -m "Prompt files" "$root/prompts" "file://$root/svn/PromptFileGenerator"
rm -r "$root/prompts"
printf 'UserName=automation\nPassword=nightly\nSVNURL=file://%s/svn/PromptFileGenerator\nEmail=%s\n' "$root" "${2:-}" > "$root/AutomationProject/Config.txt"
printf 'DEV_PARMS for the Ingenico iSC250\r\nTERMINAL_ID=0001\r\n' > "$root/DEV_PARMS.TXT"
