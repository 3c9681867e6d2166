#!/bin/sh
# Starts the game: makes the run folder with the two names the code uses, then runs the player
# under a virtual display.  Usage: examples/Player/start.sh INPUTFILE [GAZEFILE]
set -e
root="$(cd "$(dirname "$0")/../.." && pwd)"
# With no input file the player shows its usage. Both files are resolved before the folder changes.
[ -n "$1" ] || exec mono "$root/examples/Player/bin/Debug/net48/Player.exe"
input="$(realpath "$1")"
gaze="${2:+$(realpath "$2")}"
run="$root/run"
mkdir -p "$run"
cd "$run"
# .\gazemouse\MinimalGazeDataStream.exe is a link of exactly that name to the built helper. Mono
# also checks the name with slashes, so "gazemouse" links to the helper's folder, and MONO_PATH
# lets the helper find its stand-in there.
helper="$root/002_MinimalGazeDataStream/bin/Debug/net48"
ln -sf "$helper/MinimalGazeDataStream.exe" '.\gazemouse\MinimalGazeDataStream.exe'
ln -sfn "$helper" gazemouse
ln -sf /usr/share/fonts/truetype/wqy/wqy-zenhei.ttc 'c:\windows\fonts\msgothic.ttc'
if [ -z "$gaze" ]; then gaze="$run/gaze.txt"; printf '640 360\n' > "$gaze"; fi
export MONO_PATH="$helper" EYEX_GAZE_FILE="$gaze"
export UNITY_DATA_PATH="${UNITY_DATA_PATH:-$run}" SAVEGAME_PATH="${SAVEGAME_PATH:-$run/SaveGame}"
exec xvfb-run -a -s "-dpi 120 -noreset" mono "$root/examples/Player/bin/Debug/net48/Player.exe" "$input"
