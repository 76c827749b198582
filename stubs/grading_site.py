#!/usr/bin/env python3
"""Stand-in for the grading and exam web sites (www.gradingsite.example, www.exam-site.example
and the other fixed site names in the code), which cannot be reached from here.

It listens on 127.0.0.1 only. The programs reach it through the http_proxy environment variable
(Mono's web requests honour it), so every site name in the code lands here and the request line
carries the full address. Pages:
  /tool/Select.aspx            the data client's procedures (JalbeZa.CXmlClient): only
                               uspGetDesignPopupCurrentWp, from notices.json beside this file
  /tool/UserHostAddress.aspx   the caller's address as this server sees it
  /tool/Upload.aspx            stores the posted bytes under UploadType and Seq (MiraRa.CUploadClient)
  /tool/CopyUploaded.aspx      copies a stored file to another UploadType and key

Usage: python3 stubs/grading_site.py [PORT] [STORE_FOLDER]   (defaults 8765 and a temporary folder)
"""
import datetime
import json
import os
import shutil
import sys
import tempfile
from http.server import ThreadingHTTPServer, BaseHTTPRequestHandler
from urllib.parse import urlsplit, parse_qs
from xml.sax.saxutils import quoteattr

HERE = os.path.dirname(os.path.abspath(__file__))


def result(attrs='', body=''):
    return '<?xml version="1.0" encoding="utf-8"?><Result%s>%s</Result>' % (attrs, body)


def get_design_popup_current_wp(params):
    with open(os.path.join(HERE, 'notices.json'), encoding='utf-8') as f:
        notices = json.load(f)
    rows = ''.join('<Row Caption=%s Content=%s />' % (quoteattr(n['Caption']), quoteattr(n['Content']))
                   for n in notices
                   if str(n['SiteKind']) == params.get('@SiteKind') and str(n['SeriesSeq']) == params.get('@SeriesSeq'))
    now = datetime.datetime.now().replace(microsecond=0).isoformat()
    outs = ''.join('<ParamOut Name=%s Value=%s />' % (quoteattr(name), quoteattr(now))
                   for name in params.get('ParamsOut', '').split(',') if name == '@CurrentDateTimeIs')
    return result(body=rows + outs)


PROCEDURES = {'uspGetDesignPopupCurrentWp': get_design_popup_current_wp}


class Handler(BaseHTTPRequestHandler):
    protocol_version = 'HTTP/1.1'
    store = None

    def answer(self, text, content_type='text/xml; charset=utf-8'):
        data = text.encode('utf-8')
        self.send_response(200)
        self.send_header('Content-Type', content_type)
        self.send_header('Content-Length', str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def handle_request(self, body):
        url = urlsplit(self.path)
        query = {k: v[0] for k, v in parse_qs(url.query).items()}
        page = url.path.lower()
        if page == '/tool/select.aspx':
            params = dict(query)
            if body:
                params.update({k: v[0] for k, v in parse_qs(body.decode('utf-8')).items()})
            procedure = PROCEDURES.get(params.get('ProcName'))
            if procedure is None:
                return self.answer(result(' ErrMsg=%s' % quoteattr('알 수 없는 프로시저: %s' % params.get('ProcName'))))
            return self.answer(procedure(params))
        if page == '/tool/userhostaddress.aspx':
            return self.answer(self.client_address[0], 'text/plain; charset=utf-8')
        if page == '/tool/upload.aspx':
            return self.answer(self.upload(query['UploadType'], query['Seq'], query['FileName'], body))
        if page == '/tool/copyuploaded.aspx':
            return self.answer(self.copy(query['UploadTypeFrom'], query['KeyFrom'], query['UploadTypeTo'], query['KeyTo']))
        self.send_error(404)

    def folder(self, upload_type, key):
        return os.path.join(self.store, os.path.basename(upload_type), os.path.basename(key))

    def returned(self, upload_type, key, file_name):
        return '<Return IsSuccess="1" Key=%s FileName=%s FileUrlWithNoDomain=%s />' % (
            quoteattr(key), quoteattr(file_name), quoteattr('/%s/%s/%s' % (upload_type, key, file_name)))

    def upload(self, upload_type, key, file_name, content):
        folder = self.folder(upload_type, key)
        shutil.rmtree(folder, ignore_errors=True)
        os.makedirs(folder)
        with open(os.path.join(folder, os.path.basename(file_name)), 'wb') as f:
            f.write(content)
        return self.returned(upload_type, key, file_name)

    def copy(self, type_from, key_from, type_to, key_to):
        source, target = self.folder(type_from, key_from), self.folder(type_to, key_to)
        if not os.path.isdir(source):
            return '<Return IsSuccess="0" ErrMsg=%s />' % quoteattr('원본 파일이 없습니다.')
        if os.path.exists(target):
            return '<Return IsSuccess="0" ErrMsg=%s />' % quoteattr('대상 파일이 이미 있습니다.')
        shutil.copytree(source, target)
        return self.returned(type_to, key_to, os.listdir(target)[0])

    def do_GET(self):
        self.handle_request(b'')

    def do_POST(self):
        self.handle_request(self.rfile.read(int(self.headers.get('Content-Length') or 0)))


if __name__ == '__main__':
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 8765
    Handler.store = sys.argv[2] if len(sys.argv) > 2 else tempfile.mkdtemp(prefix='grading_site_')
    server = ThreadingHTTPServer(('127.0.0.1', port), Handler)
    print('grading site stand-in on 127.0.0.1:%d, uploads in %s' % (port, Handler.store), flush=True)
    server.serve_forever()
