#!/usr/bin/env bash
# Builds every assembly of the solution and runs every test assembly under Mono (Xvfb for Windows Forms).
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build Calnoren.sln -c Debug -nologo -v q
RUNNER="$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
rm -rf test-results && mkdir -p test-results
status=0
for dll in tests/*/bin/Debug/net48/*.Tests.dll; do
  name=$(basename "$dll" .dll)
  timeout -k 10 900 xvfb-run -a mono "$RUNNER" "$dll" -noshadow -parallel none -xml "test-results/$name.xml" || status=1
done
passed=$(cat test-results/*.xml | grep -o '<test [^>]*result="Pass"' | wc -l || true)
failed=$(cat test-results/*.xml | grep -o '<test [^>]*result="Fail"' | wc -l || true)
echo "$passed passed, $failed failed"
exit $status
