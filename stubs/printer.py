#!/usr/bin/env python3
"""Stand-in for the label printer: a device that is not here.

It keeps a model name and three memories (Flash "F", SD card "E" and DRAM, which commands
name with no letter), each with a total size and the files downloaded to it, and answers
FontDirect's commands from that state over all three connections at once:
  Ethernet  TCP port 9100 on 127.0.0.1
  serial    a pseudo-terminal linked as /dev/ttyUSB<n> (needs root)
  USB       a pseudo-terminal linked into /tmp/fontdirect-usb, which stubs/setupapi.c lists

Commands, one a line:  MODEL | DIR [M,] | KILL [M,]"name" | LOAD [M,]"name",size
A reply is its lines, each ending CR LF, and then an empty line. KILL answers nothing;
LOAD is followed by size bytes of the file and answers OK or ERROR.
"""
import os, re, signal, socket, sys, threading, tty

MODEL = "FontDirect Stand-in Printer"
USB_DIR = "/tmp/fontdirect-usb"
USB_NAME = "usb#vid_1203&pid_0001#stand-in#{a5dcbf10-6530-11d2-901f-00c04fb951ed}"

memories = {"F": (4096, {}), "E": (16384, {}), "": (1024, {})}
lock = threading.Lock()
links = []
COMMAND = re.compile(r'^(\w+)\s*(?:([FE]),)?\s*(?:"([^"]*)")?(?:,(\d+))?\s*$')


def free_kb(memory):
    total, files = memories[memory]
    return (total * 1024 - sum(len(data) for data in files.values())) // 1024


def handle(line):
    """Carries out one command line; returns the reply and the number of file bytes that follow."""
    match = COMMAND.match(line)
    if not match:
        return None, 0
    verb, memory, name, size = match.group(1).upper(), match.group(2) or "", match.group(3), match.group(4)
    with lock:
        total, files = memories[memory]
        if verb == "MODEL":
            return MODEL + "\r\n\r\n", 0
        if verb == "DIR":
            return "".join(["%d,%d\r\n" % (total, free_kb(memory))] + [f + "\r\n" for f in files] + ["\r\n"]), 0
        if verb == "KILL" and name is not None:
            files.pop(name, None)
        if verb == "LOAD" and name is not None and size is not None:
            return (memory, name), int(size)
    return None, 0


def store(target, data):
    memory, name = target
    with lock:
        total, files = memories[memory]
        old = files.pop(name, b"")
        if len(data) <= free_kb(memory) * 1024:
            files[name] = data
            return "OK\r\n\r\n"
        if old:
            files[name] = old
        return "ERROR not enough memory\r\n\r\n"


def serve(read, write):
    buffer, target, need = b"", None, 0
    while True:
        data = read()
        if not data:
            return
        buffer += data
        while True:
            if need:
                if len(buffer) < need:
                    break
                write(store(target, buffer[:need]).encode())
                buffer, target, need = buffer[need:], None, 0
                continue
            end = buffer.find(b"\n")
            if end < 0:
                break
            line, buffer = buffer[:end].decode("latin-1").strip(), buffer[end + 1:]
            reply, need = handle(line)
            if need:
                target = reply
            elif reply:
                write(reply.encode())


def serve_tcp():
    server = socket.socket()
    server.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
    server.bind(("127.0.0.1", 9100))
    server.listen(4)
    print("stand-in printer: 127.0.0.1:9100", flush=True)
    while True:
        client = server.accept()[0]
        threading.Thread(target=serve, args=(lambda: client.recv(65536), client.sendall), daemon=True).start()


def serve_pty(link):
    """Links a raw pseudo-terminal's slave as link and serves its master. The stand-in keeps the
    slave open too, so the master reads on when FontDirect closes and reopens the port."""
    master, slave = os.openpty()
    tty.setraw(slave)
    if os.path.lexists(link):
        os.unlink(link)
    os.symlink(os.ttyname(slave), link)
    links.append(link)
    print("stand-in printer: %s" % link, flush=True)
    threading.Thread(target=serve, args=(lambda: os.read(master, 65536), lambda data: os.write(master, data)),
                     daemon=True).start()


def stop(*args):
    for link in links:
        os.unlink(link)
    sys.exit(0)


signal.signal(signal.SIGTERM, stop)
signal.signal(signal.SIGINT, stop)
os.makedirs(USB_DIR, exist_ok=True)
serve_pty(os.path.join(USB_DIR, USB_NAME))
if os.access("/dev", os.W_OK):
    serve_pty(next("/dev/ttyUSB%d" % n for n in range(10, 100) if not os.path.exists("/dev/ttyUSB%d" % n)))
else:
    print("stand-in printer: no serial port (linking one into /dev needs root)", flush=True)
serve_tcp()
