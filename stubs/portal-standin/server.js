// Stand-in for the Portal services that the Portal clients (013/020/047) call: the Alwiss gateway topology,
// requisites user get (requisites/v1.6/users/{id}) and API-key resolve (apikeys/v3.0/resolve-key), and for the sign-in
// by login and password that SpeechCore's portal session provider calls (auth/v5.13/authenticate-by-pass).
// Data comes from DATA_DIR (default ./data: users.json, apikeys.json, logins.json) and is kept in memory.
// Listens on 127.0.0.1:PORT (default 18100); without PORT it also listens on every 127.0.0.1 port named in
// stubs/cluster-config/topology/*, so clients that find the services by topology name reach it too.
// Errors answer in the Portal's error body: {"ErrorStatus": "...", "ErrorMessages": [...]}.
// Usage: node server.js
const http = require('http');
const crypto = require('crypto');
const fs = require('fs');
const path = require('path');

const mainPort = Number(process.env.PORT || 18100);
const dataDir = process.env.DATA_DIR || path.join(__dirname, 'data');
const topologyDir = path.join(__dirname, '..', 'cluster-config', 'topology');
const serviceTypes = ['Addresses', 'Fias', 'Requisites', 'Certificates', 'Authorizator', 'Permissions', 'BillingAccounts',
  'Auth', 'Predictor', 'ApiKeyResolver', 'Events', 'Sessions', 'Cerberus', 'Enigma', 'EnigmaPublic', 'EnigmaProxy',
  'Invites', 'Heracles'];

const read = name => JSON.parse(fs.readFileSync(path.join(dataDir, name), 'utf8'));
const users = new Map(read('users.json').map(u => [u.id.toLowerCase(), u]));
const apiKeys = new Map(read('apikeys.json').map(k => [k.apiKey.toLowerCase(), k]));
const logins = new Map(read('logins.json').map(l => [l.login.toLowerCase(), l]));

function send(res, status, body) {
  res.writeHead(status, { 'content-type': 'application/json' });
  res.end(body === undefined ? '' : JSON.stringify(body));
}
const error = (res, status, errorStatus, message) => send(res, status, { ErrorStatus: errorStatus, ErrorMessages: [message] });

function readBody(req) {
  return new Promise(resolve => {
    const chunks = [];
    req.on('data', c => chunks.push(c));
    req.on('end', () => resolve(Buffer.concat(chunks).toString('utf8')));
  });
}

async function handle(req, res) {
  const url = new URL(req.url, 'http://127.0.0.1');
  const p = url.pathname.replace(/\/+$/, '');
  let m;
  if (req.method === 'GET' && p.startsWith('/alwiss')) {
    const base = `http://127.0.0.1:${mainPort}/`;
    return send(res, 200, Object.fromEntries(serviceTypes.map(t => [t, base])));
  }
  if (req.method === 'GET' && (m = /^\/requisites\/v1\.6\/users\/([0-9a-fA-F-]{36})$/.exec(p))) {
    if (!req.headers['x-kontur-apikey'] && !req.headers['authorization'])
      return error(res, 401, 'AuthenticationError', 'No API key or session given.');
    const user = users.get(m[1].toLowerCase());
    return user ? send(res, 200, user) : error(res, 404, 'UserNotFound', `User ${m[1]} not found.`);
  }
  if (req.method === 'POST' && p === '/apikeys/v3.0/resolve-key') {
    let request;
    try { request = JSON.parse(await readBody(req)); } catch { return error(res, 400, 'IncorrectFormat', 'Body is not JSON.'); }
    const key = apiKeys.get(String(request.apiKey || '').toLowerCase());
    if (!key) return error(res, 404, 'ApiKeyNotFound', 'API key not found.');
    const wanted = url.searchParams.getAll('claim');
    const missing = wanted.filter(c => !key.claims.includes(c));
    if (missing.length) return error(res, 403, 'AccessDenied', `Missing claims: ${missing.join(', ')}.`);
    const { apiKey, ...resolved } = key;
    return send(res, 200, resolved);
  }
  if (req.method === 'POST' && p === '/auth/v5.13/authenticate-by-pass') {
    let password;
    try { password = JSON.parse(await readBody(req)); } catch { return error(res, 400, 'IncorrectFormat', 'Body is not JSON.'); }
    const login = logins.get((url.searchParams.get('login') || '').toLowerCase());
    if (!login || login.password !== password) return error(res, 401, 'WrongLoginOrPassword', 'Wrong login or password.');
    return send(res, 200, { SessionId: crypto.randomUUID() });
  }
  return error(res, 404, 'IncorrectRequest', `No route ${req.method} ${p}.`);
}

const ports = new Set([mainPort]);
if (!process.env.PORT && fs.existsSync(topologyDir))
  for (const f of fs.readdirSync(topologyDir))
    for (const line of fs.readFileSync(path.join(topologyDir, f), 'utf8').split('\n')) {
      const found = /^http:\/\/127\.0\.0\.1:(\d+)/.exec(line.trim());
      if (found) ports.add(Number(found[1]));
    }
for (const port of ports)
  http.createServer((req, res) => handle(req, res).catch(e => error(res, 500, 'UnknownError', String(e))))
    .listen(port, '127.0.0.1', () => console.log(`portal stand-in on 127.0.0.1:${port}`));
