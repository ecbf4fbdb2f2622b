#!/usr/bin/env bash
# Installs what the build needs (Debian packages), builds Enterprise.sln and runs the tests
# under Mono. Prints "N passed, N failed" and exits non-zero when a step or a test fails.
set -euo pipefail
cd "$(dirname "$0")"

# One run at a time: the tests' SQL Server stand-in has one port.
exec 9>/tmp/enterprise-run-tests.lock
flock 9

# Mono runs the build; LibreOffice and poppler-utils convert documents (the converter's tests).
packages="mono-devel libreoffice-writer libreoffice-calc libreoffice-impress poppler-utils"
missing=""
for p in $packages; do
  dpkg -s "$p" >/dev/null 2>&1 || missing="$missing $p"
done
if [ -n "$missing" ]; then
  export DEBIAN_FRONTEND=noninteractive
  apt-get update -q
  apt-get install -y -q --no-install-recommends $missing
fi

dotnet build Enterprise.sln -nologo -v q

# The SQL Server stand-in, on a fresh SQLite file made from db/, for the tests' connection strings.
dbdir="$(mktemp -d)"
stubs/SqlServer/start.sh 14331 "$dbdir/tests.sqlite" 9>&-
trap 'kill "$(cat "$dbdir/tests.sqlite.pid")" 2>/dev/null || true' EXIT

# The site, for tests/Web: its SQL Server stand-in (14330) and Apache with mod_mono (8080).
./start.sh 9>&-

results="$(mktemp -d)/results.xml"
set +e
run_xunit() { (cd tests/bin/Debug && timeout -k 10 300 mono xunit.console.exe Tests.dll -noshadow -xml "$results"); }
run_xunit
# Mono can hang now and then unloading the tests' AppDomain after the last test (its timer thread is
# aborted mid-sort); the results are written only after the unload, so such a run is made once more.
[ -s "$results" ] || run_xunit
set -e
passed=$(grep -o '<assembly [^>]*' "$results" | sed -n 's/.* passed="\([0-9]*\)".*/\1/p' | head -1)
failed=$(grep -o '<assembly [^>]*' "$results" | sed -n 's/.* failed="\([0-9]*\)".*/\1/p' | head -1)
errors=$(grep -o '<assembly [^>]*' "$results" | sed -n 's/.* errors="\([0-9]*\)".*/\1/p' | head -1)
failed=$(( ${failed:-0} + ${errors:-0} ))
echo "${passed:-0} passed, ${failed} failed"
[ "${passed:-0}" -gt 0 ] && [ "$failed" -eq 0 ]
