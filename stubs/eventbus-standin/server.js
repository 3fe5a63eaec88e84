// Stand-in for the Talk EventBus service that 083's EventBusApiClient calls: HTTP POST/GET v1/state, POST v1/event,
// and the subscription websocket (subscribe, event, ack, ping). State and subscriptions live in memory.
// Presence state updates change a user's status (online while a device is connected, onMeeting while in a room,
// dnd until going online by hand); a change of status is published as a presenceStatus event.
// Delivery is at least once: an event not acknowledged within ACK_TIMEOUT_MS is sent again.
// Listens on 127.0.0.1:PORT (default 5103), websocket on /v1/subscribe; with EVENTBUS_API_KEY set, HTTP calls
// must carry it in X-API-Key. Usage: npm ci && node server.js
const http = require('http');
const zlib = require('zlib');
const crypto = require('crypto');
const { WebSocketServer } = require('ws');

const port = Number(process.env.PORT || 5103);
const apiKey = process.env.EVENTBUS_API_KEY || '';
const ackTimeoutMs = Number(process.env.ACK_TIMEOUT_MS || 30000);

const states = new Map(); // `${domainId}/${userId}` -> { devices: Set, rooms: Set, dnd, status }
const subscriptions = new Map(); // subscriptionId -> { consumerId, eventTypes: Set, domainIds, socket, pending: Map }

const lower = s => (s ? String(s)[0].toLowerCase() + String(s).slice(1) : s);

function send(res, status, body) {
  res.writeHead(status, { 'content-type': 'application/json' });
  res.end(body === undefined ? '' : JSON.stringify(body));
}

function readJson(req) {
  return new Promise((resolve, reject) => {
    const chunks = [];
    req.on('data', c => chunks.push(c));
    req.on('end', () => {
      try {
        let body = Buffer.concat(chunks);
        if ((req.headers['content-encoding'] || '').includes('gzip')) body = zlib.gunzipSync(body);
        resolve(body.length ? JSON.parse(body.toString('utf8')) : null);
      } catch (e) { reject(e); }
    });
    req.on('error', reject);
  });
}

function statusOf(state) {
  if (state.devices.size === 0) return 'offline';
  if (state.rooms.size > 0) return 'onMeeting';
  return state.dnd ? 'dnd' : 'online';
}

// Applies one presenceStatus update; returns the new status when it changed.
function applyPresence(domainId, userId, payload) {
  const key = `${domainId}/${userId}`;
  const state = states.get(key) || { devices: new Set(), rooms: new Set(), dnd: false, status: 'offline' };
  states.set(key, state);
  const device = payload.deviceId || 'default';
  switch (lower(payload.event)) {
    case 'online': state.devices.add(device); break;
    case 'onlineManual': state.devices.add(device); state.dnd = false; break;
    case 'offline': state.devices.delete(device); break;
    case 'enterMeeting': if (payload.roomName) state.rooms.add(payload.roomName); break;
    case 'leaveMeeting': state.rooms.delete(payload.roomName); break;
    case 'dnd': state.dnd = true; break;
    default: throw new Error(`unknown presence event ${payload.event}`);
  }
  const status = statusOf(state);
  if (status === state.status) return null;
  state.status = status;
  return status;
}

function publish(event) {
  for (const [subscriptionId, sub] of subscriptions) {
    if (!sub.eventTypes.has(lower(event.eventType))) continue;
    if (sub.domainIds && sub.domainIds.length && !sub.domainIds.includes(event.domainId)) continue;
    const message = { subscriptionId, ...event, eventType: lower(event.eventType) };
    sub.pending.set(event.eventId, message);
    deliver(sub, message);
  }
}

function deliver(sub, message) {
  if (sub.socket && sub.socket.readyState === 1) sub.socket.send(JSON.stringify({ a: 'event', data: message }));
  setTimeout(() => { if (sub.pending.has(message.eventId)) deliver(sub, message); }, ackTimeoutMs).unref();
}

const server = http.createServer(async (req, res) => {
  try {
    if (apiKey && req.headers['x-api-key'] !== apiKey) return send(res, 401, { errorCode: 'Unauthorized', errorMessage: 'Wrong API key' });
    const url = new URL(req.url, 'http://localhost');

    if (url.pathname === '/v1/state' && req.method === 'GET') {
      const state = states.get(`${url.searchParams.get('domainId')}/${url.searchParams.get('userId')}`);
      if (lower(url.searchParams.get('eventType')) !== 'presenceStatus')
        return send(res, 400, { errorCode: 'BadRequest', errorMessage: 'Only presenceStatus has a state' });
      return send(res, 200, { status: state ? state.status : 'offline' });
    }

    if (url.pathname === '/v1/state' && req.method === 'POST') {
      const updates = await readJson(req);
      if (!Array.isArray(updates)) return send(res, 400, { errorCode: 'BadRequest', errorMessage: 'A list is expected' });
      for (const update of updates) {
        if (lower(update.eventType) !== 'presenceStatus') continue; // heartbeats only keep users alive
        const status = applyPresence(update.domainId, update.userId, update.payload || {});
        if (status) publish({ eventId: crypto.randomUUID(), eventTime: new Date().toISOString(), eventType: 'presenceStatus',
          domainId: update.domainId, payload: { status, userId: update.userId } });
      }
      return send(res, 200);
    }

    if (url.pathname === '/v1/event' && req.method === 'POST') {
      const events = await readJson(req);
      if (!Array.isArray(events)) return send(res, 400, { errorCode: 'BadRequest', errorMessage: 'A list is expected' });
      events.forEach(publish);
      return send(res, 200);
    }

    send(res, 404, { errorCode: 'NotFound', errorMessage: `${req.method} ${url.pathname}` });
  } catch (e) {
    send(res, 400, { errorCode: 'BadRequest', errorMessage: e.message });
  }
});

const wss = new WebSocketServer({ server, path: '/v1/subscribe' });
wss.on('connection', socket => {
  const own = new Set();
  socket.on('message', raw => {
    let message;
    try { message = JSON.parse(raw.toString('utf8')); } catch { return; }
    const data = message.data || {};
    if (message.a === 'ping') return socket.send(JSON.stringify({ a: 'pong', r: message.r }));
    if (message.a === 'subscribe') {
      // One subscription per consumer: a consumer that comes back gets its unacknowledged events again.
      let [subscriptionId, sub] = [...subscriptions].find(([, s]) => s.consumerId === data.consumerId) || [];
      if (!sub) {
        subscriptionId = crypto.randomUUID();
        sub = { consumerId: data.consumerId, pending: new Map() };
        subscriptions.set(subscriptionId, sub);
      }
      Object.assign(sub, { eventTypes: new Set((data.eventTypes || []).map(lower)), domainIds: data.filters && data.filters.domainIds, socket });
      own.add(subscriptionId);
      socket.send(JSON.stringify({ a: 'subscribed', r: message.r, data: { subscriptionId } }));
      for (const pending of sub.pending.values()) socket.send(JSON.stringify({ a: 'event', data: pending }));
      return;
    }
    if (message.a === 'ack') {
      const sub = subscriptions.get(data.subscriptionId);
      if (sub) sub.pending.delete(data.eventId);
    }
  });
  socket.on('close', () => own.forEach(id => { const sub = subscriptions.get(id); if (sub && sub.socket === socket) sub.socket = null; }));
});

server.listen(port, '127.0.0.1', () => console.log(`eventbus stand-in on 127.0.0.1:${port}`));
