#!/usr/bin/env bash
# Builds the program, then runs it as a user would, under one Xvfb, on tests/in.png (a 4 x 3 PNG).
cd "$(dirname "$0")/.."
if [ "$1" != inner ]; then
	log=$(dotnet build src 2>&1) || { echo "$log"; echo "0 passed, 1 failed"; exit 1; }
	exec xvfb-run -a bash tests/run.sh inner
fi
exe=$PWD/src/bin/Debug/net48/ImageConverter.exe
cd "$(mktemp -d)" && cp "$OLDPWD/tests/in.png" . && echo text > in.txt
passed=0 failed=0

# run ARGS: starts the program; where box names a window, waits for it and presses Return on it.
run() {
	timeout 60 mono "$exe" "$@" > out.txt 2>&1 & pid=$!
	shown=no
	if [ -n "$box" ] && w=$(timeout 20 xdotool search --sync --onlyvisible --name "$box" | head -1) && [ -n "$w" ]; then
		shown=yes; xdotool key --window "$w" Return 2> /dev/null
	fi
	wait $pid; rc=$?
}
check() {
	if eval "$2"; then passed=$((passed + 1)); echo "ok   $1"; else failed=$((failed + 1)); echo "FAIL $1"; cat out.txt; fi
}

run in.png out.bmp 8 6
check "png to bmp at 8 x 6" '[ $rc = 0 ] && file out.bmp | grep -q "PC bitmap.* 8 x 6 "'
run in.png same.gif -1 -1
check "-1 -1 keeps the source size" '[ $rc = 0 ] && file same.gif | grep -q "GIF image data.* 4 x 3"'
run in.png photo.JPG 8 6
check ".JPG output written as .jpeg" '[ $rc = 0 ] && [ ! -e photo.JPG ] && file photo.jpeg | grep -q "JPEG image data.* 8x6"'
box='^in.txt$' run in.txt bad.bmp 8 6
check "unsupported input refused" '[ $shown = yes ] && [ $rc = 0 ] && grep -q "Conversion Failed!" out.txt && [ ! -e bad.bmp ]'
box='^bad.txt$' run in.png bad.txt 8 6
check "unlisted output format refused" '[ $shown = yes ] && [ $rc = 0 ] && grep -q "Conversion Failed!" out.txt && [ ! -e bad.txt ]'
box='^OK$' run in.png two.bmp
check "too few arguments refused" '[ $shown = yes ] && [ $rc = 0 ] && ! grep -q Exception out.txt && [ ! -e two.bmp ]'

echo "$passed passed, $failed failed"
[ $failed = 0 ]
