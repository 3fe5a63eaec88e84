// Stand-in for a MongoDB server (tests only): speaks the MongoDB wire protocol (OP_MSG, OP_QUERY handshake) on
// 127.0.0.1 and keeps databases in memory. `bson` reads/writes the messages, `mingo` evaluates filters, projections,
// sorts, update operators and aggregation pipelines. Start: node stubs/mongo-standin/server.js --port N
'use strict';
const net = require('net');
const BSON = require('bson');
const mingo = require('mingo');
const { cloneDeep, resolve } = require('mingo/util');
const { Int32, Double, Long, Decimal128, ObjectId } = BSON;

const argPort = process.argv.indexOf('--port');
const PORT = argPort > 0 ? Number(process.argv[argPort + 1]) : 27017;
const OP_REPLY = 1, OP_QUERY = 2004, OP_MSG = 2013;
const MAX_BSON = 16 * 1024 * 1024;

// ---------- typed values <-> plain values for mingo ----------
// Stored documents keep bson's typed wrappers (Int32/Double/Long/Decimal128) so types round-trip; mingo gets a
// "view" where those are plain numbers. Results are mapped back with restore().
class BinView { // plain Binary compares by subtype+bytes, not by its utf8 text
  constructor(raw) { this.raw = raw; }
  toString() { return this.raw.sub_type + ':' + this.raw.toString('hex'); }
}
const viewToRaw = new WeakMap();
const isPlain = (v) => v !== null && typeof v === 'object' && (Object.getPrototypeOf(v) === Object.prototype || Object.getPrototypeOf(v) === null);
const numTag = (v) => v == null ? null : ({ Int32: 'int', Double: 'double', Long: 'long', Decimal128: 'decimal' })[v._bsontype] || null;
const RANK = { int: 1, long: 2, double: 3, decimal: 4 };

function toView(v) {
  if (v === null || typeof v !== 'object') return v;
  switch (v._bsontype) {
    case 'Int32': case 'Double': return v.valueOf();
    case 'Long': return v.toNumber();
    case 'Decimal128': return parseFloat(v.toString());
    case 'Binary': return v.sub_type === 4 ? v : new BinView(v);
  }
  let out;
  if (Array.isArray(v)) out = v.map(toView);
  else if (isPlain(v)) { out = {}; for (const k of Object.keys(v)) out[k] = toView(v[k]); }
  else return v;
  viewToRaw.set(out, v);
  return out;
}

function makeNum(n, tag) {
  if (tag === 'double') return new Double(n);
  if (tag === 'decimal') return Decimal128.fromString(String(n));
  if (!Number.isInteger(n)) return new Double(n);
  if (tag === 'long' || n > 2147483647 || n < -2147483648) return Long.fromNumber(n);
  return new Int32(n);
}

// hints: normalized path -> {tag, arith} from the typed values of an update document
function restore(nv, oldRaw, path = '', hints) {
  if (oldRaw === undefined && nv !== null && typeof nv === 'object') oldRaw = viewToRaw.get(nv);
  if (typeof nv === 'number') {
    const oldTag = numTag(oldRaw);
    if (oldTag && toView(oldRaw) === nv) return oldRaw;
    const h = hints && hints.get(path);
    let tag = oldTag;
    if (h) tag = h.arith && oldTag && RANK[oldTag] > RANK[h.tag] ? oldTag : h.tag;
    return makeNum(nv, tag);
  }
  if (nv instanceof BinView) return nv.raw;
  const sub = (p) => (path ? path + '.' : '') + p;
  if (Array.isArray(nv)) return nv.map((x, i) => restore(x, Array.isArray(oldRaw) ? oldRaw[i] : undefined, sub('*'), hints));
  if (isPlain(nv)) {
    const out = {};
    for (const k of Object.keys(nv)) out[k] = restore(nv[k], isPlain(oldRaw) ? oldRaw[k] : undefined, sub(k), hints);
    return out;
  }
  return nv;
}

