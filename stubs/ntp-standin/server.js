// Stand-in for an NTP server: answers SNTP client requests on a loopback UDP port with the local clock.
// Usage: node server.js [--port 12300] [--host 127.0.0.1]
const dgram = require('dgram');

const arg = (name, fallback) => {
  const i = process.argv.indexOf(name);
  return i >= 0 ? process.argv[i + 1] : fallback;
};
const port = Number(arg('--port', 12300));
const host = arg('--host', '127.0.0.1');
const NTP_EPOCH_OFFSET = 2208988800n;

function writeNow(buf, offset) {
  const ms = BigInt(Date.now());
  const seconds = ms / 1000n + NTP_EPOCH_OFFSET;
  const fraction = ((ms % 1000n) << 32n) / 1000n;
  buf.writeBigUInt64BE((seconds << 32n) | fraction, offset);
}

const socket = dgram.createSocket('udp4');
socket.on('message', (msg, rinfo) => {
  if (msg.length < 48 || (msg[0] & 0x07) !== 3) return;
  const reply = Buffer.alloc(48);
  writeNow(reply, 32);                          // receive timestamp
  reply[0] = (msg[0] & 0x38) | 4;               // LI 0, client's version, mode 4 (server)
  reply[1] = 1;                                 // stratum 1
  reply[2] = msg[2];                            // poll
  reply[3] = 0xEC;                              // precision ~ 2^-20 s
  reply.write('LOCL', 12, 'ascii');             // reference id
  writeNow(reply, 16);                          // reference timestamp
  msg.copy(reply, 24, 40, 48);                  // originate = client's transmit
  writeNow(reply, 40);                          // transmit timestamp
  socket.send(reply, rinfo.port, rinfo.address);
});
socket.bind(port, host, () => console.log(`ntp stand-in listening on udp ${host}:${port}`));
