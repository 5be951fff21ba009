#!/usr/bin/env python3
# Writes src/StreamingAssets/config/SDATA.dat (the format TemplateManager.ParseBinary reads) from data/sdata/<Template>.tsv:
# first line KEY and the field names, then one record a line; field types come from the template class's Read method.
import glob, os, re, struct

root = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))
reads = {}
for path in glob.glob(root + '/src/**/*.cs', recursive=True):
    src = open(path, encoding='utf-8', errors='replace').read()
    m = re.search(r'static (\w+) Read\((?:System\.IO\.)?BinaryReader reader\)', src)
    if m:
        reads[m.group(1)] = re.findall(r'(\w+) = reader\.Read(Int32|String)\(\)', src[m.end():])

def string(s):  # BinaryWriter.Write(string): 7-bit encoded length, then UTF-8
    b = s.encode('utf-8')
    n, out = len(b), b''
    while n >= 0x80:
        out, n = out + bytes([n & 0x7F | 0x80]), n >> 7
    return out + bytes([n]) + b

tables = sorted(glob.glob(root + '/data/sdata/*.tsv'))
data = struct.pack('<i', len(tables))
for path in tables:
    name = os.path.basename(path)[:-4]
    head, *rows = [line.split('\t') for line in open(path, encoding='utf-8').read().splitlines() if line]
    fields = reads[name]
    assert head[1:] == [f for f, _ in fields], name + ': columns must be KEY and ' + ' '.join(f for f, _ in fields)
    data += string(name) + struct.pack('<i', len(rows))
    if rows:
        data += struct.pack('<i', len(fields)) + b''.join(string(f) + string('') for f, _ in fields)
    for row in rows:
        assert len(row) == len(head), name + ': ' + row[0]
        data += b''.join(struct.pack('<i', int(v)) if t == 'Int32' else string(v) for v, (_, t) in zip(row[1:], fields))
        data += string(row[0])
data = bytearray(data)
for i in range(0, len(data), 3):
    data[i] ^= 0x3E
os.makedirs(root + '/src/StreamingAssets/config', exist_ok=True)
open(root + '/src/StreamingAssets/config/SDATA.dat', 'wb').write(data)
