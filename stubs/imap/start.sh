#!/bin/bash
# Starts the local IMAP server (dovecot) for the Gmail/IMAP migration: 127.0.0.1 port 10143, no SSL,
# any e-mail address with the password "secret". Run as root. Does nothing if it already answers.
# "start.sh stop" stops it. Mail is kept under $IMAP_DIR (default /tmp/ixrovio-imap).
dir="${IMAP_DIR:-/tmp/ixrovio-imap}"
conf="$dir/dovecot.conf"
if [ "$1" = "stop" ]; then
    [ -f "$conf" ] && doveadm -c "$conf" stop
    exit 0
fi
if (exec 3<>/dev/tcp/127.0.0.1/10143) 2>/dev/null; then
    exit 0
fi
mkdir -p "$dir/run" "$dir/state" "$dir/mail"
chown dovecot:dovecot "$dir/mail"
sed "s|@DIR@|$dir|g" "$(dirname "$0")/dovecot.conf" > "$conf"
dovecot -c "$conf" || exit 1
for i in $(seq 50); do
    (exec 3<>/dev/tcp/127.0.0.1/10143) 2>/dev/null && exit 0
    sleep 0.1
done
echo "dovecot did not start; see $dir/dovecot.log" >&2
exit 1
