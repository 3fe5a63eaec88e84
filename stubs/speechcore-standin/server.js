// Stand-in for the SpeechCore facade services that 023 calls through SpeechCore.Api (stubs/SpeechCore.Api): a call of
// IName.Method(a, b) arrives as POST /Name/Method with the JSON body {"a": .., "b": ..}.
// Speech recognition itself is not rebuilt: a recognition task's transcript is plain text derived from the request
// (the media path it names), post-processing only reshapes the given text (Pcr: capital letter and final period;
// Itn: digits for the Russian number words one to ten), and a summary is the first sentence of its source. That work is
// done within the creating call, so a task is kept (and read back) as Done; an unknown task id is answered 404.
// PrepareMediaDrive2PathAsync creates the empty media document in the Drive2 stand-in (DRIVE2_URL), as the facade
// does, so the client can upload into it. Listens on 127.0.0.1:PORT (--port N, or PORT, default 18200).
// Usage: DRIVE2_URL=http://127.0.0.1:18100/drive/ node server.js --port 18200
const http = require('http');
const crypto = require('crypto');

const portArg = process.argv.indexOf('--port');
const port = Number(portArg > 0 ? process.argv[portArg + 1] : process.env.PORT || 18200);
const drive2Url = process.env.DRIVE2_URL || 'http://127.0.0.1:18100/drive/';
const recognitions = new Map(); // task id -> task
const summaries = new Map(); // transcription task id -> summarization result

const numbers = ['ноль', 'один', 'два', 'три', 'четыре', 'пять', 'шесть', 'семь', 'восемь', 'девять', 'десять'];
const pcr = text => { const t = text.trim(); return t && t[0].toUpperCase() + t.slice(1) + (/[.!?]$/.test(t) ? '' : '.'); };
const itn = text => text.replace(/[а-яё]+/gi, w => (numbers.includes(w.toLowerCase()) ? String(numbers.indexOf(w.toLowerCase())) : w));

const notFound = message => Object.assign(new Error(message), { status: 404 });

function send(res, status, body) {
  res.writeHead(status, { 'content-type': 'application/json' });
  res.end(body === undefined ? '' : JSON.stringify(body));
}

const facades = {
  LongRunningRecognizer: {
    async PrepareMediaDrive2PathAsync({ fileName, daysToLive }) {
      const path = `speechcore/media/${fileName}`;
      const url = new URL(`v2/documents/${path}?upload-type=fields&replace-if-exists=true&days-to-live=${daysToLive}`, drive2Url);
      const response = await fetch(url, { method: 'PUT', headers: { 'content-type': 'application/json' }, body: '{}' });
      if (!response.ok) throw new Error(`Drive2 answered ${response.status} for ${path}`);
      return path;
    },
    RecognizeAsync({ taskForm }) {
      const id = crypto.randomUUID();
      const task = { id, status: 'Done', createdAt: new Date().toISOString(), transcript: `Recognized from ${JSON.stringify(taskForm || {})}` };
      recognitions.set(id, task);
      return task;
    },
    GetTaskAsync({ taskId }) {
      if (!recognitions.has(taskId)) throw notFound(`No recognition task ${taskId}`);
      return recognitions.get(taskId);
    },
  },
  RecognitionPostProcessor: {
    ProcessAsync({ request }) {
      const steps = (request.postProcessingConfig?.postProcessingSteps || []).map(s => String(s.type));
      const reshape = text => steps.reduce((t, step) => (step === 'Pcr' ? pcr(t) : step === 'Itn' ? itn(t) : t), text);
      return (request.transcriptions || []).map(t => ({
        ...t,
        transcription: {
          ...t.transcription,
          tracks: (t.transcription?.tracks || []).map(track => ({
            ...track,
            chunks: (track.chunks || []).map(chunk => ({
              ...chunk,
              alternatives: (chunk.alternatives || []).map(a => ({ ...a, transcript: reshape(a.transcript || '') })),
            })),
          })),
        },
      }));
    },
  },
  SummarizationV2: {
    CreateFromTranscriptionTaskAsync({ taskId, form }) {
      summaries.set(taskId, { status: 'Done', summary: JSON.stringify(form || {}).split(/(?<=[.!?])\s/)[0] });
    },
    GetProcessingResultAsync({ taskId }) {
      if (!summaries.has(taskId)) throw notFound(`No summarization task ${taskId}`);
      return summaries.get(taskId);
    },
  },
};

http.createServer((req, res) => {
  const chunks = [];
  req.on('data', c => chunks.push(c));
  req.on('end', async () => {
    const [, facade, method] = /^\/([^/]+)\/([^/?]+)/.exec(req.url) || [];
    const call = facades[facade]?.[method];
    if (req.method !== 'POST' || !call) return send(res, 404, `No method ${facade}.${method}`);
    try {
      send(res, 200, await call(chunks.length ? JSON.parse(Buffer.concat(chunks).toString()) : {}));
    } catch (e) {
      send(res, e.status || 500, String(e.message));
    }
  });
}).listen(port, '127.0.0.1', () => console.log(`speechcore stand-in listening on 127.0.0.1:${port}`));
