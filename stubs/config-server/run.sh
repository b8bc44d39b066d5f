#!/usr/bin/env bash
# Replacement for the game's remote config server (projects.config.example, which can't be had):
# serves the config files of a folder over HTTP on this machine's port 80 with Python's own
# http.server. The folder is the first argument, by default files/ beside this script (no block);
# block/ serves a config with ShowBlockDialog set. The game fetches /cow/config.json from it once
# /etc/hosts points projects.config.example at 127.0.0.1.
dir="${1:-$(dirname "$0")/files}"
exec python3 -m http.server 80 --bind 127.0.0.1 --directory "$dir"
