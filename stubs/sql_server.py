#!/usr/bin/env python3
"""Stand-in for SQL Server, which can't be had on these machines, for CodeGenerationSqlHelper and
GetDatabaseSchemaHelper.

Started as `python3 stubs/sql_server.py PORT`, it listens on 127.0.0.1 only and speaks enough
TDS 7.4 for System.Data.SqlClient: PRELOGIN (no encryption), LOGIN7 (any login is taken), SQL
batches and RPC sp_executesql. Every statement runs in one in-memory SQLite database that all
connections share. What SQLite lacks is translated: TOP 100 PERCENT, the dbo. and sys. prefixes,
ISNULL, N'' strings, cast(... as bit) and SET statements (SET FMTONLY ON sends result columns
only; the others are taken and do nothing). The SQL Server catalog that the schema queries read
(sysobjects, syscolumns, systypes, syscomments, sysindexes, sysindexkeys, sys.objects,
sys.extended_properties, sys.foreign_keys, sys.foreign_key_columns and the functions
OBJECTPROPERTY, INDEXPROPERTY, indexkey_property, COLUMNPROPERTY, COL_NAME, object_name) is
derived from the tables really created in it. A column's type in a result comes from the declared
type of its table column, else from its values.
"""
import datetime
import decimal
import re
import socketserver
import sqlite3
import struct
import sys
import threading
import uuid

PACKET_SIZE = 4096
COLLATION = bytes([0x09, 0x04, 0xD0, 0x00, 0x34])  # Latin1_General_CI_AS
DAY_ZERO = datetime.datetime(1900, 1, 1)


class Bit(int):
    """A value of a bit column."""


class BigInt(int):
    """A value of a bigint column."""


def to_datetime(raw):
    text = raw.decode()
    for form in ("%Y-%m-%d %H:%M:%S.%f", "%Y-%m-%d %H:%M:%S", "%Y-%m-%dT%H:%M:%S", "%Y-%m-%d"):
        try:
            return datetime.datetime.strptime(text, form)
        except ValueError:
            pass
    return text


sqlite3.register_converter("bit", lambda raw: Bit(int(raw)))
sqlite3.register_converter("bigint", lambda raw: BigInt(int(raw)))
for name in ("datetime", "smalldatetime", "datetime2", "date"):
    sqlite3.register_converter(name, to_datetime)
for name in ("decimal", "numeric", "money"):
    sqlite3.register_converter(name, lambda raw: decimal.Decimal(raw.decode()))

database = sqlite3.connect(":memory:", check_same_thread=False, isolation_level=None,
                           detect_types=sqlite3.PARSE_DECLTYPES | sqlite3.PARSE_COLNAMES)
database.execute("PRAGMA foreign_keys = ON")
lock = threading.Lock()

# ---------------------------------------------------------------- the catalog

# SQL Server's types: name -> (xtype, bytes; None: from the declared size, -1: max).
TYPES = {"int": (56, 4), "bigint": (127, 8), "smallint": (52, 2), "tinyint": (48, 1),
         "bit": (104, 1), "float": (62, 8), "real": (59, 4), "decimal": (106, None),
         "numeric": (108, None), "money": (60, 8), "datetime": (61, 8), "smalldatetime": (58, 4),
         "date": (40, 3), "uniqueidentifier": (36, 16), "nvarchar": (231, None), "nchar": (239, None),
         "varchar": (167, None), "char": (175, None), "ntext": (99, 16), "text": (35, 16),
         "varbinary": (165, None), "image": (34, 16)}


def column_type(declared):
    """SQL Server type name and byte length of a declared SQLite column type."""
    match = re.match(r"\s*(\w+)\s*(?:\(\s*(\w+)\s*(?:,\s*(\d+))?\s*\))?", declared or "")
    name = match.group(1).lower() if match else ""
    if name == "integer":
        name = "int"
    if name not in TYPES:
        upper = name.upper()
        name = ("int" if "INT" in upper else "nvarchar" if re.search("CHAR|CLOB|TEXT", upper) or not upper
                else "varbinary" if "BLOB" in upper else "float" if re.search("REAL|FLOA|DOUB", upper)
                else "decimal")
    size = TYPES[name][1]
    if size is None:
        arg = match.group(2) if match else None
        if name in ("decimal", "numeric"):
            precision = int(arg) if arg and arg.isdigit() else 18
            size = 5 if precision < 10 else 9 if precision < 20 else 13 if precision < 29 else 17
        elif not arg or not arg.isdigit():
            size = -1 if arg or name in ("nvarchar", "varchar", "varbinary") else 2 if name == "nchar" else 1
        else:
            size = int(arg) * (2 if name in ("nvarchar", "nchar") else 1)
    scale = int(match.group(3)) if match and match.group(3) else 0
    return name, size, scale


