// Stand-in for the Drive2 document service that the Drive2 client (009) calls: documents kept in memory; write, read
// (fields, content with ranges, multipart), patch, delete, search and count by the filters 064 builds (the string
// filter DSL and the JSON FilterEx tree), chunked (partial) uploads, copy and move, links (a key that reads the document
// through GET v2/documents/{key}), and search/count on the views and news of the newsfeeds that definitions.json defines
// (a view: a folder Path and a Filter; a newsfeed: a Mask of path segments, "*" for any). Paths may carry a "/drive" prefix.
// Listens on 127.0.0.1:PORT (--port N, or PORT, default 18100). Usage: node server.js --port 18100
const http = require('http');
const crypto = require('crypto');
const parseMultipart = require('../shared/multipart');

const portArg = process.argv.indexOf('--port');
const port = Number(portArg > 0 ? process.argv[portArg + 1] : process.env.PORT || 18100);
const documents = new Map(); // lower-cased path -> { path, fields, content: Buffer|null, type, createdAt, updatedAt }
const uploads = new Map(); // upload id -> { mode, path, fields, deleted, contentType, parts: Map(offset -> Buffer), total }
const links = new Map(); // link id -> lower-cased document path
const news = []; // { path, operation } of every write, change and delete, in order
const { Views: views, Newsfeeds: newsfeeds } = require('./definitions.json');

const key = p => p.split('/').filter(Boolean).join('/').toLowerCase();
const now = () => new Date().toISOString();

function send(res, status, body, headers = {}) {
  const isBuffer = Buffer.isBuffer(body);
  res.writeHead(status, { 'content-type': isBuffer ? 'application/octet-stream' : 'application/json', ...headers });
  res.end(body === undefined ? '' : isBuffer ? body : JSON.stringify(body));
}

const view = (doc, projections) => ({
  Path: doc.path,
  Fields: Object.fromEntries(Object.entries(doc.fields).filter(([n]) => !projections || projections.some(p => p.toLowerCase() === n.toLowerCase()))),
  Content: doc.content ? { Type: doc.type, Length: doc.content.length } : null,
});
const etag = doc => `"${crypto.createHash('md5').update(doc.content || '').digest('hex')}"`;
const prop = (obj, name) => obj && Object.entries(obj).find(([k]) => k.toLowerCase() === name.toLowerCase())?.[1];

function multipart(parts) {
  const boundary = crypto.randomUUID();
  const chunks = parts.flatMap(p => [Buffer.from(`--${boundary}\r\nContent-Type: ${p.type}\r\n\r\n`), p.body, Buffer.from('\r\n')]);
  return { boundary, body: Buffer.concat([...chunks, Buffer.from(`--${boundary}--\r\n`)]) };
}

// ---- field values: the { Type, Value } JSON of DriveDocumentValue, plus the reserved fields
function fieldValue(doc, name) {
  const n = name.toLowerCase();
  if (n === '_path') return { Type: 'String', Value: doc.path };
  if (n === '_depth') return { Type: 'Int', Value: doc.path.split('/').length };
  if (n === '_createdat') return { Type: 'Datetime', Value: doc.createdAt };
  if (n === '_updatedat') return { Type: 'Datetime', Value: doc.updatedAt };
  return prop(doc.fields, name);
}

// Compares a stored value with a filter value; returns <0, 0, >0, or NaN when they don't compare.
function compare(field, value) {
  const type = String(field.Type).toLowerCase();
  if (type === 'datetime') return Date.parse(field.Value) - Date.parse(value instanceof Date ? value.toISOString() : value);
  if (type === 'int' || type === 'long') return typeof value === 'number' || typeof value === 'bigint' ? Number(field.Value) - Number(value) : NaN;
  if (type === 'bool') return String(field.Value) === String(value) ? 0 : NaN;
  if (type === 'guid') return String(field.Value).toLowerCase() === String(value).toLowerCase() ? 0 : 1;
  return String(field.Value) < String(value) ? -1 : String(field.Value) > String(value) ? 1 : 0;
}

