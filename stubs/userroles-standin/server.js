// Stand-in for the Talk user-roles web service: the v1/... routes that 075's UserRolesWebServiceClient calls.
// Products, roles, role assignments and resource roles live in memory. Each domain starts with the default roles
// admin (Admin), defaultGuest (Guest), technical (None), default (User) and defaultAnonymousUser (AnonymousUser), the last
// two with the talk permissions of 072's DefaultUser and DefaultAnonymousUser. The product permission catalogue
// comes from PERMISSIONS_FILE (JSON: [{ productId, productTitle, permissions: [{ id, title, constructorVisible,
// clientVisible }] }]) or is empty.
// Listens on 127.0.0.1:PORT (default 5104); with USERROLES_API_KEY set, calls must carry it in X-API-Key.
// Usage: node server.js
const http = require('http');
const fs = require('fs');

const port = Number(process.env.PORT || 5104);
const apiKey = process.env.USERROLES_API_KEY || '';
const catalogue = process.env.PERMISSIONS_FILE ? JSON.parse(fs.readFileSync(process.env.PERMISSIONS_FILE, 'utf8')) : [];

const products = new Map(); // productId -> product
const domains = new Map(); // domainId -> { roles: Map(roleId -> role), users: Map(userId -> Set(roleId)), resources: Map }
const resourceRoles = new Map(); // resourceType -> { resourceType, roles }
const defaultRoleIds = { none: 'technical', admin: 'admin', guest: 'defaultGuest', user: 'default', anonymousUser: 'defaultAnonymousUser' };
const anonymousUserPermissions = ['controlActiveRecordings', 'remoteControl', 'roomConferenceCreate', 'controlRoomCamera', 'removeOwnRecordings'];
const defaultPermissions = { default: [...anonymousUserPermissions, 'recordings.externalUpload'], defaultAnonymousUser: anonymousUserPermissions };

class HttpError extends Error { constructor(status, message) { super(message); this.status = status; } }

function domain(id) {
  if (!domains.has(id)) {
    const roles = new Map(Object.values(defaultRoleIds).map(roleId =>
      [roleId, { roleId, title: roleId, description: null, clientVisible: roleId === 'admin' || roleId === 'defaultGuest', editable: false,
        permissions: (defaultPermissions[roleId] || []).map(permissionId => ({ productId: 'talk', permissionId, disabled: false })) }]));
    domains.set(id, { roles, users: new Map(), resources: new Map(), modified: new Map() });
  }
  return domains.get(id);
}

function role(d, roleId) {
  const found = d.roles.get(roleId);
  if (!found) throw new HttpError(404, `Role ${roleId} not found`);
  return found;
}

const productFilter = q => q.getAll('productId');
// Keeps the permissions of the asked products (all without a filter) and drops them unless asked for.
function view(r, q, withPermissions = q.get('includePermissions') === 'true') {
  const ids = productFilter(q);
  const permissions = r.permissions.filter(p => ids.length === 0 || ids.includes(p.productId));
  return { ...r, permissions: withPermissions ? permissions : null };
}
const userRoles = (d, userId) => [...(d.users.get(userId) || [])].map(id => d.roles.get(id)).filter(Boolean);
const members = (d, roleId) => [...d.users].filter(([, ids]) => ids.has(roleId)).map(([userId]) => userId);
const toPermissions = list => (list || []).map(p => ({ productId: p.productId, permissionId: p.permissionId, disabled: !!p.disabled }));
const lower = s => s[0].toLowerCase() + s.slice(1);
function resourceRole(resourceType, roleId) {
  const roles = resourceRoles.get(lower(resourceType));
  const found = roles && roles.roles.find(r => r.roleId === roleId);
  if (!found) throw new HttpError(404, `Resource role ${roleId} not found`);
  return found;
}
function resourceUsers(d, resourceType, resourceId) {
  const key = `${lower(resourceType)}/${resourceId}`;
  if (!d.resources.has(key)) d.resources.set(key, new Map());
  return d.resources.get(key);
}
function changeUserRoles(d, userId, added, removed) {
  const ids = d.users.get(userId) || new Set();
  for (const id of added || []) { role(d, id); ids.add(id); }
  for (const id of removed || []) ids.delete(id);
  d.users.set(userId, ids);
  d.modified.set(userId, new Date());
}

