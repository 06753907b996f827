#!/usr/bin/env bash
# Builds every project of the solution and runs all tests under Mono (with a virtual display for the wizard's forms).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build MailMigrationWizard.slnx -nologo -v q
packages=$(dotnet nuget locals global-packages --list | sed 's/^[^:]*: *//')
export MONO_IOMAP=all
log=$(mktemp)
trap 'rm -f "$log"' EXIT
xvfb-run -a mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" tests/bin/Debug/net48/Tests.dll -noshadow -parallel none "$@" | tee "$log"
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' "$log" | tail -n 1 |
  awk '{ printf "%d passed, %d failed, %d skipped\n", $1 - $2 - $3 - $4, $2 + $3, $4; exit ($2 + $3 > 0) }'
