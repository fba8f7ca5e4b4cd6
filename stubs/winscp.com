#!/usr/bin/python3
# Stand-in for the WinSCP command-line client that FtpClient drives (Package.FtpExe): it reads the
# same script from standard input and hands the SFTP work to Debian's python3-paramiko.
#   winscp.com /log="PATH"
#   option ...                                   (accepted)
#   open sftp://USER@HOST[:PORT] [-hostkey="FINGERPRINT"]
#   PASSWORD
#   ls ["PATH"]  |  get "REMOTE/PATH/NAME" "LOCALDIR\"
# It writes the XML log that FtpClient reads at PATH and exits 0 on success, 1 on any failure.
# Host keys it has accepted are kept in known_hosts beside it.
import os, re, shlex, shutil, stat, sys
from datetime import datetime, timezone
from xml.sax.saxutils import quoteattr, escape
import paramiko

NAMESPACE = "http://winscp.net/schema/session/1.0"
KNOWN_HOSTS = os.path.join(os.path.dirname(os.path.abspath(__file__)), "known_hosts")


def local(path):
    return path.replace("\\", "/")


def fingerprint(key):
    digest = ":".join("%02x" % b for b in key.get_fingerprint())
    return "%s %d %s" % (key.get_name(), key.get_bits(), digest)


def entry(name, attrs):
    modified = datetime.fromtimestamp(attrs.st_mtime, timezone.utc).strftime("%Y-%m-%dT%H:%M:%S.000Z")
    kind = "d" if stat.S_ISDIR(attrs.st_mode) else "-"
    return ('<file><filename value=%s /><type value="%s" /><modification value="%s" />'
            '<permissions value="%s" /></file>' % (quoteattr(name), kind, modified, stat.filemode(attrs.st_mode)[1:]))


def connect(line, password):
    match = re.match(r'open sftp://([^@]+)@([^:\s]+)(?::(\d+))?(?:\s+-hostkey="([^"]*)")?\s*$', line)
    if not match:
        raise Exception("Unknown command '%s'." % line)
    user, host, port, given = match.group(1), match.group(2), int(match.group(3) or 22), match.group(4)
    transport = paramiko.Transport((host, port))
    transport.start_client(timeout=15)
    key = transport.get_remote_server_key()
    hostname = host if port == 22 else "[%s]:%d" % (host, port)
    known = paramiko.HostKeys(KNOWN_HOSTS) if os.path.exists(KNOWN_HOSTS) else paramiko.HostKeys()
    stored = known.lookup(hostname)
    if stored is not None and key.get_name() in stored:
        if stored[key.get_name()] != key:
            raise Exception("Host key does not match the one remembered for %s." % hostname)
    elif given is None:
        sys.stdout.write("The server's rsa2 key fingerprint is:\r\n%s\r\n" % fingerprint(key))
        raise Exception("Host key wasn't verified!")
    elif given != fingerprint(key):
        raise Exception("Host key does not match configured key \"%s\"!" % given)
    else:
        known.add(hostname, key.get_name(), key)
        known.save(KNOWN_HOSTS)
    transport.auth_password(user, password)
    return paramiko.SFTPClient.from_transport(transport)


def run(command, sftp):
    words = shlex.split(command.replace("\\", "/"))
    if words and words[0] == "ls" and len(words) <= 2:
        path = sftp.normalize(words[1] if len(words) == 2 else ".")
        entries = [entry("..", sftp.stat(path + "/.."))]
        entries += [entry(attrs.filename, attrs) for attrs in sftp.listdir_attr(path)]
        return '<ls><destination value=%s /><files>%s</files><result success="true" /></ls>' % (
            quoteattr(path), "".join(entries))
    if words and words[0] == "get" and len(words) == 3:
        target = os.path.join(words[2], os.path.basename(words[1]))
        with sftp.open(words[1], "rb") as remote:  # a remote file that can't be read leaves no local file
            with open(target, "wb") as out:
                shutil.copyfileobj(remote, out)
        return '<download><filename value=%s /><destination value=%s /><result success="true" /></download>' % (
            quoteattr(words[1]), quoteattr(target))
    raise Exception("Unknown command '%s'." % command)


def main():
    log = next((local(arg[5:].strip('"')) for arg in sys.argv[1:] if arg.lower().startswith("/log=")), None)
    lines = [line for line in sys.stdin.read().splitlines() if not line.startswith("option ")]
    body, code = "", 0
    try:
        if len(lines) < 3:
            raise Exception("Expected open, a password and a command.")
        sftp = connect(lines[0], lines[1])
        try:
            body = run(lines[2], sftp)
        finally:
            sftp.close()
    except Exception as error:
        body = '<failure><message>%s</message></failure>' % escape(str(error) or type(error).__name__)
        sys.stdout.write("%s\r\n" % error)
        code = 1
    if log:
        with open(log, "w") as out:
            out.write('<?xml version="1.0" encoding="UTF-8"?>\n<session xmlns="%s">%s</session>\n' % (NAMESPACE, body))
    return code


if __name__ == "__main__":
    sys.exit(main())