const normPath = (p) => p.split('.').map((s) => /^\d+$/.test(s) || s.startsWith('$') ? '*' : s).join('.');
function updateHints(rawUpdate) {
  const hints = new Map();
  const walk = (v, p, arith) => {
    const tag = numTag(v);
    if (tag) hints.set(p, { tag, arith });
    else if (Array.isArray(v)) v.forEach((x) => walk(x, p + '.*', arith));
    else if (isPlain(v)) for (const k of Object.keys(v)) walk(v[k], p + '.' + k, arith);
  };
  for (const [op, fields] of Object.entries(rawUpdate)) {
    if (!isPlain(fields)) continue;
    for (const [path, val] of Object.entries(fields)) {
      const p = normPath(path);
      if (op === '$push' || op === '$addToSet') {
        if (isPlain(val) && '$each' in val) val.$each.forEach((x) => walk(x, p + '.*', false));
        else walk(val, p + '.*', false);
      } else if (['$set', '$setOnInsert', '$inc', '$mul', '$min', '$max'].includes(op)) walk(val, p, op === '$inc' || op === '$mul');
    }
  }
  return hints;
}

// ---------- store ----------
const dbs = new Map();
function getColl(db, name, create) {
  let d = dbs.get(db);
  if (!d) { if (!create) return null; d = new Map(); dbs.set(db, d); }
  let c = d.get(name);
  if (!c && create) {
    c = { docs: [], indexes: [{ v: 2, key: { _id: 1 }, name: '_id_' }] };
    d.set(name, c);
  }
  return c || null;
}
const entry = (raw) => ({ raw, view: toView(raw) });
const viewsOf = (c) => (c ? c.docs.map((e) => e.view) : []);

class CmdError extends Error {
  constructor(code, codeName, msg, extra) { super(msg); this.code = code; this.codeName = codeName; this.extra = extra; }
}

function stable(v) {
  if (v === undefined || v === null) return 'null';
  if (typeof v === 'number') return 'n' + v;
  if (typeof v === 'string') return 's' + JSON.stringify(v);
  if (typeof v === 'boolean') return 'b' + v;
  if (v instanceof Date) return 'd' + v.getTime();
  if (Array.isArray(v)) return '[' + v.map(stable).join(',') + ']';
  if (isPlain(v)) return '{' + Object.keys(v).map((k) => JSON.stringify(k) + ':' + stable(v[k])).join(',') + '}';
  return (v._bsontype || v.constructor.name) + ':' + String(v);
}

function indexApplies(ix, view) {
  if (ix.sparse && Object.keys(ix.key).every((f) => resolve(view, f) === undefined)) return false;
  if (ix.partialFilterExpression && !new mingo.Query(toView(ix.partialFilterExpression)).test(view)) return false;
  return true;
}
function dupCheck(db, collName, c, view, skip) {
  for (const ix of c.indexes) {
    if (!(ix.unique || ix.name === '_id_') || !indexApplies(ix, view)) continue;
    const fields = Object.keys(ix.key);
    const key = stable(fields.map((f) => resolve(view, f)));
    const clash = c.docs.find((e) => e !== skip && !skip?.ignore?.has(e) && indexApplies(ix, e.view) && stable(fields.map((f) => resolve(e.view, f))) === key);
    if (clash) {
      const keyValue = {};
      fields.forEach((f) => { keyValue[f] = resolve(view, f) ?? null; });
      throw new CmdError(11000, 'DuplicateKey',
        `E11000 duplicate key error collection: ${db}.${collName} index: ${ix.name} dup key: ${JSON.stringify(keyValue)}`,
        { keyPattern: ix.key, keyValue: restore(keyValue) });
    }
  }
}

function withId(raw) {
  if (raw._id !== undefined) return raw;
  return { _id: new ObjectId(), ...raw };
}

// ---------- query helpers ----------
const qopts = (db) => ({ collectionResolver: (name) => viewsOf(getColl(db, name, false)) });
function matchEntries(db, c, filterView, sort, skip, limit) {
  if (!c) return [];
  const byView = new Map(c.docs.map((e) => [e.view, e]));
  let cur = mingo.find(c.docs.map((e) => e.view), filterView || {}, undefined, qopts(db));
  if (sort && Object.keys(sort).length) cur = cur.sort(sort);
  if (skip) cur = cur.skip(skip);
  if (limit) cur = cur.limit(limit);
  return cur.all().map((v) => byView.get(v));
}
function project(e, projView) {
  if (!projView || !Object.keys(projView).length) return e.raw;
  const out = mingo.find([e.view], {}, projView).next();
  return restore(out, e.raw);
}

