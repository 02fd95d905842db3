#!/usr/bin/env bash
# The one build-and-test command: builds every project of qualelia.sln into out/, then runs
# every test project (tests/*/bin/Debug/*.Tests.dll) with the xunit console runner under Mono in Xvfb.
set -uo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build qualelia.sln -nologo -v q -clp:NoSummary || exit 1
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
# The runner runs from a copy whose config keeps an exception on a pool thread from ending the process: Mono's
# net.tcp listener throws there when a service host closes while an accept is pending (a Mono fault).
mkdir -p out/xunit-runner
cp "$packages/xunit.runner.console/2.9.3/tools/net48/"* out/xunit-runner/
sed -i 's|<runtime>|<runtime><legacyUnhandledExceptionPolicy enabled="1" />|' out/xunit-runner/xunit.console.exe.config
# The server stand-in that tests run in-process keeps its I/O configuration beside the running program (with
# -noappdomain the runner's folder): each run starts from the stand-in's own configuration, as the server does.
cp stubs/qualelia.Server/qualelia.Server.IoConfig.xml out/xunit-runner/
runner=out/xunit-runner/xunit.console.exe
status=0 passed=0 failed=0 skipped=0
for dll in tests/*/bin/Debug/*.Tests.dll; do
  [ -e "$dll" ] || continue
  log=$(mktemp)
  # each test dll runs in an empty home of its own: Mono keeps the file dialogs' last folder (~/.mono/mwf_config) and
  # the registry there, and a last folder since removed sent the S7 import's file dialog to a missing ~/Desktop, whose
  # message box nothing closed
  export HOME=$(mktemp -d)
  # one test class at a time: forms made on two threads at once corrupt libgdiplus' (pango's) heap
  timeout 1200 xvfb-run -a mono "$runner" "$dll" -noappdomain -parallel none 2>&1 | tee "$log"
  rc=${PIPESTATUS[0]}
  # A run that hangs is run once more, and says so: after a native crash (a libgdiplus heap corruption, seen in one
  # fresh-clone run of the I/O manager tests in five, cause not found yet) mono's crash reporter does not end.
  if [ "$rc" -eq 124 ]; then
    echo "== $dll did not end within 20 minutes: running it once more"
    timeout 1200 xvfb-run -a mono "$runner" "$dll" -noappdomain -parallel none 2>&1 | tee "$log"
    rc=${PIPESTATUS[0]}
  fi
  [ "$rc" -eq 0 ] || status=1
  grep -qE 'Total: 0$' "$log" && { rm -f "$log"; continue; }   # a test project with no test yet
  line=$(grep -E 'Total: [0-9]+, Errors' "$log" | tail -1)
  if [ -z "$line" ]; then status=1; failed=$((failed + 1)); continue; fi
  total=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<<"$line")
  f=$(sed -E 's/.*Failed: ([0-9]+).*/\1/' <<<"$line")
  e=$(sed -E 's/.*Errors: ([0-9]+).*/\1/' <<<"$line")
  s=$(sed -E 's/.*Skipped: ([0-9]+).*/\1/' <<<"$line")
  passed=$((passed + total - f - s)) failed=$((failed + f + e)) skipped=$((skipped + s))
  rm -f "$log"
done
echo "$passed passed, $failed failed, $skipped skipped"
[ "$failed" -eq 0 ] || status=1
exit $status
