#!/usr/bin/env bash
# Builds DBRestore, the stand-ins and the tests, then runs the tests under Mono and Xvfb; the tests start
# their own stand-in SQL Servers on free loopback ports.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build stubs/SqlServer/SqlServer.csproj -v q -nologo
dotnet build tests/DBRestore.Tests/DBRestore.Tests.csproj -v q -nologo
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
cd tests/DBRestore.Tests/bin/Debug/net48
rc=0
MONO_IOMAP=all xvfb-run -a -s "-screen 0 1024x768x24" mono "$runner" DBRestore.Tests.dll -noshadow | tee test-output.txt || rc=$?
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/echo "$((\1-\2-\3-\4)) passed, $((\2+\3)) failed, \4 skipped"/p' test-output.txt | sh
exit $rc
