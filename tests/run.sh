#!/usr/bin/env bash
# Builds every part, the stand-ins, the example and the tests, then runs the tests under mono.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build QualaZo.Plugins.AlprAnalysisReports.slnx -nologo -clp:ErrorsOnly
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
set +e
mono "$runner" tests/QualaZo.Plugins.AlprAnalysisReports.Tests/bin/Debug/net48/QualaZo.Plugins.AlprAnalysisReports.Tests.dll -noshadow 2>&1 | tee /tmp/alpr-tests.log
status=${PIPESTATUS[0]}
set -e
summary=$(grep -o 'Total: [0-9]*, Errors: [0-9]*, Failed: [0-9]*, Skipped: [0-9]*' /tmp/alpr-tests.log | tail -n 1)
read -r total errors failed skipped <<<"$(echo "$summary" | grep -o '[0-9]\+' | tr '\n' ' ')"
echo "$((total - failed - skipped)) passed, $((failed + errors)) failed, $skipped skipped"
exit "$status"