function seedFromFilter(raw) {
  const seed = {};
  const put = (path, v) => {
    const parts = path.split('.');
    let o = seed;
    for (let i = 0; i < parts.length - 1; i++) o = o[parts[i]] = isPlain(o[parts[i]]) ? o[parts[i]] : {};
    o[parts[parts.length - 1]] = v;
  };
  const walk = (f) => {
    for (const [k, v] of Object.entries(f || {})) {
      if (k === '$and') v.forEach(walk);
      else if (k.startsWith('$')) continue;
      else if (isPlain(v) && Object.keys(v).some((x) => x.startsWith('$'))) { if ('$eq' in v) put(k, v.$eq); }
      else put(k, v);
    }
  };
  walk(raw);
  return seed;
}

// Applies update `rawU` (operators, replacement or pipeline) to entry `e` (or to an upsert seed when `insertSeed`).
function applyUpdate(e, rawU, filterView, arrayFilters, insertSeed) {
  const isOps = !Array.isArray(rawU) && Object.keys(rawU).some((k) => k.startsWith('$'));
  const oldRaw = e ? e.raw : insertSeed;
  if (!Array.isArray(rawU) && !isOps) {
    if (rawU._id !== undefined && oldRaw._id !== undefined && stable(toView(rawU._id)) !== stable(toView(oldRaw._id)))
      throw new CmdError(66, 'ImmutableField', "Performing an update on the path '_id' would modify the immutable field '_id'");
    const { _id, ...rest } = rawU;
    const id = oldRaw._id !== undefined ? oldRaw._id : _id;
    const raw = id !== undefined ? { _id: id, ...rest } : rest;
    return { raw, modified: !e || stable(toView(raw)) !== stable(e.view) };
  }
  const doc = [cloneDeep(toView(oldRaw))];
  let u = rawU;
  let hints;
  if (isOps) {
    u = { ...rawU };
    if (u.$setOnInsert) { if (insertSeed) u.$set = { ...(u.$set || {}), ...u.$setOnInsert }; delete u.$setOnInsert; }
    hints = updateHints(u);
    if (!Object.keys(u).length) return { raw: oldRaw, modified: false };
  }
  const res = mingo.updateOne(doc, insertSeed ? {} : filterView || {}, toView(u), { arrayFilters: toView(arrayFilters) || [] });
  const raw = restore(doc[0], oldRaw, '', hints);
  if (oldRaw._id !== undefined && stable(toView(raw._id)) !== stable(toView(oldRaw._id)))
    throw new CmdError(66, 'ImmutableField', "Performing an update on the path '_id' would modify the immutable field '_id'");
  return { raw, modified: !!res.modifiedCount || !!insertSeed };
}

// ---------- cursors ----------
const cursors = new Map();
let nextCursorId = 1n;
function batch(list, size) {
  const out = [];
  let bytes = 0;
  while (list.length && out.length < size) {
    bytes += BSON.calculateObjectSize(list[0]);
    if (out.length && bytes > MAX_BSON - 1024 * 1024) break;
    out.push(list.shift());
  }
  return out;
}
function cursorReply(ns, docs, batchSize, single) {
  const first = batch(docs, batchSize > 0 ? batchSize : 101);
  let id = 0n;
  if (docs.length && !single) { id = nextCursorId++; cursors.set(id, { ns, docs }); }
  return { cursor: { firstBatch: first, id: Long.fromBigInt(id), ns }, ok: 1 };
}

// ---------- commands ----------
const helloReply = (conn) => ({
  helloOk: true, ismaster: true, isWritablePrimary: true, maxBsonObjectSize: MAX_BSON, maxMessageSizeBytes: 48000000,
  maxWriteBatchSize: 100000, localTime: new Date(), logicalSessionTimeoutMinutes: 30, connectionId: conn.id,
  minWireVersion: 0, maxWireVersion: 21, readOnly: false, ok: 1,
});

