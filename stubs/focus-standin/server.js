// Stand-in for the Kontur.Focus API: GET api3/req?inn=... as 050's FocusClient calls it.
// Answers, as an array, the requisites it keeps for a few tax numbers (a legal entity and a sole trader),
// an empty array for any other number. With FOCUS_API_KEY set, calls must carry it in the "key" header.
// Listens on 127.0.0.1:PORT (default 5110). Usage: node server.js
const http = require('http');

const port = Number(process.env.PORT || 5110);
const apiKey = process.env.FOCUS_API_KEY || '';

const toponym = (short, full, value) => ({ topoShortName: short, topoFullName: full, topoValue: value });
const requisites = [
  {
    inn: '6663003127', ogrn: '1026605606620',
    UL: {
      kpp: '667101001',
      legalName: { short: 'АО "ПФ "СКБ Контур"', full: 'Акционерное общество "Производственная фирма "СКБ Контур"' },
      legalAddress: {
        parsedAddressRF: {
          oneLineFormatOfAddress: '620144, Свердловская обл., г. Екатеринбург, ул. Народной Воли, д. 19А',
          zipCode: '620144', regionCode: '66', regionName: toponym('обл.', 'область', 'Свердловская'),
          city: toponym('г.', 'город', 'Екатеринбург'), street: toponym('ул.', 'улица', 'Народной Воли'),
          house: toponym('д.', 'дом', '19А'), isConverted: false
        }
      }
    }
  },
  {
    inn: '773400211252', ogrn: '304770000123456',
    IP: { structuredFio: { firstName: 'Иван', lastName: 'Петров', middleName: 'Сергеевич' } }
  }
];

http.createServer((req, res) => {
  const url = new URL(req.url, 'http://localhost');
  const reply = (status, body) => {
    res.writeHead(status, { 'content-type': 'application/json; charset=utf-8' });
    res.end(JSON.stringify(body));
  };
  if (apiKey && req.headers['key'] !== apiKey) return reply(401, { message: 'Wrong key' });
  if (req.method !== 'GET' || url.pathname !== '/api3/req') return reply(404, { message: `${req.method} ${url.pathname}` });
  const inns = (url.searchParams.get('inn') || '').split(',').filter(Boolean);
  if (inns.length === 0) return reply(400, { message: 'inn is required' });
  reply(200, requisites.filter(r => inns.includes(r.inn)));
}).listen(port, '127.0.0.1', () => console.log(`focus stand-in on 127.0.0.1:${port}`));
