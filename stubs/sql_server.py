#!/usr/bin/env python3
"""Stand-in for the SQL Server on localhost that PrisaRio.CConnection opens, which these machines don't run.

It listens on 127.0.0.1, port 1433 (the default port of CConnection's "localhost"), and speaks just enough of
the TDS protocol for a login: it answers PRELOGIN without encryption, then LOGIN7. The sa password it is
started with opens the connection on the database asked for; any other user or password gets the server's
refusal (error 18456). It runs no queries, since nothing here sends one on this connection.

Usage: python3 stubs/sql_server.py SA_PASSWORD [PORT]   (port 1433 by default)
"""
import socketserver
import struct
import sys

PRELOGIN, LOGIN7, REPLY = 0x12, 0x10, 0x04


def b_varchar(text):
    return bytes([len(text)]) + text.encode('utf-16-le')


def us_varchar(text):
    return struct.pack('<H', len(text)) + text.encode('utf-16-le')


def token(kind, body):
    return bytes([kind]) + struct.pack('<H', len(body)) + body


def env_change(kind, new, old):
    return token(0xE3, bytes([kind]) + b_varchar(new) + b_varchar(old))


def done(status):
    return bytes([0xFD]) + struct.pack('<HHQ', status, 0, 0)


def login_reply(database):
    return (env_change(1, database, 'master')
            + token(0xAD, bytes([1]) + struct.pack('>I', 0x74000004) + b_varchar('sql_server.py') + bytes([1, 0, 0, 0]))
            + env_change(4, '4096', '4096')
            + done(0))


def login_refusal(user):
    return (token(0xAA, struct.pack('<IBB', 18456, 1, 14) + us_varchar("Login failed for user '%s'." % user)
                  + b_varchar('sql_server.py') + b_varchar('') + struct.pack('<I', 1))
            + done(0x0002))


def unscramble(data):
    return bytes(((b ^ 0xA5) >> 4 | (b ^ 0xA5) << 4) & 0xFF for b in data)


class Handler(socketserver.BaseRequestHandler):
    password = None

    def read(self, size):
        data = b''
        while len(data) < size:
            part = self.request.recv(size - len(data))
            if not part:
                raise EOFError
            data += part
        return data

    def message(self):
        """One whole message: its packet type and the payloads of its packets joined."""
        payload, last = b'', False
        while not last:
            kind, status, length = struct.unpack('>BBH', self.read(8)[:4])
            payload += self.read(length - 8)
            last = status & 0x01
        return kind, payload

    def send(self, payload):
        self.request.sendall(struct.pack('>BBHHBB', REPLY, 0x01, len(payload) + 8, 0, 1, 0) + payload)

    def handle(self):
        try:
            while True:
                kind, payload = self.message()
                if kind == PRELOGIN:
                    # VERSION, then ENCRYPTION 0x02 (not supported), so no TLS follows.
                    self.send(struct.pack('>BHHBHHB', 0x00, 11, 6, 0x01, 17, 1, 0xFF) + bytes(6) + bytes([0x02]))
                elif kind == LOGIN7:
                    self.send(self.login(payload))
        except (EOFError, ConnectionError):
            pass

    def login(self, payload):
        fields = struct.unpack_from('<18H', payload, 36)

        def field(index, scrambled=False):
            offset, chars = fields[index * 2], fields[index * 2 + 1]
            data = payload[offset:offset + chars * 2]
            return (unscramble(data) if scrambled else data).decode('utf-16-le')

        user, password, database = field(1), field(2, True), field(8)
        if user.lower() == 'sa' and password == self.password:
            return login_reply(database or 'master')
        return login_refusal(user)


class Server(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


if __name__ == '__main__':
    Handler.password = sys.argv[1]
    port = int(sys.argv[2]) if len(sys.argv) > 2 else 1433
    server = Server(('127.0.0.1', port), Handler)
    print('SQL Server stand-in on 127.0.0.1:%d' % port, flush=True)
    server.serve_forever()