function matchOperator(field, op, value, caseSensitive) {
  if (!field) return false;
  const text = s => (caseSensitive ? String(s) : String(s).toLowerCase());
  switch (op) {
    case '=': case '==': return compare(field, value) === 0;
    case '!=': return compare(field, value) !== 0;
    case '>': return compare(field, value) > 0;
    case '>=': return compare(field, value) >= 0;
    case '<': return compare(field, value) < 0;
    case '<=': return compare(field, value) <= 0;
    case 'prefix': return text(field.Value).startsWith(text(value));
    case 'suffix': return text(field.Value).endsWith(text(value));
    case 'substr': return text(field.Value).includes(text(value));
    default: throw new Error(`Unknown operator ${op}`);
  }
}

// ---- the string filter DSL of Kontur.Rest.Filter: (name op value), ((a)And(b)), (Exist name)
function parseFilter(text) {
  let i = 0;
  const expect = c => { if (text[i] !== c) throw new Error(`'${c}' expected at ${i} in ${text}`); i++; };
  function group() {
    expect('(');
    if (text[i] !== '(') return leaf();
    const items = [group()];
    let op = null;
    while (text[i] !== ')') {
      const m = /^(And|Or)/i.exec(text.slice(i));
      if (!m) throw new Error(`And/Or expected at ${i} in ${text}`);
      op = m[1].toLowerCase(); i += m[1].length;
      items.push(group());
    }
    expect(')');
    return items.length === 1 ? items[0] : { logical: op, items };
  }
  function leaf() {
    let end = i, quote = null;
    for (; end < text.length; end++) {
      const c = text[end];
      if (quote) { if (c === '\\') end++; else if (c === quote) quote = null; }
      else if (c === "'" || c === '"') quote = c;
      else if (c === ')') break;
    }
    const body = text.slice(i, end);
    i = end;
    expect(')');
    const presence = /^(Exist|Absent) (.+)$/.exec(body);
    if (presence) return { presence: presence[1], name: presence[2] };
    const m = /^([^=!~<>@]+)(~~|!~|!@|!=|<=|>=|=|~|<|>|@)(.*)$/s.exec(body);
    if (!m) throw new Error(`Bad comparison ${body}`);
    return { name: decodeURIComponent(m[1]), op: m[2], ...leafValue(m[2], m[3].trim()) };
  }
  const result = group();
  if (i !== text.length) throw new Error(`Trailing input at ${i} in ${text}`);
  return result;
}

