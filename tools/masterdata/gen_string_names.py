#!/usr/bin/env python3
"""Writes Assets/Scripts/MasterData/StringTable.Names.cs from the names the game's code uses.

StringTable.TableData: every name callers write (TableData.X); the numbers callers cast
((TableData)N) stay free, so named members start above the highest cast number. The other names
under StringTable (nested enums, key constants) and STRING_CATEGORY are gathered the same way.
A key constant's value is its own name (the key of its line in the language file).
Then it names each key a caller reads that the English language file has no text for, and each format text that lacks
a placeholder its callers fill (string.Format / AppendFormat with the text as the format).
Run from the repository root: python3 tools/masterdata/gen_string_names.py
"""
import os
import re

SCRIPTS = 'Assets/Scripts'
OUT = 'Assets/Scripts/MasterData/StringTable.Names.cs'
LANGUAGE = 'tools/masterdata/src/Language/StringTable_English.txt'
# GameDefine.message.MessageText_C_ElementID: callers cast its members to TableData; each member's key (its number, or
# the TableData name it is set to)
with open('Assets/Scripts/Game/GameDefine.cs', encoding='utf-8') as f:
    ELEMENT_IDS = dict(re.findall(r'\b(\w+) = (?:\(int\)StringTable\.TableData\.)?(\w+),', re.search(
        r'enum MessageText_C_ElementID\s*{([^}]*)}', f.read()).group(1)))


def enum_numbers(path, enum):
    """An enum's members and their numbers (counted on from the first's)."""
    with open(path, encoding='utf-8') as f:
        members = re.findall(r'(\w+)(?:\s*=\s*(\d+))?', re.search(r'enum %s\s*{([^}]*)}' % enum, f.read()).group(1))
    return {m: int(members[0][1] or 0) + i for i, (m, _) in enumerate(members)}


# eTEXT_ID: the shop texts' numbers its members name
SHOP_TEXT_IDS = enum_numbers('Assets/Scripts/Game/eTEXT_ID.cs', 'eTEXT_ID')
# StringTablePack: the room delivery window's string ids, cast to TableData; each member's key is its number
PACK_IDS = {m: str(n) for m, n in enum_numbers('Assets/Scripts/Game/StringTablePack.cs', 'StringTablePack').items()}
# ShopWindowManager.TextIndex's numbered members: the shop's own rows for those numbers, read in place of SHOP_TEXT_<n>
with open('Assets/Scripts/UI/ShopWindowManager.cs', encoding='utf-8') as f:
    SHOP_OWN_TEXTS = {n: 'TextIndex.' + m for m, n in re.findall(r'(\w+) = (\d+),', re.search(r'enum TextIndex\s*{([^}]*)}', f.read()).group(1))}
# nested enums: StringTable.<Enum>.<Member>
ENUMS = ('AbstractName', 'Category', 'CommonButtonText', 'ErrorMessage', 'GENERAL_NPC', 'ID',
         'TEXT_GET', 'TablePartyInfo', 'Type', 'UI', 'Window')
# nested enums whose members callers cast to TableData
CAST_TO_TABLEDATA = ('TEXT_GET',)
# nested enums whose members key texts in a dictionary next to numbered ones (ShopWindowManager.m_TextDict holds
# SHOP_TEXT_0..200 and GENERAL_NPC's): numbered after the TableData ids too
NUMBERED_APART = ('GENERAL_NPC',)
# members written by hand in StringTable.cs
HANDWRITTEN = {'TableData', 'UIName', 'languageType', 'XlsDataDictionary', 'WordingDataDictionary',
               'MENU', 'SETTOBOX', 'MLD_COMMON', 'MLD_UIITEM', 'STRING_TAG', 'Table_Folder_Local_Language',
               'Table_Folder_Local_Language_Ex'}
TEXT_PROPERTY = re.compile(r'^(SystemUI\d+|LoginUI\d+|LoginUI_Error|ErrorUI\d+|RetryUI\d+)$')


