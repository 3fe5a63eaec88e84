// Part of the stand-ins (drive2-standin, barrel-standin): splits a multipart body into [{ headers, body }] parts.
module.exports = function parseMultipart(body, contentType) {
  const boundary = /boundary="?([^";]+)"?/.exec(contentType || '');
  if (!boundary) return [];
  const delimiter = Buffer.from(`--${boundary[1]}`);
  const parts = [];
  let start = body.indexOf(delimiter);
  while (start >= 0) {
    const next = body.indexOf(delimiter, start + delimiter.length);
    if (next < 0) break;
    const chunk = body.subarray(start + delimiter.length + 2, next - 2);
    const split = chunk.indexOf('\r\n\r\n');
    const headers = Object.fromEntries(chunk.subarray(0, split).toString().split('\r\n')
      .map(l => [l.slice(0, l.indexOf(':')).trim().toLowerCase(), l.slice(l.indexOf(':') + 1).trim()]));
    parts.push({ headers, body: chunk.subarray(split + 4) });
    start = next;
  }
  return parts;
};
