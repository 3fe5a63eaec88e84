// Stand-in for Normativ.API's production calendar: the prodcalendar routes that 081's client sends (076's ProductionCalendar).
// Days are computed, not stored: Saturdays, Sundays and the fixed public holidays (1-8 January, 23 February, 8 March,
// 1 and 9 May, 12 June, 4 November) are days off; a working day before a holiday is reduced.
// Listens on 127.0.0.1:PORT (default 5105); with NORMATIV_API_KEY set, calls must carry it in X-Kontur-ApiKey.
// Usage: node server.js
const http = require('http');

const port = Number(process.env.PORT || 5105);
const apiKey = process.env.NORMATIV_API_KEY || '';
const holidays = ['01-01', '01-02', '01-03', '01-04', '01-05', '01-06', '01-07', '01-08', '02-23', '03-08', '05-01', '05-09', '06-12', '11-04'];

const iso = d => d.toISOString().slice(0, 10);
const isHoliday = d => holidays.includes(iso(d).slice(5));
const isWeekend = d => d.getUTCDay() === 0 || d.getUTCDay() === 6;

function attributes(d) {
  if (isHoliday(d)) return ['holiday', 'dayoff', 'workday:no'];
  if (isWeekend(d)) return ['dayoff', 'workday:no'];
  const next = new Date(d.getTime() + 86400000);
  return isHoliday(next) ? ['reduced', 'workday:yes'] : ['workday:yes'];
}

function days(q) {
  const parse = name => {
    const value = q.get(name);
    const date = /^\d{4}-\d{2}-\d{2}$/.test(value || '') ? new Date(value + 'T00:00:00Z') : null;
    if (!date || isNaN(date)) throw Object.assign(new Error(`${name} is not a date`), { status: 400 });
    return date;
  };
  const from = parse('dateFrom'), to = parse('dateTo');
  if (from > to) throw Object.assign(new Error('dateFrom is after dateTo'), { status: 400 });
  const result = [];
  for (let d = from; d <= to; d = new Date(d.getTime() + 86400000))
    result.push({ Date: iso(d), Attributes: attributes(d) });
  return result;
}

const working = q => days(q).filter(d => d.Attributes.includes('workday:yes'));
const routes = {
  '/prodcalendar/days': q => days(q),
  '/prodcalendar/workingTime/days': q => working(q).length,
  '/prodcalendar/workingTime/hours': q => working(q).reduce((sum, d) => sum + (d.Attributes.includes('reduced') ? 7 : 8), 0),
};

http.createServer((req, res) => {
  const url = new URL(req.url, 'http://127.0.0.1');
  const send = (status, body) => {
    res.writeHead(status, { 'content-type': 'application/json' });
    res.end(JSON.stringify(body));
  };
  if (apiKey && req.headers['x-kontur-apikey'] !== apiKey) return send(401, { Message: 'Invalid api key' });
  const route = req.method === 'GET' && routes[url.pathname.replace(/\/+$/, '')];
  if (!route) return send(404, { Message: `No route ${req.method} ${url.pathname}` });
  try {
    send(200, route(url.searchParams));
  } catch (e) {
    send(e.status || 500, { Message: e.message });
  }
}).listen(port, '127.0.0.1', () => console.log(`normativ stand-in on 127.0.0.1:${port}`));