def sources():
    for folder, _, files in os.walk(SCRIPTS):
        for name in files:
            if name.endswith('.cs') and os.path.join(folder, name) != OUT:
                with open(os.path.join(folder, name), encoding='utf-8', errors='replace') as f:
                    yield f.read()


def key_of(arg):
    """The language file's key of a string read's argument (as StringTable reads it), or None."""
    arg = re.sub(r'\s+|global::|StringTable\.', '', arg)
    arg = arg[1:-1] if re.fullmatch(r'\(TableData\.\w+\)', arg) else arg
    m = re.fullmatch(r'(?:\(TableData\)\(?)?(0[xX][0-9a-fA-F]+|\d+)[uUlL]?\)?', arg)
    if m:
        return str(int(m.group(1), 16 if m.group(1)[:2].lower() == '0x' else 10))
    m = re.fullmatch(r'\(TableData\)(?:GameDefine\.message\.)?MessageText_C_ElementID\.(\w+)', arg)
    if m:
        return ELEMENT_IDS.get(m.group(1))
    m = re.fullmatch(r'\(TableData\)StringTablePack\.(\w+)', arg)
    if m:
        return PACK_IDS.get(m.group(1))
    m = re.fullmatch(r'TableData\.(\w+)', arg) or re.fullmatch(r'\(TableData\)(TEXT_GET\.\w+)', arg)
    if m:
        return m.group(1)
    m = re.fullmatch(r'(?:STRING_CATEGORY|TableData)\.(\w+),(?:(\d+)[uUlL]?|"([^"]*)")', arg)
    if m:
        return m.group(2) if m.group(1) == 'STRING_TABLE_IGNORE' else m.group(1) + '.' + (m.group(2) or m.group(3))
    m = re.fullmatch(r'Category\.(\w+),AbstractName\.(\w+)', arg)
    if m:
        return m.group(1) + '.' + m.group(2)
    m = re.fullmatch(r'(%s)\.(\w+)(?:,(\d+)[uU]?)?' % '|'.join(e for e in ENUMS if e not in CAST_TO_TABLEDATA), arg)
    if m:
        return '.'.join(g for g in m.groups() if g)
    m = re.fullmatch(r'"([^"\\]+)"', arg)
    return m and m.group(1)


def check(texts, plain):
    """Prints the keys callers read with no text, and the format texts short of the placeholders every caller fills or
    holding one past the fewest arguments a caller gives (string.Format throws there)."""
    rows = {}
    with open(LANGUAGE, encoding='utf-8') as f:
        for line in f:
            if '\t' in line and not line.startswith('#'):
                key, text = line.rstrip('\n').split('\t', 1)
                rows[key] = text
    wanted, formats = set(plain), {}
    for text in texts:
        for m in re.finditer(r'(\bFormat\s*\(\s*)?(?:StringTable\.(?:GetStringTable|Get|GetText|GetString|GetStringData|LookupTable|GetData)|StringMaster\.GetString)\s*\(', text):
            end = close(text, m.end())
            key = key_of(text[m.end():end - 1])
            if key:
                wanted.add(key)
                if m.group(1) and text[end:].lstrip()[:1] == ',':
                    args = text[m.start(1) + len(m.group(1)):close(text, m.start(1) + len(m.group(1)))]
                    formats[key] = min(formats.get(key, commas(args)), commas(args))
        if re.search(r'\bShopWindowManager\b', text):
            # the shop windows' reads of ShopWindowManager.m_TextDict: SHOP_TEXT_<n>, eTEXT_ID's, its enums' rows
            wanted.update(SHOP_OWN_TEXTS.get(n, 'SHOP_TEXT_' + n) for n in re.findall(r'\bm_Man(?:e|ager)\.m_TextDict\[\s*(\d+)\s*\]', text))
            wanted.update('SHOP_TEXT_%d' % SHOP_TEXT_IDS[m] for m in re.findall(r'm_TextDict\[\s*\(int\)\s*eTEXT_ID\.(\w+)', text))
            wanted.update(re.findall(r'm_TextDict\[\s*\(\s*int\s*\)\s*(?:StringTable|ShopWindowManager)\.(\w+\.\w+)', text))
    for key in sorted(k for k in wanted if not rows.get(k)):
        print('no text: ' + key)
    for key, count in sorted(formats.items()):
        if rows.get(key) and any(not re.search(r'\{%d[}:,]' % i, rows[key]) for i in range(count)):
            print('format text without {0}..{%d}: %s' % (count - 1, key))
        if rows.get(key) and any(int(n) >= count for n in re.findall(r'\{(\d+)[}:,]', rows[key])):
            print('format text with a placeholder past {%d}: %s' % (count - 1, key))


