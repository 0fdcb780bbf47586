"""ADIF reading and writing shared by the stand-in servers of this folder."""
import re

FIELD = re.compile(r"<(\w+)(?::(\d+)(?::\w)?)?>", re.I)


def records(text):
    """Yields each record after the header as a dict keyed by upper-case field name."""
    eoh = re.search(r"<eoh>", text, re.I)
    pos = eoh.end() if eoh else 0
    record = {}
    while True:
        tag = FIELD.search(text, pos)
        if not tag:
            return
        pos = tag.end()
        if tag.group(1).upper() == "EOR":
            yield record
            record = {}
        elif tag.group(2):
            record[tag.group(1).upper()] = text[pos:pos + int(tag.group(2))]
            pos += int(tag.group(2))


def field(name, value):
    return f"<{name}:{len(value)}>{value}"
