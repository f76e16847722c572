#!/usr/bin/env bash
# Installs, on Debian 12 (x86_64 or aarch64), what building the game and its content, running the
# tests and starting the game need. Run as root, or as a user who may sudo.
set -euo pipefail

SUDO=""
if [ "$(id -u)" -ne 0 ]; then SUDO="sudo"; fi
export DEBIAN_FRONTEND=noninteractive

$SUDO apt-get update
# Running: SDL2, OpenAL (the unversioned libopenal.so is in -dev), Mesa, Xvfb.
# Content build: FreeImage and FreeType (unversioned libraries in -dev), fontconfig with the
# DejaVu fonts, ffmpeg for sounds. Driving and looking: xdotool, ImageMagick, x11-apps, sox.
$SUDO apt-get install -y --no-install-recommends \
    xvfb xauth libsdl2-2.0-0 libopenal1 libopenal-dev libgl1-mesa-dri \
    libfreeimage3 libfreeimage-dev libfreetype-dev fontconfig fonts-dejavu-core ffmpeg \
    xdotool imagemagick x11-apps sox

# MGCB's WAV importer runs mgcb-ffprobe and mgcb-ffmpeg from PATH.
for tool in ffprobe ffmpeg; do
    printf '#!/bin/sh\nexec /usr/bin/%s "$@"\n' "$tool" | $SUDO tee "/usr/local/bin/mgcb-$tool" > /dev/null
    $SUDO chmod +x "/usr/local/bin/mgcb-$tool"
done