function leafValue(op, raw) {
  let mode = null;
  if (op === '~' || op === '!~') {
    if (raw.startsWith('*') && raw.endsWith('*')) { mode = 'substr'; raw = raw.slice(1, -1); }
    else if (raw.endsWith('*')) { mode = 'prefix'; raw = raw.slice(0, -1); }
  }
  const quoted = /^(['"])(.*)\1$/s.exec(raw);
  if (quoted) return { mode, value: quoted[2].replace(/\\(.)/g, '$1') };
  if (/^-?\d+l$/i.test(raw)) return { mode, value: Number(raw.slice(0, -1)) };
  if (/^-?\d+$/.test(raw)) return { mode, value: Number(raw) };
  if (raw === 'true' || raw === 'false') return { mode, value: raw };
  if (/^\d{4}-\d\d-\d\dT/.test(raw)) return { mode, value: new Date(raw) };
  return { mode, value: raw };
}

function matchFilter(node, doc) {
  if (node.logical === 'and') return node.items.every(n => matchFilter(n, doc));
  if (node.logical === 'or') return node.items.some(n => matchFilter(n, doc));
  const field = fieldValue(doc, node.name);
  if (node.presence) return (node.presence === 'Exist') === (field !== undefined);
  switch (node.op) {
    case '~': return matchOperator(field, node.mode || '=', node.value, false);
    case '!~': return !matchOperator(field, node.mode || '=', node.value, false);
    case '@': return !!field && Array.isArray(field.Value) && field.Value.includes(node.value);
    case '!@': return !field || !Array.isArray(field.Value) || !field.Value.includes(node.value);
    case '~~': return !!field && new RegExp(node.value).test(String(field.Value));
    default: return matchOperator(field, node.op, node.value, true);
  }
}

// ---- the JSON FilterEx tree (FilterNode): Type Or=0 And=1 Value=2 FieldPresent=3 FieldAbsent=4 Path=5 ValueInList=6
function matchFilterEx(node, doc) {
  const type = prop(node, 'Type') ?? 0;
  const children = prop(node, 'Children') || [];
  if (type === 0) return children.some(n => matchFilterEx(n, doc));
  if (type === 1) return children.every(n => matchFilterEx(n, doc));
  const name = prop(node, 'FieldName');
  if (type === 3) return fieldValue(doc, name) !== undefined;
  if (type === 4) return fieldValue(doc, name) === undefined;
  const field = type === 5 ? fieldValue(doc, '_path') : fieldValue(doc, name);
  const occurs = prop(node, 'OccursCondition') ?? 0;
  if (!field) return occurs !== 0;
  const value = prop(prop(node, 'Value'), 'Value');
  const op = prop(node, 'ComparisonOperator') || '==';
  const caseSensitive = prop(node, 'CaseSensitive') ?? true;
  const matched = type === 6
    ? (field.Value || []).some(item => matchOperator({ Type: 'String', Value: item }, op, value, caseSensitive))
    : matchOperator(field, op, value, caseSensitive);
  return occurs === 2 ? !matched : matched;
}

// A search or count, within the view it runs on (if any): the view's folder and both filters.
function find(query, onView = {}) {
  const root = key(prop(onView, 'Path') || prop(query, 'Path') || '');
  const filters = [query, onView].map(q => ({ parsed: prop(q, 'Filter') ? parseFilter(prop(q, 'Filter')) : null, filterEx: prop(q, 'FilterEx') }));
  return [...documents.entries()]
    .filter(([k]) => !root || k.startsWith(root + '/'))
    .map(([, doc]) => doc)
    .filter(doc => filters.every(({ parsed, filterEx }) => (!parsed || matchFilter(parsed, doc)) && (!filterEx || matchFilterEx(filterEx, doc))));
}

function search(query, onView) {
  const sortOn = prop(query, 'SortOn');
  const descending = prop(query, 'SortOrder') === 1;
  let found = find(query, onView);
  if (sortOn) found.sort((a, b) => (descending ? -1 : 1) * compare(fieldValue(a, sortOn) || { Value: '' }, (fieldValue(b, sortOn) || { Value: '' }).Value));
  const skip = prop(query, 'Skip') ?? 0;
  const take = prop(query, 'Take') ?? 100;
  return found.slice(skip, skip + take).map(doc => view(doc, prop(query, 'Projections')));
}

const recordWrite = doc => news.push({ path: doc.path, operation: { Write: { When: now(), Document: view(doc) } } });
const recordDelete = path => news.push({ path, operation: { Delete: { DocumentPath: path } } });

// Copies (or moves) the document at from, and with recursive its children, to the same places under to.
function transfer(from, to, recursive, replace, move) {
  const source = key(from);
  const moved = [...documents.entries()].filter(([k]) => k === source || (recursive && k.startsWith(source + '/')));
  if (!moved.some(([k]) => k === source)) return [404, `Document ${from} not found`];
  const target = doc => to + doc.path.slice(from.length);
  if (!replace && moved.some(([, doc]) => documents.has(key(target(doc))))) return [409, `Document ${to} already exists`];
  for (const [k, doc] of moved) {
    if (move) {
      documents.delete(k);
      recordDelete(doc.path);
    }
    const copy = move ? Object.assign(doc, { path: target(doc) }) : { ...doc, path: target(doc), fields: structuredClone(doc.fields), createdAt: now(), updatedAt: now() };
    documents.set(key(copy.path), copy);
    recordWrite(copy);
  }
  return [200];
}

function applyFields(doc, update, remove) {
  for (const [name, value] of Object.entries(update || {})) doc.fields[name] = value;
  for (const name of remove || []) delete doc.fields[name];
  doc.updatedAt = now();
}

function readBody(req) {
  return new Promise(resolve => {
    const chunks = [];
    req.on('data', c => chunks.push(c));
    req.on('end', () => resolve(Buffer.concat(chunks)));
  });
}

async function handle(req, res) {
  const url = new URL(req.url, 'http://127.0.0.1');
  const route = url.pathname.replace(/^\/drive(?=\/)/, '');
  const q = name => url.searchParams.get(name);
  const body = await readBody(req);
  const json = () => (body.length ? JSON.parse(body.toString()) : {});
  const docMatch = /^\/v2\/documents\/(.+)$/.exec(route);
  const special = docMatch && req.method === 'POST' && /^(search|count|copy|move|create-link|delete-link\/.+)$/.test(docMatch[1]);
  const normal = p => String(p).split('/').filter(Boolean).join('/');

  if (docMatch && !special) {
    const path = decodeURIComponent(docMatch[1]).split('/').filter(Boolean).join('/');
    const existing = documents.get(key(path)) || (req.method === 'GET' ? documents.get(links.get(path)) : undefined);
    if (req.method === 'PUT') {
      if (existing && q('replace-if-exists') !== 'true') return send(res, 409, `Document ${path} already exists`);
      const doc = { path, fields: {}, content: null, type: null, createdAt: now(), updatedAt: now() };
      const uploadType = q('upload-type');
      if (uploadType === 'fields') doc.fields = json();
      else if (uploadType === 'content') Object.assign(doc, { content: body, type: req.headers['content-type'] });
      else {
        const [model, content] = parseMultipart(body, req.headers['content-type']);
        Object.assign(doc, { fields: JSON.parse(model.body.toString()), content: content.body, type: content.headers['content-type'] });
      }
      documents.set(key(path), doc);
      recordWrite(doc);
      return send(res, 200, view(doc));
    }
    if (!existing) return send(res, 404, `Document ${path} not found`);
    if (req.method === 'GET') {
      const projections = url.searchParams.getAll('projections');
      const download = q('download');
      if (download === 'fields') return send(res, 200, view(existing, projections.length ? projections : null));
      if (download === 'multipart') {
        const parts = [{ type: 'application/json', body: Buffer.from(JSON.stringify(view(existing, projections.length ? projections : null))) }];
        if (existing.content) parts.push({ type: existing.type, body: existing.content });
        const { boundary, body: multipartBody } = multipart(parts);
        return send(res, 200, multipartBody, { 'content-type': `multipart/related; boundary=${boundary}`, etag: etag(existing) });
      }
      const content = existing.content || Buffer.alloc(0);
      const range = /^bytes=(\d+)-(\d+)$/.exec(req.headers.range || '');
      if (!range) return send(res, 200, content, { 'content-type': existing.type || 'application/octet-stream', etag: etag(existing) });
      const from = Number(range[1]);
      const to = Math.min(Number(range[2]), content.length - 1);
      if (from > to) return send(res, 416, `Range ${req.headers.range} is outside of ${content.length} bytes`);
      return send(res, 206, content.subarray(from, to + 1), {
        'content-type': existing.type || 'application/octet-stream', etag: etag(existing), 'content-range': `bytes ${from}-${to}/${content.length}`,
      });
    }
    if (req.method === 'PATCH') {
      let patch = json, content = null;
      if (/^multipart\//.test(req.headers['content-type'] || '')) {
        const [model, part] = parseMultipart(body, req.headers['content-type']);
        patch = () => JSON.parse(model.body.toString());
        content = part;
      }
      const p = patch();
      if (prop(p, 'Filter') && !matchFilter(parseFilter(prop(p, 'Filter')), existing)) return send(res, 412, 'Filter does not match');
      if (prop(p, 'FilterEx') && !matchFilterEx(prop(p, 'FilterEx'), existing)) return send(res, 412, 'Filter does not match');
      applyFields(existing, prop(p, 'FieldsToUpdate'), prop(p, 'FieldsToDelete'));
      news.push({ path: existing.path, operation: { Change: { When: now(), DocumentName: existing.path, Patch: { UpdatedFields: prop(p, 'FieldsToUpdate'), DeletedFields: prop(p, 'FieldsToDelete') } } } });
      if (content) Object.assign(existing, { content: content.body, type: content.headers['content-type'] });
      return send(res, 200, view(existing));
    }
    if (req.method === 'DELETE') {
      for (const [k, doc] of [...documents.entries()]) if (k === key(path) || (q('recursive') === 'true' && k.startsWith(key(path) + '/'))) {
        documents.delete(k);
        recordDelete(doc.path);
      }
      return send(res, 200);
    }
  }
  if (req.method === 'POST' && route === '/v2/documents/search') return send(res, 200, search(json()));
  if (req.method === 'POST' && route === '/v2/documents/count') return send(res, 200, { Count: find(json()).length });
  if (req.method === 'POST' && route === '/v2/documents/copy') {
    const copy = json();
    const [status, message] = transfer(normal(prop(copy, 'From')), normal(prop(copy, 'To')), q('copy-mode') === 'Recursive', q('replace-if-exists') === 'true', false);
    return send(res, status, message);
  }
  if (req.method === 'POST' && route === '/v2/documents/move') {
    const move = json();
    const from = normal(prop(move, 'MoveRoot'));
    const to = normal(`${prop(move, 'NewParent')}/${prop(move, 'NewRootName') ?? from.split('/').pop()}`);
    const [status, message] = transfer(from, to, q('recursive') === 'true', q('replace-if-exists') === 'true', true);
    return send(res, status, message);
  }
  if (req.method === 'POST' && route === '/v2/documents/create-link') {
    const info = json();
    const path = normal(prop(info, 'Path'));
    if (!documents.has(key(path))) return send(res, 404, `Document ${path} not found`);
    const id = (prop(info, 'Id') || crypto.randomUUID()).toString();
    const linkId = prop(info, 'LinkType') === 0 ? id.toLowerCase() : id; // LinkType.LowerCased
    links.set(linkId, key(path));
    const prefix = url.pathname.startsWith('/drive/') ? '/drive' : '';
    return send(res, 200, { Id: linkId, Uri: `http://${req.headers.host}${prefix}/v2/documents/${encodeURIComponent(linkId)}` });
  }
  const linkMatch = /^\/v2\/documents\/delete-link\/(.+)$/.exec(route);
  if (req.method === 'POST' && linkMatch) {
    const id = decodeURIComponent(linkMatch[1]);
    links.delete(q('link-type') === 'LowerCased' ? id.toLowerCase() : id);
    return send(res, 200);
  }
  const viewMatch = /^\/v2\/views\/([^/]+)\/(search|count)$/.exec(route);
  if (req.method === 'POST' && viewMatch) {
    const onView = views.find(v => v.Name === decodeURIComponent(viewMatch[1]));
    if (!onView) return send(res, 404, `View ${viewMatch[1]} not found`);
    const query = json();
    if (viewMatch[2] === 'search') return send(res, 200, search(query, onView));
    const skip = prop(query, 'Skip') ?? 0;
    return send(res, 200, { Count: Math.max(0, Math.min(find(query, onView).length - skip, prop(query, 'Take') ?? Infinity)) });
  }
  const feedMatch = /^\/v2\/newsfeeds\/([^/]+)\/news$/.exec(route);
  if (req.method === 'GET' && feedMatch) {
    const feed = newsfeeds.find(f => f.Name === decodeURIComponent(feedMatch[1]));
    if (!feed) return send(res, 404, `Newsfeed ${feedMatch[1]} not found`);
    const mask = feed.Mask.split('/');
    const covers = path => path.split('/').length === mask.length && path.split('/').every((s, i) => mask[i] === '*' || mask[i] === s);
    const offset = Number(q('offset') || 0);
    const limit = Number(q('limit') || 100);
    return send(res, 200, news.filter(n => covers(n.path)).map((n, i) => ({ Offset: i, Operation: n.operation })).slice(offset, offset + limit));
  }

  if (req.method === 'POST' && (route === '/v2/partial-uploads/init-create' || route === '/v2/partial-uploads/init-patch')) {
    const id = q('id');
    const request = json();
    const path = String(prop(request, 'path')).split('/').filter(Boolean).join('/');
    const upload = { path, contentType: prop(request, 'contentType'), parts: new Map(), total: null };
    if (route.endsWith('init-create')) {
      if (documents.has(key(path)) && q('replace-if-exists') !== 'true') return send(res, 409, `Document ${path} already exists`);
      Object.assign(upload, { mode: 'create', fields: prop(request, 'fields') || {} });
    } else {
      const existing = documents.get(key(path));
      if (!existing) return send(res, 404, `Document ${path} not found`);
      if (prop(request, 'filter') && !matchFilter(parseFilter(prop(request, 'filter')), existing)) return send(res, 412, 'Filter does not match');
      if (prop(request, 'filterEx') && !matchFilterEx(prop(request, 'filterEx'), existing)) return send(res, 412, 'Filter does not match');
      const fields = prop(request, 'fields') || {};
      Object.assign(upload, { mode: 'patch', fields: prop(fields, 'update'), deleted: prop(fields, 'delete') });
    }
    uploads.set(id, upload);
    return send(res, 200, { Id: id });
  }
  const uploadMatch = /^\/v2\/partial-uploads\/([^/]+)\/(resume|upload)$/.exec(route);
  if (uploadMatch) {
    const upload = uploads.get(decodeURIComponent(uploadMatch[1]));
    if (!upload) return send(res, 404, `Upload ${uploadMatch[1]} not found`);
    const received = () => [...upload.parts.values()].reduce((sum, part) => sum + part.length, 0);
    if (uploadMatch[2] === 'resume') return send(res, 200, { Bytes: received() });
    const range = /^bytes (\d+)-(\d+)\/(\d+|\*)$/.exec(req.headers['content-range'] || '');
    if (!range || Number(range[2]) - Number(range[1]) + 1 !== body.length) return send(res, 400, 'Content-Range does not describe the body');
    upload.parts.set(Number(range[1]), body);
    if (range[3] !== '*') upload.total = Number(range[3]);
    if (upload.total === null || received() !== upload.total) return send(res, 200);
    const content = Buffer.concat([...upload.parts.entries()].sort((a, b) => a[0] - b[0]).map(e => e[1]));
    uploads.delete(uploadMatch[1]);
    let doc = documents.get(key(upload.path));
    if (upload.mode === 'create' || !doc) {
      doc = { path: upload.path, fields: upload.fields, createdAt: now(), updatedAt: now() };
      documents.set(key(upload.path), doc);
    } else applyFields(doc, upload.fields, upload.deleted);
    Object.assign(doc, { content, type: upload.contentType });
    recordWrite(doc);
    return send(res, 201, view(doc));
  }
  send(res, 404, `No route for ${req.method} ${url.pathname}`);
}

http.createServer((req, res) => handle(req, res).catch(e => send(res, 400, String(e.message))))
  .listen(port, '127.0.0.1', () => console.log(`drive2 stand-in listening on 127.0.0.1:${port}`));
