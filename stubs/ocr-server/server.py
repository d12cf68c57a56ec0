#!/usr/bin/env python3
"""Stand-in for the OCR service that 005's PinnedImageForm calls.

POST /ocr/file with a multipart field "file" holding an image; the answer is
{"status": "success", "data": [{"text", "confidence", "bbox"}, ...]}, one item a line, read by
Debian's tesseract CLI (Chinese and English). A request it cannot read gets a 400 with the reason.
Usage: server.py [port] (default 9079), listening on 127.0.0.1 only.
"""
import json
import subprocess
import sys
from email.parser import BytesParser
from email.policy import HTTP
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

IMAGE_SIGNATURES = (b"\x89PNG", b"\xff\xd8", b"BM", b"GIF8", b"II*\x00", b"MM\x00*")


def read_file_field(content_type, body):
    message = BytesParser(policy=HTTP).parsebytes(
        b"Content-Type: " + content_type.encode("latin-1") + b"\r\n\r\n" + body)
    if not message.is_multipart():
        raise ValueError("expected multipart/form-data")
    for part in message.iter_parts():
        if part.get_param("name", header="content-disposition") == "file":
            return part.get_payload(decode=True)
    raise ValueError('no "file" field')


def recognise(image):
    # tesseract takes anything else as a list of image paths to open, so only images pass.
    if not image.startswith(IMAGE_SIGNATURES):
        raise ValueError("not a PNG, JPEG, BMP, GIF or TIFF image")
    result = subprocess.run(["tesseract", "stdin", "stdout", "-l", "chi_sim+eng", "tsv"],
                            input=image, capture_output=True)
    if result.returncode != 0:
        raise ValueError("tesseract cannot read the image: " + result.stderr.decode(errors="replace").strip())
    lines = {}
    for row in result.stdout.decode("utf-8").splitlines()[1:]:
        cols = row.split("\t")
        if len(cols) < 12 or cols[0] != "5" or not cols[11].strip():
            continue
        left, top, width, height = map(int, cols[6:10])
        line = lines.setdefault(tuple(cols[2:5]), {"words": [], "confs": [], "box": [left, top, left + width, top + height]})
        line["words"].append(cols[11])
        line["confs"].append(float(cols[10]))
        box = line["box"]
        line["box"] = [min(box[0], left), min(box[1], top), max(box[2], left + width), max(box[3], top + height)]
    data = []
    for line in lines.values():
        l, t, r, b = line["box"]
        data.append({"text": " ".join(line["words"]),
                     "confidence": round(sum(line["confs"]) / len(line["confs"]) / 100, 4),
                     "bbox": [[l, t], [r, t], [r, b], [l, b]]})
    return data


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        if self.path != "/ocr/file":
            return self.answer(404, {"status": "error", "message": "not found"})
        try:
            body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
            image = read_file_field(self.headers.get("Content-Type", ""), body)
            self.answer(200, {"status": "success", "data": recognise(image)})
        except ValueError as error:
            self.answer(400, {"status": "error", "message": str(error)})

    def answer(self, code, payload):
        body = json.dumps(payload, ensure_ascii=False).encode("utf-8")
        self.send_response(code)
        self.send_header("Content-Type", "application/json; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 9079
    ThreadingHTTPServer(("127.0.0.1", port), Handler).serve_forever()