catalog = {}


def refresh_catalog():
    """Rebuilds the catalog tables (as temp tables) from the tables in the database."""
    tables = database.execute("select rowid, name from main.sqlite_master where type = 'table' "
                              "and name not like 'sqlite%' order by rowid").fetchall()
    objects, columns, comments, indexes, keys, foreign, foreign_columns = [], [], [], [], [], [], []
    catalog.clear()
    ids = {name.lower(): rowid * 1000 for rowid, name in tables}
    for rowid, table in tables:
        table_id = rowid * 1000
        objects.append((table_id, table, "U", 0, 0))
        catalog[table_id] = {"name": table, "columns": {}, "indexes": {}}
        info = database.execute("select cid, name, type, \"notnull\", dflt_value, pk from pragma_table_info(?)",
                                (table,)).fetchall()
        for cid, name, declared, notnull, default, pk in info:
            type_name, size, scale = column_type(declared)
            default_id = table_id + 500 + cid if default is not None else 0
            identity = 1 if pk == 1 and (declared or "").lower() == "integer" and sum(1 for c in info if c[5]) == 1 else 0
            columns.append((table_id, cid + 1, name, TYPES[type_name][0], size, cid + 1,
                            0 if notnull or pk else 1, default_id))
            catalog[table_id]["columns"][name.lower()] = {"colid": cid + 1, "name": name, "identity": identity,
                                                          "scale": scale}
            if default is not None:
                objects.append((default_id, "DF_%s_%s" % (table, name), "D", 0, table_id))
                comments.append((default_id, "(%s)" % default))
        primary = [(pk, name) for cid, name, declared, notnull, default, pk in info if pk]
        indid = 1
        if primary:
            objects.append((table_id + 1, "PK_" + table, "PK", 0, table_id))
            indexes.append((table_id, indid, "PK_" + table))
            for keyno, (pk, name) in enumerate(sorted(primary), 1):
                keys.append((table_id, indid, catalog[table_id]["columns"][name.lower()]["colid"], keyno))
            catalog[table_id]["indexes"][indid] = {}
        for name, origin in database.execute(
                "select name, origin from pragma_index_list(?) order by seq desc", (table,)):
            if origin == "pk":
                continue
            indid += 1
            indexes.append((table_id, indid, name))
            catalog[table_id]["indexes"][indid] = {}
            rows = database.execute("select seqno, name, \"desc\" from pragma_index_xinfo(?) where key = 1",
                                    (name,)).fetchall()
            for seqno, column, desc in rows:
                keys.append((table_id, indid, catalog[table_id]["columns"][column.lower()]["colid"], seqno + 1))
                catalog[table_id]["indexes"][indid][seqno + 1] = desc
        references = database.execute("select id, \"table\", \"from\", \"to\" from pragma_foreign_key_list(?)",
                                      (table,)).fetchall()
        for fk in sorted(set(r[0] for r in references)):
            pairs = [r for r in references if r[0] == fk]
            ref_id = ids.get(pairs[0][1].lower())
            fk_id = table_id + 100 + fk
            name = "FK_%s_%s" % (table, pairs[0][1]) + ("_%d" % fk if fk else "")
            objects.append((fk_id, name, "F", 0, table_id))
            foreign.append((fk_id, name, table_id, ref_id))
            for _, ref_table, column, ref_column in pairs:
                ref_columns = database.execute("select cid, name, pk from pragma_table_info(?)", (ref_table,)).fetchall()
                ref_cid = next((c[0] for c in ref_columns if ref_column and c[1].lower() == ref_column.lower()),
                               next((c[0] for c in ref_columns if c[2] == 1), None))
                foreign_columns.append((fk_id, table_id, catalog[table_id]["columns"][column.lower()]["colid"],
                                        ref_id, None if ref_cid is None else ref_cid + 1))
    types = [(name, xtype, xtype) for name, (xtype, size) in TYPES.items()]
    for table, fields, rows in (
            ("sysobjects", "id, name, xtype, status, parent_obj", objects),
            ("syscolumns", "id, colid, name, xtype, length, colorder, isnullable, cdefault", columns),
            ("systypes", "name, xtype, xusertype", types),
            ("syscomments", "id, text", comments),
            ("sysindexes", "id, indid, name", indexes),
            ("sysindexkeys", "id, indid, colid, keyno", keys),
            ("sys_objects", "object_id, name, type", [(o[0], o[1], o[2]) for o in objects if o[2] == "U"]),
            ("sys_extended_properties", "major_id, minor_id, name, value", []),
            ("sys_foreign_keys", "object_id, name, parent_object_id, referenced_object_id", foreign),
            ("sys_foreign_key_columns", "constraint_object_id, parent_object_id, parent_column_id, "
                                        "referenced_object_id, referenced_column_id", foreign_columns)):
        database.execute("drop table if exists temp.%s" % table)
        database.execute("create temp table %s (%s)" % (table, fields))
        database.executemany("insert into temp.%s values (%s)" % (table, ", ".join("?" * len(fields.split(",")))),
                             rows)


