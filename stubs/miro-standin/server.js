// Stand-in for the Miro REST API (OAuth token exchange, boards, items, connectors, tags, image/document resources)
// as the Miro exporter (071) calls it. Boards come from the JSON files in ./boards (or MIRO_BOARDS_DIR); listen on
// 127.0.0.1:PORT (default 5101). Usage: node server.js
const http = require('http');
const fs = require('fs');
const path = require('path');
const crypto = require('crypto');

const port = Number(process.env.PORT || 5101);
const boardsDir = process.env.MIRO_BOARDS_DIR || path.join(__dirname, 'boards');
const filesDir = path.join(__dirname, 'files');
const boards = fs.readdirSync(boardsDir).filter(f => f.endsWith('.json'))
  .map(f => JSON.parse(fs.readFileSync(path.join(boardsDir, f), 'utf8')));
const usedCodes = new Set();
const tokens = new Set();

function send(res, status, body) {
  res.writeHead(status, { 'content-type': 'application/json' });
  res.end(body === undefined ? '' : JSON.stringify(body));
}

// Board JSON names its own links as {base}/...; they point back at this server.
function withBase(value, base) {
  return JSON.parse(JSON.stringify(value).replaceAll('{base}', base));
}

function page(list, offset, limit) {
  return { data: list.slice(offset, offset + limit), total: list.length, size: Math.min(limit, Math.max(0, list.length - offset)), offset, limit, type: 'list' };
}

function cursorPage(list, q) {
  const start = Number(q.get('cursor') || 0), limit = Number(q.get('limit') || 10);
  const result = { data: list.slice(start, start + limit), total: list.length, size: 0, limit, type: 'cursor-list' };
  result.size = result.data.length;
  if (start + limit < list.length) result.cursor = String(start + limit);
  return result;
}

http.createServer((req, res) => {
  const url = new URL(req.url, `http://${req.headers.host}`);
  const q = url.searchParams;
  const base = `http://${req.headers.host}`;
  const parts = url.pathname.split('/').filter(Boolean);

  if (req.method === 'POST' && url.pathname === '/v1/oauth/token') {
    const code = q.get('code');
    if (q.get('grant_type') !== 'authorization_code' || !code || !q.get('client_id') || !q.get('client_secret'))
      return send(res, 400, { status: 400, code: 'invalidParameters', message: 'grant_type, code, client_id and client_secret are required' });
    if (usedCodes.has(code))
      return send(res, 400, { status: 400, code: 'invalid_grant', message: 'The authorization code has already been used' });
    usedCodes.add(code);
    const token = crypto.randomBytes(24).toString('base64url');
    tokens.add(token);
    return send(res, 200, { access_token: token, token_type: 'bearer', scope: 'boards:read', expires_in: 3599, user_id: '3074457350000000001', team_id: boards[0]?.board.team?.id });
  }

  if (req.method === 'GET' && parts[0] === 'files' && parts.length === 2) {
    const file = path.join(filesDir, path.basename(decodeURIComponent(parts[1])));
    if (!fs.existsSync(file)) return send(res, 404, { status: 404, message: 'Not found' });
    res.writeHead(200, { 'content-type': 'application/octet-stream' });
    return res.end(fs.readFileSync(file));
  }

  if (parts[0] !== 'v2' || parts[1] !== 'boards' || req.method !== 'GET') return send(res, 404, { status: 404, message: 'Not found' });
  const auth = /^Bearer (.+)$/.exec(req.headers.authorization || '');
  if (!auth || !tokens.has(auth[1])) return send(res, 401, { status: 401, code: 'tokenNotProvided', message: 'Invalid access token' });

  if (parts.length === 2) {
    const teamId = q.get('team_id');
    const list = boards.filter(b => !teamId || b.board.team?.id === teamId).map(b => withBase(b.board, base));
    return send(res, 200, page(list, Number(q.get('offset') || 0), Number(q.get('limit') || 20)));
  }

  const entry = boards.find(b => b.board.id === parts[2]);
  if (!entry) return send(res, 404, { status: 404, code: 'boardNotFound', message: 'Board not found' });
  const rest = parts.slice(3).join('/');

  if (rest === '') return send(res, 200, withBase(entry.board, base));
  if (rest === 'items') {
    const tagId = q.get('tag_id');
    if (!tagId) return send(res, 200, cursorPage(withBase(entry.items, base), q));
    const tagged = withBase(entry.items.filter(i => (i.tagIds || []).includes(tagId)), base);
    return send(res, 200, page(tagged, Number(q.get('offset') || 0), Number(q.get('limit') || 10)));
  }
  if (rest === 'connectors') return send(res, 200, cursorPage(entry.connectors || [], q));
  if (rest === 'tags') return send(res, 200, page(entry.tags || [], Number(q.get('offset') || 0), Number(q.get('limit') || 20)));

  const resource = /^resources\/(images|documents)\/([^/]+)$/.exec(rest);
  const fileName = resource && (entry.files || {})[resource[2]];
  if (!fileName) return send(res, 404, { status: 404, message: 'Resource not found' });
  return send(res, 200, { type: resource[1] === 'images' ? 'image' : 'document', url: `${base}/files/${encodeURIComponent(fileName)}` });
}).listen(port, '127.0.0.1', () => console.log(`miro stand-in on http://127.0.0.1:${port}`));
