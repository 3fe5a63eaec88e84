#!/usr/bin/env bash
# Starts the whiteboards host (058) with what it needs on 127.0.0.1: the MongoDB stand-in (:27017), redis (:6379),
# RabbitMQ (:5672), the EventBus stand-in (:5120), the user-roles stand-in (:5121), the Normativ stand-in (:5122) and
# the NTP stand-in (UDP :12300); the host listens on :5123 (websocket on /ws). Stops what it started on exit.
set -euo pipefail
cd "$(dirname "$0")/.."
pids=()
started_redis=
started_rabbit=
cleanup() {
  kill "${pids[@]}" 2>/dev/null || true
  [ -z "$started_redis" ] || redis-cli -p 6379 shutdown nosave >/dev/null 2>&1 || true
  [ -z "$started_rabbit" ] || rabbitmqctl stop >/dev/null 2>&1 || true
}
trap cleanup EXIT
wait_port() { for _ in $(seq 150); do (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null && return 0; sleep 0.2; done; echo "port $1 did not open" >&2; return 1; }

[ -d stubs/mongo-standin/node_modules ] || npm ci --prefix stubs/mongo-standin --no-audit --no-fund
[ -d stubs/eventbus-standin/node_modules ] || npm ci --prefix stubs/eventbus-standin --no-audit --no-fund
if ! (exec 3<>/dev/tcp/127.0.0.1/27017) 2>/dev/null; then
  node stubs/mongo-standin/server.js --port 27017 & pids+=($!)
  wait_port 27017
fi
if ! redis-cli -p 6379 ping >/dev/null 2>&1; then
  redis-server --port 6379 --bind 127.0.0.1 --daemonize yes --save '' >/dev/null && started_redis=1
fi
if ! rabbitmq-diagnostics -q ping >/dev/null 2>&1; then
  rabbitmq-server -detached && started_rabbit=1
  for _ in $(seq 90); do rabbitmq-diagnostics -q ping >/dev/null 2>&1 && break; sleep 2; done
fi
PORT=5120 EVENTBUS_API_KEY=local-eventbus-key node stubs/eventbus-standin/server.js & pids+=($!)
PORT=5121 USERROLES_API_KEY=local-userroles-key node stubs/userroles-standin/server.js & pids+=($!)
PORT=5122 NORMATIV_API_KEY=local-normativ-key node stubs/normativ-standin/server.js & pids+=($!)
node stubs/ntp-standin/server.js --port 12300 & pids+=($!)
wait_port 5120; wait_port 5121; wait_port 5122
dotnet run --project 058_TelnoVikTalkWhiteboardsHost
