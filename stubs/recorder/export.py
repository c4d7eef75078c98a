#!/usr/bin/env python3
"""Stand-in for the recorder whose export writes the signed MP4 files; the device is not rebuilt.

Writes into FOLDER the next export_NNN.mp4 files, laid out as MP4VerifyLib parses them (ftyp, uuid
with psfm file attributes, mdat, and a last meta box holding hdlr, sumi, suep and ipro, whose sinf
ends in schi: cert, then the 256-byte sibo signature last in the file), signed with RSA-PSS,
SHA-256, salt 20 over the file with its last 256 bytes taken as zeros. The recorder's key and its
DER certificate (recorder.cer, the file selected in the certificate dialog) are made with the
openssl command on the first run and reused.

usage: export.py FOLDER [--count N] [--restore-status N] [--watermark N] [--no-uuid]
"""
import argparse, os, struct, subprocess, tempfile, uuid


def box(kind, payload):
    return struct.pack(">I", 8 + len(payload)) + kind + payload


def full_box(kind, payload):
    return box(kind, b"\0\0\0\0" + payload)


def cstr(text):
    return text.encode("ascii") + b"\0"


def key_and_cert(folder):
    key = os.path.join(folder, "recorder.key.pem")
    cer = os.path.join(folder, "recorder.cer")
    if not os.path.exists(key):
        subprocess.run(["openssl", "req", "-x509", "-newkey", "rsa:2048", "-nodes", "-days", "3650",
                        "-subj", "/O=Recorder stand-in/CN=Export " + uuid.uuid4().hex[:8],
                        "-keyout", key, "-outform", "DER", "-out", cer],
                       check=True, capture_output=True)
    with open(cer, "rb") as f:
        return key, f.read()


def mp4(cert, index, args):
    attr = struct.pack(">BB2sII4B8sI", 1, 0, b"", 30000, 9000 + index, 1, 0,
                       args.watermark, args.restore_status, b"", 1)
    psfm = box(b"psfm", b"\0\0\0\0" + struct.pack(">HH", 0, 4 + len(attr)) + attr)
    uuid_box = box(b"uuid", uuid.uuid4().bytes + cstr("RECORDER-0001").ljust(16, b"\0")
                   + bytes([127, 0, 0, 1]) + struct.pack(">I", 0) + psfm)
    mdat = box(b"mdat", os.urandom(4096))
    hdlr = full_box(b"hdlr", struct.pack(">I", 0) + b"meta" + bytes(12) + cstr("Export signature"))
    sumi = box(b"sumi", uuid.uuid4().bytes + bytes(32) + struct.pack(">QQHH", 3786825600, 300, 0, 0))
    suep = full_box(b"suep", cstr("Recorder stand-in") + cstr("http://localhost/")
                    + cstr("00:00:00:00:00:00") + struct.pack(">Q", 3786825600) + cstr("operator")
                    + b"\x01" + uuid.uuid4().bytes + cstr("camera1.mp4") + cstr("http://localhost/cam1")
                    + cstr("00:00:00:00:00:01") + cstr("4096kbps") + b"\x00")
    schm = full_box(b"schm", b"sibo" + struct.pack(">I", 0x10000))
    schi = box(b"schi", box(b"cert", cert) + box(b"sibo", bytes(256)))
    ipro = full_box(b"ipro", struct.pack(">H", 1) + box(b"sinf", schm + schi))
    ftyp = box(b"ftyp", b"isom" + struct.pack(">I", 0) + b"isom")
    head = [ftyp, uuid_box] if not args.no_uuid else [ftyp]
    return b"".join(head + [mdat, full_box(b"meta", hdlr + sumi + suep + ipro)])


def sign(key, data):
    with tempfile.NamedTemporaryFile() as tmp:
        tmp.write(data)
        tmp.flush()
        return subprocess.run(["openssl", "dgst", "-sha256", "-sign", key,
                               "-sigopt", "rsa_padding_mode:pss", "-sigopt", "rsa_pss_saltlen:20",
                               "-sigopt", "rsa_mgf1_md:sha256", tmp.name],
                              check=True, capture_output=True).stdout


def main():
    parser = argparse.ArgumentParser(description="Writes signed sample exports into FOLDER.")
    parser.add_argument("folder")
    parser.add_argument("--count", type=int, default=1)
    parser.add_argument("--restore-status", type=int, default=0)
    parser.add_argument("--watermark", type=int, default=2)
    parser.add_argument("--no-uuid", action="store_true")
    args = parser.parse_args()
    os.makedirs(args.folder, exist_ok=True)
    key, cert = key_and_cert(args.folder)
    index = 1
    for _ in range(args.count):
        while os.path.exists(os.path.join(args.folder, "export_%03d.mp4" % index)):
            index += 1
        unsigned = mp4(cert, index, args)
        signature = sign(key, unsigned)
        path = os.path.join(args.folder, "export_%03d.mp4" % index)
        with open(path, "wb") as f:
            f.write(unsigned[:-256] + signature)
        print(path)


if __name__ == "__main__":
    main()