def object_property(object_id, name):
    return {"isusertable": 1 if object_id in catalog else 0, "ismsshipped": 0}.get(str(name).lower())


def column_property(object_id, column, name):
    found = catalog.get(object_id, {}).get("columns", {}).get(str(column).lower())
    if found is None:
        return None
    return {"isidentity": found["identity"], "scale": found["scale"]}.get(str(name).lower())


def column_name(object_id, colid):
    for column in catalog.get(object_id, {}).get("columns", {}).values():
        if column["colid"] == colid:
            return column["name"]
    return None


database.create_function("OBJECTPROPERTY", 2, object_property)
database.create_function("INDEXPROPERTY", 3, lambda object_id, index, name: 0)
database.create_function("indexkey_property", 4, lambda object_id, indid, keyno, name:
                         catalog.get(object_id, {}).get("indexes", {}).get(indid, {}).get(keyno, 0))
database.create_function("COLUMNPROPERTY", 3, column_property)
database.create_function("COL_NAME", 2, column_name)
database.create_function("object_name", 1, lambda object_id: catalog.get(object_id, {}).get("name"))

# ---------------------------------------------------------------- T-SQL to SQLite

LITERAL = re.compile(r"('(?:[^']|'')*'|\[[^\]]*\]|\"[^\"]*\")")
CATALOG_NAMES = re.compile(r"\bsys(objects|columns|types|comments|indexes|indexkeys|_)\w*", re.I)


def split_statements(sql):
    """Splits a batch on ';' outside literals, and before each SET that follows a statement."""
    statements, current = [], ""
    for i, part in enumerate(LITERAL.split(sql)):
        if i % 2:
            current += part
            continue
        pieces = re.split(r";|(?=\bSET\s+\w+\s+(?:ON|OFF)\b)", part, flags=re.I)
        current += pieces[0]
        for piece in pieces[1:]:
            statements.append(current)
            current = piece
    statements.append(current)
    return [s.strip() for s in statements if s.strip()]


def translate(sql):
    parts = LITERAL.split(sql)
    for i in range(0, len(parts), 2):
        code = parts[i]
        code = re.sub(r"\bTOP\s+100\s+PERCENT\b", "", code, flags=re.I)
        code = re.sub(r"\bdbo\.", "", code, flags=re.I)
        code = re.sub(r"\bsys\.(\w+)", r"sys_\1", code, flags=re.I)
        code = re.sub(r"\bISNULL\s*\(", "IFNULL(", code, flags=re.I)
        if i + 1 < len(parts) and parts[i + 1].startswith("'"):
            code = re.sub(r"\bN$", "", code)
        parts[i] = code
    sql = "".join(parts)
    return re.sub(r"\bcast\s*\((.+?)\s+as\s+bit\s*\)\s+as\s+(\w+)", r'(\1) as "\2 [bit]"', sql, flags=re.I)

# ---------------------------------------------------------------- TDS values


def b_varchar(text):
    return struct.pack("<B", len(text)) + text.encode("utf-16-le")