function writeError(i, err) {
  if (!(err instanceof CmdError)) err = new CmdError(2, 'BadValue', err.message);
  return { index: i, code: err.code, errmsg: err.message, ...(err.extra || {}) };
}

const commands = {
  hello: ({ conn }) => helloReply(conn),
  ping: () => ({ ok: 1 }),
  buildInfo: () => ({ version: '7.0.0', versionArray: [7, 0, 0, 0], gitVersion: 'standin', bits: 64, maxBsonObjectSize: MAX_BSON, ok: 1 }),
  getParameter: () => ({ featureCompatibilityVersion: { version: '7.0' }, ok: 1 }),
  endSessions: () => ({ ok: 1 }), killAllSessions: () => ({ ok: 1 }),
  abortTransaction: () => ({ ok: 1 }), commitTransaction: () => ({ ok: 1 }),
  getLastError: () => ({ n: 0, err: null, ok: 1 }),
  serverStatus: () => ({ host: '127.0.0.1', version: '7.0.0', process: 'mongod', ok: 1 }),
  connectionStatus: () => ({ authInfo: { authenticatedUsers: [], authenticatedUserRoles: [] }, ok: 1 }),

  listDatabases: ({ v }) => ({
    databases: [...dbs.keys()].map((name) => ({ name, sizeOnDisk: 0, empty: false })).filter((d) => !v.filter || new mingo.Query(v.filter).test(d)),
    totalSize: 0, ok: 1,
  }),
  dropDatabase: ({ db }) => { dbs.delete(db); return { ok: 1 }; },
  create: ({ db, v }) => {
    if (getColl(db, v.create, false)) throw new CmdError(48, 'NamespaceExists', `Collection ${db}.${v.create} already exists.`);
    getColl(db, v.create, true);
    return { ok: 1 };
  },
  drop: ({ db, v }) => { const d = dbs.get(db); if (d) d.delete(v.drop); return { ns: `${db}.${v.drop}`, nIndexesWas: 1, ok: 1 }; },
  renameCollection: ({ v }) => {
    const [fdb, ...f] = v.renameCollection.split('.'), [tdb, ...t] = v.to.split('.');
    const c = getColl(fdb, f.join('.'), false);
    if (!c) throw new CmdError(26, 'NamespaceNotFound', 'source namespace does not exist');
    if (getColl(tdb, t.join('.'), false) && !v.dropTarget) throw new CmdError(48, 'NamespaceExists', 'target namespace exists');
    dbs.get(fdb).delete(f.join('.'));
    getColl(tdb, t.join('.'), true);
    dbs.get(tdb).set(t.join('.'), c);
    return { ok: 1 };
  },
  listCollections: ({ db, v }) => {
    const d = dbs.get(db) || new Map();
    const infos = [...d.keys()].map((name) => ({ name, type: 'collection', options: {}, info: { readOnly: false }, idIndex: { v: 2, key: { _id: 1 }, name: '_id_' } }));
    const docs = infos.filter((i) => !v.filter || new mingo.Query(v.filter).test(i)).map((i) => (v.nameOnly ? { name: i.name, type: i.type } : i));
    return cursorReply(`${db}.$cmd.listCollections`, docs, v.cursor?.batchSize);
  },
  listIndexes: ({ db, v }) => {
    const c = getColl(db, v.listIndexes, false);
    if (!c) throw new CmdError(26, 'NamespaceNotFound', `ns does not exist: ${db}.${v.listIndexes}`);
    return cursorReply(`${db}.${v.listIndexes}`, c.indexes.map((i) => ({ ...i })), v.cursor?.batchSize);
  },
  createIndexes: ({ db, raw, v }) => {
    const existed = !!getColl(db, v.createIndexes, false);
    const c = getColl(db, v.createIndexes, true);
    const before = c.indexes.length;
    for (const spec of raw.indexes) {
      const name = spec.name || Object.entries(toView(spec.key)).map(([k, d]) => `${k}_${d}`).join('_');
      if (c.indexes.some((i) => i.name === name)) continue;
      const ix = { v: 2, ...spec, name };
      if (ix.unique) {
        const probe = { ...c, indexes: [ix] };
        for (const e of c.docs) dupCheck(db, v.createIndexes, probe, e.view, e);
      }
      c.indexes.push(ix);
    }
    return { createdCollectionAutomatically: !existed, numIndexesBefore: before, numIndexesAfter: c.indexes.length, ok: 1 };
  },
  dropIndexes: ({ db, v }) => {
    const c = getColl(db, v.dropIndexes, false);
    if (!c) throw new CmdError(26, 'NamespaceNotFound', `ns not found ${db}.${v.dropIndexes}`);
    const before = c.indexes.length;
    const names = Array.isArray(v.index) ? v.index : [v.index];
    for (const n of names) {
      if (n === '*') { c.indexes = c.indexes.filter((i) => i.name === '_id_'); continue; }
      const i = c.indexes.findIndex((x) => (typeof n === 'string' ? x.name === n : stable(toView(x.key)) === stable(n)));
      if (i < 0) throw new CmdError(27, 'IndexNotFound', `index not found with name [${typeof n === 'string' ? n : JSON.stringify(n)}]`);
      if (c.indexes[i].name === '_id_') throw new CmdError(72, 'InvalidOptions', 'cannot drop _id index');
      c.indexes.splice(i, 1);
    }
    return { nIndexesWas: before, ok: 1 };
  },

  find: ({ db, v }) => {
    const c = getColl(db, v.find, false);
    const limit = Math.abs(v.limit || 0);
    const found = matchEntries(db, c, v.filter, v.sort, v.skip, limit).map((e) => project(e, v.projection));
    return cursorReply(`${db}.${v.find}`, found, v.batchSize, v.singleBatch || v.limit < 0);
  },
  getMore: ({ v }) => {
    const id = BigInt(v.getMore);
    const cur = cursors.get(id);
    if (!cur) throw new CmdError(43, 'CursorNotFound', `cursor id ${id} not found`);
    const next = batch(cur.docs, v.batchSize > 0 ? v.batchSize : Infinity);
    if (!cur.docs.length) cursors.delete(id);
    return { cursor: { nextBatch: next, id: Long.fromBigInt(cur.docs.length ? id : 0n), ns: cur.ns }, ok: 1 };
  },
  killCursors: ({ v }) => {
    const killed = [], notFound = [];
    for (const id of v.cursors) (cursors.delete(BigInt(id)) ? killed : notFound).push(Long.fromNumber(id));
    return { cursorsKilled: killed, cursorsNotFound: notFound, cursorsAlive: [], cursorsUnknown: [], ok: 1 };
  },
  count: ({ db, v }) => {
    const c = getColl(db, v.count, false);
    return { n: matchEntries(db, c, v.query, null, v.skip, v.limit && Math.abs(v.limit)).length, ok: 1 };
  },
  distinct: ({ db, v }) => {
    const c = getColl(db, v.distinct, false);
    const seen = new Set(), values = [];
    for (const e of matchEntries(db, c, v.query)) {
      let vals = resolveRaw(e.raw, v.key.split('.'));
      for (const x of vals) {
        const k = stable(toView(x));
        if (!seen.has(k)) { seen.add(k); values.push(x); }
      }
    }
    return { values, ok: 1 };
  },
  aggregate: ({ db, v }) => {
    const c = typeof v.aggregate === 'string' ? getColl(db, v.aggregate, false) : null;
    const out = new mingo.Aggregator(v.pipeline, qopts(db)).run(viewsOf(c)).map((d) => restore(d));
    return cursorReply(`${db}.${typeof v.aggregate === 'string' ? v.aggregate : '$cmd.aggregate'}`, out, v.cursor?.batchSize);
  },

  insert: ({ db, raw, v }) => {
    const c = getColl(db, v.insert, true);
    const errors = [];
    let n = 0;
    for (let i = 0; i < raw.documents.length; i++) {
      try {
        const e = entry(withId(raw.documents[i]));
        dupCheck(db, v.insert, c, e.view);
        c.docs.push(e);
        n++;
      } catch (err) {
        errors.push(writeError(i, err));
        if (v.ordered !== false) break;
      }
    }
    return { n, ...(errors.length ? { writeErrors: errors } : {}), ok: 1 };
  },
  update: ({ db, raw, v }) => {
    const c = getColl(db, v.update, true);
    const errors = [], upserted = [];
    let n = 0, nModified = 0;
    for (let i = 0; i < raw.updates.length; i++) {
      const ru = raw.updates[i], vu = v.updates[i];
      try {
        const matched = matchEntries(db, c, vu.q, vu.sort, 0, vu.multi ? 0 : 1);
        if (!matched.length && vu.upsert) {
          const seed = seedFromFilter(ru.q);
          const { raw: doc } = applyUpdate(null, ru.u, vu.q, ru.arrayFilters, seed);
          const e = entry(withId(doc));
          dupCheck(db, v.update, c, e.view);
          c.docs.push(e);
          upserted.push({ index: i, _id: e.raw._id });
          n++;
          continue;
        }
        const staged = [];
        for (const e of matched) {
          const r = applyUpdate(e, ru.u, vu.q, ru.arrayFilters);
          if (r.modified) staged.push([e, entry(r.raw)]);
        }
        const ignore = new Set(staged.map(([e]) => e));
        staged.forEach(([, ne]) => dupCheck(db, v.update, c, ne.view, { ignore }));
        for (const [e, ne] of staged) c.docs[c.docs.indexOf(e)] = ne;
        n += matched.length;
        nModified += staged.length;
      } catch (err) {
        errors.push(writeError(i, err));
        if (v.ordered !== false) break;
      }
    }
    return { n, nModified, ...(upserted.length ? { upserted } : {}), ...(errors.length ? { writeErrors: errors } : {}), ok: 1 };
  },
  delete: ({ db, v }) => {
    const c = getColl(db, v.delete, false);
    let n = 0;
    for (const d of v.deletes) {
      const gone = new Set(matchEntries(db, c, d.q, null, 0, d.limit ? 1 : 0));
      if (gone.size) c.docs = c.docs.filter((e) => !gone.has(e));
      n += gone.size;
    }
    return { n, ok: 1 };
  },
  findAndModify: ({ db, raw, v }) => {
    const name = v.findAndModify ?? v.findandmodify;
    const c = getColl(db, name, true);
    const [e] = matchEntries(db, c, v.query, v.sort, 0, 1);
    if (v.remove) {
      if (e) c.docs.splice(c.docs.indexOf(e), 1);
      return { lastErrorObject: { n: e ? 1 : 0 }, value: e ? project(e, v.fields) : null, ok: 1 };
    }
    if (!e) {
      if (!v.upsert) return { lastErrorObject: { n: 0, updatedExisting: false }, value: null, ok: 1 };
      const { raw: doc } = applyUpdate(null, raw.update, v.query, raw.arrayFilters, seedFromFilter(raw.query));
      const ne = entry(withId(doc));
      dupCheck(db, name, c, ne.view);
      c.docs.push(ne);
      return { lastErrorObject: { n: 1, updatedExisting: false, upserted: ne.raw._id }, value: v.new ? project(ne, v.fields) : null, ok: 1 };
    }
    const r = applyUpdate(e, raw.update, v.query, raw.arrayFilters);
    const ne = entry(r.raw);
    dupCheck(db, name, c, ne.view, e);
    c.docs[c.docs.indexOf(e)] = ne;
    return { lastErrorObject: { n: 1, updatedExisting: true }, value: project(v.new ? ne : e, v.fields), ok: 1 };
  },
};
commands.findandmodify = commands.findAndModify;
commands.ismaster = commands.isMaster = commands.hello;

