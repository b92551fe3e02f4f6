#!/usr/bin/python3
# Shows each mail given: its headers, its text and its attachments (a zip's files listed).
import email
import io
import sys
import zipfile

for path in sys.argv[1:]:
    with open(path, "rb") as f:
        message = email.message_from_binary_file(f)
    for header in ("From", "To", "Subject"):
        print("%s: %s" % (header, message[header]))
    for part in message.walk():
        name = part.get_filename()
        if name:
            data = part.get_payload(decode=True)
            print("-- attachment %s (%d bytes)" % (name, len(data)))
            if name.endswith(".zip"):
                for entry in zipfile.ZipFile(io.BytesIO(data)).namelist():
                    print("   " + entry)
        elif part.get_content_maintype() == "text":
            print(part.get_payload(decode=True).decode("utf-8", "replace"))
