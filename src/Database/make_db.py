#!/usr/bin/env python3
# Builds the game's SQLite database files in src/Resources/Database from master.sql (python3's sqlite3 module;
# the sqlite3 command-line tool is not needed):
#   master.bytes  every table of master.sql: mst_* with their rows, the player's tbl_* tables empty
#   user.bytes    the player's tables (Tbl_*), empty
#   device.bytes  tbl_device_id, empty
# Run from anywhere:  python3 src/Database/make_db.py
import os
import re
import sqlite3

here = os.path.dirname(os.path.abspath(__file__))
out = os.path.join(here, "..", "Resources", "Database")
sql = open(os.path.join(here, "master.sql"), encoding="utf-8").read()

# statements, one a line, comments dropped
statements = [line for line in sql.splitlines() if line.strip() and not line.startswith("--")]


def table_of(statement):
    m = re.match(r"(?:CREATE TABLE|INSERT INTO)\s+(\w+)", statement)
    return m.group(1) if m else ""


def build(name, keep):
    path = os.path.join(out, name)
    if os.path.exists(path):
        os.remove(path)
    db = sqlite3.connect(path)
    for statement in statements:
        if keep(table_of(statement)):
            db.execute(statement)
    db.commit()
    db.execute("VACUUM")
    db.close()


os.makedirs(out, exist_ok=True)
build("master.bytes", lambda table: True)
build("user.bytes", lambda table: table.startswith("Tbl_"))
build("device.bytes", lambda table: table == "tbl_device_id")
