#!/usr/bin/env bash
# Entries and a log file reach the Valtara stand-in through the service; SIGINT stops it.
set -m
cd "$(dirname "$0")/.."
dotnet build -v q || exit 1
printf 'line 1\nline 2\n' > bin/app.log
python3 stubs/valtara.py > bin/valtara.out 2> /dev/null &
dotnet bin/Debug/net10.0/LoggingForwarderService.dll > bin/service.out &
url=http://localhost:5080
curl -s --retry 9 --retry-connrefused -d 'entry 1' $url/entries
curl -s -d 'entry 2' $url/entries
curl -s --data-binary @bin/app.log $url/files/app.log
kill -INT %2
wait %2
kill %1
if printf '/entries entry 1\n/entries entry 2\n/files/app.log line 1\nline 2\n\n' | diff - bin/valtara.out && grep -q 'Topshelf exit code: Ok' bin/service.out
then
	echo '1 passed, 0 failed'
else
	echo '0 passed, 1 failed'
	exit 1
fi
