#!/usr/bin/env bash
# Starts and stops the pyrometer stand-ins (stubs/PyrometerStandIn): each runs in a network
# namespace of its own, joined to this machine by a veth pair (/31 addresses, where the link's
# computed broadcast is the peer's address, unless the host end names another prefix, as
# 10.77.0.5/30 does, with a broadcast address of its own). Needs root.
#   stubs/standin.sh start [settings file]    default: stubs/standins.txt (one stand-in a line)
#   stubs/standin.sh stop
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
run=/run/pyrometer-standin
exe="$here/PyrometerStandIn/bin/Debug/net48/PyrometerStandIn.exe"

stop() {
    for pidfile in "$run"/*.pid; do
        [ -e "$pidfile" ] || continue
        ns="$(basename "$pidfile" .pid)"
        kill "$(cat "$pidfile")" 2>/dev/null || true
        rm -f "$pidfile"
        ip netns del "$ns" 2>/dev/null || true
        ip link del "$ns" 2>/dev/null || true
    done
}

start() {
    stop
    mkdir -p "$run"
    dotnet build "$here/PyrometerStandIn/PyrometerStandIn.csproj" -nologo -v q >"$run/build.log" || { cat "$run/build.log"; exit 1; }
    grep -v '^#' "${1:-$here/standins.txt}" | while read -r ns hostip standinip args; do
        [ -n "$ns" ] || continue
        prefix=31
        case "$hostip" in */*) prefix="${hostip#*/}"; hostip="${hostip%/*}" ;; esac
        ip netns add "$ns"
        ip link add "$ns" type veth peer name "$ns-d"
        ip link set "$ns-d" netns "$ns"
        ip addr add "$hostip/$prefix" brd + dev "$ns"
        ip link set "$ns" up
        ip netns exec "$ns" ip addr add "$standinip/$prefix" brd + dev "$ns-d"
        ip netns exec "$ns" ip link set "$ns-d" up
        ip netns exec "$ns" ip link set lo up
        # shellcheck disable=SC2086
        ip netns exec "$ns" mono "$exe" $args >"$run/$ns.log" 2>&1 &
        echo $! >"$run/$ns.pid"
        for _ in $(seq 100); do
            grep -q "pyrometer stand-in:" "$run/$ns.log" && break
            kill -0 "$(cat "$run/$ns.pid")" 2>/dev/null || { cat "$run/$ns.log"; exit 1; }
            sleep 0.2
        done
        echo "$ns at $standinip: $(grep "pyrometer stand-in:" "$run/$ns.log")"
    done
}

case "${1:-}" in
    start) start "${2:-}" ;;
    stop) stop ;;
    *) echo "usage: $0 start [settings file] | stop" >&2; exit 2 ;;
esac