function resolveRaw(o, parts) {
  if (!parts.length) return Array.isArray(o) ? o : [o];
  if (Array.isArray(o)) return o.flatMap((x) => (isPlain(x) ? resolveRaw(x, parts) : []));
  if (!isPlain(o) || o[parts[0]] === undefined) return [];
  return resolveRaw(o[parts[0]], parts.slice(1));
}

function runCommand(raw, conn) {
  const name = Object.keys(raw)[0];
  const fn = commands[name];
  try {
    if (!fn) throw new CmdError(59, 'CommandNotFound', `no such command: '${name}'`);
    return fn({ db: raw.$db || 'admin', raw, v: toView(raw), conn });
  } catch (err) {
    if (!(err instanceof CmdError)) return { ok: 0, errmsg: err.message, code: 2, codeName: 'BadValue' };
    return { ok: 0, errmsg: err.message, code: err.code, codeName: err.codeName, ...(err.extra || {}) };
  }
}

// ---------- framing ----------
const DOPTS = { promoteValues: false };
function readCString(buf, pos) {
  const end = buf.indexOf(0, pos);
  return [buf.toString('utf8', pos, end), end + 1];
}
function header(len, requestId, responseTo, opCode) {
  const h = Buffer.alloc(16);
  h.writeInt32LE(len, 0); h.writeInt32LE(requestId, 4); h.writeInt32LE(responseTo, 8); h.writeInt32LE(opCode, 12);
  return h;
}
let nextRequestId = 1, nextConnId = 1;

