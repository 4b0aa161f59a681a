#!/usr/bin/env bash
# Builds the solution and runs the xunit tests under Mono (and Xvfb, since tests open windows).
# Ends with the line "N passed, N failed"; exits non-zero when a test fails or the runner does not end well.
set -uo pipefail
cd "$(dirname "$0")/.."
dotnet build SmartBudget.sln -c Release -v q -nologo || exit 1
RUNNER=tests/SmartBudget.Tests/bin/Release/xunit.console.exe  # copied there by the test project: the start folder
LOG=$(mktemp)
# -noappdomain: no test domain is unloaded at the end (Mono aborts its threads, and the timer scheduler's thread,
# aborted inside its sort, turned the unload into an endless spin). A run still going after 15 minutes gets
# SIGQUIT (Mono writes the stack of every thread to the log), then is killed.
MONO_IOMAP=all xvfb-run -a timeout -s QUIT -k 10 900 mono "$RUNNER" tests/SmartBudget.Tests/bin/Release/SmartBudget.Tests.dll -noshadow -noappdomain -parallel none 2>&1 | tee "$LOG"
rc=${PIPESTATUS[0]}
[ "$rc" -eq 124 ] || [ "$rc" -eq 137 ] && echo "tests/run.sh: the test run did not end within 15 minutes"
line=$(grep -E 'Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+, Skipped: [0-9]+' "$LOG" | tail -1)
total=$(echo "$line" | sed -E 's/.*Total: ([0-9]+).*/\1/'); errors=$(echo "$line" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
failed=$(echo "$line" | sed -E 's/.*Failed: ([0-9]+).*/\1/'); skipped=$(echo "$line" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
if [ -z "$line" ]; then echo "0 passed, 1 failed"; exit 1; fi
# a runner that was killed, or ended with an error of its own, counts as a failure even after a clean summary
[ "$rc" -ne 0 ] && [ $((failed + errors)) -eq 0 ] && errors=1
echo "$((total - failed - skipped)) passed, $((failed + errors)) failed"
[ "$rc" -eq 0 ] && [ "$failed" -eq 0 ] && [ "$errors" -eq 0 ]
