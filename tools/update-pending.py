#!/usr/bin/env python3
"""Recomputes src/Pending.props, the list of src files that don't compile yet.

Builds src/Game.csproj with an empty list, puts every file with an error on the list, and builds again
until the build is clean (taking a file off can break the files that use it). Run from the repo root."""
import os, re, subprocess, sys

ROOT = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))
PROPS = os.path.join(ROOT, 'src', 'Pending.props')
ERROR = re.compile(r'^(.*?\.cs)\(\d+,\d+\): error (CS\d+)', re.M)

def write(pending):
    lines = ''.join('    <Compile Remove="%s" />\n' % p for p in sorted(pending))
    with open(PROPS, 'w') as f:
        f.write('<Project>\n  <!-- The pending list: src files that don\'t compile yet (README, "Pending").'
                ' tools/update-pending.py recomputes it. -->\n  <ItemGroup>\n' + lines + '  </ItemGroup>\n</Project>\n')

def errors():
    out = subprocess.run(['dotnet', 'build', os.path.join(ROOT, 'src', 'Game.csproj'), '-v', 'q', '-clp:NoSummary'],
                         capture_output=True, text=True).stdout
    files = set()
    for m in ERROR.finditer(out):
        path = os.path.relpath(m.group(1).strip(), os.path.join(ROOT, 'src'))
        if path.startswith('..'):
            sys.exit('error outside src:\n' + out)
        files.add(path)
    if not files and ' error ' in out:
        sys.exit(out)
    return files

pending = set()
while True:
    write(pending)
    new = errors() - pending
    if not new:
        break
    pending |= new
    print('pending: %d files' % len(pending), flush=True)
print('%d files pending' % len(pending))