def us_varchar(text):
    return struct.pack("<H", len(text)) + text.encode("utf-16-le")


def result_type(values):
    """TDS type of a result column from its values."""
    present = [v for v in values if v is not None]
    if any(isinstance(v, str) for v in present) or not present:
        return "nvarchar"
    if any(isinstance(v, bytes) for v in present):
        return "varbinary"
    if any(isinstance(v, datetime.datetime) for v in present):
        return "datetime"
    if any(isinstance(v, decimal.Decimal) for v in present):
        return "decimal"
    if any(isinstance(v, float) for v in present):
        return "float"
    if all(isinstance(v, Bit) for v in present):
        return "bit"
    if any(isinstance(v, BigInt) or not -2 ** 31 <= v < 2 ** 31 for v in present):
        return "bigint"
    return "int"


def type_info(kind, values):
    if kind in ("int", "bigint", "bit", "float", "datetime"):
        code = {"int": 0x26, "bigint": 0x26, "bit": 0x68, "float": 0x6D, "datetime": 0x6F}[kind]
        return struct.pack("<BB", code, {"int": 4, "bigint": 8, "bit": 1, "float": 8, "datetime": 8}[kind]), 0
    if kind == "decimal":
        scale = max(-v.as_tuple().exponent for v in values if v is not None)
        return struct.pack("<BBBB", 0x6A, 17, 38, max(scale, 0)), max(scale, 0)
    if kind == "varbinary":
        big = any(v is not None and len(v) > 8000 for v in values)
        return struct.pack("<BH", 0xA5, 0xFFFF if big else 8000), big
    big = any(v is not None and len(str(v)) > 4000 for v in values)
    return struct.pack("<BH", 0xE7, 0xFFFF if big else 8000) + COLLATION, big


def encode_value(kind, extra, value):
    if kind in ("int", "bigint", "bit", "float", "datetime", "decimal"):
        if value is None:
            return b"\x00"
        if kind == "int":
            return struct.pack("<Bi", 4, value)
        if kind == "bigint":
            return struct.pack("<Bq", 8, value)
        if kind == "bit":
            return struct.pack("<BB", 1, 1 if value else 0)
        if kind == "float":
            return struct.pack("<Bd", 8, value)
        if kind == "datetime":
            delta = value - DAY_ZERO
            ticks = round((delta.seconds + delta.microseconds / 1e6) * 300)
            return struct.pack("<BiI", 8, delta.days, ticks)
        number = int(value.scaleb(extra).to_integral_value())
        return struct.pack("<BB", 17, 1 if number >= 0 else 0) + abs(number).to_bytes(16, "little")
    if value is None:
        return struct.pack("<Q", 0xFFFFFFFFFFFFFFFF) if extra else struct.pack("<H", 0xFFFF)
    data = value if kind == "varbinary" else str(value).encode("utf-16-le")
    if extra:
        return struct.pack("<QI", len(data), len(data)) + data + struct.pack("<I", 0) if data else struct.pack("<QI", 0, 0)
    return struct.pack("<H", len(data)) + data


