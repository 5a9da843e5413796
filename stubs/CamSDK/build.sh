#!/usr/bin/env bash
# Builds the C stand-ins of the native SDK libraries into the output folder given as $1, under the
# file names the DllImport strings resolve to on Linux (a backslash is part of the file name here).
set -e
src="$(cd "$(dirname "$0")" && pwd)"
out="$1"
[ "$(uname)" = Linux ] || exit 0
cc() { gcc -shared -fPIC -pthread -O2 -o "$out/$2" "$src/$1" -lm; }
cc CmCapture4.c 'CamSDK\CmCapture4.dll.so'
cc CmImage.c 'CamSDK\CmImage.dll'
cc UvcEuKey.c 'CamSDK\UvcEuKey.dll.so'
cc UsbHidKeyTools.c 'CamSDK\UsbHidKeyTools.dll.so'
