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
  # one test class at a time: forms made on two threads at once corrupt libgdiplus' (pango's) heap.
  # A run that hangs (20 minutes) or ends in a native crash is run again, up to three runs, and the log says so: a
  # libgdiplus heap corruption (cause not found yet) still ends some fresh-clone runs of the I/O manager tests, and
  # mono's crash reporter then does not end, so a crash ("Native Crash Reporting") ends the run at once.
  for attempt in 1 2 3; do
    : > "$log"; rm -f "$log.rc"
    setsid bash -c 'timeout 1200 xvfb-run -a mono "$0" "$1" -noappdomain -parallel none > "$2" 2>&1; echo $? > "$2.rc"' \
      "$runner" "$dll" "$log" &
    pid=$!
    tail -n +1 -f --pid=$pid "$log" &
    while [ ! -e "$log.rc" ]; do
      if grep -q 'Native Crash Reporting' "$log"; then
        sleep 5; pkill -KILL -s $pid; wait $pid 2>/dev/null; echo 134 > "$log.rc"
      fi
      sleep 2
    done
    wait $pid 2>/dev/null; sleep 1
    rc=$(cat "$log.rc"); rm -f "$log.rc"
    { [ "$rc" -eq 124 ] || [ "$rc" -eq 134 ]; } && [ "$attempt" -lt 3 ] || break
    echo "== $dll hung or crashed (exit $rc): running it once more"
  done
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
