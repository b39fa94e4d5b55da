# Sourced by start.sh and test.sh: starts what the program needs beside the database, once.
# The PSValidacionesCFDi web-service stand-in on 127.0.0.1:8733, with its catalog database.
if ! pgrep -f PSValidacionesCFDi.exe >/dev/null; then
    (cd / && nohup mono "$root/stubs/PSValidacionesCFDi/bin/Debug/net48/PSValidacionesCFDi.exe" >/tmp/psvalidaciones.log 2>&1 &)
    for _ in $(seq 50); do grep -q "PSValidacionesCFDi en" /tmp/psvalidaciones.log 2>/dev/null && break; sleep 0.2; done
fi
# A display for Windows Forms.
if [ -z "${DISPLAY:-}" ]; then
    export DISPLAY=:99
    pgrep -f "Xvfb :99" >/dev/null || { Xvfb :99 -screen 0 1280x1024x24 >/dev/null 2>&1 & sleep 1; }
fi
# The drive letter that Windows keeps in windir; PS_Licencia reads the system drive from it.
export windir='C:\Windows'
