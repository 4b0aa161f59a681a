#!/usr/bin/env bash
# Builds the solution and runs the xunit tests under Mono (and Xvfb, since tests open windows).
# Ends with the line "N passed, N failed"; exits non-zero when a test fails.
set -uo pipefail
cd "$(dirname "$0")/.."
dotnet build SmartBudget.sln -c Release -v q -nologo || exit 1
RUNNER=tests/SmartBudget.Tests/bin/Release/xunit.console.exe  # copied there by the test project: the start folder
LOG=$(mktemp)
MONO_IOMAP=all xvfb-run -a mono "$RUNNER" tests/SmartBudget.Tests/bin/Release/SmartBudget.Tests.dll -noshadow -parallel none 2>&1 | tee "$LOG"
rc=${PIPESTATUS[0]}
line=$(grep -E 'Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+, Skipped: [0-9]+' "$LOG" | tail -1)
total=$(echo "$line" | sed -E 's/.*Total: ([0-9]+).*/\1/'); errors=$(echo "$line" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
failed=$(echo "$line" | sed -E 's/.*Failed: ([0-9]+).*/\1/'); skipped=$(echo "$line" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
if [ -z "$line" ]; then echo "0 passed, 1 failed"; exit 1; fi
echo "$((total - failed - skipped)) passed, $((failed + errors)) failed"
[ "$rc" -eq 0 ] && [ "$failed" -eq 0 ] && [ "$errors" -eq 0 ]
