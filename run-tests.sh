#!/bin/bash
# Builds every part and runs all the tests. The service must be started first (BookCommunityService/start.sh).
set -e
cd "$(dirname "$0")"
[ -n "$DISPLAY" ] || exec xvfb-run -a -s "-screen 0 1280x1024x24" bash "$0" "$@"
for p in QuameRen.Controls.ChartControl/example QuameRen.Controls.ProgressControl/example tests; do
	dotnet build "$p" -nologo -v q
done
set +e
mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" tests/bin/Debug/net48/Tests.dll -noshadow | tee /tmp/xunit.out
rc=${PIPESTATUS[0]}
grep -o "Total: [0-9]*, Errors: [0-9]*, Failed: [0-9]*" /tmp/xunit.out | tail -1 | awk -F'[:,] *' '{ print "tests: " $2 - $6 - $4 " passed, " $6 + $4 " failed" }'
exit $rc
