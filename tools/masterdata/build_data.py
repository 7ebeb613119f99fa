#!/usr/bin/env python3
"""Builds the shipped master data set from the plain text sources in tools/masterdata/src.

src/Data/<name>.tsv -> Assets/Resources/Data/<name>.bytes (read by MasterReader / FileDataInputStream).
  The first line names the columns as name:type (byte short int long float double bool string
  int[] string[]; arrays are split on "|"). The first column is the find key of the table; a
  column "a.b" fills field b of the object in field a.
  File layout (little-endian): int16 version, int32 offset-table position, int32 row count,
  uint8 column count, per column (uint8-length UTF-8 name, uint8 type code), the rows, then one
  int32 row offset per row.
src/Data/<name>.json -> Assets/Resources/Data/<name>.bytes as it is: tables the client reads as JSON
  (WebViewUrlData).
src/Records/<name>.tsv -> Assets/Resources/Data/<name>.bytes: files the loader reads in its own fixed record
  layout (GlobalResourceLoader.CreateColorList, CreatePartsList): the same header, offset table and
  int32 row count, but no column list; each row is its cells in column order, typed byte, short,
  int or utf8 (UTF-8 after a one-byte length, as readUtf8Len1 reads it). Column names are for the
  reader of the source only.
src/Language/<name>.txt -> Assets/Resources/Language/<name>.txt (key TAB text lines, as is).
The resource server copies: Assets/Resources/Server/dat/sysdat.zip holds every glo_*Data table as
"_assets/res_raw/<name>" with version.txt beside it; Assets/Resources/Server/language/
language_<Lang>.zip holds the language files StringTable_<Lang>.txt and Wording_<Lang>.txt, each
under the name the client's loader asks for (GlobalResourceLoader.BundleResourceLoadWording: the
hidden-name call of its language case, which the obfuscator stand-in answers with the id's decimal
text), as "_assets/res_raw/<that text>". The record files go in sysdat.zip too (the loader reads them
beside the tables). Each field's map (glo_FieldData column landscape, a path such as map/town) is a
scene bundle Assets/Resources/Server/<landscape>.unity3d: a zip (the AssetBundle stand-in reads
bundles as zips) holding the one empty scene entry <last segment of landscape>.unity.
Run from the repository root: python3 tools/masterdata/build_data.py
"""
import os
import re
import shutil
import struct
import zipfile

SRC = 'tools/masterdata/src'
LOADER = 'Assets/Scripts/GlobalResourceLoader.TableLoaders.cs'
OUT = 'Assets/Resources'
VERSION = 1
TYPES = {'byte': 1, 'short': 2, 'int': 3, 'long': 4, 'float': 5, 'double': 6, 'bool': 7, 'string': 8,
         'int[]': 9, 'string[]': 10}


def text(s):
    data = s.encode('utf-8')
    return struct.pack('<H', len(data)) + data


def value(kind, cell):
    if kind == 'byte':
        return struct.pack('<B', int(cell or 0))
    if kind == 'short':
        return struct.pack('<h', int(cell or 0))
    if kind == 'int':
        return struct.pack('<i', int(cell or 0))
    if kind == 'long':
        return struct.pack('<q', int(cell or 0))
    if kind == 'float':
        return struct.pack('<f', float(cell or 0))
    if kind == 'double':
        return struct.pack('<d', float(cell or 0))
    if kind == 'bool':
        return struct.pack('<B', 1 if cell.lower() in ('1', 'true') else 0)
    if kind == 'string':
        return text(cell.replace('\\n', '\n'))
    items = cell.split('|') if cell else []
    if kind == 'int[]':
        return struct.pack('<H', len(items)) + b''.join(struct.pack('<i', int(i)) for i in items)
    if kind == 'string[]':
        return struct.pack('<H', len(items)) + b''.join(text(i) for i in items)
    raise ValueError('unknown column type ' + kind)


def source(path):
    """([(name, type)], [cells of each row]) of a .tsv source."""
    with open(path, encoding='utf-8') as f:
        lines = [line.rstrip('\n').rstrip('\r') for line in f if line.strip() and not line.startswith('#')]
    columns = [c.split(':') for c in lines[0].split('\t')]
    rows = []
    for line in lines[1:]:
        cells = line.split('\t')
        rows.append(cells + [''] * (len(columns) - len(cells)))
    return columns, rows


def table(path):
    columns, rows = source(path)
    head = struct.pack('<i', len(rows)) + struct.pack('<B', len(columns))
    for name, kind in columns:
        encoded = name.encode('utf-8')
        head += struct.pack('<B', len(encoded)) + encoded + struct.pack('<B', TYPES[kind])
    body = b''
    offsets = []
    start = 2 + 4 + len(head)
    for row in rows:
        offsets.append(start + len(body))
        body += b''.join(value(kind, cell) for (name, kind), cell in zip(columns, row))
    table_at = start + len(body)
    return struct.pack('<hi', VERSION, table_at) + head + body + b''.join(struct.pack('<i', o) for o in offsets)


