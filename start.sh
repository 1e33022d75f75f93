#!/usr/bin/env bash
# Starts DBRestore as a user would: builds it and the SQL Server stand-in, starts the local (127.0.0.1,14331)
# and web (127.0.0.1,14332) stand-in servers afresh with the sample data of stubs/SqlServer/samples, lays
# NPOS.exe (a stand-in file), Backup (with the sample backup pair zipped) and Data beside the exe, and runs
# the utility (under Xvfb when there is no display). The servers stop when the utility closes.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build src/DBRestore.csproj -v q -nologo
dotnet build stubs/SqlServer/SqlServer.csproj -v q -nologo
app=$PWD/src/bin/Debug/net48
run=$PWD/run
server="dotnet $PWD/stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll"
samples=$PWD/stubs/SqlServer/samples
rm -rf "$run" && mkdir -p "$run/local" "$run/web" "$app/Backup" "$app/Data"
touch "$app/NPOS.exe"
(cd "$run/local" && exec $server --data . --login sa:LocalPass1:POS --script "$samples/local.sql" --port 14331) &
(cd "$run/web" && exec $server --data . --login webuser:WebPass1:WebDX --script "$samples/web.sql" --port 14332) &
trap 'kill $(jobs -p) 2>/dev/null' EXIT
while [ ! -f "$run/local/POSDiffBackup.bak" ]; do sleep 0.5; done

# BackupInfo.txt: an Int32 count, then key/value strings as BinaryWriter writes them.
python3 - "$run/local/BackupInfo.txt" <<'PY'
import struct, sys
info = {"StoreName": "Sample Store", "CUID": "STORE01", "LastDXSendIDLocal": "100", "LastDXReceiveIDLocal": "50",
        "DBVersion": "1.0", "CP": "1", "BackupDateTime": "20261201_183000"}
text = lambda s: bytes([len(s.encode())]) + s.encode()
open(sys.argv[1], "wb").write(struct.pack("<i", len(info)) + b"".join(text(k) + text(v) for k, v in info.items()))
PY
rm -f "$app/Backup/"*.zip
zip -qj -P '<backup-archive-password>' "$app/Backup/POSFullBackup.zip" "$run/local/POSFullBackup.bak"
zip -qj -P '<backup-archive-password>' "$app/Backup/POSDiffBackup.zip" "$run/local/POSDiffBackup.bak" "$run/local/BackupInfo.txt"

export MONO_IOMAP=all
if [ -n "${DISPLAY:-}" ]; then mono "$app/DBRestore.exe"; else xvfb-run -a -s "-screen 0 1024x768x24" mono "$app/DBRestore.exe"; fi
