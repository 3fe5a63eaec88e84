// Starts npm's s3rver as the S3 for the Miro exporter (071), with one addition: AWSSDK.S3 4.x uploads bodies
// aws-chunked (chunk signatures, trailing checksums), which s3rver 3.7 stores as they came; this decodes them first.
// Usage: node start.js [port] [bucket] [data dir] (defaults: 5103, miro-export, ./data), on 127.0.0.1.
const path = require('path');
const { Transform } = require('stream');
const S3rver = require('s3rver');

const [port = '5103', bucket = 'miro-export', directory = path.join(__dirname, 'data')] = process.argv.slice(2);

// "<hex size>;chunk-signature=...\r\n<data>\r\n" repeated, a zero-size chunk, then trailer lines (ignored).
class AwsChunkedDecoder extends Transform {
  constructor() { super(); this.buffer = Buffer.alloc(0); this.done = false; }
  _transform(chunk, encoding, callback) {
    this.buffer = Buffer.concat([this.buffer, chunk]);
    while (!this.done) {
      const lineEnd = this.buffer.indexOf('\r\n');
      if (lineEnd < 0) break;
      const size = parseInt(this.buffer.subarray(0, lineEnd).toString().split(';')[0], 16);
      if (size === 0) { this.done = true; break; }
      if (this.buffer.length < lineEnd + 2 + size + 2) break;
      this.push(this.buffer.subarray(lineEnd + 2, lineEnd + 2 + size));
      this.buffer = this.buffer.subarray(lineEnd + 2 + size + 2);
    }
    callback();
  }
}

require('fs').mkdirSync(directory, { recursive: true });
const server = new S3rver({ address: '127.0.0.1', port: Number(port), directory, silent: true, allowMismatchedSignatures: true, configureBuckets: [{ name: bucket }] });
server.middleware.unshift((ctx, next) => {
  const encodings = (ctx.get('content-encoding') || '').split(',').map(e => e.trim()).filter(Boolean);
  if (encodings.includes('aws-chunked')) {
    const rest = encodings.filter(e => e !== 'aws-chunked');
    if (rest.length) ctx.req.headers['content-encoding'] = rest.join(','); else delete ctx.req.headers['content-encoding'];
    const decoded = ctx.req.pipe(new AwsChunkedDecoder());
    decoded.headers = ctx.req.headers;
    ctx.req = decoded;
  }
  return next();
});
server.run().then(({ port: p }) => console.log(`s3rver on http://127.0.0.1:${p}, bucket ${bucket}`));