def record(kind, cell):
    if kind == 'utf8':
        data = cell.encode('utf-8')
        return struct.pack('<B', len(data)) + data
    if kind in ('byte', 'short', 'int'):
        return value(kind, cell)
    raise ValueError('unknown record cell type ' + kind)


def records(path):
    columns, rows = source(path)
    body = b''
    offsets = []
    start = 2 + 4 + 4
    for row in rows:
        offsets.append(start + len(body))
        body += b''.join(record(kind, cell) for (name, kind), cell in zip(columns, row))
    return struct.pack('<hii', VERSION, start + len(body), len(rows)) + body + b''.join(struct.pack('<i', o) for o in offsets)


def map_bundles():
    """Writes the scene bundle of each field's landscape."""
    columns, rows = source(os.path.join(SRC, 'Data', 'glo_FieldData.tsv'))
    at = [name for name, kind in columns].index('landscape')
    for row in rows:
        landscape = row[at]
        if landscape:
            path = os.path.join(OUT, 'Server', landscape + '.unity3d')
            os.makedirs(os.path.dirname(path), exist_ok=True)
            with zipfile.ZipFile(path, 'w', zipfile.ZIP_DEFLATED) as z:
                z.writestr(zipfile.ZipInfo(landscape.rsplit('/', 1)[-1] + '.unity', (2020, 1, 1, 0, 0, 0)), b'')


def language_entry_names():
    """{(language, 'StringTable' or 'Wording'): entry name} from the loader's language switch, each
    name made as the obfuscator stand-in makes it from the id (stubs/Obfuscator/Module.cs)."""
    with open(LOADER, encoding='utf-8') as f:
        code = f.read()
    body = code[code.index('static IEnumerator BundleResourceLoadWording'):]
    body = body[:body.index('default:')]
    names = {}
    for case in re.split(r'\bcase LanguageType\.', body)[1:]:
        language = re.match(r'\w+', case).group(0)
        for var, kind in (('table_path', 'StringTable'), ('wording_path', 'Wording')):
            call = re.search(var + r'\s*=\s*Module\.gw[lmnop]<string>\((\d+)u\)', case)
            if call:
                names[(language, kind)] = str(int(call.group(1)))
    return names


def main():
    os.makedirs(os.path.join(OUT, 'Data'), exist_ok=True)
    os.makedirs(os.path.join(OUT, 'Language'), exist_ok=True)
    os.makedirs(os.path.join(OUT, 'Server', 'dat'), exist_ok=True)
    os.makedirs(os.path.join(OUT, 'Server', 'language'), exist_ok=True)
    built = {}
    for name in sorted(os.listdir(os.path.join(SRC, 'Data'))):
        key, kind = os.path.splitext(name)
        if kind == '.tsv':
            built[key] = table(os.path.join(SRC, 'Data', name))
        elif kind == '.json':
            with open(os.path.join(SRC, 'Data', name), 'rb') as f:
                built[key] = f.read()
        else:
            continue
        with open(os.path.join(OUT, 'Data', key + '.bytes'), 'wb') as f:
            f.write(built[key])
    system_records = {}
    for name in sorted(os.listdir(os.path.join(SRC, 'Records'))):
        if name.endswith('.tsv'):
            key = name[:-4]
            system_records[key] = records(os.path.join(SRC, 'Records', name))
            with open(os.path.join(OUT, 'Data', key + '.bytes'), 'wb') as f:
                f.write(system_records[key])
    with zipfile.ZipFile(os.path.join(OUT, 'Server', 'dat', 'sysdat.zip'), 'w', zipfile.ZIP_DEFLATED) as z:
        for key in sorted(built):
            if key.startswith('glo_') and key.endswith('Data'):
                z.writestr(zipfile.ZipInfo('_assets/res_raw/' + key, (2020, 1, 1, 0, 0, 0)), built[key])
        for key in sorted(system_records):
            z.writestr(zipfile.ZipInfo('_assets/res_raw/' + key, (2020, 1, 1, 0, 0, 0)), system_records[key])
    map_bundles()
    with open(os.path.join(OUT, 'Server', 'dat', 'version.txt'), 'w', encoding='utf-8', newline='\n') as f:
        f.write('%d\n' % VERSION)
    languages = {}
    for name in sorted(os.listdir(os.path.join(SRC, 'Language'))):
        shutil.copyfile(os.path.join(SRC, 'Language', name), os.path.join(OUT, 'Language', name))
        kind, language = name.rsplit('.', 1)[0].split('_', 1)
        languages.setdefault(language, []).append((kind, name))
    entry_names = language_entry_names()
    for language, files in languages.items():
        with zipfile.ZipFile(os.path.join(OUT, 'Server', 'language', 'language_%s.zip' % language), 'w', zipfile.ZIP_DEFLATED) as z:
            for kind, name in files:
                with open(os.path.join(SRC, 'Language', name), 'rb') as f:
                    z.writestr(zipfile.ZipInfo('_assets/res_raw/' + entry_names[(language, kind)], (2020, 1, 1, 0, 0, 0)), f.read())


if __name__ == '__main__':
    main()
