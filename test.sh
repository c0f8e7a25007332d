#!/usr/bin/env bash
# Builds everything and runs all tests under mono and Xvfb; ends with "N passed, N failed".
set -eu
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build JTXExt.slnx -nologo -v:q
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
rc=0
xvfb-run -a mono "$runner" tests/bin/Debug/net48/Tests.dll -noshadow -xml tests/bin/results.xml "$@" || rc=$?
python3 - tests/bin/results.xml <<'PY'
import sys, xml.etree.ElementTree as ET
a = ET.parse(sys.argv[1]).getroot().find('assembly')
print('%s passed, %s failed' % (a.get('passed'), int(a.get('failed')) + int(a.get('errors', 0))))
PY
exit $rc