function handleMessage(msg, conn, socket) {
  const requestId = msg.readInt32LE(4), opCode = msg.readInt32LE(12);
  if (opCode === OP_MSG) {
    const flags = msg.readUInt32LE(16);
    const end = flags & 1 ? msg.length - 4 : msg.length;
    let pos = 20, cmd = null;
    const seqs = [];
    while (pos < end) {
      const kind = msg[pos++];
      if (kind === 0) {
        const size = msg.readInt32LE(pos);
        cmd = BSON.deserialize(msg.subarray(pos, pos + size), DOPTS);
        pos += size;
      } else {
        const size = msg.readInt32LE(pos);
        const stop = pos + size;
        const [id, p] = readCString(msg, pos + 4);
        const docs = [];
        for (let q = p; q < stop;) { const s = msg.readInt32LE(q); docs.push(BSON.deserialize(msg.subarray(q, q + s), DOPTS)); q += s; }
        seqs.push([id, docs]);
        pos = stop;
      }
    }
    for (const [id, docs] of seqs) cmd[id] = docs;
    const reply = runCommand(cmd, conn);
    if (flags & 2) return; // moreToCome: client expects no reply
    const body = BSON.serialize(reply);
    const pre = Buffer.alloc(5); // flagBits + section kind 0
    socket.write(Buffer.concat([header(16 + 5 + body.length, nextRequestId++, requestId, OP_MSG), pre, body]));
  } else if (opCode === OP_QUERY) {
    let [ns, pos] = readCString(msg, 20);
    pos += 8;
    const size = msg.readInt32LE(pos);
    let cmd = BSON.deserialize(msg.subarray(pos, pos + size), DOPTS);
    if (cmd.$query) cmd = cmd.$query;
    cmd.$db = ns.split('.')[0];
    const body = BSON.serialize(runCommand(cmd, conn));
    const pre = Buffer.alloc(20); // responseFlags, cursorID, startingFrom, numberReturned
    pre.writeInt32LE(1, 16);
    socket.write(Buffer.concat([header(16 + 20 + body.length, nextRequestId++, requestId, OP_REPLY), pre, body]));
  } else {
    socket.destroy();
  }
}

const server = net.createServer((socket) => {
  const conn = { id: nextConnId++ };
  let buf = Buffer.alloc(0);
  socket.on('data', (chunk) => {
    buf = buf.length ? Buffer.concat([buf, chunk]) : chunk;
    while (buf.length >= 4 && buf.length >= buf.readInt32LE(0)) {
      const len = buf.readInt32LE(0);
      const msg = buf.subarray(0, len);
      buf = buf.subarray(len);
      try { handleMessage(msg, conn, socket); } catch (err) { console.error(err); socket.destroy(); return; }
    }
  });
  socket.on('error', () => {});
});
server.listen(PORT, '127.0.0.1', () => console.log(`mongo-standin ready on 127.0.0.1:${PORT}`));
