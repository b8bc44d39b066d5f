# Replacement for the NTP server the game asks for network time (time.windows.com, which can't be had):
# answers NTP requests on this machine's UDP port 123 with this machine's clock, logging each one.
# The game reaches it once /etc/hosts points time.windows.com at 127.0.0.1. Run: python3 server.py
import socket, struct, sys, time

NTP_EPOCH = 2208988800  # seconds from 1900-01-01 to 1970-01-01


def timestamp(t):
    seconds = int(t)
    return struct.pack("!II", seconds + NTP_EPOCH, int((t - seconds) * 2**32))


sock = socket.socket(socket.AF_INET, socket.SOCK_DGRAM)
sock.bind(("127.0.0.1", 123))
while True:
    request, client = sock.recvfrom(512)
    if len(request) < 48:
        continue
    now = timestamp(time.time())
    # LI 0, version of the request, mode 4 (server); stratum 1, poll, precision; no delay or
    # dispersion; reference id "LOCL"; reference, originate (the client's transmit), receive, transmit.
    version = request[0] & 0x38
    reply = bytes([version | 4, 1, request[2], 0xEC]) + bytes(8) + b"LOCL" + now + request[40:48] + now + now
    sock.sendto(reply, client)
    print("NTP answered", client[0], file=sys.stderr, flush=True)
