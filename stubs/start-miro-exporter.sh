#!/usr/bin/env bash
# Starts the Miro exporter (071) with what it needs on 127.0.0.1: s3rver (S3, :5103), the Miro API stand-in (:5101)
# and the Talk API stand-in (:5102); the exporter listens on :5100. Stops them all on exit.
set -euo pipefail
cd "$(dirname "$0")/.."
pids=()
trap 'kill "${pids[@]}" 2>/dev/null || true' EXIT
[ -d stubs/s3rver/node_modules ] || npm ci --prefix stubs/s3rver --no-audit --no-fund
node stubs/s3rver/start.js 5103 miro-export & pids+=($!)
PORT=5101 node stubs/miro-standin/server.js & pids+=($!)
PORT=5102 TALK_INTERNAL_API_KEY=local-internal-api-key node stubs/talk-api-standin/server.js & pids+=($!)
dotnet run --project 071_TelnoVikTalkMiroExporter
