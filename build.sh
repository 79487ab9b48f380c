#!/usr/bin/env bash
# Builds every project of the solution and runs the tests under Mono (in a virtual X display,
# for the WinForms controls). Prints "N passed, M failed" and exits non-zero when a test fails.
set -o pipefail
cd "$(dirname "$0")"
dotnet build Fenlemex.slnx -c Release -nologo -v q || exit 1

packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
log=$(mktemp)
MONO_IOMAP=all xvfb-run -a mono "$runner" tests/Fenlemex.Tests/bin/Release/net48/Fenlemex.Tests.dll -noshadow -nologo 2>&1 | tee "$log"
status=$?

summary=$(grep -oE 'Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+, Skipped: [0-9]+' "$log" | tail -1)
rm -f "$log"
if [ -z "$summary" ]; then
    echo "0 passed, 1 failed"
    exit 1
fi
read -r total errors failed skipped <<< "$(echo "$summary" | grep -oE '[0-9]+' | tr '\n' ' ')"
echo "$((total - errors - failed - skipped)) passed, $((failed + errors)) failed"
[ "$status" -eq 0 ] && [ "$((failed + errors))" -eq 0 ]
