#!/usr/bin/env bash
# Stand-in for the display device: there is no real display here.
# Makes a linked pseudo-terminal pair with socat; the path given is the end for the program's
# SerialPort. Prints each framed command that arrives on the other end, one a line, with STX and
# ETX shown as <STX> and <ETX>. Like the display, it answers nothing.
# Usage: stubs/display.sh /tmp/display   (then open a SerialPort on /tmp/display)
set -euo pipefail
socat -u "pty,raw,echo=0,link=$1" STDOUT | stdbuf -o0 tr '\003' '\n' | sed -u 's/\x02/<STX>/g; s/$/<ETX>/'