def read_value(data, pos):
    """Reads one RPC parameter value (TYPE_INFO and data); returns it and the new position."""
    code = data[pos]
    pos += 1
    if code in (0x26, 0x68, 0x6D, 0x6F, 0x24):
        pos += 1
        size = data[pos]
        raw = data[pos + 1:pos + 1 + size]
        pos += 1 + size
        if size == 0:
            return None, pos
        if code == 0x26:
            return int.from_bytes(raw, "little", signed=True), pos
        if code == 0x68:
            return raw[0], pos
        if code == 0x6D:
            return struct.unpack("<d" if size == 8 else "<f", raw)[0], pos
        if code == 0x24:
            return str(uuid.UUID(bytes_le=bytes(raw))), pos
        if size == 4:
            days, minutes = struct.unpack("<HH", raw)
            return str(DAY_ZERO + datetime.timedelta(days=days, minutes=minutes)), pos
        days, ticks = struct.unpack("<iI", raw)
        moment = DAY_ZERO + datetime.timedelta(days=days, milliseconds=round(ticks * 10 / 3))
        return moment.strftime("%Y-%m-%d %H:%M:%S.%f")[:-3], pos
    if code in (0x6A, 0x6C):
        scale = data[pos + 2]
        size = data[pos + 3]
        raw = data[pos + 4:pos + 4 + size]
        pos += 4 + size
        if size == 0:
            return None, pos
        number = int.from_bytes(raw[1:], "little") * (1 if raw[0] else -1)
        return str(decimal.Decimal(number).scaleb(-scale)), pos
    if code in (0xE7, 0xA7, 0xEF, 0xAF, 0xA5, 0xAD):
        text = code not in (0xA5, 0xAD)
        maxlen = struct.unpack_from("<H", data, pos)[0]
        pos += 2 + (5 if text else 0)
        if maxlen == 0xFFFF:
            total = struct.unpack_from("<Q", data, pos)[0]
            pos += 8
            if total == 0xFFFFFFFFFFFFFFFF:
                return None, pos
            raw = b""
            while True:
                chunk = struct.unpack_from("<I", data, pos)[0]
                pos += 4
                if chunk == 0:
                    break
                raw += data[pos:pos + chunk]
                pos += chunk
        else:
            size = struct.unpack_from("<H", data, pos)[0]
            pos += 2
            if size == 0xFFFF:
                return None, pos
            raw = data[pos:pos + size]
            pos += size
    elif code in (0x63, 0x23):
        text = True
        pos += 4 + 5
        size = struct.unpack_from("<I", data, pos)[0]
        pos += 4
        if size == 0xFFFFFFFF:
            return None, pos
        raw = data[pos:pos + size]
        pos += size
    else:
        raise ValueError("parameter type 0x%02X is not supported" % code)
    if not text:
        return bytes(raw), pos
    return bytes(raw).decode("utf-16-le" if code in (0xE7, 0xEF, 0x63) else "latin-1"), pos

# ---------------------------------------------------------------- a connection


