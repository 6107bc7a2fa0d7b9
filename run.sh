#!/usr/bin/env bash
# ./run.sh test    builds everything and runs every test
# ./run.sh server  starts the server window (RenlaVia.Win)
# ./run.sh print   starts the print helper by hand
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all DOTNET_CLI_TELEMETRY_OPTOUT=1 DOTNET_NOLOGO=1

install_missing() {
  local need=()
  command -v mono >/dev/null || need+=(mono-complete)
  command -v xvfb-run >/dev/null || need+=(xvfb)
  command -v xauth >/dev/null || need+=(xauth)
  if [ ${#need[@]} -gt 0 ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${need[@]}" >/dev/null
  fi
}

# The stand-ins the tests and the server need: the SQL Server stand-in's PostgreSQL, the printers' CUPS.
# The tests begin from fresh databases (start_stand_ins fresh); the server keeps the ones it finds.
start_stand_ins() {
  if [ -f stubs/db/start.sh ]; then bash stubs/db/start.sh "${1:-}"; fi
  if [ -f stubs/printers/start.sh ]; then bash stubs/printers/start.sh; fi
}

case "${1:-}" in
  test)
    install_missing
    start_stand_ins fresh
    dotnet build RenlaVia.sln -c Release -nologo -v q
    results=$(mktemp -d)
    set +e
    xvfb-run -a dotnet test tests/RenlaVia.Tests/RenlaVia.Tests.csproj -c Release --no-build -nologo \
      --logger "trx;LogFileName=results.trx" --results-directory "$results"
    rc=$?
    set -e
    python3 - "$results/results.trx" <<'PY'
import sys, xml.etree.ElementTree as ET
c = ET.parse(sys.argv[1]).getroot().find('.//{*}Counters')
print(f"{c.get('passed')} passed, {c.get('failed')} failed")
PY
    exit $rc
    ;;
  server)
    install_missing
    start_stand_ins
    dotnet build RenlaVia.Win/RenlaVia.Win.csproj -c Release -nologo -v q
    # The window keeps its settings beside the exe and writes Flap3Log.txt in the current folder: run it from there.
    cd RenlaVia.Win/bin/Release/net48
    if [ -n "${DISPLAY:-}" ]; then exec mono RenlaVia.Win.exe; else exec xvfb-run -a mono RenlaVia.Win.exe; fi
    ;;
  print)
    install_missing
    dotnet build RenlaVia.Print/RenlaVia.Print.csproj -c Release -nologo -v q
    exec mono RenlaVia.Print/bin/Release/net48/RenlaVia.Print.exe
    ;;
  *)
    echo "usage: $0 test|server|print" >&2; exit 2 ;;
esac
