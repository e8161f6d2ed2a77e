#!/usr/bin/env bash
# Stand-in for the sound device: these machines have no sound card, so this starts a PulseAudio
# server (Debian package pulseaudio) with a null sink, "null", when no sound server answers.
# The game's music plays into it; `parec -d null.monitor --raw` records what it plays.
if ! pactl info >/dev/null 2>&1; then
    pulseaudio -n --daemonize=yes --exit-idle-time=-1 \
        --load="module-null-sink sink_name=null" --load=module-native-protocol-unix
fi