class Session(socketserver.BaseRequestHandler):
    def receive(self):
        """One whole message: its packet type and its data."""
        data = b""
        while True:
            header = self.read(8)
            if not header:
                return None, None
            kind, status, length = struct.unpack(">BBH", header[:4])
            data += self.read(length - 8)
            if status & 1:
                return kind, data

    def read(self, count):
        data = b""
        while len(data) < count:
            chunk = self.request.recv(count - len(data))
            if not chunk:
                return b""
            data += chunk
        return data

    def send(self, data, kind=0x04):
        size = PACKET_SIZE - 8
        chunks = [data[i:i + size] for i in range(0, len(data), size)] or [b""]
        for number, chunk in enumerate(chunks, 1):
            last = number == len(chunks)
            self.request.sendall(struct.pack(">BBHHBB", kind, 1 if last else 0, len(chunk) + 8, 0, number % 256, 0)
                                 + chunk)

    def handle(self):
        self.fmtonly = False
        while True:
            kind, data = self.receive()
            if kind is None:
                return
            if kind == 0x12:
                self.send(self.prelogin())
            elif kind == 0x10:
                self.send(self.login())
            elif kind == 0x01:
                headers = struct.unpack_from("<I", data)[0]
                self.send(self.run(data[headers:].decode("utf-16-le"), {}, rpc=False))
            elif kind == 0x03:
                self.send(self.rpc(data))
            elif kind == 0x06:
                self.send(struct.pack("<BHHQ", 0xFD, 0x20, 0, 0))

    def prelogin(self):
        options = [(0, struct.pack(">IH", 0x0B000000, 0)), (1, b"\x02"), (2, b"\x00"), (4, b"\x00")]
        offset = 5 * len(options) + 1
        head, body = b"", b""
        for token, value in options:
            head += struct.pack(">BHH", token, offset + len(body), len(value))
            body += value
        return head + b"\xff" + body

    def login(self):
        def envchange(kind, new, old):
            value = struct.pack("<B", kind) + new + old
            return struct.pack("<BH", 0xE3, len(value)) + value

        ack = struct.pack("<B", 1) + bytes([0x74, 0x00, 0x00, 0x04]) + b_varchar("sql_server.py") + bytes([11, 0, 0, 1])
        return (envchange(1, b_varchar("master"), b_varchar("master"))
                + envchange(7, struct.pack("<B", 5) + COLLATION, b"\x00")
                + envchange(4, b_varchar(str(PACKET_SIZE)), b_varchar(str(PACKET_SIZE)))
                + struct.pack("<BH", 0xAD, len(ack)) + ack
                + struct.pack("<BHHQ", 0xFD, 0, 0, 0))

    def rpc(self, data):
        pos = struct.unpack_from("<I", data)[0]
        name_length = struct.unpack_from("<H", data, pos)[0]
        pos += 2
        if name_length == 0xFFFF:
            procedure = struct.unpack_from("<H", data, pos)[0]
            pos += 2
        else:
            procedure = data[pos:pos + 2 * name_length].decode("utf-16-le").lower()
            pos += 2 * name_length
        pos += 2
        values = []
        try:
            while pos < len(data):
                name = data[pos + 1:pos + 1 + 2 * data[pos]].decode("utf-16-le")
                pos += 1 + 2 * data[pos] + 1
                value, pos = read_value(data, pos)
                values.append((name, value))
            if procedure not in (10, "sp_executesql"):
                raise ValueError("only sp_executesql is supported")
        except ValueError as error:
            return self.error(str(error)) + struct.pack("<BHHQ", 0xFE, 0x02, 0, 0)
        parameters = {name.lstrip("@"): value for name, value in values[2:]}
        fmtonly = self.fmtonly  # as on SQL Server, a SET inside sp_executesql ends with the call
        out = self.run(values[0][1], parameters, rpc=True)
        self.fmtonly = fmtonly
        return out

    def error(self, message):
        body = (struct.pack("<iBB", 50000, 1, 16) + us_varchar(message) + b_varchar("sql_server.py")
                + b_varchar("") + struct.pack("<i", 1))
        return struct.pack("<BH", 0xAA, len(body)) + body

    def run(self, sql, parameters, rpc):
        """Runs each statement of a batch; returns the tokens of their results."""
        done = 0xFF if rpc else 0xFD
        out = b""
        with lock:
            for statement in split_statements(sql):
                setting = re.match(r"SET\s+(\w+)\s+(ON|OFF)$", statement, re.I)
                if setting:
                    if setting.group(1).upper() == "FMTONLY":
                        self.fmtonly = setting.group(2).upper() == "ON"
                    out += struct.pack("<BHHQ", done, 0x01, 0, 0)
                    continue
                if re.match(r"SET\s", statement, re.I) or (
                        self.fmtonly and not re.match(r"(SELECT|WITH)\b", statement, re.I)):
                    out += struct.pack("<BHHQ", done, 0x01, 0, 0)
                    continue
                try:
                    statement = translate(statement)
                    if CATALOG_NAMES.search(statement):
                        refresh_catalog()
                    cursor = database.execute(statement, parameters)
                    rows = cursor.fetchall()
                except (sqlite3.Error, ValueError, OverflowError) as error:
                    out += self.error(str(error))
                    return out + (struct.pack("<BHHQ", 0xFE, 0x02, 0, 0) if rpc else struct.pack("<BHHQ", 0xFD, 0x02, 0, 0))
                if cursor.description is None:
                    count = cursor.rowcount
                    out += struct.pack("<BHHQ", done, 0x11 if count >= 0 else 0x01, 0, max(count, 0))
                    continue
                rows_sent = [] if self.fmtonly else rows
                kinds = []
                out += b"\x81" + struct.pack("<H", len(cursor.description))
                for i, column in enumerate(cursor.description):
                    values = [row[i] for row in rows]
                    kind = result_type(values)
                    info, extra = type_info(kind, values)
                    kinds.append((kind, extra))
                    out += struct.pack("<IH", 0, 0x0001) + info + b_varchar(column[0])
                for row in rows_sent:
                    out += b"\xd1" + b"".join(encode_value(kind, extra, value) for (kind, extra), value in zip(kinds, row))
                out += struct.pack("<BHHQ", done, 0x11, 0xC1, len(rows_sent))
        if rpc:
            return out + struct.pack("<Bi", 0x79, 0) + struct.pack("<BHHQ", 0xFE, 0, 0, 0)
        if out:
            return out[:-12] + struct.pack("<H", struct.unpack("<H", out[-12:-10])[0] & ~0x01) + out[-10:]
        return struct.pack("<BHHQ", 0xFD, 0, 0, 0)


class Server(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


if __name__ == "__main__":
    Server(("127.0.0.1", int(sys.argv[1])), Session).serve_forever()
