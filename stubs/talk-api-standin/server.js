// Stand-in for the Talk API routes that the Miro exporter (071) calls: the file upload and the task state callback.
// Listens on 127.0.0.1:PORT (default 5102), checks X-Auth-Token against TALK_INTERNAL_API_KEY, and keeps what it gets
// in DATA_DIR (default ./data): uploads/<fileId> (+ .json with its description) and task-states/<taskId>.json.
// Usage: node server.js
const http = require('http');
const fs = require('fs');
const path = require('path');
const crypto = require('crypto');

const port = Number(process.env.PORT || 5102);
const apiKey = process.env.TALK_INTERNAL_API_KEY || 'local-internal-api-key';
const dataDir = process.env.DATA_DIR || path.join(__dirname, 'data');
for (const dir of ['uploads', 'task-states']) fs.mkdirSync(path.join(dataDir, dir), { recursive: true });

function send(res, status, body) {
  res.writeHead(status, { 'content-type': 'application/json' });
  res.end(body === undefined ? '' : JSON.stringify(body));
}

// Splits a multipart/form-data body into { name, fileName, contentType, value } parts.
function parseMultipart(body, contentType) {
  const boundary = /boundary="?([^";]+)"?/.exec(contentType || '');
  if (!boundary) return null;
  const delimiter = Buffer.from(`--${boundary[1]}`);
  const parts = [];
  let start = body.indexOf(delimiter);
  while (start >= 0) {
    const next = body.indexOf(delimiter, start + delimiter.length);
    if (next < 0) break;
    const chunk = body.subarray(start + delimiter.length + 2, next - 2);
    const headerEnd = chunk.indexOf('\r\n\r\n');
    const headers = chunk.subarray(0, headerEnd).toString('utf8');
    const disposition = /content-disposition:[^\r\n]*/i.exec(headers)?.[0] || '';
    parts.push({
      name: /\bname="?([^";\r\n]+)"?/.exec(disposition)?.[1],
      fileName: /filename\*=utf-8''([^;\r\n]+)/i.exec(disposition)?.[1] ?? /filename="?([^";\r\n]+)"?/.exec(disposition)?.[1],
      contentType: /content-type:\s*([^\r\n]+)/i.exec(headers)?.[1],
      value: chunk.subarray(headerEnd + 4),
    });
    start = next;
  }
  return parts;
}

http.createServer((req, res) => {
  const chunks = [];
  req.on('data', c => chunks.push(c));
  req.on('end', () => {
    const body = Buffer.concat(chunks);
    const url = new URL(req.url, `http://${req.headers.host}`);
    if (req.headers['x-auth-token'] !== apiKey) return send(res, 401, { message: 'Unauthorized' });

    if (req.method === 'POST' && url.pathname === '/api/miro/exporter/upload') {
      const parts = parseMultipart(body, req.headers['content-type']);
      const file = parts?.find(p => p.name === 'file' && p.fileName);
      const field = name => parts?.find(p => p.name === name)?.value.toString('utf8');
      if (!file || !field('domainId') || !field('userId')) return send(res, 400, { message: 'file, domainId and userId are required' });
      const fileId = crypto.randomUUID();
      const contentType = file.contentType || 'application/octet-stream';
      fs.writeFileSync(path.join(dataDir, 'uploads', fileId), file.value);
      fs.writeFileSync(path.join(dataDir, 'uploads', `${fileId}.json`), JSON.stringify({
        fileId, fileName: decodeURIComponent(file.fileName), contentType, domainId: field('domainId'), userId: field('userId'), size: file.value.length,
      }));
      return send(res, 200, { fileId, contentType });
    }

    if (req.method === 'PUT' && url.pathname === '/api/miro/exporter/task/state') {
      let state;
      try { state = JSON.parse(body.toString('utf8')); } catch { return send(res, 400, { message: 'Invalid JSON' }); }
      if (!state?.taskId) return send(res, 400, { message: 'taskId is required' });
      fs.writeFileSync(path.join(dataDir, 'task-states', `${path.basename(state.taskId)}.json`), JSON.stringify(state));
      return send(res, 200);
    }

    send(res, 404, { message: 'Not found' });
  });
}).listen(port, '127.0.0.1', () => console.log(`talk api stand-in on http://127.0.0.1:${port}`));