// [method, path pattern, handler(params, query, body)] — the first match wins.
const routes = [
  ['GET', 'v1/permissions', (p, q) => catalogue.filter(c => q.getAll('productId').length === 0 || q.getAll('productId').includes(c.productId))],
  ['GET', 'v1/products/:productId', p => { if (!products.has(p.productId)) throw new HttpError(404, 'Product not found'); return products.get(p.productId); }],
  ['PUT', 'v1/products/:productId', (p, q, b) => { products.set(p.productId, { ...b, productId: p.productId }); return products.get(p.productId); }],
  ['GET', 'v1/users/roles/modified', (p, q) => {
    const from = q.get('modifiedFrom') ? new Date(q.get('modifiedFrom')) : new Date(0);
    const all = [...domains.values()].flatMap(d => [...d.modified].filter(([, at]) => at >= from).map(([userId]) => ({ userId, roles: userRoles(d, userId) })));
    return all.slice(Number(q.get('skip') || 0)).slice(0, Number(q.get('take') || all.length));
  }],
  ['GET', 'v1/users/roles', (p, q) => q.getAll('userId').map(userId =>
    ({ userId, roles: [...domains.values()].flatMap(d => userRoles(d, userId)) }))],
  ['GET', 'v1/resources/:resourceType/roles', p => resourceRoles.get(lower(p.resourceType)) || { resourceType: lower(p.resourceType), roles: [] }],
  ['PUT', 'v1/resources/:resourceType/roles', (p, q, b) => { resourceRoles.set(lower(p.resourceType), b); }],
  ['GET', 'v1/domains/:domainId/roles/defaults', (p, q) => Object.values(defaultRoleIds).map(id => view(domain(p.domainId).roles.get(id), q, true))],
  ['GET', 'v1/domains/:domainId/roles/defaults/:type', (p, q) => view(role(domain(p.domainId), defaultRoleIds[lower(p.type)]), q, true)],
  ['POST', 'v1/domains/:domainId/roles/defaults/:type', (p, q, b) => {
    role(domain(p.domainId), defaultRoleIds[lower(p.type)]).permissions = toPermissions(b.permissionRefs);
  }],
  ['GET', 'v1/domains/:domainId/roles', (p, q) => [...domain(p.domainId).roles.values()].map(r => view(r, q))],
  ['POST', 'v1/domains/:domainId/roles', (p, q, b) => {
    const d = domain(p.domainId);
    if (d.roles.has(b.roleId)) throw new HttpError(409, `Role ${b.roleId} exists`);
    const created = { roleId: b.roleId, title: b.title, description: b.description, clientVisible: true, editable: true, permissions: toPermissions(b.permissions) };
    d.roles.set(b.roleId, created);
    return created;
  }],
  ['GET', 'v1/domains/:domainId/roles/:roleId/members', p => members(domain(p.domainId), p.roleId).map(userId => ({ userId }))],
  ['GET', 'v1/domains/:domainId/roles/:roleId', (p, q) => {
    const d = domain(p.domainId);
    const r = role(d, p.roleId);
    return { ...r, usersCount: q.get('includeUsersCount') === 'true' ? members(d, p.roleId).length : null };
  }],
  ['PUT', 'v1/domains/:domainId/roles/:roleId', (p, q, b) => {
    const r = role(domain(p.domainId), p.roleId);
    if (!r.editable) throw new HttpError(400, `Role ${p.roleId} is not editable`);
    Object.assign(r, { title: b.title, description: b.description, permissions: toPermissions(b.permissions) });
    return r;
  }],
  ['DELETE', 'v1/domains/:domainId/roles/:roleId', p => {
    const d = domain(p.domainId);
    if (!role(d, p.roleId).editable) throw new HttpError(400, `Role ${p.roleId} is not editable`);
    d.roles.delete(p.roleId);
    for (const ids of d.users.values()) ids.delete(p.roleId);
  }],
  // Carries the domain's user role assignments over into the role model (each migrated user counts as modified)
  // and answers how many assignments it carried.
  ['POST', 'v1/domains/:domainId/users/migrate', p => {
    const d = domain(p.domainId);
    for (const userId of d.users.keys()) d.modified.set(userId, new Date());
    return [...d.users.values()].reduce((count, ids) => count + ids.size, 0);
  }],
  ['GET', 'v1/domains/:domainId/users/roles/created', (p, q) => {
    const d = domain(p.domainId);
    const userIds = [...d.users.keys()].sort();
    const skip = Number(q.get('pageToken') || 0), take = Number(q.get('take') || 1000);
    const next = skip + take < userIds.length ? String(skip + take) : null;
    return { users: userIds.slice(skip, skip + take).map(userId => ({ userId, roles: userRoles(d, userId) })), nextPageToken: next };
  }],
  ['GET', 'v1/domains/:domainId/users/group/roles', (p, q) => {
    const d = domain(p.domainId);
    const ids = new Set(q.getAll('userId').flatMap(userId => userRoles(d, userId).map(r => r.roleId)));
    return [...ids].map(id => view(d.roles.get(id), q, true));
  }],
  ['GET', 'v1/domains/:domainId/users/roles', (p, q) => q.getAll('userId').map(userId =>
    ({ userId, roles: userRoles(domain(p.domainId), userId).map(r => view(r, q)) }))],
  ['GET', 'v1/domains/:domainId/users/:userId/roles', (p, q) => userRoles(domain(p.domainId), p.userId).map(r => view(r, q))],
  ['POST', 'v1/domains/:domainId/users/:userId/roles', (p, q, b) => changeUserRoles(domain(p.domainId), p.userId, b.addedRoleIds, b.removedRoleIds)],
  ['DELETE', 'v1/domains/:domainId/users/:userId', p => { domain(p.domainId).users.delete(p.userId); }],
  ['GET', 'v1/domains/:domainId/resources/:resourceType/users/:userId/roles', (p, q) => ({
    roles: q.getAll('resourceId').map(resourceId => ({ resourceId, roleId: resourceUsers(domain(p.domainId), p.resourceType, resourceId).get(p.userId) }))
      .filter(r => r.roleId),
  })],
  ['GET', 'v1/domains/:domainId/resources/:resourceType/:resourceId/users/:userId/role', p => {
    const roleId = resourceUsers(domain(p.domainId), p.resourceType, p.resourceId).get(p.userId);
    return { resourceId: p.resourceId, roleId: roleId || null };
  }],
  ['GET', 'v1/domains/:domainId/resources/:resourceType/:resourceId/users/:userId/permissions', p => {
    const roleId = resourceUsers(domain(p.domainId), p.resourceType, p.resourceId).get(p.userId);
    return { permissions: roleId ? resourceRole(p.resourceType, roleId).permissions : [] };
  }],
  ['GET', 'v1/domains/:domainId/resources/:resourceType/:resourceId/users', p => ({
    users: [...resourceUsers(domain(p.domainId), p.resourceType, p.resourceId)].map(([userId, roleId]) =>
      ({ userId, resourceRole: resourceRole(p.resourceType, roleId) })),
  })],
  ['PATCH', 'v1/domains/:domainId/resources/:resourceType/:resourceId/users', (p, q, b) => {
    const users = resourceUsers(domain(p.domainId), p.resourceType, p.resourceId);
    for (const [userId, roleId] of Object.entries(b.resourceUserRoles || {})) {
      if (roleId === 'none') { users.delete(userId); continue; }
      resourceRole(p.resourceType, roleId);
      users.set(userId, roleId);
    }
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
      if (apiKey && req.headers['x-api-key'] !== apiKey) throw new HttpError(401, 'Wrong API key');
      const url = new URL(req.url, 'http://localhost');
      const path = url.pathname.replace(/^\/+|\/+$/g, '');
      const body = chunks.length ? JSON.parse(Buffer.concat(chunks).toString('utf8')) : {};
      const route = routes.map(([method, pattern, handler]) => method === req.method && [match(pattern, path), handler]).find(r => r && r[0]);
      if (!route) throw new HttpError(404, `${req.method} ${url.pathname}`);
      result = route[1](route[0], url.searchParams, body);
    } catch (e) {
      status = e.status || 400;
      result = { errorCode: status === 404 ? 'NotFound' : status === 409 ? 'EntityAlreadyExists' : 'BadRequest', errorMessage: e.message };
    }
    res.writeHead(status, { 'content-type': 'application/json' });
    res.end(result === undefined ? '' : JSON.stringify(result));
  });
}).listen(port, '127.0.0.1', () => console.log(`user-roles stand-in on 127.0.0.1:${port}`));
