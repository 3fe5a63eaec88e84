// Stand-in for the Barrel file server that the Barrel client (024) calls, and through it 022's BarrelFileStorage:
// files kept in memory per container; multipart upload (refused with 409 on an existing path unless overwrite=true),
// download with byte ranges, file read, metadata patch, copy, delete, and folder listing by pages. Errors answer the
// service error body { requestId, message }. No image or video processing is done: a thumbnail (?size=) is the file
// itself, and transcoding status is whatever metadata a caller patched in. With BARREL_API_KEY set, calls must carry
// it in the "x-api-key" header. Listens on 127.0.0.1:PORT (--port N, or PORT, default 5112). Usage: node server.js
const http = require('http');
const crypto = require('crypto');
const parseMultipart = require('../shared/multipart');

const portArg = process.argv.indexOf('--port');
const port = Number(portArg > 0 ? process.argv[portArg + 1] : process.env.PORT || 5112);
const apiKey = process.env.BARREL_API_KEY || '';
const containers = new Map(); // container name -> Map(path -> { path, content: Buffer, contentType, createdDate, metadata })
const types = { txt: 'text/plain', json: 'application/json', png: 'image/png', jpg: 'image/jpeg', jpeg: 'image/jpeg',
  gif: 'image/gif', pdf: 'application/pdf', mp4: 'video/mp4', webm: 'video/webm', mp3: 'audio/mpeg', wav: 'audio/wav' };

const normalize = p => '/' + p.split('/').filter(Boolean).join('/');
const item = f => ({ path: f.path, size: f.content.length, contentType: f.contentType, createdDate: f.createdDate, metadata: f.metadata });
const json = (res, status, body, headers = {}) => {
  res.writeHead(status, { 'content-type': 'application/json', ...headers });
  res.end(JSON.stringify(body));
};
const fail = (res, status, message, headers) => json(res, status, { requestId: crypto.randomUUID(), message }, headers);

const param = (disposition, name) => {
  const m = new RegExp(`(?:^|;)\\s*${name}=("([^"]*)"|[^;]*)`).exec(disposition || '');
  return m ? (m[2] ?? m[1].trim()) : undefined;
};

function upload(req, res, files, folder, query, body) {
  const parts = parseMultipart(body, req.headers['content-type']);
  const file = parts.find(p => param(p.headers['content-disposition'], 'name') === 'file');
  if (!file) return fail(res, 400, 'Multipart body has no "file" part');
  const disposition = file.headers['content-disposition'];
  const starName = param(disposition, 'filename\\*');
  const fileName = starName ? decodeURIComponent(starName.replace(/^[^']*'[^']*'/, '')) : param(disposition, 'filename');
  const path = normalize(`${folder}/${fileName}`);
  if (files.has(path) && query.get('overwrite') !== 'true') return fail(res, 409, `File ${path} already exists`);
  const metadata = Object.fromEntries(parts.filter(p => p !== file)
    .map(p => [param(p.headers['content-disposition'], 'name'), p.body.toString()]));
  const contentType = file.headers['content-type'] || types[fileName.split('.').pop().toLowerCase()] || 'application/octet-stream';
  const stored = { path, content: file.body, contentType, createdDate: new Date().toISOString(), metadata };
  files.set(path, stored);
  json(res, 200, { storedItems: [item(stored)] });
}

function download(req, res, f) {
  const size = f.content.length;
  const range = /^bytes=(\d*)-(\d*)$/.exec(req.headers.range || '');
  if (!range) {
    res.writeHead(200, { 'content-type': f.contentType, 'content-length': size, 'accept-ranges': 'bytes' });
    return res.end(f.content);
  }
  const from = range[1] === '' ? Math.max(size - Number(range[2]), 0) : Number(range[1]);
  const to = range[1] === '' || range[2] === '' ? size - 1 : Math.min(Number(range[2]), size - 1);
  if (from > to) return fail(res, 416, `Range ${req.headers.range} is outside ${size} bytes`, { 'content-range': `bytes */${size}` });
  res.writeHead(206, { 'content-type': f.contentType, 'content-length': to - from + 1, 'content-range': `bytes ${from}-${to}/${size}` });
  res.end(f.content.subarray(from, to + 1));
}

async function handle(req, res) {
  const url = new URL(req.url, 'http://127.0.0.1');
  const chunks = [];
  for await (const chunk of req) chunks.push(chunk);
  const body = Buffer.concat(chunks);
  if (apiKey && req.headers['x-api-key'] !== apiKey) return fail(res, 401, 'Invalid api key');

  const route = /^\/api\/(folder|file|blob)\/([^/]+)(.*)$/.exec(url.pathname);
  if (!route) return fail(res, 404, `No route for ${req.method} ${url.pathname}`);
  let [, kind, container, rest] = route;
  if (kind === 'file' && req.method === 'PATCH') {
    [, container, rest] = /^([^/]+)(.*)$/.exec(rest.slice(1)) || [];
    kind = 'metadata';
  }
  container = decodeURIComponent(String(container).replace(/\+/g, ' '));
  if (!containers.has(container)) containers.set(container, new Map());
  const files = containers.get(container);
  const path = normalize(decodeURIComponent(rest || ''));
  const found = files.get(path);
  const notFound = () => fail(res, 404, `File ${path} not found`);

  if (kind === 'folder' && req.method === 'GET') {
    const numPage = Number(url.searchParams.get('numPage') || 1);
    const pageSize = Number(url.searchParams.get('pageSize') || 1000);
    const inFolder = [...files.values()].filter(f => f.path.slice(0, f.path.lastIndexOf('/')) === (path === '/' ? '' : path))
      .sort((a, b) => (a.path < b.path ? -1 : a.path > b.path ? 1 : 0));
    return json(res, 200, { storageItems: inFolder.slice((numPage - 1) * pageSize, numPage * pageSize).map(item) });
  }
  if (kind === 'blob' && req.method === 'POST') return upload(req, res, files, path, url.searchParams, body);
  if (kind === 'blob' && req.method === 'GET') return found ? download(req, res, found) : notFound();
  if (kind === 'file' && req.method === 'GET') return found ? json(res, 200, item(found)) : notFound();
  if (kind === 'file' && req.method === 'DELETE') return found && files.delete(path) ? json(res, 200, {}) : notFound();
  if (kind === 'metadata') {
    if (!found) return notFound();
    Object.assign(found.metadata, JSON.parse(body.toString() || '{}'));
    return json(res, 200, item(found));
  }
  if (kind === 'file' && req.method === 'POST') {
    const command = JSON.parse(body.toString() || '{}');
    const source = files.get(normalize(command.source || ''));
    if (!source) return fail(res, 404, `File ${command.source} not found`);
    if (found && !command.overwrite) return fail(res, 409, `File ${path} already exists`);
    const copy = { ...source, path, createdDate: new Date().toISOString(), metadata: { ...source.metadata } };
    files.set(path, copy);
    return json(res, 200, item(copy));
  }
  fail(res, 404, `No route for ${req.method} ${url.pathname}`);
}

http.createServer((req, res) => handle(req, res).catch(e => fail(res, 400, String(e.message))))
  .listen(port, '127.0.0.1', () => console.log(`barrel stand-in listening on 127.0.0.1:${port}`));