def close(text, at):
    """The index after the parenthesis that closes the one opened before at."""
    depth = 1
    while depth and at < len(text):
        depth += {'(': 1, ')': -1}.get(text[at], 0)
        at += 1
    return at


def commas(args):
    """How many arguments follow the first of a call's arguments (commas outside brackets and texts)."""
    depth, count, quoted = 0, 0, False
    for i, ch in enumerate(args):
        if ch == '"' and args[i - 1:i] != '\\':
            quoted = not quoted
        elif not quoted:
            depth += (ch in '([{') - (ch in ')]}')
            count += ch == ',' and depth == 0
    return count - bool(re.search(r',\s*new\s+object\s*\[\s*0\s*\]\s*\)?$', args))


def main():
    table_names, casts, stcat = set(), set(), set()
    nested = {e: set() for e in ENUMS}
    plain, methods = set(), set()
    texts = list(sources())
    for text in texts:
        table_names.update(re.findall(r'\bTableData\s*\.\s*([^\W\d]\w*)', text))
        casts.update(int(n, 16 if n[:2].lower() == '0x' else 10) for n in re.findall(r'\((?:StringTable\.)?TableData\)\s*\(?\s*(0[xX][0-9a-fA-F]+|\d+)', text))
        stcat.update(re.findall(r'\bSTRING_CATEGORY\.([A-Za-z_]\w*)', text))
        for enum, member in re.findall(r'\bStringTable\.([A-Za-z_]\w*)\.([A-Za-z_]\w*)', text):
            if enum in nested:
                nested[enum].add(member)
        for member, after in re.findall(r'\bStringTable\.([A-Za-z_]\w*)\s*([.(]?)', text):
            if after == '' and member not in nested and member not in HANDWRITTEN:
                plain.add(member)
        methods.update(re.findall(r'\bStringTable\.([A-Za-z_]\w*)\s*\(', text))
    plain -= methods
    start = max(casts) + 1 if casts else 0
    out = ['// Generated by tools/masterdata/gen_string_names.py from the names the code uses. Do not edit.',
           '', 'public partial class StringTable', '{',
           '\t/// <summary>String ids. Numbers 0-%d are the ids callers cast; named ids follow.</summary>' % (start - 1),
           '\tpublic enum TableData', '\t{']
    for i, name in enumerate(sorted(table_names)):
        out.append('\t\t%s = %d,' % (name, start + i))
    out.append('\t}')
    next_id = start + len(table_names)
    for enum in ENUMS:
        out += ['', '\tpublic enum %s' % enum, '\t{']
        if enum in CAST_TO_TABLEDATA + NUMBERED_APART:
            # cast to TableData by callers, or numbered apart: ids after the named TableData ids
            out += ['\t\t%s = %d,' % (m, next_id + i) for i, m in enumerate(sorted(nested[enum]))]
            next_id += len(nested[enum])
        else:
            out += ['\t\t%s,' % m for m in sorted(nested[enum])]
        out.append('\t}')
    out.append('')
    for name in sorted(plain):
        if TEXT_PROPERTY.match(name):
            out.append('\tpublic static string %s { get { return StringTableGetValue("%s"); } }' % (name, name))
        else:
            out.append('\tpublic const string %s = "%s";' % (name, name))
    out += ['}', '', 'public enum STRING_CATEGORY', '{']
    out += ['\t%s,' % m for m in sorted(stcat)]
    out += ['}', '']
    with open(OUT, 'w', encoding='utf-8', newline='\n') as f:
        f.write('\n'.join(out))
    check(texts, plain)


if __name__ == '__main__':
    main()
