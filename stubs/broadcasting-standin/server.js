// Stand-in for the Talk broadcasting service: the api/... routes that 079's BroadcastingServiceApiClient calls.
// Per broadcasting task it keeps whether artifacts may still be loaded (until marked ready or failed); per
// recording the uploaded audio (a repeat is refused as ValidationError/alreadyUploaded) and video; per recording
// version the video-editor workflow (started once; its cleanup starts once, after it); and the summary and scenario
// agents started (a second start of a running scenario answers started: false).
// Listens on 127.0.0.1:PORT (default 5111); with BROADCASTING_API_KEY set, calls must carry it in X-API-Key.
// Usage: node server.js
const http = require('http');

const port = Number(process.env.PORT || 5111);
const apiKey = process.env.BROADCASTING_API_KEY || '';

const finishedTasks = new Map(); // broadcastingTaskId -> 'ready' | 'error'
const audio = new Map(); // recordingKey -> { domainUrl, broadcastingTaskId, bytes }
const video = new Map();
const summaryAgents = new Set();
const scenarioAgents = new Set();
const videoEdits = new Map(); // recordingId/version -> 'started' | 'cleanup'

class HttpError extends Error {
  constructor(status, code, message, details) { super(message); this.status = status; this.code = code; this.details = details; }
}
const need = (q, name) => {
  if (!q.get(name)) throw new HttpError(400, 'ValidationError', `${name} is required`);
  return q.get(name);
};
const openTask = q => {
  const id = need(q, 'broadcastingTaskId');
  if (finishedTasks.has(id)) throw new HttpError(400, 'ValidationError', `Task ${id} is ${finishedTasks.get(id)}`);
  return id;
};
const upload = (store, key, q, bytes) => {
  const broadcastingTaskId = openTask(q);
  if (store === audio && store.has(key))
    throw new HttpError(400, 'ValidationError', `Audio of ${key} is already uploaded`, { errorCode: 'alreadyUploaded' });
  store.set(key, { domainUrl: need(q, 'domainUrl'), broadcastingTaskId, bytes });
};

const routes = [
  ['POST', 'api/broadcastingTasks/readyArtifacts', (p, q) => { finishedTasks.set(openTask(q), 'ready'); }],
  ['POST', 'api/broadcastingTasks/errorArtifacts', (p, q) => { finishedTasks.set(openTask(q), 'error'); }],
  ['GET', 'api/broadcastingTasks/canLoadArtifacts', (p, q) => { openTask(q); }],
  ['POST', 'api/recordings/:key/audio/empty', (p, q) => upload(audio, p.key, q, 0)],
  ['POST', 'api/recordings/:key/audio', (p, q, body) => upload(audio, p.key, q, body.length)],
  ['POST', 'api/recordings/:key/video', (p, q, body) => upload(video, p.key, q, body.length)],
  ['POST', 'api/recordings/videoeditor/internal/:recordingId/:version/start', p =>
    ({ started: !videoEdits.has(`${p.recordingId}/${p.version}`) && !!videoEdits.set(`${p.recordingId}/${p.version}`, 'started') })],
  ['POST', 'api/recordings/videoeditor/internal/:recordingId/:version/cleanup', p =>
    ({ started: videoEdits.get(`${p.recordingId}/${p.version}`) === 'started' && !!videoEdits.set(`${p.recordingId}/${p.version}`, 'cleanup') })],
  ['POST', 'api/agents/summary/internal/:taskId/start', p => ({ started: !summaryAgents.has(p.taskId) && !!summaryAgents.add(p.taskId) })],
  ['POST', 'api/agents/scenario/:runId/start', p => ({ started: !scenarioAgents.has(p.runId) && !!scenarioAgents.add(p.runId) })],
  ['POST', 'api/agents/scenario/:runId/terminate', p => {
    if (!scenarioAgents.delete(p.runId)) throw new HttpError(404, 'NotFound', `Scenario ${p.runId} is not running`);
  }],
];

function match(pattern, path) {
  const want = pattern.split('/'), got = path.split('/');
  if (want.length !== got.length) return null;
  const params = {};
  for (let i = 0; i < want.length; i++) {
    if (want[i].startsWith(':')) params[want[i].slice(1)] = decodeURIComponent(got[i]);
    else if (want[i] !== got[i]) return null;
  }
  return params;
}

http.createServer((req, res) => {
  const chunks = [];
  req.on('data', c => chunks.push(c));
  req.on('end', () => {
    let status = 200, result;
    try {
      if (apiKey && req.headers['x-api-key'] !== apiKey) throw new HttpError(401, 'Unauthorized', 'Wrong API key');
      const url = new URL(req.url, 'http://localhost');
      const path = url.pathname.replace(/^\/+|\/+$/g, '');
      const route = routes.map(([method, pattern, handler]) => method === req.method && [match(pattern, path), handler]).find(r => r && r[0]);
      if (!route) throw new HttpError(404, 'NotFound', `${req.method} ${url.pathname}`);
      result = route[1](route[0], url.searchParams, Buffer.concat(chunks));
    } catch (e) {
      status = e.status || 500;
      result = { errorCode: e.code || 'InternalError', errorMessage: e.message, errorDetails: e.details };
    }
    res.writeHead(status, { 'content-type': 'application/json' });
    res.end(result === undefined ? '' : JSON.stringify(result));
  });
}).listen(port, '127.0.0.1', () => console.log(`broadcasting stand-in on 127.0.0.1:${port}`));
